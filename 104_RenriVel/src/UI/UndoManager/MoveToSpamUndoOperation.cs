using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.UI.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.UndoManager
{
    /// <summary>
    /// Records which messages were moved to spam from which folder, so that Undo can move them back
    /// and Redo can send them to spam again. Undo is allowed first; after that the two alternate.
    /// </summary>
    public class MoveToSpamUndoOperation : IUndoOperation
    {
        private readonly Dictionary<Folder, Folder> spamFoldersBySourceFolders;

        private readonly Dictionary<Folder, List<string>> originalFoldersToPersistentIds = new Dictionary<Folder, List<string>>();

        bool beforeUndo = true;


        private readonly MoveOutFromSpamCommand.MoveToInboxType type;

        public MoveToSpamUndoOperation(IEnumerable<MailItem> items, Dictionary<Folder, Folder> spamFoldersBySourceFolders, MoveOutFromSpamCommand.MoveToInboxType type)
        {
            this.spamFoldersBySourceFolders = spamFoldersBySourceFolders;

            foreach (var itemGroup in items.GroupBy(i => i.Folder))
            {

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


                    foreach (var item in itemGroup)
                    {
                        // Label names are compared without case, so "\INBOX" and "\inbox" both
                        // count as the Inbox.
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
                            if (ReferenceEquals(this.spamFoldersBySourceFolders, spamFoldersBySourceFolders))
                                this.spamFoldersBySourceFolders = new Dictionary<Folder, Folder>(spamFoldersBySourceFolders);

                            // Items that still carried the \Inbox label are restored to the Inbox,
                            // so the Inbox must map to the same spam folder the original spam
                            // folder maps to; this throws if the original folder has no entry.
                            this.spamFoldersBySourceFolders[inboxFolder] = this.spamFoldersBySourceFolders[originalFolder];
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

                    // An empty list is never stored, so Undo and Redo never build a query for a
                    // folder with no items.
                    if (idsInSpamCategoryInitially.Count > 0)
                        originalFoldersToPersistentIds[originalFolder] = idsInSpamCategoryInitially;
                }
                else
                {
                    // Outside the Gmail spam case, all items of a folder are tracked under that
                    // folder, keyed by persistent id rather than by object, because the objects
                    // change when a message moves.
                    originalFoldersToPersistentIds[originalFolder] = itemGroup.Select(i => i.GetPersistentId()).ToList();
                }

            }

            this.type = type;
        }

        public bool CanRedo
        {
            get
            {
                return !this.beforeUndo;
            }
        }

        public bool CanUndo
        {
            get
            {
                return this.beforeUndo;
            }
        }

        public void OnReset()
        {
        }

        public void Redo()
        {
            if (CanRedo)
            {
                var itemsFromSpamFolders = Enumerable.Empty<MailItem>();

                foreach (var (originalFolder, persistentIds) in originalFoldersToPersistentIds)
                {
                    // Redo searches the original folders, where Undo put the items back. Ids that
                    // no longer match anything simply give no items.
                    var searchFilter = new QueryDefinition(originalFolder.GetItems<MailItem>().GetItemsByPersistentIdsQuery(persistentIds));

                    Folder filteredSpamFolder = originalFolder.CreateFilteredFolder(searchFilter.Condition, false);

                    itemsFromSpamFolders = itemsFromSpamFolders.Concat(filteredSpamFolder.MailItems);
                }



                // The stored inbox type is cast to the spam command's enum, so the two enums must
                // keep matching values.
                MoveToSpamCommand.Create(itemsFromSpamFolders, false, false, true, new LongOperationService(), Program.MailFilterManager.UserRules, (MoveToSpamCommand.MoveToSpamType)this.type).Execute();


                this.beforeUndo = true;
            }
        }

        public void Undo()
        {
            if (CanUndo)
            {
                var itemsMovedBacks = new Dictionary<MailItem, Folder>();

                foreach (var (originalFolder, persistentIds) in originalFoldersToPersistentIds)
                {
                    // Throws if a tracked folder has no spam folder mapped; the constructor adds
                    // the Inbox mapping for exactly this lookup.
                    Folder spamFolder = spamFoldersBySourceFolders[originalFolder];

                    var searchFilter = new QueryDefinition(originalFolder.GetItems<MailItem>().GetItemsByPersistentIdsQuery(persistentIds));

                    Folder filteredSpamFolder = spamFolder.CreateFilteredFolder(searchFilter.Condition, false);


                    // Each item is keyed to the folder it should return to, and this map tells the
                    // command where to put each one.
                    foreach (MailItem movedBackItem in filteredSpamFolder.MailItems)
                        itemsMovedBacks[movedBackItem] = originalFolder;
                }

                new MoveOutFromSpamCommand(itemsMovedBacks.Keys, null, type, MoveOutFromSpamCommand.TargetLocation.MoveToOriginalFolders, itemsMovedBacks, true, new LongOperationService(), Program.MailFilterManager.UserRules, RenriVel.Resources.UI.Forms.MovingItems).Execute();

                // The flag flips even if no items were found, so the next action offered is Redo.
                this.beforeUndo = false;
            }
        }

    }


}
