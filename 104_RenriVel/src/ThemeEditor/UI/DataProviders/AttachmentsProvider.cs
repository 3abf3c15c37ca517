/*
 * Builds two demo attachments from the sample text, a plain-text one and an HTML one, through one
 * shared factory; each call returns a new part.
 */
using System.Text;
using RenriVel.Mail;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    /// <summary>
    /// Demo attachments (MIME parts with a file name) for the attachment previews.
    /// </summary>
    public static class AttachmentsProvider
    {
        public static IMimePart GetAttachment1()
        {
            return CreatePart("Document.txt", "text/plain", Resources.Visualizers.SampleText);
        }

        public static IMimePart GetAttachment2()
        {
            return CreatePart("Notes.html", "text/html", "<p>" + Resources.Visualizers.SampleText + "</p>");
        }

        private static IMimePart CreatePart(string fileName, string mediaType, string content)
        {
            // The content is encoded as UTF-8 to match the declared charset, and the file name
            // goes both into the part's name and into the attachment disposition.
            return new MailComposer.MimePart(Encoding.UTF8.GetBytes(content))
            {
                Name = fileName,
                MediaType = mediaType,
                CharSet = "utf-8",
                ContentDisposition = new ContentDisposition("attachment") { FileName = fileName },
            };
        }
    }
}
