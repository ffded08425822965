// TEMPORARY contract shim, delete at merge
// Stands in for the members that the Aspose.Email.MailMessage / MapiMessage stand-in (another helper) provides:
// ToMimeMessage, FromMimeMessage, and MailMessage.To[n] as Aspose.Email.MailAddress (used by the src code too).
namespace Aspose.Email
{
    public partial class MailMessage
    {
        internal MimeKit.MimeMessage ToMimeMessage() => throw new System.NotImplementedException();
        internal static MailMessage FromMimeMessage(MimeKit.MimeMessage message) => throw new System.NotImplementedException();
        public System.Collections.Generic.List<MailAddress> To => throw new System.NotImplementedException();
    }
    public class MailAddress { }
}
namespace Aspose.Email.Mapi
{
    public partial class MapiMessage
    {
        internal MimeKit.MimeMessage ToMimeMessage() => throw new System.NotImplementedException();
    }
}
