// Stand-in for Aspose.Email.Storage (mbox writer and PST storage): the members MSGConverter calls.
// MboxrdStorageWriter writes real mboxrd through MimeKit. No served package writes PST, so PersonalStorage is a plain
// container: one zip file (SharpZipLib) at the given path holding the folder tree and one .msg (MsgKit) per message;
// the store's display name is the zip comment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace Aspose.Email.Storage.Mbox
{
    public partial class MboxrdStorageWriter : IDisposable
    {
        private static readonly Regex FromLine = new Regex("^>*From ", RegexOptions.Compiled);
        private FileStream _stream;

        /// <summary>Opens the mbox file; append false starts a new file, true adds to an existing one.</summary>
        public MboxrdStorageWriter(string path, bool append)
        {
            _stream = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
        }

        /// <summary>Adds one message: the "From " separator line, the MIME text with "From " lines quoted by one more
        /// '>', and a blank line. Returns the message's byte offset in the file.</summary>
        public string WriteMessage(MailMessage message)
        {
            long offset = _stream.Position;
            MimeKit.MimeMessage mime = message.ToMimeMessage();
            MimeKit.FormatOptions format = MimeKit.FormatOptions.Default.Clone();
            format.NewLineFormat = MimeKit.NewLineFormat.Unix;
            string text;
            using (MemoryStream ms = new MemoryStream())
            {
                mime.WriteTo(format, ms);
                text = Encoding.UTF8.GetString(ms.ToArray());
            }

            string sender = message.From.Count > 0 && message.From[0].Address.Length > 0 ? message.From[0].Address : "MAILER-DAEMON";
            DateTime date = (message.Date == DateTime.MinValue ? DateTime.Now : message.Date).ToUniversalTime();
            StringBuilder sb = new StringBuilder();
            sb.Append("From ").Append(sender.Replace(' ', '_')).Append(' ')
              .Append(date.ToString("ddd MMM ", System.Globalization.CultureInfo.InvariantCulture))
              .Append(date.Day.ToString().PadLeft(2))
              .Append(date.ToString(" HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
            string[] lines = text.Split('\n');
            int count = lines.Length;
            if (count > 0 && lines[count - 1].Length == 0) count--;
            for (int i = 0; i < count; i++)
            {
                if (FromLine.IsMatch(lines[i])) sb.Append('>');
                sb.Append(lines[i]).Append('\n');
            }
            sb.Append('\n');
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
            return offset.ToString();
        }

        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public enum StandardIpmFolder
    {
        Inbox
    }

    public partial class PersonalStorage : IDisposable
    {
        private ZipOutputStream _zip;
        private readonly HashSet<string> _entries = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private PersonalStorage(string path)
        {
            _zip = new ZipOutputStream(new FileStream(path, FileMode.Create, FileAccess.Write));
            _zip.SetLevel(6);
            Store = new MessageStore { DisplayName = Path.GetFileNameWithoutExtension(path) };
            RootFolder = new FolderInfo(this, null, string.Empty);
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            return new PersonalStorage(path);
        }

        public MessageStore Store { get; private set; }
        public FolderInfo RootFolder { get; private set; }

        /// <summary>Adds a folder of the given name under the root (the kind only names the folder's role in Outlook).</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            return RootFolder.AddSubFolder(name);
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind)
        {
            return CreatePredefinedFolder(kind.ToString(), kind);
        }

        internal void AddEntry(string name, byte[] data)
        {
            if (_zip == null) throw new ObjectDisposedException(nameof(PersonalStorage));
            if (!_entries.Add(name)) return;
            ZipEntry entry = new ZipEntry(name) { DateTime = DateTime.Now, IsUnicodeText = true };
            if (data != null) entry.Size = data.Length;
            _zip.PutNextEntry(entry);
            if (data != null) _zip.Write(data, 0, data.Length);
            _zip.CloseEntry();
        }

        public void Dispose()
        {
            if (_zip != null)
            {
                _zip.SetComment(Store.DisplayName ?? string.Empty);
                _zip.Finish();
                _zip.Dispose();
                _zip = null;
            }
        }
    }

    public partial class MessageStore
    {
        internal string DisplayName;

        public void ChangeDisplayName(string displayName)
        {
            DisplayName = displayName;
        }
    }

    /// <summary>A folder of the container: a directory entry in the zip; its messages are numbered .msg files in it.</summary>
    public partial class FolderInfo
    {
        private readonly PersonalStorage _storage;
        private readonly List<FolderInfo> _subFolders = new List<FolderInfo>();
        private readonly string _path;
        private int _messageCount;

        internal FolderInfo(PersonalStorage storage, FolderInfo parent, string name)
        {
            _storage = storage;
            DisplayName = name;
            _path = parent == null ? string.Empty : parent._path + ZipEntry.CleanName(name.Replace('/', '_').Replace('\\', '_')) + "/";
        }

        internal string DisplayName { get; private set; }

        public FolderInfo GetSubFolder(string name)
        {
            return _subFolders.Find(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds a subfolder; a name already present gives that folder (a zip holds one directory per name).</summary>
        public FolderInfo AddSubFolder(string name)
        {
            FolderInfo folder = GetSubFolder(name);
            if (folder != null) return folder;
            folder = new FolderInfo(_storage, this, name);
            _storage.AddEntry(folder._path, null);
            _subFolders.Add(folder);
            return folder;
        }

        /// <summary>Stores the message as .msg in this folder; returns its entry name in the container.</summary>
        public string AddMessage(Aspose.Email.Mapi.MapiMessage message)
        {
            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                MsgFile.Write(message.ToMailMessage(null), ms, true);
                data = ms.ToArray();
            }
            string name = _path + (++_messageCount).ToString("D6") + ".msg";
            _storage.AddEntry(name, data);
            return name;
        }
    }
}
