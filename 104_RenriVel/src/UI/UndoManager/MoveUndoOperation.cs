using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenriVel.UI.UndoManager
{
    /// <summary>
    /// Undoes and redoes a move of items between folders, tracking them by persistent id per source
    /// folder. When a move fails, both Undo and Redo are switched off for good.
    /// </summary>
    public class MoveUndoOperation<TItem, TStorageItem> : IUndoOperation where TItem : Item<TItem, TStorageItem>, IPersistentIdProviderForUndo, new() where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        private readonly Dictionary<Folder, Folder> originalToTargetFolderMap;

        private readonly string titleForUndo, titleForRedo;

        private readonly bool hasItems;
        bool exceptionOccured;

        private readonly Dictionary<Folder, List<string>> originalFoldersToPersistentIds = new Dictionary<Folder, List<string>>();

        bool beforeUndo = true;

        private readonly bool markAsRead;
        private readonly ILongOperationService longOperationService;
        private readonly Action<IEnumerable<TItem>> afterUndo;
        private readonly List<TItem> items;

        /// <summary>
        /// Set for a move to the trash: only then is the trash emptied once the undo is gone.
        /// </summary>
        public bool MoveToTrash { get; set; }

        /// <summary>
        /// Runs the moves through <paramref name="longOperationService"/>; a redo marks mail read again when
        /// <paramref name="markAsRead"/> is set, and <paramref name="afterUndo"/> gets the moved items after an undo.
        /// </summary>
        public MoveUndoOperation(IEnumerable<TItem> items, Dictionary<Folder, Folder> originalToTargetFolderMap, bool markAsRead, string titleForUndo, string titleForRedo, ILongOperationService longOperationService, Action<IEnumerable<TItem>> afterUndo)
            : this(items, originalToTargetFolderMap, titleForUndo, titleForRedo)
        {
            this.markAsRead = markAsRead;
            this.longOperationService = longOperationService;
            this.afterUndo = afterUndo;
            this.items = items.ToList();
        }

        private void InitOperation(string name, Action<System.Threading.CancellationToken> operation)
        {
            if (longOperationService != null)
                longOperationService.InitOperation(name, operation);
            else
                FormLongOperation.InitOperation(name, operation);
        }

        public MoveUndoOperation(IEnumerable<TItem> items, Dictionary<Folder, Folder> originalToTargetFolderMap, string titleForUndo, string titleForRedo)
        {
            this.originalToTargetFolderMap = originalToTargetFolderMap;

            foreach (var itemGroup in items.GroupBy(i => i.Folder))
            {
                // Stays false for an empty item list, which keeps the operation from ever being
                // undoable.
                hasItems = true;

                var originalFolder = itemGroup.Key;

                // Special undo handling for Gmail given that the spam folder in Gmail
                // require to delete a message from all other Gmail folders
                if (originalFolder.Account is ImapAccount imapAccount
                   && imapAccount.IMAPConfiguration.ServerType.IsGmail()
                    && originalFolder.SpecialType == SpecialFolderType.Spam)
                {
                    // get ids associated with messages originally marked as Spam,
                    // but still was present in Inbox -> we need to make sure that add
                    // these back to the Inbox during undo, since Inbox is also where the  message
                    // will be brought back, since gmail/imap does not support duplicate UIDs
                    List<string> idsInInboxInitially = new List<string>();

                    // do the same as above but for all other messages moved into Spam
                    List<string> idsInSpamCategoryInitially = new List<string>();


                    foreach (TItem item in itemGroup)
                    {
                        if (item.CategoryNames.Contains(@"\Inbox", StringComparer.OrdinalIgnoreCase))
                            idsInInboxInitially.Add(item.GetPersistentId());
                        else
                            idsInSpamCategoryInitially.Add(item.GetPersistentId());
                    }

                    if (idsInInboxInitially.Count > 0)
                    {
                        // the inbox folder was initialy present
                        Folder inboxFolder = imapAccount.GetSpecialFolder(SpecialFolderType.Inbox, true);


                        // so we won't move it to the Spam folder
                        if (inboxFolder != null)
                        {
                            originalFoldersToPersistentIds[inboxFolder] = idsInInboxInitially;

                            // users have the option to create their own Spam folders, so we need
                            // to make sure the navigation tracks the original spam folder
                            if (ReferenceEquals(this.originalToTargetFolderMap, originalToTargetFolderMap))
                                this.originalToTargetFolderMap = new Dictionary<Folder, Folder>(originalToTargetFolderMap);

                            // Same as the spam case: the Inbox shares the target folder of the
                            // Gmail spam folder, and this throws if that folder has no entry in
                            // the map.
                            this.originalToTargetFolderMap[inboxFolder] = this.originalToTargetFolderMap[originalFolder];
                        }
                        else
                        {
                            // if for some reason the system folder is missing, consider
                            // the class of Spam category of the UndoOperation
                            if (idsInSpamCategoryInitially.Count > 0)
                                idsInSpamCategoryInitially.AddRange(idsInInboxInitially);
                            else
                                idsInSpamCategoryInitially = idsInInboxInitially;
                        }
                    }

                    if (idsInSpamCategoryInitially.Count > 0)
                        originalFoldersToPersistentIds[originalFolder] = idsInSpamCategoryInitially;
                }
                else
                {
                    originalFoldersToPersistentIds[originalFolder] = itemGroup.Select(i => i.GetPersistentId()).ToList();
                }

            }
            this.titleForUndo = titleForUndo;
            this.titleForRedo = titleForRedo;
        }

        public bool CanUndo => hasItems && beforeUndo && !exceptionOccured;
        public bool CanRedo => hasItems && !beforeUndo && !exceptionOccured;


        public void Undo()
        {
            if (CanUndo)
            {
                foreach (var originalFolder in originalFoldersToPersistentIds.Keys)
                {
                    var targetFolder = originalToTargetFolderMap[originalFolder];

                    var searchFilter = new QueryDefinition(originalFolder.GetItems<TItem>().GetItemsByPersistentIdsQuery(originalFoldersToPersistentIds[originalFolder]));

                    Folder filteredTargetFolder = originalToTargetFolderMap[originalFolder].CreateFilteredFolder(searchFilter.Condition, false);

                    // Only starts a long operation when some tracked items are still in the target
                    // folder.
                    if (filteredTargetFolder.GetItems<TItem>().Count > 0)
                    {
                        try
                        {
                            InitOperation(titleForUndo, (cancellationToken) => filteredTargetFolder.GetItems<TItem>().MoveRange(filteredTargetFolder.GetItems<TItem>(), originalFolder));
                        }
                        catch (Exception ex) when (ex is OperationException || ex is TargetInvocationException && ex.InnerException is OperationException)
                        {
                            // Once set, CanUndo and CanRedo both return false.
                            exceptionOccured = true;
                        }
                    }
                }
                // Set even when a folder failed or had nothing to move.
                beforeUndo = false;
                if (items != null)
                    afterUndo?.Invoke(items);
            }
        }

        public void Redo()
        {
            if (CanRedo)
            {
                foreach (var originalFolder in originalFoldersToPersistentIds.Keys)
                {
                    var persistentIds = originalFoldersToPersistentIds[originalFolder];

                    var filterCondition = originalFolder.GetItems<TItem>().GetItemsByPersistentIdsQuery(persistentIds);

                    // Items flagged as deleted are skipped, so redo does not move them again.
                    var filter = new QueryDefinition(
                        BooleanQuery.MatchAll(
                            new NotQuery(new ItemFlagsQuery(ItemFlags.Deleted)),
                            filterCondition));

                    var originalFilteredFolder = originalFolder.CreateFilteredFolder(filter.Condition, false);

                    if (originalFilteredFolder.GetItems<TItem>().Count > 0)
                    {
                        try
                        {
                            if (markAsRead && originalFilteredFolder.GetItems<TItem>() is Storage.Application.Mail.MailItemCollection mailItems)
                                mailItems.MarkAsRead(mailItems.ToList());
                            InitOperation(titleForRedo, (cancellationToken) => originalFilteredFolder.GetItems<TItem>().MoveRange(originalFilteredFolder.GetItems<TItem>(), originalToTargetFolderMap[originalFolder]));
                        }
                        catch (OperationException) when (exceptionOccured = true) { }
                    }
                }
                beforeUndo = true;
            }
        }

        public void OnReset()
        {
            // Notes skip trash clearing. For other item types the trash is emptied once the undo
            // of a move to the trash is gone, because the move can no longer be undone from it.
            if (typeof(TItem) != typeof(Storage.Application.Note.NoteItem) && (MoveToTrash || items == null))
            {
                ClearTrash();
            }
        }

        private void ClearTrash()
        {
            // Always the trash of the fallback mail account, whatever account the items came from.
            Folder trash = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Trash);
            // Clears only when the trash folder holds this item type.
            if (trash.SupportsItems<TItem>())
                trash.GetItems<TItem>().Clear();
        }
    }


}
