// Stand-in for MailBee.NET (MailBee.Global, MailBee.ImapMail.Imap and its folder list and flags, MailBee.Mime.MailMessage):
// the IMAP work is done by MailKit (StandIns.ImapSession), the message by MimeKit. As with the replaced library set
// not to throw, a failed call returns false (or null for a folder list) instead of throwing.
// Connect(host, port): implicit TLS on port 993, STARTTLS when the server offers it on any other port.
// Log writes MailKit's protocol log to Log.Filename while Log.Enabled, up to Log.MaxSize bytes (0: no limit).
using System;
using System.Collections.Generic;
using System.IO;
using MailKit;
using MailKit.Security;
using StandIns;

namespace MailBee
{
    public static class Global
    {
        // The component's licence key: any value is accepted.
        public static string LicenseKey { get; set; }
    }
}

namespace MailBee.Mime
{
    public class MailMessage
    {
        internal MimeKit.MimeMessage Message { get; private set; }

        public bool LoadMessage(string filename)
        {
            try
            {
                Message = MimeKit.MimeMessage.Load(filename);
                return true;
            }
            catch
            {
                return false;
            }
        }

        // The Date header in local time, or DateTime.MinValue when the message has none.
        public DateTime Date => Message == null || Message.Date == DateTimeOffset.MinValue ? DateTime.MinValue : Message.Date.LocalDateTime;
    }
}

namespace MailBee.ImapMail
{
    [Flags]
    public enum SystemMessageFlags
    {
        Seen = 1
    }

    public static class MessageFlagSet
    {
        public static string SystemFlagsToString(SystemMessageFlags flags)
        {
            return (flags & SystemMessageFlags.Seen) != 0 ? "\\Seen" : string.Empty;
        }
    }

    public class Folder
    {
        internal Folder(string name, string delimiter)
        {
            Name = name;
            Delimiter = delimiter;
        }

        public string Name { get; }

        public string Delimiter { get; }
    }

    public class FolderCollection
    {
        private readonly List<Folder> folders;

        internal FolderCollection(List<Folder> folders)
        {
            this.folders = folders;
        }

        public int Count => folders.Count;

        public Folder this[int index] => folders[index];
    }

    public partial class Imap
    {
        private ImapSession session;

        public Imap()
        {
            Log = new Logger();
        }

        public Logger Log { get; }

        public bool IsConnected => session != null && session.IsConnected;

        public bool Connect(string serverName, int port)
        {
            return Run(() =>
            {
                Disconnect();
                session = new ImapSession(Log);
                session.Connect(serverName, port, SecureSocketOptions.Auto);
            });
        }

        public bool Login(string accountName, string password) => Run(() => session.Login(accountName, password));

        public bool SelectFolder(string folderName) => Run(() => session.Select(folderName));

        public bool CreateFolder(string folderName) => Run(() => session.Create(folderName));

        public bool DeleteFolder(string folderName) => Run(() => session.Delete(folderName));

        // The folders matching the reference and the pattern (an empty pattern lists all), or null on failure.
        public FolderCollection DownloadFolders(bool subscribedOnly, string reference, string pattern)
        {
            try
            {
                string delimiter = session.Delimiter.ToString();
                List<Folder> folders = new List<Folder>();
                foreach (string name in session.List(reference, pattern, subscribedOnly))
                    folders.Add(new Folder(name, delimiter));
                return new FolderCollection(folders);
            }
            catch
            {
                return null;
            }
        }

        // flags: IMAP system flags separated by spaces, as MessageFlagSet.SystemFlagsToString gives them.
        public bool UploadMessage(MailBee.Mime.MailMessage message, string folderName, string flags, DateTime dateTime)
        {
            return Run(() =>
            {
                MessageFlags messageFlags = MessageFlags.None;
                foreach (string flag in (flags ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    MessageFlags parsed;
                    if (Enum.TryParse(flag.TrimStart('\\'), true, out parsed))
                        messageFlags |= parsed;
                }
                DateTimeOffset? date = dateTime == DateTime.MinValue ? (DateTimeOffset?)null : new DateTimeOffset(dateTime);
                session.Append(folderName, message.Message, messageFlags, date);
            });
        }

        public bool Disconnect() => ImapSession.Close(ref session);

        private static bool Run(Action action) => ImapSession.Try(action);

        public sealed class Logger : IProtocolLogger
        {
            private ProtocolLogger file;
            private string fileName;

            public bool Enabled { get; set; }

            public string Filename { get; set; }

            public long MaxSize { get; set; }

            public IAuthenticationSecretDetector AuthenticationSecretDetector { get; set; }

            public void LogConnect(Uri uri) => Write(logger => logger.LogConnect(uri));

            public void LogClient(byte[] buffer, int offset, int count) => Write(logger => logger.LogClient(buffer, offset, count));

            public void LogServer(byte[] buffer, int offset, int count) => Write(logger => logger.LogServer(buffer, offset, count));

            private void Write(Action<ProtocolLogger> write)
            {
                if (!Enabled || string.IsNullOrEmpty(Filename))
                    return;
                if (file == null || fileName != Filename)
                {
                    Dispose();
                    fileName = Filename;
                    file = new ProtocolLogger(fileName, true);
                }
                if (MaxSize > 0 && new FileInfo(fileName).Length >= MaxSize)
                    return;
                file.AuthenticationSecretDetector = AuthenticationSecretDetector;
                write(file);
            }

            public void Dispose()
            {
                if (file != null)
                {
                    file.Dispose();
                    file = null;
                }
            }
        }
    }
}
