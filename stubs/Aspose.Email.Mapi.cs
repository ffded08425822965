// Stand-in for Aspose.Email.Mapi (MapiMessage, MapiAttachment, MapiContact, conversion options): the members MSGConverter calls.
// A MapiMessage is the MAPI view of a MailMessage; .msg files are read through MsgReader and written through MsgKit,
// and MapiContact.Save writes a vCard from the contact fields of an IPM.Contact item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Email.Mapi
{
    /// <summary>
    /// This stub has only PlainText and Html, while Aspose's BodyContentType also has Rtf; BodyType
    /// here never reports Rtf and gives Html whenever an HTML body is set.
    /// </summary>
    public enum BodyContentType
    {
        PlainText,
        Html
    }

    public enum ContactSaveFormat
    {
        VCard
    }

    public interface IMapiMessageItem
    {
    }

    public partial class MapiConversionOptions
    {
        /// <summary>
        /// This returns a new options object with nothing set, and FromMailMessage does not read
        /// its options argument, so no Unicode or ANSI choice reaches the conversion. In Aspose,
        /// this option makes the message use Unicode string properties.
        /// </summary>
        public static MapiConversionOptions UnicodeFormat { get { return new MapiConversionOptions(); } }
    }

    /// <summary>Options of MapiMessage.ToMailMessage. No served package writes TNEF, so ConvertAsTnef is kept but the
    /// result is always a plain MIME message.</summary>
    public partial class MailConversionOptions
    {
        public bool ConvertAsTnef { get; set; }
    }

    public partial class MapiMessage
    {
        private string _body;
        private string _bodyHtml;
        internal readonly List<MailAddress> RecipientsTo = new List<MailAddress>();
        internal readonly List<MailAddress> RecipientsCc = new List<MailAddress>();
        internal readonly List<MailAddress> RecipientsBcc = new List<MailAddress>();
        internal MailAddress Sender;
        internal string MessageId;
        internal MapiContact Contact;

        private MapiMessage()
        {
            Attachments = new MapiAttachmentCollection();
            Subject = string.Empty;
        }

        public string Subject { get; internal set; }
        public string MessageClass { get; internal set; }
        public DateTime ClientSubmitTime { get; internal set; }
        public DateTime DeliveryTime { get; set; }
        public MapiAttachmentCollection Attachments { get; private set; }

        public string Body
        {
            get { return !string.IsNullOrEmpty(_body) ? _body : MessageText.HtmlToText(_bodyHtml); }
            set { _body = value; }
        }

        public string BodyHtml
        {
            get { return _bodyHtml ?? string.Empty; }
            set { _bodyHtml = value; }
        }

        public BodyContentType BodyType
        {
            get { return string.IsNullOrEmpty(_bodyHtml) ? BodyContentType.PlainText : BodyContentType.Html; }
        }

        public string SenderEmailAddress { get { return Sender == null ? null : Sender.Address; } }
        public string DisplayTo { get { return DisplayList(RecipientsTo); } }
        public string DisplayCc { get { return DisplayList(RecipientsCc); } }
        public string DisplayBcc { get { return DisplayList(RecipientsBcc); } }

        private static string DisplayList(List<MailAddress> list)
        {
            return string.Join("; ", list.Select(a => a.DisplayName.Length > 0 ? a.DisplayName : a.Address));
        }

        public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
        {
            MapiMessage mapi = new MapiMessage();
            mapi.Subject = message.Subject;
            mapi.MessageClass = message.MessageClass;
            mapi.Sender = message.From.Count > 0 ? message.From[0] : null;
            mapi.RecipientsTo.AddRange(message.To);
            mapi.RecipientsCc.AddRange(message.CC);
            mapi.RecipientsBcc.AddRange(message.Bcc);
            mapi.ClientSubmitTime = message.Date;
            mapi.DeliveryTime = message.DeliveryTime ?? message.Date;
            mapi._body = message.PlainBody;
            mapi._bodyHtml = message.HtmlBody;
            mapi.MessageId = message.MessageId;
            mapi.Contact = message.Contact;
            foreach (LinkedResource r in message.LinkedResources)
                mapi.Attachments.Add(new MapiAttachment(r.Data, r.ContentType.Name, r.ContentType.MediaType, r.ContentId, true));
            foreach (Attachment a in message.Attachments)
                mapi.Attachments.Add(new MapiAttachment(a.Data, a.Name, a.ContentType.MediaType, a.ContentId, false));
            return mapi;
        }

        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            MailMessage mail = new MailMessage();
            mail.Subject = Subject;
            if (Sender != null) mail.From.Add(Sender);
            mail.To.AddRange(RecipientsTo);
            mail.CC.AddRange(RecipientsCc);
            mail.Bcc.AddRange(RecipientsBcc);
            mail.Date = ClientSubmitTime;
            mail.DeliveryTime = DeliveryTime;
            mail.Body = _body;
            mail.HtmlBody = _bodyHtml;
            mail.MessageClass = MessageClass;
            mail.MessageId = MessageId;
            mail.Contact = Contact;
            foreach (MapiAttachment a in Attachments)
            {
                if (a.Inline && !string.IsNullOrEmpty(a.ContentId))
                    mail.LinkedResources.Add(new LinkedResource(a.Data, a.MimeTag, a.LongFileName, a.ContentId));
                else
                    mail.Attachments.Add(new Attachment(a.Data, a.MimeTag, a.LongFileName, a.ContentId));
            }
            return mail;
        }

        /// <summary>The item behind the message: a MapiContact for an IPM.Contact item, null for other classes.</summary>
        public IMapiMessageItem ToMapiMessageItem()
        {
            if (MessageClass != null && MessageClass.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
                return Contact ?? new MapiContact { NameInfo = { DisplayName = Subject }, PersonalInfo = { Notes = Body } };
            return null;
        }

        public void Save(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                MsgFile.Write(ToMailMessage(null), fs, true);
        }

        internal MimeKit.MimeMessage ToMimeMessage()
        {
            return ToMailMessage(null).ToMimeMessage();
        }
    }

    public partial class MapiAttachment
    {
        internal byte[] Data;
        internal string ContentId;
        internal bool Inline;

        internal MapiAttachment(byte[] data, string name, string mediaType, string contentId, bool inline)
        {
            Data = data ?? new byte[0];
            LongFileName = name;
            DisplayName = name;
            FileName = name;
            MimeTag = string.IsNullOrEmpty(mediaType) ? "application/octet-stream" : mediaType;
            Extension = string.IsNullOrEmpty(name) ? null : Path.GetExtension(name);
            ContentId = contentId;
            Inline = inline;
            Properties = new MapiPropertyCollection();
            // This stub puts only the Unicode content-id property into Properties, and only when a
            // content id is given. Aspose fills an attachment's Properties with that attachment's
            // MAPI properties, so other tags, including PR_ATTACH_CONTENT_ID, are absent from this
            // dictionary.
            if (!string.IsNullOrEmpty(contentId))
                Properties.Add(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W, new MapiProperty(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W, contentId));
        }

        public string LongFileName { get; private set; }
        public string DisplayName { get; private set; }
        public string FileName { get; private set; }
        public string Extension { get; private set; }
        public string MimeTag { get; private set; }
        public MapiPropertyCollection Properties { get; private set; }

        public void Save(string path)
        {
            File.WriteAllBytes(path, Data);
        }
    }

    public partial class MapiAttachmentCollection : List<MapiAttachment>
    {
    }

    /// <summary>MAPI property tags (property id in the high word, type in the low word, as MS-OXPROPS gives them).</summary>
    public static partial class MapiPropertyTag
    {
        public const long PR_ATTACH_CONTENT_ID = 0x3712001E;
        public const long PR_ATTACH_CONTENT_ID_W = 0x3712001F;
    }

    public partial class MapiProperty
    {
        private readonly string _value;

        internal MapiProperty(long tag, string value)
        {
            Tag = tag;
            _value = value;
        }

        internal long Tag { get; private set; }

        public string GetString()
        {
            return _value;
        }
    }

    public partial class MapiPropertyCollection : Dictionary<long, MapiProperty>
    {
    }

    /// <summary>An Outlook contact (IPM.Contact) with the fields a vCard carries.</summary>
    public partial class MapiContact : IMapiMessageItem
    {
        internal MapiContact()
        {
            NameInfo = new MapiContactNamePropertySet();
            ProfessionalInfo = new MapiContactProfessionalPropertySet();
            Telephones = new MapiContactTelephonePropertySet();
            ElectronicAddresses = new MapiContactElectronicAddressPropertySet();
            PhysicalAddresses = new MapiContactPhysicalAddressPropertySet();
            PersonalInfo = new MapiContactPersonalInfoPropertySet();
        }

        public MapiContactNamePropertySet NameInfo { get; private set; }
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; private set; }
        public MapiContactTelephonePropertySet Telephones { get; private set; }
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; private set; }
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; private set; }
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; private set; }
        internal byte[] Photo;

        /// <summary>
        /// The format argument is not read, and vCard text is always written. This stub's
        /// ContactSaveFormat has only VCard, while Aspose's also offers Msg.
        /// </summary>
        public void Save(string path, ContactSaveFormat format)
        {
            File.WriteAllText(path, ToVCard(), new UTF8Encoding(false));
        }

        /// <summary>vCard 3.0 (RFC 2426) text of the contact.</summary>
        internal string ToVCard()
        {
            StringBuilder sb = new StringBuilder();
            Action<string, string> line = (name, value) =>
            {
                string l = name + ":" + value;
                // Lines are folded at 75 characters: CRLF and one space start each continuation.
                while (l.Length > 75)
                {
                    int cut = char.IsHighSurrogate(l[74]) ? 74 : 75;
                    sb.Append(l, 0, cut).Append("\r\n ");
                    l = l.Substring(cut);
                }
                sb.Append(l).Append("\r\n");
            };
            Action<string, string> text = (name, value) => { if (!string.IsNullOrEmpty(value)) line(name, Escape(value)); };

            MapiContactNamePropertySet n = NameInfo;
            string fn = !string.IsNullOrEmpty(n.DisplayName) ? n.DisplayName
                : string.Join(" ", new[] { n.GivenName, n.MiddleName, n.Surname }.Where(s => !string.IsNullOrEmpty(s)));
            if (string.IsNullOrEmpty(fn)) fn = ElectronicAddresses.Email1.EmailAddress ?? string.Empty;

            line("BEGIN", "VCARD");
            line("VERSION", "3.0");
            line("N", string.Join(";", new[] { n.Surname, n.GivenName, n.MiddleName, n.DisplayNamePrefix, n.Generation }.Select(Escape)));
            line("FN", Escape(fn));
            text("NICKNAME", n.Nickname);
            MapiContactProfessionalPropertySet p = ProfessionalInfo;
            if (!string.IsNullOrEmpty(p.CompanyName) || !string.IsNullOrEmpty(p.DepartmentName))
                line("ORG", Escape(p.CompanyName) + (string.IsNullOrEmpty(p.DepartmentName) ? "" : ";" + Escape(p.DepartmentName)));
            text("TITLE", p.Title);
            text("ROLE", p.Profession);

            MapiContactTelephonePropertySet t = Telephones;
            text("TEL;TYPE=WORK,VOICE", t.BusinessTelephoneNumber);
            text("TEL;TYPE=WORK,VOICE", t.Business2TelephoneNumber);
            text("TEL;TYPE=HOME,VOICE", t.HomeTelephoneNumber);
            text("TEL;TYPE=HOME,VOICE", t.Home2TelephoneNumber);
            text("TEL;TYPE=CELL,VOICE", t.MobileTelephoneNumber);
            text("TEL;TYPE=PREF,VOICE", t.PrimaryTelephoneNumber);
            text("TEL;TYPE=VOICE", t.OtherTelephoneNumber);
            text("TEL;TYPE=WORK,VOICE", t.CompanyMainTelephoneNumber);
            text("TEL;TYPE=WORK,VOICE", t.AssistantTelephoneNumber);
            text("TEL;TYPE=VOICE", t.CallbackTelephoneNumber);
            text("TEL;TYPE=CAR,VOICE", t.CarTelephoneNumber);
            text("TEL;TYPE=PAGER", t.PagerTelephoneNumber);
            text("TEL;TYPE=ISDN", t.IsdnNumber);
            text("TEL;TYPE=WORK,FAX", t.BusinessFaxNumber);
            text("TEL;TYPE=HOME,FAX", t.HomeFaxNumber);
            text("TEL;TYPE=PREF,FAX", t.PrimaryFaxNumber);

            Action<string, MapiContactPhysicalAddress> adr = (type, a) =>
            {
                string[] parts = { "", "", a.Street, a.City, a.StateOrProvince, a.PostalCode, a.Country };
                if (parts.Any(s => !string.IsNullOrEmpty(s)))
                    line("ADR;TYPE=" + type, string.Join(";", parts.Select(Escape)));
                else if (!string.IsNullOrEmpty(a.Address))
                    line("ADR;TYPE=" + type, ";;" + Escape(a.Address) + ";;;;");
                if (!string.IsNullOrEmpty(a.Address))
                    line("LABEL;TYPE=" + type, Escape(a.Address));
            };
            adr("WORK", PhysicalAddresses.WorkAddress);
            adr("HOME", PhysicalAddresses.HomeAddress);
            adr("POSTAL", PhysicalAddresses.OtherAddress);

            bool first = true;
            foreach (MapiContactElectronicAddress e in new[] { ElectronicAddresses.Email1, ElectronicAddresses.Email2, ElectronicAddresses.Email3 })
            {
                if (string.IsNullOrEmpty(e.EmailAddress)) continue;
                line(first ? "EMAIL;TYPE=INTERNET,PREF" : "EMAIL;TYPE=INTERNET", Escape(e.EmailAddress));
                first = false;
            }
            MapiContactPersonalInfoPropertySet pi = PersonalInfo;
            text("X-MS-IMADDRESS", pi.InstantMessagingAddress);
            text("URL;TYPE=WORK", pi.BusinessHomePage);
            if (pi.Birthday.HasValue && pi.Birthday.Value.Year > 1601)
                line("BDAY", pi.Birthday.Value.ToString("yyyy-MM-dd"));
            text("X-MS-SPOUSE;NAME", pi.SpouseName);
            text("NOTE", pi.Notes);
            if (Photo != null && Photo.Length > 0)
                line("PHOTO;ENCODING=b;TYPE=" + ImageType(Photo), Convert.ToBase64String(Photo));
            line("REV", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"));
            line("END", "VCARD");
            return sb.ToString();
        }

        private static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            return value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        private static string ImageType(byte[] data)
        {
            if (data.Length > 3 && data[0] == 0x89 && data[1] == 'P') return "PNG";
            if (data.Length > 3 && data[0] == 'G' && data[1] == 'I') return "GIF";
            if (data.Length > 2 && data[0] == 'B' && data[1] == 'M') return "BMP";
            return "JPEG";
        }

        internal static MapiContact FromStorage(MsgReader.Outlook.Storage.Contact c, byte[] photo, string notes)
        {
            MapiContact mc = new MapiContact();
            mc.NameInfo.DisplayName = c.DisplayName;
            mc.NameInfo.GivenName = c.GivenName;
            mc.NameInfo.MiddleName = c.MiddleName;
            mc.NameInfo.Surname = c.SurName;
            mc.NameInfo.Initials = c.Initials;
            mc.NameInfo.DisplayNamePrefix = c.Prefix;
            mc.NameInfo.Generation = c.Generation;
            mc.ProfessionalInfo.CompanyName = c.Company;
            mc.ProfessionalInfo.DepartmentName = c.Department;
            mc.ProfessionalInfo.Title = c.Function;
            mc.ProfessionalInfo.Profession = c.Profession;
            mc.ProfessionalInfo.Assistant = c.AssistantName;
            MapiContactTelephonePropertySet t = mc.Telephones;
            t.BusinessTelephoneNumber = c.BusinessTelephoneNumber;
            t.Business2TelephoneNumber = c.BusinessTelephoneNumber2;
            t.HomeTelephoneNumber = c.HomeTelephoneNumber;
            t.Home2TelephoneNumber = c.HomeTelephoneNumber2;
            t.MobileTelephoneNumber = c.CellularTelephoneNumber;
            t.PrimaryTelephoneNumber = c.PrimaryTelephoneNumber;
            t.OtherTelephoneNumber = c.OtherTelephoneNumber;
            t.CompanyMainTelephoneNumber = c.CompanyMainTelephoneNumber;
            t.AssistantTelephoneNumber = c.AssistantTelephoneNumber;
            t.CallbackTelephoneNumber = c.CallbackTelephoneNumber;
            t.CarTelephoneNumber = c.CarTelephoneNumber;
            t.PagerTelephoneNumber = c.BeeperTelephoneNumber;
            t.IsdnNumber = c.ISDNNumber;
            t.BusinessFaxNumber = c.BusinessFaxNumber;
            t.HomeFaxNumber = c.HomeFaxNumber;
            t.PrimaryFaxNumber = c.PrimaryFaxNumber;
            mc.ElectronicAddresses.Email1 = new MapiContactElectronicAddress { EmailAddress = c.Email1EmailAddress, DisplayName = c.Email1DisplayName };
            mc.ElectronicAddresses.Email2 = new MapiContactElectronicAddress { EmailAddress = c.Email2EmailAddress, DisplayName = c.Email2DisplayName };
            mc.ElectronicAddresses.Email3 = new MapiContactElectronicAddress { EmailAddress = c.Email3EmailAddress, DisplayName = c.Email3DisplayName };
            mc.PhysicalAddresses.WorkAddress = new MapiContactPhysicalAddress
            {
                Address = c.WorkAddress, Street = c.BusinessAddressStreet, City = c.BusinessAddressCity,
                StateOrProvince = c.BusinessAddressState, PostalCode = c.BusinessAddressPostalCode, Country = c.BusinessAddressCountry
            };
            mc.PhysicalAddresses.HomeAddress = new MapiContactPhysicalAddress
            {
                Address = c.HomeAddress, Street = c.HomeAddressStreet, City = c.HomeAddressCity,
                StateOrProvince = c.HomeAddressState, PostalCode = c.HomeAddressPostalCode, Country = c.HomeAddressCountry
            };
            mc.PhysicalAddresses.OtherAddress = new MapiContactPhysicalAddress
            {
                Address = c.OtherAddress, Street = c.OtherAddressStreet, City = c.OtherAddressCity,
                StateOrProvince = c.OtherAddressState, PostalCode = c.OtherAddressPostalCode, Country = c.OtherAddressCountry
            };
            mc.PersonalInfo.Birthday = c.Birthday.HasValue ? c.Birthday.Value.DateTime : (DateTime?)null;
            mc.PersonalInfo.SpouseName = c.SpouseName;
            mc.PersonalInfo.BusinessHomePage = c.BusinessHomePage;
            mc.PersonalInfo.InstantMessagingAddress = c.InstantMessagingAddress;
            mc.PersonalInfo.Notes = notes;
            mc.Photo = photo;
            return mc;
        }

        /// <summary>Fills a MsgKit contact item with these fields (for saving as .msg).</summary>
        internal void FillMsgKit(MsgKit.Contact c)
        {
            c.GivenName = NameInfo.GivenName;
            c.MiddleName = NameInfo.MiddleName;
            c.SurName = NameInfo.Surname;
            c.Initials = NameInfo.Initials;
            c.Generation = NameInfo.Generation;
            c.NickName = NameInfo.Nickname;
            c.FileUnder = NameInfo.DisplayName;
            c.DepartmentName = ProfessionalInfo.DepartmentName;
            c.Title = ProfessionalInfo.Title;
            c.Profession = ProfessionalInfo.Profession;
            if (!string.IsNullOrEmpty(ProfessionalInfo.CompanyName))
                c.AddProperty(MsgKit.PropertyTags.PR_COMPANY_NAME_W, ProfessionalInfo.CompanyName, MsgKit.Enums.PropertyFlags.PROPATTR_READABLE | MsgKit.Enums.PropertyFlags.PROPATTR_WRITABLE);
            c.OfficeTelephoneNumber = Telephones.BusinessTelephoneNumber;
            c.MobileTelephoneNumber = Telephones.MobileTelephoneNumber;
            c.PrimaryTelephoneNumber = Telephones.PrimaryTelephoneNumber;
            c.PrimaryFaxNumber = Telephones.PrimaryFaxNumber;
            c.CarTelePhoneNumber = Telephones.CarTelephoneNumber;
            c.PagerTelephoneNumber = Telephones.PagerTelephoneNumber;
            c.ISDNNumber = Telephones.IsdnNumber;
            c.CallBackTelePhoneNumber = Telephones.CallbackTelephoneNumber;
            c.InstantMessagingAddress = PersonalInfo.InstantMessagingAddress;
            c.SpouseName = PersonalInfo.SpouseName;
            c.BirthDay = PersonalInfo.Birthday;
            MapiContactElectronicAddress[] mails = { ElectronicAddresses.Email1, ElectronicAddresses.Email2, ElectronicAddresses.Email3 };
            if (!string.IsNullOrEmpty(mails[0].EmailAddress)) c.Email1 = new MsgKit.Address(mails[0].EmailAddress, mails[0].DisplayName ?? mails[0].EmailAddress, MsgKit.Enums.AddressType.Smtp);
            if (!string.IsNullOrEmpty(mails[1].EmailAddress)) c.Email2 = new MsgKit.Address(mails[1].EmailAddress, mails[1].DisplayName ?? mails[1].EmailAddress, MsgKit.Enums.AddressType.Smtp);
            if (!string.IsNullOrEmpty(mails[2].EmailAddress)) c.Email3 = new MsgKit.Address(mails[2].EmailAddress, mails[2].DisplayName ?? mails[2].EmailAddress, MsgKit.Enums.AddressType.Smtp);
            MapiContactPhysicalAddress w = PhysicalAddresses.WorkAddress, h = PhysicalAddresses.HomeAddress, o = PhysicalAddresses.OtherAddress;
            c.Work = new MsgKit.ContactWork { Address = w.Address, Street = w.Street, City = w.City, PostalCode = w.PostalCode, Country = w.Country, TelephoneNumber = Telephones.BusinessTelephoneNumber };
            c.Business = new MsgKit.ContactBusiness { Address = w.Address, Street = w.Street, City = w.City, State = w.StateOrProvince, PostalCode = w.PostalCode, Country = w.Country, FaxNumber = Telephones.BusinessFaxNumber, HomePage = PersonalInfo.BusinessHomePage, TelephoneNumber = Telephones.BusinessTelephoneNumber };
            c.Home = new MsgKit.ContactHome { Address = h.Address, Street = h.Street, City = h.City, State = h.StateOrProvince, PostalCode = h.PostalCode, Country = h.Country, FaxNumber = Telephones.HomeFaxNumber, TelephoneNumber = Telephones.HomeTelephoneNumber, TelephoneNumber2 = Telephones.Home2TelephoneNumber };
            c.Other = new MsgKit.ContactOther { Address = o.Address, Street = o.Street, City = o.City, State = o.StateOrProvince, PostalCode = o.PostalCode, Country = o.Country, TelephoneNumber = Telephones.OtherTelephoneNumber };
            if (Photo != null && Photo.Length > 0) c.ContactPicture = Photo;
        }
    }

    public partial class MapiContactNamePropertySet
    {
        public string DisplayName { get; internal set; }
        public string GivenName { get; internal set; }
        public string MiddleName { get; internal set; }
        public string Surname { get; internal set; }
        public string Initials { get; internal set; }
        public string DisplayNamePrefix { get; internal set; }
        public string Generation { get; internal set; }
        public string Nickname { get; internal set; }
    }

    public partial class MapiContactProfessionalPropertySet
    {
        public string CompanyName { get; internal set; }
        public string DepartmentName { get; internal set; }
        public string Title { get; internal set; }
        public string Profession { get; internal set; }
        public string Assistant { get; internal set; }
    }

    public partial class MapiContactTelephonePropertySet
    {
        public string BusinessTelephoneNumber { get; internal set; }
        public string Business2TelephoneNumber { get; internal set; }
        public string HomeTelephoneNumber { get; internal set; }
        public string Home2TelephoneNumber { get; internal set; }
        public string MobileTelephoneNumber { get; internal set; }
        public string PrimaryTelephoneNumber { get; internal set; }
        public string OtherTelephoneNumber { get; internal set; }
        public string CompanyMainTelephoneNumber { get; internal set; }
        public string AssistantTelephoneNumber { get; internal set; }
        public string CallbackTelephoneNumber { get; internal set; }
        public string CarTelephoneNumber { get; internal set; }
        public string PagerTelephoneNumber { get; internal set; }
        public string IsdnNumber { get; internal set; }
        public string BusinessFaxNumber { get; internal set; }
        public string HomeFaxNumber { get; internal set; }
        public string PrimaryFaxNumber { get; internal set; }
    }

    public partial class MapiContactElectronicAddress
    {
        public string EmailAddress { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public partial class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; internal set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 { get; internal set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 { get; internal set; } = new MapiContactElectronicAddress();
    }

    public partial class MapiContactPhysicalAddress
    {
        public string Address { get; internal set; }
        public string Street { get; internal set; }
        public string City { get; internal set; }
        public string StateOrProvince { get; internal set; }
        public string PostalCode { get; internal set; }
        public string Country { get; internal set; }
    }

    public partial class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress WorkAddress { get; internal set; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress HomeAddress { get; internal set; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress OtherAddress { get; internal set; } = new MapiContactPhysicalAddress();
    }

    public partial class MapiContactPersonalInfoPropertySet
    {
        public DateTime? Birthday { get; internal set; }
        public string SpouseName { get; internal set; }
        public string BusinessHomePage { get; internal set; }
        public string InstantMessagingAddress { get; internal set; }
        public string Notes { get; internal set; }
    }
}

namespace Aspose.Email
{
    /// <summary>Reading .msg files through MsgReader and writing them through MsgKit; MIME part helpers.</summary>
    internal static class MsgFile
    {
        internal static readonly byte[] OleSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        internal static MailMessage FromStorage(MsgReader.Outlook.Storage.Message msg)
        {
            MailMessage mail = new MailMessage();
            mail.Subject = msg.Subject;
            if (msg.Sender != null && (!string.IsNullOrEmpty(msg.Sender.Email) || !string.IsNullOrEmpty(msg.Sender.DisplayName)))
                mail.From.Add(new MailAddress(msg.Sender.Email, msg.Sender.DisplayName));
            foreach (MsgReader.Outlook.Storage.Recipient r in msg.Recipients)
            {
                MailAddress a = new MailAddress(r.Email, r.DisplayName);
                if (r.Type == MsgReader.Outlook.RecipientType.Cc) mail.CC.Add(a);
                else if (r.Type == MsgReader.Outlook.RecipientType.Bcc) mail.Bcc.Add(a);
                else mail.To.Add(a);
            }
            DateTimeOffset? date = msg.SentOn ?? msg.ReceivedOn ?? msg.CreationTime;
            mail.Date = date.HasValue ? date.Value.LocalDateTime : DateTime.MinValue;
            mail.DeliveryTime = msg.ReceivedOn.HasValue ? msg.ReceivedOn.Value.LocalDateTime : (DateTime?)null;
            mail.Body = msg.BodyText;
            mail.HtmlBody = msg.BodyHtml;
            mail.MessageId = msg.GetMapiProperty("1035") as string;
            mail.MessageClass = msg.GetMapiProperty("001A") as string ?? "IPM.Note";

            byte[] photo = null;
            string html = mail.HtmlBody ?? string.Empty;
            foreach (object o in msg.Attachments)
            {
                MsgReader.Outlook.Storage.Attachment a = o as MsgReader.Outlook.Storage.Attachment;
                if (a != null)
                {
                    if (a.IsContactPhoto) { photo = a.Data; continue; }
                    string type = a.MimeType ?? MimeKit.MimeTypes.GetMimeType(a.FileName ?? "");
                    if (!string.IsNullOrEmpty(a.ContentId) && html.IndexOf("cid:" + a.ContentId, StringComparison.OrdinalIgnoreCase) >= 0)
                        mail.LinkedResources.Add(new LinkedResource(a.Data, type, a.FileName, a.ContentId));
                    else
                        mail.Attachments.Add(new Attachment(a.Data, type, a.FileName, a.ContentId));
                    continue;
                }
                MsgReader.Outlook.Storage.Message embedded = o as MsgReader.Outlook.Storage.Message;
                if (embedded != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        embedded.Save(ms);
                        mail.Attachments.Add(new Attachment(ms.ToArray(), "application/vnd.ms-outlook", SafeFileName(embedded.Subject, "message") + ".msg", null));
                    }
                }
            }
            if (msg.Contact != null && mail.MessageClass.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
                mail.Contact = Mapi.MapiContact.FromStorage(msg.Contact, photo, msg.BodyText);
            return mail;
        }

        internal static void Write(MailMessage m, Stream output, bool preserveDates)
        {
            MailAddress from = m.From.Count > 0 ? m.From[0] : null;
            MsgKit.Sender sender = new MsgKit.Sender(from == null ? string.Empty : from.Address, from == null ? string.Empty : from.DisplayName);
            MsgKit.Email email;
            if (m.Contact != null)
            {
                MsgKit.Contact contact = new MsgKit.Contact(sender, m.Subject);
                m.Contact.FillMsgKit(contact);
                email = contact;
            }
            else
                email = new MsgKit.Email(sender, m.Subject);
            using (email)
            {
                foreach (MailAddress a in m.To) email.Recipients.AddTo(a.Address, a.DisplayName);
                foreach (MailAddress a in m.CC) email.Recipients.AddCc(a.Address, a.DisplayName);
                foreach (MailAddress a in m.Bcc) email.Recipients.AddBcc(a.Address, a.DisplayName);
                email.BodyText = m.Body;
                if (!string.IsNullOrEmpty(m.HtmlBody)) email.BodyHtml = m.HtmlBody;
                if (m.Date != DateTime.MinValue) email.SentOn = m.Date;
                if (preserveDates)
                    email.ReceivedOn = m.DeliveryTime ?? (m.Date != DateTime.MinValue ? m.Date : (DateTime?)null);
                if (!string.IsNullOrEmpty(m.MessageId)) email.InternetMessageId = m.MessageId;

                HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (LinkedResource r in m.LinkedResources)
                    email.Attachments.Add(new MemoryStream(r.Data), UniqueName(names, r.ContentType.Name), -1, true, r.ContentId ?? string.Empty);
                foreach (Attachment a in m.Attachments)
                    email.Attachments.Add(new MemoryStream(a.Data), UniqueName(names, a.Name), -1, false, a.ContentId ?? string.Empty);
                // Contact.Save hides Email.Save (it writes the contact class and fields), so call it on the contact.
                if (email is MsgKit.Contact) ((MsgKit.Contact)email).Save(output);
                else email.Save(output);
            }
        }

        private static string UniqueName(HashSet<string> names, string name)
        {
            string candidate = name;
            for (int i = 2; !names.Add(candidate); i++)
                candidate = Path.GetFileNameWithoutExtension(name) + " (" + i + ")" + Path.GetExtension(name);
            return candidate;
        }

        internal static string SafeFileName(string text, string fallback)
        {
            if (string.IsNullOrWhiteSpace(text)) return fallback;
            string s = new string(text.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) || ch == '\\' || ch == '/' ? '_' : ch).ToArray()).Trim();
            return s.Length == 0 ? fallback : s;
        }

        internal static string ExtensionFor(string mediaType)
        {
            string ext;
            return !string.IsNullOrEmpty(mediaType) && MimeKit.MimeTypes.TryGetExtension(mediaType, out ext) ? ext : ".dat";
        }

        internal static MimeKit.MimePart ToMimePart(byte[] data, string mediaType, string name, string contentId, bool attachment)
        {
            MimeKit.ContentType ct;
            if (string.IsNullOrEmpty(mediaType) || !MimeKit.ContentType.TryParse(mediaType, out ct))
                ct = new MimeKit.ContentType("application", "octet-stream");
            MimeKit.MimePart part = new MimeKit.MimePart(ct)
            {
                Content = new MimeKit.MimeContent(new MemoryStream(data)),
                ContentDisposition = new MimeKit.ContentDisposition(attachment ? MimeKit.ContentDisposition.Attachment : MimeKit.ContentDisposition.Inline),
                ContentTransferEncoding = MimeKit.ContentEncoding.Base64,
            };
            if (!string.IsNullOrEmpty(name)) part.FileName = name;
            if (!string.IsNullOrEmpty(contentId)) part.ContentId = contentId;
            return part;
        }

        internal static MimeKit.MimeEntity ToMimeAttachment(byte[] data, string mediaType, string name, string contentId)
        {
            if (string.Equals(mediaType, "message/rfc822", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    MimeKit.MessagePart mp = new MimeKit.MessagePart("rfc822") { Message = MimeKit.MimeMessage.Load(new MemoryStream(data)) };
                    mp.ContentDisposition = new MimeKit.ContentDisposition(MimeKit.ContentDisposition.Attachment) { FileName = name };
                    return mp;
                }
                catch (FormatException)
                {
                }
            }
            return ToMimePart(data, mediaType, name, contentId, true);
        }
    }
}
