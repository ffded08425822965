// Stand-in for Aspose.Email's IMAP and Exchange clients: IMAP through MailKit, Exchange as folders under a local root.
namespace Aspose.Email.Clients.Imap { public class ImapClient{} }
namespace Aspose.Email.Clients.Exchange.WebService { public interface IEWSClient{} }
namespace Aspose.Email.Clients.Exchange { public class ExchangeFolderInfo{} public class ExchangeMailboxInfo{} }
