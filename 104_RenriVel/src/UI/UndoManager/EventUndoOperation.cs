using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using System;
using System.Collections.Generic;

namespace RenriVel.UI.UndoManager
{
    /// <summary>
    /// Undo and redo for calendar events moved to the trash, matched by component UID within each
    /// original folder.
    /// </summary>
    public class EventUndoOperation : UndoOperation<Storage.Application.Event.EventItem>
    {
        public EventUndoOperation(IEnumerable<Storage.Application.Event.EventItem> items)
            : base(items)
        {
        }

        protected override Folder getItemFolder(Storage.Application.Event.EventItem item)
        {
            return item.Folder;
        }

        protected override string getItemId(Storage.Application.Event.EventItem item)
        {
            return item.ComponentUid;
        }

        /// <summary>
        /// Finds the listed events still in the original folder and not flagged as deleted, and
        /// sends them back to the trash. A filtered view is used so the whole folder is not opened.
        /// </summary>
        protected override void performRedo(Folder originalFolder, List<string> itemIds)
        {
            /* Forget about the deleted items, we don't want to open the folder incase it is imap and folder storage is not enabled */
            var moveFolder = originalFolder.CreateFilteredFolder(
                new QueryDefinition(
                    BooleanQuery.MatchAll(
                        new NotQuery(new ItemFlagsQuery(Storage.ItemFlags.Deleted)),
                        new UidQuery(itemIds)
                    )
                )
            );

            /* Move back to trash */
            if (moveFolder.EventItems.Count > 0)
            {
                // The full folder collection is passed alongside the matched subset, and only the
                // subset is moved.
                MoveToTrashHelper.MoveItemsToTrash(originalFolder.EventItems, moveFolder.EventItems);
            }
        }

        protected override void performUndo(Folder originalFolder, List<string> itemIds)
        {
            // The calendar trash is looked up, and the original folder is given as the fallback
            // context.
            var trashFolder = MoveToTrashHelper.GetTrashFolderWithFallback(Storage.Application.FolderType.Event, originalFolder);
            // Events flagged as deleted are excluded, so only items still marked as normal are
            // moved back.
            var query = new QueryDefinition(BooleanQuery.MatchAll(new NotQuery(new ItemFlagsQuery(Storage.ItemFlags.Deleted)), new UidQuery(itemIds)));
            var newFolder = trashFolder.CreateFilteredFolder(query);

            if (newFolder.EventItems.Count > 0)
            {
                // A failed move is ignored, so undo still completes and the operation switches to
                // redo.
                try
                {
                    newFolder.EventItems.MoveRange(newFolder.EventItems, originalFolder);
                }
                catch (OperationException) { }
            }
        }

        /// <summary>
        /// Clears events from the fallback mail account's trash, but only when that folder's type
        /// includes calendar.
        /// </summary>
        public override void ClearTrash()
        {
            Folder trashFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Trash, true);

            if ((trashFolder.Type & Storage.Application.FolderType.Event) != 0)
            {
                trashFolder.EventItems.Clear();
            }
        }
    }
}
