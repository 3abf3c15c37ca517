/*
 * Splits the given items into those moved to a trash folder and those removed outright, then on
 * execution processes each group per source folder. Ghost items go in neither list. Each source
 * folder's trash destination is resolved once in the constructor and shared with the undo
 * operation. On the UI thread, execution goes through the long operation service and an undo can
 * be registered with UndoManager. Off the UI thread the action runs directly, cannot be cancelled,
 * and undo is refused. The factory pairs each of the four item kinds with its storage interface.
 */
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Schedule.Data;
using System.Threading;
using System;
using RenriVel.UI.UndoManager;
using RenriVel.UI;

namespace RenriVel.Accounts
{
    public class MoveToTrashCommand<TItem, TStorageItem> : ICommandWithUndo
        where TItem : Item<TItem, TStorageItem>, IPersistentIdProviderForUndo, new()
        where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        private readonly IList<TItem> itemsForDirectRemoval;
        private readonly IList<TItem> itemsForTrash;

        private readonly Dictionary<Folder, Folder> trashFolders;

        private bool canUndo;
        private bool isUIThread;

        private readonly ILongOperationService longOperationService;

        /// <summary>
        /// Use this to create a command object for moving items to trash or deleting them permanently.
        /// </summary>
        /// <param name="canUndo">If this is set, this class also implements the ICommandWithUndo methods, which give the capablility to perform an undo
        /// operation for this command</param>
        /// <param name="deletePermanently">True if the Command should delete the given items from their folders forever, false if they should be moved
        /// to corresponding trash folders</param>
        public MoveToTrashCommand(IEnumerable<TItem> items, bool canUndo, bool deletePermanently, bool isUIThread, ILongOperationService longOperationService)
        {
            // Undo is only supported on the UI thread, so asking for it elsewhere fails at
            // construction.
            if (!isUIThread && canUndo)
                throw new ArgumentException("Cannot do Undo when not on UI Thread");

            // Items already in a trash or spam subfolder cannot be moved to trash again, so they
            // are always removed directly.
            Predicate<TItem> canMoveToTrash = i => !i.Folder.IsTrashSubfolder && !i.Folder.IsSpamSubfolder;

            // Example with deletePermanently false: an item in Inbox goes to itemsForTrash, an
            // item in a Trash subfolder goes here, and a ghost item goes in neither list.
            this.itemsForDirectRemoval = items.Where(i => (deletePermanently || !canMoveToTrash(i)) && !i.IsGhost).ToList();
            this.itemsForTrash = items.Where(i => !deletePermanently && canMoveToTrash(i) && !i.IsGhost).ToList();
            // One trash folder per distinct source folder; Execute indexes this dictionary by the
            // same grouping key, so every group has an entry.
            this.trashFolders = this.itemsForTrash.GroupBy(m => m.Folder).ToDictionary(g => g.Key, g => MoveToTrashHelper.GetTrashFolderWithFallback(g.Key.Type, g.Key));
            this.canUndo = canUndo;
            this.longOperationService = longOperationService;
            this.isUIThread = isUIThread;
        }

        #region RenriVel.Accounts.ICommandWithUndo interface implementation

        public bool CanUndo
        {
            // Becomes false after Execute, which clears itemsForTrash, and also when every item is
            // a direct removal.
            get { return this.isUIThread && this.canUndo && this.itemsForTrash.Count > 0; }
        }

        public IUndoOperation CreateUndo()
        {
            if (!this.isUIThread)
                throw new ArgumentException("Cannot do Undo when not on UI Thread");

            // SetUndoIfPossibleAndExecute calls this before Execute, while itemsForTrash still
            // holds the items to be moved.
            return new RenriVel.UI.UndoManager.MoveUndoOperation<TItem, TStorageItem>(this.itemsForTrash, this.trashFolders,
                RenriVel.Resources.UI.Forms.MovingItems, RenriVel.Resources.UI.Forms.RemovingItems);
        }

        public void Execute()
        {
            // The same action serves both execution paths; trash moves always run before permanent
            // removals.
            Action<CancellationToken> executeAction = cancellationToken =>
            {
                try
                {
                    this.itemsForTrash
                        .GroupBy(m => m.Folder)
                        .ToList()
                        .ForEach(g => g.Key.GetItems<TItem>().MoveRange(g.ToList(), this.trashFolders[g.Key], cancellationToken));
                }
                finally
                {
                    // Clearing in finally empties the list even if a move throws or is cancelled,
                    // so a second Execute finds nothing left to move.
                    this.itemsForTrash.Clear();
                }

                // Reached only if the trash moves did not throw; an exception from the first block
                // propagates after its finally, and these removals are skipped.
                try
                {
                    this.itemsForDirectRemoval
                        .GroupBy(m => m.Folder)
                        .ToList()
                        .ForEach(g => g.Key.GetItems<TItem>().RemoveRange(g.ToList(), cancellationToken));
                }
                finally
                {
                    this.itemsForDirectRemoval.Clear();
                }
            };

            // On the UI thread the long operation service receives the action with a caption;
            // otherwise the action runs inline with CancellationToken.None.
            if (this.isUIThread)
                this.longOperationService.InitOperation(Resources.UI.Forms.RemovingItems, executeAction);
            else
                executeAction(CancellationToken.None);
        }

        public void SetUndoIfPossibleAndExecute()
        {
            // Off the UI thread the undo manager is not touched at all.
            if (this.isUIThread)
            {
                if (this.CanUndo)
                {
                    UndoManager.Instance.SetUndoOperation(this.CreateUndo());
                }
                else
                {
                    // When this command cannot be undone, the undo manager is reset rather than
                    // left with an earlier operation.
                    UndoManager.Instance.Reset();
                }
            }

            this.Execute();
        }

        #endregion
    }

    /// <summary>
    /// Events and tasks share IScheduleRepositoryItem. Each command gets its own new
    /// LongOperationService, and isUIThread defaults to true.
    /// </summary>
    public static class MoveToTrashCommandFactory
    {
        public static ICommandWithUndo Create(IEnumerable<MailItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return new MoveToTrashCommand<MailItem, IMailRepositoryItem>(items, canUndo, deletePermanently, isUIThread, new UI.LongOperationService());
        }

        public static ICommandWithUndo Create(IEnumerable<ContactItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return new MoveToTrashCommand<ContactItem, IContactRepositoryItem>(items, canUndo, deletePermanently, isUIThread, new UI.LongOperationService());
        }

        public static ICommandWithUndo Create(IEnumerable<EventItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return new MoveToTrashCommand<EventItem, IScheduleRepositoryItem>(items, canUndo, deletePermanently, isUIThread, new UI.LongOperationService());
        }

        public static ICommandWithUndo Create(IEnumerable<TaskItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return new MoveToTrashCommand<TaskItem, IScheduleRepositoryItem>(items, canUndo, deletePermanently, isUIThread, new UI.LongOperationService());
        }
    }
}
