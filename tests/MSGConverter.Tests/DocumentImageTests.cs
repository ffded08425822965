using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;
using Xunit;

namespace MSGConverter.Tests
{
    // The PDF, DOC and image entries: one file per message where the code names it.
    public class DocumentImageTests
    {
        static string Run(int entry, Action<Wizard> options = null)
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    options?.Invoke(wizard);
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Start(entry, Wizard.WinPath(output));
                }
            });
            return Path.Combine(output, "in");
        }

        // The PDF entry; the attachment is embedded by the stamper, the demo watermark is
        // drawn under the page, and no temp file stays beside the PDFs.
        [Fact]
        public void PdfEntryEmbedsTheAttachmentAndStampsTheWatermark()
        {
            string output = Run(5, w => w.Control<System.Windows.Forms.CheckBox>("checkBox_NoFrom").Checked = true);
            Assert.Equal(new[] { "first.pdf", "second.pdf" }, Directory.GetFiles(Path.Combine(output, "Inbox")).Select(Path.GetFileName).OrderBy(f => f).ToArray());
            var reader = new PdfReader(Path.Combine(output, "Inbox", "first.pdf"));
            try
            {
                var names = reader.Catalog.GetAsDict(PdfName.Names).GetAsDict(PdfName.Embeddedfiles).GetAsArray(PdfName.Names);
                var spec = names.GetAsDict(1);
                Assert.StartsWith("figures-", Path.GetFileName(spec.GetAsString(PdfName.F).ToUnicodeString().Replace('\\', '/')));
                var file = (PrStream)spec.GetAsDict(PdfName.EF).GetAsStream(PdfName.F);
                Assert.Equal("1,2,3", Encoding.ASCII.GetString(PdfReader.GetStreamBytes(file)));
                Assert.Contains("(DEMO VERSION)", Encoding.ASCII.GetString(reader.GetPageContent(1)));
            }
            finally
            {
                reader.Close();
            }
            // As it is seen: the rendered page shows the blue watermark, and the header and body text.
            string pdf = Path.Combine(output, "Inbox", "first.pdf"), page = Path.Combine(Fixtures.NewFolder(), "page");
            Tool("pdftoppm", "-png -r 40 -singlefile \"" + pdf + "\" \"" + page + "\"");
            using (var bitmap = new Bitmap(page + ".png"))
                Assert.True(Enumerable.Range(0, bitmap.Width * bitmap.Height).Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width)).Count(c => c.B - c.R > 60) > 20);
            string text = Tool("pdftotext", "\"" + pdf + "\" -");
            Assert.Contains("Quarterly report", text);
            Assert.Contains("see the attached figures", text);
        }

        // The PDF, TIFF, RTF and message-list entries (5, 10, 12, 24): the output folder is opened
        // in the file browser, here a stand-in explorer.exe on PATH that notes what it was given.
        [Fact]
        public void DocumentEntriesOpenTheOutputFolderInTheFileBrowser()
        {
            string bin = Fixtures.NewFolder(), calls = Path.Combine(bin, "calls"), path = Environment.GetEnvironmentVariable("PATH");
            File.WriteAllText(Path.Combine(bin, "explorer.exe"), "#!/bin/sh\nprintf '%s\\n' \"$*\" >> '" + calls + "'\n");
            Tool("chmod", "+x \"" + Path.Combine(bin, "explorer.exe") + "\"");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                foreach (int entry in new[] { 5, 10, 12, 24 })
                {
                    string output = Path.GetDirectoryName(Run(entry));
                    for (int i = 0; i < 100 && !(File.Exists(calls) && File.ReadAllText(calls).Contains(Wizard.WinPath(output))); i++)
                        System.Threading.Thread.Sleep(50);
                    Assert.Contains(File.Exists(calls) ? File.ReadAllLines(calls) : new string[0], line => line.StartsWith(Wizard.WinPath(output)));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        static string Tool(string program, string arguments)
        {
            var start = new System.Diagnostics.ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        // The DOC entry writes the header table and body as text a word processor opens,
        // and saves the attachment into Attachments beside it.
        [Fact]
        public void DocEntryWritesHeaderBodyAndAttachment()
        {
            string output = Path.Combine(Run(8), "Inbox");
            string doc = File.ReadAllText(Path.Combine(output, "first.doc"));
            Assert.StartsWith(@"{\rtf1", doc);
            Assert.Contains(@"Subject:\tab Quarterly report\par", doc);
            Assert.Contains("see the attached figures", doc);
            Assert.Equal("1,2,3", File.ReadAllText(Directory.GetFiles(Path.Combine(output, "Attachments")).Single()));
        }

        // The TIF entry writes one decodable TIFF per message.
        [Fact]
        public void TifEntryWritesTiffImages()
        {
            string output = Run(18);
            var files = Directory.GetFiles(output, "*.tif", SearchOption.AllDirectories);
            Assert.Equal(3, files.Length);
            using (var image = Image.FromFile(Path.Combine(output, "Inbox", "second.tif")))
            {
                Assert.Equal(ImageFormat.Tiff, image.RawFormat);
                Assert.Equal(816, image.Width);
            }
        }

        // The image entry: a folder whose output folder cannot be made (a file holds its name) is written
        // into the run's log, the summary counts it and names the log, and the other
        // folders are still converted.
        [Fact]
        public void ImageEntryLogsAFolderThatCannotBeWritten()
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            string logs = Fixtures.NewFolder() + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(output, "in"));
            File.WriteAllText(Path.Combine(output, "in", "Inbox"), "");
            var messages = new List<string>();
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    Ui.Set(wizard.Window, "reportFolder", logs);
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Start(18, Wizard.WinPath(output));
                    messages.AddRange(wizard.Messages);
                }
            });
            Assert.StartsWith("Conversion completed with errors.", messages[0]);
            Assert.EndsWith(Environment.NewLine + "1 folder(s) or file(s) could not be converted. See the log: " + logs + "ASPOSE_LOG.txt", messages[0]);
            Assert.Contains(File.ReadAllLines(logs + "ASPOSE_LOG.txt"), l => l.StartsWith(Wizard.WinPath(Path.Combine(source, "Inbox"))));
            Assert.Single(Directory.GetFiles(Path.Combine(output, "in", "Sent"), "*.tif"));
        }
    }
}
