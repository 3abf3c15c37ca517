/*
 * Sieve "fileinto" action that places a mail in a folder named by a path or by a special Trash or
 * Spam target. GetDestinationFolder resolves that target for both PerformMove and PerformCopy,
 * which first set the stored flags on the mail and turn storage OperationExceptions into
 * SieveExceptions. Perform, the ISieveAction entry point, copies rather than moves.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Resources.Filters;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Filters;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using System.Linq;

namespace RenriVel.Filters.Sieve
{
    internal class FileIntoAction : ISieveAction
    {
        public readonly IMail mail;

        private readonly string destination;
        private readonly MailFlags flags;

        public FileIntoAction(IMail mail, string destination, MailFlags flags)
        {
            this.destination = destination;
            this.mail = mail;
            this.flags = flags;
        }

        public Folder GetDestinationFolder(System.Func<string, Folder> getFolderByPath)
        {
            MailItem item = mail as MailItem;
            MailAccount account;
            if (destination == "special://Trash")
                if ((item != null) && (account = item.GetMailAccount()) != null)
                    return account.GetSpecialFolder(SpecialFolderType.Trash, true);
                else
                    return null;
            else if (destination == "special://Spam")
                if ((item != null) && (account = item.GetMailAccount()) != null)
                    return account.GetSpecialFolder(SpecialFolderType.Spam, true);
                else
                    return null;
            else
                return getFolderByPath(destination);
        }


        public MailItem PerformMove(Folder folder, System.Func<string, Folder> getFolderByPath)
        {
            try
            {
                Folder destinationFolder = GetDestinationFolder(getFolderByPath);
                // A direct cast, so a mail that is not a MailItem fails with InvalidCastException,
                // which the OperationException handler below does not catch.
                MailItem item = (MailItem) mail;
                if (destinationFolder == null)
                    throw new SieveException(string.Format(Sieve.DestinationFolderForFileinto, destination));

                // The destination must carry the Mail folder type; any other folder is rejected
                // before anything moves.
                if (!destinationFolder.Type.HasFlag(FolderType.Mail))
                    throw new SieveException(string.Format(Sieve.DestinationFolderForFileinto1, destination));

                item.Flags = flags;
                (folder != null && (folder.QueryTextAndFolders == null) ? folder : item.Folder).MailItems
                    .Move(item, destinationFolder);
                if (!item.IsGhost) return item;

                // When the item is a ghost after the move, the moved mail is found by querying the
                // destination for the same received date and Message-ID, and the first match, or
                // null, is returned.
                Folder filteredFolder = destinationFolder.CreateFilteredFolder(new QueryDefinition(
                    BooleanQuery.MatchAll(
                        new ReceivedDateQuery(item.ReceivedDate),
                        new MessageIdQuery(mail.Envelope.MessageId)
                    )
                ), false);

                return filteredFolder.MailItems.FirstOrDefault();
            }
            catch (OperationException ex)
            {
                throw new SieveException(Sieve.SavingMailFailed, ex);
            }
        }

        public MailItem PerformCopy(System.Func<string, Folder> getFolderByPath)
        {
            try
            {
                Folder destinationFolder = GetDestinationFolder(getFolderByPath);
                MailItem item = mail as MailItem;
                if (destinationFolder == null)
                    throw new SieveException(string.Format(Sieve.DestinationFolderForFileinto, destination));

                if (item != null)
                    item.Flags = flags;

                // A MailItem is copied from its own folder; when Copy returns null the original
                // item is returned instead.
                if (item != null)
                    return item.Folder.MailItems.Copy(item, destinationFolder) ?? item;

                // A mail that is not yet a MailItem is wrapped in a new one and added directly to
                // the destination.
                MailItem out_ = new MailItem((IMail) mail);
                destinationFolder.MailItems.Add(out_);
                return out_;
            }
            catch (OperationException ex)
            {
                throw new SieveException(Sieve.SavingMailFailed, ex);
            }
        }

        /// <inheritdoc />
        public void Perform(System.Func<string, Folder> getFolderByPath)
        {
            PerformCopy(getFolderByPath);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Flags other than Recent are listed; Recent alone with destination "Work" prints
            // "fileinto -> Work".
            if ((flags & ~MailFlags.Recent) != MailFlags.None)
                return string.Format("fileinto with flags {1} -> {0}", destination,
                    SieveInterpreter.MailFlagsToImapFlags(flags));

            return string.Format("fileinto -> {0}", destination);
        }
    }
}
