/*
 * Keeps a per-account index of attachment records in step with changes to mail, events, tasks,
 * contacts and notes, and fills those records with extracted text or image thumbnails in the
 * background. Repository events and a one-time startup scan write parent item oids into each
 * account's indexing queue. An "items" background activity reads the queues and rebuilds the
 * records, then wakes a "full text" activity that extracts content in rounds of at most 100 items.
 * Two NSBackgroundActivityScheduler instances drive the rounds, and a shared lock with
 * scheduled/requested flags turns a trigger that arrives during a round into one more round, so it
 * is not lost. A crash marker persisted around each extraction lets the next start skip an
 * attachment that brought the process down, and subclasses supply marker persistence, thumbnails,
 * link credentials and the user agent.
 */
using Foundation;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.IndexedAttachment;
using RenriVel.Storage.IndexedAttachment.Data;
using RenriVel.Storage.IndexedAttachment.Query;
using RenriVel.Storage.Query;
using RenriVel.Streams;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime;
using System.Threading;

namespace RenriVel.Storage.AttachmentIndexer
{
    /// <summary>
    /// Base for platform indexers. The constructor starts the startup scan on the thread pool and
    /// schedules both activities, and UninitializeInternal stops them.
    /// </summary>
    public abstract class BaseAttachmentIndexer
    {
        /// <summary>
        /// Not readonly because UninitializeInternal disposes it and sets it to null. A null value
        /// makes later uninitialize calls return early.
        /// </summary>
        private AccountRepositoryHelper repositoryHelper;

        private readonly AccountManager accountManager;
        private readonly IItemIndexer itemIndexer;
        /// <summary>
        /// Chooses the extraction path in ProcessIAttachment and ProcessMimePartAttachment, and is
        /// disposed on uninitialize.
        /// </summary>
        private readonly RenriVel.Indexer.Contracts.IExternalItemIndexerClient? externalItemIndexerClient;
        private readonly Settings.Settings settings;

        /// <summary>
        /// Sent as the user-agent header when a linked attachment is downloaded.
        /// </summary>
        protected abstract string UserAgent { get; }
        /// <summary>
        /// Static, so one UninitializeInternal call makes ShouldGiveUpItems and
        /// ShouldGiveUpFullText true, and StoreIndexingItem a no-op, for every instance in the
        /// process. Nothing resets it.
        /// </summary>
        private static bool uninitializing;

        /// <summary>
        /// Persists the marker string built by the public StoreIndexingItem overload below.
        /// </summary>
        protected abstract void StoreIndexingItem(string storeString);
        /// <summary>
        /// Produces the thumbnail for attachments whose content type contains "image".
        /// </summary>
        protected abstract ScatteredMemoryStream ConvertImageThumbnailStream(string fileName, Stream input);
        /// <summary>
        /// Supplies the host the credentials belong to, and GetStreamFromAttachmentItem only
        /// applies them when the link's host matches. The item passed in may be null when the
        /// parent could not be rebuilt.
        /// </summary>
        protected abstract void GetCredentials(IAttachmentsItem item, out string host, out RenriVel.Accounts.ICredentials credentials);

        /// <summary>
        /// Caps each full-text round. FullTextHandler also takes a round that reaches exactly this
        /// count as a sign that more items may be waiting.
        /// </summary>
        private const int maxBatchSize = 100;
        /// <summary>
        /// A queue batch is yielded once its record list grows past this size, so at 1001 or more
        /// records.
        /// </summary>
        private const int queueProcessingBatchSize = 1000;

        /// <summary>
        /// The handlers write these from the scheduler's ShouldDefer at the start of each round,
        /// and ShouldGiveUpItems / ShouldGiveUpFullText read them so long loops can stop early when
        /// the system asks for deferral.
        /// </summary>
        private bool itemsShouldDefer = false;
        private bool ftextShouldDefer = false;
        /// <summary>
        /// Guards the four scheduled/requested flags below, which trigger callers and handler
        /// threads share.
        /// </summary>
        private object scheduleLock = new object();

        /// <summary>
        /// The item recorded as being extracted when the previous process ended. It is compared in
        /// ProcessFullTextExtraction and set to null once reported, so it is handled at most once
        /// per start.
        /// </summary>
        private IndexingItem? crashedIndexedItem;
        /// <summary>
        /// Static. It is set before each extraction, consulted by StoreIndexingItem(null), and
        /// passed to the in-process extractor.
        /// </summary>
        private static IndexingItem? lastIndexedItem;

        private NSBackgroundActivityScheduler? itemsScheduler, ftextScheduler;

        /// <summary>
        /// Scheduled means a handler is pending or running for that activity. Requested means work
        /// was asked for since the handler last started a round. Reschedule sets both flags, and a
        /// handler only clears Scheduled when no request arrived during its round.
        /// </summary>
        private bool isItemsScheduled, isFtextScheduled;
        private bool isItemsRequested, isFtextRequested;

        /// <summary>
        /// Seconds. The long values plan the first rounds at construction, and the short ones are
        /// used by TriggerIndexItems and TriggerFullText so that new work runs within a few
        /// seconds.
        /// </summary>
        private const double interval = 60, tolerance = 20;
        private const double shortInterval = 5, shortTolerance = 4;
        private const NSQualityOfService qos = NSQualityOfService.Background;
        private const NSQualityOfService shortQos = NSQualityOfService.Background;

        /// <param name="externalItemIndexerClient">The out-of-process text extractor; null to extract text in this process.</param>
        protected BaseAttachmentIndexer(AccountManager accountManager, IItemIndexer itemIndexer, RenriVel.Indexer.Contracts.IExternalItemIndexerClient? externalItemIndexerClient,
            Settings.Settings settings, string crashedIndexedItemString, bool reindex = false)
        {
            this.accountManager = accountManager;
            this.itemIndexer = itemIndexer;
            this.externalItemIndexerClient = externalItemIndexerClient;
            this.settings = settings;

            // AccountRepositoryHelper calls RegisterRepository as accounts become available, which
            // hooks that account's repository events.
            repositoryHelper = new AccountRepositoryHelper(accountManager, RegisterRepository, UnregisterRepository);
            // Loads the marker left by a previous run before any extraction can start.
            crashedIndexedItem = IndexingItem.CreateFromString(crashedIndexedItemString);

            // The startup scan queries every account, so it runs on a pool thread and the
            // constructor returns without waiting. The queue entries it writes are picked up by
            // the items round scheduled next.
            ThreadPool.QueueUserWorkItem(_ => StartUpIndex(reindex));

            // Creates both schedulers and plans their first rounds after about 60 seconds.
            Schedule();
        }

