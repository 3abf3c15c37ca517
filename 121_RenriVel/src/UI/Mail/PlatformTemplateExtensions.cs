/*
 * Builds Template objects from a mail message or from an HTML stream. FromMail picks the mail's
 * best displayable body, renders it without viewer styling, collects the name, the template
 * subject header, the recipients and the attachments, then hands everything to FromHtml. FromHtml
 * walks the HTML fragments, joins style blocks into one stylesheet, writes every element as a div,
 * and reads font and color settings from inline style attributes. When a mail is given, it then
 * rewrites embedded images into inline attachments. Later style attributes overwrite values read
 * from earlier ones, so the last element that sets a property wins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Attachments;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Storage.Application.Template;
using RenriVel.Streams;
using RenriVel.Utils;
using ExCSS;
using System.Drawing;
using Environment = System.Environment;
using RenriVel.Mobile.Resources.UI;

namespace RenriVel.UI.Mail
{
    public static class PlatformTemplateExtensions
    {
        #region Templates

        public static Template FromMail(IMail mail)
        {
            MailView mailView = new MailView(mail);
            // The handler and the part it chooses decide the body; if either is null, the empty
            // DummyDisplayInformation below is used.
            IDisplayHandler displayHandler = BaseCommonOperations.GetBestDisplayHandler(mailView, false, out IMimePart part,
                out IBody _);

            IDisplayInformation displayInformation = null;

            if (displayHandler != null && part != null)
            {
                // HTML and plain-text bodies are taken without the viewer's added style, and any
                // other handler gives its normal display output.
                if (displayHandler is TextHtmlHandler textHtmlHandler)
                    displayInformation = textHtmlHandler.GetDisplayInformationWithoutStyle(part);
                else if (displayHandler is TextPlainHandler textPlainHandler)
                    displayInformation = textPlainHandler.GetDisplayInformationWithoutStyle(part);
                else
                    displayInformation = displayHandler.GetDisplayInformation(part);
            }

            displayInformation = displayInformation ?? new DummyDisplayInformation();
            // A mail with an empty or null subject gets the localized "Template" resource as its
            // name.
            string name = string.IsNullOrEmpty(mail.Envelope.Subject) ? RenriVel.Mobile.Resources.UI.Settings.Template : mail.Envelope.Subject;

            string subject = string.Empty;
            // The template's own subject comes from this header, decoded as an RFC 2047 value;
            // without the header the subject stays empty.
            if (mail.Headers.TryGetValue("X-TemplateSubject", out string templateSubject))
            {
                subject = RenriVel.Mail.MailHeaderDictionary.DecodeRfc2047Value(templateSubject);
            }

            // Union merges attachments and linked resources and drops items that compare equal.
            // Each item becomes a file attachment named after it, or given an empty name, and
            // keeps its content id only when it is a MimePartAttachment; any other kind gets null.
            return FromHtml(displayInformation.ContentStream, name, mail, subject, mail.Envelope.To.ToString(),
                mail.Envelope.CC.ToString(), mail.Envelope.Bcc.ToString(),
                mailView.Attachments.Union(mailView.LinkedResources).Select(a =>
                {
                    var composer = new AttachmentComposer(AttachmentType.File, a.FileName ?? string.Empty, string.Empty,
                        a.ContentStream, null);
                    composer.ContentId = (a as RenriVel.Mail.MimePartAttachment)?.MimePart.ContentId;

                    return composer;
                }));
        }

        public static Template FromHtml(Stream htmlStream, string name, IMail mail = null, string subject = null,
            string to = null, string cc = null, string bcc = null,
            IEnumerable<IAttachment> attachments = null)
        {
            string htmlContent = string.Empty;
            string style = string.Empty;

            string fontFamily = string.Empty;
            // The font size is in points and stays 12 unless some inline font-size parses as a
            // whole number.
            int fontSize = 12;
            bool isItalic = false;
            bool isBold = false;

            string backgroundPath = string.Empty;
            Color? backgroundColor = null;
            Color? foregroundColor = null;

            using (HtmlComposer composer = new HtmlComposer(htmlStream))
            {
                // Only the body is written to the composed output.
                composer.WriteBodyOnly = true;

                while (composer.Read())
                {
                    // The text of each style declaration fragment is trimmed and appended to the
                    // stylesheet, with a newline between blocks, and the fragment is marked
                    // handled.
                    if (composer.FragmentType == HtmlFragmentType.DECLARATIVE_TAG)
                    {
                        if (!string.IsNullOrEmpty(style))
                            style += Environment.NewLine;

                        style += composer.ReadCurrentStyle()?.Trim();
                        composer.Handled = true;
                    }
                    else if (composer.FragmentType == HtmlFragmentType.TAG)
                    {
                        //renames tags
                        composer.HtmlWriter.WriteStartElement("div");
                        if (composer.IsTagDefined)
                            composer.Handled = true;

                        // Only inline style attributes feed the font and color values; class-based
                        // rules stay in the collected stylesheet and are not read here.
                        string styleAttribute = composer.Reader.GetAttribute("style");

                        if (!string.IsNullOrEmpty(styleAttribute))
                        {
                            try
                            {
                                var parser = new Parser();
                                using (var stream = new ScatteredMemoryStream())
                                using (var writer = new StreamWriter(stream))
                                {
                                    // The declarations are wrapped as a rule so the CSS parser
                                    // accepts them: style "color: red" becomes "body { color: red
                                    // }".
                                    writer.Write("body { ");
                                    writer.Write(styleAttribute);
                                    writer.Write(" }");
                                    writer.Flush();

                                    stream.Position = 0;

                                    // Any parse or conversion exception is swallowed by the empty
                                    // catch, so values already read from earlier elements are
                                    // kept.
                                    var csstyle = parser.Parse(stream);

                                    foreach (var declaration in csstyle.StyleRules)
                                    {
                                        foreach (var property in declaration.Declarations)
                                        {
                                            string value = property.Term.ToString();

                                            // Property names are matched case-insensitively by
                                            // lowercasing them; unknown properties are ignored.
                                            switch (property.Name.ToLower())
                                            {
                                                case "font-family":
                                                    fontFamily = value;
                                                    break;
                                                // The "pt" suffix is stripped as is, and "px" is
                                                // stripped and converted; other units such as
                                                // "1.2em", or decimals such as "10.5pt", fail
                                                // int.TryParse and leave the size unchanged.
                                                case "font-size":
                                                    bool isPixel = false;
                                                    if (value.EndsWith("pt"))
                                                    {
                                                        value = value.Substring(0, value.Length - 2).TrimEnd();
                                                    }
                                                    else if (value.EndsWith("px"))
                                                    {
                                                        value = value.Substring(0, value.Length - 2).TrimEnd();
                                                        isPixel = true;
                                                    }

                                                    if (int.TryParse(value, out int fSize))
                                                    {
                                                        fontSize = fSize;

                                                        if (isPixel)
                                                        {
                                                            // The 1.0 factor forces floating arithmetic before
                                                            // truncation: 16px gives 16*72/96 = 12, and 15px
                                                            // gives 11.25, stored as 11.
                                                            fontSize = (int) (1.0 * fontSize * 72 / 96);
                                                        }
                                                    }

                                                    break;
                                                case "font-style":
                                                    // Only the exact word "italic" in any case sets
                                                    // italics, and any other value, such as "oblique",
                                                    // resets it to false.
                                                    isItalic = value.ToLower() == "italic";
                                                    break;
                                                case "font-weight":
                                                    // Only "bold" counts, so a numeric weight such as
                                                    // 700 sets isBold to false.
                                                    isBold = value.ToLower() == "bold";
                                                    break;
                                                case "background-image":
                                                    // The path is kept only when the term is a primitive
                                                    // whose value is a string; otherwise it becomes
                                                    // empty.
                                                    if (property.Term is PrimitiveTerm pt)
                                                    {
                                                        backgroundPath = pt.Value as string ?? string.Empty;
                                                    }
                                                    break;
                                                case "background-color":
                                                    // Both colors stay null unless a style sets them;
                                                    // the parsed value is whatever
                                                    // ColorExtensions.FromHtml returns for the text.
                                                    backgroundColor = ColorExtensions.FromHtml(value);
                                                    break;
                                                case "color":
                                                    foregroundColor = ColorExtensions.FromHtml(value);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                //nothing here
                            }
                        }
                    }
                    else if (composer.FragmentType == HtmlFragmentType.ENDTAG)
                    {
                        //renames tags
                        composer.HtmlWriter.WriteEndElement();
                        if (composer.IsTagDefined)
                            composer.Handled = true;
                    }
                }

                htmlContent = composer.GetComposedHtml();
                // The single outer div is removed; 5 and 6 are the lengths of "<div>" and
                // "</div>", so "<div>Hi</div>" of length 13 gives Substring(5, 2), which is "Hi".
                if (htmlContent.StartsWith("<div>") && htmlContent.EndsWith("</div>"))
                {
                    htmlContent = htmlContent.Substring(5, htmlContent.Length - 5 - 6);
                }
            }

            // The caller's attachments come first, followed by any inline images found below.
            List<IAttachment> allAttachments = new List<IAttachment>();

            if (attachments != null)
                allAttachments.AddRange(attachments);

            // Images are embedded only when a mail is supplied; a plain HTML stream keeps its
            // image references as they are.
            if (mail != null)
            {
                var basePath = Path.Combine(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        BrandingUtils.BrandName), "templates");

                List<IMimePart> mimeParts = new List<IMimePart>();
                HashSet<string> alreadyInlinedContent = new HashSet<string>();
                using (HtmlRewriter rewriter = new HtmlRewriter(htmlContent))
                {
                    // Running the rewriter fills mimeParts with the image parts it embeds, and the
                    // HTML read back afterwards reflects that rewrite.
                    var imageEmbedding = new HtmlImageEmbeddingRewriterHandler(false, null, mimeParts);
                    imageEmbedding.CidFound += (s, e) => { alreadyInlinedContent.Add(e.ContentId); };

                    rewriter.Rewrite(imageEmbedding);

                    htmlContent = rewriter.GetRewrittenHtml();

                    // Each embedded part becomes a file attachment that keeps its file name,
                    // description, stream, media type and content id, with empty strings for
                    // missing text.
                    var newInlineAttachments = mimeParts.Select(mp =>
                    {
                        var attachment = new AttachmentComposer(AttachmentType.File,
                            mp.ContentDisposition?.FileName ?? string.Empty,
                            mp.ContentDescription ?? string.Empty,
                            mp.ContentStream, null, mp.ContentType.MediaType ?? string.Empty);
                        attachment.ContentId = mp.ContentId;
                        return attachment;
                    }).ToList();

                    allAttachments.AddRange(newInlineAttachments);
                }
            }

            // A null subject becomes empty; the recipients are passed through as given and may be
            // null when the template comes straight from HTML.
            return new Template(name, TemplateType.Template, true, htmlContent, style, to, cc, bcc, subject ?? string.Empty,
                fontFamily,
                fontSize, isBold, isItalic, foregroundColor, backgroundColor,
                backgroundPath, allAttachments);
        }
        #endregion
    }
}
