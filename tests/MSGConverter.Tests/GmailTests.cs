using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MSGConverter.Tests
{
    public class GmailTests
    {
        // Runs the Gmail entry with the API box on source, signed in with a cached token unless
        // token is false, and returns the folder of the account in the Gmail stand-in's store.
        static string Run(string source, Action<Wizard> options, bool token = true)
        {
            string temp = Fixtures.NewFolder();
            string store = Path.Combine(temp, "gmail");
            // ApplicationData (where .credentials is made) is $XDG_CONFIG_HOME under Mono.
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(temp, "config"));
            Environment.SetEnvironmentVariable("MSGCONVERTER_GMAIL_ROOT", store);
            Directory.CreateDirectory(Path.Combine(temp, "config", ".credentials"));
            if (token)
                File.WriteAllText(Path.Combine(temp, "config", ".credentials", "Google.Apis.Auth.OAuth2.Responses.TokenResponse-tester"),
                "{\"access_token\":\"local-access\",\"token_type\":\"Bearer\",\"expires_in\":3599,\"refresh_token\":\"local-refresh\"," +
                "\"Issued\":\"2100-01-01T00:00:00Z\",\"IssuedUtc\":\"2100-01-01T00:00:00Z\"}");
            try
            {
                Ui.RunSta(() =>
                {
                    using (var wizard = new Wizard())
                    {
                        wizard.PickSource(Wizard.WinPath(source));
                        wizard.Control<TextBox>("userTextBox").Text = "tester";
                        options?.Invoke(wizard);
                        wizard.Start(14, null);
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
                Environment.SetEnvironmentVariable("MSGCONVERTER_GMAIL_ROOT", null);
            }
            return Path.Combine(store, "tester@gmail.com");
        }

        // The Gmail entry with the API box signs in with the token cached in the .credentials
        // folder, makes a label per source folder and imports each message under its label.
        [Fact]
        public void GmailApiEntryImportsUnderLabels()
        {
            string account = Run(Fixtures.MessageTree(), null);
            var labels = JArray.Parse(File.ReadAllText(Path.Combine(account, "labels.json"))).ToDictionary(l => (string)l["Name"], l => (string)l["Id"]);
            // Labels are the run's target name ("ASPOSE_MBOX__<time>") and the source folders, the
            // ticked source folder itself among them; the separator between them is a hidden
            // string (empty).
            Assert.Equal(3, labels.Count);
            string inbox = labels.Keys.Single(k => k.StartsWith("ASPOSE_MBOX__") && k.EndsWith("inInbox"));
            string sentLabel = labels.Keys.Single(k => k.StartsWith("ASPOSE_MBOX__") && k.EndsWith("inSent"));
            var messages = Directory.GetFiles(Path.Combine(account, "messages"), "*.eml")
                .ToLookup(f => File.ReadAllText(Path.ChangeExtension(f, ".labels")).Trim(), f => MimeKit.MimeMessage.Load(f));
            Assert.Equal(new[] { "Lunch", "Quarterly report" }, messages[labels[inbox]].Select(m => m.Subject).OrderBy(s => s).ToArray());
            var sent = messages[labels[sentLabel]].Single();
            Assert.Equal("carol@example.org", sent.From.Mailboxes.Single().Address);
            Assert.Single(sent.Attachments);
        }

        // The Gmail entry without a cached token: the Google sign-in fails (no browser here), so the window
        // warns and starts no import.
        [Fact]
        public void GmailApiEntryWithoutSignInWarnsAndImportsNothing()
        {
            List<string> messages = null;
            string account = Run(Fixtures.MessageTree(), w => messages = w.Messages, false);
            Assert.Equal(new[] { "Please make sure your login data is valid!" }, messages);
            Assert.False(Directory.Exists(account));
        }

        // With label replacement ticked, a "Deleted Messages" folder goes to the TRASH label and
        // a "Junk E-mail" folder to SPAM, not to SENT; "sent items" goes to SENT, whatever its case.
        [Fact]
        public void GmailApiEntryMapsDeletedAndJunkFoldersToTheirLabels()
        {
            string source = Path.Combine(Fixtures.NewFolder(), "in");
            Fixtures.Message(Path.Combine(source, "Deleted Messages"), "gone.msg", "Gone", "alice@example.org", new DateTime(2021, 3, 4, 5, 6, 7), "old", false);
            Fixtures.Message(Path.Combine(source, "Junk E-mail"), "junk.msg", "Junk", "bob@example.org", new DateTime(2021, 3, 4, 5, 6, 7), "offer", false);
            Fixtures.Message(Path.Combine(source, "sent items"), "sent.msg", "Sent", "carol@example.org", new DateTime(2021, 3, 4, 5, 6, 7), "done", false);
            string account = Run(source, w => w.Control<CheckBox>("checkBox_Google_ReplacePeriods").Checked = true);
            var names = JArray.Parse(File.ReadAllText(Path.Combine(account, "labels.json"))).Select(l => (string)l["Name"]).ToArray();
            Assert.Contains(names, n => n.EndsWith("TRASH"));
            Assert.Contains(names, n => n.EndsWith("SPAM"));
            Assert.Single(names, n => n.EndsWith("SENT"));
        }
    }
}
