// Stand-in for MailBee.NET's IMAP client and MIME message: the protocol work through MailKit and MimeKit.
namespace MailBee.ImapMail { public partial class Imap{} }
