// TEMPORARY: namespaces named only in using directives; to be resolved before the end.
namespace Aspose.Email.Clients.Google {} namespace Aspose.Email.Clients.Graph {} namespace Aspose.Email.Clients.Pop3 {}
namespace Aspose.Pdf.Operators {} namespace Aspose.Words.Fields {} namespace Aspose.Words.Loading {} namespace Aspose.Words.ReportingEngine {} namespace Aspose.Words.Tables {}
namespace ExchangeMailServices.OAuth {} namespace MSGConverter.Module.GoogleContacts {}
namespace MailBee.Mime {} namespace MailBee.SmtpMail {} namespace MailBee.Pop3Mail {} namespace iComToConvertPST {}
namespace Google.Apis.PeopleService.v1.Data {}
