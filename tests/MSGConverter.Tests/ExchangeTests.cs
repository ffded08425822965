using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MSGConverter.Tests
{
    // Upload to Office 365 (entry 30) and to an Exchange server (entry 32) over the EWS
    // stand-in, whose mailboxes are folders under MSGCONVERTER_EWS_ROOT.
    public class ExchangeTests
    {
        static string Mailboxes(params string[] addresses)
        {
            string root = Fixtures.NewFolder();
            foreach (string address in addresses)
            {
                Directory.CreateDirectory(Path.Combine(root, address));
                File.WriteAllText(Path.Combine(root, address, "password"), "pw-" + address.Split('@')[0] + "\n");
            }
            Environment.SetEnvironmentVariable("MSGCONVERTER_EWS_ROOT", root);
            return root;
        }

        static void Login(Wizard wizard, string user, string password, string server)
        {
            wizard.Control<TextBox>("userTextBox").Text = user;
            wizard.Control<TextBox>("passwordTextBox").Text = password;
            if (server != null)
                wizard.Control<TextBox>("serverTextBox").Text = server;
        }

        // The run's target folder (ASPOSE_MBOX__<time>…) in a mailbox.
        static string Target(string root, string mailbox)
        {
            return Directory.GetDirectories(Path.Combine(root, mailbox), "ASPOSE_MBOX__*").Single();
        }

        static string[] Subjects(string folder)
        {
            return Directory.GetFiles(folder, "*.eml").Select(f => MimeKit.MimeMessage.Load(f).Subject ?? "").OrderBy(s => s).ToArray();
        }

        // Entry 30, password login, one target: a folder "<name><source folder path>" per source
        // folder is made at the mailbox root (the path separators are hidden strings, empty here)
        // and each message is appended to it and flagged read.
        [Fact]
        public void Office365PasswordUploadsTheTickedMessages()
        {
            string source = Fixtures.MessageTree();
            string root = Mailboxes("alice@contoso.test");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    Login(wizard, "alice@contoso.test", "pw-alice", null);
                    wizard.Start(30, null);
                }
            });
            string mailbox = Path.Combine(root, "alice@contoso.test");
            string inbox = Directory.GetDirectories(mailbox, "ASPOSE_MBOX_*Inbox").Single();
            string sent = Directory.GetDirectories(mailbox, "ASPOSE_MBOX_*Sent").Single();
            Assert.Equal(new[] { "Lunch", "Quarterly report" }, Subjects(inbox));
            Assert.Equal(new[] { "" }, Subjects(sent));
            Assert.Equal(2, Directory.GetFiles(inbox, "*.eml.read").Length);
        }

        // Entry 32, an Exchange server: the typed server goes into the service URL; the tree is
        // mirrored below "<name>/<source folder>" in the login's mailbox.
        [Fact]
        public void ExchangeServerMirrorsTheTreeInTheMailbox()
        {
            string source = Fixtures.MessageTree();
            string root = Mailboxes("alice@contoso.test");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    Login(wizard, "alice@contoso.test", "pw-alice", "exchange.contoso.test");
                    wizard.Start(32, null);
                    Assert.Contains(wizard.Messages, m => m.StartsWith("###Finished export for mailbox folder to folder ASPOSE_MBOX__"));
                }
            });
            string target = Path.Combine(Target(root, "alice@contoso.test"), "in");
            Assert.Equal(new[] { "Lunch", "Quarterly report" }, Subjects(Path.Combine(target, "Inbox")));
            Assert.Equal(new[] { "" }, Subjects(Path.Combine(target, "Sent")));
            Assert.Equal(3, Directory.GetFiles(target, "*.eml.read", SearchOption.AllDirectories).Length);
        }

        // Entry 32 onto the whole mailbox: a subfolder of the source's Inbox folder goes below the
        // mailbox's own Inbox, whatever the letter case of "Inbox" on disk.
        [Fact]
        public void EntireMailboxPutsAnInboxSubfolderBelowTheInbox()
        {
            string source = Fixtures.MessageTree();
            Fixtures.Message(Path.Combine(source, "Inbox", "Projects"), "p.msg", "Plan", "frank@example.org", new DateTime(2020, 1, 1), "the plan", false);
            string root = Mailboxes("alice@contoso.test");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    Login(wizard, "alice@contoso.test", "pw-alice", "exchange.contoso.test");
                    wizard.Control<CheckBox>("chkEntireMailbox").Checked = true;
                    wizard.Start(32, null);
                }
            });
            string inbox = Path.Combine(root, "alice@contoso.test", "Inbox");
            Assert.Equal(new[] { "Plan" }, Subjects(Path.Combine(inbox, "Projects")));
            Assert.False(Directory.Exists(Path.Combine(inbox, "Inbox")));
        }

        [Fact]
        public void ExchangeServerRefusesAWrongPassword()
        {
            string source = Fixtures.MessageTree();
            string root = Mailboxes("alice@contoso.test");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    Login(wizard, "alice@contoso.test", "wrong", "exchange.contoso.test");
                    wizard.Start(32, null);
                    Assert.Contains("Connection Failed. Please re-check repository url, user name, and password", wizard.Messages);
                }
            });
            Assert.Empty(Directory.GetDirectories(Path.Combine(root, "alice@contoso.test")));
        }

        // The mailbox list: a folder named by an address gets that address's mailbox, not one
        // whose name only shares its first part.
        [Fact]
        public void GridPicksTheMailboxNamedLikeTheFolder()
        {
            string source = Path.Combine(Fixtures.NewFolder(), "in");
            Fixtures.Message(Path.Combine(source, "carol.d@contoso.test"), "first.msg", "Lunch", "bob@example.org", new DateTime(2022, 7, 1), "noon", false);
            Mailboxes("admin@contoso.test", "carol.d@contoso.test", "carol@contoso.test");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    Login(wizard, "admin@contoso.test", "pw-admin", "exchange.contoso.test");
                    wizard.Control<CheckBox>("getMailboxesCheckBox").Checked = true;
                    wizard.Start(32, null);
                    var row = wizard.Control<DataGridView>("filesDataGridView").Rows[0];
                    Assert.Equal("carol.d@contoso.test", row.Cells[0].Value);
                    Assert.Equal("carol.d (carol.d@contoso.test)", row.Cells[1].Value);
                }
            });
        }

        // Picks carol's mailbox (item 1 of the context menu) for the Inbox row and dan's (item 2)
        // for the others, then presses "Start export" and waits for the run.
        static void AssignRowsAndStart(Wizard wizard)
        {
            var grid = wizard.Control<DataGridView>("filesDataGridView");
            var menu = wizard.Control<ContextMenuStrip>("gridContextMenu");
            foreach (DataGridViewRow row in grid.Rows)
            {
                Ui.Call(wizard.Window, "HandleCellClick", grid, new DataGridViewCellEventArgs(2, row.Index));
                menu.Items[(string)row.Cells[0].Value == "Inbox" ? 1 : 2].PerformClick();
                menu.Close();
            }
            Ui.Call(wizard.Window, "ValidateGridEntries", wizard.Control<Button>("actionButton"), EventArgs.Empty);
            wizard.WaitUntilIdle();
        }

        // The mailbox list: one grid row per source folder, the account of each row picked from
        // the row's context menu; "Start export" maps each row to the address inside "Name (address)"
        // and each folder goes to its own mailbox; the source folder itself, which has no row and
        // holds no message here, leaves the signed-in mailbox without messages.
        [Fact]
        public void GridSendsEachFolderToTheMailboxPickedForIt()
        {
            string source = Fixtures.MessageTree();
            string root = Mailboxes("admin@contoso.test", "carol@contoso.test", "dan@contoso.test");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    Login(wizard, "admin@contoso.test", "pw-admin", "exchange.contoso.test");
                    wizard.Control<CheckBox>("getMailboxesCheckBox").Checked = true;
                    wizard.Control<CheckBox>("chkFullPath").Checked = true;
                    wizard.Start(32, null);

                    var grid = wizard.Control<DataGridView>("filesDataGridView");
                    var menu = wizard.Control<ContextMenuStrip>("gridContextMenu");
                    Assert.Equal(new[] { "Inbox", "Sent" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).OrderBy(s => s));
                    Assert.Equal(new[] { "admin (admin@contoso.test)", "carol (carol@contoso.test)", "dan (dan@contoso.test)" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    AssignRowsAndStart(wizard);
                }
            });
            Assert.Equal(new[] { "Lunch", "Quarterly report" }, Subjects(Path.Combine(Target(root, "carol@contoso.test"), "in", "Inbox")));
            Assert.Equal(new[] { "" }, Subjects(Path.Combine(Target(root, "dan@contoso.test"), "in", "Sent")));
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "admin@contoso.test"), "*.eml", SearchOption.AllDirectories));
        }

        // The grid with a message lying directly in the source folder, which names no owner: on
        // entry 30 (Office 365) and 32 (Exchange server) the message is left out and goes to no
        // mailbox, neither the signed-in one nor the one of the folder before it.
        [Theory]
        [InlineData(30)]
        [InlineData(32)]
        public void GridLeavesOutAMessageOfNoOwnerFolder(int entry)
        {
            string source = Fixtures.MessageTree();
            Fixtures.Message(source, "loose.msg", "Stray", "frank@example.org", new DateTime(2020, 1, 1), "no owner", false);
            string root = Mailboxes("admin@contoso.test", "carol@contoso.test", "dan@contoso.test");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    Login(wizard, "admin@contoso.test", "pw-admin", entry == 32 ? "exchange.contoso.test" : null);
                    wizard.Control<CheckBox>("getMailboxesCheckBox").Checked = true;
                    wizard.Control<CheckBox>("chkFullPath").Checked = true;
                    wizard.Start(entry, null);
                    AssignRowsAndStart(wizard);
                }
            });
            string[] all = Directory.GetFiles(root, "*.eml", SearchOption.AllDirectories);
            Assert.Equal(3, all.Length);
            Assert.DoesNotContain("Stray", all.Select(f => MimeKit.MimeMessage.Load(f).Subject));
        }
    }
}
