/*
 * Turns the email XML records of an Outlook for Mac archive into mail items in the Inbox import
 * queue. Import walks the ZIP entries that GetItemEntries yields and streams each one through an
 * XmlReader. It collects header, body, flag and category values from the OPF elements, and at each
 * closing email element it composes a MIME message and queues it. ReadAttachments is called from
 * inside that loop and consumes the attachment list element; it uses FindEntry to pull each
 * attachment's bytes from the archive held by the cached entry. A failure in one ZIP entry is
 * traced, and the loop moves on to the next entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Linq;
using System.Threading;

using RenriVel.Mail;
using RenriVel.Logging;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.Import.OutlookMac
{
    public class OlmMailImporter : Importer
    {
        /// <summary>
        /// Supplies the item records, the subfolder list and the ZIP archive that attachment URLs
        /// are resolved against; it is set once in the constructor.
        /// </summary>
        private OlmCachedEntry cachedEntry;

        /// <summary>
        /// Create new message importer
        /// </summary>
        /// <param name="cachedEntry"></param>
        public OlmMailImporter(OlmCachedEntry cachedEntry)
        {
            this.cachedEntry = cachedEntry;
        }

        /// <summary>
        /// Import messages
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="importTarget"></param>
        /// <param name="progress"></param>
        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            long count = 0;

            // The queue is disposed when this using block ends, both after the last entry and on
            // the early return below.
            using (var queue = importTarget.GetImportQueue(SpecialFolderType.Inbox))
            {
                // Without a queue nothing can be stored, so one warning is logged and no entry is
                // opened.
                if (queue == null)
                {
                    progress.LogWarning(String.Empty, Resources.Olm.ErrorFailedToGetMailImportQueue);
                    
                    return;
                }

                // Entries are produced lazily by GetItemEntries: the top-level records first, then
                // the records of the messages subfolder.
                foreach (var entry in GetItemEntries())
                {
                    // The try wraps one entry. An exception from opening, parsing or composing
                    // ends only that entry, and mail items already queued from it stay in the
                    // queue.
                    try
                    {
                        using (var stream = entry.Open())
                        {
                            // These defaults apply to any element missing from the XML. An absent
                            // sent time leaves DateTime.MinValue, an absent subject or body leaves
                            // an empty string, and importance stays Normal unless a priority
                            // element changes it.
                            DateTime timestamp = DateTime.MinValue;
                            string subject = String.Empty;
                            MailAddress from = null, sender = null, replyTo = null;
                            MailAddressCollection to = null, cc = null, bcc = null;
                            MessageIdCollection inReplyTo = null, references = null;
                            string body = String.Empty;
                            bool flagged = false, isRead = false, isOutgoing = false;
                            MailImportance importance = MailImportance.Normal;
                            List<IMimePart> attachments = null;
                            List<string> categories = null;

                            var reader = XmlReader.Create(stream);

                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    // Every start element other than email itself is checked
                                    // against the known OPF names. Unknown names fall through, and
                                    // the reader simply moves on to their children.
                                    if (!String.Equals(reader.Name, "email", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // OPF email node

                                        if (String.Equals(reader.Name, "OPFMessageCopyAttachmentList", StringComparison.OrdinalIgnoreCase))
                                        {
                                            attachments = ReadAttachments(reader);
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopyFromAddresses", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // Only the first address of the from and reply-to
                                            // lists is kept. An empty list yields null, which
                                            // later becomes MailAddress.Invalid for from.
                                            from = OlmUtils.ReadAddresses(reader).FirstOrDefault();
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopyReplyToAddresses", StringComparison.OrdinalIgnoreCase))
                                        {
                                            replyTo = OlmUtils.ReadAddresses(reader).FirstOrDefault();
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopyToAddresses", StringComparison.OrdinalIgnoreCase))
                                        {
                                            to = OlmUtils.ReadAddresses(reader);
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopySubject", StringComparison.OrdinalIgnoreCase))
                                        {
                                            subject = OlmUtils.ReadString(reader) ?? String.Empty;
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopyHTMLBody", StringComparison.OrdinalIgnoreCase))
                                        {
                                            body = OlmUtils.ReadString(reader) ?? String.Empty;
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopySentTime", StringComparison.OrdinalIgnoreCase))
                                        {
                                            timestamp = OlmUtils.ReadDateTime(reader);
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopyGetFlagStatus", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // This steps onto the element's content before
                                            // ReadBool is called, whereas the other branches hand
                                            // over the reader while it is still on the start
                                            // element.
                                            reader.Read();

                                            flagged = OlmUtils.ReadBool(reader);
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageGetPriority", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // This moves onto the child node, and only a text
                                            // child is examined, so an empty priority element
                                            // leaves importance unchanged.
                                            reader.Read();

                                            if (reader.NodeType == XmlNodeType.Text)
                                            {
                                                // Only the exact texts 4 and 2 map to High and Low;
                                                // any other value, such as 3, keeps the Normal
                                                // default.
                                                if (reader.Value == "4")
                                                    importance = MailImportance.High;

                                                else if (reader.Value == "2")
                                                    importance = MailImportance.Low;
                                            }
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageCopyCategoryList", StringComparison.OrdinalIgnoreCase))
                                        {
                                            categories = OlmUtils.ReadCategories(reader);
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageGetIsRead", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // The message counts as read only when the number
                                            // parses to exactly 1; 0 or any other value leaves
                                            // isRead false.
                                            isRead = OlmUtils.ReadDouble(reader) == 1;
                                        }
                                        else if (String.Equals(reader.Name, "OPFMessageIsOutgoing", StringComparison.OrdinalIgnoreCase))
                                        {
                                            isOutgoing = OlmUtils.ReadDouble(reader) == 1;
                                        }
                                    }
                                }
                                else if ((reader.NodeType == XmlNodeType.EndElement))
                                {
                                    // The closing email tag is where all collected values become
                                    // one message. Each closing email tag in the entry produces
                                    // its own queued item.
                                    if (String.Equals(reader.Name, "email", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Missing addresses and id lists are replaced with
                                        // MailAddress.Invalid or empty collections, so the
                                        // envelope never receives null for them. The message id is
                                        // built from sender, or else from, and is random only when
                                        // both are null.
                                        var envelope = new MailEnvelope(timestamp, subject, from ?? MailAddress.Invalid, sender, replyTo, to ?? new MailAddressCollection(), cc ?? new MailAddressCollection(), bcc ?? new MailAddressCollection(),
                                            inReplyTo ??  new MessageIdCollection(), references ?? new MessageIdCollection(), ((sender != null || from != null ) ? new MessageId(sender ?? from) : MessageId.Random), importance);

                                        // The HTML body is encoded as UTF-8 bytes, which matches
                                        // the charset declared on the part below.
                                        var mimeBody = new MailComposer.MimePart(Encoding.UTF8.GetBytes(body));

                                        // Set body content type
                                        mimeBody.MediaType = "text/html";
                                        mimeBody.CharSet = "utf-8";
                                        mimeBody.ContentDisposition = new ContentDisposition("inline");
                                        mimeBody.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;

                                        MailComposer composer;

                                        // Process atachments
                                        if (attachments != null && attachments.Count > 0)
                                        {
                                            // When attachments exist, the body becomes the first
                                            // subpart of a multipart/mixed container whose own
                                            // content is an empty stream, and the attachments
                                            // follow in list order.
                                            var htmlPart = new MailComposer.MimePart(Stream.Null);
                                            htmlPart.MediaType = "multipart/mixed";
                                            htmlPart.Subparts.Add(mimeBody);

                                            // Add attachment
                                            foreach (var attachment in attachments)
                                            {
                                                htmlPart.Subparts.Add(attachment);
                                            }

                                            composer = new MailComposer(envelope, htmlPart);
                                        }
                                        else
                                        {
                                            composer = new MailComposer(envelope, mimeBody);
                                        }

                                        // Create mail item
                                        var mailItem = new RenriVel.Storage.Application.Mail.MailItem((IMail)composer);
                                        // The flags below are combined with |=, so each condition
                                        // adds its bit without clearing bits set earlier.
                                        mailItem.Flagged = flagged;

                                        // HasAttachments depends on the parts that ReadAttachments
                                        // actually built. A list whose entries were all skipped
                                        // therefore does not set it.
                                        if (attachments != null && attachments.Count > 0)
                                        {
                                            mailItem.Flags |= MailFlags.HasAttachments;
                                        }

                                        if (isRead)
                                        {
                                            mailItem.Flags |= MailFlags.HasBeenRead;
                                        }

                                        if (isOutgoing)
                                        {
                                            // Send by user flag
                                            mailItem.Flags |= MailFlags.Sent;
                                        }

                                        // Has categories
                                        if (categories != null)
                                        {
                                            // Categories read from the XML are merged into the
                                            // item's category names.
                                            mailItem.CategoryNames.UnionWith(categories);
                                        }

                                        // Each message is added as soon as its email element
                                        // closes, so one ZIP entry can add several items.
                                        queue.Add(mailItem);
                                    }
                                }
                            }
                        }

                        count++;
                    }
                    catch (Exception exc)
                    {
                        // Errors are written only when the import trace switch is verbose, with
                        // the entry's full name so the failing record can be found.
                        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when importing mail entry " + entry.FullName + Environment.NewLine + exc.ToString(), "OUTLOOK_MAC");
                    }
                }
            }
        }

        /// <summary>
        /// Read attachment entries
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>List of attachment entries</returns>
        private List<IMimePart> ReadAttachments(XmlReader reader)
        {
            // This is called with the reader on the attachment list start element. It advances the
            // same reader, so the caller resumes after the list.
            var result = new List<IMimePart>();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Attachment details come from attributes of messageAttachment, not from child
                    // elements.
                    if (String.Equals(reader.Name, "messageAttachment", StringComparison.OrdinalIgnoreCase))
                    {
                        // messageAttachment element
                        string cid = reader.GetAttribute("OPFAttachmentContentID");
                        string mediaType = reader.GetAttribute("OPFAttachmentContentType");
                        string fileName = reader.GetAttribute("OPFAttachmentName");
                        string url = reader.GetAttribute("OPFAttachmentURL");

                        // An attachment that lacks either a URL or a file name is skipped without
                        // a log entry.
                        if (url != null && fileName != null)
                        {
                            // Get attachment from specified path
                            var attachmentEntry = FindEntry(url);

                            // A URL that matches no archive entry is also skipped silently.
                            if (attachmentEntry != null)
                            {
                                var attachment = new MailComposer.MimePart(attachmentEntry.Open());
                                attachment.ContentId = cid;
                                attachment.Name = fileName;
                                // A missing content type falls back to application/octet-stream.
                                attachment.MediaType = mediaType ?? "application/octet-stream";
                                attachment.ContentDisposition = new ContentDisposition("attachment");

                                // Base64 is set only when a content type is present and does not
                                // start with message/. For example, image/png gets Base64 and
                                // message/rfc822 does not. A missing type also does not, because
                                // null == false is false, even though the media type was defaulted
                                // above.
                                if (mediaType?.StartsWith("message/", StringComparison.OrdinalIgnoreCase) == false)
                                {
                                    attachment.ContentTransferEncoding = ContentTransferEncoding.Base64;
                                }

                                result.Add(attachment);
                            }
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Any closing tag other than messageAttachment ends the loop, which is
                    // normally the end of the attachment list itself.
                    if (!String.Equals(reader.Name, "messageAttachment", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Find entry in ZIP archive
        /// </summary>
        /// <param name="fullName">Entry full name</param>
        /// <returns>Entry or null</returns>
        private ZipArchiveEntry FindEntry(string fullName)
        {
            // This is a linear, case-sensitive match on the full path inside the ZIP. The first
            // match wins, and null means nothing was found.
            return cachedEntry.Archive.Entries.Where(e => e.FullName == fullName).FirstOrDefault();
        }

        /// <summary>
        /// Get OPF email items
        /// </summary>
        /// <returns>List of OPF email elements</returns>
        private IEnumerable<ZipArchiveEntry> GetItemEntries()
        {
            // OPF email entry
            foreach (var entry in cachedEntry.Records.Select(r => r.Entry))
            {
                // Records without a ZIP entry are skipped.
                if (entry != null)
                    yield return entry;
            }

            // Messages subfolder
            var submailFolder = cachedEntry.SubFolders.Where(s => s.Name == OlmFileImporter.MessagesFolder).FirstOrDefault();

            // The messages subfolder is found by exact name. If the cached entry has none, only
            // the top-level records are yielded.
            if (submailFolder != null)
            {
                foreach (var entry in submailFolder.Records.Select(r => r.Entry))
                {
                    if (entry != null)
                        yield return entry;
                }
            }
        }
    }
}
