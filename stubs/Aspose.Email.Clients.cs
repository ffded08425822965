// Stand-in for Aspose.Email's IMAP and Exchange clients: IMAP through MailKit, Exchange as folders under a local root.
namespace Aspose.Email.Clients.Imap { public partial class ImapClient{} }
namespace Aspose.Email.Clients.Exchange.WebService { public partial interface IEWSClient{} }
namespace Aspose.Email.Clients.Exchange { public partial class ExchangeFolderInfo{} public partial class ExchangeMailboxInfo{} }
