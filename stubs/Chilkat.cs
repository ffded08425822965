// Stand-in for Chilkat (Imap, Mailboxes, Email, Tar, Zip): IMAP through MailKit (StandIns.ImapSession), e-mail through
// MimeKit, tar.gz and zip through SharpZipLib. As in the replaced library, a failed call returns false (null for a list).
// UnlockComponent accepts any code. Imap.Connect uses Port and Ssl (true: implicit TLS; false: plain).
// Tar writes GNU-format archives (the format the code asks for); AddDirRoot stores the tree under the folder's own name.
// Zip.AppendFiles takes a folder (stored under its own name, with its subfolders when recurse is true) or a file
// pattern such as dir/*.eml (stored by name relative to dir).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using MailKit;
using MailKit.Security;
using StandIns;

namespace Chilkat
{
    public class Email
    {
        internal MimeKit.MimeMessage Message { get; private set; }

        public bool LoadEml(string mimePath)
        {
            try
            {
                Message = MimeKit.MimeMessage.Load(mimePath);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public class Mailboxes
    {
        private readonly List<string> names;

        internal Mailboxes(List<string> names)
        {
            this.names = names;
        }

        public int Count => names.Count;

        public string GetName(int index) => names[index];
    }

    public partial class Imap
    {
        private ImapSession session;
        private string separator = string.Empty;

        public bool UnlockComponent(string unlockCode) => true;

        public int Port { get; set; } = 143;

        public bool Ssl { get; set; }

        // The server's hierarchy delimiter, known after a login.
        public string SeparatorChar => separator;

        public bool Connect(string hostname)
        {
            return Run(() =>
            {
                Disconnect();
                session = new ImapSession();
                session.Connect(hostname, Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            });
        }

        public bool Login(string login, string password)
        {
            return Run(() =>
            {
                session.Login(login, password);
                separator = session.Delimiter.ToString();
            });
        }

        public Mailboxes ListMailboxes(string reference, string wildcardedMailbox)
        {
            try
            {
                return new Mailboxes(session.List(reference, wildcardedMailbox, false));
            }
            catch
            {
                return null;
            }
        }

        public bool CreateMailbox(string mailbox) => Run(() => session.Create(mailbox));

        public bool AppendMail(string mailbox, Email email) => Run(() => session.Append(mailbox, email.Message, MessageFlags.None, null));

        public bool Disconnect() => ImapSession.Close(ref session);

        private static bool Run(Action action) => ImapSession.Try(action);
    }

    public class Tar
    {
        private readonly List<string> roots = new List<string>();

        public bool UnlockComponent(string unlockCode) => true;

        public string WriteFormat { get; set; }

        public bool AddDirRoot(string dirPath)
        {
            if (!Directory.Exists(dirPath))
                return false;
            roots.Add(Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar));
            return true;
        }

        public bool WriteTarGz(string tarPath)
        {
            try
            {
                using (FileStream output = File.Create(tarPath))
                using (GZipOutputStream gzip = new GZipOutputStream(output))
                using (TarOutputStream tar = new TarOutputStream(gzip, Encoding.UTF8))
                {
                    foreach (string root in roots)
                        AddTree(tar, root, Path.GetFileName(root));
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static void AddTree(TarOutputStream tar, string directory, string name)
        {
            TarEntry folder = TarEntry.CreateEntryFromFile(directory);
            folder.Name = name + "/";
            folder.TarHeader.Mode = Convert.ToInt32("755", 8);
            tar.PutNextEntry(folder);
            tar.CloseEntry();
            foreach (string file in Directory.GetFiles(directory))
            {
                TarEntry entry = TarEntry.CreateEntryFromFile(file);
                entry.Name = name + "/" + Path.GetFileName(file);
                entry.TarHeader.Mode = Convert.ToInt32("644", 8);
                tar.PutNextEntry(entry);
                using (FileStream input = File.OpenRead(file))
                    input.CopyTo(tar);
                tar.CloseEntry();
            }
            foreach (string subdirectory in Directory.GetDirectories(directory))
                AddTree(tar, subdirectory, name + "/" + Path.GetFileName(subdirectory));
        }
    }

    public class Zip
    {
        private readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
        private string zipPath;

        public bool UnlockComponent(string unlockCode) => true;

        public bool NewZip(string zipPath)
        {
            this.zipPath = zipPath;
            entries.Clear();
            return true;
        }

        public bool AppendFiles(string filePattern, bool recurse)
        {
            try
            {
                if (Directory.Exists(filePattern))
                {
                    string directory = Path.GetFullPath(filePattern).TrimEnd(Path.DirectorySeparatorChar);
                    AddFiles(directory, "*", recurse, Path.GetFileName(directory) + "/");
                }
                else
                {
                    string directory = Path.GetDirectoryName(Path.GetFullPath(filePattern));
                    AddFiles(directory, Path.GetFileName(filePattern), recurse, string.Empty);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void AddFiles(string directory, string pattern, bool recurse, string prefix)
        {
            foreach (string file in Directory.GetFiles(directory, pattern))
                entries.Add(new KeyValuePair<string, string>(file, prefix + Path.GetFileName(file)));
            if (recurse)
            {
                foreach (string subdirectory in Directory.GetDirectories(directory))
                    AddFiles(subdirectory, pattern, true, prefix + Path.GetFileName(subdirectory) + "/");
            }
        }

        public bool WriteZipAndClose()
        {
            try
            {
                if (zipPath == null)
                    return false;
                using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipPath)))
                {
                    foreach (KeyValuePair<string, string> item in entries)
                    {
                        FileInfo info = new FileInfo(item.Key);
                        ZipEntry entry = new ZipEntry(item.Value) { DateTime = info.LastWriteTime, Size = info.Length };
                        zip.PutNextEntry(entry);
                        using (FileStream input = info.OpenRead())
                            input.CopyTo(zip);
                        zip.CloseEntry();
                    }
                }
                zipPath = null;
                entries.Clear();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
