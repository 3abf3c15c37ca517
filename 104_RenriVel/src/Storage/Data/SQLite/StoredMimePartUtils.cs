/*
 * Computes a MIME part's download state, recursing into multipart children. Multipart parts take
 * the lowest numeric state among their own starting value and their subparts. Inline text decides
 * by its content and header flags, and any other part falls back to a rule that never reports
 * NotDownloaded.
 */
using System;
using RenriVel.Mail;

namespace RenriVel.Storage.Data.SQLite
{
    static class StoredMimePartUtils
    {
        public static MailDownloadState GetDownloadState(this IStoredMimePart part)
        {
            if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
            {
                // With no subparts this starting value is the result. If the header is downloaded
                // and the subparts report FullyDownloaded and BodyDownloaded, the minimum gives
                // BodyDownloaded.
                int state = part.IsHeaderDownloaded ? (int) MailDownloadState.FullyDownloaded : (int) MailDownloadState.BodyDownloaded;

                foreach (IStoredMimePart subpart in part.Subparts)
                {
                    state = Math.Min(state, (int) subpart.GetDownloadState());

                    // NotDownloaded is treated as the floor, so the remaining subparts are
                    // skipped.
                    if (state == (int) MailDownloadState.NotDownloaded)
                    {
                        break;
                    }
                }

                return (MailDownloadState) state;
            }
            else if (part.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase) && (part.ContentDisposition == null || part.ContentDisposition.Inline))
            {
                if (!part.IsContentDownloaded)
                {
                    return MailDownloadState.NotDownloaded;
                }
                else if (!part.IsHeaderDownloaded)
                {
                    return MailDownloadState.BodyDownloaded;
                }
                else
                {
                    return MailDownloadState.FullyDownloaded;
                }
            }

            // Attachments and non-text parts give BodyDownloaded even when their content is
            // missing, so they never pull a parent multipart down to NotDownloaded.
            return part.IsContentDownloaded && part.IsHeaderDownloaded ? MailDownloadState.FullyDownloaded : MailDownloadState.BodyDownloaded;
        }
    }
}
