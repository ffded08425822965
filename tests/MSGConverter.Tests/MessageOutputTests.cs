/*
 * Runs the Wizard on an STA thread through Ui.RunSta for single conversion entries and checks the
 * files each one writes: names, MIME content, HTML header rows, error logging, filtering and the
 * 25-message demo limit. Run picks the source, lets a setup callback change controls, starts the
 * entry with an output path and collects the message box texts. Files turns the output tree into
 * sorted relative paths so it can be compared with literal arrays. GetFileNamePatterns calls the
 * window's naming method directly through Ui.Set and Ui.Call, without running a conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MSGConverter.Tests
{
    // EML/EMLX, HTML/MHT, the message filter and the demo limit, run from the window,
    // and the naming patterns of GetFileName that the output names rest on.
    public class MessageOutputTests
    {
        // Runs the wizard on source with the given entry; setup may change the window before Start.
        // Returns the texts of the message boxes the run showed.
        static List<string> Run(string source, int entry, string output, Action<Wizard> setup = null)
        {
            // The list is captured by the STA delegate, so the texts collected inside it are what
            // Run returns.
            var messages = new List<string>();
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    // setup runs after the source is picked and before Start, so the control
                    // values it sets are the ones the run reads.
                    if (setup != null) setup(wizard);
                    wizard.Start(entry, Wizard.WinPath(output));
                    // The texts are copied out before the wizard is disposed at the end of the
                    // using block.
                    messages.AddRange(wizard.Messages);
                }
            });
            return messages;
        }

        static string[] Files(string output, string pattern)
        {
            // Substring drops the output root and one separator: "<output>/in/Inbox/first.eml"
            // becomes "in/Inbox/first.eml"; the expected arrays use '/' and sorted order.
            return Directory.GetFiles(output, pattern, SearchOption.AllDirectories).Select(f => f.Substring(output.Length + 1)).OrderBy(f => f).ToArray();
        }

        // Entries 2 and 3 write one .eml / .emlx per message that MimeKit reads back.
        [Fact]
        public void EmlAndEmlxEntriesWriteMimeMessages()
        {
            string source = Fixtures.MessageTree();
            // One source tree serves both entries, and each pass writes to a fresh output folder,
            // so the file lists never mix.
            foreach (var (entry, ext) in new[] { (2, ".eml"), (3, ".emlx") })
            {
                string output = Path.Combine(Fixtures.NewFolder(), "out");
                Run(source, entry, output);
                // Each message keeps its source folder and name; only the extension follows the
                // entry.
                Assert.Equal(new[] { "in/Inbox/first" + ext, "in/Inbox/second" + ext, "in/Sent/third" + ext }, Files(output, "*"));
                var first = MimeKit.MimeMessage.Load(Path.Combine(output, "in/Inbox/first" + ext));
                Assert.Equal("Quarterly report", first.Subject);
                Assert.Equal("alice@example.org", first.From.Mailboxes.Single().Address);
                Assert.Equal("dave@example.org", first.To.Mailboxes.Single().Address);
                Assert.Equal("erin@example.org", first.Cc.Mailboxes.Single().Address);
                Assert.Equal("see the attached figures", first.TextBody.Trim());
                // The one attachment is the text file Fixtures wrote, read back as a TextPart.
                Assert.Equal("1,2,3", ((MimeKit.TextPart)first.Attachments.Single()).Text);
                // An empty subject stays empty in the output.
                Assert.Equal("", MimeKit.MimeMessage.Load(Path.Combine(output, "in/Sent/third" + ext)).Subject);
            }
        }

        // Entry 6 writes .html with the header table before the body, entry 7 MIME HTML (.mht).
        [Fact]
        public void HtmlAndMhtEntriesWriteHeaderAndBody()
        {
            string source = Fixtures.MessageTree();
            string html = Path.Combine(Fixtures.NewFolder(), "out");
            Run(source, 6, html);
            Assert.Equal(new[] { "in/Inbox/first.html", "in/Inbox/second.html", "in/Sent/third.html" }, Files(html, "*"));
            string page = File.ReadAllText(Path.Combine(html, "in/Inbox/first.html"));
            // The date row is compared with DateTime's string in the current culture, since it is
            // joined into the expected text by concatenation.
            foreach (string row in new[] { "Date:</b></td><td>" + new DateTime(2021, 3, 4, 5, 6, 7), "From:</b></td><td>alice alice@example.org",
                "To:</b></td><td>Dave dave@example.org", "Cc:</b></td><td>Erin erin@example.org", "Subject:</b></td><td>Quarterly report", "Attachments:</b></td><td>figures-" })
                Assert.Contains(row, page);
            Assert.True(page.IndexOf("Attachments:") < page.IndexOf("<p>see the attached figures</p>"));
            // The third message has an empty subject, so its page has no Subject row at all.
            Assert.DoesNotContain("Subject:", File.ReadAllText(Path.Combine(html, "in/Sent/third.html")));

            string mht = Path.Combine(Fixtures.NewFolder(), "out");
            Run(source, 7, mht);
            Assert.Equal(new[] { "in/Inbox/first.mht", "in/Inbox/second.mht", "in/Sent/third.mht" }, Files(mht, "*"));
            var message = MimeKit.MimeMessage.Load(Path.Combine(mht, "in/Inbox/first.mht"));
            // MHT output is checked as one multipart/related MIME message rather than as a page.
            Assert.Equal("multipart/related", message.Body.ContentType.MimeType);
            Assert.Equal("Quarterly report", message.Subject);
            Assert.Contains("see the attached figures", message.HtmlBody);
        }

        // A message file that cannot be read is named in the run's log and counted in the
        // summary, for one entry of each conversion routine (PST, MSG, EML, MBOX, PDF, HTML,
        // archive, image); the other messages are still written.
        [Fact]
        public void EntriesCountAMessageTheyCouldNotRead()
        {
            // Each pass builds its own source, output and log folders, so every pass has exactly
            // one unreadable file.
            foreach (int entry in new[] { 0, 1, 2, 4, 5, 6, 9, 18 })
            {
                string source = Fixtures.MessageTree(), output = Path.Combine(Fixtures.NewFolder(), "out");
                string logs = Fixtures.NewFolder() + Path.DirectorySeparatorChar;
                // A plain-text file named .msg sits next to the valid Sent message.
                File.WriteAllText(Path.Combine(source, "Sent", "broken.msg"), "not a message");
                // reportFolder ends in a separator, so logs + "ASPOSE_LOG.txt" is a full path,
                // both in the summary text and when the log is read.
                var messages = Run(source, entry, output, wizard => Ui.Set(wizard.Window, "reportFolder", logs));
                // Only the end of the first box is fixed; the count must be 1 because exactly one
                // file is broken.
                Assert.EndsWith(Environment.NewLine + "1 folder(s) or file(s) could not be converted. See the log: " + logs + "ASPOSE_LOG.txt", messages[0]);
                Assert.Contains(File.ReadAllLines(logs + "ASPOSE_LOG.txt"), l => l.StartsWith(Wizard.WinPath(Path.Combine(source, "Sent"))) && l.Contains("broken.msg: "));
                // The file list is checked only for entry 6, showing that the three valid messages
                // are still written.
                if (entry == 6)
                    Assert.Equal(new[] { "in/Inbox/first.html", "in/Inbox/second.html", "in/Sent/third.html" }, Files(output, "*"));
            }
        }

        // With the filter on, only the messages inside the date range and from the
        // given sender are written.
        [Fact]
        public void FilterWritesOnlyMatchingMessages()
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Run(source, 2, output, wizard =>
            {
                wizard.Control<CheckBox>("enableFilterCheckBox").Checked = true;
                wizard.Control<CheckBox>("dateFilterCheckBox").Checked = true;
                // Traced: first (2021-03-04, alice) is in range but fails the sender test, second
                // (2022-07-01, bob) passes both, and third (2023-01-02) is out of range, so only
                // second.eml remains.
                wizard.Control<DateTimePicker>("startDatePicker").Value = new DateTime(2021, 1, 1);
                wizard.Control<DateTimePicker>("endDatePicker").Value = new DateTime(2022, 12, 31);
                wizard.Control<CheckBox>("fromFilterCheckBox").Checked = true;
                wizard.Control<TextBox>("fromFilterTextBox").Text = "bob";
            });
            Assert.Equal(new[] { "in/Inbox/second.eml" }, Files(output, "*.eml"));
        }

        // The To, Cc and Bcc boxes match a recipient's name or address; Exclude keeps the others.
        [Fact]
        public void FilterMatchesRecipientsByNameOrAddress()
        {
            string source = Path.Combine(Fixtures.NewFolder(), "in");
            Directory.CreateDirectory(source);
            // Three messages, each with a single recipient of one kind; the subject and file name
            // ("to", "cc", "bcc") let the output name show which one passed.
            foreach (var (name, add) in new (string, Action<MsgKit.Recipients>)[] {
                ("to", r => r.AddTo("alice@example.org", "Alice")), ("cc", r => r.AddCc("bob@example.org", "Bob")), ("bcc", r => r.AddBcc("grace@example.org", "Grace")) })
                using (var email = new MsgKit.Email(new MsgKit.Sender("frank@example.org", "Frank"), name))
                {
                    add(email.Recipients);
                    email.BodyText = name;
                    email.Save(Path.Combine(source, name + ".msg"));
                }
            foreach (var (check, box, text, exclude, expected) in new[] { ("toFilterCheckBox", "toFilterTextBox", "alice@example.org", false, "to"),
                ("ccFilterCheckBox", "txtCc", "BOB@example.org", false, "cc"), ("bccFilterCheckBox", "txtbcc", "grace", false, "bcc"),
                ("toFilterCheckBox", "toFilterTextBox", "alice@example.org", true, "bcc cc") })
            {
                string output = Path.Combine(Fixtures.NewFolder(), "out");
                Run(source, 2, output, wizard =>
                {
                    wizard.Control<CheckBox>("enableFilterCheckBox").Checked = true;
                    wizard.Control<CheckBox>(check).Checked = true;
                    wizard.Control<TextBox>(box).Text = text;
                    wizard.Control<CheckBox>("optChkExcFilter").Checked = exclude;
                });
                // The output names are joined without extensions in Files' sorted order, so one
                // string captures the whole result.
                Assert.Equal(expected, string.Join(" ", Files(output, "*.eml").Select(Path.GetFileNameWithoutExtension)));
            }
        }

        // Demo mode (no licence): a folder stops after 25 messages.
        [Fact]
        public void DemoModeStopsAFolderAfter25Messages()
        {
            string source = Path.Combine(Fixtures.NewFolder(), "in");
            // 26 messages in one folder (dates 2020-01-01 to 2020-01-26) is one more than the
            // limit, so one message must be left out.
            for (int i = 1; i <= 26; i++)
                Fixtures.Message(Path.Combine(source, "Bulk"), "m" + i + ".msg", "Bulk " + i, "bulk@example.org", new DateTime(2020, 1, i), "body " + i, false);
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Run(source, 2, output);
            // Only the count is checked, not which message was dropped.
            Assert.Equal(25, Files(output, "*.eml").Length);
        }

        // GetFileName: the name of each pattern 0 to 10 of the naming field (subject and sender trimmed,
        // characters a file name cannot hold replaced); other values give "".
        [Fact]
        public void GetFileNamePatterns()
        {
            string folder = Fixtures.NewFolder();
            // The subject has outer spaces and ':', '/' and '?', so S shows it trimmed with those
            // characters turned into '_'.
            Fixtures.Message(folder, "m.msg", " Q1: plan/budget? ", "alice@example.org", new DateTime(2021, 3, 4, 5, 6, 7), "body", false);
            const string S = "Q1_ plan_budget_", F = "alice _alice@example.org_";
            // Index 0 is the file name from the path argument without ".msg" ("report.v2"), index
            // 10 is the number argument "7", and index 11, past the patterns, gives "".
            string[] expected =
            {
                "report.v2", S + ".04-03-2021", F + "." + S + ".2021-03-04", F + "." + S + ".04-03-2021", "04-03-2021." + F + "." + S,
                "2021-03-04.05.06.07." + F + "." + S, "2021-03-04-0506", F + ".2021-03-04-0506", "03-04-2021." + S + "." + F,
                "2021-03-04." + F + "." + S, "7", "",
            };
            Ui.RunSta(() =>
            {
                using (var window = new MainWindow())
                using (var mail = Aspose.Email.MailMessage.Load(Path.Combine(folder, "m.msg")))
                {
                    // GetFileName takes both the MapiMessage and the MailMessage, so both are
                    // built from the same .msg.
                    var mapi = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
                    for (int pattern = 0; pattern < expected.Length; pattern++)
                    {
                        Ui.Set(window, "namingPattern", pattern);
                        // namingPattern is set before each call, and the call passes 7 and a
                        // backslash path, as the window would.
                        Assert.Equal(expected[pattern], Ui.Call(window, "GetFileName", mapi, mail, 7, "\\in\\Inbox\\report.v2.msg"));
                    }
                }
            });
        }
    }
}
