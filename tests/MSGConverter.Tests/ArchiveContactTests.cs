using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace MSGConverter.Tests
{
    public class ArchiveContactTests
    {
        // The message tree plus a Contacts folder of two contact items.
        static string Source()
        {
            string source = Fixtures.MessageTree();
            Fixtures.Contact(Path.Combine(source, "Contacts"), "john.msg", "John", "Doe", "john@example.org");
            Fixtures.Contact(Path.Combine(source, "Contacts"), "jane.msg", "Jane", "Roe", "jane@example.org");
            return source;
        }

        static void Run(string source, int entry, string output, Action<Wizard> setup = null)
        {
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    setup?.Invoke(wizard);
                    wizard.Start(entry, Wizard.WinPath(output));
                }
            });
        }

        // Entry 9 writes .eml files dated as their messages, packs the tree into <output>.tgz
        // beside the output folder and removes the folder.
        [Fact]
        public void EmlArchiveEntryPacksDatedEmlFiles()
        {
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Run(Source(), 9, output);
            Assert.False(Directory.Exists(output));
            using (var tar = new TarInputStream(new ICSharpCode.SharpZipLib.GZip.GZipInputStream(File.OpenRead(output + ".tgz")), null))
            {
                var entries = new System.Collections.Generic.Dictionary<string, DateTime>();
                for (TarEntry e = tar.GetNextEntry(); e != null; e = tar.GetNextEntry())
                    entries[e.Name] = e.ModTime.ToLocalTime();
                Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), entries["out/in/Inbox/first.eml"]);
                Assert.Equal(new DateTime(2023, 1, 2, 3, 4, 5), entries["out/in/Sent/third.eml"]);
                Assert.Equal(5, entries.Keys.Count(k => k.EndsWith(".eml")));
            }
        }

        // When the .tgz cannot be written (a folder of that name is in the way), entry 9
        // says so and shows no completed summary; the converted tree stays.
        [Fact]
        public void EmlArchiveEntryReportsAnArchiveItCannotWrite()
        {
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Directory.CreateDirectory(output + ".tgz");
            var messages = new System.Collections.Generic.List<string>();
            Run(Source(), 9, output, w => messages = w.Messages);
            Assert.StartsWith("Failed to write the archive", messages.First());
            Assert.DoesNotContain(messages, m => m.StartsWith("Conversion complete"));
            Assert.Equal(5, Directory.GetFiles(output, "*.eml", SearchOption.AllDirectories).Length);
        }

        // Entry 28 with "all contacts in one file" writes one .vcf holding a card per
        // contact item; messages give no card.
        [Fact]
        public void VCardEntryWritesOneCardPerContact()
        {
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Run(Source(), 28, output, w => w.Control<System.Windows.Forms.CheckBox>("checkBox_SingleVcf").Checked = true);
            var files = Directory.GetFiles(output, "*.vcf", SearchOption.AllDirectories).Select(f => f.Substring(output.Length + 1)).ToArray();
            Assert.Equal(new[] { "in/Contacts/Contacts.vcf" }, files);
            string vcf = File.ReadAllText(Path.Combine(output, files[0]));
            Assert.Equal(2, Regex.Matches(vcf, "BEGIN:VCARD").Count);
            Assert.Contains("FN:John Doe", vcf);
            Assert.Contains("EMAIL;TYPE=INTERNET,PREF:jane@example.org", vcf);
        }

        // Entry 13 writes an OPIM file per message and a PST holding them into the output
        // folder, and leaves what the folder already held.
        [Fact]
        public void OpimEntryKeepsItsFilesAndThePst()
        {
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Directory.CreateDirectory(output);
            File.WriteAllText(Path.Combine(output, "mine.txt"), "kept");
            Run(Fixtures.MessageTree(), 13, output);
            Assert.Equal("kept", File.ReadAllText(Path.Combine(output, "mine.txt")));
            var opim = Directory.GetFiles(output, "*.opim", SearchOption.AllDirectories).Select(f => f.Substring(output.Length + 1)).OrderBy(f => f);
            Assert.Equal(new[] { "in/Inbox/message_1.opim", "in/Inbox/message_2.opim", "in/Sent/message_1.opim" }, opim);
            using (var pst = new ZipFile(Directory.GetFiles(output, "Emails_PST_*.pst").Single()))
                Assert.Equal(new[] { "Inbox/", "Inbox/000001.msg", "Inbox/000002.msg", "Sent/", "Sent/000001.msg" }, pst.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
        }

        // Entry 22 writes one mbox per folder into message.io, zips it to message.zip in the
        // output folder beside the package files, and removes message.io.
        [Fact]
        public void OpimPackageEntryZipsOneMboxPerFolder()
        {
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Run(Fixtures.MessageTree(), 22, output);
            Assert.False(Directory.Exists(Path.Combine(output, "message.io")));
            Assert.True(File.Exists(Path.Combine(output, "Archive.opim")));
            Assert.Equal("BNDL????", File.ReadAllText(Path.Combine(output, "message/PkgInfo")));
            using (var zip = new ZipFile(Path.Combine(output, "message.zip")))
            {
                Assert.Equal(new[] { "message.io/in/in.mbox", "message.io/in/Inbox/Inbox.mbox", "message.io/in/Sent/Sent.mbox" }, zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray());
                string inbox = new StreamReader(zip.GetInputStream(zip.GetEntry("message.io/in/Inbox/Inbox.mbox"))).ReadToEnd();
                Assert.Equal(2, Regex.Matches(inbox, "^From ", RegexOptions.Multiline).Count);
                Assert.Contains("\n>From now on we meet at noon", inbox);
            }
        }

        // Entry 22: when message.zip cannot be written (here a folder holds its name), message.io and
        // its mailboxes stay.
        [Fact]
        public void OpimPackageEntryKeepsMessageIoWhenTheZipIsNotWritten()
        {
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Directory.CreateDirectory(Path.Combine(output, "message.zip"));
            Run(Fixtures.MessageTree(), 22, output);
            Assert.True(File.Exists(Path.Combine(output, "message.io/in/Inbox/Inbox.mbox")));
        }
    }
}
