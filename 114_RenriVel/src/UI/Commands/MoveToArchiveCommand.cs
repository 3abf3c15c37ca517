/*
 * Moves mail items into each account's server archive folder and supports undoing that move. The
 * command keeps only usable items and groups them by source folder. It also records which archive
 * folder each source folder maps to. Executing marks the captured unread items read and archives
 * each group. The undo operation stores persistent IDs per source folder. Undo moves the matching
 * items from the archive folder back to their source folder. Redo finds those items in the source
 * folders again and runs a fresh archive command over them.
 */
using RenriVel.Accounts;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.UndoManager;
using System.Threading;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Commands
{
    public class MoveToArchiveCommand : CommandWithUndoBase
    {
        private readonly List<MailItem> items;
        private readonly List<IGrouping<Folder, MailItem>> itemsByFolders;
        private readonly Dictionary<Folder, Folder> archiveFolders;
        /// <summary>
        /// Null unless markAsRead is set; the unread subset is captured at construction, before
        /// anything is flagged.
        /// </summary>
        private readonly List<MailItem>? unread;
        private readonly bool markAsRead;

        public MoveToArchiveCommand(IEnumerable<MailItem> items, bool canUndo, bool markAsRead, bool isUIThread, ILongOperationService longOperationService)
            : base(canUndo, isUIThread, longOperationService, UI_base.MovingItems)
        {
            // Drops null items and items without a folder; items in the All special folder stay
            // only when they carry the "\\Inbox" category.
            this.items = [.. items.Where(item =>
                    item != null &&
                    item.Folder != null &&
                    (
                        item.Folder.SpecialType != SpecialFolderType.All ||
                        item.CategoryNames.Contains("\\Inbox")
                    ))];

            if (markAsRead)
            {
                unread = [.. this.items.Where(item => item.IsUnread)];
            }

            // Each group becomes one Archive call in ExecuteInternal, keyed by the item's current
            // folder.
            itemsByFolders = [.. this.items.GroupBy(m => m.Folder)];

            // The archive folder can be null when the account is not set; the null-forgiving
            // operator only silences the warning, and this map is used solely by the undo
            // operation.
            archiveFolders = itemsByFolders.ToDictionary(g => g.Key, g => FindServerArchiveFolder(g.Key.Account)!);

            this.markAsRead = markAsRead;
        }

        public override bool CanUndo => canUndo && items.Count > 0;

        public override IUndoOperation CreateUndo()
        {
            if (!CanUndo)
                throw new InvalidOperationException("Cannot create Undo");

            // The undo operation receives the filtered items and the folder map as they were at
            // construction.
            return new MoveToArchiveUndoOperation(items, archiveFolders, markAsRead, longOperationService);
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            foreach(var folderItems in itemsByFolders)
            {
                // Sets the HasBeenRead flag on the captured unread items, grouped by their folder.
                unread?.ForEachFolder((f, i) => f.MailItems.SetFlags(i, RenriVel.Storage.MailFlags.HasBeenRead, 0));

                // The archive folder is looked up again here, and a group whose account yields
                // none is left unmoved.
                var archiveFolder = FindServerArchiveFolder(folderItems.Key.Account);

                if (archiveFolder != null)
                    folderItems.Key.MailItems.Archive(folderItems.AsReadOnlyList(), archiveFolder, cancellationToken);
            }
        }

        private static Folder? FindServerArchiveFolder(IAccountWithFolder? account)
        {
            // An unset account short-circuits to null, so GetSpecialFolder is only asked of a set
            // account.
            if (!account.IsSet())
                return null;

            return account?.GetSpecialFolder(SpecialFolderType.Archive, true);
        }
    }

    public class MoveToArchiveUndoOperation : IUndoOperation
    {
        /// <summary>
        /// Items are remembered by persistent ID so they can be found again, through a filtered
        /// folder, after they have moved.
        /// </summary>
        private readonly Dictionary<Folder, List<string>> originalFoldersToPersistentIds;
        private readonly Dictionary<Folder, Folder> originalToTargetFolderMap;
        private readonly ILongOperationService longOperationService;
        private readonly bool markAsUnread;
        /// <summary>
        /// Starts true, so Undo is allowed first; Undo and Redo then flip it to alternate.
        /// </summary>
        private bool beforeUndo = true;

        public MoveToArchiveUndoOperation(
            IEnumerable<MailItem> items,
            Dictionary<Folder, Folder> originalToTargetFolderMap,
            bool markAsUnread,
            ILongOperationService longOperationService)
        {
            // Blank IDs are dropped, so a folder whose items all lack IDs maps to an empty list
            // and is skipped by Undo and Redo.
            originalFoldersToPersistentIds = items
                .GroupBy(i => i.Folder)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(i => i.GetPersistentId()).Where(id => !string.IsNullOrWhiteSpace(id)).ToList()
                );

            this.originalToTargetFolderMap = originalToTargetFolderMap;
            this.longOperationService = longOperationService;
            this.markAsUnread = markAsUnread;
        }

        public bool CanRedo => !beforeUndo;

        public bool CanUndo => beforeUndo;

        public void OnReset()
        {
        }

        public void Redo()
        {
            if (CanRedo)
            {
                var itemsToRestore = Enumerable.Empty<MailItem>();

                foreach (var (getFolder, uids) in originalFoldersToPersistentIds)
                {
                    if (uids.Count == 0)
                        continue;

                    // The ID query comes from the source folder's items and is applied to that
                    // same folder, selecting the items moved back there by Undo.
                    var condition = getFolder.GetItems<MailItem>().GetItemsByPersistentIdsQuery(uids);
                    var providerFolder = getFolder.CreateFilteredFolder(condition, false);

                    itemsToRestore = itemsToRestore.Concat(providerFolder.MailItems!);
                }

                // Runs with canUndo false, and passes markAsUnread into the markAsRead parameter.
                var command = new MoveToArchiveCommand(itemsToRestore, false, markAsUnread, true, longOperationService);

                command.Execute();

                beforeUndo = true;
            }
        }

        public void Undo()
        {
            if (CanUndo)
            {
                foreach (var (originalFolder, targetFolder) in originalToTargetFolderMap)
                {
                    if (originalFoldersToPersistentIds.TryGetValue(originalFolder, out var uids) && uids.Count > 0)
                    {
                        // The query is built from the source folder, but the filtered folder is
                        // created over the archive folder, where the items now sit.
                        var condition = originalFolder.GetItems<MailItem>().GetItemsByPersistentIdsQuery(uids);
                        var providerFolder = targetFolder?.CreateFilteredFolder(condition, false);

                        targetFolder?.MailItems?.MoveRange(providerFolder!.MailItems, originalFolder, CancellationToken.None);
                    }
                }

                beforeUndo = false;
            }
        }
    }
}
