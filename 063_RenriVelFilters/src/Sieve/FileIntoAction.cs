using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Mail.Query;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// Handles mail filtering by sieve parser
    /// </summary>
    internal class FileIntoAction : ISieveAction
    {
        public readonly IMail mail;
        private readonly string destination;
        private readonly MailUpdate mailUpdate;

        /// <summary>
        /// Returns true if the destination is a reference to the Archive-Folder
        /// </summary>
        public bool IsArchiveDestination => destination == "special://Archive";

        /// <summary>
        /// Returns true if the destination is a special folder
        /// </summary>
        public bool IsSpecialDestination => destination.StartsWith("special://", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mail">The mail</param>
        /// <param name="destination">Where to put the file into</param>
        /// <param name="mailUpdate">The mail updates</param>
        public FileIntoAction(IMail mail, string destination, MailUpdate mailUpdate)
        {
            this.destination = destination;
            this.mail = mail;
            this.mailUpdate = mailUpdate;
        }

        /// <summary>
        /// Get the folder this action would move something to
        /// </summary>
        /// <param name="getFolderByPath">A function to get a folder by its path</param>
        /// <returns>The destination folder, or null if it doesn't exist</returns>
        public Folder GetDestinationFolder(Func<string, Folder> getFolderByPath)
        {
            // Specialized arrangement

            var mailItem = mail as MailItem;
            MailAccount account;
            if (destination == "special://Trash")
            {
                // Special folders resolve through the mail's account; a mail that is not a
                // MailItem, or has no account, yields null.
                return mailItem != null && (account = AccountUtils.GetMailAccount(mailItem)) != null ? account.GetSpecialFolder(SpecialFolderType.Trash, true) : null;
            }

            if (destination == "special://Spam")
            {
                return mailItem != null && (account = AccountUtils.GetMailAccount(mailItem)) != null ? account.GetSpecialFolder(SpecialFolderType.Spam, true) : null;
            }

            if (IsArchiveDestination)
            {
                return mailItem != null && (account = AccountUtils.GetMailAccount(mailItem)) != null ? account.GetSpecialFolder(SpecialFolderType.Archive, true) : null;
            }

            // Any other destination is a path given to the caller's lookup, which may return null.
            return getFolderByPath(destination);
        }

        /// <summary>
        /// Performs a move-operation from the current folder to the specified destination folder.
        /// </summary>
        /// <param name="folder">The current folder, the item should be removed from.</param>
        /// <param name="getFolderByPath">An anonymous method which returns a folder by its path.</param>
        /// <returns>The item in its new location.</returns>
        public MailItem PerformMove(Folder folder, Func<string, Folder> getFolderByPath)
        {
            try
            {
                var destinationFolder = GetDestinationFolder(getFolderByPath);
                // The cast throws InvalidCastException, not OperationException, if mail is not a
                // MailItem.
                var mi = (MailItem)mail;

                if (destinationFolder == null)
                {
                    throw new SieveException(string.Format(Resources.Filters.Sieve.DestinationFolderForFileinto, destination));
                }

                // The target folder must hold mail; otherwise the move is rejected before anything
                // changes.
                if (destinationFolder.Type.HasFlag(FolderType.Mail) == false)
                {
                    throw new SieveException(string.Format(Resources.Filters.Sieve.DestinationFolderForFileinto1, destination));
                }

                // The update is applied before the move, so the flags and categories travel with
                // the item.
                mailUpdate.Apply(mi);
                (folder != null && folder.QueryTextAndFolders == null ? folder : mi.Folder).MailItems.Move(mi, destinationFolder);

                // A ghost item is not the stored copy after the move, so the moved mail is looked
                // up again by received date and message id.
                if (!mi.IsGhost)
                {
                    return mi;
                }

                var matchingFolder = destinationFolder.CreateFilteredFolder(
                    BooleanQuery.MatchAll(new ReceivedDateQuery(mi.ReceivedDate),
                                        new MessageIdQuery(mail.Envelope.MessageId)),
                    false);

                var matchingMail = matchingFolder.MailItems;
                // Returns null if the lookup finds nothing.
                return matchingMail.FirstOrDefault();
            }
            catch (OperationException ex)
            {
                // For special destinations a failed move is tolerated, and the unmoved original is
                // returned.
                if (IsSpecialDestination)
                {
                    // Valid operation for special arrangements
                    return (MailItem)mail;
                }

                throw new SieveException(Resources.Filters.Sieve.SavingMailFailed, ex);
            }
        }

        /// <summary>
        /// Performs a copy/copyremote-operation to the specified destinationFolder.<br/>
        /// In case of an new Mail, the Mail is only added to the local storage and sync-information is missing.
        /// </summary>
        /// <param name="getFolderByPath">An anonymous method which returns a folder by its path.</param>
        /// <returns>The item in its new location.</returns>
        public MailItem PerformCopy(Func<string, Folder> getFolderByPath)
        {
            try
            {
                var destinationFolder = GetDestinationFolder(getFolderByPath);
                var mailItem = mail as MailItem;

                if (destinationFolder == null)
                {
                    throw new SieveException(string.Format(Resources.Filters.Sieve.DestinationFolderForFileinto, destination));
                }

                MailItem mi;
                if (mailItem != null)
                {
                    // If Copy returns null, the original item is returned and the update is
                    // applied to it.
                    mi = mailItem.Folder.MailItems.Copy(mailItem, destinationFolder) ?? mailItem;
                }
                else
                {
                    // A mail that is not yet stored is wrapped and added to the destination.
                    mi = new MailItem(mail);
                    destinationFolder.MailItems.Add(mi);
                }

                // Unlike PerformMove, the update is applied after the copy, so it affects the new
                // item.
                mailUpdate.Apply(mi);
                return mi;
            }
            catch (OperationException ex)
            {
                throw new SieveException(Resources.Filters.Sieve.SavingMailFailed, ex);
            }
        }

        /// <inheritdoc />
        public void Perform(Func<string, Folder> getFolderByPath)
        {
            // The generic Perform copies; a move needs an explicit PerformMove.
            PerformCopy(getFolderByPath);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var mailUpdateString = mailUpdate.ToString();
            return !string.IsNullOrEmpty(mailUpdateString) ? $"fileinto with {mailUpdateString} -> {destination}" : $"fileinto -> {destination}";
        }
    }
}
