/*
 * Undoes and redoes moving mail to the trash, keyed by Message-ID rather than a component UID. The
 * base class records each message's encoded Message-ID under its original folder. Undo decodes
 * those IDs to find the matching messages in the trash and move them back, and redo finds them in
 * the original folder and sends them to the trash again. ClearTrash is not overridden, so
 * resetting the operation leaves the trash untouched.
 */
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.UndoManager
{
    public class MailUndoOperation : UndoOperation<MailItem>
    {
        public MailUndoOperation(IEnumerable<MailItem> items)
            : base(items)
        {
        }

        protected override Folder getItemFolder(MailItem item)
        {
            return item.Folder;
        }

        protected override string getItemId(MailItem item)
        {
            // Stored in encoded form so it fits the base class's string lists; performRedo and
            // performUndo turn it back with MessageId.FromEncodedString.
            return item.Envelope.MessageId.ToEncodedString();
        }

        protected override void performRedo(Folder originalFolder, List<string> itemIds)
        {
            /* Forget about the deleted items, we don't want to open the folder incase it is imap and folder storage is not enabled */
            var moveFolder = originalFolder.CreateFilteredFolder(new QueryDefinition(new MessageIdQuery(itemIds.Select(i => MessageId.FromEncodedString(i)).ToList())));

            /* Move back to trash */
            if (moveFolder.MailItems.Count > 0)
            {
                MoveToTrashHelper.MoveItemsToTrash(originalFolder.MailItems, moveFolder.MailItems);
            }
        }

        protected override void performUndo(Folder originalFolder, List<string> itemIds)
        {
            var trashFolder = MoveToTrashHelper.GetTrashFolderWithFallback(Storage.Application.FolderType.Mail, originalFolder);
            var query = new QueryDefinition(new MessageIdQuery(itemIds.Select(i => MessageId.FromEncodedString(i)).ToList()));
            var newFolder = trashFolder.CreateFilteredFolder(query);

            if (newFolder.MailItems.Count > 0)
            {
                try
                {
                    // A failed move is swallowed, so Undo still goes on to the next folder and
                    // marks the operation redoable.
                    newFolder.MailItems.MoveRange(newFolder.MailItems, originalFolder);
                }
                catch (OperationException) { }
            }
        }
    }
}
