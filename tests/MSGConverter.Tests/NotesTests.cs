/*
 * Runs the wizard with format entry 23 into an .nsf path, with XDG_DATA_HOME redirected so Mono's
 * LocalApplicationData lands in a temp folder. It then reads the result back as a folder tree:
 * database.txt, one subfolder per message under Folders, and for each message an items.txt, a
 * Body.mime and a LargeBody folder.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MSGConverter.Tests
{
    public class NotesTests
    {
        // The Notes entry makes the database at the .nsf path, one document per message in the
        // Notes folder of its source folder, with its items and attachments.
        [Fact]
        public void NotesEntryFilesOneDocumentPerMessage()
        {
            string source = Fixtures.MessageTree();
            string temp = Fixtures.NewFolder();
            string nsf = Path.Combine(temp, "mail.nsf");
            // The mail template is made in the Notes data folder under LocalApplicationData.
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // This is set before the wizard runs and restored in finally, so the template goes
            // into the temp folder and later tests see the original value.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(temp, "data"));
            try
            {
                Ui.RunSta(() =>
                {
                    using (var wizard = new Wizard())
                    {
                        wizard.PickSource(Wizard.WinPath(source));
                        wizard.Start(23, Wizard.WinPath(nsf));
                        Assert.Contains(wizard.Messages, m => m.StartsWith("Conversion complete. Output:"));
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
            Assert.StartsWith("Template: ODA_Mail_90_Export.NTF", File.ReadAllText(Path.Combine(nsf, "database.txt")));
            // Each message becomes its own subdirectory, so the counts 2 and 1 match the Inbox and
            // Sent messages.
            string[] inbox = Directory.GetDirectories(Path.Combine(nsf, "Folders", "in", "Inbox"));
            Assert.Equal(2, inbox.Length);
            Assert.Single(Directory.GetDirectories(Path.Combine(nsf, "Folders", "in", "Sent")));
            // Single picks the Inbox document by its subject and throws if none or both match.
            string report = inbox.Single(d => File.ReadAllText(Path.Combine(d, "items.txt")).Contains("Subject: Quarterly report"));
            string items = File.ReadAllText(Path.Combine(report, "items.txt"));
            Assert.Contains("Form: E3IntermediateforLN", items);
            Assert.Contains("From: alice <alice@example.org>", items);
            Assert.Contains("SendTo: Dave", items);
            Assert.Contains("CopyTo: Erin", items);
            Assert.Contains("PostedDate: 2021-03-04T05:06:07", items);
            Assert.Contains("see the attached figures", File.ReadAllText(Path.Combine(report, "Body.mime")));
            Assert.Equal("1,2,3", File.ReadAllText(Directory.GetFiles(Path.Combine(report, "LargeBody")).Single()));
        }
    }
}
