/*
 * Marks previously sent messages as delivered when a multipart/report disposition notification
 * arrives. ProcessReceivedMail checks the received item's media type and report-type, then finds
 * the first message/disposition-notification subpart. It reads that part's Original-Message-Id
 * header and searches all folders of the owning account for messages with that Message-ID, setting
 * the Delivered flag on each match. Processing stops after that first matching subpart.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using RenriVel.Accounts;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;

namespace RenriVel.Filters.DeliveryNotification
{
    /// <summary>
    /// Filter that detects and handles delivery notification e-mails.
    /// </summary>
    public static class Filter
    {
        /// <summary>
        /// Processes the received mail message and performs a delivery notification filter.
        /// </summary>
        /// <param name="sender">The sender of this event handler.</param>
        /// <param name="filterArgs">Filter event arguments</param>
        public static void ProcessReceivedMail(object sender, MailFilterEventArgs filterArgs)
        {
            // The folder check guards the later Folder.Account access, so mail that is not stored
            // in a folder is ignored. Media type and parameter comparisons ignore case.
            if (filterArgs.TargetMail is MailItem mailItem
                && mailItem.Folder is not null
                && string.Compare(filterArgs.TargetMail.MimeStructure.ContentType.MediaType, "multipart/report", StringComparison.InvariantCultureIgnoreCase) == 0
                && string.Compare(filterArgs.TargetMail.MimeStructure.ContentType.GetParameter("report-type"), "disposition-notification", StringComparison.InvariantCultureIgnoreCase) == 0
            )
            {
                foreach (var part in filterArgs.TargetMail.MimeStructure.Subparts)
                {
                    if (string.Compare(part.ContentType.MediaType, "message/disposition-notification", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        try
                        {
                            // parsing delivery notification message
                            var mailHeader = new MailHeaderDictionary(part.ContentStream);

                            // The notification part's content stream is parsed as a block of
                            // header fields.
                            var originalMessageId = mailHeader["Original-Message-Id"];
                            // A null, empty or whitespace id skips the search, but the method
                            // still returns below.
                            if (!string.IsNullOrWhiteSpace(originalMessageId))
                            {
                                // getting original sent message
                                if (mailItem.Folder.Account is IAccountWithFolder account)
                                {
                                    // searching all folders
                                    var originalMailMessages = account.FolderCache.AllItemFolder.CreateFilteredFolder(new MessageIdQuery(MessageId.FromEncodedString(originalMessageId)), false).MailItems;
                                    // Every copy found gets the flag, for example the same message
                                    // in several folders. If nothing matches, nothing changes.
                                    foreach (var originalMailMessage in originalMailMessages)
                                    {
                                        // OR-ing keeps any flags the message already has.
                                        originalMailMessage.Flags |= Storage.MailFlags.Delivered;
                                    }
                                }
                            }
                            // Only the first disposition-notification part is handled, even if
                            // others follow.
                            return;
                        }
                        catch (IOException)
                        {
                            // Unreadable part content ends processing silently, without trying
                            // later parts.
                            return;
                        }
                    }
                }
            }
        }
    }
}
