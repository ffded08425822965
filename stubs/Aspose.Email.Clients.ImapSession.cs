// Shared part of the IMAP client stand-ins (Aspose.Email ImapClient, MailBee.ImapMail.Imap, Chilkat.Imap):
// one MailKit IMAP session. Folder names are the server's full names, with the server's hierarchy delimiter.
// Like the replaced libraries by default, the session does not verify the server's TLS certificate.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MailKit;
using MailKit.Security;
using MimeKit;

namespace StandIns
{
    internal sealed class ImapSession : IDisposable
    {
        // Runs one step of a client that reports failure as false instead of throwing.
        internal static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch
            {
                return false;
            }
        }

        // Logs out and drops the session; false when there was none or the logout failed.
        internal static bool Close(ref ImapSession session)
        {
            if (session == null)
                return false;
            ImapSession closing = session;
            bool done = Try(() => closing.Disconnect());
            closing.Dispose();
            session = null;
            return done;
        }

        private readonly MailKit.Net.Imap.ImapClient client;

        internal ImapSession(IProtocolLogger logger = null)
        {
            client = logger == null ? new MailKit.Net.Imap.ImapClient() : new MailKit.Net.Imap.ImapClient(logger);
            client.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            client.CheckCertificateRevocation = false;
        }

        internal int Timeout
        {
            get { return client.Timeout; }
            set { client.Timeout = value; }
        }

        internal bool IsConnected => client.IsConnected;

        internal void Connect(string host, int port, SecureSocketOptions options) => client.Connect(host, port, options);

        internal void Login(string user, string password) => client.Authenticate(user, password);

        internal char Delimiter => client.PersonalNamespaces.Count > 0 ? client.PersonalNamespaces[0].DirectorySeparator : client.Inbox.DirectorySeparator;

        // The folder with this full name, or null when the server has none.
        internal IMailFolder Find(string path)
        {
            try
            {
                IMailFolder folder = client.GetFolder(path);
                return folder.Exists ? folder : null;
            }
            catch (FolderNotFoundException)
            {
                return null;
            }
        }

        // Creates the folder, and first its missing parents; a folder that exists already is refused, as IMAP servers do.
        internal IMailFolder Create(string path)
        {
            if (Find(path) != null)
                throw new InvalidOperationException("The folder " + path + " exists already.");
            char delimiter = Delimiter;
            string[] parts = path.Split(delimiter);
            IMailFolder parent = client.GetFolder(client.PersonalNamespaces[0]);
            string fullName = string.Empty;
            for (int i = 0; i < parts.Length; i++)
            {
                fullName = i == 0 ? parts[0] : fullName + delimiter + parts[i];
                IMailFolder existing = i < parts.Length - 1 ? Find(fullName) : null;
                parent = existing ?? parent.Create(parts[i], true);
            }
            return parent;
        }

        internal void Delete(string path) => client.GetFolder(path).Delete();

        internal void Select(string path) => client.GetFolder(path).Open(FolderAccess.ReadWrite);

        // Full names of the folders matching the IMAP LIST reference and pattern ('*' any text, '%' any text but the delimiter).
        internal List<string> List(string reference, string pattern, bool subscribedOnly)
        {
            string delimiter = Delimiter.ToString();
            string wanted = NormalizeInbox((reference ?? string.Empty) + (string.IsNullOrEmpty(pattern) ? "*" : pattern), delimiter);
            Regex regex = new Regex("^" + Regex.Escape(wanted).Replace("\\*", ".*").Replace("%", "[^" + Regex.Escape(delimiter) + "]*") + "$");
            List<string> names = new List<string>();
            foreach (IMailFolder folder in client.GetFolders(client.PersonalNamespaces[0], StatusItems.None, subscribedOnly))
            {
                if (regex.IsMatch(NormalizeInbox(folder.FullName, delimiter)))
                    names.Add(folder.FullName);
            }
            return names;
        }

        // INBOX is the one name that IMAP compares without regard to case.
        private static string NormalizeInbox(string name, string delimiter)
        {
            if (name.StartsWith("INBOX", StringComparison.OrdinalIgnoreCase) && (name.Length == 5 || name.Substring(5).StartsWith(delimiter)))
                return "INBOX" + name.Substring(5);
            return name;
        }

        internal UniqueId? Append(string path, MimeMessage message, MessageFlags flags, DateTimeOffset? date)
        {
            IMailFolder folder = client.GetFolder(path);
            AppendRequest request = date.HasValue ? new AppendRequest(message, flags, date.Value) : new AppendRequest(message, flags);
            return folder.Append(request);
        }

        internal void Disconnect()
        {
            if (client.IsConnected)
                client.Disconnect(true);
        }

        public void Dispose()
        {
            try
            {
                Disconnect();
            }
            catch
            {
            }
            client.Dispose();
        }
    }
}
