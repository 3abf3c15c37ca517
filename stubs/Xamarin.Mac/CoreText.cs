// Stand-in for the CoreText and CoreGraphics parts of Xamarin.Mac (the macOS text layout API) that the
// common UI part (076, CommonTextUtils.GetTextExtents) uses to measure where each character of a line
// ends. It does the real work with GDI+ here: a CTLine lays its text out in the CTFont's System.Drawing
// font (typographic measuring, trailing spaces counted, tabs advancing to the next multiple of the
// paragraph style's DefaultTabInterval) and gives one run with a glyph per character. Foundation's
// NSAttributedString.Create reads a document's text for the attachment indexer (see there).
using System;
using System.Collections.Generic;
using System.Drawing;
using CoreGraphics;
using CoreText;
using Foundation;

namespace CoreGraphics
{
    public struct CGPoint
    {
        public CGPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct CGSize
    {
        public CGSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}

namespace CoreText
{
    public class CTFont : NSObject
    {
        public CTFont(Font font)
        {
            Font = font;
        }

        internal Font Font { get; }
    }

    public class CTTextTab : NSObject
    {
    }

    public class CTParagraphStyleSettings
    {
        public float DefaultTabInterval { get; set; }

        public CTTextTab[] TabStops { get; set; }
    }

    public class CTParagraphStyle : NSObject
    {
        public CTParagraphStyle(CTParagraphStyleSettings settings)
        {
            DefaultTabInterval = settings?.DefaultTabInterval ?? 0;
        }

        internal float DefaultTabInterval { get; }
    }

    public class CTStringAttributes
    {
        private static readonly NSString FontKey = new NSString("NSFont");
        private static readonly NSString ParagraphStyleKey = new NSString("NSParagraphStyle");

        public CTFont Font { get; set; }

        public CTParagraphStyle ParagraphStyle { get; set; }

        public NSDictionary Dictionary
        {
            get
            {
                var values = new Dictionary<NSObject, NSObject>();
                if (Font != null)
                    values[FontKey] = Font;
                if (ParagraphStyle != null)
                    values[ParagraphStyleKey] = ParagraphStyle;
                return new NSDictionary(values);
            }
        }

        internal static CTFont GetFont(NSDictionary attributes) => attributes?[FontKey] as CTFont;

        internal static CTParagraphStyle GetParagraphStyle(NSDictionary attributes) => attributes?[ParagraphStyleKey] as CTParagraphStyle;
    }

    public class CTRun : NSObject, IDisposable
    {
        private readonly nint[] stringIndices;
        private readonly CGPoint[] positions;
        private readonly CGSize[] advances;

        internal CTRun(nint[] stringIndices, CGPoint[] positions, CGSize[] advances)
        {
            this.stringIndices = stringIndices;
            this.positions = positions;
            this.advances = advances;
        }

        public nint[] GetStringIndices() => stringIndices;

        public CGPoint[] GetPositions() => positions;

        public CGSize[] GetAdvances() => advances;

        public void Dispose()
        {
        }
    }

    public class CTLine : NSObject, IDisposable
    {
        private readonly NSAttributedString text;

        public CTLine(NSAttributedString text)
        {
            this.text = text;
        }

        public CTRun[] GetGlyphRuns()
        {
            string value = text.Value ?? string.Empty;
            if (value.Length == 0)
                return new CTRun[0];

            Font font = CTStringAttributes.GetFont(text.Attributes)?.Font ?? SystemFonts.DefaultFont;
            float tabInterval = CTStringAttributes.GetParagraphStyle(text.Attributes)?.DefaultTabInterval ?? 0;

            var indices = new nint[value.Length];
            var positions = new CGPoint[value.Length];
            var advances = new CGSize[value.Length];

            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;

                // Each character's x is where the text before it ends; tabs jump to the next stop.
                float x = 0;
                int segmentStart = 0;
                float segmentX = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    float end;
                    if (value[i] == '\t' && tabInterval > 0)
                    {
                        end = ((int)(x / tabInterval) + 1) * tabInterval;
                        segmentStart = i + 1;
                        segmentX = end;
                    }
                    else
                    {
                        end = segmentX + graphics.MeasureString(value.Substring(segmentStart, i - segmentStart + 1), font, int.MaxValue, format).Width;
                    }

                    indices[i] = i;
                    positions[i] = new CGPoint(x, 0);
                    advances[i] = new CGSize(Math.Max(0, end - x), font.Height);
                    x = Math.Max(x, end);
                }
            }

