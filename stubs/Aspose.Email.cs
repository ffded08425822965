// Stand-in for Aspose.Email (messages, addresses, attachments, save options, licence): the members MSGConverter calls.
// .msg files are read through MsgReader and written through MsgKit; EML/MHT are read and written through MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Email
{
    public partial class MailMessage : IDisposable
    {
        private string _subject = string.Empty;
        private string _body;
        private string _htmlBody;

        /// <summary>
        /// This constructor is internal, so only the loading code here can create a message,
        /// whereas Aspose.Email's MailMessage has a public parameterless constructor that callers
        /// fill in themselves.
        /// </summary>
        internal MailMessage()
        {
            From = new MailAddressCollection();
            To = new MailAddressCollection();
            CC = new MailAddressCollection();
            Bcc = new MailAddressCollection();
            Attachments = new AttachmentCollection();
            LinkedResources = new LinkedResourceCollection();
        }

        /// <summary>
        /// The Subject setter here and the Date setter below are internal, so callers cannot set
        /// them, whereas Aspose.Email lets callers set both on a message they build.
        /// </summary>
        public string Subject { get { return _subject; } internal set { _subject = value ?? string.Empty; } }
        public MailAddressCollection From { get; private set; }
        public MailAddressCollection To { get; private set; }
        public MailAddressCollection CC { get; private set; }
        public MailAddressCollection Bcc { get; private set; }
        public DateTime Date { get; internal set; }

        /// <summary>The plain-text body; for a message with only an HTML body, the text of that HTML.</summary>
        public string Body
        {
            get { return !string.IsNullOrEmpty(_body) ? _body : MessageText.HtmlToText(_htmlBody); }
            set { _body = value; }
        }

        public Encoding BodyEncoding { get; set; }
        public Encoding SubjectEncoding { get; set; }
        public AttachmentCollection Attachments { get; private set; }
        public LinkedResourceCollection LinkedResources { get; private set; }

        internal string HtmlBody { get { return _htmlBody; } set { _htmlBody = value; } }
        internal string PlainBody { get { return _body; } }
        internal string MessageClass = "IPM.Note";
        public string MessageId { get; internal set; }
        internal DateTime? DeliveryTime;
        internal Aspose.Email.Mapi.MapiContact Contact;

        /// <summary>Loads an Outlook .msg (compound file) through MsgReader, anything else as MIME through MimeKit.</summary>
        public static MailMessage Load(string path)
        {
            byte[] head = new byte[8];
            int n;
            using (FileStream fs = File.OpenRead(path))
                n = fs.Read(head, 0, 8);
            if (n == 8 && head.SequenceEqual(MsgFile.OleSignature))
            {
                using (var msg = new MsgReader.Outlook.Storage.Message(path, FileAccess.Read))
                    return MsgFile.FromStorage(msg);
            }
            return FromMimeMessage(MimeKit.MimeMessage.Load(path));
        }

        public void Save(string path, SaveOptions options)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                options.Write(this, fs);
        }

        public void Dispose()
        {
        }

        internal static MailMessage FromMimeMessage(MimeKit.MimeMessage m)
        {
            MailMessage mail = new MailMessage();
            foreach (var a in m.From.Mailboxes) mail.From.Add(new MailAddress(a.Address, a.Name));
            foreach (var a in m.To.Mailboxes) mail.To.Add(new MailAddress(a.Address, a.Name));
            foreach (var a in m.Cc.Mailboxes) mail.CC.Add(new MailAddress(a.Address, a.Name));
            foreach (var a in m.Bcc.Mailboxes) mail.Bcc.Add(new MailAddress(a.Address, a.Name));
            mail.Subject = m.Subject;
            mail.Date = m.Date == DateTimeOffset.MinValue ? DateTime.MinValue : m.Date.LocalDateTime;
            mail.MessageId = m.MessageId;

            MimeKit.TextPart textPart = null, htmlPart = null;
            foreach (MimeKit.MimeEntity entity in m.BodyParts)
            {
                MimeKit.TextPart tp = entity as MimeKit.TextPart;
                if (tp != null && !tp.IsAttachment && tp.IsPlain && textPart == null) { textPart = tp; continue; }
                if (tp != null && !tp.IsAttachment && tp.IsHtml && htmlPart == null) { htmlPart = tp; continue; }

                string name = entity is MimeKit.MimePart ? ((MimeKit.MimePart)entity).FileName : entity.ContentDisposition?.FileName ?? entity.ContentType.Name;
                byte[] data;
                using (MemoryStream ms = new MemoryStream())
                {
                    if (entity is MimeKit.MessagePart)
                    {
                        MimeKit.MessagePart mp = (MimeKit.MessagePart)entity;
                        mp.Message.WriteTo(ms);
                        if (string.IsNullOrEmpty(name)) name = MsgFile.SafeFileName(mp.Message.Subject, "message") + ".eml";
                    }
                    else if (entity is MimeKit.MimePart && ((MimeKit.MimePart)entity).Content != null)
                        ((MimeKit.MimePart)entity).Content.DecodeTo(ms);
                    data = ms.ToArray();
                }
                string mediaType = entity.ContentType.MimeType;
                if (!entity.IsAttachment && !string.IsNullOrEmpty(entity.ContentId) && !(entity is MimeKit.MessagePart))
                    mail.LinkedResources.Add(new LinkedResource(data, mediaType, name, entity.ContentId));
                else
                    mail.Attachments.Add(new Attachment(data, mediaType, name, entity.ContentId));
            }
            mail._body = textPart?.Text;
            mail._htmlBody = htmlPart?.Text;
            return mail;
        }

        internal MimeKit.MimeMessage ToMimeMessage()
        {
            MimeKit.MimeMessage mm = new MimeKit.MimeMessage();
            foreach (MailAddress a in From) mm.From.Add(a.ToMailbox());
            foreach (MailAddress a in To) mm.To.Add(a.ToMailbox());
            foreach (MailAddress a in CC) mm.Cc.Add(a.ToMailbox());
            foreach (MailAddress a in Bcc) mm.Bcc.Add(a.ToMailbox());
            mm.Subject = Subject;
            if (Date != DateTime.MinValue)
                mm.Date = new DateTimeOffset(Date.ToUniversalTime(), TimeSpan.Zero).ToLocalTime();
            else
                mm.Headers.Remove(MimeKit.HeaderId.Date);
            if (!string.IsNullOrEmpty(MessageId))
                mm.MessageId = MessageId;
            if (SubjectEncoding != null)
                mm.Headers.Replace(MimeKit.HeaderId.Subject, SubjectEncoding, Subject);

            Encoding enc = BodyEncoding ?? Encoding.UTF8;
            MimeKit.MimeEntity text = null, html = null;
            if (_body != null || _htmlBody == null)
            {
                MimeKit.TextPart tp = new MimeKit.TextPart("plain");
                tp.SetText(enc, _body ?? string.Empty);
                text = tp;
            }
            if (_htmlBody != null)
            {
                MimeKit.TextPart hp = new MimeKit.TextPart("html");
                hp.SetText(enc, _htmlBody);
                html = hp;
                if (LinkedResources.Count > 0)
                {
                    MimeKit.MultipartRelated related = new MimeKit.MultipartRelated();
                    related.Add(hp);
                    foreach (LinkedResource r in LinkedResources)
                        related.Add(MsgFile.ToMimePart(r.Data, r.ContentType.MediaType, r.ContentType.Name, r.ContentId, false));
                    html = related;
                }
            }
            MimeKit.MimeEntity body;
            if (text != null && html != null)
                body = new MimeKit.MultipartAlternative { text, html };
            else
                body = html ?? text;
            if (_htmlBody == null && LinkedResources.Count > 0)
            {
                MimeKit.Multipart mixedInline = new MimeKit.Multipart("mixed") { body };
                foreach (LinkedResource r in LinkedResources)
                    mixedInline.Add(MsgFile.ToMimePart(r.Data, r.ContentType.MediaType, r.ContentType.Name, r.ContentId, false));
                body = mixedInline;
            }
            if (Attachments.Count > 0)
            {
                MimeKit.Multipart mixed = new MimeKit.Multipart("mixed") { body };
                foreach (Attachment a in Attachments)
                    mixed.Add(MsgFile.ToMimeAttachment(a.Data, a.ContentType.MediaType, a.Name, a.ContentId));
                body = mixed;
            }
            mm.Body = body;
            return mm;
        }
    }

    public partial class MailAddress
    {
        /// <summary>
        /// This constructor is internal, whereas Aspose.Email's MailAddress has public constructors
        /// that take an address, with or without a display name.
        /// </summary>
        internal MailAddress(string address) : this(address, null)
        {
        }

        internal MailAddress(string address, string displayName)
        {
            Address = address ?? string.Empty;
            DisplayName = displayName ?? string.Empty;
        }

        public string Address { get; private set; }
        public string DisplayName { get; private set; }

        /// <summary>The local part of the address (before the '@').</summary>
        public string User
        {
            get { int at = Address.LastIndexOf('@'); return at < 0 ? Address : Address.Substring(0, at); }
        }

        public override string ToString()
        {
            if (DisplayName.Length == 0) return Address;
            if (Address.Length == 0) return DisplayName;
            return DisplayName + " <" + Address + ">";
        }

        internal MimeKit.MailboxAddress ToMailbox()
        {
            try
            {
                return new MimeKit.MailboxAddress(DisplayName, Address);
            }
            catch (MimeKit.ParseException)
            {
                return new MimeKit.MailboxAddress(DisplayName.Length > 0 ? DisplayName : Address, "");
            }
        }
    }

    public partial class MailAddressCollection : List<MailAddress>
    {
        public override string ToString()
        {
            return string.Join(", ", this.Select(a => a.ToString()));
        }
    }

    public partial class Attachment
    {
        internal byte[] Data;
        internal string ContentId;

        /// <summary>
        /// This constructor is internal and takes the decoded bytes, whereas Aspose.Email's
        /// Attachment has public constructors that take a file name or a stream.
        /// </summary>
        internal Attachment(byte[] data, string mediaType, string name, string contentId)
        {
            Data = data ?? new byte[0];
            Name = string.IsNullOrEmpty(name) ? "attachment" + MsgFile.ExtensionFor(mediaType) : name;
            ContentType = new Mime.ContentType(mediaType, Name);
            ContentId = contentId;
        }

        public string Name { get; private set; }
        public Mime.ContentType ContentType { get; private set; }

        public void Save(string path)
        {
            File.WriteAllBytes(path, Data);
        }
    }

    public partial class AttachmentCollection : List<Attachment>
    {
    }

    public partial class LinkedResource
    {
        internal byte[] Data;
        internal string ContentId;

        internal LinkedResource(byte[] data, string mediaType, string name, string contentId)
        {
            Data = data ?? new byte[0];
            ContentType = new Mime.ContentType(mediaType, string.IsNullOrEmpty(name) ? (contentId ?? "resource") + MsgFile.ExtensionFor(mediaType) : name);
            ContentId = contentId;
        }

        public Mime.ContentType ContentType { get; private set; }

        public void Save(string path)
        {
            File.WriteAllBytes(path, Data);
        }
    }

    public partial class LinkedResourceCollection : List<LinkedResource>
    {
    }

    /// <summary>How a MailMessage is written: each subclass writes one format.</summary>
    public abstract partial class SaveOptions
    {
        public static EmlSaveOptions DefaultEml { get { return new EmlSaveOptions(); } }
        public static MhtSaveOptions DefaultMhtml { get { return new MhtSaveOptions(); } }
        public static HtmlSaveOptions DefaultHtml { get { return new HtmlSaveOptions(); } }
        public static MsgSaveOptions DefaultMsgUnicode { get { return new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode); } }

        internal abstract void Write(MailMessage message, Stream output);

        internal static MimeKit.FormatOptions DosFormat()
        {
            MimeKit.FormatOptions f = MimeKit.FormatOptions.Default.Clone();
            f.NewLineFormat = MimeKit.NewLineFormat.Dos;
            return f;
        }
    }

    public partial class EmlSaveOptions : SaveOptions
    {
        internal override void Write(MailMessage message, Stream output)
        {
            message.ToMimeMessage().WriteTo(DosFormat(), output);
        }
    }

    /// <summary>MHTML: one multipart/related MIME document, a header block and the body as HTML, inline images as parts.</summary>
    public partial class MhtSaveOptions : SaveOptions
    {
        internal override void Write(MailMessage message, Stream output)
        {
            MimeKit.MimeMessage mm = new MimeKit.MimeMessage();
            foreach (MailAddress a in message.From) mm.From.Add(a.ToMailbox());
            foreach (MailAddress a in message.To) mm.To.Add(a.ToMailbox());
            foreach (MailAddress a in message.CC) mm.Cc.Add(a.ToMailbox());
            mm.Subject = message.Subject;
            if (message.Date != DateTime.MinValue)
                mm.Date = new DateTimeOffset(message.Date.ToUniversalTime(), TimeSpan.Zero).ToLocalTime();

            MimeKit.TextPart html = new MimeKit.TextPart("html");
            html.SetText(Encoding.UTF8, MessageText.InsertIntoBody(MessageText.BodyAsHtml(message), MessageText.HeaderTable(message)));
            MimeKit.MultipartRelated related = new MimeKit.MultipartRelated();
            related.Add(html);
            foreach (LinkedResource r in message.LinkedResources)
                related.Add(MsgFile.ToMimePart(r.Data, r.ContentType.MediaType, r.ContentType.Name, r.ContentId, false));
            mm.Body = related;
            mm.WriteTo(DosFormat(), output);
        }
    }

    /// <summary>HTML: the message body as one HTML file (UTF-8), inline images embedded as data: URIs.</summary>
    public partial class HtmlSaveOptions : SaveOptions
    {
        internal override void Write(MailMessage message, Stream output)
        {
            string html = MessageText.BodyAsHtml(message);
            foreach (LinkedResource r in message.LinkedResources)
            {
                if (string.IsNullOrEmpty(r.ContentId)) continue;
                string uri = "data:" + r.ContentType.MediaType + ";base64," + Convert.ToBase64String(r.Data);
                html = Regex.Replace(html, "cid:" + Regex.Escape(r.ContentId), uri.Replace("$", "$$"), RegexOptions.IgnoreCase);
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(html);
            output.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>Outlook .msg written through MsgKit (always Unicode).</summary>
    public partial class MsgSaveOptions : SaveOptions
    {
        public MsgSaveOptions(MailMessageSaveType saveType)
        {
            SaveType = saveType;
        }

        internal MailMessageSaveType SaveType;
        public bool PreserveOriginalDates { get; set; }

        internal override void Write(MailMessage message, Stream output)
        {
            MsgFile.Write(message, output, PreserveOriginalDates);
        }
    }

    public sealed partial class MailMessageSaveType
    {
        private MailMessageSaveType()
        {
        }

        /// <summary>
        /// This stub defines only the Unicode .msg save type, whereas Aspose.Email's
        /// MailMessageSaveType also has others, such as EmlFormat and OutlookMessageFormat.
        /// </summary>
        public static MailMessageSaveType OutlookMessageFormatUnicode { get; } = new MailMessageSaveType();
    }

    /// <summary>Licence of the replaced library: accepted as given.</summary>
    public partial class License
    {
        /// <summary>
        /// The stream is never read or checked, whereas Aspose.Email reads the licence and throws
        /// when it is not valid.
        /// </summary>
        public void SetLicense(Stream stream)
        {
        }
    }

    /// <summary>Text helpers shared by the writers: HTML to text, text to HTML, the header block.</summary>
    internal static class MessageText
    {
        internal static string HtmlToText(string html)
        {
            if (string.IsNullOrEmpty(html)) return string.Empty;
            StringBuilder sb = new StringBuilder();
            MimeKit.Text.HtmlTokenizer tokenizer = new MimeKit.Text.HtmlTokenizer(new StringReader(html));
            MimeKit.Text.HtmlToken token;
            int skip = 0;
            while (tokenizer.ReadNextToken(out token))
            {
                if (token.Kind == MimeKit.Text.HtmlTokenKind.Data && skip == 0)
                {
                    sb.Append(Regex.Replace(((MimeKit.Text.HtmlDataToken)token).Data, @"\s+", " "));
                }
                else if (token.Kind == MimeKit.Text.HtmlTokenKind.Tag)
                {
                    MimeKit.Text.HtmlTagToken tag = (MimeKit.Text.HtmlTagToken)token;
                    switch (tag.Id)
                    {
                        case MimeKit.Text.HtmlTagId.Head:
                        case MimeKit.Text.HtmlTagId.Style:
                        case MimeKit.Text.HtmlTagId.Script:
                        case MimeKit.Text.HtmlTagId.Title:
                            if (!tag.IsEmptyElement) skip = Math.Max(0, skip + (tag.IsEndTag ? -1 : 1));
                            break;
                        case MimeKit.Text.HtmlTagId.Br:
                            sb.Append("\r\n");
                            break;
                        case MimeKit.Text.HtmlTagId.P:
                        case MimeKit.Text.HtmlTagId.Div:
                        case MimeKit.Text.HtmlTagId.TR:
                        case MimeKit.Text.HtmlTagId.LI:
                        case MimeKit.Text.HtmlTagId.H1:
                        case MimeKit.Text.HtmlTagId.H2:
                        case MimeKit.Text.HtmlTagId.H3:
                        case MimeKit.Text.HtmlTagId.Table:
                            if (tag.IsEndTag) sb.Append("\r\n");
                            break;
                        case MimeKit.Text.HtmlTagId.TD:
                            if (tag.IsEndTag) sb.Append("\t");
                            break;
                    }
                }
            }
            string[] lines = sb.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None).Select(l => l.Trim()).ToArray();
            return Regex.Replace(string.Join("\r\n", lines), @"(\r\n){3,}", "\r\n\r\n").Trim();
        }

        internal static string BodyAsHtml(MailMessage message)
        {
            if (!string.IsNullOrEmpty(message.HtmlBody))
                return message.HtmlBody;
            MimeKit.Text.TextToHtml converter = new MimeKit.Text.TextToHtml { OutputHtmlFragment = true };
            return "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body>"
                + converter.Convert(message.PlainBody ?? string.Empty) + "</body></html>";
        }

        internal static string HeaderTable(MailMessage message)
        {
            StringBuilder sb = new StringBuilder("<table style=\"font-family:Arial,sans-serif;font-size:10pt;border-bottom:1px solid #808080;margin-bottom:8px\">");
            Action<string, string> row = (label, value) =>
            {
                if (!string.IsNullOrEmpty(value))
                    sb.Append("<tr><td style=\"font-weight:bold;vertical-align:top;padding-right:8px\">").Append(label)
                      .Append("</td><td>").Append(System.Net.WebUtility.HtmlEncode(value)).Append("</td></tr>");
            };
            row("From:", message.From.ToString());
            row("Sent:", message.Date == DateTime.MinValue ? null : message.Date.ToString("F"));
            row("To:", message.To.ToString());
            row("Cc:", message.CC.ToString());
            row("Subject:", message.Subject);
            row("Attachments:", string.Join("; ", message.Attachments.Select(a => a.Name)));
            return sb.Append("</table>").ToString();
        }

        internal static string InsertIntoBody(string html, string block)
        {
            Match body = Regex.Match(html, @"<body[^>]*>", RegexOptions.IgnoreCase);
            return body.Success ? html.Insert(body.Index + body.Length, block) : block + html;
        }

        /// <summary>The lines a printed page shows: the header fields, then the body text.</summary>
        internal static List<string> PrintLines(MailMessage message)
        {
            List<string> lines = new List<string>();
            Action<string, string> add = (label, value) => { if (!string.IsNullOrEmpty(value)) lines.Add(label + " " + value); };
            add("From:", message.From.ToString());
            add("Sent:", message.Date == DateTime.MinValue ? null : message.Date.ToString("F"));
            add("To:", message.To.ToString());
            add("Cc:", message.CC.ToString());
            add("Subject:", message.Subject);
            add("Attachments:", string.Join("; ", message.Attachments.Select(a => a.Name)));
            lines.Add(string.Empty);
            lines.AddRange((message.Body ?? string.Empty).Replace("\r\n", "\n").Split('\n'));
            return lines;
        }
    }
}

namespace Aspose.Email.Mime
{
    /// <summary>The content type of an attachment or linked resource: the media type and the file name.</summary>
    public partial class ContentType
    {
        internal ContentType(string mediaType, string name)
        {
            MediaType = string.IsNullOrEmpty(mediaType) ? "application/octet-stream" : mediaType;
            Name = name;
        }

        public string MediaType { get; private set; }
        public string Name { get; private set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? MediaType : MediaType + "; name=\"" + Name + "\"";
        }
    }
}