        private void RegisterRepository(IAccountWithFolder account, Folder folder)
        {
            // Hooks attachment and mail events so that changes reach the indexing queue.
            AddAllHandlers(account);
        }

        private static void UnregisterRepository(IAccountWithFolder account, Folder folder)
        {
        }

        /// <summary>
        /// Maps an attachment's parent type to the queue's item type. Only the four listed types
        /// are mapped, and any other value throws ArgumentException out of the event handler that
        /// called it.
        /// </summary>
        private static ItemType GetItemTypeFromAttachmentType(Attachment.AttachmentsItemType attachmentType) => attachmentType switch
        {
            Attachment.AttachmentsItemType.Task => ItemType.Task,
            Attachment.AttachmentsItemType.Contact => ItemType.Contact,
            Attachment.AttachmentsItemType.Note => ItemType.Note,
            Attachment.AttachmentsItemType.Event => ItemType.Event,
            _ => throw new ArgumentException(),
        };

        /// <summary>
        /// Turns repository events into indexing work. Added and removed items become queue entries
        /// for the parent item, followed by TriggerIndexItems. Downloaded mail content re-enables
        /// full-text extraction, followed by TriggerFullText.
        /// </summary>
        private void AddAllHandlers(IAccountWithFolder account)
        {
            // Every handler below writes the queue through this repository, so they rely on the
            // account using the database-backed indexed attachment repository.
            var indexedAttachmentRepository = account.ItemRepositories.IndexedAttachmentRepository as DbIndexedAttachmentRepository;

            if (account.ItemRepositories.AttachmentRepository != null)
            {
                account.ItemRepositories.AttachmentRepository.AddedItems +=
                (sender, e) =>
                {
                    // Groups parent oids by item type so that each type needs one AddToQueue call.
                    // For example, two attachments on task 7 and one on note 9 give {Task: [7, 7],
                    // Note: [9]} and two calls.
                    var itemTypeToOids = new Dictionary<int, List<ulong>>();
                    foreach (var attachment in e.Items)
                    {
                        var itemType = (int)GetItemTypeFromAttachmentType(attachment.Type);
                        if (!itemTypeToOids.ContainsKey(itemType))
                            itemTypeToOids[itemType] = new List<ulong>();
                        // The parent's oid is queued, not the attachment's, because ProcessQueue
                        // rebuilds every record of that parent from the parent item.
                        itemTypeToOids[itemType].Add(attachment.AttachmentsItemOid);
                    }

                    foreach (var pair in itemTypeToOids)
                    {
                        indexedAttachmentRepository.AddToQueue(pair.Key, QueueAction.Add, pair.Value);
                    }

                    TriggerIndexItems();
                };

                account.ItemRepositories.AttachmentRepository.RemovedItems +=
                (sender, e) =>
                {
                    var itemTypeToOids = new Dictionary<int, List<ulong>>();
                    foreach (var attachment in e.Items)
                    {
                        var itemType = (int)GetItemTypeFromAttachmentType(attachment.Type);
                        if (!itemTypeToOids.ContainsKey(itemType))
                            itemTypeToOids[itemType] = new List<ulong>();
                        itemTypeToOids[itemType].Add(attachment.AttachmentsItemOid);
                    }

                    foreach (var pair in itemTypeToOids)
                    {
                        // A removed attachment queues a Remove for its parent, and ProcessQueue
                        // then deletes the parent's records without recreating them.
                        indexedAttachmentRepository.AddToQueue(pair.Key, QueueAction.Remove, pair.Value);
                    }

                    TriggerIndexItems();
                };
            }

            if (account.ItemRepositories.MailRepository != null)
            {
                account.ItemRepositories.MailRepository.AddedItems +=
                (sender, e) =>
                {
                    // Only mails carrying the HasAttachments flag are queued. Others have no
                    // attachments to index.
                    var mails = e.Items
                        .Where(m => m.Flags.HasFlag(MailFlags.HasAttachments))
                        .Select(i => i.Oid)
                        .ToArray();

                    // Nothing is queued or scheduled when none of the mails carry the flag.
                    if (!mails.Any()) return;

                    indexedAttachmentRepository.AddToQueue((int)ItemType.Mail, QueueAction.Add, mails);

                    TriggerIndexItems();
                };

                account.ItemRepositories.MailRepository.RemovedItems +=
                (sender, e) =>
                {
                    // Uses the same flag filter as for added mails, since a removed mail without
                    // the flag has no records to delete.
                    var mails = e.Items
                        .Where(m => m.Flags.HasFlag(MailFlags.HasAttachments))
                        .Select(i => i.Oid)
                        .ToArray();

                    if (!mails.Any()) return;

                    indexedAttachmentRepository.AddToQueue((int)ItemType.Mail, QueueAction.Remove, mails);

                    TriggerIndexItems();
                };

                account.ItemRepositories.MailRepository.AttachmentDownloaded +=
                (sender, e) =>
                {
                    // Oids of the mails whose content was downloaded; these are the parent item
                    // ids matched below.
                    var items = e.Items
                        .Select(i => i.Oid)
                        .ToList();

                    // A downloaded mail body makes its MIME attachments extractable. ContentNotDownloaded
                    // is cleared on the matching items, so the full-text query selects them again.
                    var folder = accountManager.GlobalFolders.AllIndexedAttachmentsFolder(account);
                    var queryDefinition = new QueryDefinition(
                        BooleanQuery.MatchAll(
                            new IndexedAttachmentFlagsQuery(IndexedAttachmentFlags.ContentNotDownloaded),
                            new ParentItemsQuery(items)));

                    // Walks each folder of the account's all-indexed-attachments view, so matching
                    // records in any of them get the flag cleared.
                    foreach (var filteredFolder in folder.QueryTextAndFolders?.Folders ?? Array.Empty<Folder>())
                    {
                        foreach (var item in filteredFolder.CreateFilteredFolder(queryDefinition).IndexedAttachmentItems)
                        {
                            item.Flags &= ~IndexedAttachmentFlags.ContentNotDownloaded;
                        }
                    }

                    // Wakes the full-text activity so the re-enabled records are extracted soon.
                    TriggerFullText();
                };
            }
        }

