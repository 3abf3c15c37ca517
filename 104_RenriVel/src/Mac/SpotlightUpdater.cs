/*
 * Keeps the Spotlight index in step with the mail in every account. The constructor installs
 * SpotlightDelegate, subscribes to each mail repository's add, modify and remove events, and
 * starts a lowest-priority BackgroundWorker that wakes on an AutoResetEvent. That event is set by
 * a one-shot timer re-armed after each wake and by Resume. Event handlers clear index flags on new
 * mail and queue modified items and removed ids under itemsLock. The worker then indexes batches
 * of unindexed mail, taking accounts in turn, records SpotlightHeaderIndexed/SpotlightBodyIndexed
 * on each item and deletes removed ids. When a reindex is triggered, the index is wiped and
 * existing flags are cleared batch by batch before indexing starts again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms.Mac;

using CoreSpotlight;
using Foundation;
using MacApi.CoreSpotlight;
using MobileCoreServices;
using ObjCRuntime;

using RenriVel.Accounts;

using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Query;

using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;

using RenriVel.Storage.Contact.Data;
using RenriVel.Utils;

namespace RenriVel.Mac
{
    public class SpotlightUpdater
    {
        /// <summary>
        /// SpotlightDelegate switches on these prefixes when it opens a parsed Spotlight
        /// identifier.
        /// </summary>
        internal const string MessagesPrefix = "msg";
        internal const string EventsPrefix = "evt";
        internal const string ContactsPrefix = "con";
        internal const string TasksPrefix = "tsk";

        private const string ApplicationGuidKey = "ApplicationGUID";

        /// <summary>
        /// Every message gets these words ahead of its sender, recipient and subject words.
        /// </summary>
        private readonly string[] DefaultMessageKeywords = new string[] { "mail", "e-mail", "message", "zaltavik", "zaltaVik", "renrilio" };

        private static object instanceLock = new object();

        public static SpotlightUpdater Instance { get; private set; }

        /// <summary>
        /// Only the first call creates the instance; later calls return it and ignore their
        /// arguments.
        /// </summary>
        public static SpotlightUpdater Initialize(AccountManager accountManager, string[] arguments)
        {
            lock (instanceLock)
            {
                if (Instance == null)
                    Instance = new SpotlightUpdater(accountManager, arguments);
            }
            return Instance;
        }
        public static void Uninitialize()
        {
            SpotlightUpdater updater = null;
            // The instance is cleared under the lock but torn down outside it, so a concurrent
            // Initialize can already build a new one.
            lock(instanceLock)
            {
                updater = Instance;
                Instance = null;
            }
            if(updater != null)
                updater.UninitializeInternal();
        }

        private SpotlightDelegate appDelegate;
        private AccountRepositoryHelper repositoryHelper;

        private object itemsLock = new object();
        private Queue<string> removed = new Queue<string>();
        private Queue<IMailRepositoryItem> modified = new Queue<IMailRepositoryItem>();

        private BackgroundWorker worker = new BackgroundWorker();
        private AutoResetEvent workerEvent = new AutoResetEvent(false);
        private Timer timer = null;

        /// <summary>
        /// paused starts true, so the worker does no indexing until Resume is first called.
        /// </summary>
        private bool cancel = false;
        private bool paused = true;

        /// <summary>
        /// While true, each worker pass only clears index flags; it turns false once no item
        /// carries either flag.
        /// </summary>
        private bool unmarking = false;

        /// <summary>
        /// batchSize caps each indexing query per repository; the larger unmarkBatchSize is used
        /// for flag clearing only.
        /// </summary>
        private int batchSize = 50;
        private int unmarkBatchSize = 500;

        /// <summary>
        /// Milliseconds between worker wakes driven by the timer.
        /// </summary>
        private int interval = 3 * 1000;

        /// <summary>
        /// Round-robin cursor shared by every GetBatch call.
        /// </summary>
        private int accountIndex = 0;
        
        protected SpotlightUpdater(AccountManager accountManager, string[] arguments)
        {
            appDelegate = new SpotlightDelegate();
            appDelegate.Install();

            repositoryHelper = new AccountRepositoryHelper(accountManager, RegisterRepository, UnregisterRepository);

            // Created disarmed; Worker_DoWork arms it on start and after every wake.
            timer = new Timer(OnTimer, this, Timeout.Infinite, Timeout.Infinite);

            foreach(var account in repositoryHelper.Accounts)
                AddHandlers(account.ItemRepositories.MailRepository);

            worker.DoWork += Worker_DoWork;
            
            // A full reindex runs on a reindex argument or when the stored application GUIDs
            // differ.
            if(arguments.Contains("/reindex") || arguments.Contains("-reindex") || HasDatabaseChanged())
            {
                DeleteIndex();
                
                // The GUID is copied after the wipe so the next start sees matching values and
                // does not reindex again.
                CopyAppGuidToUserDefaults();

                unmarking = true;
            }
            
            // The first WaitOne returns at once, but with paused still true that pass only re-arms
            // the timer.
            workerEvent.Set();
            worker.RunWorkerAsync();
        }

        protected void UninitializeInternal()
        {
            // A second call returns here, because repositoryHelper is set to null at the end.
            if (repositoryHelper == null)
                return;

            timer.Change(Timeout.Infinite, Timeout.Infinite);

            appDelegate.Uninstall();

            cancel = true;
            // Waking the worker makes it see cancel and return without waiting for the timer.
            workerEvent.Set();

            foreach (var account in repositoryHelper.Accounts)
                RemoveHandlers(account.ItemRepositories.MailRepository);

            repositoryHelper.Dispose();
            repositoryHelper = null;
        }

        private void AddHandlers(IMailRepository repo)
        {
            if (repo != null)
            {
                repo.AddingItems += MailRepo_AddingItems;
                repo.AddedItems += MailRepo_AddedItems;
                repo.ModifiedItems += MailRepo_ModifiedItems;
                repo.RemovingItems += MailRepo_RemovingItems;
            }
        }

        private void RemoveHandlers(IMailRepository repo)
        {
            if (repo != null)
            {
                repo.AddingItems -= MailRepo_AddingItems;
                repo.AddedItems -= MailRepo_AddedItems;
                repo.ModifiedItems -= MailRepo_ModifiedItems;
                repo.RemovingItems -= MailRepo_RemovingItems;
            }
        }
        public void Resume()
        {
            if (!paused)
                return;

            paused = false;
            workerEvent.Set();
        }

        public void Suspend()
        {
            if (paused)
                return;

            paused = true;
        }

        private bool HasDatabaseChanged()
        {
            var userDefaults = Program.Settings.GetValue(ApplicationGuidKey, (string)null);
            var registry = RegistrySettings.GetValue<string>(ApplicationGuidKey, null, null);
            // A GUID that is missing or empty in Program.Settings also counts as changed, so a
            // start with no GUID always reindexes.
            return (userDefaults != registry || string.IsNullOrEmpty(userDefaults));
        }

        private void CopyAppGuidToUserDefaults()
        {
            var guid = Program.Settings.GetValue(ApplicationGuidKey, string.Empty);
            // With no GUID nothing is copied, so the next start reindexes again.
            if(!string.IsNullOrEmpty(guid))
                RegistrySettings.SetValue<string>(ApplicationGuidKey, guid, null);
        }

        private void RegisterRepository(IAccountWithFolder account, Storage.Application.Folder folder)
        {
            AddHandlers(account.ItemRepositories.MailRepository);
            // Resuming lets the new account's unindexed mail be picked up on the next wake.
            Resume();
        }

        private void UnregisterRepository(IAccountWithFolder account, Storage.Application.Folder folder)
        {
            RemoveHandlers(account.ItemRepositories.MailRepository);
            
            // All four of the account's domains are dropped from the index, not only mail.
            DeleteDomainsAsync(new string[] { SpotlightExtensions.SpotlightDomainId_Mail(account), SpotlightExtensions.SpotlightDomainId_Events(account), SpotlightExtensions.SpotlightDomainId_Contacts(account), SpotlightExtensions.SpotlightDomainId_Tasks(account) } );
        }

        private void MailRepo_AddingItems(object sender, ItemEventArgs<IMailRepositoryItem> e)
        {
            // New items start with both index flags clear, so the not-indexed queries match them
            // even if they arrive flagged.
            foreach (var mail in e.Items)
                if ((mail.Flags & (MailFlags.SpotlightHeaderIndexed | MailFlags.SpotlightBodyIndexed)) != 0)
                    mail.Flags &= ~(MailFlags.SpotlightHeaderIndexed | MailFlags.SpotlightBodyIndexed);
        }

        private void MailRepo_AddedItems(object sender, ItemEventArgs<IMailRepositoryItem> e)
        {
            Resume();
        }

        private void MailRepo_ModifiedItems(object sender, ItemPropertyChangedEventArgs<IMailRepositoryItem> e)
        {
            // Only a change in download state queues re-indexing, so newly downloaded content gets
            // indexed; other property changes are ignored.
            if (e.PropertyNames.Contains<string>("downloadState"))
            {
                lock (itemsLock)
                {
                    foreach (var mail in e.Items)
                        modified.Enqueue(mail);
                }
                Resume();
            }
        }

        private void MailRepo_RemovingItems(object sender, ItemEventArgs<IMailRepositoryItem> e)
        {
            lock(itemsLock)
            {
                foreach (var mail in e.Items)
                    removed.Enqueue(mail.SpotlightId());
            }
            Resume();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;

            StartEventTimer();
            while (true)
            {
                // Wakes on the timer, Resume or cancel; AutoResetEvent lets several Set calls made
                // between waits produce one wake.
                workerEvent.WaitOne();
                if (cancel) return;

                if (!paused)
                {
                    try
                    {
                        if (unmarking)
                        {
                            // One unmark batch per wake; a null batch means nothing is flagged any
                            // more, so normal indexing starts on the next wake.
                            var batch = GetBatchForUnmarking() as Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>>;
                            if (batch != null)
                                UnmarkItems(batch);
                            else
                                unmarking = false;
                        }
                        else
                        {
                            // Downloaded mail lacking the body flag goes first, then header-only
                            // mail lacking the header flag, each at most one batch per pass.
                            var batch1 = GetBatchOfNotIndexedItems(true) as Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>>;
                            if (batch1 != null)
                                IndexItems(batch1);

                            var batch2 = GetBatchOfNotIndexedItems(false) as Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>>;
                            if (batch2 != null)
                                IndexItems(batch2);

                            // Queued modified items may span accounts, so the list overload
                            // resolves each item's repository.
                            var modifiedBatch = GetBatchOfModifiedItems() as List<IMailRepositoryItem>;
                            if (modifiedBatch != null)
                                IndexItems(modifiedBatch);

                            var ids = GetIdsOfItemsToRemove() as string[];
                            RemoveMessagesFromIndex(ids);

                            // Suspends only when all four sources were empty; ids is never null
                            // because GetIdsOfItemsToRemove always returns an array.
                            if (batch1 == null && batch2 == null && modifiedBatch == null && ids.Length == 0)
                                Suspend();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Re-armed after every wake, paused or not, so the worker wakes once per interval;
                // the one-shot timer means passes never overlap.
                StartEventTimer();
            }
        }

        private string[] GetIdsOfItemsToRemove()
        {
            lock (itemsLock)
            {
                // The queue is emptied while still locked, so ids enqueued by handlers during the
                // copy are neither lost nor taken twice.
                var ids = removed.ToArray();
                removed.Clear();
                return ids;
            }
        }

        private void OnTimer(object state)
        {
            workerEvent.Set();
        }

        private void StartEventTimer()
        {
            timer.Change(interval, Timeout.Infinite);
        }

        private IMailRepository RepositoryFromItem(IMailRepositoryItem item)
        {
            var account = FindAccountWithIdentifier(item.AccountId);
            return account?.ItemRepositories.MailRepository;
        }

        private IAccountWithFolder AccountFromRepository(IMailRepository repo)
        {
            return repositoryHelper.Accounts.FirstOrDefault(account => account.ItemRepositories.MailRepository == repo);
        }

        internal IAccountWithFolder FindAccountWithIdentifier(string identifier)
        {
            return repositoryHelper.Accounts.FirstOrDefault(account => account.Configuration.ConfigurationUID == identifier);
        }

        private List<IAccountWithFolder> GetAccounts()
        {
            return repositoryHelper.Accounts.Where(account => account.ItemRepositories.MailRepository != null).ToList();
        }

        private IAccountWithFolder NextAccount(List<IAccountWithFolder> accounts)
        {
            // The cursor advances before use: with 3 accounts and accountIndex 0 the order is 1,
            // 2, 0, so a loop of Count calls visits each account once, starting after the last one
            // used.
            return accounts.Count > 0 ? accounts[++accountIndex % accounts.Count] : null;
        }

        private Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>> GetBatchOfNotIndexedItems(bool downloaded)
        {
            // Downloaded selects partial or full mail without the body flag; otherwise it selects
            // headers-only mail without the header flag.
            return GetBatch(downloaded ? DownloadedItemsQuery : NotDownloadedItemsQuery, batchSize);
        }

        private Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>> GetBatchForUnmarking()
        {
            return GetBatch(HeaderOrBodyIndexedQuery, unmarkBatchSize);
        }

        private List<IMailRepositoryItem> GetBatchOfModifiedItems()
        {
            lock (itemsLock)
            {
                // Returns null rather than an empty list, which the worker reads as no modified
                // work.
                if(modified.Count != 0)
                {
                    var list = modified.ToList();
                    modified.Clear();
                    return list;
                }
            }
            return null;
        }

        private static readonly QueryCondition NotDownloadedQuery = new DownloadStateQuery(MailDownloadState.Headers);
        private static readonly QueryCondition DownloadedQuery = BooleanQuery.MatchAny(new DownloadStateQuery(MailDownloadState.Partial), new DownloadStateQuery(MailDownloadState.Full));

        private static readonly QueryCondition HeaderNotIndexedQuery = new NotQuery(new ItemFlagsQuery(ItemFlags.SpotlightHeaderIndexed));
        private static readonly QueryCondition BodyNotIndexedQuery = new NotQuery(new ItemFlagsQuery(ItemFlags.SpotlightBodyIndexed));

        private static readonly QueryCondition HeaderOrBodyIndexedQuery = BooleanQuery.MatchAny(new ItemFlagsQuery(ItemFlags.SpotlightHeaderIndexed), new ItemFlagsQuery(ItemFlags.SpotlightBodyIndexed));

        /// <summary>
        /// Newest items, by highest oid, are indexed first.
        /// </summary>
        private static readonly OrderModifier OrderByOidDesc = new OrderModifier(new SortField("oid", SortField.SortOrder.Desc));

        private static readonly QueryCondition DownloadedItemsQuery = BooleanQuery.MatchAll(DownloadedQuery, BodyNotIndexedQuery);
        private static readonly QueryCondition NotDownloadedItemsQuery = BooleanQuery.MatchAll(NotDownloadedQuery, HeaderNotIndexedQuery);

        /// <summary>
        /// Tries each account once from the round-robin cursor and returns the first repository
        /// with matches; null when no account has any.
        /// </summary>
        private Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>> GetBatch(QueryCondition condition, int size)
        {
            var accounts = GetAccounts();
            for (int i = 0; i < accounts.Count; i++)
            {
                var account = NextAccount(accounts);
                if (account != null)
                {
                    var queryDef = new QueryDefinition(condition, size, OrderByOidDesc);
                    var repo = account.ItemRepositories.MailRepository;
                    var items = new List<IMailRepositoryItem>(repo.Find(queryDef));
                    if (items.Count > 0)
                        return Tuple.Create(repo, items as IEnumerable<IMailRepositoryItem>);
                }
            }
            return null;
        }

        private void UnmarkItems(Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>> batch)
        {
            // Flags are cleared in memory and then written back with only the flags property.
            foreach (var mail in batch.Item2)
                mail.Flags &= ~(MailFlags.SpotlightHeaderIndexed | MailFlags.SpotlightBodyIndexed);
            batch.Item1.Modify(null, batch.Item2, new[] { "flags" });
        }

        public void DeleteIndex()
        {
            CSSearchableIndex.DefaultSearchableIndex.DeleteAll(error =>
            {
                if (error != null)
                {
                }
            });
        }

        private void DeleteDomainsAsync(string[] ids)
        {
            try
            {
                CSSearchableIndex.DefaultSearchableIndex.DeleteWithDomainAsync(ids);
            }
            catch(Exception)
            {
            }
        }

        private void RemoveMessagesFromIndex(string[] ids)
        {
            // An empty set skips the index call.
            if (ids.Length > 0)
            {
                CSSearchableIndex.DefaultSearchableIndex.Delete(ids,
                    error =>
                {
                    if (error != null)
                    {
                    }
                });
            }
        }

        private int IndexItems(List<IMailRepositoryItem> items)
        {
            int count = 0;

            // Items whose account is no longer registered are skipped and not counted.
            foreach (var item in items)
            {
                var repo = RepositoryFromItem(item);
                if(repo != null)
                    count += IndexItems(Tuple.Create(repo, new IMailRepositoryItem[] { item } as IEnumerable<IMailRepositoryItem>));
            }

            return count;
        }

        /// <summary>
        /// Flags are set once IndexItem returns, before Spotlight confirms the asynchronous index
        /// call; every item, indexed or failed, is saved in one Modify call.
        /// </summary>
        private int IndexItems(Tuple<IMailRepository, IEnumerable<IMailRepositoryItem>> batch)
        {
            var processed = new List<IMailRepositoryItem>();
            foreach (var item in batch.Item2)
            {
                try
                {
                    IndexItem(item);
                    // The flags added depend on the item's download state.
                    item.Flags |= item.IndexFlagsFromDownloadState();
                }
                catch(Exception)
                {
                    // After a failure the body flag is set and the header flag cleared, which
                    // keeps downloaded mail out of DownloadedItemsQuery.
                    item.Flags &= ~MailFlags.SpotlightHeaderIndexed;
                    item.Flags |= MailFlags.SpotlightBodyIndexed;
                }
                processed.Add(item);
            }
            batch.Item1.Modify(null, processed, new[] { "flags" });
            return processed.Count;
        }

        private void IndexItem(IMailRepositoryItem mail)
        {
            var id = mail.SpotlightId();
            var domainId = mail.SpotlightDomainId();

            var attributeSet = new CSSearchableItemAttributeSet(UTType.Data);
            attributeSet.Identifier = id;
            // A null domain becomes an empty string in the attributes, while the searchable item
            // gets the raw value.
            attributeSet.DomainIdentifier = domainId ?? "";

            attributeSet.Title = mail.Envelope.Subject;
            attributeSet.Subject = mail.Envelope.Subject;
            attributeSet.ContentType = UTType.EmailMessage;
            attributeSet.ContentDescription = "E-mail message";
            attributeSet.ContentCreationDate = mail.Envelope.OriginationDate.ToNSDate();
            attributeSet.Creator = BrandingUtils.BrandName;

            var keywords = GetKeywords(mail);
            var attachments = SpotlightExtensions.AddAttachmentNames(new List<string>(), mail.Structure);
            // The text content is a line of keywords, a line of attachment names, then the plain
            // text from the message structure.
            var body = SpotlightExtensions.AppendPlainText(new StringBuilder().AppendLine(string.Join(" ", keywords)).AppendLine(string.Join(" ", attachments)), mail.Structure);

            attributeSet.Keywords = keywords;
            attributeSet.TextContent = body.ToString();
            
            attributeSet.DownloadedDate = mail.ReceivedDate.ToNSDate();
            attributeSet.FileSize = new NSNumber(mail.Size);

            // Names and addresses are gathered in To, CC, Bcc order.
            attributeSet.RecipientNames = new List<string>().AddNames(mail.Envelope.To).AddNames(mail.Envelope.CC).AddNames(mail.Envelope.Bcc).ToArray();
            attributeSet.RecipientEmailAddresses = new List<string>().AddAddresses(mail.Envelope.To).AddAddresses(mail.Envelope.CC).AddAddresses(mail.Envelope.Bcc).ToArray();

            attributeSet.ThumbnailUrl = NSBundle.MainBundle.GetUrlForResource("AppIcon", "icns");

            var email = mail.Envelope.From?.Address;
            if (email != null)
                attributeSet.AuthorEmailAddresses = new string[] { email };

            attributeSet.Information = string.Format("{0} on {1}", mail.Envelope.From.Name, mail.ReceivedDate);

            var item = new CSSearchableItem(id, domainId, attributeSet);
            CSSearchableIndex.DefaultSearchableIndex.Index(new CSSearchableItem[] { item },
                error =>
            {
                if (error != null)
                {
                }
            });
        }

        private string[] GetKeywords(IMailRepositoryItem mail)
        {
            var keywords = new List<string>(DefaultMessageKeywords)
                    .AddWords(mail.Envelope.From.Name, Trim)
                    .AddWords(mail.Envelope.From.Address, Trim)
                    .AddNames(mail.Envelope.To, Trim)
                    .AddNames(mail.Envelope.CC, Trim)
                    .AddNames(mail.Envelope.Bcc, Trim)
                    .AddAddresses(mail.Envelope.To, Trim)
                    .AddAddresses(mail.Envelope.CC, Trim)
                    .AddAddresses(mail.Envelope.Bcc, Trim)
                    .AddWords(mail.Envelope.Subject, Trim);
            // Exact duplicates are dropped; the default comparer is case-sensitive, so words
            // differing only in case both remain.
            return new HashSet<string>(keywords).ToArray();
        }

        /// <summary>
        /// Used as a filter that keeps the value unchanged and accepts only strings longer than 3
        /// characters: "Anna" is kept, "Bob" is rejected.
        /// </summary>
        private static bool Trim(string value, out string result)
        {
            result = value;
            return result.Length > 3;
        }

        private void AddKeyword(ref List<string> keywords, string word)
        {
            // Here the cut-off is under 3 characters, so a 3-letter word is kept.
            if (word.Length < 3)
                return;
            keywords.Add(word);
        }

        private void IndexItem(IContactRepositoryItem contact)
        {

        }
    }
}
