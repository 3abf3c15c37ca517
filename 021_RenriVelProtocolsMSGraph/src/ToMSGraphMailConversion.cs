/*
 * Converts application mail values into Microsoft Graph models for sending or uploading: addresses
 * become Recipients, importance levels map to Graph Importance, and attachments become
 * FileAttachments carrying their bytes. An attachment backed by a MIME part also passes on its
 * content id, location, media type and inline disposition. Attachment names fall back from display
 * name to file name to a generated name built from the content type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Mail;
using Address = RenriVel.Mail.MailAddress;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using System.Collections.Concurrent;

using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Net;
using System.Net.Mime;
using RenriVel.Attachments;
using RenriVel.Accounts;
using RenriVel.Common;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using System.Runtime.CompilerServices;

namespace RenriVel.Protocols.MSGraph {
    internal static class ToMSGraphMailConversion {
        internal static Recipient ConvertMailAddress(Address address) {
            // Only the display name and the address are copied.
            return new Recipient {
                EmailAddress = new EmailAddress {
                    Name = address.Name,
                    Address = address.Address,
                }
            };
        }

        /// <summary>
        /// Only Low, Normal and High are mapped; any other value throws
        /// NotImplementedException.
        /// </summary>
        internal static Importance ConvertImportance(MailImportance importance) {
            switch (importance) {
                default:
                    throw new NotImplementedException();
                case MailImportance.Low:
                    return Importance.Low;
                case MailImportance.Normal:
                    return Importance.Normal;
                case MailImportance.High:
                    return Importance.High;
            }
        }

        internal static Microsoft.Graph.Models.Attachment? ConvertAttachment(RenriVel.Mail.Attachment attachment) {
            // The whole attachment content is buffered in memory. A null content stream gives
            // empty ContentBytes.
            using (MemoryStream ms = new MemoryStream()) {
                attachment.ContentStream?.CopyTo(ms);
                ms.Position = 0;
                var attachmentData = new FileAttachment() {
                    ContentBytes = ms.ToArray(),
                    Name = GetAttachmentName(attachment),
                    Size = (int)attachment.Size,
                    IsInline = false
                };
                // Attachments that are not MIME parts stay non-inline, with no content id,
                // location or content type.
                if (attachment is MimePartAttachment mimePartAttachment) {
                    IMimePart mimePart = mimePartAttachment.MimePart;
                    attachmentData.ContentId = mimePart.ContentId;
                    attachmentData.ContentLocation = mimePart.ContentLocation;
                    attachmentData.ContentType = mimePart.ContentType.MediaType;
                    attachmentData.IsInline = mimePart.ContentDisposition?.Inline ?? false;
                }

                return attachmentData;
            }
        }

        private static string GetAttachmentName(RenriVel.Mail.Attachment attachment) {
            // Empty strings are skipped just like null, so an empty display name falls through to
            // the file name.
            if (!String.IsNullOrEmpty(attachment.DisplayName))
                return attachment.DisplayName;

            if (!String.IsNullOrEmpty(attachment.FileName))
                return attachment.FileName;

            // The result is "attachment" followed directly by whatever extension the map returns
            // for the content type.
            return "attachment" + FileExtensionContentTypeMap.MapContentTypeToExtension(attachment.ContentType);
        }
    }
}