        /// <summary>
        /// Stops indexing. A second call returns at once because repositoryHelper is null after the
        /// first.
        /// </summary>
        protected void UninitializeInternal()
        {
            if (repositoryHelper == null)
                return;

            // Set first so that any round in progress sees ShouldGiveUp* and returns at its next
            // check.
            uninitializing = true;

            // Invalidates both schedulers so no new rounds start.
            Unschedule();
            repositoryHelper.Dispose();
            repositoryHelper = null;
            externalItemIndexerClient?.Dispose();
        }

        /// <summary>
        /// One items round: drains every account's queue into attachment records and reports
        /// whether any queue had entries. ProcessQueue always yields a final batch, so the result
        /// is true whenever some account's queue was non-empty, even if every entry failed.
        /// </summary>
        private bool DoIndexingItemsInternal()
        {
            var itemsAreIndexed = false;

            try
            {
                foreach (var account in repositoryHelper.Accounts)
                {
                    // Accounts not yet reached keep their queue entries for a later round.
                    if (ShouldGiveUpItems)
                    {
                        break;
                    }

                    // Uses the account's IndexedAttachments folder when present, otherwise its all-items
                    // folder.
                    Folder folder = account.GetSpecialFolder(SpecialFolderType.IndexedAttachments) ?? account.FolderCache.AllItemFolder;
                    if (account.ItemRepositories.IndexedAttachmentRepository == null)
                    {
                        continue;
                    }

                    var indexedAttachmentItems = folder.IndexedAttachmentItems;
                    var indexedAttachmentRepository = account.ItemRepositories.IndexedAttachmentRepository as DbIndexedAttachmentRepository;

                    // Reads the whole queue into an array up front, so entries queued by event
                    // handlers during this round are left for the next round.
                    var indexedQueue = indexedAttachmentRepository.ReadQueue().ToArray();
                    if (!indexedQueue.Any())
                    {
                        continue;
                    }

                    // ProcessQueue is lazy, so each batch is stored and its queue entries removed
                    // here before the iterator processes further entries.
                    foreach (var itemsToBeAdded in ProcessQueue(indexedQueue, account, indexedAttachmentRepository))
                    {
                        // Each record is stored in its parent item's folder, where the account's
                        // all-items search finds it; a search folder cannot store items.
                        foreach (var byFolder in itemsToBeAdded.Items.GroupBy(i => i.DataObject.ParentItemFolderId))
                            (account.FolderCache.GetFolder(byFolder.Key)?.IndexedAttachmentItems ?? indexedAttachmentItems).AddRange(byFolder.ToList());
                        itemsAreIndexed = true;

                        // Queue entries are removed only after their records are added. If the
                        // process stops in between, the entries stay queued, and reprocessing
                        // starts with RemoveByParentItem, so records are not duplicated.
                        foreach (var type in itemsToBeAdded.QueueItems)
                        {
                            foreach (var action in type.Value)
                                indexedAttachmentRepository.RemoveFromQueue(type.Key, action.Key, action.Value);
                        }
                    }
                }
            }
            catch
            { }

            // Reached even after an exception above, so records stored before it still get their
            // content extracted.
            if (itemsAreIndexed)
                TriggerFullText();

            return itemsAreIndexed;
        }

        /// <summary>
        /// Snapshot of one batch. Items is copied to an array and QueueItems to a new outer
        /// dictionary, because ProcessQueue clears its own collections right after yielding.
        /// </summary>
        private class QueueProcessingResult
        {
            public IEnumerable<IndexedAttachmentItem> Items { get; }
            public ProcessedQueueItems QueueItems { get; }

            public QueueProcessingResult(IEnumerable<IndexedAttachmentItem> items, ProcessedQueueItems queueItems)
            {
                Items = items.ToArray();
                // The copy shares the inner dictionaries. Clear in ProcessQueue only empties the
                // source's outer dictionary, and later Adds create new inner ones, so the snapshot
                // keeps its entries.
                QueueItems = new ProcessedQueueItems(queueItems);
            }
        }

