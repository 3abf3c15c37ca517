/*
 * Turns an HTML document into an embeddable fragment: the body content is written inside one
 * wrapper div, while style element contents are collected, scoped with a generated id and written
 * to a separate writer. It drives HtmlComposer in body-only, rewriting mode, suppressing the body
 * tags and style elements. The body's text, bgcolor and style attributes are folded into the
 * wrapper's inline style. Output is written only after the whole input has been read, so a
 * cancelled run writes nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using ExCSS;
using RenriVel.HtmlOperations;
using Sgml;

namespace RenriVel.Utils
{
    public static class HtmlStyleWrapper
    {
        public static void ProcessHtml(TextReader input, string currentStyles,
            StringBuilder outputBuilder, StringBuilder styleBuilder, CancellationToken? cancellationToken = null)
        {
            // The StringWriters are disposed here, while the builders keep the written text.
            using (var styleWriter = new StringWriter(styleBuilder))
            using (var bodyWriter = new StringWriter(outputBuilder))
            {
                ProcessHtml(input, currentStyles, bodyWriter, styleWriter, "div", cancellationToken);
            }
        }

        public static void ProcessHtml(TextReader input, string currentStyles,
            TextWriter outputWriter, TextWriter styleWriter, CancellationToken? cancellationToken = null)
        {
            ProcessHtml(input, currentStyles, outputWriter, styleWriter, "div", cancellationToken);
        }

        private static void ProcessHtml(TextReader input, string currentStyles,
            TextWriter outputWriter, TextWriter styleWriter, string wrappingTag, CancellationToken? cancellationToken = null)
        {
            try
            {
                var composer = new HtmlComposer(input);
                composer.RewriteTagsForEmbedding = true;
                composer.WriteBodyOnly = true;

                bool isPlain = false;
                string styles = "";
                StringBuilder sbStyle = new StringBuilder();

                while (composer.Read())
                {
                    // Checked once per fragment; returning here leaves both writers untouched.
                    if (cancellationToken != null && cancellationToken.Value.IsCancellationRequested)
                        return;

                    switch (composer.FragmentType)
                    {
                        case HtmlFragmentType.BodyStart:
                            // A synthetic body has no attributes, so only a real body tag is read,
                            // and it is then kept out of the output.
                            if (composer.IsTagDefined)
                            {
                                isPlain = composer.Reader.GetAttribute("class") == "plain";

                                // Legacy body attributes become CSS: text="'red'" gives "color:
                                // red; " after trimming spaces and quotes from both ends, and the
                                // style attribute is appended unchanged after them.
                                if (!string.IsNullOrEmpty(composer.Reader.GetAttribute("text")))
                                    sbStyle.AppendFormat("color: {0}; ",
                                        composer.Reader.GetAttribute("text").Trim(new[] { ' ', '"', '\'' }));
                                if (!string.IsNullOrEmpty(composer.Reader.GetAttribute("bgcolor")))
                                    sbStyle.AppendFormat("background-color: {0}; ",
                                        composer.Reader.GetAttribute("bgcolor").Trim(new[] { ' ', '"', '\'' }));
                                if (!string.IsNullOrEmpty(composer.Reader.GetAttribute("style")))
                                    sbStyle.Append(composer.Reader.GetAttribute("style"));

                                composer.Handled = true;
                            }
                            break;
                        case HtmlFragmentType.BodyEnd:
                            if (composer.IsTagDefined)
                                composer.Handled = true;
                            break;
                        case HtmlFragmentType.Style:
                            // Several style elements are joined with CRLF. ReadCurrentStyle leaves
                            // the reader on the style end tag, and Handled keeps both style tags
                            // out of the body output.
                            if (!string.IsNullOrEmpty(styles))
                                styles += "\r\n";
                            styles += composer.ReadCurrentStyle();
                            composer.Handled = true;
                            break;
                    }
                }
                
                // Styles are skipped when currentStyles already contains the collected text,
                // trimmed, so a stylesheet already present is not emitted again. The token is x
                // followed by 32 hex digits, so the id always starts with a letter.
                if (!string.IsNullOrEmpty(styles) && (string.IsNullOrEmpty(currentStyles) || !currentStyles.Contains(styles.Trim())))
                {
                    var token = string.Format("x{0}", Guid.NewGuid().ToString("N"));
                    try
                    {
                        var parser = new Parser();
                        StyleSheet sheet = parser.Parse(styles);
                        foreach (StyleRule rule in sheet.StyleRules)
                        {
                            // Each rule is passed to CssUtils.ReplaceStyle with the same token
                            // that becomes the wrapper's id.
                            CssUtils.ReplaceStyle(rule, token);
                        }
                        styleWriter.Write(sheet.ToString(true, 0));
                    }
                    catch
                    {
                    }

                    // The wrapper gets the id even when CSS parsing fails and no stylesheet is
                    // written.
                    outputWriter.Write(string.Format("<{0} id=\"{1}\"", wrappingTag, token));
                }
                else
                {
                    outputWriter.Write(string.Format("<{0}", wrappingTag));
                }

                if (isPlain) outputWriter.Write(" class=\"plain\"");
                // The inline style is HTML-encoded, so quotes taken from the body attributes do
                // not end the style attribute.
                if (sbStyle.Length > 0) outputWriter.Write(string.Format(" style=\"{0}\"", WebUtility.HtmlEncode(sbStyle.ToString())));

                // A full result looks like <div id="x…" class="plain" style="color: red;
                // ">…</div>, with GetComposedHtml supplying the body content.
                outputWriter.Write(string.Format(">{0}</{1}>", composer.GetComposedHtml(), wrappingTag));
            }
            catch (XmlException)
            {
            }
            catch (SgmlParseException)
            {
            }
        }
    }
}
