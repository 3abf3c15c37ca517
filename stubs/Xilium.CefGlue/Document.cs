// Part of the stand-in for Xilium.CefGlue (Chromium cannot run here; no rendering engine is
// written). A frame's document is held as a DOM (AngleSharp) with a JavaScript engine over it
// (Jint through AngleSharp.Js), so the scripts the code runs in a page act on the document it
// loaded. The document's text, laid out as plain lines, is what the control paints and what a
// printout holds. Nothing is laid out or styled: there is no layout, selection or scrolling model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Js;
using AngleSharp.Scripting;
using Jint;

namespace Xilium.CefGlue
{
    /// <summary>
    /// Parses a page into an AngleSharp DOM whose scripts Jint runs, flattens that DOM to plain
    /// lines for painting and printing, and edits it at a single text-node caret through Type and
    /// the insertHTML and insertText commands; PlainPdf writes such lines as A4 Helvetica pages.
    /// The command provider is handed its HeldDocument only after Load has finished parsing, so an
    /// execCommand made by a script while the page is still loading returns false and changes
    /// nothing.
    /// </summary>
    internal sealed class HeldDocument
    {
        private static readonly HashSet<string> hiddenElements = new(StringComparer.OrdinalIgnoreCase)
        {
            "head", "script", "style", "title", "template", "noscript", "meta", "link",
        };

        private static readonly HashSet<string> blockElements = new(StringComparer.OrdinalIgnoreCase)
        {
            "address", "article", "aside", "blockquote", "body", "dd", "div", "dl", "dt", "fieldset", "figure", "footer",
            "form", "h1", "h2", "h3", "h4", "h5", "h6", "header", "hr", "html", "li", "main", "nav", "ol", "p", "pre",
            "section", "table", "tbody", "thead", "tfoot", "tr", "ul", "iframe", "center",
        };

        private readonly IBrowsingContext context;

        private HeldDocument(IBrowsingContext context, IDocument document)
        {
            this.context = context;
            Document = document;
            Engine = context.GetService<JsScriptingService>().GetOrCreateJint(document);
        }

        public IDocument Document { get; }

        public Engine Engine { get; }

        /// <summary>
        /// The child frames of the page by the element (iframe) that holds them.
        /// </summary>
        public Dictionary<IElement, CefFrame> ChildFrames { get; } = new();

        /// <summary>
        /// Where typed text goes while the document can be edited: a text node of the body.
        /// </summary>
        public IText Caret { get; set; }

        /// <summary>
        /// Parses <paramref name="content"/> (HTML) as the document at <paramref name="url"/>; the
        /// page's own scripts run as it is parsed, and console output goes to <paramref name="console"/>.
        /// </summary>
        public static HeldDocument Load(Stream content, string url, Action<string> console)
        {
            var commands = new EditingCommands();
            var config = Configuration.Default.WithJs().WithConsoleLogger(c => new ConsoleLogger(console)).With<AngleSharp.Browser.ICommandProvider>(_ => commands);
            var context = BrowsingContext.New(config);
            IDocument document = System.Threading.Tasks.Task.Run(() => context.OpenAsync(response =>
            {
                response.Content(content, true);
                if (Uri.TryCreate(url, UriKind.Absolute, out _))
                {
                    response.Address(url);
                }
            })).GetAwaiter().GetResult();
            return commands.Held = new HeldDocument(context, document);
        }

