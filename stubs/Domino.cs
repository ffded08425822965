// Stand-in for the Lotus Domino COM interop: a plain database kept as folders of documents at the given path.
// Lotus Notes can't be had, so a database (.nsf, .ntf) is a directory at its path:
//   <db>/database.txt                 "Template: <name>" and one "ACL: <name> = <level>" line per grant
//   <db>/Documents/<UNID>/            a saved document that is in no Notes folder
//   <db>/Folders/<folder>/<UNID>/     a document in a Notes folder ("A\B" is the nested folder A/B)
// and a document directory holds
//   items.txt                         one "Name: value" line per item (\ and line breaks escaped as \\ \n \r;
//                                     dates in ISO 8601)
//   <item>.mime                       a MIME entity item (its headers, then its content)
//   <item>/<file>                     the files embedded in a rich-text item
// Relative database names are opened in the Notes data folder (<local application data>/Notes/Data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MimeKit;

namespace Domino
{
    public enum ACLLEVEL { ACLLEVEL_READER }

    public enum EOL_TYPE { EOL_NONE }

    public enum MIME_ENCODING { ENC_IDENTITY_8BIT }

    public enum EMBED_TYPE { EMBED_ATTACHMENT }

    public partial class NotesSession
    {
        // The release of the Notes API that this stand-in follows.
        public string NotesVersion { get { return "Release 9.0.1"; } }

        // No Notes ID file exists here, so there is no password to check.
        public void Initialize(string pwd) { }

        public NotesDatabase GetDatabase(string server, string dbFile, bool createOnFail)
        {
            var db = new NotesDatabase(NotesDatabase.Resolve(dbFile));
            if (!db.IsOpen && createOnFail)
                db.Create(null);
            return db;
        }

        public NotesStream CreateStream()
        {
            return new NotesStream();
        }
    }

    public class NotesSessionClass : NotesSession { }

    public partial class NotesDatabase
    {
        private readonly string path;

        internal NotesDatabase(string path)
        {
            this.path = path;
        }

        internal bool IsOpen { get { return Directory.Exists(path); } }

        internal static string Resolve(string dbFile)
        {
            if (Path.DirectorySeparatorChar == '/') dbFile = dbFile.Replace('\\', '/');
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Notes", "Data", dbFile);
        }

