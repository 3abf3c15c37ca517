/*
 * Undoable command that deletes items, either by moving them to their folder's trash or by
 * removing them outright. Init groups the items by folder and sorts each group into itemsForTrash,
 * with a resolved trash folder per source folder, or into itemsForDirectRemoval. When no trash
 * folder is found, it may ask the caller through a callback. ExecuteInternal optionally marks
 * unread mail as read, then moves and removes, counting processed items. Create blocks on Init
 * while CreateAsync awaits it. CreateUndo must run before ExecuteInternal, because execution
 * clears itemsForTrash and CanUndo then becomes false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.UI.UndoManager;

namespace RenriVel.UI.Commands;

public class MoveToTrashCommand<TItem, TStorageItem> : CommandWithUndoBase
    where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, IPersistentIdProviderForUndo, new()
    where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
{
    private List<TItem> itemsForTrash;
    private readonly List<TItem> itemsForDirectRemoval = [];
    /// <summary>
    /// Maps each source folder to the trash folder chosen for it in Init.
    /// </summary>
    private readonly Dictionary<Folder, Folder> trashFolders = [];
    /// <summary>
    /// Non-null only when markAsRead is set and TItem is MailItem; Init turns an empty list back to
    /// null.
    /// </summary>
    private List<MailItem>? unread;
    private readonly bool markAsRead;
    private readonly Action<IEnumerable<TItem>>? afterUndo;
    public int processedItems = 0;

    /// <summary>
    /// Reflects the lists built by Init; it drops to zero once ExecuteInternal has cleared them.
    /// </summary>
    public override int ItemsToProcess => itemsForDirectRemoval.Count + itemsForTrash.Count;
    public override int ProcessedItems => processedItems;

    public static MoveToTrashCommand<TItem, TStorageItem> Create(IEnumerable<TItem> items,
        bool canUndo, bool deletePermanently, bool isUIThread, bool markAsRead,
        ILongOperationService longOperationService,
        Func<string, string, bool>? noTrashFolderFound = null,
        Action<IEnumerable<TItem>>? afterUndo = null)
    {
        MoveToTrashCommand<TItem, TStorageItem> c = new(canUndo, isUIThread, markAsRead, longOperationService, afterUndo);
        // Blocks the calling thread until Init, including any asynchronous work, finishes.
        c.Init(items, deletePermanently, noTrashFolderFound).ConfigureAwait(false).GetAwaiter().GetResult();
    
        return c;
    }

    public static async Task<MoveToTrashCommand<TItem, TStorageItem>> CreateAsync(IEnumerable<TItem> items,
        bool canUndo, bool deletePermanently, bool isUIThread, bool markAsRead, ILongOperationService longOperationService,
        Func<string, string, Task<bool>>? noTrashFolderFoundAsync = null,
        Action<IEnumerable<TItem>>? afterUndo = null)
    {               
        MoveToTrashCommand<TItem, TStorageItem> command = new(canUndo, isUIThread, markAsRead, longOperationService, afterUndo);
        await command.Init(items, deletePermanently, noTrashFolderFoundAsync: noTrashFolderFoundAsync);

        return command;
    }

    private MoveToTrashCommand(bool canUndo, bool isUIThread, bool markAsRead, 
        ILongOperationService longOperationService,
        Action<IEnumerable<TItem>>? afterUndo = null) 
        : base(canUndo, isUIThread, longOperationService, UI_base.RemovingItems)
    {
        this.afterUndo = afterUndo;
        this.markAsRead = markAsRead;

        if (markAsRead && typeof(TItem) == typeof(MailItem))
        {
            unread = [];
        }
    }

    private async Task Init(IEnumerable<TItem> items,
        bool deletePermanently,
        Func<string, string, bool>? noTrashFolderFound = null,
        Func<string, string, Task<bool>>? noTrashFolderFoundAsync = null)
    {
        // Only presizes the list from a known count; the items are added later by folder group.
        switch (items)
        {
            case IReadOnlyCollection<TItem> { } irc:
                itemsForTrash = new(irc.Count);
                break;
            case ICollection<TItem> { } ic:
                itemsForTrash = new(ic.Count);
                break;
            default:
                itemsForTrash = [];
                break;
        }

        foreach (IGrouping<Folder, TItem> group in items.GroupBy(i => i.Folder))
        {
            Folder f = group.Key;

            //ghost items are not actively managed
            if (f.IsReadOnly ||
                f.IsGhost)
            {
                // Items in read-only or ghost folders are neither trashed nor removed.
                continue;
            }

            // Permanent deletes, folders without a set account, and items already in trash or spam
            // skip the trash and are removed, with ghost items left out.
            if (deletePermanently ||
                !AccountExtensions.IsSet(f.Account) ||
                f.IsTrashSubfolder ||
                f.IsSpamSubfolder)
            {
                itemsForDirectRemoval.AddRange(group.Where(i => !i.IsGhost));
                continue;
            }

            bool confirmed = true;
            Folder? trashFolder = null;

            try
            {
                // A missing trash folder surfaces as an exception and is handled by the catch
                // below.
                trashFolder = f.GetSpecialFolderWithFallback(SpecialFolderType.Trash, f.Type);
                
                // A trash folder on another account needs permission. "Local Folders" and
                // "Archive" configurations use the local-folders rule and any other account uses
                // the cross-account rule. A denied group is skipped entirely, with no removal
                // either.
                if (trashFolder.Account != group.Key.Account)
                {
                    string configurationUID = trashFolder.Account.Configuration.ConfigurationUID;

                    if (configurationUID == "Local Folders" || configurationUID == "Archive")
                    {
                        if (!group.Key.Account.IsMoveOrCopyToLocalFoldersAllowed<TItem>())
                        {
                            continue;
                        }
                    }
                    else if (!group.Key.Account.IsMoveOrCopyToOtherAccountsAllowed<TItem>())
                    {
                        continue;
                    }
                }
            }
            catch
            {
                //Special folder not found
                if (noTrashFolderFoundAsync != null) 
                { 
                    // The asynchronous callback takes precedence over the synchronous one. With
                    // neither, mail items are kept, while other item types fall through to direct
                    // removal because confirmed stays true and trashFolder is null.
                    confirmed = await noTrashFolderFoundAsync(f.DisplayName, RenriVel.Resources.Storage.Application.Mail.TrashName); 
                }
                else if (noTrashFolderFound != null)
                { 
                    confirmed = noTrashFolderFound(f.DisplayName, RenriVel.Resources.Storage.Application.Mail.TrashName); 
                }
                else if (typeof(TItem) == typeof(MailItem))
                {
                    confirmed = false;
                }
            }

            if (confirmed && trashFolder != null)
            {
                trashFolders[f] = trashFolder;
                itemsForTrash.AddRange(group.Where(i => !i.IsGhost));

                // The cast holds because unread is non-null only when TItem is MailItem.
                unread?.AddRange((IEnumerable<MailItem>)group.Where(i => ((MailItem)(object)i).IsUnread));
            }
            else if (confirmed && trashFolder == null)
            {
                // Confirmed with no trash folder means the group is deleted permanently.
                itemsForDirectRemoval.AddRange(group.Where(i => !i.IsGhost));
            }

            trashFolder = null;
        }

        // A null list lets ExecuteInternal skip the mark-as-read step.
        if (unread?.Count == 0)
        {
            unread = null;
        }
    }

    /// <summary>
    /// Undo is offered only when at least one item is moved to trash; direct removals cannot be
    /// undone.
    /// </summary>
    public override bool CanUndo => canUndo && itemsForTrash.Count > 0;
    public override IUndoOperation CreateUndo()
    {
        if (!CanUndo)
        {
            throw new InvalidOperationException("Cannot create Undo");
        }

        return new MoveUndoOperation<TItem, TStorageItem>(
            itemsForTrash, trashFolders,
            markAsRead, RenriVel.Resources.UI_base.MovingItems, RenriVel.Resources.UI_base.RemovingItems, 
            longOperationService,
            afterUndo) { MoveToTrash = true };
    }

    protected override void ExecuteInternal(CancellationToken cancellationToken)
    {
        try
        {
            //mark as read before trash moving in order to update the folder counters
            if (unread != null)
            {
                unread.ForEachFolder((f, i) => f.MailItems.MarkAsRead(i));
            }

            // Uses the trash folder recorded in Init and looks one up again only for a folder
            // missing from the map.
            itemsForTrash.ForEachFolder((f, i) => f.GetItems<TItem>().MoveRange(i, trashFolders.TryGetValue(f, out Folder? folder) ? 
                folder : f.GetSpecialFolderWithFallback(SpecialFolderType.Trash, f.Type), cancellationToken));
            // Counted only after every move succeeds; if a move throws, none of these items are
            // counted.
            processedItems += itemsForTrash.Count;
        }
        finally
        {
            // Clears the list even on failure. An exception from the move still propagates, so the
            // direct-removal step below does not run.
            itemsForTrash.Clear();
        }

        try
        {
            itemsForDirectRemoval.ForEachFolder((f, i) => f.GetItems<TItem>().RemoveRange(i, cancellationToken));
            // As above, the removal count is added only after all removals complete.
            processedItems += itemsForDirectRemoval.Count;
        }
        finally
        {
            itemsForDirectRemoval.Clear();
        }
    }
}
