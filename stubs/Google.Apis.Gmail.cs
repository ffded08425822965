// Stand-in for Google.Apis.Gmail.v1 (Gmail API client; the package is not served).
// GmailService is a real Google.Apis BaseClientService: its initializer carries the Google.Apis.Auth
// credential and application name. The mailbox itself is kept under a local root folder named by the
// environment variable MSGCONVERTER_GMAIL_ROOT:
//   <root>/<userId>/labels.json           the account's labels, [{"Id":"Label_1","Name":"..."}, ...]
//   <root>/<userId>/messages/<id>.eml     each imported message (Raw decoded from base64url)
//   <root>/<userId>/messages/<id>.labels  that message's label ids, one a line
// <userId> is the id the caller passes ("me" or the e-mail address). Ids are counters: Label_<n>, and
// for messages the counter as 16 hex digits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Newtonsoft.Json;

namespace Google.Apis.Gmail.v1
{
    public partial class GmailService : BaseClientService
    {
        public GmailService(BaseClientService.Initializer initializer) : base(initializer)
        {
            Users = new UsersResource();
        }

        public override string Name => "gmail";
        public override string BaseUri => "https://gmail.googleapis.com/";
        public override string BasePath => "";
        public override IList<string> Features => new string[0];

        public virtual UsersResource Users { get; }

        public static class Scope
        {
            public const string GmailReadonly = "https://www.googleapis.com/auth/gmail.readonly";
            public const string GmailLabels = "https://www.googleapis.com/auth/gmail.labels";
            public const string GmailInsert = "https://www.googleapis.com/auth/gmail.insert";
        }

        // The folder of one account under MSGCONVERTER_GMAIL_ROOT, made if missing.
        internal static string UserFolder(string userId)
        {
            string root = Environment.GetEnvironmentVariable("MSGCONVERTER_GMAIL_ROOT");
            if (string.IsNullOrEmpty(root))
                throw new InvalidOperationException("MSGCONVERTER_GMAIL_ROOT is not set");
            if (string.IsNullOrEmpty(userId) || userId.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                throw new ArgumentException("Invalid userId: " + userId);
            string dir = Path.Combine(root, userId);
            Directory.CreateDirectory(Path.Combine(dir, "messages"));
            return dir;
        }

        internal static List<Label> ReadLabels(string userId)
        {
            string file = Path.Combine(UserFolder(userId), "labels.json");
            return File.Exists(file) ? JsonConvert.DeserializeObject<List<Label>>(File.ReadAllText(file)) ?? new List<Label>() : new List<Label>();
        }

        internal static void WriteLabels(string userId, List<Label> labels)
        {
            File.WriteAllText(Path.Combine(UserFolder(userId), "labels.json"), JsonConvert.SerializeObject(labels, Formatting.Indented));
        }
    }

    public partial class UsersResource
    {
        public virtual LabelsResource Labels { get; } = new LabelsResource();
        public virtual MessagesResource Messages { get; } = new MessagesResource();

        public partial class LabelsResource
        {
            public virtual ListRequest List(string userId) => new ListRequest(userId);

            public virtual CreateRequest Create(Label body, string userId) => new CreateRequest(body, userId);

            public partial class ListRequest
            {
                public ListRequest(string userId) { UserId = userId; }

                public virtual string UserId { get; }

                public ListLabelsResponse Execute() => new ListLabelsResponse { Labels = GmailService.ReadLabels(UserId) };
            }

            public class CreateRequest
            {
                private readonly Label body;

                public CreateRequest(Label body, string userId) { this.body = body; UserId = userId; }

                public virtual string UserId { get; }

                // Like Gmail: a name is required and must not match an existing label (ignoring case).
                public Label Execute()
                {
                    if (body == null || string.IsNullOrWhiteSpace(body.Name))
                        throw new ArgumentException("Invalid label name");
                    List<Label> labels = GmailService.ReadLabels(UserId);
                    if (labels.Any(l => string.Equals(l.Name, body.Name, StringComparison.OrdinalIgnoreCase)))
                        throw new InvalidOperationException("Label name exists or conflicts: " + body.Name);
                    int n = 1;
                    while (labels.Any(l => l.Id == "Label_" + n)) n++;
                    Label created = new Label { Id = "Label_" + n, Name = body.Name };
                    labels.Add(created);
                    GmailService.WriteLabels(UserId, labels);
                    return created;
                }
            }
        }

        public class MessagesResource
        {
            public virtual ListRequest List(string userId) => new ListRequest(userId);

            public virtual ImportRequest Import(Message body, string userId) => new ImportRequest(body, userId);

            public class ListRequest
            {
                public ListRequest(string userId) { UserId = userId; }

                public virtual string UserId { get; }
                public virtual string LabelIds { get; set; }
                public virtual bool? IncludeSpamTrash { get; set; }

                // The account's messages, newest id first, that carry LabelIds (when set); SPAM and
                // TRASH ones only when IncludeSpamTrash is true.
                public ListMessagesResponse Execute()
                {
                    string dir = Path.Combine(GmailService.UserFolder(UserId), "messages");
                    List<Message> found = new List<Message>();
                    foreach (string file in Directory.GetFiles(dir, "*.eml").OrderByDescending(f => f, StringComparer.Ordinal))
                    {
                        string id = Path.GetFileNameWithoutExtension(file);
                        string labelFile = Path.Combine(dir, id + ".labels");
                        string[] labelIds = File.Exists(labelFile) ? File.ReadAllLines(labelFile) : new string[0];
                        if (!string.IsNullOrEmpty(LabelIds) && !labelIds.Contains(LabelIds))
                            continue;
                        if (IncludeSpamTrash != true && (labelIds.Contains("SPAM") || labelIds.Contains("TRASH")))
                            continue;
                        found.Add(new Message { Id = id, LabelIds = labelIds });
                    }
                    return new ListMessagesResponse { Messages = found.Count > 0 ? found : null };
                }
            }

            public class ImportRequest
            {
                private readonly Message body;

                public ImportRequest(Message body, string userId) { this.body = body; UserId = userId; }

                public virtual string UserId { get; }

                // Raw is the whole RFC 822 message in base64url (plain base64 is read too).
                public Message Execute()
                {
                    if (body == null || string.IsNullOrEmpty(body.Raw))
                        throw new ArgumentException("Message.Raw is required");
                    string b64 = body.Raw.Replace('-', '+').Replace('_', '/');
                    byte[] mime = Convert.FromBase64String(b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '='));
                    string dir = Path.Combine(GmailService.UserFolder(UserId), "messages");
                    long n = Directory.GetFiles(dir, "*.eml").Length + 1;
                    while (File.Exists(Path.Combine(dir, n.ToString("x16") + ".eml"))) n++;
                    string id = n.ToString("x16");
                    IList<string> labelIds = body.LabelIds ?? new string[0];
                    File.WriteAllLines(Path.Combine(dir, id + ".labels"), labelIds);
                    File.WriteAllBytes(Path.Combine(dir, id + ".eml"), mime);
                    return new Message { Id = id, LabelIds = labelIds };
                }
            }
        }
    }
}

namespace Google.Apis.Gmail.v1.Data
{
    public class Label
    {
        public virtual string Id { get; set; }
        public virtual string Name { get; set; }
    }

    public class ListLabelsResponse
    {
        public virtual IList<Label> Labels { get; set; }
    }

    public class Message
    {
        public virtual string Id { get; set; }
        public virtual IList<string> LabelIds { get; set; }
        public virtual string Raw { get; set; }
    }

    public class ListMessagesResponse
    {
        public virtual IList<Message> Messages { get; set; }
    }
}
