// Stand-in for Aspose.Pdf (HTML to PDF): hands the HTML on to Debian's wkhtmltopdf (through the NReco
// stand-in's runner), or, when wkhtmltopdf is not installed, to iTextSharp's HTML worker.
using System;
using System.IO;
using System.Text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;

namespace Aspose.Pdf
{
    public class License
    {
        // The replaced library's licence call accepts what it is given.
        public void SetLicense(Stream stream) { }
    }

    public class PageInfo
    {
        public bool IsLandscape { get; set; }
    }

    public class HtmlLoadOptions
    {
        // basePath: the HTML file (or its folder) that relative links are resolved against.
        public HtmlLoadOptions(string basePath)
        {
            BasePath = basePath;
        }

        internal string BasePath { get; }

        public PageInfo PageInfo { get; } = new PageInfo();
    }

    public class Document
    {
        private readonly byte[] html;
        private readonly HtmlLoadOptions options;

        public Document(Stream stream, HtmlLoadOptions options)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            html = buffer.ToArray();
            this.options = options;
        }

        public void Save(string outputFileName)
        {
            if (OnPath("wkhtmltopdf"))
            {
                // The HTML is written next to its base path so that its relative links still resolve.
                string folder = options.BasePath;
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    folder = Path.GetDirectoryName(folder);
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                    folder = Path.GetTempPath();
                string input = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".html");
                File.WriteAllBytes(input, html);
                try
                {
                    NReco.PdfGenerator.HtmlToPdfConverter.RunWkHtmlToPdf(input, null, outputFileName, options.PageInfo.IsLandscape);
                }
                finally
                {
                    File.Delete(input);
                }
                return;
            }

            var pageSize = options.PageInfo.IsLandscape ? iTextSharp.text.PageSize.A4.Rotate() : iTextSharp.text.PageSize.A4;
            var document = new iTextSharp.text.Document(pageSize);
            using (var output = new FileStream(outputFileName, FileMode.Create))
            {
                PdfWriter.GetInstance(document, output);
                document.Open();
                var elements = HtmlWorker.ParseToList(new StringReader(Encoding.UTF8.GetString(html)), new StyleSheet());
                foreach (var element in elements)
                    document.Add(element);
                if (elements.Count == 0)
                    document.Add(new iTextSharp.text.Paragraph(" "));
                document.Close();
            }
        }

        private static bool OnPath(string program)
        {
            foreach (var dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
                if (dir.Length > 0 && File.Exists(Path.Combine(dir, program)))
                    return true;
            return false;
        }
    }
}