        /// <summary>
        /// Turns queue entries into attachment records, yielding them in batches together with the
        /// entries that produced them. Every entry first deletes its parent's existing records. Add
        /// entries then create fresh records from the parent item, and Remove entries create none.
        /// </summary>
        private IEnumerable<QueueProcessingResult> ProcessQueue(
            IEnumerable<IndexingQueueRepositoryItem> queue, IAccountWithFolder account,
            DbIndexedAttachmentRepository indexedAttachmentRepository)
        {
            var queueItems = new ProcessedQueueItems();
            var items = new List<IndexedAttachmentItem>();

            foreach (var itemToProcess in queue)
            {
                // The check runs before the next entry, so a batch can exceed the limit by
                // whatever one entry added. For example, 990 records plus a mail with 15
                // attachments gives a batch of 1005.
                if (items.Count > queueProcessingBatchSize)
                {
                    yield return new QueueProcessingResult(items, queueItems);
                    items.Clear();
                    queueItems.Clear();
                }

                // Breaking here still reaches the final yield, so finished work is stored and
                // unprocessed entries stay queued.
                if (ShouldGiveUpItems)
                {
                    break;
                }

                try
                {
                    // Recorded before any work, so an entry whose processing throws below is still
                    // returned and removed from the queue.
                    queueItems.Add(itemToProcess.ItemType, itemToProcess.Action, itemToProcess.ItemOid);
                    var itemType = (ItemType)itemToProcess.ItemType;
                    // Deleting first makes a repeated Add entry replace the parent's records
                    // rather than add to them.
                    indexedAttachmentRepository.RemoveByParentItem(itemToProcess.ItemOid, (int)itemType);

                    if (itemToProcess.Action == QueueAction.Add)
                    {
                        switch (itemType)
                        {
                            case ItemType.Mail:
                                items.AddRange(IndexedAttachmentItem.CreateCollectionFromMail(
                                    account, itemToProcess.ItemOid));
                                break;

                            case ItemType.Event:
                                items.AddRange(IndexedAttachmentItem.CreateCollectionFromEvent(
                                    account, itemToProcess.ItemOid));
                                break;

                            case ItemType.Task:
                                items.AddRange(IndexedAttachmentItem.CreateCollectionFromTask(
                                    account, itemToProcess.ItemOid));
                                break;

                            case ItemType.Contact:
                                items.AddRange(IndexedAttachmentItem.CreateCollectionFromContact(
                                    account, itemToProcess.ItemOid));
                                break;

                            case ItemType.Note:
                                items.AddRange(IndexedAttachmentItem.CreateCollectionFromNote(
                                    account, itemToProcess.ItemOid));
                                break;

                            default:
                                // An unknown type throws, and the empty catch below moves on to
                                // the next entry.
                                throw new ArgumentException("Unknown type");
                        }
                    }
                }
                catch
                { }
            }

            // Final batch, possibly empty. It always comes, so the caller sees at least one result
            // for a non-empty queue.
            yield return new QueueProcessingResult(items, queueItems);
        }

        /// <summary>
        /// One-time scan that queues every item flagged HasAttachments. It runs when reindex is
        /// requested or the stored setting says the scan never completed.
        /// </summary>
        private void StartUpIndex(bool reindex)
        {
            // Lowers the priority of this pool thread for the duration of the scan.
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;

            if (reindex || !settings.IndexedAttachmentInitialScan)
            {
                var queryDefinition = new QueryDefinition(
                    new ItemFlagsQuery(ItemFlags.HasAttachments));

                // &= on bool does not short-circuit, so all five scans run even after one fails.
                bool allSuccess = true;
                allSuccess &= StartUpIndexMails(queryDefinition);
                allSuccess &= StartUpIndexEvents(queryDefinition);
                allSuccess &= StartUpIndexTasks(queryDefinition);
                allSuccess &= StartUpIndexContacts(queryDefinition);
                allSuccess &= StartUpIndexNotes(queryDefinition);

                // The setting is saved only after every type succeeded; otherwise the next start
                // scans and queues again.
                if (allSuccess)
                    settings.IndexedAttachmentInitialScan = true;
            }
        }

        /// <summary>
        /// Collects the oids of matching mails per account repository and writes one Add list per
        /// repository. It returns false as soon as a matching mail's account lacks the
        /// database-backed repository, and then nothing is queued for mails, including oids already
        /// collected.
        /// </summary>
        private bool StartUpIndexMails(QueryDefinition queryDefinition)
        {
            var accountMaps = new Dictionary<DbIndexedAttachmentRepository, List<ulong>>();
            Folder mailFolder = accountManager.GlobalFolders[ItemType.Mail];
            foreach (var filteredFolder in mailFolder.QueryTextAndFolders?.Folders ?? Array.Empty<Folder>())
            {
                foreach (MailItem mailItem in filteredFolder.CreateFilteredFolder(queryDefinition).MailItems)
                {
                    var repository = mailItem.Folder.Account.ItemRepositories.IndexedAttachmentRepository as DbIndexedAttachmentRepository;
                    if (repository == null) return false;

                    if (!accountMaps.ContainsKey(repository)) accountMaps[repository] = new List<ulong>();
                    accountMaps[repository].Add(mailItem.DataObject.Oid);
                }
            }

            foreach (var accountMap in accountMaps) accountMap.Key.AddToQueue(
                (int)ItemType.Mail, QueueAction.Add, accountMap.Value);

            return true;
        }

        /// <summary>
        /// Same steps as StartUpIndexMails, for events.
        /// </summary>
        private bool StartUpIndexEvents(QueryDefinition queryDefinition)
        {
            var accountMaps = new Dictionary<DbIndexedAttachmentRepository, List<ulong>>();
            Folder eventFolder = accountManager.GlobalFolders[ItemType.Event];
            foreach (var filteredFolder in eventFolder.QueryTextAndFolders?.Folders ?? Array.Empty<Folder>())
            {
                foreach (EventItem eventItem in filteredFolder.CreateFilteredFolder(queryDefinition).EventItems)
                {
                    DbIndexedAttachmentRepository repository = eventItem.Folder.Account.ItemRepositories.IndexedAttachmentRepository as DbIndexedAttachmentRepository;
                    if (repository == null) return false;

                    if (!accountMaps.ContainsKey(repository)) accountMaps[repository] = new List<ulong>();
                    accountMaps[repository].Add(eventItem.DataObject.Oid);
                }
            }

            foreach (var accountMap in accountMaps) accountMap.Key.AddToQueue(
                (int)ItemType.Event, QueueAction.Add, accountMap.Value);

            return true;
        }

        /// <summary>
        /// Same steps as StartUpIndexMails, for tasks.
        /// </summary>
        private bool StartUpIndexTasks(QueryDefinition queryDefinition)
        {
            var accountMaps = new Dictionary<DbIndexedAttachmentRepository, List<ulong>>();
            Folder taskFolder = accountManager.GlobalFolders[ItemType.Task];
            foreach (var filteredFolder in taskFolder.QueryTextAndFolders?.Folders ?? Array.Empty<Folder>())
            {
                foreach (TaskItem taskItem in filteredFolder.CreateFilteredFolder(queryDefinition).TaskItems)
                {
                    DbIndexedAttachmentRepository repository = taskItem.Folder.Account.ItemRepositories.IndexedAttachmentRepository as DbIndexedAttachmentRepository;
                    if (repository == null) return false;

                    if (!accountMaps.ContainsKey(repository)) accountMaps[repository] = new List<ulong>();
                    accountMaps[repository].Add(taskItem.DataObject.Oid);
                }
            }

            foreach (var accountMap in accountMaps) accountMap.Key.AddToQueue(
                (int)ItemType.Task, QueueAction.Add, accountMap.Value);

            return true;
        }

