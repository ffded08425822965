// Stand-in for Chilkat (IMAP, e-mail, tar, zip): IMAP through MailKit, archives through SharpZipLib.
namespace Chilkat { public partial class Imap{} }
