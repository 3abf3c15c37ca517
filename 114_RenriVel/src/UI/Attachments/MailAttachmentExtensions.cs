/*
 * Loads a mail's attachment list on a thread-pool task, first reading each MIME-part attachment's
 * DisplayName so that failures surface here. An attachment that is not downloaded makes the whole
 * result empty. Any other exception is tagged with details of the mail's MIME structure and
 * rethrown, and a null mail yields an empty list.
 */
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RenriVel.UI.Attachments
{
    using Mail = RenriVel.Mail;

    public static class MailAttachmentExtensions
    {
        public static Task<IReadOnlyList<Mail.Attachment>> LoadAttachmentsAsync(this IMail mail, MailView view)
        {
            return Task.Run<IReadOnlyList<Mail.Attachment>>(async () =>
            {
                if (mail == null)
                    return new List<Mail.Attachment>();

                // The list comes from the view; mail is used only for the null check and the
                // diagnostic data.
                IList<Mail.Attachment> attachments = view.Attachments;

                try
                {
                    foreach (Mail.Attachment attachment in attachments)
                    {
                        if (attachment is not MimePartAttachment mimePartAttachment)
                            continue;

                        // The value is discarded; only an exception thrown while reading it
                        // matters.
                        _ = mimePartAttachment.DisplayName;
                    }
                }
                catch (NotDownloadedException)
                {
                    return Array.Empty<Mail.Attachment>();
                }
                catch (Exception ex)
                {
                    // Records the mail's type and, when a MIME structure exists, its type, content
                    // type and subpart count, writing "null" where a value is missing, so the
                    // rethrown exception carries them.
                    ex.Data.Add("mail-Type", mail.GetType().FullName);
                    ex.Data.Add("mail.MimeStructure", mail.MimeStructure == null ? "null" : "non-null");
                    if (mail.MimeStructure != null)
                    {
                        ex.Data.Add("mail.MimeStructure-Type", mail.MimeStructure.GetType().FullName);
                        if (mail.MimeStructure.ContentType == null)
                            ex.Data.Add("mail.MimeStructure.ContentType", "null");
                        else
                            ex.Data.Add("mail.MimeStructure.ContentType", mail.MimeStructure.ContentType.ToString());
                        if (mail.MimeStructure.Subparts == null)
                            ex.Data.Add("mail.MimeStructure.Subparts", "null");
                        else
                            ex.Data.Add("mail.MimeStructure.Subparts", mail.MimeStructure.Subparts.Count);
                    }

                    // A bare throw rethrows with the original stack trace intact.
                    throw;
                }

                return (IReadOnlyList<Mail.Attachment>)attachments;
            });
        }
    }
}
