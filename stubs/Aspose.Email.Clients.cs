// Stand-in for Aspose.Email's IMAP client (Aspose.Email.Clients.Imap.ImapClient, ImapFolderInfo, Aspose.Email.Clients.SecurityOptions):
// the IMAP work is done by MailKit (StandIns.ImapSession). As in the replaced client, the constructor only keeps the
// account; the connection and the login are made by the first call that needs the server, and a failure there throws.
// SecurityOptions.Auto: implicit TLS on port 993, STARTTLS when the server offers it on any other port.
// The Exchange client stand-in is in Aspose.Email.Clients.Exchange.cs.
using System;
using MailKit;
using MailKit.Security;
using StandIns;

namespace Aspose.Email.Clients
{
    public enum SecurityOptions
    {
        Auto
    }
}

namespace Aspose.Email.Clients.Imap
{
    public class ImapFolderInfo
    {
        internal ImapFolderInfo()
        {
        }
    }

    public partial class ImapClient : IDisposable
    {
        private readonly string host;
        private readonly int port;
        private readonly string username;
        private readonly string password;
        private ImapSession session;
        private int timeout = 100000;

        public ImapClient(string host, int port, string username, string password)
        {
            this.host = host;
            this.port = port;
            this.username = username;
            this.password = password;
        }

        public SecurityOptions SecurityOptions { get; set; } = SecurityOptions.Auto;

        // Milliseconds.
        public int Timeout
        {
            get { return timeout; }
            set
            {
                timeout = value;
                if (session != null)
                    session.Timeout = value;
            }
        }

        public string Delimiter => Session.Delimiter.ToString();

        private ImapSession Session
        {
            get
            {
                if (session == null)
                {
                    ImapSession opened = new ImapSession();
                    try
                    {
                        opened.Timeout = timeout;
                        opened.Connect(host, port, SecureSocketOptions.Auto);
                        opened.Login(username, password);
                    }
                    catch
                    {
                        opened.Dispose();
                        throw;
                    }
                    session = opened;
                }
                return session;
            }
        }

        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            if (Session.Find(folderName) == null)
                throw new FolderNotFoundException(folderName);
            return new ImapFolderInfo();
        }

        public bool ExistFolder(string folderName) => Session.Find(folderName) != null;

        public void CreateFolder(string folderName) => Session.Create(folderName);

        public void DeleteFolder(string folderName) => Session.Delete(folderName);

        public void SelectFolder(string folderName) => Session.Select(folderName);

        // Returns the server's UID of the appended message, or an empty string when the server does not report it.
        public string AppendMessage(string folderName, MailMessage message)
        {
            UniqueId? uid = Session.Append(folderName, message.ToMimeMessage(), MessageFlags.None, null);
            return uid.HasValue ? uid.Value.Id.ToString() : string.Empty;
        }

        public void Dispose()
        {
            if (session != null)
            {
                session.Dispose();
                session = null;
            }
        }
    }
}