            return new[] { new CTRun(indices, positions, advances) };
        }

        public void Dispose()
        {
        }
    }
}

namespace Foundation
{
    public class NSAttributedString : NSObject, IDisposable
    {
        /// <summary>
        /// Reads a document's text as macOS does for the indexer, the format told by its content: RTF
        /// (through HTML, with RtfPipe), HTML, Word (.docx, DocumentFormat.OpenXml), OpenDocument text
        /// (its content.xml) or plain text in a Unicode or the UTF-8 encoding. Other binary data gives none.
        /// </summary>
        public static NSAttributedString? Create(NSData data, NSAttributedStringDocumentAttributes options, out NSDictionary? resultDocumentAttributes, out NSError? error)
        {
            resultDocumentAttributes = null;
            error = null;
            byte[] bytes = data.ToArray();
            string? text;
            if (bytes.Length > 4 && bytes[0] == 'P' && bytes[1] == 'K' && bytes[2] == 3 && bytes[3] == 4)
            {
                text = ReadZippedDocument(bytes);
            }
            else if (Array.IndexOf(bytes, (byte)0) >= 0 && !(bytes.Length > 1 && (bytes[0] == 0xFF && bytes[1] == 0xFE || bytes[0] == 0xFE && bytes[1] == 0xFF)))
            {
                text = null;
            }
            else
            {
                using var reader = new System.IO.StreamReader(new System.IO.MemoryStream(bytes), System.Text.Encoding.UTF8, true);
                text = reader.ReadToEnd();
                string start = text.TrimStart();
                if (start.StartsWith("{\\rtf", StringComparison.Ordinal))
                {
                    text = RenriVel.HtmlConversion.HtmlConversion.MakePlainText(RtfPipe.Rtf.ToHtml(text));
                }
                else if (start.StartsWith("<", StringComparison.Ordinal) && start.IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    text = RenriVel.HtmlConversion.HtmlConversion.MakePlainText(text);
                }
            }

            return text == null ? null : new NSAttributedString(text, null!);
        }

        /// <summary>A Word document's body text, or an OpenDocument text's paragraphs; null for other archives.</summary>
        private static string? ReadZippedDocument(byte[] bytes)
        {
            using var archive = new System.IO.Compression.ZipArchive(new System.IO.MemoryStream(bytes), System.IO.Compression.ZipArchiveMode.Read);
            if (archive.GetEntry("word/document.xml") != null)
            {
                using var document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(new System.IO.MemoryStream(bytes), false);
                return string.Join("\n", document.MainDocumentPart?.Document?.Body?.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText)
                    ?? Enumerable.Empty<string>());
            }

            var content = archive.GetEntry("content.xml");
            if (content == null)
            {
                return null;
            }

            using var stream = content.Open();
            var xml = System.Xml.Linq.XDocument.Load(stream);
            System.Xml.Linq.XNamespace textNamespace = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
            return string.Join("\n", xml.Descendants(textNamespace + "p").Concat(xml.Descendants(textNamespace + "h")).Select(p => p.Value));
        }

        public void Dispose()
        {
        }

        public NSAttributedString(string str, NSDictionary attributes)
        {
            Value = str;
            Attributes = attributes;
        }

        public string Value { get; }

        internal NSDictionary Attributes { get; }
    }
}

namespace System.Drawing.Mac
{
    public static class FontExtensions
    {
        /// <summary>The CoreText font for a System.Drawing font (here it carries the font itself).</summary>
        public static CTFont ToCTFont(this Font font) => new CTFont(font);
    }
}
