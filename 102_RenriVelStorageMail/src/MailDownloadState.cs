using System;
using System.IO;
using System.Runtime.CompilerServices;
using RenriVel.Mail;

namespace RenriVel.Storage.Mail
{
    /// <summary>
    /// Used for describing a mail message's download state.
    /// </summary>
    public enum MailDownloadState
    {
        /// <summary>
        /// Unspecified download status. This is only used where the information
        /// about the mail message is incomplete.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// None of the mail message has been downloaded.
        /// </summary>
        NotDownloaded = 1,

        /// <summary>
        /// The mail message body part (everything besides attachments) have been downloaded.
        /// </summary>
        BodyDownloaded = 2,

        /// <summary>
        /// The entire mail message has been downloaded.
        /// </summary>
        FullyDownloaded = 3,

        // The message was deleted on the server; its body is not fetched any more.
        Deleted = 4,

        // Only the header is being fetched so far.
        DownloadingHeader = 5,

        // An empty placeholder stored for a message that could not be parsed, so it is not fetched again.
        Partial = 6
    }
}

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// Extension methods that work out how much of a MIME part tree is stored locally.
    /// </summary>
    public static class StoredMimePartUtils
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsHeaderDownloaded(this IMimePart part)
        {
            // Stored parts report their own flags, so their streams are never opened here.
            if (part is IStoredMimePart storedMimePart) return storedMimePart.IsHeaderDownloaded;
            // A parsed MimePart from the mail library holds its full content in memory, so it
            // always counts as downloaded.
            if (part is RenriVel.Mail.MailComposer.MimePart) return true;
            // Any other part counts as downloaded when its stream is not Stream.Null; the stream
            // is disposed because it is only probed.
            using var headerStream = part.HeaderStream;
            return !Equals(headerStream, Stream.Null);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsContentDownloaded(this IMimePart part)
        {
            if (part is IStoredMimePart storedMimePart) return storedMimePart.IsContentDownloaded;
            if (part is RenriVel.Mail.MailComposer.MimePart) return true;
            using var contentStream = part.ContentStream;
            return !Equals(contentStream, Stream.Null);
        }

        /// <summary>
        /// Check if the the specified mime part has been downloaded.
        /// </summary>
        /// <param name="part">The mime part to check.</param>
        /// <returns>The download state of the specified part.</returns>
        public static MailDownloadState GetDownloadState(this IMimePart part)
        {
            // Set by CheckRecursively when an inline text part lacks content or header; the two
            // results together yield three states.
            bool missingBody = false;
            if (CheckRecursively(part, ref missingBody))
                return MailDownloadState.FullyDownloaded;
            // A fully present tree returns above; otherwise a missing inline text body means
            // NotDownloaded, and only missing attachments mean BodyDownloaded.
            return missingBody
                ? MailDownloadState.NotDownloaded
                : MailDownloadState.BodyDownloaded;
        }

        /// <summary>
        /// Returns true when the whole subtree is present, and sets missingBody without ever
        /// clearing it, so one missing body anywhere sticks.
        /// </summary>
        internal static bool CheckRecursively(IMimePart part, ref bool missingBody)
        {
            if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
            {
                // Every subpart is visited with no early exit, so missingBody is also set by text
                // parts that come after a missing attachment.
                bool result = true;
                foreach (var subpart in part.Subparts)
                {
                    if (!CheckRecursively(subpart, ref missingBody))
                        result = false;
                }

                // A multipart container has no content of its own, so only its header is checked.
                return result && part.IsHeaderDownloaded();
            }

            if (part.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
            {
                // Text with no Content-Disposition, or an inline one, counts as body; text marked
                // as an attachment falls through to the generic check below.
                if (part.ContentDisposition == null || part.ContentDisposition.Inline)
                {
                    // Missing content and a missing header are both treated as a missing body.
                    if (!part.IsContentDownloaded())
                    {
                        missingBody = true;
                        return false;
                    }

                    if (!part.IsHeaderDownloaded())
                    {
                        missingBody = true;
                        return false;
                    }

                    return true;
                }
            }

            // Non-text leaves and attached text are attachments: a gap here fails the full check
            // but leaves missingBody untouched.
            if (part.IsContentDownloaded() && part.IsHeaderDownloaded())
                return true;
            return false;
        }
    }
}
