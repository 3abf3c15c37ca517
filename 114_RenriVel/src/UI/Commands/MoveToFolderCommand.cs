/*
 * Moves items of any storable type into one destination folder, with support for undo. The
 * constructor drops null or folderless items and groups the rest by source folder. Executing first
 * applies the mark-as-read step when the items are mail. It then asks each source folder's item
 * collection to move its group, removing the given categories. Undo maps every source folder to
 * the single destination and hands the work to MoveUndoOperation.
 */
using RenriVel.Accounts;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.UI.Mail;
using RenriVel.UI.UndoManager;
using System.Threading;

namespace RenriVel.UI.Commands
{
    public class MoveToFolderCommand<TItem, TStorageItem> : CommandWithUndoBase where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, IPersistentIdProviderForUndo, new() where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        private readonly AccountManager accountManager;
        private readonly RenriVel.Settings.Settings settings;
        private readonly List<TItem> items;
        private readonly List<IGrouping<Folder, TItem>> itemsByFolders;
        private readonly Folder destinationFolder;
        private readonly List<string>? categoryNamesToRemove;
        private readonly Action<IEnumerable<TItem>>? afterUndo;

        public MoveToFolderCommand(
            IEnumerable<TItem> items,
            Folder destinationFolder,
            List<string>? categoryNamesToRemove,
            bool canUndo,
            bool isUIThread,
            AccountManager accountManager, RenriVel.Settings.Settings settings,
            ILongOperationService longOperationService,
            Action<IEnumerable<TItem>>? afterUndo = null)
            : base(canUndo, isUIThread, longOperationService, UI_base.MovingItems)
        {
            this.accountManager = accountManager;
            this.settings = settings;
            this.destinationFolder = destinationFolder;
            this.categoryNamesToRemove = categoryNamesToRemove;
            this.afterUndo = afterUndo;

            // Items without a folder are dropped because the grouping and MoveRange both run
            // through the source folder.
            this.items = [.. items.Where(item => item != null && item.Folder != null)];

            itemsByFolders = [.. this.items.GroupBy(m => m.Folder)];
        }

        public override bool CanUndo => canUndo && items.Count > 0;

        public override IUndoOperation CreateUndo()
        {
            if (!CanUndo)
                throw new InvalidOperationException("Cannot create Undo");

            return new MoveUndoOperation<TItem, TStorageItem>(
                items,
                itemsByFolders.ToDictionary(g => g.Key, g => destinationFolder),
                false, UI_base.MovingItems, UI_base.MovingItems,
                longOperationService,
                afterUndo);
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            if (typeof(TItem) == typeof(MailItem))
            {
                // The cast goes through object because a generic TItem list cannot be converted to
                // MailItem directly; the type check above keeps it valid.
                BaseCommonOperations.MarkAsReadIfNecessary(accountManager, (IEnumerable<MailItem>)(object)items, destinationFolder, settings);
            }

            foreach (var folders in itemsByFolders)
            {
                // One MoveRange call is made per source folder, with categoryNamesToRemove passed
                // along, which may be null.
                folders.Key.GetItems<TItem>().MoveRange(folders.AsReadOnlyList(), destinationFolder, cancellationToken, categoryNamesToRemove);
            }
        }
    }
}
