/*
 * Renders a note as one standalone HTML document on the given writer. HtmlStyleWrapper.ProcessHtml
 * first splits the note body into body markup and style rules, held in two in-memory streams,
 * because the style must go into head before the body is written. The output then gets the title,
 * a heading, category badges coloured through CategoryManager, the body (optionally passed through
 * the emoticon converter) and each attachment embedded as a base64 data-URI download link.
 * Cancellation is tested once, after processing; if it is set, nothing reaches writer.
 */
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.Note;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System.IO;
using System.Net;

namespace RenriVel.Exporters.Notes;

public static class NoteExport
{
    public static async Task WriteNoteToHtml(
        CategoryManager categoryManager,
        Action<TextReader, TextWriter> emoticonConvert,
        Func<IAttachment, Task<Stream>> downloadAttachmentToStream,
        TextWriter writer,
        INote note,
        CancellationToken cancellationToken)
    {
        // These buffers keep body and CSS apart so their order in the output can be chosen freely.
        ScatteredMemoryStream messageBodyStream = new();
        ScatteredMemoryStream styleStream = new();

        StreamWriter messageBodyWriter = new(messageBodyStream);
        StreamWriter styleWriter = new(styleStream);

        using StringReader noteReader = new(note.Body);
        HtmlStyleWrapper.ProcessHtml(noteReader, null, messageBodyWriter, styleWriter, cancellationToken);

        // Returning here, before any write to writer, means a cancelled export produces no partial
        // document.
        if (cancellationToken.IsCancellationRequested)
        {
            styleWriter.Close();
            messageBodyWriter.Close();

            return;
        }

        // Flushing moves buffered text into the streams, and rewinding lets the readers below
        // start at the first byte; without both they would read nothing or a truncated tail.
        messageBodyWriter.Flush();
        styleWriter.Flush();

        messageBodyStream.Position = 0;
        styleStream.Position = 0;

        writer.Write("<!DOCTYPE html>\n");
        writer.Write("<html>\n<head>\n");
        writer.Write("<meta charset=\"UTF-8\">\n");
        writer.WriteI($"<title>{WebUtility.HtmlEncode(note.Title)}</title>\n<style type=\"text/css\">\n");
        writer.Flush();

        StreamReader styleReader = new(styleStream);
        writer.WriteReaderContent(styleReader);

        writer.Write("</style>\n</head>\n");
        writer.Write("<body style=\"font-family:Segoe UI; font-size: 12pt\">\n");
        writer.WriteI($"<h1>{WebUtility.HtmlEncode(note.Title)}</h1>\n");

        // Names that CategoryManager cannot resolve are skipped silently, so this wrapper div can
        // end up empty.
        if (note.CategoryNames.Count > 0)
        {
            writer.Write("<div style=\"margin: 15px 0px;\">\n");

            note.CategoryNames.ForEach(categoryName =>
            {
                if (!categoryManager.TryGetCategory(categoryName, out CategoryItem category))
                    return;

                System.Drawing.Color backgroundDrawingColor = category.GetDrawingColor();
                // The label colour comes from a ColorPreset built on the category's background
                // colour, so each badge's text colour follows its background.
                ColorPreset categoryColors = new(backgroundDrawingColor);
                System.Drawing.Color textDrawingColor = categoryColors.ContentText;

                writer.WriteI($"<div style=\"font-size:75%;border-radius:0.5em;margin:0px 5px;padding:5px 10px 5px 10px;display:inline;background:{backgroundDrawingColor.ToHtml()};color:{textDrawingColor.ToHtml()};\">{WebUtility.HtmlEncode(categoryName)}</div>\n");
            });

            writer.Write("</div>\n");
        }

        writer.Flush();

        StreamReader messageBodyReader = new(messageBodyStream);

        // With a converter the body is streamed through it into writer; otherwise the whole body
        // is read into one string first.
        if (emoticonConvert != null)
        {
            emoticonConvert(messageBodyReader, writer);
        }
        else
        {
            writer.Write(messageBodyReader.ReadToEnd());
        }

        if (note.Attachments.Count != 0)
        {
            writer.Write("<hr/>");

            foreach (IAttachment attachment in note.Attachments)
            {
                Stream attachmentStream = null;

                try
                {
                    // Local attachments use their own content stream and the others are
                    // downloaded. Either stream is disposed in the finally block.
                    if (attachment.AttachmentType != AttachmentType.Local)
                    {
                        attachmentStream = await downloadAttachmentToStream(attachment).ConfigureAwait(false);
                    }
                    else
                    {
                        attachmentStream = attachment.ContentStream;
                    }

                    // The download attribute and the link text both use the HTML-encoded filename,
                    // and the base64 bytes fill the href between its quotes, so the whole file is
                    // embedded in the page.
                    writer.WriteI($"<a download=\"{WebUtility.HtmlEncode(attachment.Filename)}\" href=\"data:application/octet-stream;base64,");
                    writer.WriteAsBase64String(attachmentStream);
                    writer.WriteI($"\">{WebUtility.HtmlEncode(attachment.Filename)}</a><br/>\n");
                }
                finally
                {
                    // The null check covers a download that throws before assigning the stream.
                    attachmentStream?.Dispose();
                }
            }
        }

        // The final flush pushes the closing tags out to whatever lies under writer.
        writer.Write("</body>\n</html>");
        writer.Flush();
    }
}