        internal void Create(string template)
        {
            if (File.Exists(path) || Directory.Exists(path))
                throw new IOException("Database already exists: " + path);
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, "database.txt"), template == null ? "" : "Template: " + template + "\r\n");
        }

        public NotesDatabase CreateFromTemplate(string server, string dbFile, bool inherit, int maxSize)
        {
            if (!IsOpen)
                throw new IOException("Template database is not open: " + path);
            var db = new NotesDatabase(Resolve(dbFile));
            db.Create(Path.GetFileName(path));
            return db;
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            File.AppendAllText(Path.Combine(path, "database.txt"), "ACL: " + name + " = " + level + "\r\n");
        }

        public NotesDocument CreateDocument()
        {
            return new NotesDocument(path);
        }
    }

    public class NotesItem
    {
        internal NotesItem(string name, object value)
        {
            Name = name;
            Value = value;
        }

        internal string Name { get; }

        internal object Value { get; }
    }

    public class NotesStream
    {
        internal NotesStream() { }

        internal readonly MemoryStream Data = new MemoryStream();

        public int WriteText(string text, EOL_TYPE eol)
        {
            var bytes = Encoding.UTF8.GetBytes(text ?? "");
            Data.Write(bytes, 0, bytes.Length);
            return bytes.Length;
        }
    }

    public class NotesMIMEEntity
    {
        internal NotesMIMEEntity() { }

        internal MimePart Part;

        public void SetContentFromText(NotesStream stream, string contentType, MIME_ENCODING encoding)
        {
            Part = new MimePart(ContentType.Parse(contentType))
            {
                Content = new MimeContent(new MemoryStream(stream.Data.ToArray())),
                ContentTransferEncoding = ContentEncoding.EightBit
            };
        }
    }

    public class NotesEmbeddedObject
    {
        internal NotesEmbeddedObject(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        internal string Name { get; }

        internal byte[] Data { get; }
    }

    public class NotesRichTextItem
    {
        internal NotesRichTextItem() { }

        internal readonly List<NotesEmbeddedObject> Objects = new List<NotesEmbeddedObject>();

        public NotesEmbeddedObject EmbedObject(EMBED_TYPE type, string classValue, string source, string name)
        {
            var obj = new NotesEmbeddedObject(Path.GetFileName(source), File.ReadAllBytes(source));
            Objects.Add(obj);
            return obj;
        }
    }

    public class NotesDocument
    {
        private readonly string dbPath;
        private readonly string unid = Guid.NewGuid().ToString("N").ToUpperInvariant();
        private readonly Dictionary<string, NotesItem> items = new Dictionary<string, NotesItem>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, NotesMIMEEntity> mimeItems = new Dictionary<string, NotesMIMEEntity>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, NotesRichTextItem> richTextItems = new Dictionary<string, NotesRichTextItem>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> folders = new List<string>();
        private bool saved;

        internal NotesDocument(string dbPath)
        {
            this.dbPath = dbPath;
        }

        public NotesItem ReplaceItemValue(string itemName, object value)
        {
            var item = new NotesItem(itemName, value);
            items[itemName] = item;
            return item;
        }

        public NotesMIMEEntity CreateMIMEEntity(string itemName)
        {
            var entity = new NotesMIMEEntity();
            mimeItems[itemName] = entity;
            return entity;
        }

        public NotesRichTextItem CreateRichTextItem(string itemName)
        {
            var item = new NotesRichTextItem();
            richTextItems[itemName] = item;
            return item;
        }

        public bool Save(bool force, bool createResponse, bool markRead)
        {
            if (folders.Count == 0)
                Write(Path.Combine(dbPath, "Documents"));
            foreach (var folder in folders)
                Write(FolderPath(folder));
            saved = true;
            return true;
        }

        public void PutInFolder(string folderName, bool createOnFail)
        {
            if (string.IsNullOrEmpty(folderName) || folders.Contains(folderName))
                return;
            var folderPath = FolderPath(folderName);
            if (!createOnFail && !Directory.Exists(folderPath))
                throw new IOException("Folder does not exist: " + folderName);
            Directory.CreateDirectory(folderPath);
            folders.Add(folderName);
            if (saved)
            {
                Write(folderPath);
                var loose = Path.Combine(dbPath, "Documents", unid);
                if (Directory.Exists(loose))
                    Directory.Delete(loose, true);
            }
        }

        private string FolderPath(string folderName)
        {
            var parts = folderName.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return Path.Combine(Path.Combine(dbPath, "Folders"), Path.Combine(parts));
        }

        private void Write(string parent)
        {
            var dir = Path.Combine(parent, unid);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);

            var text = new StringBuilder();
            foreach (var item in items.Values)
                text.Append(item.Name).Append(": ").Append(Escape(item.Value)).Append("\r\n");
            File.WriteAllText(Path.Combine(dir, "items.txt"), text.ToString(), Encoding.UTF8);

            foreach (var mime in mimeItems)
            {
                if (mime.Value.Part == null)
                    continue;
                using (var file = File.Create(Path.Combine(dir, mime.Key + ".mime")))
                    mime.Value.Part.WriteTo(file);
            }

            foreach (var rich in richTextItems)
            {
                var itemDir = Path.Combine(dir, rich.Key);
                Directory.CreateDirectory(itemDir);
                foreach (var obj in rich.Value.Objects)
                {
                    // A second file of the same name is kept as "name (2).ext", and so on.
                    var target = Path.Combine(itemDir, obj.Name);
                    for (int n = 2; File.Exists(target); n++)
                        target = Path.Combine(itemDir, Path.GetFileNameWithoutExtension(obj.Name) + " (" + n + ")" + Path.GetExtension(obj.Name));
                    File.WriteAllBytes(target, obj.Data);
                }
            }
        }

        private static string Escape(object value)
        {
            string s = value is DateTime date ? date.ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            return s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
