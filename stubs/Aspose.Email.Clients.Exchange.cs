// Stand-in for Aspose.Email's Exchange Web Services client (EWSClient, IEWSClient, ItemChoice, ExchangeMailboxInfo,
// ExchangeFolderInfo, Aspose.Email.Clients.OAuthNetworkCredential) and for Aspose.Email.PersonalInfo.Contact.
// No Exchange server can be had, so the client keeps the mailboxes in a local folder named by the environment
// variable MSGCONVERTER_EWS_ROOT (the service URI given to GetEWSClient must be an absolute URI; it is not contacted):
//   <root>/<mailbox address>/password      the account's password (its first line)
//   <root>/<mailbox address>/<folder>/...  the mailbox's folders, nested as folders; the mailbox folder is its root
//   <folder>/<n>.eml                       one message (MIME, written by MimeKit); <n>.eml.read marks it as read
// Login: the user name, or user name and domain joined by '@' (either way round), names the mailbox folder
// (case is ignored), and the password must equal the first line of its password file, or GetEWSClient throws.
// An OAuth access token logs in to the mailbox whose password file holds that token.
// Every folder under the root is a mailbox: GetMailboxes lists them. ImpersonateUser switches to another mailbox.
// The well-known folders (Inbox, Sent Items, Drafts, Deleted Items, Outbox, Notes, Tasks, Journal) are made when a
// mailbox's info is read. Folder and message URIs are "ews:" and the path below the root, with '/' between parts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.PersonalInfo;

namespace Aspose.Email.Clients
{
    public class OAuthNetworkCredential : NetworkCredential
    {
        public OAuthNetworkCredential(string accessToken)
        {
            AccessToken = accessToken;
        }

        internal string AccessToken { get; }
    }
}

namespace Aspose.Email.PersonalInfo
{
    public partial class Contact
    {
        public string DisplayName { get; internal set; }

        public List<MailAddress> EmailAddresses { get; } = new List<MailAddress>();
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public partial class ExchangeFolderInfo
    {
        public string Uri { get; internal set; }
        public string DisplayName { get { return Uri.Substring(Uri.LastIndexOf('/') + 1); } }
    }

