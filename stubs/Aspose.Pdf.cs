// Stand-in for Aspose.Pdf (HTML to PDF): hands the HTML on to iTextSharp's HTML worker.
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
        // basePath: the HTML file (or its folder); the HTML worker resolves no links against it.
        public HtmlLoadOptions(string basePath)
        {
        }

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
            // iTextSharp writes the page with no background, so what a caller later draws under
            // the content (the demo watermark) stays visible; wkhtmltopdf paints a white page.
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
    }
}
