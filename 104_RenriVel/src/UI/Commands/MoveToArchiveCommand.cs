/*
 * Archives mail by moving each item from its folder into the server archive folder of that
 * folder's account, with optional undo. The constructor filters the items, groups them by folder
 * and records the archive folder per source folder for the undo operation. ExecuteInternal looks
 * up the archive folder again for each group and archives the whole group in one call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using RenriVel.Accounts;

namespace RenriVel.UI.Commands
{
    public class MoveToArchiveCommand : CommandWithUndoBase
    {
        private readonly List<Storage.Application.Mail.MailItem> items;
        private readonly List<IGrouping<Storage.Application.Folder, Storage.Application.Mail.MailItem>> itemsByFolders;
        private readonly Dictionary<Storage.Application.Folder, Storage.Application.Folder> archiveFolders;

        public MoveToArchiveCommand(IEnumerable<Storage.Application.Mail.MailItem> items, bool canUndo, bool isUIThread,
            ILongOperationService longOperationService) : base(canUndo, isUIThread, longOperationService, Resources.UI.Forms.MovingItems)
        {
            // Only applicable for non-archive items
            this.items = items.Where(item => item != null && item.Folder != null
                && (item.Folder.SpecialType != Storage.Application.SpecialFolderType.Archive ||
                    item.CategoryNames.Contains("\\Inbox", System.StringComparer.OrdinalIgnoreCase)))
                .ToList();

            // The filter drops null items and items without a folder. An item already in an
            // Archive folder is kept only when it carries the "\Inbox" category, compared
            // case-insensitively.
            itemsByFolders = items.GroupBy(m => m.Folder).ToList();
            // The lookup can yield null for an account without a server archive folder, and such
            // entries are still stored for the undo.
            archiveFolders = itemsByFolders.ToDictionary(g => g.Key /* this is item folder */, g => UIUtils.FindServerArchiveFolder(g.Key?.Account));
        }

        /// <summary>
        /// Undo is offered only when it was enabled and at least one item passed the filter.
        /// </summary>
        public override bool CanUndo => canUndo && items.Count > 0;

        public override UndoManager.IUndoOperation CreateUndo()
        {
            if (!CanUndo)
            {
                throw new System.InvalidOperationException("Cannot create Undo");
            }

            return new UndoManager.MoveToArchiveUndoOperation(items, archiveFolders);
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            foreach (IGrouping<Storage.Application.Folder, Storage.Application.Mail.MailItem> g in itemsByFolders)
            {
                // Groups whose account has no server archive folder are skipped without error.
                Storage.Application.Folder archiveFolder = UIUtils.FindServerArchiveFolder(g.Key?.Account);

                if (archiveFolder != null)
                {
                    g.Key.MailItems.Archive(g, archiveFolder, cancellationToken);
                }
            }
        }
    }
}