    public partial class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
        public string InboxUri { get; internal set; }
        public string SentItemsUri { get; internal set; }
        public string DraftsUri { get; internal set; }
        public string DeletedItemsUri { get; internal set; }
        public string OutboxUri { get; internal set; }
        public string NotesUri { get; internal set; }
        public string TasksUri { get; internal set; }
        public string JournalUri { get; internal set; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public enum ItemChoice
    {
        SmtpAddress
    }

    public partial interface IEWSClient : IDisposable
    {
        bool UseSlashAsFolderSeparator { get; set; }
        ExchangeMailboxInfo GetMailboxInfo();
        ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress);
        Contact[] GetMailboxes();
        void ImpersonateUser(ItemChoice itemChoice, string itemValue);
        ExchangeFolderInfo GetFolderInfo(string folderUri);
        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo);
        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);
        string AppendMessage(string folderUri, MailMessage message);
        void SetReadFlag(string messageUri, bool isRead);
    }

    public static class EWSClient
    {
        public static IEWSClient GetEWSClient(string mailboxUri, string username, string password, string domain)
        {
            return LocalEwsClient.Login(mailboxUri, new NetworkCredential(username, password, domain));
        }

        public static IEWSClient GetEWSClient(string mailboxUri, ICredentials credentials)
        {
            return LocalEwsClient.Login(mailboxUri, credentials);
        }
    }

    internal sealed class LocalEwsClient : IEWSClient
    {
        private const string UriPrefix = "ews:";
        private const string PasswordFile = "password";
        private const string ReadMarker = ".read";

        private readonly string root;
        private string mailbox;

        private LocalEwsClient(string root, string mailbox)
        {
            this.root = root;
            this.mailbox = mailbox;
        }

        internal static LocalEwsClient Login(string mailboxUri, ICredentials credentials)
        {
            Uri serviceUri = new Uri(mailboxUri, UriKind.Absolute);
            string root = Environment.GetEnvironmentVariable("MSGCONVERTER_EWS_ROOT");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                throw new WebException("The Exchange service " + serviceUri + " cannot be reached: MSGCONVERTER_EWS_ROOT does not name a folder.");

            LocalEwsClient client = new LocalEwsClient(Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar), null);
            OAuthNetworkCredential oauth = credentials as OAuthNetworkCredential;
            if (oauth != null && !string.IsNullOrEmpty(oauth.AccessToken))
            {
                client.mailbox = client.MailboxFolders().FirstOrDefault(folder => ReadPassword(folder) == oauth.AccessToken);
            }
            else
            {
                NetworkCredential credential = credentials == null ? null : credentials.GetCredential(serviceUri, "Basic");
                if (credential != null)
                {
                    string user = credential.UserName ?? string.Empty;
                    string domain = credential.Domain ?? string.Empty;
                    string[] names = domain.Length == 0 ? new[] { user } : new[] { user, user + "@" + domain, domain + "@" + user };
                    string folder = names.Select(client.FindMailbox).FirstOrDefault(found => found != null);
                    if (folder != null && ReadPassword(folder) == credential.Password)
                        client.mailbox = folder;
                }
            }
            if (client.mailbox == null)
                throw new UnauthorizedAccessException("The Exchange server refused the login (401 Unauthorized).");
            return client;
        }

        public bool UseSlashAsFolderSeparator { get; set; }

        public ExchangeMailboxInfo GetMailboxInfo() => MailboxInfo(mailbox);

        public ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress) => MailboxInfo(RequireMailbox(mailboxAddress));

        public Contact[] GetMailboxes()
        {
            List<Contact> contacts = new List<Contact>();
            foreach (string folder in MailboxFolders())
            {
                string address = Path.GetFileName(folder);
                MimeKit.MimeMessage carrier = new MimeKit.MimeMessage();
                carrier.To.Add(new MimeKit.MailboxAddress(string.Empty, address));
                Contact contact = new Contact();
                int at = address.IndexOf('@');
                contact.DisplayName = at > 0 ? address.Substring(0, at) : address;
                contact.EmailAddresses.Add(MailMessage.FromMimeMessage(carrier).To[0]);
                contacts.Add(contact);
            }
            return contacts.ToArray();
        }

        public void ImpersonateUser(ItemChoice itemChoice, string itemValue)
        {
            mailbox = RequireMailbox(itemValue);
        }

        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            string path = FolderPath(folderUri);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException("The folder " + folderUri + " does not exist.");
            return new ExchangeFolderInfo { Uri = ToUri(path) };
        }

        public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo)
        {
            string path = SubfolderPath(parentFolderUri, folderName);
            folderInfo = Directory.Exists(path) ? new ExchangeFolderInfo { Uri = ToUri(path) } : null;
            return folderInfo != null;
        }

        // Makes the folder and any missing folders on its path; an existing folder is returned as it is.
        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
        {
            string parent = FolderPath(parentFolderUri);
            if (!Directory.Exists(parent))
                throw new DirectoryNotFoundException("The folder " + parentFolderUri + " does not exist.");
            string path = SubfolderPath(parentFolderUri, folderName);
            if (path == parent)
                throw new ArgumentException("The folder name is empty.", nameof(folderName));
            Directory.CreateDirectory(path);
            return new ExchangeFolderInfo { Uri = ToUri(path) };
        }

        public string AppendMessage(string folderUri, MailMessage message)
        {
            string folder = FolderPath(folderUri);
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException("The folder " + folderUri + " does not exist.");
            int number = Directory.GetFiles(folder, "*.eml").Length + 1;
            while (File.Exists(Path.Combine(folder, number + ".eml")))
                number++;
            string file = Path.Combine(folder, number + ".eml");
            message.ToMimeMessage().WriteTo(file);
            return ToUri(file);
        }

        public void SetReadFlag(string messageUri, bool isRead)
        {
            string file = FolderPath(messageUri);
            if (!File.Exists(file))
                throw new FileNotFoundException("The message " + messageUri + " does not exist.");
            if (isRead)
                File.WriteAllText(file + ReadMarker, string.Empty);
            else
                File.Delete(file + ReadMarker);
        }

        public void Dispose()
        {
        }

        private IEnumerable<string> MailboxFolders() => Directory.GetDirectories(root).OrderBy(folder => folder, StringComparer.OrdinalIgnoreCase);

        private string FindMailbox(string address)
        {
            return MailboxFolders().FirstOrDefault(folder => string.Equals(Path.GetFileName(folder), address, StringComparison.OrdinalIgnoreCase));
        }

        private string RequireMailbox(string address)
        {
            string folder = string.IsNullOrEmpty(address) ? null : FindMailbox(address.Trim());
            if (folder == null)
                throw new ArgumentException("The mailbox " + address + " does not exist.");
            return folder;
        }

        private static string ReadPassword(string mailboxFolder)
        {
            string file = Path.Combine(mailboxFolder, PasswordFile);
            if (!File.Exists(file))
                return null;
            using (StreamReader reader = new StreamReader(file))
                return reader.ReadLine() ?? string.Empty;
        }

        private ExchangeMailboxInfo MailboxInfo(string mailboxFolder)
        {
            Func<string, string> wellKnown = name =>
            {
                string path = Path.Combine(mailboxFolder, name);
                Directory.CreateDirectory(path);
                return ToUri(path);
            };
            return new ExchangeMailboxInfo
            {
                RootUri = ToUri(mailboxFolder),
                InboxUri = wellKnown("Inbox"),
                SentItemsUri = wellKnown("Sent Items"),
                DraftsUri = wellKnown("Drafts"),
                DeletedItemsUri = wellKnown("Deleted Items"),
                OutboxUri = wellKnown("Outbox"),
                NotesUri = wellKnown("Notes"),
                TasksUri = wellKnown("Tasks"),
                JournalUri = wellKnown("Journal")
            };
        }

        private string ToUri(string path)
        {
            string relative = path.Substring(root.Length + 1);
            return UriPrefix + relative.Replace(Path.DirectorySeparatorChar, '/');
        }

        // The local path of a folder or message URI; only URIs below the root are accepted.
        private string FolderPath(string uri)
        {
            if (uri == null || !uri.StartsWith(UriPrefix, StringComparison.Ordinal))
                throw new ArgumentException("Not a folder URI of this client: " + uri);
            string[] parts = uri.Substring(UriPrefix.Length).Split('/');
            if (parts.Any(part => part.Length == 0 || part == "." || part == ".."))
                throw new ArgumentException("Not a folder URI of this client: " + uri);
            return Path.Combine(root, Path.Combine(parts));
        }

        // The folder name may hold a path: its parts are split at '/' (UseSlashAsFolderSeparator) or else at '\'.
        private string SubfolderPath(string parentFolderUri, string folderName)
        {
            char separator = UseSlashAsFolderSeparator ? '/' : '\\';
            string path = FolderPath(parentFolderUri);
            foreach (string part in (folderName ?? string.Empty).Split(separator))
            {
                string name = part.Trim();
                if (name.Length == 0)
                    continue;
                if (name == "." || name == ".." || name.IndexOf('/') != -1)
                    throw new ArgumentException("The folder name is not valid: " + folderName);
                path = Path.Combine(path, name);
            }
            return path;
        }
    }
}
