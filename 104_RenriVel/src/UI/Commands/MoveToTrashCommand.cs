/*
 * Deletes items of a given kind either by moving them to their folder's trash or by removing them
 * outright, and undo covers only the trash moves. The constructor splits the non-ghost items into
 * two lists and resolves a trash folder per source folder. ExecuteInternal performs the moves
 * first and the removals second, and clears each list afterwards even when its step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Resources.UI;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Commands
{
    public class MoveToTrashCommand<TItem, TStorageItem> : CommandWithUndoBase where TItem : Item<TItem, TStorageItem>, IPersistentIdProviderForUndo, new()
        where TStorageItem: class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        private readonly IList<TItem> itemsForDirectRemoval;
        private readonly IList<TItem> itemsForTrash;
        private readonly Dictionary<Folder, Folder> trashFolders;

        public MoveToTrashCommand(IEnumerable<TItem> items, bool canUndo, bool deletePermanently, bool isUIThread,
            ILongOperationService longOperationService) : base(canUndo, isUIThread, longOperationService, Forms.RemovingItems)
        {
            // Items already under Trash or Spam cannot go to trash again, so they are removed
            // directly instead.
            Predicate<TItem> canMoveToTrash = i => !i.Folder.IsTrashSubfolder && !i.Folder.IsSpamSubfolder;

            // Ghost items end up in neither list. With deletePermanently false, an Inbox item goes
            // to itemsForTrash and a Trash item to itemsForDirectRemoval. With it true, every
            // non-ghost item is removed directly.
            itemsForDirectRemoval = items.Where(i => (deletePermanently || !canMoveToTrash(i)) && !i.IsGhost).ToList();
            itemsForTrash = items.Where(i => !deletePermanently && canMoveToTrash(i) && !i.IsGhost).ToList();
            trashFolders = itemsForTrash.GroupBy(m => m.Folder).ToDictionary(g => g.Key, g => g.Key.GetSpecialFolderWithFallback(
                SpecialFolderType.Trash, g.Key.Type));
        }

        /// <summary>
        /// ExecuteInternal clears itemsForTrash, so this turns false after execution and CreateUndo
        /// must be called before it.
        /// </summary>
        public override bool CanUndo => canUndo && itemsForTrash.Count > 0;

        public override UndoManager.IUndoOperation CreateUndo()
        {
            if (!CanUndo)
            {
                throw new InvalidOperationException("Cannot create Undo");
            }

            return new UndoManager.MoveUndoOperation<TItem, TStorageItem>(itemsForTrash, trashFolders, Resources.UI.Forms.MovingItems, Resources.UI.Forms.RemovingItems);
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            try
            {
                // Items are grouped by folder again here. A folder missing from trashFolders gets
                // its trash folder resolved on the spot with the same fallback.
                itemsForTrash.GroupBy(m => m.Folder).ToList().ForEach(g => g.Key.GetItems<TItem>().MoveRange(g, 
                    trashFolders.TryGetValue(g.Key, out Folder trashFolder) ? trashFolder : g.Key.GetSpecialFolderWithFallback(
                        SpecialFolderType.Trash, g.Key.Type), cancellationToken));
            }
            finally
            {
                // Clearing in finally means a second execution cannot repeat the moves, even after
                // an exception.
                itemsForTrash.Clear();
            }

            try
            {
                // Reached only when the moves finished without throwing, because an exception from
                // the first block propagates after its finally.
                itemsForDirectRemoval.GroupBy(m => m.Folder).ToList().ForEach(g => g.Key.GetItems<TItem>().RemoveRange(g, cancellationToken));
            }
            finally
            {
                itemsForDirectRemoval.Clear();
            }
        }
    }
}
