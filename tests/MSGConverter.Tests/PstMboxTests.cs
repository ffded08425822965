using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace MSGConverter.Tests
{
    // PST (one file) and MBOX (the quoted-From mbox of the Jet profile entries).
    public class PstMboxTests
    {
        // The messages of an mbox file as MimeKit's mbox parser reads them back.
        static List<MimeKit.MimeMessage> ReadMbox(string path)
        {
            var messages = new List<MimeKit.MimeMessage>();
            using (var stream = File.OpenRead(path))
            {
                var parser = new MimeKit.MimeParser(stream, MimeKit.MimeFormat.Mbox);
                while (!parser.IsEndOfStream)
                    messages.Add(parser.ParseMessage());
            }
            return messages;
        }

        // The PST entry writes one store (the stand-in container) with a folder per source
        // folder under the folder named after the source, and one message per .msg.
        [Fact]
        public void PstEntryWritesOneStore()
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "mail.pst");
            string displayName = null;
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    // The list opens on this entry: its output box and Browse show on arrival.
                    Assert.True(wizard.Control<System.Windows.Forms.TextBox>("outputPathTextBox").Visible && wizard.Control<System.Windows.Forms.Button>("browseButton").Visible);
                    displayName = Ui.Get<System.Windows.Forms.SaveFileDialog>(wizard.Window, "saveFileDialog").FileName;
                    wizard.Start(0, Wizard.WinPath(output));
                    Assert.Contains(wizard.Messages, m => m.StartsWith("Conversion completed!"));
                }
            });
            using (var pst = new ZipFile(output))
            {
                Assert.Equal(displayName, pst.ZipFileComment);
                var folders = pst.Cast<ZipEntry>().Where(e => e.IsDirectory).Select(e => e.Name).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "in/", "in/Inbox/", "in/Sent/" }, folders);
                var subjects = new Dictionary<string, List<string>>();
                foreach (ZipEntry entry in pst.Cast<ZipEntry>().Where(e => e.IsFile))
                {
                    using (var stream = new MemoryStream())
                    {
                        pst.GetInputStream(entry).CopyTo(stream);
                        stream.Position = 0;
                        using (var msg = new MsgReader.Outlook.Storage.Message(stream))
                        {
                            string folder = entry.Name.Substring(0, entry.Name.LastIndexOf('/'));
                            if (!subjects.ContainsKey(folder)) subjects[folder] = new List<string>();
                            subjects[folder].Add(msg.Subject + "|" + msg.Sender.Email + "|" + msg.Attachments.Count);
                        }
                    }
                }
                Assert.Equal(new[] { "in/Inbox", "in/Sent" }, subjects.Keys.OrderBy(k => k).ToArray());
                Assert.Equal(new[] { "Lunch|bob@example.org|0", "Quarterly report|alice@example.org|1" }, subjects["in/Inbox"].OrderBy(s => s).ToArray());
                Assert.Equal(new[] { "|carol@example.org|1" }, subjects["in/Sent"].ToArray());
            }
        }

        // The PST entry with "PST: one file per user folder": each first folder below the source (a user)
        // gets its own store in the output folder, named after it, holding that user's folders.
        static void PerUserStoresOf(string source)
        {
            Fixtures.Message(Path.Combine(source, "john", "Inbox"), "a.msg", "For John", "alice@example.org", new DateTime(2021, 3, 4, 5, 6, 7), "hello", false);
            Fixtures.Message(Path.Combine(source, "mary", "Inbox"), "b.msg", "For Mary", "bob@example.org", new DateTime(2022, 7, 1, 12, 0, 0), "hello", false);
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Control<System.Windows.Forms.CheckBox>("m_checkCreateMultiple").Checked = true;
                    wizard.Start(0, Wizard.WinPath(output));
                }
            });
            Assert.Equal(new[] { "john", "mary" }, Directory.GetFileSystemEntries(output).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            foreach (string user in new[] { "john", "mary" })
                using (var pst = new ZipFile(Path.Combine(output, user)))
                {
                    Assert.EndsWith(" - " + user, pst.ZipFileComment);
                    Assert.Equal(new[] { "Inbox/", "Inbox/000001.msg" }, pst.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray());
                }
        }

        [Fact]
        public void PerUserPstEntryWritesOneStorePerUser()
        {
            PerUserStoresOf(Path.Combine(Fixtures.NewFolder(), "mail"));
        }

        // The same with the source in a user profile folder ("Users" is not a user folder).
        [Fact]
        public void PerUserPstEntryIgnoresTheProfileFolderAboveTheSource()
        {
            PerUserStoresOf(Path.Combine(Fixtures.NewFolder(), "Users", "me", "Documents", "mail"));
        }

        // The MBOX entry writes one mbox per output folder, named after it (empty for the
        // source folder, which holds no message directly); a body line
        // that starts with "From " is quoted as ">From " (MimeKit reads it back as it stands).
        [Fact]
        public void MboxEntryWritesOneMailboxPerFolder()
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Start(4, Wizard.WinPath(output));
                }
            });
            var files = Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(f => f.Substring(output.Length + 1)).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "in/in.mbox", "in/Inbox/Inbox.mbox", "in/Sent/Sent.mbox" }, files);
            Assert.Equal(0, new FileInfo(Path.Combine(output, "in/in.mbox")).Length);
            var inbox = ReadMbox(Path.Combine(output, "in/Inbox/Inbox.mbox")).OrderBy(m => m.Subject).ToArray();
            Assert.Equal(new[] { "Lunch", "Quarterly report" }, inbox.Select(m => m.Subject));
            Assert.Equal(">From now on we meet at noon", inbox[0].TextBody.Trim());
            Assert.Single(inbox[1].Attachments);
            var sent = ReadMbox(Path.Combine(output, "in/Sent/Sent.mbox"));
            Assert.Equal("carol@example.org", sent.Single().From.Mailboxes.Single().Address);
        }

        // The MBOX entry: an mbox left by an earlier run is written anew, and no folder's messages go into
        // another folder's mbox.
        [Fact]
        public void MboxEntryRewritesAMailboxOfAnEarlierRun()
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Directory.CreateDirectory(Path.Combine(output, "in", "Inbox"));
            File.WriteAllText(Path.Combine(output, "in", "Inbox", "Inbox.mbox"), "");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Start(4, Wizard.WinPath(output));
                }
            });
            Assert.Equal(0, new FileInfo(Path.Combine(output, "in/in.mbox")).Length);
            Assert.Equal(new[] { "Lunch", "Quarterly report" }, ReadMbox(Path.Combine(output, "in/Inbox/Inbox.mbox")).Select(m => m.Subject).OrderBy(s => s));
        }

        // Entries 26 and 27: the Jet profile folder is found (26: the key on the second line
        // of Jet\Settings\JetSettings.xml under the roaming profile; 27: Jet\Temp under the local
        // one); the run makes the Export_<time> marker file beside the Export_<time>_files folder,
        // where the source tree is mirrored. The profile folders are pointed at a temp folder.
        [Fact]
        public void JetEntriesExportIntoTheProfileFolder()
        {
            string source = Fixtures.MessageTree();
            string profile = Fixtures.NewFolder();
            string roaming = Path.Combine(profile, "config"), local = Path.Combine(profile, "data");
            Directory.CreateDirectory(Path.Combine(roaming, "Jet", "Settings"));
            Directory.CreateDirectory(Path.Combine(roaming, "Jet", "key1"));
            File.WriteAllText(Path.Combine(roaming, "Jet", "Settings", "JetSettings.xml"), "<settings>\n<user_setting_frameNumsKey>key1\n</settings>\n");
            Directory.CreateDirectory(Path.Combine(local, "Jet", "Temp"));
            string oldRoaming = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), oldLocal = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", roaming);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            try
            {
                foreach (var run in new[] { Tuple.Create(26, Path.Combine(roaming, "Jet", "key1", "Temp")), Tuple.Create(27, Path.Combine(local, "Jet", "Temp")) })
                {
                    Ui.RunSta(() =>
                    {
                        using (var wizard = new Wizard())
                        {
                            wizard.PickSource(Wizard.WinPath(source));
                            wizard.Start(run.Item1, null);
                        }
                    });
                    string marker = Directory.GetFiles(run.Item2, "Export_*").Single();
                    Assert.Equal(0, new FileInfo(marker).Length);
                    string folder = Directory.GetDirectories(run.Item2, "Export_*").Single();
                    Assert.Equal(marker + "_files", folder);
                    Assert.True(Directory.Exists(Path.Combine(folder, "in", "Inbox")));
                    Assert.True(Directory.Exists(Path.Combine(folder, "in", "Sent")));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldRoaming);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldLocal);
            }
        }

        // Entry 27: a source folder whose conversion fails (its mailbox cannot be opened
        // where the folder is made) is named in the run's log.
        [Fact]
        public void JetEntryLogsAFolderThatFails()
        {
            string source = Fixtures.MessageTree(), local = Fixtures.NewFolder(), logs = Fixtures.NewFolder() + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(local, "Jet", "Temp"));
            string oldLocal = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            try
            {
                Ui.RunSta(() =>
                {
                    using (var wizard = new Wizard())
                    {
                        Ui.Set(wizard.Window, "reportFolder", logs);
                        wizard.PickSource(Wizard.WinPath(source));
                        wizard.Start(27, null);
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldLocal);
            }
            Assert.Contains(File.ReadAllLines(logs + "ASPOSE_LOG.txt"), line => line.StartsWith(Wizard.WinPath(Path.Combine(source, "Inbox"))));
        }

        // Entry 26: a JetSettings.xml of one line holds no key, so the profile folder is
        // found by its CsTemplate folder under Jet.
        [Fact]
        public void JetEntryFindsTheTemplateFolderWithoutAKey()
        {
            string source = Fixtures.MessageTree();
            string roaming = Path.Combine(Fixtures.NewFolder(), "config");
            Directory.CreateDirectory(Path.Combine(roaming, "Jet", "Settings"));
            Directory.CreateDirectory(Path.Combine(roaming, "Jet", "CsTemplate"));
            File.WriteAllText(Path.Combine(roaming, "Jet", "Settings", "JetSettings.xml"), "<settings/>\n");
            string oldRoaming = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", roaming);
            try
            {
                Ui.RunSta(() =>
                {
                    using (var wizard = new Wizard())
                    {
                        wizard.PickSource(Wizard.WinPath(source));
                        wizard.Start(26, null);
                    }
                });
                string folder = Directory.GetDirectories(Path.Combine(roaming, "Jet", "CsTemplate", "Temp"), "Export_*").Single();
                Assert.True(Directory.Exists(Path.Combine(folder, "in", "Inbox")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldRoaming);
            }
        }

        // Type 12 (the routine of entries 26/27) on its own: a "From " line inside the body
        // is quoted by the code, and the mboxrd writer quotes it once more.
        [Fact]
        public void QuotedFromTypeQuotesBodyFromLines()
        {
            string folder = Path.Combine(Fixtures.NewFolder(), "Notes");
            Fixtures.Message(folder, "minutes.msg", "Minutes", "frank@example.org", new DateTime(2024, 5, 6, 7, 8, 9), "Agreed.\r\nFrom the board: yes", false);
            string mbox = Path.Combine(Fixtures.NewFolder(), "Notes");
            Ui.RunSta(() =>
            {
                using (var window = new MainWindow())
                {
                    Ui.Set(window, "mboxWriter", new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(mbox, false));
                    Ui.Call(window, "ReadFolderStructure", 1, 12, null, Wizard.WinPath(mbox), Wizard.WinPath(folder), "", null, null, null, null);
                    Ui.Get<IDisposable>(window, "mboxWriter").Dispose();
                }
            });
            Assert.Contains("\n>>From the board: yes", File.ReadAllText(mbox));
            var message = ReadMbox(mbox).Single();
            Assert.Equal("Minutes", message.Subject);
            Assert.Equal("Agreed.\n>>From the board: yes", message.TextBody.Replace("\r\n", "\n").Trim());
        }
    }
}
