// Stand-in for Aspose.Words (HTML file to RTF / DOC / plain text). The text of the HTML is extracted
// for real (MimeKit's HTML tokenizer: tags dropped, entities decoded, blocks and table cells kept apart).
// RTF is written as plain RTF (one paragraph a line). DOC, which no served package writes, is written
// as the same RTF payload under the .doc name: word processors open an RTF file named .doc.
using System.IO;
using System.Text;
using MimeKit.Text;

namespace Aspose.Words
{
    public enum SaveFormat { Doc, Rtf, Text }

    public class License
    {
        // The replaced library's licence call accepts what it is given.
        public void SetLicense(Stream stream) { }
    }

    public class Document
    {
        private readonly string text;

        public Document(string fileName)
        {
            text = HtmlText.Extract(File.ReadAllText(fileName));
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            if (saveFormat == SaveFormat.Text)
                File.WriteAllText(fileName, text.Replace("\n", "\r\n"), Encoding.UTF8);
            else
                File.WriteAllText(fileName, ToRtf(text), Encoding.ASCII);
        }

        private static string ToRtf(string text)
        {
            var sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Arial;}}\uc1\f0\fs20" + "\r\n");
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\par\r\n");
                else if (c == '\t') sb.Append("\\tab ");
                else if (c < 32) continue;
                else if (c < 128) sb.Append(c);
                else sb.Append("\\u").Append((int)(short)c).Append('?');
            }
            sb.Append("\\par\r\n}");
            return sb.ToString();
        }
    }

    // Plain text of an HTML document, shared by the Aspose.Html stand-in.
    internal static class HtmlText
    {
        public static string Extract(string html)
        {
            var sb = new StringBuilder();
            var tokenizer = new HtmlTokenizer(new StringReader(html));
            int skip = 0, pre = 0;
            HtmlToken token;
            while (tokenizer.ReadNextToken(out token))
            {
                if (token.Kind == HtmlTokenKind.Tag)
                {
                    var tag = (HtmlTagToken)token;
                    switch (tag.Id)
                    {
                        case HtmlTagId.Head:
                        case HtmlTagId.Script:
                        case HtmlTagId.Style:
                        case HtmlTagId.Title:
                            if (!tag.IsEmptyElement) skip += tag.IsEndTag ? (skip > 0 ? -1 : 0) : 1;
                            break;
                        case HtmlTagId.Body:
                            skip = 0;
                            break;
                        case HtmlTagId.Br:
                            sb.Append('\n');
                            break;
                        case HtmlTagId.TD:
                        case HtmlTagId.TH:
                            if (!tag.IsEndTag && !AtLineStart(sb)) sb.Append('\t');
                            break;
                        case HtmlTagId.Pre:
                            pre += tag.IsEndTag ? (pre > 0 ? -1 : 0) : 1;
                            NewLine(sb);
                            break;
                        case HtmlTagId.P: case HtmlTagId.Div: case HtmlTagId.Table: case HtmlTagId.TR:
                        case HtmlTagId.UL: case HtmlTagId.OL: case HtmlTagId.LI: case HtmlTagId.DL:
                        case HtmlTagId.DT: case HtmlTagId.DD: case HtmlTagId.BlockQuote: case HtmlTagId.HR:
                        case HtmlTagId.H1: case HtmlTagId.H2: case HtmlTagId.H3: case HtmlTagId.H4:
                        case HtmlTagId.H5: case HtmlTagId.H6: case HtmlTagId.Address: case HtmlTagId.Center:
                        case HtmlTagId.Form: case HtmlTagId.Caption:
                            NewLine(sb);
                            break;
                    }
                }
                else if (token is HtmlDataToken data && skip == 0 && token.Kind != HtmlTokenKind.Comment)
                {
                    if (pre > 0)
                    {
                        sb.Append(data.Data.Replace("\r\n", "\n").Replace('\r', '\n'));
                        continue;
                    }
                    foreach (char c in data.Data)
                    {
                        if (c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f')
                        {
                            if (!AtLineStart(sb) && sb[sb.Length - 1] != ' ') sb.Append(' ');
                        }
                        else
                            sb.Append(c == '\u00A0' ? ' ' : c);
                    }
                }
            }

            // Trailing blanks of each line and empty lines at both ends are dropped.
            var lines = sb.ToString().Split('\n');
            var result = new StringBuilder();
            foreach (var line in lines)
                result.Append(line.TrimEnd(' ')).Append('\n');
            return result.ToString().Trim('\n');
        }

        private static bool AtLineStart(StringBuilder sb)
        {
            return sb.Length == 0 || sb[sb.Length - 1] == '\n' || sb[sb.Length - 1] == '\t';
        }

        private static void NewLine(StringBuilder sb)
        {
            while (sb.Length > 0 && sb[sb.Length - 1] == ' ') sb.Length--;
            if (sb.Length > 0 && sb[sb.Length - 1] != '\n') sb.Append('\n');
        }
    }
}
