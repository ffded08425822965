using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;
using Xunit;

namespace MSGConverter.Tests
{
    // Entry 37 ("Other IMAP server") uploads the ticked folders to the local dovecot
    // (scripts/imap-server.sh: 127.0.0.1, 143 STARTTLS / 993 TLS, msguser / msgpass).
    public class ImapUploadTests
    {
        // Pages 1-4 as a user fills them, Start, and the wait for the worker; returns the target
        // folder the run named (Start sets it) and the message boxes shown.
        static string Upload(string password, string port, bool chilkat, int client, out List<string> messages, out int serverType, Action<Wizard> more = null)
        {
            string source = Fixtures.MessageTree();
            string target = null;
            List<string> shown = null;
            int type = -1;
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Control<ComboBox>("formatComboBox").SelectedIndex = 37;
                    Application.DoEvents();
                    wizard.Control<TextBox>("userTextBox").Text = "msguser";
                    wizard.Control<TextBox>("passwordTextBox").Text = password;
                    wizard.Control<TextBox>("serverTextBox").Text = "127.0.0.1";
                    wizard.Control<TextBox>("portTextBox").Text = port;
                    wizard.Control<CheckBox>("imapCheckBox").Checked = chilkat;
                    wizard.Control<ComboBox>("mailServerComboBox").SelectedIndex = client;
                    more?.Invoke(wizard);
                    wizard.Next();
                    target = wizard.Control<TextBox>("outputPathTextBox").Text;
                    wizard.WaitUntilIdle();
                    Assert.True(wizard.Control<Button>("convertButton").Enabled);
                    shown = wizard.Messages.ToList();
                    type = Ui.Get<int>(wizard.Window, "m_destination_mail_server_type");
                }
            });
            messages = shown;
            serverType = type;
            return target;
        }

        // The subjects in each folder whose name starts with the target; the folders are deleted.
        static Dictionary<string, string[]> TakeFolders(string target)
        {
            var result = new Dictionary<string, string[]>();
            using (var client = new ImapClient())
            {
                client.Connect("127.0.0.1", 993, SecureSocketOptions.SslOnConnect);
                client.Authenticate("msguser", "msgpass");
                var folders = client.GetFolders(client.PersonalNamespaces[0]).Where(f => f.FullName.StartsWith(target)).OrderByDescending(f => f.FullName.Length).ToList();
                foreach (var folder in folders)
                {
                    folder.Open(FolderAccess.ReadOnly);
                    result[folder.FullName] = folder.Count == 0 ? new string[0] : folder.Fetch(0, -1, MessageSummaryItems.Envelope).Select(m => m.Envelope.Subject ?? "").OrderBy(s => s).ToArray();
                    folder.Close();
                    folder.Delete();
                }
                client.Disconnect(true);
            }
            return result;
        }

        // Each client the window offers: Chilkat (the alternative-client box; the code sets TLS
        // from the start, so 993), Aspose (first "IMAP client" entry) and MailBee (second entry,
        // checked by mailbeeConnection), on both ports.
        [Theory]
        [InlineData(true, 0, "993")]
        [InlineData(false, 0, "993")]
        [InlineData(false, 1, "143")]
        public void OtherImapServerGetsTheTickedFoldersMirrored(bool chilkat, int client, string port)
        {
            List<string> messages;
            int serverType;
            string target = Upload("msgpass", port, chilkat, client, out messages, out serverType);
            var folders = TakeFolders(target);

            Assert.Equal(client, serverType);
            Assert.EndsWith(target, messages[0]);
            // The tree under the target: in, then Inbox and Sent (the path separator the code puts
            // between the segments is hidden string 3452, so the segments may be joined without one).
            string Find(string leaf) => folders.Keys.Single(k => Regex.IsMatch(k, "^" + Regex.Escape(target) + "/?in/?" + leaf + "$"));
            Assert.Equal(new[] { "Lunch", "Quarterly report" }, folders[Find("Inbox")]);
            Assert.Equal(new[] { "" }, folders[Find("Sent")]);
        }

        // A message file that cannot be read is named in the run's log and counted in the
        // upload's summary.
        [Fact]
        public void UploadCountsAMessageItCouldNotRead()
        {
            List<string> messages;
            int serverType;
            string logs = Fixtures.NewFolder() + System.IO.Path.DirectorySeparatorChar;
            string target = Upload("msgpass", "993", false, 0, out messages, out serverType, wizard =>
            {
                Ui.Set(wizard.Window, "reportFolder", logs);
                System.IO.File.WriteAllText(System.IO.Path.Combine(wizard.Control<TextBox>("sourceDirectoryTextBox").Text.Replace('\\', '/'), "Sent", "broken.msg"), "not a message");
            });
            TakeFolders(target);
            Assert.EndsWith(target + Environment.NewLine + "1 folder(s) or file(s) could not be converted. See the log: " + logs + "ASPOSE_LOG.txt", messages[0]);
            Assert.Contains(System.IO.File.ReadAllLines(logs + "ASPOSE_LOG.txt"), l => l.Contains("broken.msg: "));
        }

        // A wrong password, with the standard client (GmailOption's check) and with MailBee
        // (mailbeeConnection): the code's warning, no folder, and the window back to idle.
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void WrongPasswordWarnsAndMakesNoFolder(int client)
        {
            List<string> messages;
            int serverType;
            string target = Upload("wrong", "993", false, client, out messages, out serverType);

            Assert.Equal(new[] { "Make sure connection and configuration settings are true! " }, messages);
            Assert.Empty(TakeFolders(target));
        }
    
        // A port where no server listens, with MailBee (mailbeeConnection): the connect fails on
        // both passes, so the same warning, no folder and no run.
        [Fact]
        public void WrongPortWarnsAndMakesNoFolder()
        {
            List<string> messages;
            int serverType;
            string target = Upload("msgpass", "1", false, 1, out messages, out serverType);

            Assert.Equal(new[] { "Make sure connection and configuration settings are true! " }, messages);
            Assert.Empty(TakeFolders(target));
        }

        // "Put all messages into the Inbox" with a destination folder the user names (the naming
        // value) that already holds mail: the run leaves that folder and its mail alone.
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void InboxModeKeepsTheNamedFolderAndItsMail(int client)
        {
            string name = "Kept" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var imap = new ImapClient())
            {
                imap.Connect("127.0.0.1", 993, SecureSocketOptions.SslOnConnect);
                imap.Authenticate("msguser", "msgpass");
                var folder = imap.GetFolder(imap.PersonalNamespaces[0]).Create(name, true);
                folder.Append(new MimeMessage(new[] { new MailboxAddress("Ann", "ann@example.org") }, new[] { new MailboxAddress("Bo", "bo@example.org") }, "Old mail", new TextPart("plain") { Text = "keep me" }));
                imap.Disconnect(true);
            }
            List<string> messages;
            int serverType;
            Upload("msgpass", "993", false, client, out messages, out serverType, wizard =>
            {
                wizard.Control<CheckBox>("namingCheckBox").Checked = true;
                wizard.Control<CheckBox>("cbOmit").Checked = true;
                wizard.Control<TextBox>("namingTextBox").Text = name;
                wizard.Control<CheckBox>("chkAllMessageToInbox").Checked = true;
            });

            Assert.Equal(new[] { "Old mail" }, TakeFolders(name)[name]);
        }
    }
}