        /// <summary>
        /// Same steps as StartUpIndexMails, for notes, with two differences: folders without the
        /// Note type flag are skipped, and exceptions get the account and folder details attached
        /// before being rethrown.
        /// </summary>
        private bool StartUpIndexNotes(QueryDefinition queryDefinition)
        {
            var accountMaps = new Dictionary<DbIndexedAttachmentRepository, List<ulong>>();
            Folder noteFolder = accountManager.GlobalFolders[ItemType.Note];
            foreach (var filteredFolder in noteFolder.QueryTextAndFolders?.Folders ?? Array.Empty<Folder>())
            {
                try
                {
                    if (!filteredFolder.Type.HasFlag(FolderType.Note))
                    {
                        continue;
                    }

                    foreach (NoteItem noteItem in filteredFolder.CreateFilteredFolder(queryDefinition).NoteItems)
                    {
                        DbIndexedAttachmentRepository repository = noteItem.Folder.Account.ItemRepositories.IndexedAttachmentRepository as DbIndexedAttachmentRepository;
                        if (repository == null)
                        {
                            return false;
                        }
                        if (!accountMaps.ContainsKey(repository))
                        {
                            accountMaps[repository] = new List<ulong>();
                        }
                        accountMaps[repository].Add(noteItem.DataObject.Oid);
                    }
                }
                catch (Exception e)
                {
                    e.Data["account"] = filteredFolder.Account.Configuration.AccountName;
                    e.Data["accountType"] = filteredFolder.Account.GetType().ToString();
                    e.Data["username"] = filteredFolder.Account.Configuration.Credentials.Username;
                    e.Data["folderOid"] = filteredFolder.Oid;
                    e.Data["folderType"] = (int)filteredFolder.Type;
                    // A bare throw keeps the original stack trace while carrying the added Data
                    // entries.
                    throw;
                }
            }

            foreach (var accountMap in accountMaps) accountMap.Key.AddToQueue(
                (int)ItemType.Note, QueueAction.Add, accountMap.Value);

            return true;
        }

        /// <summary>
        /// Same steps as StartUpIndexMails, for contacts.
        /// </summary>
        private bool StartUpIndexContacts(QueryDefinition queryDefinition)
        {
            var accountMaps = new Dictionary<DbIndexedAttachmentRepository, List<ulong>>();
            Folder contactFolder = accountManager.GlobalFolders[ItemType.Contact];
            foreach (var filteredFolder in contactFolder.QueryTextAndFolders?.Folders ?? Array.Empty<Folder>())
            {
                foreach (ContactItem contactItem in filteredFolder.CreateFilteredFolder(queryDefinition).ContactItems)
                {
                    DbIndexedAttachmentRepository repository = contactItem.Folder.Account.ItemRepositories.IndexedAttachmentRepository as DbIndexedAttachmentRepository;
                    if (repository == null) return false;

                    if (!accountMaps.ContainsKey(repository)) accountMaps[repository] = new List<ulong>();
                    accountMaps[repository].Add(contactItem.DataObject.Oid);
                }
            }

            foreach (var accountMap in accountMaps) accountMap.Key.AddToQueue(
                (int)ItemType.Contact, QueueAction.Add, accountMap.Value);

            return true;
        }

