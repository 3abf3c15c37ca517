using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using System;
using System.Collections.Generic;

namespace RenriVel.UI.UndoManager
{
    /// <summary>
    /// Undo and redo for tasks moved to the trash, matched by component UID within each original
    /// folder.
    /// </summary>
    public class TaskUndoOperation : UndoOperation<TaskItem>
    {
        public TaskUndoOperation(IEnumerable<TaskItem> items)
            : base(items)
        {
        }

        protected override Folder getItemFolder(TaskItem item)
        {
            return item.Folder;
        }

        protected override string getItemId(TaskItem item)
        {
            return item.ComponentUid;
        }

        /// <summary>
        /// Finds the listed tasks still in the original folder and not flagged as deleted, and
        /// sends them back to the trash. If none match, nothing is moved.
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
            if (moveFolder.TaskItems.Count > 0)
            {
                MoveToTrashHelper.MoveItemsToTrash(originalFolder.TaskItems, moveFolder.TaskItems);
            }
        }

        protected override void performUndo(Folder originalFolder, List<string> itemIds)
        {
            // The tasks trash is looked up, and the original folder is given as the fallback
            // context.
            var trashFolder = MoveToTrashHelper.GetTrashFolderWithFallback(Storage.Application.FolderType.Task, originalFolder);
            // The trashed-flag exclusion keeps tasks already marked as trashed out of the restore.
            var query = new QueryDefinition(BooleanQuery.MatchAll(new NotQuery(new ItemFlagsQuery(Storage.ItemFlags.Deleted)), new UidQuery(itemIds)));
            var newFolder = trashFolder.CreateFilteredFolder(query);

            if (newFolder.TaskItems.Count > 0)
            {
                // A failed move is swallowed, so the undo/redo state still advances.
                try
                {
                    newFolder.TaskItems.MoveRange(newFolder.TaskItems, originalFolder);
                }
                catch (OperationException) { }
            }
        }

        /// <summary>
        /// Clears tasks from the fallback mail account's trash only when that folder's type
        /// includes tasks. Tasks in other trash folders are left alone.
        /// </summary>
        public override void ClearTrash()
        {
            Folder trashFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Trash, true);

            if ((trashFolder.Type & Storage.Application.FolderType.Task) != 0)
            {
                trashFolder.TaskItems.Clear();
            }
        }
    }
}
