// Stand-in for Aspose.Email.Printing (MailPrinter): not a rebuilt renderer. It draws the message's header fields and
// body text onto letter-size pages with System.Drawing and writes them as a multi-page bilevel TIFF (PackBits).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Aspose.Email.Printing
{
    [Flags]
    public enum MessageFormattingFlags
    {
        None = 0
    }

    public enum PrintFormat
    {
        Tiff
    }

    public partial class MailPrinter
    {
        private const int PageWidth = 816, PageHeight = 1056, Margin = 48;

        public MessageFormattingFlags FormattingFlags { get; set; }

        /// <summary>
        /// The format argument is never read, so every call writes a multi-page TIFF; Aspose.Email
        /// renders in the format asked for.
        /// </summary>
        public void Print(MailMessage message, string path, PrintFormat format)
        {
            List<byte[]> pages = new List<byte[]>();
            using (Font bold = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold))
            using (Font regular = new Font(FontFamily.GenericSansSerif, 10f))
            using (Bitmap page = new Bitmap(PageWidth, PageHeight, PixelFormat.Format32bppArgb))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                List<string> source = MessageText.PrintLines(message);
                int headerCount = source.IndexOf(string.Empty);
                float y = PageHeight;
                for (int i = 0; i < source.Count; i++)
                {
                    Font font = i < headerCount ? bold : regular;
                    foreach (string line in Wrap(source[i], font))
                    {
                        float height = font.GetHeight();
                        if (y + height > PageHeight - Margin)
                        {
                            if (y != PageHeight) pages.Add(PackPage(page));
                            g.Clear(Color.White);
                            y = Margin;
                        }
                        g.DrawString(line, font, Brushes.Black, Margin, y);
                        y += height;
                    }
                    if (i == headerCount - 1)
                        g.DrawLine(Pens.Black, Margin, y + 4, PageWidth - Margin, y + 4);
                }
                pages.Add(PackPage(page));
            }
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                WriteTiff(fs, pages);
        }

        /// <summary>The page as 1-bit rows (1 = black), each row PackBits-compressed (TIFF compression 32773).</summary>
        private static byte[] PackPage(Bitmap page)
        {
            int rowBytes = (PageWidth + 7) / 8;
            byte[] row = new byte[rowBytes];
            int[] pixels = new int[PageWidth * PageHeight];
            BitmapData data = page.LockBits(new Rectangle(0, 0, PageWidth, PageHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int yy = 0; yy < PageHeight; yy++)
                    Marshal.Copy(data.Scan0 + yy * data.Stride, pixels, yy * PageWidth, PageWidth);
            }
            finally
            {
                page.UnlockBits(data);
            }
            MemoryStream packed = new MemoryStream();
            for (int yy = 0; yy < PageHeight; yy++)
            {
                Array.Clear(row, 0, rowBytes);
                for (int x = 0; x < PageWidth; x++)
                {
                    int p = pixels[yy * PageWidth + x];
                    int luminance = (((p >> 16) & 0xFF) * 299 + ((p >> 8) & 0xFF) * 587 + (p & 0xFF) * 114) / 1000;
                    if (luminance < 128) row[x >> 3] |= (byte)(0x80 >> (x & 7));
                }
                PackBits(row, packed);
            }
            return packed.ToArray();
        }

        private static void PackBits(byte[] row, MemoryStream output)
        {
            int i = 0;
            while (i < row.Length)
            {
                int run = 1;
                while (i + run < row.Length && run < 128 && row[i + run] == row[i]) run++;
                if (run > 1)
                {
                    output.WriteByte((byte)(257 - run));
                    output.WriteByte(row[i]);
                    i += run;
                    continue;
                }
                int start = i;
                while (i < row.Length && i - start < 128 && (i + 1 >= row.Length || row[i + 1] != row[i])) i++;
                if (i == start) i++;
                output.WriteByte((byte)(i - start - 1));
                output.Write(row, start, i - start);
            }
        }

        /// <summary>A little-endian baseline TIFF, one bilevel page (one strip) per IFD.</summary>
        private static void WriteTiff(Stream stream, List<byte[]> pages)
        {
            BinaryWriter w = new BinaryWriter(stream);
            w.Write((byte)'I'); w.Write((byte)'I'); w.Write((ushort)42);
            long nextIfdPointer = stream.Position;
            w.Write(0u);
            for (int n = 0; n < pages.Count; n++)
            {
                uint stripOffset = (uint)stream.Position;
                w.Write(pages[n]);
                if ((stream.Position & 1) != 0) w.Write((byte)0);
                uint resolution = (uint)stream.Position;
                w.Write(96u); w.Write(1u);
                uint ifd = (uint)stream.Position;
                long here = stream.Position;
                stream.Position = nextIfdPointer;
                w.Write(ifd);
                stream.Position = here;
                var tags = new List<uint[]>
                {
                    new uint[] { 254, 4, 1, 2 },
                    new uint[] { 256, 4, 1, PageWidth },
                    new uint[] { 257, 4, 1, PageHeight },
                    new uint[] { 258, 3, 1, 1 },
                    new uint[] { 259, 3, 1, 32773 },
                    new uint[] { 262, 3, 1, 0 },
                    new uint[] { 273, 4, 1, stripOffset },
                    new uint[] { 277, 3, 1, 1 },
                    new uint[] { 278, 4, 1, PageHeight },
                    new uint[] { 279, 4, 1, (uint)pages[n].Length },
                    new uint[] { 282, 5, 1, resolution },
                    new uint[] { 283, 5, 1, resolution },
                    new uint[] { 296, 3, 1, 2 },
                    new uint[] { 297, 3, 2, (uint)n | ((uint)pages.Count << 16) },
                };
                w.Write((ushort)tags.Count);
                foreach (uint[] t in tags)
                {
                    w.Write((ushort)t[0]); w.Write((ushort)t[1]); w.Write(t[2]);
                    if (t[1] == 3 && t[2] == 1) { w.Write((ushort)t[3]); w.Write((ushort)0); }
                    else w.Write(t[3]);
                }
                nextIfdPointer = stream.Position;
                w.Write(0u);
            }
            w.Flush();
        }

        /// <summary>Splits one text line into pieces that fit the page width, at spaces where possible.</summary>
        private static IEnumerable<string> Wrap(string text, Font font)
        {
            float width = PageWidth - 2 * Margin;
            if (text.Length == 0) { yield return text; yield break; }
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(probe))
            {
                string rest = text.Replace("\t", "    ");
                while (rest.Length > 0)
                {
                    if (g.MeasureString(rest, font).Width <= width) { yield return rest; yield break; }
                    int fit = 1, over = rest.Length;
                    while (over - fit > 1)
                    {
                        int mid = (fit + over) / 2;
                        if (g.MeasureString(rest.Substring(0, mid), font).Width <= width) fit = mid; else over = mid;
                    }
                    int space = rest.LastIndexOf(' ', fit - 1, fit);
                    int cut = space > 0 ? space + 1 : fit;
                    yield return rest.Substring(0, cut).TrimEnd();
                    rest = rest.Substring(cut);
                }
            }
        }
    }
}
