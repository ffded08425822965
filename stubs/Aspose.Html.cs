// Stand-in for Aspose.Html (HTML document to JPEG/GIF/TIFF/BMP/PNG image). No renderer is rebuilt: the
// document's text (tags dropped, entities decoded, by the Aspose.Words stand-in's extractor) is drawn
// into one page-wide bitmap with System.Drawing and saved in the asked format.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

namespace Aspose.Html
{
    public class License
    {
        // The replaced library's licence call accepts what it is given.
        public void SetLicense(Stream stream) { }
    }

    public class HTMLDocument : IDisposable
    {
        public HTMLDocument(string address)
        {
            Text = Aspose.Words.HtmlText.Extract(File.ReadAllText(address));
        }

        internal string Text { get; }

        public void Dispose() { }
    }
}

namespace Aspose.Html.Rendering.Image
{
    public enum ImageFormat { Jpeg, Gif, Tiff, Bmp, Png }
}

namespace Aspose.Html.Saving
{
    using Aspose.Html.Rendering.Image;

    public class ImageSaveOptions
    {
        public ImageSaveOptions(ImageFormat format)
        {
            Format = format;
        }

        internal ImageFormat Format { get; }

        public Color BackgroundColor { get; set; } = Color.Transparent;
    }
}

namespace Aspose.Html.Converters
{
    using Aspose.Html.Saving;

    public static class Converter
    {
        // A page 8.5 inches wide at 96 dpi; the height grows with the text (at least 11 inches).
        private const int PageWidth = 816, PageHeight = 1056, Margin = 48, MaxHeight = 30000;

        public static void ConvertHTML(HTMLDocument document, ImageSaveOptions options, string outputPath)
        {
            ImageFormat format;
            switch (options.Format)
            {
                case Rendering.Image.ImageFormat.Jpeg: format = ImageFormat.Jpeg; break;
                case Rendering.Image.ImageFormat.Gif: format = ImageFormat.Gif; break;
                case Rendering.Image.ImageFormat.Tiff: format = ImageFormat.Tiff; break;
                case Rendering.Image.ImageFormat.Bmp: format = ImageFormat.Bmp; break;
                default: format = ImageFormat.Png; break;
            }
            // Formats without transparency get a white page where no background is set.
            var background = options.BackgroundColor;
            if (background.A == 0 && format.Guid != ImageFormat.Png.Guid)
                background = Color.White;

            using (var font = new Font(FontFamily.GenericSansSerif, 10f))
            using (var layout = new StringFormat())
            {
                layout.SetTabStops(0f, new[] { 96f });
                var area = new SizeF(PageWidth - 2 * Margin, MaxHeight - 2 * Margin);
                int height;
                using (var probe = new Bitmap(1, 1))
                using (var g = Graphics.FromImage(probe))
                    height = (int)Math.Ceiling(g.MeasureString(document.Text, font, area, layout).Height) + 2 * Margin;
                height = Math.Min(Math.Max(height, PageHeight), MaxHeight);

                // An opaque page needs no alpha channel (libgdiplus writes a 32-bit TIFF without the
                // tag that marks the fourth sample as alpha).
                var pixelFormat = background.A == 255 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb;
                using (var bitmap = new Bitmap(PageWidth, height, pixelFormat))
                {
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(background);
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        g.DrawString(document.Text, font, Brushes.Black,
                            new RectangleF(Margin, Margin, PageWidth - 2 * Margin, height - 2 * Margin), layout);
                    }
                    using (var file = File.Create(outputPath))
                        bitmap.Save(file, format);
                }
            }
        }
    }
}
