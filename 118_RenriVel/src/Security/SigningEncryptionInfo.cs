using System;
using System.Collections.Generic;
using RenriVel.Mail;
namespace RenriVel.Security
{
    /// <summary>
    /// Helper class for checking <see cref="IMail"/> message signing and encrypting information.
    /// </summary>
    public static class SigningEncryptionInfo
    {
        /// <summary>
        /// Determines whether the specified mail message is encrypted.
        /// </summary>
        /// <param name="mail">Mail message.</param>
        /// <returns><code>true</code> if the specified mail message is encrypted, <code>false</code> if not.</returns>
        public static bool IsEncrypted(IMail mail)
        {
            // Only the root part is inspected; an encrypted part nested inside another multipart
            // is not detected.
            return IsPgpMimeEncrypted(mail.MimeStructure) || IsSMimeEncrypted(mail.MimeStructure) || IsPgpEml(mail.MimeStructure);
        }

        /// <summary>
        /// Determines whether the specified mail message is signed.
        /// </summary>
        /// <param name="mail">Mail message.</param>
        /// <returns><code>true</code> if the specified mail message is signed, <code>false</code> if not.</returns>
        public static bool IsSigned(IMail mail)
        {
            return IsPgpMimeSigned(mail.MimeStructure) || IsSMimeSigned(mail.MimeStructure);
        }

        /// <summary>
        /// Determines whether the specified mail message is a PGP/MIME signed.
        /// </summary>
        /// <param name="part">Mail Part.</param>
        /// <returns><code>true</code> if the specified mail mail message is a PGP/MIME signed, <code>false</code> if not.</returns>
        public static bool IsPgpMimeSigned(IMimePart part)
        {
            // The media type comparison is case-sensitive, while the protocol parameter is
            // compared ignoring case.
            return part.ContentType.MediaType.Equals("multipart/signed") && "application/pgp-signature".Equals(part.ContentType.GetParameter("protocol"), StringComparison.OrdinalIgnoreCase);
        }

        // Check https://datatracker.ietf.org/doc/html/rfc3156#section-4
        /// <summary>
        /// Determines whether the specified mail message is a PGP/MIME encrypted.
        /// </summary>
        /// <param name="part">Mail Part.</param>
        /// <returns><code>true</code> if the specified mail mail message is a PGP/MIME encrypted, <code>false</code> if not.</returns>
        public static bool IsPgpMimeEncrypted(IMimePart part)
        {
            return part.ContentType.MediaType.Equals("multipart/encrypted") && "application/pgp-encrypted".Equals(part.ContentType.GetParameter("protocol"), StringComparison.OrdinalIgnoreCase);
        }

        // Known file names of encrypted PGP attachments.
        private static bool IsPgpAttachmentName(string name)
        {
            return name != null &&
                   (name.Equals("encrypted.eml.pgp", StringComparison.OrdinalIgnoreCase) || name.Equals("encrypted.pgp", StringComparison.OrdinalIgnoreCase) ||
                    name.Equals("encrypted.asc", StringComparison.OrdinalIgnoreCase) || name.Equals("message.pgp", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines whether the specified mail message is PGP encapsulated in mail message.
        /// </summary>
        /// <param name="part">Mail Part.</param>
        /// <returns><code>true</code> if the root mail part contains encrypted PGP mail inside a encapsulated structure, <code>false</code> if not.</returns>
        public static bool IsPgpEml(IMimePart part)
        {
            // Matches a multipart/mixed root of at most three parts, in this order: an optional
            // text or multipart/alternative body, an optional application/pgp-encrypted part, then
            // an application/octet-stream part with a known PGP file name. Example: text/plain
            // followed by octet-stream "message.pgp" matches; octet-stream followed by text does
            // not.
            if (!part.ContentType.MediaType.Equals("multipart/mixed"))
            {
                return false;
            }

            IList<IMimePart> subparts = part.Subparts;

            // More than three parts cannot fit the expected layout, so the message is rejected
            // early.
            if (subparts.Count > 3)
            {
                return false;
            }

            int i = 0;

            // Optional text or multipart/alternative body
            if (i < subparts.Count)
            {
                if (subparts[i].ContentType.Type.Equals("text") || subparts[i].ContentType.MediaType.Equals("multipart/alternative"))
                {
                    i++;
                }
            }

            // Optional application/pgp-encrypted part
            if (i < subparts.Count && subparts[i].ContentType.MediaType.Equals("application/pgp-encrypted"))
            {
                i++;
            }

            // Encrypted part must exist.
            if (i >= subparts.Count)
            {
                return false;
            }

            // Parts after the encrypted one are never examined; the part count limit keeps
            // anything extra to at most one.
            if (!subparts[i].ContentType.MediaType.Equals("application/octet-stream"))
            {
                return false;
            }

            if (!IsPgpAttachmentName(subparts[i].ContentType.Name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified mail message is a S/MIME signed message.
        /// </summary>
        /// <param name="part">Mail Part.</param>
        /// <returns><code>true</code> if the specified mail message is a S/MIME signed message, <code>false</code> if not.</returns>
        public static bool IsSMimeSigned(IMimePart part)
        {
            // Any multipart/signed root counts as S/MIME signed, so a PGP/MIME signed message also
            // returns true here.
            return IsSMimeSigned(part.ContentType.MediaType);
        }

        /// <summary>
        /// Determines whether the specified mail message is a S/MIME signed message.
        /// </summary>
        /// <param name="mediaType">Media Type.</param>
        /// <returns><code>true</code> if the specified mail message is a S/MIME signed message, <code>false</code> if not.</returns>
        public static bool IsSMimeSigned(string mediaType)
        {
            // https://datatracker.ietf.org/doc/html/rfc8551#section-3.5.3
            return mediaType.Equals("multipart/signed");
        }

        /// <summary>
        /// Determines whether the specified mail message is a S/MIME encrypted message.
        /// </summary>
        /// <param name="part">Mail Part.</param>
        /// <returns><code>true</code> if the specified mail message is a S/MIME encrypted message, <code>false</code> if not.</returns>
        public static bool IsSMimeEncrypted(IMimePart part)
        {
            return IsSMimeEncrypted(part.ContentType.MediaType);
        }

        /// <summary>
        /// Determines whether the specified mail message is a S/MIME encrypted message.
        /// </summary>
        /// <param name="mediaType">Media Type.</param>
        /// <returns><code>true</code> if the specified mail message is a S/MIME encrypted message, <code>false</code> if not.</returns>
        public static bool IsSMimeEncrypted(string mediaType)
        {
            // Both the standard and the legacy x- media type are accepted; matching is
            // case-sensitive.
            return (mediaType.Equals("application/pkcs7-mime") || mediaType.Equals("application/x-pkcs7-mime"));
        }
    }
}
