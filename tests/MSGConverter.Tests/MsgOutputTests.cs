/*
 * Runs the wizard with format entry 1 on a generated message tree, then lists the .msg files
 * relative to the output folder and opens one with MsgReader to check its subject, sender and
 * attachment count.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MSGConverter.Tests
{
    public class MsgOutputTests
    {
        // The MSG entry writes one .msg per message, the source tree mirrored, from a typed
        // source that holds a message directly in it too.
        [Fact]
        public void MsgEntryMirrorsTheTree()
        {
            string source = Fixtures.MessageTree();
            // Puts a message beside the subfolders, so the expected list also holds in/top.msg
            // directly under the mirrored source folder.
            Fixtures.Message(source, "top.msg", "Top", "frank@example.org", new DateTime(2021, 5, 6), "top", false);
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Start(1, Wizard.WinPath(output));
                    Assert.Contains(wizard.Messages, m => m.StartsWith("Conversion(s) completed."));
                }
            });
            // Cutting output.Length + 1 characters drops the output folder and its separator,
            // which leaves paths such as in/Inbox/first.msg.
            var files = Directory.GetFiles(output, "*.msg", SearchOption.AllDirectories).Select(f => f.Substring(output.Length + 1)).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "in/Inbox/first.msg", "in/Inbox/second.msg", "in/Sent/third.msg", "in/top.msg" }, files);
            using (var msg = new MsgReader.Outlook.Storage.Message(Path.Combine(output, "in/Inbox/first.msg")))
            {
                Assert.Equal("Quarterly report", msg.Subject);
                Assert.Equal("alice@example.org", msg.Sender.Email);
                Assert.Single(msg.Attachments);
            }
        }
    }
}