        /// <summary>
        /// Only document.designMode set to "on", or contenteditable="true" on the body itself,
        /// makes the page editable here. In Chromium, contenteditable on any element makes that
        /// element editable, and an empty attribute value counts as true.
        /// </summary>
        public bool DesignMode => string.Equals(Document.DesignMode, "on", StringComparison.OrdinalIgnoreCase)
            || string.Equals(Document.Body?.GetAttribute("contenteditable"), "true", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The document's text as shown: blocks on lines of their own, the text of child frames in
        /// place of their element.
        /// </summary>
        public string GetText()
        {
            var sb = new StringBuilder();
            AppendText(Document.DocumentElement, sb, false);
            return string.Join("\n", sb.ToString().Split('\n').Select(line => line.TrimEnd())).Trim('\n');
        }

        private void AppendText(INode node, StringBuilder sb, bool preformatted)
        {
            if (node == null)
            {
                return;
            }

            if (node is IText text)
            {
                string value = text.Data;
                if (!preformatted)
                {
                    value = System.Text.RegularExpressions.Regex.Replace(value, @"\s+", " ");
                    if (value == " " && (sb.Length == 0 || sb[sb.Length - 1] == '\n' || sb[sb.Length - 1] == ' '))
                    {
                        return;
                    }
                }

                sb.Append(value);
                return;
            }

            if (node is not IElement element)
            {
                foreach (INode child in node.ChildNodes)
                {
                    AppendText(child, sb, preformatted);
                }

                return;
            }

            string name = element.LocalName;
            string style = element.GetAttribute("style") ?? string.Empty;
            if (hiddenElements.Contains(name) || element.HasAttribute("hidden")
                || System.Text.RegularExpressions.Regex.IsMatch(style, @"display\s*:\s*none", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                return;
            }

            bool block = blockElements.Contains(name);
            if (block)
            {
                NewLine(sb);
            }

            switch (name)
            {
                case "br":
                    sb.Append('\n');
                    break;
                case "hr":
                    sb.Append(new string('-', 40));
                    break;
                case "td":
                case "th":
                    if (sb.Length > 0 && sb[sb.Length - 1] != '\n')
                    {
                        sb.Append('\t');
                    }

                    break;
                case "li":
                    sb.Append("\u2022 ");
                    break;
                case "img":
                    sb.Append(element.GetAttribute("alt") ?? string.Empty);
                    break;
                case "input":
                case "textarea":
                    sb.Append(element.GetAttribute("value") ?? element.TextContent);
                    break;
            }

            if (name == "iframe" || name == "frame")
            {
                if (ChildFrames.TryGetValue(element, out CefFrame frame) && frame.Document != null)
                {
                    sb.Append(frame.Document.GetText());
                }
            }
            else if (name != "textarea")
            {
                foreach (INode child in element.ChildNodes)
                {
                    AppendText(child, sb, preformatted || name == "pre");
                }
            }

            if (block)
            {
                NewLine(sb);
            }
        }

        private static void NewLine(StringBuilder sb)
        {
            if (sb.Length > 0 && sb[sb.Length - 1] != '\n')
            {
                sb.Append('\n');
            }
        }

        /// <summary>
        /// Types <paramref name="c"/> at the caret (the start of the body until something is typed):
        /// a character goes into the caret's text, a line break adds a br, a backspace takes back
        /// the last typed character.
        /// </summary>
        public void Type(char c)
        {
            IElement body = Document.Body;
            if (body == null)
            {
                return;
            }

            if (Caret == null || Caret.Parent == null)
            {
                Caret = Document.CreateTextNode(string.Empty);
                body.InsertBefore(Caret, body.FirstChild);
            }

            // Backspace takes back only text in the caret's own node, or a br just before it,
            // joining the text node in front of that br with the caret. In Chromium it deletes
            // whatever character or element comes before the selection.
            if (c == '\b')
            {
                if (Caret.Data.Length > 0)
                {
                    Caret.Data = Caret.Data.Substring(0, Caret.Data.Length - 1);
                }
                else if (Caret.PreviousSibling is IElement previous && previous.LocalName == "br")
                {
                    IText before = previous.PreviousSibling as IText;
                    previous.Parent.RemoveChild(previous);
                    if (before != null)
                    {
                        before.Data += Caret.Data;
                        Caret.Parent.RemoveChild(Caret);
                        Caret = before;
                    }
                }

                return;
            }

            if (c == '\r' || c == '\n')
            {
                INode parent = Caret.Parent;
                IElement br = Document.CreateElement("br");
                IText next = Document.CreateTextNode(string.Empty);
                parent.InsertBefore(br, Caret.NextSibling);
                parent.InsertBefore(next, br.NextSibling);
                Caret = next;
                return;
            }

            Caret.Data += c;
        }

        /// <summary>
        /// Puts <paramref name="html"/> in at the caret (as <see cref="Type"/> puts a character), the
        /// caret then standing after it.
        /// </summary>
        public void Insert(string html)
        {
            if (Document.Body == null)
            {
                return;
            }

            if (Caret == null || Caret.Parent == null)
            {
                Caret = Document.CreateTextNode(string.Empty);
                Document.Body.InsertBefore(Caret, Document.Body.FirstChild);
            }

            IElement fragment = Document.CreateElement("div");
            fragment.InnerHtml = html;
            INode after = Caret.NextSibling;
            foreach (INode node in fragment.ChildNodes.ToList())
            {
                Caret.Parent.InsertBefore(node, after);
            }

            IText next = Document.CreateTextNode(string.Empty);
            Caret.Parent.InsertBefore(next, after);
            Caret = next;
        }

        /// <summary>
        /// The editing commands of document.execCommand the code runs in a page: insertHTML and
        /// insertText, at the caret while the document can be edited.
        /// </summary>
        private sealed class EditingCommands : AngleSharp.Browser.ICommandProvider, AngleSharp.Browser.ICommand
        {
            private string commandId;

            public HeldDocument Held { get; set; }

            public string CommandId => commandId;

            public AngleSharp.Browser.ICommand GetCommand(string commandId)
            {
                // Only insertHTML and insertText are given here; any other command id yields null.
                // Chromium's document.execCommand also carries out formatting and deletion
                // commands such as bold or delete, and acts at the current selection rather than
                // at a single caret.
                if (!string.Equals(commandId, "insertHTML", StringComparison.OrdinalIgnoreCase) && !string.Equals(commandId, "insertText", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                this.commandId = commandId;
                return this;
            }

            public bool Execute(IDocument document, bool showUserInterface, string value)
            {
                if (Held == null || !Held.DesignMode)
                {
                    return false;
                }

                Held.Insert(string.Equals(commandId, "insertText", StringComparison.OrdinalIgnoreCase) ? System.Net.WebUtility.HtmlEncode(value ?? string.Empty).Replace("\n", "<br>") : value ?? string.Empty);
                return true;
            }

            public bool IsEnabled(IDocument document) => Held != null && Held.DesignMode;

            /// <summary>
            /// queryCommandIndeterm and queryCommandState always answer false, and
            /// queryCommandValue always answers an empty string, whatever the document holds.
            /// </summary>
            public bool IsIndeterminate(IDocument document) => false;

            public bool IsExecuted(IDocument document) => false;

            public bool IsSupported(IDocument document) => true;

            public string GetValue(IDocument document) => string.Empty;
        }

        private sealed class ConsoleLogger : IConsoleLogger
        {
            private readonly Action<string> write;

            public ConsoleLogger(Action<string> write)
            {
                this.write = write;
            }

            public void Log(object[] values)
            {
                write?.Invoke(string.Join(" ", values.Select(v => v?.ToString())));
            }
        }
    }

    /// <summary>
    /// Writes text as a PDF: A4 pages of Helvetica lines (WinAnsi), the plainest valid file.
    /// </summary>
    internal static class PlainPdf
    {
        private const double PageWidth = 595, PageHeight = 842, Margin = 50, FontSize = 10, Leading = 13;

        public static void Write(string path, string text, bool landscape)
        {
            double width = landscape ? PageHeight : PageWidth;
            double height = landscape ? PageWidth : PageHeight;
            int perLine = (int)((width - 2 * Margin) / (FontSize * 0.5));
            int perPage = (int)((height - 2 * Margin) / Leading);
            List<string> lines = Wrap(text ?? string.Empty, perLine);
            var pages = new List<List<string>>();
            for (int i = 0; i < Math.Max(1, lines.Count); i += perPage)
            {
                pages.Add(lines.Skip(i).Take(perPage).ToList());
            }

            Encoding latin = Encoding.GetEncoding(1252);
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            };
            foreach (List<string> page in pages)
            {
                var content = new StringBuilder("BT /F1 " + Num(FontSize) + " Tf " + Num(Leading) + " TL " + Num(Margin) + " " + Num(height - Margin - FontSize) + " Td\n");
                foreach (string line in page)
                {
                    content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                }

                content.Append("ET");
                int contentObject = objects.Count + 2;
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Num(width) + " " + Num(height) + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + contentObject + " 0 R >>");
                objects.Add("<< /Length " + latin.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
            }

            using var stream = new MemoryStream();
            void Put(string s)
            {
                byte[] bytes = latin.GetBytes(s);
                stream.Write(bytes, 0, bytes.Length);
            }

            Put("%PDF-1.4\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(stream.Position);
                Put((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }

            long xref = stream.Position;
            var trailer = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
            {
                trailer.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }

            trailer.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Put(trailer.ToString());
            File.WriteAllBytes(path, stream.ToArray());
        }

        private static List<string> Wrap(string text, int perLine)
        {
            var lines = new List<string>();
            foreach (string paragraph in text.Replace("\r", string.Empty).Replace('\t', ' ').Split('\n'))
            {
                string rest = paragraph;
                while (rest.Length > perLine)
                {
                    int cut = rest.LastIndexOf(' ', perLine);
                    cut = cut > 0 ? cut : perLine;
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart();
                }

                lines.Add(rest);
            }

            return lines;
        }

        private static string Escape(string line)
        {
            var sb = new StringBuilder();
            foreach (char c in line)
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    sb.Append('\\');
                }

                sb.Append(c < ' ' ? ' ' : c);
            }

            return sb.ToString();
        }

        private static string Num(double value) => value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
    }
}
