/*
 * Handler for received mail that marks sent messages whose disposition notification report has
 * arrived. It acts only on a multipart/report message with report-type disposition-notification
 * that is stored in a folder. It takes the first message/disposition-notification subpart and
 * parses that subpart's content as a header block. It then reads original-message-id and queries
 * the account's all-items folder for mails with that Message-ID. Every match gets the
 * DeliveryNotification flag.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Filters.DeliveryNotification
{
    public static class Filter
    {
        public static void ProcessReceivedMail(object sender, MailFilterEventArgs filterArgs)
        {
            MailItem mailItem = filterArgs.TargetMail as MailItem;

            if (mailItem == null || mailItem.Folder == null || 
                string.Compare(filterArgs.TargetMail.MimeStructure.ContentType.MediaType, "multipart/report", System.StringComparison.InvariantCultureIgnoreCase) != 0 ||
                string.Compare(filterArgs.TargetMail.MimeStructure.ContentType.GetParameter("report-type"), "disposition-notification", System.StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                return;
            }

            foreach (var subpart in filterArgs.TargetMail.MimeStructure.Subparts)
            {
                if (string.Compare(subpart.ContentType.MediaType, "message/disposition-notification", System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    try
                    {
                        MailHeaderDictionary dispositionResponse = new MailHeaderDictionary(subpart.ContentStream);
                        string messageIdString = dispositionResponse["original-message-id"];
                        if (messageIdString != null)
                        {
                            foreach (var sentMail in mailItem.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(new QueryDefinition(new MessageIdQuery(MessageId.FromEncodedString(messageIdString))), false).MailItems)
                            {
                                sentMail.Flags |= MailFlags.DeliveryNotification;
                            }
                        }

                        // Processing stops after the first notification subpart, whether or not an
                        // original-message-id was found or matched.
                        return;
                    }
                    catch (System.IO.IOException)
                    {
                        // An I/O error while reading the subpart ends processing silently and
                        // leaves every mail unflagged.
                        return;
                    }
                }
            }
        }
    }
}
