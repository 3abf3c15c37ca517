using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;
using System;
using System.Collections.Generic;

namespace RenriVel.UI.UndoManager
{
    /// <summary>
    /// Undo and redo for contacts moved to the trash, matched by component UID within each original
    /// folder.
    /// </summary>
    public class ContactUndoOperation : UndoOperation<ContactItem>
    {
        public ContactUndoOperation(IEnumerable<ContactItem> items)
            : base(items)
        {
        }

        protected override Folder getItemFolder(ContactItem item)
        {
            return item.Folder;
        }

        protected override string getItemId(ContactItem item)
        {
            return item.ComponentUid;
        }

        protected override void performRedo(Folder originalFolder, List<string> itemIds)
        {
            /* Forget about the deleted items, we don't want to open the folder incase it is imap and folder storage is not enabled */
            Folder newFolder = originalFolder.CreateFilteredFolder(
                new QueryDefinition(
                    BooleanQuery.MatchAll(
                        new NotQuery(new ItemFlagsQuery(Storage.ItemFlags.Deleted)),
                        new UidQuery(itemIds)
                    )
                )
            );

            /* Move back to trash */
            if (newFolder.ContactItems.Count > 0)
            {
                MoveToTrashHelper.MoveItemsToTrash(originalFolder.ContactItems, newFolder.ContactItems);
            }
        }

        /// <summary>
        /// Finds the listed contacts in the trash and moves them back to the folder they came from.
        /// </summary>
        protected override void performUndo(Folder originalFolder, List<string> itemIds)
        {
            // When no dedicated contact trash exists, a fallback trash is chosen using the
            // original folder.
            Folder trashFolder = MoveToTrashHelper.GetTrashFolderWithFallback(Storage.Application.FolderType.Contact, originalFolder);
            // Only items not flagged as deleted and whose UID is in the list are matched, so other
            // contacts in the trash are left alone.
            Folder newFolder = trashFolder.CreateFilteredFolder(new QueryDefinition(BooleanQuery.MatchAll(new NotQuery(new ItemFlagsQuery(Storage.ItemFlags.Deleted)), new UidQuery(itemIds))));
            if (newFolder.ContactItems.Count > 0)
            {
                // A failed move is swallowed, so undo still counts as done and the operation
                // switches to redo.
                try
                {
                    newFolder.ContactItems.MoveRange(newFolder.ContactItems, originalFolder);
                }
                catch (OperationException) { }
            }
        }

        /// <summary>
        /// Empties contacts from the fallback mail account's trash, but only if that folder holds
        /// contacts.
        /// </summary>
        public override void ClearTrash()
        {
            Folder trashFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Trash, true);

            if ((trashFolder.Type & Storage.Application.FolderType.Contact) != 0)
            {
                trashFolder.ContactItems.Clear();
            }
        }
    }
}