        /// <summary>
        /// One full-text round: attempts up to maxBatchSize items not yet handled and returns how
        /// many were attempted. Handled items get flags and stop matching the query, so the next
        /// call reaches the following ones. With 250 waiting, FullTextHandler sees 100, 100, then
        /// 50, and finishes.
        /// </summary>
        private int DoFullTextItemsInternal()
        {
            int count = 0;
            
            try
            {
                // Selects items carrying none of these flags: crashed, already indexed, waiting
                // for download, or failed.
                var queryDefinition = new QueryDefinition(
                    new NotQuery(new IndexedAttachmentFlagsQuery(
                        IndexedAttachmentFlags.CrashedIndexer |
                            IndexedAttachmentFlags.ContentIndexed |
                            IndexedAttachmentFlags.ContentNotDownloaded |
                            IndexedAttachmentFlags.IndexingError)));
                Folder attachmentFolder = accountManager.GlobalFolders[ItemType.IndexedAttachment];
                foreach (var folder in attachmentFolder.QueryTextAndFolders?.Folders ?? Array.Empty<Folder>())
                {
                    foreach (var item in folder.CreateFilteredFolder(queryDefinition).IndexedAttachmentItems)
                    {
                        // Returns the count so far, and the unprocessed items still match the
                        // query next time.
                        if (ShouldGiveUpFullText)
                            return count;

                        ProcessFullTextExtraction(item);

                        // Counts attempts, not successes, so an item that ends with IndexingError
                        // also counts.
                        count++;
                        if (count == maxBatchSize)
                            return count;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // After running out of memory, asks the next collection to compact the large
                // object heap once and collects now. The round ends and returns the count reached
                // so far.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
            }

            return count;
        }

        /// <summary>
        /// Persists the crash marker. A non-null item is stored only if it has a filter file path.
        /// Null stores an empty string to clear the marker, but only when the last item had a
        /// filter path. Nothing is stored during uninitialization.
        /// </summary>
        public void StoreIndexingItem(IndexingItem? item)
        {
            if (uninitializing)
                return;

            var storeString = String.Empty;
            if (item != null)
            {
                if (string.IsNullOrWhiteSpace(item.FilterFilePath))
                    return;

                storeString = item.ToString();
            }
            else if (lastIndexedItem?.FilterFilePath == null)
                return;

            StoreIndexingItem(storeString);
        }

        /// <summary>
        /// Crash guard. lastIndexedItem is set before extraction, and the indexer persists it while
        /// the external filter runs, so a process crash leaves that item stored. On the next start
        /// the constructor loads it as crashedIndexedItem. When the same item comes up again, it is
        /// reported once, marked CrashedIndexer so the query never selects it again, and the
        /// filter is not run.
        /// </summary>
        private void ProcessFullTextExtraction(IndexedAttachmentItem item)
        {
            // Set before extraction, so the indexer can persist it while the filter runs.
            lastIndexedItem = new IndexingItem(item);
            if (lastIndexedItem.Equals(crashedIndexedItem))
            {
                try
                {
                    // Throwing and catching gives the report an exception with a stack trace.
                    throw new FilterCrashException();
                }
                catch (Exception e)
                {
                    e.Data["FileName"] = crashedIndexedItem.FileName;
                    e.Data["FileAccountId"] = crashedIndexedItem.FileAccountId;
                    e.Data["FileType"] = crashedIndexedItem.FileType.ToString();
                    e.Data["ParentItemId"] = crashedIndexedItem.ParentItemId;
                    e.Data["OriginalAttachmentId"] = crashedIndexedItem.OriginalAttachmentId;
                    e.Data["FilterFilePath"] = crashedIndexedItem.FilterFilePath;
                    e.Data["FilterFileVersion"] = crashedIndexedItem.FilterFileVersion;

                    // The report is only sent when a reporter is set, but the item is flagged
                    // either way.
                    RenriVel.Security.Utils.Tracing.SilentErrorReport?.Invoke(e);
                }

                item.Flags |= IndexedAttachmentFlags.CrashedIndexer;
                crashedIndexedItem = null;
            }
            else
            {
                string? text = null;
                ScatteredMemoryStream? thumbnailStream = null;
                try
                {
                    // Items that are neither kind leave text and thumbnail null and are still
                    // flagged ContentIndexed below.
                    if (item.Attachment is IAttachment iattachment)
                    {
                        (thumbnailStream, text) = ProcessIAttachment(item, iattachment);
                    }
                    else if (item.Attachment is MimePartAttachment mimePartAttachment)
                    {
                        if (mimePartAttachment.IsContentDownloaded == false)
                        {
                            item.Flags |= IndexedAttachmentFlags.ContentNotDownloaded;
                            // Clears the stored crash marker, because no filter ran for this item.
                            // ContentNotDownloaded keeps it out of the query until the AttachmentDownloaded
                            // handler removes the flag.
                            StoreIndexingItem((IndexingItem?)null);
                            return;
                        }
                        (thumbnailStream, text) = ProcessMimePartAttachment(item, mimePartAttachment);
                    }
                    // Extraction has returned, so the crash marker is cleared before the results
                    // are stored.
                    StoreIndexingItem((IndexingItem?)null);

                    // Leaves the item unflagged so that a later round extracts it again.
                    if (ShouldGiveUpFullText)
                    {
                        return;
                    }

                    // An attachment with no text and no thumbnail still gets ContentIndexed, so it
                    // is not selected again.
                    if (text != null || thumbnailStream != null)
                    {
                        var accountRepository = item.ItemRepositories?.IndexedAttachmentRepository as DbIndexedAttachmentRepository;
                        if (accountRepository != null)
                        {
                            // The thumbnail is passed as a byte array copied by ToArray, and the
                            // stream is disposed right after.
                            accountRepository.AddIndexedContent(item.DataObject.Oid, text, thumbnailStream?.ToArray());
                            if (thumbnailStream != null)
                            {
                                thumbnailStream.Dispose();
                                thumbnailStream = null;
                            }
                        }
                    }

                    // Set even when the item has no database-backed repository and nothing was
                    // stored.
                    item.Flags |= IndexedAttachmentFlags.ContentIndexed;
                }
                catch (Exception ex)
                {
                    // Cleared on failure too, so a thrown extraction is not taken for a crash at
                    // the next start.
                    StoreIndexingItem((IndexingItem?)null);

                    // Network failures and cancellation leave the flags unchanged, so the item is
                    // retried in a later round. The exception is HTTP 404, which gets
                    // IndexingError because retrying will not bring the file back.
                    var cantBeIndexed = ex is WebException || ex is HttpRequestException || ex is OperationCanceledException;
                    if (ex is WebException exception &&
                        exception.Response is HttpWebResponse webResponse &&
                        webResponse.StatusCode == HttpStatusCode.NotFound)
                    {
                        cantBeIndexed = false;
                    }

                    // While giving up, no flag is set and the interrupted item is retried. For
                    // example, a file answering HTTP 404 gets IndexingError, while a WebException
                    // from a timeout sets no flag.
                    if (!ShouldGiveUpFullText && !cantBeIndexed)
                        item.Flags |= IndexedAttachmentFlags.IndexingError;
                }
            }
        }

        /// <summary>
        /// Images go to the subclass thumbnail converter. Other content goes to text extraction,
        /// either out of process or through itemIndexer with the file extension, a stream factory
        /// and the current marker item. The content is only opened or downloaded if the extractor
        /// calls the factory.
        /// </summary>
        private (ScatteredMemoryStream? thumbnailStream, string? text) ProcessIAttachment(IndexedAttachmentItem item, IAttachment iattachment)
        {
            ScatteredMemoryStream? thumbnailStream = null;
            string? text = null;
            // Contains matches anywhere in the content type, as in image/png.
            if (item.ContentType.Contains("image"))
            {
                thumbnailStream = ConvertImageThumbnailStream(item.Name, GetStreamFromAttachmentItem(item));
            }
            else if (lastIndexedItem != null)
            {
                text = externalItemIndexerClient != null ? ExtractTextExternally(item) : itemIndexer.ExtractText(Path.GetExtension(iattachment.Filename),
                    () => EnsureSeekableStream(GetStreamFromAttachmentItem(item)),
                    lastIndexedItem);
            }

            return (thumbnailStream, text);
        }

        /// <summary>
        /// Same split as ProcessIAttachment for MIME parts, reading the part's content stream
        /// directly. It is only called after IsContentDownloaded was checked.
        /// </summary>
        private (ScatteredMemoryStream? thumbnailStream, string? text) ProcessMimePartAttachment(IndexedAttachmentItem item, MimePartAttachment mimePartAttachment)
        {
            ScatteredMemoryStream? thumbnailStream = null;
            string? text = null;
            if (item.ContentType.Contains("image"))
            {
                thumbnailStream = ConvertImageThumbnailStream(item.Name, mimePartAttachment.ContentStream);
            }
            else if (lastIndexedItem != null)
            {
                text = externalItemIndexerClient != null ? ExtractTextExternally(item) : itemIndexer.ExtractText(
                    Path.GetExtension(mimePartAttachment.FileName), () => EnsureSeekableStream(mimePartAttachment.ContentStream), lastIndexedItem);
            }

            return (thumbnailStream, text);
        }

        /// <summary>
        /// The text the indexer server extracts from the item, read by it from the account's own
        /// database; null when the server gives none.
        /// </summary>
        private string? ExtractTextExternally(IndexedAttachmentItem item)
        {
            // Without an account the result is null, and the caller still flags the item
            // ContentIndexed.
            var account = item.Account;
            return account == null ? null : externalItemIndexerClient!.ExtractText(account.GetAccountRepositoryPath(), account.AccountType, item.DataObject.Oid);
        }

        /// <summary>
        /// Copies a non-seekable stream into memory and rewinds it so the extractor gets a seekable
        /// stream. Seekable streams are returned as they are.
        /// </summary>
        private Stream EnsureSeekableStream(Stream s)
        {
            if (s.CanSeek)
                return s;

            var ms = new ScatteredMemoryStream();
            StreamHelper.CopyStream(s, ms, default, null);
            ms.Position = 0;

            return ms;
        }

        /// <summary>
        /// Returns Stream.Null for non-IAttachment items and for links without a ReferenceUri.
        /// Local attachments are returned directly. Linked files are downloaded whole into memory.
        /// </summary>
        private Stream GetStreamFromAttachmentItem(IndexedAttachmentItem item)
        {
            if (!(item.Attachment is IAttachment attachment))
                return Stream.Null;

            if (attachment.AttachmentType == AttachmentType.Local)
            {
                return attachment.ContentStream;
            }

            // For links, the parent item is rebuilt from its repository and folder so that
            // GetCredentials can choose credentials. A missing parent, a missing folder or a mail
            // parent leaves attachmentItem null.
            var account = item.Folder.Account;
            IAttachmentsItem attachmentItem = null;
            switch (item.ParentItemType)
            {
                case ItemType.Event:
                    var event_ = account.ItemRepositories.EventRepository?.FindByOid(item.ParentItemId);
                    if (event_ == null)
                        break;

                    var eventFolder = account.FolderCache.GetFolder(event_.FolderId);
                    if (eventFolder == null)
                        break;

                    attachmentItem = new EventItem(eventFolder, event_);
                    break;

                case ItemType.Task:
                    var task = account.ItemRepositories.TaskRepository?.FindByOid(item.ParentItemId);
                    if (task == null)
                        break;

                    var taskFolder = account.FolderCache.GetFolder(task.FolderId);
                    if (taskFolder == null)
                        break;

                    attachmentItem = new TaskItem(taskFolder, task);
                    break;

                case ItemType.Contact:
                    var contact = account.ItemRepositories.ContactRepository?.FindByOid(item.ParentItemId);
                    if (contact == null)
                        break;

                    var contactFolder = account.FolderCache.GetFolder(contact.FolderId);
                    if (contactFolder == null)
                        break;

                    attachmentItem = new ContactItem(contactFolder, contact);
                    break;

                case ItemType.Note:
                    var note = account.ItemRepositories.NoteRepository?.FindByOid(item.ParentItemId);
                    if (note == null)
                        break;

                    var noteFolder = account.FolderCache.GetFolder(note.FolderId);
                    if (noteFolder == null)
                        break;

                    attachmentItem = new NoteItem(noteFolder, note);
                    break;
            }

            // An invalid ReferenceUri makes new Uri throw, and the full-text caller then records
            // IndexingError.
            var uri = string.IsNullOrEmpty(attachment.ReferenceUri) ? null : new Uri(attachment.ReferenceUri);
            if (uri == null)
                return Stream.Null;

            GetCredentials(attachmentItem, out var host, out var credentials);

            using var client = new WebClient();

            // Credentials go only to the host they belong to, compared ignoring case, so a link to
            // another server is fetched without them.
            if (credentials != null && uri.Host.Equals(host, StringComparison.InvariantCultureIgnoreCase))
                client.Credentials = credentials.GetCredentials(uri, true);
            client.Headers.Add("user-agent", UserAgent);

            // DownloadData buffers the whole file. A failed request throws WebException, which the
            // caller leaves unflagged for retry unless the status is 404.
            return new ScatteredMemoryStream(client.DownloadData(uri));
        }

        /// <summary>
        /// Polled inside long loops. These become true once uninitializing starts or once the
        /// scheduler asks the current round to defer.
        /// </summary>
        protected bool ShouldGiveUpItems => uninitializing || itemsShouldDefer;
        protected bool ShouldGiveUpFullText => uninitializing || ftextShouldDefer;

        /// <summary>
        /// Creates both schedulers on the first call only, and later calls do nothing. Their
        /// identifiers are the bundle identifier plus a suffix per activity, and both first rounds
        /// use the long interval.
        /// </summary>
        [MemberNotNull(nameof(itemsScheduler), nameof(ftextScheduler))]
        protected void Schedule()
        {
            if (itemsScheduler == null)
            {
                var identifier = NSBundle.MainBundle.BundleIdentifier;
                itemsScheduler = new NSBackgroundActivityScheduler(identifier + ".ItemsIndexer");
                ftextScheduler = new NSBackgroundActivityScheduler(identifier + ".FullTextIndexer");

                RescheduleItems(interval, tolerance, qos);
                RescheduleFullText(interval, tolerance, qos);
            }
        }

        /// <summary>
        /// Invalidate cancels pending rounds. Schedule must have run first, as it does in the
        /// constructor.
        /// </summary>
        protected void Unschedule()
        {
            itemsScheduler.Invalidate();
            ftextScheduler.Invalidate();
        }

        /// <summary>
        /// Exists only to carry crash details into the silent error report.
        /// </summary>
        private class FilterCrashException : Exception { }

        /// <summary>
        /// Asks for an items round. If one is already scheduled or running, only the request flag
        /// is set and the running handler does another round. Otherwise the scheduler is reset with
        /// the given timing and scheduled once.
        /// </summary>
        protected void RescheduleItems(double interval, double tolerance, NSQualityOfService qos)
        {
            lock (scheduleLock)
            {
                isItemsRequested = true;
                if (!isItemsScheduled)
                {
                    isItemsScheduled = true;
                    // Invalidates first so that the new interval, tolerance and quality of service
                    // apply to a fresh schedule.
                    itemsScheduler.Invalidate();
                    itemsScheduler.Interval = interval;
                    itemsScheduler.Tolerance = tolerance;
                    itemsScheduler.QualityOfService = qos;
                    itemsScheduler.Schedule(completion => ItemsHandler(completion));
                }
            }
        }

        /// <summary>
        /// Same as RescheduleItems, for the full-text activity.
        /// </summary>
        protected void RescheduleFullText(double interval, double tolerance, NSQualityOfService qos)
        {
            lock (scheduleLock)
            {
                isFtextRequested = true;
                if (!isFtextScheduled)
                {
                    isFtextScheduled = true;
                    ftextScheduler.Invalidate();
                    ftextScheduler.Interval = interval;
                    ftextScheduler.Tolerance = tolerance;
                    ftextScheduler.QualityOfService = qos;
                    ftextScheduler.Schedule(completion => FullTextHandler(completion));
                }
            }
        }

        /// <summary>
        /// Runs items rounds until no work remains, then reports Finished. Each round clears
        /// isItemsRequested first, so a trigger during the round keeps the loop going.
        /// </summary>
        protected void ItemsHandler(NSBackgroundActivityCompletionHandler completion)
        {
            while (true)
            {
                if (uninitializing)
                {
                    completion.Invoke(NSBackgroundActivityResult.Finished);
                    return;
                }

                // The assignment stores the deferral state for ShouldGiveUpItems as well as
                // testing it. Deferred hands control back to the system, which runs the activity
                // again later.
                if (itemsShouldDefer = itemsScheduler.ShouldDefer)
                {
                    completion.Invoke(NSBackgroundActivityResult.Deferred);
                    return;
                }

                bool hasIndexedItems = false;
                try
                {
                    lock (scheduleLock)
                    {
                        isItemsRequested = false;
                    }
                    // Errors are logged, and the loop continues with the checks below.
                    hasIndexedItems = DoIndexingItemsInternal();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"Failed indexing item(s): {e}");
                }

                // A round that indexed something loops again, since more entries may have been
                // queued; so does a round followed by a new request. If the scheduler now wants to
                // defer, the loop returns to the deferral check and reports Deferred.
                if (!hasIndexedItems && !uninitializing && !itemsScheduler.ShouldDefer)
                {
                    lock (scheduleLock)
                    {
                        if (!isItemsRequested)
                        {
                            // Cleared under the lock together with the request check. A concurrent
                            // RescheduleItems either sets isItemsRequested before this check, or
                            // sees isItemsScheduled false and schedules a new run.
                            isItemsScheduled = false;
                            completion.Invoke(NSBackgroundActivityResult.Finished);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same structure as ItemsHandler, for full text, using the round's count. A full batch of
        /// maxBatchSize means more items may match, so another round runs at once.
        /// </summary>
        protected void FullTextHandler(NSBackgroundActivityCompletionHandler completion)
        {
            while (true)
            {
                if (uninitializing)
                {
                    completion.Invoke(NSBackgroundActivityResult.Finished);
                    return;
                }

                if (ftextShouldDefer = ftextScheduler.ShouldDefer)
                {
                    completion.Invoke(NSBackgroundActivityResult.Deferred);
                    return;
                }

                var count = 0;
                try
                {
                    lock (scheduleLock)
                    {
                        isFtextRequested = false;
                    }
                    count += DoFullTextItemsInternal();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"FullText indexing failed: {e}");
                }

                // A round that processed 100 items loops again, while one that processed 40
                // finishes unless a trigger arrived meanwhile.
                if (count < maxBatchSize)
                {
                    lock (scheduleLock)
                    {
                        if (!isFtextRequested)
                        {
                            isFtextScheduled = false;
                            completion.Invoke(NSBackgroundActivityResult.Finished);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called by the event handlers. A pending schedule is kept as it is, so an already planned
        /// long-interval round is not brought forward.
        /// </summary>
        private void TriggerIndexItems()
        {
            RescheduleItems(shortInterval, shortTolerance, shortQos);
        }

        /// <summary>
        /// Called after records are indexed and after mail content downloads.
        /// </summary>
        private void TriggerFullText()
        {
            RescheduleFullText(shortInterval, shortTolerance, shortQos);
        }

        /// <summary>
        /// Maps item type to action to oids, the shape that RemoveFromQueue takes one call per
        /// action.
        /// </summary>
        private class ProcessedQueueItems : Dictionary<int, Dictionary<QueueAction, List<ulong>>>
        {
            public ProcessedQueueItems()
            {
            }

            public ProcessedQueueItems(ProcessedQueueItems source)
            {
                // Shallow copy: the inner dictionaries are shared with the source.
                foreach (var (type, actions) in source)
                {
                    Add(type, actions);
                }
            }

            /// <summary>
            /// Creates the nested entries on first use. Adding (Mail, Add, 5) and then (Mail, Add,
            /// 8) gives {Mail: {Add: [5, 8]}}.
            /// </summary>
            public void Add(int itemType, QueueAction action, ulong oid)
            {
                if (!ContainsKey(itemType))
                    this[itemType] = new Dictionary<QueueAction, List<ulong>>();
                if (!this[itemType].ContainsKey(action))
                    this[itemType][action] = new List<ulong>();
                this[itemType][action].Add(oid);
            }
        }
    }
}
