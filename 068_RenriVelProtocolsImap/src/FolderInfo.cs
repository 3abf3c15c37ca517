using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.HtmlConversion;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Imap.SyncOperations;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Imap
{
    internal class FolderInfo
    {
        /// <summary>
        /// The default comparer for nullable values orders null before every UID, so fetch
        /// notifications without a UID sort to the front of the list.
        /// </summary>
        private static readonly Comparer<uint?> UINT_NULL_COMPARER = Comparer<uint?>.Default;

        /// <summary>
        /// Compares fetch notifications by UID alone; the binary search in
        /// AddFetchNotificationToList relies on the list already being sorted by this comparer.
        /// </summary>
        private static readonly Comparer<FetchNotification> FETCH_UID_COMPARER =
            Comparer<FetchNotification>.Create(
                static (a, b) =>
                    UINT_NULL_COMPARER.Compare(a.Uid, b.Uid)
            );
        /// <summary>
        /// Null means not yet known; only NotificationPropertiesContainer.SupportsCustomFlags
        /// assigns it, and CommandPropertiesContainer exposes it read-only.
        /// </summary>
        private bool? supportsCustomFlags;

        /// <summary>
        /// The flags treated as storable until NotificationPropertiesContainer.PermanentFlags
        /// replaces the whole value.
        /// </summary>
        private MailFlags permanentFlags = MailFlags.HasBeenRead | MailFlags.RepliedTo | MailFlags.Flagged | MailFlags.Deleted | MailFlags.Draft;

        /// <summary>
        /// Kept as long so that Interlocked can read, decrement and exchange it atomically;
        /// GetMessageCount casts the value back to uint.
        /// </summary>
        private long messageCount;

        /// <summary>
        /// Used as an atomic flag holding 0 or 1. The Set methods raise it, TestNewMailReceived
        /// only peeks at it, and GetNewMailReceived and GetAndClearNewMailReceived read and reset
        /// it in one step.
        /// </summary>
        private int newMailreceived;
        /// <summary>
        /// An int backing field so that SynchronizedContent can go through Interlocked, which has
        /// no bool overload.
        /// </summary>
        private int synchronizedContent;
        /// <summary>
        /// Holds the UIDs seen to disappear until the sync pass handles them. Ownership moves by
        /// Interlocked.Exchange: a taker swaps in null, works on the list it got, and stores a list
        /// back.
        /// </summary>
        private List<uint> expungeList;

        /// <summary>
        /// Guards fetchNotifications; every read or write of that list below runs inside EnterScope
        /// on this lock.
        /// </summary>
        private readonly System.Threading.Lock fetchNotificationsLock = new();
        /// <summary>
        /// Pending fetch notifications, kept sorted by UID through AddFetchNotificationToList; null
        /// or empty means nothing is pending.
        /// </summary>
        private List<FetchNotification> fetchNotifications;

        /// <summary>
        /// The number of EXISTS increases that are expected and should not start a sync.
        /// NewItemExists subtracts from it, and SetMessageCount sets it back to 0.
        /// </summary>
        private long numberOfMessagesExpectedToAppear;

        /// <summary>
        /// UIDs expected to vanish. When RemoveItem or RemoveItems meets one of them, it is removed
        /// from the set and no sync is started for it. The set object doubles as the lock, and the
        /// field becomes null once the set is empty.
        /// </summary>
        private volatile SequenceSet? uidsExpectedToVanish;
        /// <summary>
        /// UIDs that vanished while an expectation set existed but were not in that set; the second
        /// SetUidsExpectedToVanish overload hands them out and clears them.
        /// </summary>
        private volatile SequenceSet? uidsNotExpectedToVanish;

        /// <summary>
        /// Field-name lists passed to FolderRepository.ModifyItem to say which parts of the folder
        /// record changed: the property bag, the content version id, or both.
        /// </summary>
        private static readonly string[] MODIFIED_PROPERTIES = { "properties" };
        private static readonly string[] MODIFIED_CONTENTVERSIONID = { "contentVersionId" };
        private static readonly string[] MODIFIED_CONTENTVERSIONID_PROPERTIES = { "contentVersionId", "properties" };

        public ImapAccount Account { get; }

        /// <summary>
        /// Resolved on each access from the folder's repositories rather than stored.
        /// </summary>
        private IMailRepository MailRepository => Folder.ItemRepositories.MailRepository;

        public Folder Folder { get; }

        public CommandPropertiesContainer CommandProperties { get; }

        public SynchronizationPropertiesContainer SynchronizationProperties { get; }

        public NotificationPropertiesContainer NotificationProperties { get; }

        /// <summary>
        /// Created on first read and reused afterwards; the plain ??= is not atomic.
        /// </summary>
        public GmailThrIdUpdatePropertiesContainer GmailThrIdUpdateProperties =>
            gmailThridUpdateProperties ??= new GmailThrIdUpdatePropertiesContainer(this);

        /// <summary>
        /// Each container receives this instance and reads the shared fields through it, so all
        /// three see the same state.
        /// </summary>
        public FolderInfo(ImapAccount account, Folder folder)
        {
            Account = account;
            Folder = folder;

            CommandProperties = new CommandPropertiesContainer(this);
            NotificationProperties = new NotificationPropertiesContainer(this);
            SynchronizationProperties = new SynchronizationPropertiesContainer(this);
        }

        public override string ToString()
        {
            return Folder.ToLogString();
        }

        /// <summary>
        /// Acts only when the folder has no ContentVersionId. It then removes the six cached sync
        /// properties and sets ContentVersionId to 0, and writes both changes in one ModifyItem
        /// call. A folder whose ContentVersionId is already set, even to 0, is left untouched.
        /// </summary>
        public void ValidateContentVersionId()
        {
            if (Folder.dataObject.ContentVersionId is not null)
                return;

            Folder.dataObject.Properties.Remove("messageCount");
            Folder.dataObject.Properties.Remove("uidValidity");
            Folder.dataObject.Properties.Remove("uidNext");
            Folder.dataObject.Properties.Remove("lowestSyncedUid");
            Folder.dataObject.Properties.Remove("syncTempMaxUid");
            Folder.dataObject.Properties.Remove("tempSyncVersionId");

            Folder.dataObject.ContentVersionId = 0L;
            Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_CONTENTVERSIONID_PROPERTIES);
        }

        public bool IsActivated => Folder.IsActivated;

        /// <summary>
        /// Stored in the folder's property bag as a long under uidValidity; a missing key reads as
        /// 0. Every set writes the folder record at once.
        /// </summary>
        private uint CachedUidValidity
        {
            get => Folder.dataObject.Properties.TryGetValue("uidValidity", out long val) ? (uint)val : 0U;
            set {
                Folder.dataObject.Properties["uidValidity"] = (long)value;

                Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_PROPERTIES);
            }
        }

        /// <summary>
        /// Same storage pattern as CachedUidValidity, under the key uidNext.
        /// </summary>
        private uint CachedUidNext
        {
            get => Folder.dataObject.Properties.TryGetValue("uidNext", out long val) ? (uint)val : 0U;
            set {
                Folder.dataObject.Properties["uidNext"] = (long)value;

                Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_PROPERTIES);
            }
        }

        /// <summary>
        /// Same storage pattern as CachedUidValidity, under the key messageCount.
        /// </summary>
        private uint CachedMessageCount
        {
            get => Folder.dataObject.Properties.TryGetValue("messageCount", out long val) ? (uint)val : 0U;
            set {
                Folder.dataObject.Properties["messageCount"] = (long)value;

                Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_PROPERTIES);
            }
        }

        /// <summary>
        /// Builds a new context on every call; the caller owns it and must dispose it, as
        /// SearchToUidSetAsync does with await using.
        /// </summary>
        public Task<ConnectionContext> CreateConnectionContextAsync()
        {
            return ConnectionContext.CreateContextAsync(Account, Folder);
        }

        /// <summary>
        /// Runs a UID SEARCH with the given criteria on a fresh connection context and returns the
        /// server response together with the matched UID set. The context is disposed before the
        /// result reaches the caller.
        /// </summary>
        public async Task<(BasicResponse, SequenceSet)> SearchToUidSetAsync(string query)
        {
            await using var context = await CreateConnectionContextAsync().ConfigureAwait(false);
            return await context.RunUidSearchCommandAsync(query).ConfigureAwait(false);
        }

        // The UIDs still flagged \Deleted after an expunge the server did not confirm (awg), and
        // whether that search failed; read by awh. The three short names are the callers' own
        // (ImapMailSynchronizer.DeleteAsync).
        private SequenceSet? uidsLeftAfterExpunge;
        private bool expungeNotValidated;

        /// <summary>
        /// After an expunge the server did not confirm: searches the UIDs still flagged \Deleted,
        /// so that awh can tell the removed messages from those left on the server.
        /// </summary>
        internal async Task awg()
        {
            // A failed search sets the flag and leaves the set null, so awh keeps every item as
            // not removed.
            var (response, uids) = await SearchToUidSetAsync("DELETED").ConfigureAwait(false);
            expungeNotValidated = !response;
            // A successful search that returns no set is stored as an empty set; awh then counts
            // every item as removed.
            uidsLeftAfterExpunge = response ? uids ?? new SequenceSet() : null;
        }

        /// <summary>
        /// The deleted items that are gone from the server, recorded as removed; items keeps the
        /// others (still flagged \Deleted, or all when the check after the expunge failed).
        /// </summary>
        internal IEnumerable<MailItem>? awh(ref IEnumerable<MailItem> items)
        {
            // Reads the state and clears it, so each awg result serves one awh call only. If awg
            // did not run, both values are unset and every item counts as removed.
            var left = uidsLeftAfterExpunge;
            var notValidated = expungeNotValidated;
            uidsLeftAfterExpunge = null;
            expungeNotValidated = false;

            var removed = new List<MailItem>();
            var remaining = new List<MailItem>();
            foreach (var item in items)
            {
                // Example: awg found {12, 15}, and items with UIDs 11, 12 and 15 split into
                // removed [11] and remaining [12, 15]. An item without a UID always goes to
                // removed unless the check failed.
                if (notValidated || (left is not null && item.TryGetUid(out uint uid) && left.Contains(uid)))
                    remaining.Add(item);
                else
                    removed.Add(item);
            }

            items = remaining;
            // The removed items are also dropped from InfoOldFlags and the limited-sync
            // collections, and the same removed list is returned.
            return SynchronizationProperties.MessagesRemoved(removed);
        }

        /// <summary>The items the delete failed for: those left in items (all of them when awh did not run).</summary>
        internal IEnumerable<MailItem> awj(ref IEnumerable<MailItem> items)
        {
            // Copies the items before emptying the caller's variable, so the variable ends as an
            // empty sequence and the returned list holds everything that was in it.
            var failed = items.ToList();
            items = [];
            return failed;
        }

        public bool HasAccessRights(ImapAcl requiredRight)
        {
            return Folder.HasAccessRights(requiredRight);
        }

        public bool HasAccessRights(ImapAcl requiredRight, out string? myRights)
        {
            return Folder.HasAccessRights(requiredRight, out myRights);
        }

        /// <summary>
        /// The check runs against this instance's folder; the folder argument is only named in the
        /// exception, together with the required right as a char and the current rights string
        /// (empty when null).
        /// </summary>
        public void VerifyAccessRights(Folder folder, ImapAcl requiredRight)
        {
            if (!HasAccessRights(requiredRight, out var rights))
            {
                throw new AccessRightsException(Account, folder, Resources.Imap.InsufficientAccessRights,
                    (char)requiredRight, rights ?? string.Empty);
            }
        }

        /// <summary>
        /// CompareExchange with 0 and 0 never changes the value and serves as an atomic 64-bit
        /// read.
        /// </summary>
        public uint GetMessageCount()
        {
            return (uint)Interlocked.CompareExchange(ref messageCount, 0, 0);
        }

        /// <summary>
        /// Called once for each EXPUNGE within the known range and once for each UID in a VANISHED
        /// set.
        /// </summary>
        public void DecrementMessageCount()
        {
            Interlocked.Decrement(ref messageCount);
        }

        /// <summary>
        /// SynchronizationPropertiesContainer.SynchronizedContent forwards here, so both containers
        /// share this one flag.
        /// </summary>
        public bool SynchronizedContent
        {
            get => Interlocked.CompareExchange(ref synchronizedContent, 0, 0) != 0;
            set => Interlocked.Exchange(ref synchronizedContent, value ? 1 : 0);
        }

        /// <summary>
        /// Inserts a notification while keeping the list sorted by UID.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void AddFetchNotificationToList(List<FetchNotification> list, FetchNotification notification)
        {
            var uid = notification.Uid;

            // Fast path: a UID greater than the last one is appended. The lifted < operator is
            // false when either UID is null, so notifications with null UIDs always take the
            // search path.
            if (list.Count == 0 || list[list.Count - 1].Uid < uid)
            {
                list.Add(notification);
                return;
            }

            // On a match, BinarySearch may land on any one of several equal UIDs; stepping back
            // places the new notification before all of them. On a miss, the complement of the
            // result is the insertion point. Example: with UIDs [3, 5, 5, 7], a new 5 goes in at
            // index 1, and a new 4 gets ~1 from the search and also goes in at index 1.
            var index = list.BinarySearch(notification, FETCH_UID_COMPARER);
            if (index > 0)
            {
                while (index > 0 && list[index - 1].Uid == uid)
                    --index;
            }
            else if (index < 0)
            {
                index = ~index;
            }

            list.Insert(index, notification);
        }

        /// <summary>
        /// Exposes to command code the server-reported values, the persisted caches, the new-mail
        /// flag, the expunge list hand-off and the vanish expectations, all backed by fields of the
        /// shared FolderInfo.
        /// </summary>
        public class CommandPropertiesContainer
        {
            private readonly FolderInfo folderInfo;

            /// <summary>
            /// 0 means unset; HighestSyncedUid then asks the repository instead.
            /// </summary>
            private uint cachedHighestSeenUid;

            public CommandPropertiesContainer(FolderInfo folderInfo)
            {
                this.folderInfo = folderInfo;
            }

            private Folder Folder => folderInfo.Folder;

            private ImapAccount Account => folderInfo.Account;

            private IMailRepository MailRepository => folderInfo.MailRepository;

            public MailFlags PermanentFlags => folderInfo.permanentFlags;

            public bool? SupportsCustomFlags => folderInfo.supportsCustomFlags;

            /// <summary>
            /// UidValidity and UidNext live in memory only; their Cached counterparts persist in
            /// the folder's property bag.
            /// </summary>
            public uint? UidValidity { get; set; }
            public uint CachedUidValidity
            {
                get => folderInfo.CachedUidValidity;
                set => folderInfo.CachedUidValidity = value;
            }

            public uint UidNext { get; set; }
            public uint CachedUidNext
            {
                get => folderInfo.CachedUidNext;
                set => folderInfo.CachedUidNext = value;
            }

            public uint CachedMessageCount
            {
                get => folderInfo.CachedMessageCount;
                set => folderInfo.CachedMessageCount = value;
            }

            /// <summary>
            /// Returns the stored value when it is positive. Otherwise it asks the repository for
            /// the smallest uniqueId among the folder's items that match SyncFolderIdQuery(0), and
            /// stores that minimum if it is positive. A result of 0 is not stored, so the next read
            /// queries the repository again.
            /// </summary>
            public uint LowestSyncedUid
            {
                get
                {
                    if (Folder.dataObject.Properties.TryGetValue("lowestSyncedUid", out long cachedValue) &&
                        cachedValue > 0)
                        return (uint)cachedValue;

                    var min = (long)MailRepository.GetMin("uniqueId",
                        BooleanQuery.MatchAll(Folder.Query.Condition, new SyncFolderIdQuery(0u)));

                    if (min > 0)
                        // Cache found mininum:
                        LowestSyncedUid = (uint)min;

                    return (uint)min;
                }
                set {
                    Folder.dataObject.Properties["lowestSyncedUid"] = (long)value;

                    Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_PROPERTIES);
                }
            }

            /// <summary>
            /// Kept in the folder's ContentVersionId; null or a non-positive value reads as 0. The
            /// setter writes only that field of the folder record.
            /// </summary>
            public long HighestModSeq
            {
                get
                {
                    if (
                        Folder.dataObject.ContentVersionId is long modSeq &&
                        modSeq > 0)
                        return modSeq;

                    return 0L;
                }
                set {
                    Folder.dataObject.ContentVersionId = value;

                    Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_CONTENTVERSIONID);
                }
            }

            public long SelectModSeq { get; set; }

            public long StatusModSeq { get; set; }

            /// <summary>
            /// Not persisted. While the field is 0, every read queries the repository for the
            /// highest uniqueId; setting 0, as ResetCache does, brings that fallback back.
            /// </summary>
            public uint HighestSyncedUid
            {
                get => cachedHighestSeenUid > 0 ? cachedHighestSeenUid : (uint)MailRepository.GetMax(
                    "uniqueId",
                    BooleanQuery.MatchAll(Folder.Query.Condition, new SyncFolderIdQuery(0u))
                );
                set => cachedHighestSeenUid = value;
            }

            /// <summary>
            /// Each setter writes the folder record on its own, so this makes four separate
            /// ModifyItem calls before removing any items. CachedUidValidity is left unchanged.
            /// Afterwards LowestSyncedUid and HighestSyncedUid fall back to repository queries,
            /// which find no items once the removal has run.
            /// </summary>
            public void ResetCache()
            {
                CachedUidNext = 0;

                CachedMessageCount = 0;

                HighestModSeq = 0L;

                LowestSyncedUid = 0;

                HighestSyncedUid = 0;

                MailRepository.Remove(
                    MailRepository.Find(
                        BooleanQuery.MatchAll(
                            // Gets all cached messages in folder:
                            new FolderIdQuery(Folder.dataObject.Oid),
                            // Which were actually stored on the server:
                            new NotQuery(new EmptyUniqueIdQuery()),
                            // Which are syncable:
                            new SyncFolderIdQuery(0u)
                        ),
                        null, null
                    )
                );
            }

            /// <summary>
            /// Peeks at the flag without clearing it, unlike GetNewMailReceived, which reads and
            /// resets it in one atomic step.
            /// </summary>
            public bool TestNewMailReceived()
            {
                return Interlocked.CompareExchange(ref folderInfo.newMailreceived, 0, 0) != 0;
            }

            public bool GetNewMailReceived()
            {
                return Interlocked.Exchange(ref folderInfo.newMailreceived, 0) != 0;
            }

            public void SetNewMailReceived()
            {
                Interlocked.Exchange(ref folderInfo.newMailreceived, 1);
            }

            /// <summary>
            /// Takes the whole list and leaves null in the field, so later removals start a fresh
            /// list; returns null when nothing is pending.
            /// </summary>
            public List<uint> GetExpungeList()
            {
                return Interlocked.Exchange(ref folderInfo.expungeList, null);
            }

            public void ReturnExpungeList(List<uint> uidsToExpunge)
            {
                // When the field is still null, the returned list is stored as it is. When the
                // field is occupied and the returned list is empty, nothing changes.
                if (Interlocked.CompareExchange(ref folderInfo.expungeList, uidsToExpunge, null) is { } list &&
                    uidsToExpunge.Count > 0)
                {
                    list.AddRange(uidsToExpunge);

                    while (Interlocked.Exchange(ref folderInfo.expungeList, list) is { } overflow)
                    {
                        list.AddRange(overflow);
                    }
                }
            }

            /// <summary>
            /// Stored as a long in the shared field; the getter casts it to uint.
            /// </summary>
            public uint NumberOfMessagesExpectedToAppear
            {
                get => (uint)Interlocked.Read(ref folderInfo.numberOfMessagesExpectedToAppear);
                set => Interlocked.Exchange(ref folderInfo.numberOfMessagesExpectedToAppear, value);
            }

            public AnnotationsResponseCode.SupportLevel AnnotationsSupportLevel { get; internal set; }

            public int AnnotationsSizeLimit { get; internal set; }

            /// <summary>
            /// Locking the current set before replacing it waits for any RemoveItem or RemoveItems
            /// call that holds that lock. Those calls check that the field still refers to the set
            /// they locked, so they do not update a set that has already been swapped out.
            /// </summary>
            public void SetUidsExpectedToVanish(SequenceSet uids)
            {
                var uidsExpectedToVanish = folderInfo.uidsExpectedToVanish;
                if (uidsExpectedToVanish is null)
                {
                    folderInfo.uidsExpectedToVanish = uids;
                }
                else
                {
                    lock (uidsExpectedToVanish)
                    {
                        folderInfo.uidsExpectedToVanish = uids;
                    }
                }
            }

            /// <summary>
            /// Performs the same swap and also hands out the UIDs that vanished unexpectedly,
            /// clearing them. The read and the clear happen under the same lock that RemoveItem and
            /// RemoveItems hold when they add to that set.
            /// </summary>
            public void SetUidsExpectedToVanish(SequenceSet? uids, out SequenceSet? uidsNotExpectedToVanish)
            {
                var uidsExpectedToVanish = folderInfo.uidsExpectedToVanish;
                if (uidsExpectedToVanish is null)
                {
                    folderInfo.uidsExpectedToVanish = uids;

                    uidsNotExpectedToVanish = folderInfo.uidsNotExpectedToVanish;
                    folderInfo.uidsNotExpectedToVanish = null;
                }
                else
                {
                    lock (uidsExpectedToVanish)
                    {
                        folderInfo.uidsExpectedToVanish = uids;

                        uidsNotExpectedToVanish = folderInfo.uidsNotExpectedToVanish;
                        folderInfo.uidsNotExpectedToVanish = null;
                    }
                }
            }

            /// <summary>
            /// Runs only after content has been synchronized, and compares a UID updated in the
            /// database with the cached UidNext.
            /// </summary>
            public void MessageInDbUpdatedOutOfBounds(uint uid)
            {
                if (!folderInfo.SynchronizedContent)
                    return;

                // Example: with CachedUidNext at 10 and uid 13, a resync is requested, and because
                // CachedUidNext is positive a second request is made and 10, 11 and 12 go into
                // MissedMessages. With CachedUidNext at 0, only the first resync is requested.
                if (CachedUidNext < uid)
                {
                    Account.MailSynchronizer.ResynchronizeFolder(Folder,
                        $"Item in DB with UID {uid} updated out of bounds but cached UidNext is only {CachedUidNext}",
                        waitForAccountToGoOffline: false);

                    if (CachedUidNext > 0)
                    {
                        Account.MailSynchronizer.ResynchronizeFolder(Folder,
                            $"UIDs {CachedUidNext}:{uid - 1} marked as missed messages", waitForAccountToGoOffline: false);
                        folderInfo.SynchronizationProperties.MissedMessages ??= [];
                        for (uint i = CachedUidNext; i < uid; ++i)
                            folderInfo.SynchronizationProperties.MissedMessages.Add(i);
                    }
                }
                else if (CachedUidNext == uid)
                {
                    // A uid equal to CachedUidNext advances the cached value by one, for example
                    // from 10 to 11, and persists it. A uid below CachedUidNext changes nothing.
                    CachedUidNext = uid + 1u;
                }
            }
        }

        /// <summary>
        /// Holds the state of a synchronization pass: work queues, flag snapshots and limited-sync
        /// bookkeeping, which Prepare clears after a Reset, plus temporary values persisted in the
        /// folder's properties.
        /// </summary>
        public class SynchronizationPropertiesContainer
        {
            private readonly FolderInfo folderInfo;

            private Folder Folder => folderInfo.Folder;

            /// <summary>
            /// An int instead of a bool so SynchronizationInProgress can use Interlocked;
            /// appendInProgress below follows the same pattern.
            /// </summary>
            private int synchronizationInProgress;

            private int appendInProgress;

            /// <summary>
            /// Set by Reset. Prepare clears the pass state only while this is set, and then clears
            /// it.
            /// </summary>
            private bool reset;

            private bool? limitedSyncConversationsEnabled;

            private int progressEstimate;

            /// <summary>
            /// 0 means not loaded; the TempMaxUid getter fills it from the folder's properties.
            /// </summary>
            private uint tempMaxUid;

            /// <summary>
            /// 0 means not loaded; the TempSyncModSeq getter fills it from the folder's properties
            /// or from ContentVersionId.
            /// </summary>
            private long tempSyncModSeq;

            public SynchronizationPropertiesContainer(FolderInfo folderInfo)
            {
                this.folderInfo = folderInfo;
            }

            public DateTime? LastSyncTimeUtc { get; set; }

            /// <summary>
            /// Flags recorded per UID. When null, flag tracking is off, and MessageAdded,
            /// MessagesRemoved and the update methods leave it alone.
            /// </summary>
            public Dictionary<uint, MailFlags>? InfoOldFlags { get; set; }

            // This actually holds User and System flags as well, but they don't really change, so name it accordingly (it also fits FetchFlags better)
            public Dictionary<uint, GMailCategory>? Categories { get; set; }

            public SynchronizationState SynchronizationState { get; set; }

            public SequenceSet? FlagsToSynchronize { get; set; }

            public SequenceSet? FlagsToResynchronize { get; set; }

            public SequenceSet? UidsToValidate { get; set; }

            public SequenceSet? MissedMessages { get; set; }

            public Queue<SyncItem> SyncItems { get; } = new Queue<SyncItem>();

            public Dictionary<uint, MessageWithoutGmailCategory>? MessagesForGmailCategorySearch { get; set; }

            public Dictionary<uint, MessageWithoutGmailCategory>? MessagesWithGmailCategory { get; set; }

            public SequenceSet NewMessagesExpectedToBeLargerThanTiny { get; set; } = new ();

            /// <summary>
            /// The comparer reverses the order, so enumeration starts with the highest UID.
            /// </summary>
            public SortedDictionary<uint, long> MessagesToDownloadRaw { get; } = new (Comparer<uint>.Create(static (a, b) => b.CompareTo(a)));

            public SequenceSet MessagesForRegularFetch { get; } = new ();

            public UidFetchQueue MessagesToFetch { get; } = new ();

            public Dictionary<uint, MessageWithoutPreview> MessagesForPreviewFetch { get; } = new ();

            public Dictionary<uint, MessageWithoutPreview> MessagesAwaitingPreview { get; } = new ();

            public List<MessageWithoutBody> MessagesForBodyFetch { get; } = new ();

            public Dictionary<uint, MessageWithoutBody> MessagesAwaitingBody { get; } = new ();

            public SequenceSet? UidsToVerifyNotExpunged { get; set; }

            public SequenceSet? UnchangedUids { get; set; }

            public SequenceSet? TempNarrowedFetchUids { get; set; }

            public SequenceSet? TempNarrowedFetchUidsSource { get; set; }

            /// <summary>Above 0 while a large raw download runs without the intermediate flushes.</summary>
            public int DisableIntermediateFlushesDuringRawSync { get; set; }

            /// <summary>Lets one raw download at a time run without the intermediate flushes.</summary>
            public SemaphoreSlim DisableIntermediateFlushesDuringRawSyncLock { get; } = new SemaphoreSlim(1, 1);

            /// <summary>The highest uid of the raw download that runs without intermediate flushes; null when none runs.</summary>
            public uint? IntermediateFlushLimitDuringDisabledRawSync { get; set; }

            /// <summary>The uids whose raw download is still to be done.</summary>
            public SequenceSet? RawSynchronizationRemainder { get; set; }

            /// <summary>Set when a download failed, so the synchronization is not taken as complete.</summary>
            public bool UnconfirmedSynchronization { get; set; }

            /// <summary>
            /// -1 is the starting value, and Prepare restores it.
            /// </summary>
            public int ModSeqDiff = -1;

            public (int ModSeq, SequenceSet Uids) LimitedSyncExtendedSearch { get; set; }

            public SequenceSet? LimitedSyncExtendedSearchResult { get; set; }

            public SequenceSet? LimitedSyncMessages { get; set; }

            public SequenceSet? ServerSearchMessages { get; set; }

            public SequenceSet? LimitedSyncMessagesToDownload { get; set; }

            public Dictionary<uint, string>? LimitedSyncCurrentMessagesToConversationIds { get; set; }

            public Dictionary<string, SequenceSet>? LimitedSyncCurrentConversationIdsToMessages { get; set; }

            public Dictionary<uint, string>? LimitedSyncNewConversationIds { get; set; }

            public SequenceSet? LimitedSyncMessagesToDelete{ get; set; }

            public DateTime? LimitedSyncCurrentTargetDateUtc { get; set; }

            /// <summary>
            /// Checks the in-memory value first, then the stored string, where any case of "true"
            /// counts as true and anything else as false. Failing both, it takes the account's
            /// ConversationsEnabled and persists it through the setter.
            /// </summary>
            public bool LimitedSyncConversationsEnabled
            {
                get  {
                    if (limitedSyncConversationsEnabled is { } lsConversationsEnabled) {
                        return lsConversationsEnabled;
                    }

                    if (Folder.dataObject.Properties.TryGetValue("limitedSyncConversationsEnabled",
                            out string val)) {
                        var lsConversations = val.Equals("true", StringComparison.OrdinalIgnoreCase);
                        limitedSyncConversationsEnabled = lsConversations;
                        return lsConversations;
                    }

                    return LimitedSyncConversationsEnabled = folderInfo.Account.ConversationsEnabled;
                }
                set {
                    // Assigning the value already cached does nothing, so the folder record is
                    // written only on a change. The first assignment always writes, because the
                    // cache starts out null.
                    if (value == limitedSyncConversationsEnabled) {
                        return;
                    }
                    limitedSyncConversationsEnabled = value;
                    Folder.dataObject.Properties["limitedSyncConversationsEnabled"] = value ? "true" : "false";
                    Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_PROPERTIES);
                }
            }

            public bool LimitedSyncConversationsReEnabled { get; set; }

            public bool LimitedSyncEndReached { get; set; }

            public int ProgressEstimate
            {
                get => progressEstimate;
                // Negative values are stored as 0.
                set => progressEstimate = Math.Max(0, value);
            }

            public bool SynchronizationStarted { get; set; }

            public uint LastKnownId { get; set; } = uint.MaxValue;

            public bool InfoOldFlagsContainsDeleted { get; set; }

            /// <summary>
            /// The notification handlers read this and AppendInProgress; while either is true, they
            /// start no sync.
            /// </summary>
            public bool SynchronizationInProgress
            {
                get => Interlocked.CompareExchange(ref synchronizationInProgress, 0, 0) == 1;
                set => Interlocked.Exchange(ref synchronizationInProgress, value ? 1 : 0);
            }

            public bool SynchronizedContent
            {
                get => folderInfo.SynchronizedContent;
                set => folderInfo.SynchronizedContent = value;
            }

            public bool SynchronizedIdToUidTable { get; set; }

            public bool AppendInProgress
            {
                get => Interlocked.CompareExchange(ref appendInProgress, 0, 0) == 1;
                set => Interlocked.Exchange(ref appendInProgress, value ? 1 : 0);
            }

            /// <summary>
            /// Marks the pass state for clearing and turns off the content and table flags
            /// immediately; the collections keep their contents until the next Prepare.
            /// </summary>
            public void Reset()
            {
                reset = true;

                SynchronizedContent = false;

                SynchronizedIdToUidTable = false;

                SynchronizationState = SynchronizationState.Unknown;
            }

            /// <summary>
            /// Does nothing unless Reset has run since the last Prepare. In that case it clears the
            /// collections and limited-sync values below, resets LastKnownId and ModSeqDiff to
            /// their starting values, and finally clears the reset flag.
            /// </summary>
            public void Prepare()
            {
                if (reset)
                {
                    LastSyncTimeUtc = null;

                    Categories = null;

                    SynchronizedContent = false;

                    SynchronizedIdToUidTable = false;

                    SynchronizationState = SynchronizationState.Unknown;

                    FlagsToResynchronize = null;

                    FlagsToSynchronize = null;

                    InfoOldFlags = null;

                    InfoOldFlagsContainsDeleted = false;

                    MissedMessages = null;

                    NewMessagesExpectedToBeLargerThanTiny.Clear();

                    MessagesToDownloadRaw.Clear();

                    MessagesForRegularFetch.Clear();

                    MessagesForPreviewFetch.Clear();

                    MessagesAwaitingPreview.Clear();

                    MessagesForBodyFetch.Clear();

                    MessagesAwaitingBody.Clear();

                    MessagesForGmailCategorySearch = null;

                    MessagesWithGmailCategory = null;

                    UidsToValidate = null;

                    UnchangedUids = null;

                    TempNarrowedFetchUids = null;

                    TempNarrowedFetchUidsSource = null;

                    UidsToVerifyNotExpunged = null;

                    // Reset to uint.MaxValue to ensure changes are recorded even though the observed value is 0:
                    LastKnownId = uint.MaxValue;

                    LimitedSyncExtendedSearch = default;

                    LimitedSyncExtendedSearchResult = null;

                    LimitedSyncMessages = null;

                    LimitedSyncMessagesToDownload = null;

                    LimitedSyncCurrentTargetDateUtc = null;

                    LimitedSyncCurrentMessagesToConversationIds = null;

                    LimitedSyncCurrentConversationIdsToMessages = null;

                    LimitedSyncNewConversationIds = null;

                    LimitedSyncConversationsReEnabled = false;

                    LimitedSyncEndReached = false;

                    ProgressEstimate = 0;

                    ModSeqDiff = -1;

                    reset = false;
                }
            }

            /// <summary>
            /// Stores the list directly, replacing whatever the field holds; unlike
            /// CommandPropertiesContainer.ReturnExpungeList, it does not merge.
            /// </summary>
            public void ReturnExpungeList(List<uint> list)
            {
                folderInfo.expungeList = list;
            }

            /// <summary>
            /// Once positive, the value is served from the field. Otherwise it is read from
            /// syncTempMaxUid, where a stored 0 is also accepted. Setting writes both the field and
            /// the folder record.
            /// </summary>
            public uint TempMaxUid
            {
                get {
                    if (tempMaxUid> 0)
                        return tempMaxUid;

                    if (Folder.dataObject.Properties.TryGetValue("syncTempMaxUid", out long max) && max >= 0)
                        return tempMaxUid = (uint)max;

                    return 0;
                }
                set
                {
                    Folder.dataObject.Properties["syncTempMaxUid"] = (long)(tempMaxUid = value);

                    Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_PROPERTIES);
                }
            }

            /// <summary>
            /// Falls back from the field, to tempSyncVersionId, to ContentVersionId, and keeps only
            /// positive values.
            /// </summary>
            public long TempSyncModSeq
            {
                get {
                    if (tempSyncModSeq > 0)
                        return tempSyncModSeq;

                    if (Folder.dataObject.Properties.TryGetValue("tempSyncVersionId",
                            out long tempSyncVersionId) && tempSyncVersionId > 0)
                        return tempSyncModSeq = tempSyncVersionId;

                    // This last fallback goes through the setter, so the mod-sequence is
                    // persisted. Example: with the field at 0, no stored property and
                    // ContentVersionId 500, the getter returns 500 and stores tempSyncVersionId as
                    // 500.
                    if (
                        Folder.dataObject.ContentVersionId is long modSeq &&
                        modSeq > 0
                    )
                        return TempSyncModSeq = modSeq;

                    return 0L;
                }
                set
                {
                    Folder.dataObject.Properties["tempSyncVersionId"] = tempSyncModSeq = value;

                    Folder.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, MODIFIED_PROPERTIES);
                }
            }

            /// <summary>
            /// Takes the pending list under the lock.
            /// </summary>
            public List<FetchNotification>? GetFetchNotifications()
            {
                using (folderInfo.fetchNotificationsLock.EnterScope())
                {
                    // When the list is null or empty it stays in place and the method returns
                    // null; otherwise the field is set to null and the caller owns the list.
                    if (folderInfo.fetchNotifications is not { Count: > 0 } notifications)
                        return null;

                    folderInfo.fetchNotifications = null;
                    return notifications;
                }
            }

            /// <summary>
            /// CompareExchange with null and null reads the field atomically without changing it.
            /// </summary>
            public bool TestExpungeList()
            {
                return Interlocked.CompareExchange(ref folderInfo.expungeList, null, null) is { Count: > 0 };
            }

            public bool TestFetchNotifications()
            {
                using (folderInfo.fetchNotificationsLock.EnterScope())
                {
                    return folderInfo.fetchNotifications is { Count: > 0 };
                }
            }

            /// <summary>
            /// Merges the notifications that arrived after GetFetchNotifications into the returned
            /// list in UID order, and the merged list becomes the pending one. The returned list
            /// must already be sorted by UID for the inserts to keep that order.
            /// </summary>
            public void ReturnFetchNotifications(List<FetchNotification> notifications)
            {
                using (folderInfo.fetchNotificationsLock.EnterScope())
                {
                    if (folderInfo.fetchNotifications is { } fetching)
                    {
                        foreach (var n in fetching)
                        {
                            AddFetchNotificationToList(notifications, n);
                        }
                    }

                    folderInfo.fetchNotifications = notifications;
                }
            }

            /// <summary>
            /// Registers one stored item with the pass tracking; an item without a UID changes
            /// nothing.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void MessageAdded(MailItem item)
            {
                if (item.TryGetUid(out var uid))
                {
                    // TryAdd keeps any flags already recorded for the UID and adds MailFlags.None
                    // only for a UID not yet tracked.
                    InfoOldFlags?.TryAdd(uid, MailFlags.None);

                    if (LimitedSyncMessages is { } limitedSyncMessages)
                    {
                        limitedSyncMessages.Add(uid);

                        // The conversation maps are kept only for Gmail accounts with
                        // conversations enabled. The first UID seen for an unknown conversation is
                        // also recorded in LimitedSyncNewConversationIds. Both maps must already
                        // exist here, whereas MessagesAdded creates them on demand.
                        if (folderInfo.Account.ConversationsEnabled && folderInfo.Account.cachedServerType.IsGmail())
                        {
                            if (item.DataObject.ConversationId is { } conversationId && !string.IsNullOrWhiteSpace(conversationId.Id))
                            {
                                LimitedSyncCurrentMessagesToConversationIds![uid] = conversationId.Id;
                                if (LimitedSyncCurrentConversationIdsToMessages!.TryGetValue(
                                        conversationId.Id,
                                        out var sequenceSet
                                    ))
                                {
                                    sequenceSet.Add(uid);
                                }
                                else
                                {
                                    LimitedSyncCurrentConversationIdsToMessages[conversationId.Id] =
                                        new SequenceSet(uid, uid);

                                    (LimitedSyncNewConversationIds ??= new())!.TryAdd(uid, conversationId.Id);
                                }
                            }
                        }
                    }

                    // TempMaxUid follows MaxUid only along an unbroken run. With both at 20, UID
                    // 21 moves both to 21 and persists TempMaxUid. UID 23 instead moves only
                    // MaxUid, and from then on TempMaxUid stays behind.
                    if (uid > MaxUid)
                    {
                        if (TempMaxUid == MaxUid && MaxUid + 1 == uid)
                            TempMaxUid = MaxUid = uid;
                        else
                            MaxUid = uid;
                    }
                }
            }

            /// <summary>
            /// The batch form of MessageAdded. It returns the same sequence, which has already been
            /// enumerated once here, so a lazy sequence is evaluated again by the caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public IEnumerable<MailItem>? MessagesAdded(IEnumerable<MailItem>? items)
            {
                if (items is not null)
                {
                    // The loop runs only while flag tracking, limited sync or synchronized content
                    // is active; otherwise MaxUid is not updated.
                    if (
                        InfoOldFlags is not null ||
                        SynchronizedContent ||
                        LimitedSyncMessages is not null)
                    {
                        // Skips items without a UID and visits the rest in ascending order, which
                        // the run check below depends on. Example: with both values at 20 and
                        // items 22 then 21, sorting handles 21 and then 22 and ends with both at
                        // 22; in the unsorted order TempMaxUid would stay at 20.
                        foreach ((var item, var uid) in items.Select(static i => i.TryGetUid(out var uid) ? (i, uid) : (i, 0U))
                                     .Where(static t => t.Item2 is not 0)
                                     .OrderBy(static t => t.Item2)
                                )
                        {
                            InfoOldFlags?.TryAdd(uid, MailFlags.None);

                            if (LimitedSyncMessages is { } limitedSyncMessages)
                            {
                                limitedSyncMessages.Add(uid);

                                if (folderInfo.Account.ConversationsEnabled &&
                                    folderInfo.Account.cachedServerType.IsGmail())
                                {
                                    if (item.DataObject.ConversationId is { } conversationId &&
                                        !string.IsNullOrWhiteSpace(conversationId.Id))
                                    {
                                        // Unlike MessageAdded, this creates both maps on first
                                        // use.
                                        LimitedSyncCurrentConversationIdsToMessages ??= new();
                                        LimitedSyncCurrentMessagesToConversationIds ??= new();
                                        LimitedSyncCurrentMessagesToConversationIds[uid] = conversationId.Id;
                                        if (LimitedSyncCurrentConversationIdsToMessages.TryGetValue(
                                                conversationId.Id,
                                                out var sequenceSet
                                            ))
                                        {
                                            sequenceSet.Add(uid);
                                        }
                                        else
                                        {
                                            LimitedSyncCurrentConversationIdsToMessages[conversationId.Id] =
                                                new SequenceSet(uid, uid);

                                            (LimitedSyncNewConversationIds ??= new())!.TryAdd(uid,
                                                conversationId.Id);
                                        }
                                    }
                                }
                            }

                            if (uid > MaxUid)
                            {
                                if (TempMaxUid == MaxUid && MaxUid + 1 == uid)
                                    TempMaxUid = MaxUid = uid;
                                else
                                    MaxUid = uid;
                            }
                        }
                    }
                }

                return items;
            }

            /// <summary>
            /// Removes each UID from the flag snapshot and the three limited-sync collections. When
            /// neither InfoOldFlags nor LimitedSyncMessages is set, nothing is removed and items is
            /// not enumerated. Items without a UID are skipped, and the same sequence is returned.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            [return: NotNullIfNotNull(nameof(items))]
            public IEnumerable<MailItem>? MessagesRemoved(IEnumerable<MailItem>? items)
            {
                if (InfoOldFlags != null || LimitedSyncMessages != null)
                {
                    if (items != null)
                    {
                        foreach (var item in items)
                        {
                            if (item.TryGetUid(out var uid))
                            {
                                InfoOldFlags?.Remove(uid);
                                LimitedSyncMessages?.Remove(uid);
                                LimitedSyncMessagesToDownload?.Remove(uid);
                                LimitedSyncNewConversationIds?.Remove(uid);
                            }
                        }
                    }
                }

                return items;
            }

            /// <summary>
            /// The UID-set form of MessagesRemoved, with the same guard and the same four
            /// collections.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void MessagesRemoved(SequenceSet uids)
            {
                if (InfoOldFlags != null || LimitedSyncMessages != null)
                {
                    foreach (var uid in uids.AsOrdered())
                    {
                        InfoOldFlags?.Remove(uid);
                        LimitedSyncMessages?.Remove(uid);
                        LimitedSyncMessagesToDownload?.Remove(uid);
                        LimitedSyncNewConversationIds?.Remove(uid);
                    }
                }
            }

            /// <summary>
            /// Records the new flags for every UID in the set, adding entries for UIDs not yet
            /// tracked; nothing happens while InfoOldFlags is null.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void MessagesUpdated(SequenceSet uids, MailFlags flags)
            {
                if (InfoOldFlags != null)
                {
                    foreach (var uid in uids.AsOrdered())
                        InfoOldFlags[uid] = flags;
                }
            }

            /// <summary>
            /// Null-conditional assignment: nothing is stored when InfoOldFlags is null.
            /// </summary>
            public void MessageUpdated(uint uid, MailFlags flags)
            {
                InfoOldFlags?[uid] = flags;
            }

            public uint MinUid { get; set; }

            /// <summary>
            /// In-memory only and never persisted; MessageAdded and MessagesAdded raise it.
            /// </summary>
            public uint MaxUid { get; set; }

            public bool ReceivedExistsFromSelect { get; internal set; }
        }

        /// <summary>
        /// Entry points for untagged server responses. They keep the message-number-to-UID table in
        /// step with EXISTS, EXPUNGE, VANISHED and FETCH, record the work the sync pass must
        /// handle, and start that pass in the background.
        /// </summary>
        public class NotificationPropertiesContainer
        {
            private readonly FolderInfo folderInfo;

            private Folder Folder => folderInfo.Folder;

            private ImapAccount Account => folderInfo.Account;

            /// <summary>
            /// Maps message sequence numbers to UIDs; a slot holding 0 means the UID is not known.
            /// </summary>
            public IdToUidList IdToUid { get; private set; } = new ();

            /// <summary>
            /// Set by RemoveItem; nothing in this class clears it.
            /// </summary>
            public bool expungeReceived;

            public NotificationPropertiesContainer(FolderInfo folderInfo)
            {
                this.folderInfo = folderInfo;
            }

            public MailFlags PermanentFlags
            {
                get => folderInfo.permanentFlags;
                set => folderInfo.permanentFlags = value;
            }

            public bool? SupportsCustomFlags
            {
                get => folderInfo.supportsCustomFlags;
                set => folderInfo.supportsCustomFlags = value;
            }

            public bool GetAndClearNewMailReceived()
            {
                return Interlocked.Exchange(ref folderInfo.newMailreceived, 0) != 0;
            }

            public void SetNewMailReceived()
            {
                Interlocked.Exchange(ref folderInfo.newMailreceived, 1);
            }

            /// <summary>
            /// Sets the shared count, drops any expectation of messages about to appear, and
            /// resizes the table to the new count.
            /// </summary>
            public void SetMessageCount(uint value)
            {
                Interlocked.Exchange(ref folderInfo.messageCount, value);
                Interlocked.Exchange(ref folderInfo.numberOfMessagesExpectedToAppear, 0);
                IdToUid.SetMessageCount(value);
            }

            /// <summary>
            /// Handles an EXPUNGE, which names a message sequence number rather than a UID.
            /// </summary>
            public void RemoveItem(uint messageNumber, int connectionId)
            {
                // Message numbers start at 1, so only 0 is rejected here.
                if (messageNumber <= 0)
                    return;

                // Within the known range, the method resolves the UID and settles it against the
                // vanish expectation; it then removes the number from the table and lowers the
                // count.
                if (IdToUid.MessageCount >= messageNumber)
                {
                    var addToSynOperationPool = true;

                    uint uid;
                    // A slot holding 0 skips the expectation and expunge-list steps, but still
                    // removes the number, lowers the count and may start a sync.
                    if ((uid = IdToUid[messageNumber]) > 0)
                    {
                        var addToExpungeList = true;

                        if (folderInfo.uidsExpectedToVanish is { } localUidsAwaitingVanish)
                        {
                            lock (localUidsAwaitingVanish)
                            {
                                // Acts only if the set is still the current one; if it was swapped
                                // out after being read, nothing is recorded against it.
                                if (folderInfo.uidsExpectedToVanish == localUidsAwaitingVanish)
                                {
                                    if (localUidsAwaitingVanish.Remove(uid))
                                    {
                                        addToExpungeList = false;

                                        // Test for empty would ideally happen at a different point, for example
                                        // when the VANISHED notification contains ranges that are not expected.
                                        addToSynOperationPool = false;

                                        if (localUidsAwaitingVanish.IsEmpty)
                                            folderInfo.uidsExpectedToVanish = null;

                                        Account.Logger?.EnqueueMessage(
                                            $"{connectionId:00}: --- Received EXPUNGE for UID {uid} but it was on a list of UIDs expected to vanish => no sync");
                                    }
                                    else
                                    {
                                        (folderInfo.uidsNotExpectedToVanish ??= new()).Add(uid);
                                        Account.Logger?.EnqueueMessage(
                                            $"{connectionId:00}: --- WARNING: Received EXPUNGE for unexpected UID {uid}");
                                    }
                                }
                            }
                        }

                        if (addToExpungeList)
                        {
                            // Takes the list, appends the UID and stores it back, creating a new
                            // list when nothing was pending.
                            var uids = Interlocked.Exchange(ref folderInfo.expungeList, null) ?? new List<uint>();
                            uids.Add(uid);

                            Interlocked.Exchange(ref folderInfo.expungeList, uids);
                        }
                    }

                    IdToUid.RemoveId(messageNumber);
                    expungeReceived = true;
                    folderInfo.DecrementMessageCount();
                    Account.Logger?.EnqueueMessage(
                        $"{connectionId:00}: --- New message count: {folderInfo.GetMessageCount()}");

                    // An expected UID starts no sync. Otherwise, a fast sync is chosen unless the
                    // advanced parameters disable it, and then only for the inbox, the spam folder
                    // or a visible folder; every other folder gets a full resync request.
                    if (addToSynOperationPool &&
                        !folderInfo.SynchronizationProperties.SynchronizationInProgress &&
                        !folderInfo.SynchronizationProperties.AppendInProgress)
                    {
                        if (
                            !Account.AdvancedParameters.DisableFastSync &&
                            (Folder.SpecialType is SpecialFolderType.Inbox or SpecialFolderType.Spam ||
                            Folder.IsVisible)
                        )
                        {
                            RunTaskWithOnlineLockCheck(() =>
                                Account.MailSynchronizer.SynchronizeFolderFastAsync(Folder, "Received EXPUNGE"));
                        }
                        else
                        {
                            RunTaskWithOnlineLockCheck(() =>
                                Account.MailSynchronizer.ResynchronizeFolder(Folder, "Received EXPUNGE",
                                    waitForAccountToGoOffline: false));
                        }
                    }
                }
                else if (folderInfo.SynchronizedContent)
                {
                    // An EXPUNGE beyond the table's range is acted on only after content has been
                    // synchronized, and then a resync is requested.
                    RunTaskWithOnlineLockCheck(() =>
                        Account.MailSynchronizer.ResynchronizeFolder(Folder,
                            $"Received EXPUNGE ({messageNumber}) for unknown message (last aware: {IdToUid.MessageCount})",
                            waitForAccountToGoOffline: false)
                    );
                }
            }

            /// <summary>
            /// Handles a VANISHED list of UIDs. Each UID leaves the table and lowers the count, and
            /// each one not found in the expectation set, including the case where no set exists,
            /// goes into the expunge list.
            /// </summary>
            public void RemoveItems(SequenceSet uids, int connectionId)
            {
                if (uids is null || uids.IsEmpty)
                    return;

                // Takes the pending list so the loop can append to it; the list is stored back
                // after the loop even when nothing was added.
                var uidsList = Interlocked.Exchange(ref folderInfo.expungeList, null) ?? [];
                var reallyRemoved = false;

                foreach (var uid in uids)
                {
                    IdToUid.RemoveUid(uid);
                    folderInfo.DecrementMessageCount();

                    var addToExpungeQueue = true;

                    if (folderInfo.uidsExpectedToVanish is { } localUidsAwaitingVanish)
                    {
                        lock (localUidsAwaitingVanish)
                        {
                            if (folderInfo.uidsExpectedToVanish == localUidsAwaitingVanish)
                            {
                                if (localUidsAwaitingVanish.Remove(uid))
                                {
                                    addToExpungeQueue = false;

                                    if (localUidsAwaitingVanish.IsEmpty)
                                        folderInfo.uidsExpectedToVanish = null;

                                    Account.Logger?.EnqueueMessage(
                                        $"{connectionId:00}: --- Received VANISHED for UID {uid} but it was on a list of UIDs expected to vanish => no sync");
                                }
                                else
                                {
                                    (folderInfo.uidsNotExpectedToVanish ??= new()).Add(uid);
                                    Account.Logger?.EnqueueMessage(
                                        $"{connectionId:00}: --- WARNING: Received VANISHED for unexpected UID {uid}");
                                }
                            }
                        }
                    }

                    if (addToExpungeQueue)
                    {
                        uidsList.Add(uid);
                        reallyRemoved = true;
                    }
                }

                Interlocked.Exchange(ref folderInfo.expungeList, uidsList);

                Account.Logger?.EnqueueMessage($"{connectionId:00}: --- New message count: {folderInfo.GetMessageCount()}");

                // A sync starts only if at least one UID was unexpected, using the same fast-sync
                // choice as RemoveItem.
                if (
                    reallyRemoved &&
                    !folderInfo.SynchronizationProperties.SynchronizationInProgress &&
                    !folderInfo.SynchronizationProperties.AppendInProgress
                )
                {
                    if (
                        !Account.AdvancedParameters.DisableFastSync &&
                        (Folder.SpecialType is SpecialFolderType.Inbox or SpecialFolderType.Spam ||
                        Folder.IsVisible)
                    )
                    {
                        RunTaskWithOnlineLockCheck(() =>
                            Account.MailSynchronizer.SynchronizeFolderFastAsync(Folder, "Received VANISHED"));
                    }
                    else
                    {
                        RunTaskWithOnlineLockCheck(() =>
                            Account.MailSynchronizer.ResynchronizeFolder(Folder, "Received VANISHED",
                                waitForAccountToGoOffline: false));
                    }
                }
            }

            /// <summary>
            /// Only adds the UIDs to the expunge list; the table, the count and the vanish
            /// expectations are left alone, and no sync is started.
            /// </summary>
            public void RemoveEarlierItems(SequenceSet uids, int connectionId)
            {
                if (uids is null || uids.IsEmpty)
                    return;

                var uidsList = Interlocked.Exchange(ref folderInfo.expungeList, null) ?? [];

                foreach (var uid in uids)
                {
                    uidsList.Add(uid);
                }

                Interlocked.Exchange(ref folderInfo.expungeList, uidsList);
            }

            /// <summary>
            /// Sorts a FETCH or UID FETCH notification into the pending list, the new-mail flag or
            /// nothing at all, and then may start a sync.
            /// </summary>
            public void NewFetchNotification(FetchNotification notification, int connectionId)
            {
                if (notification.IsFETCH)
                {
                    var currentMessageCount = folderInfo.GetMessageCount();

                    if (
                        !notification.Uid.HasValue &&
                        notification.MessageNumber == currentMessageCount &&
                        folderInfo.newMailreceived != 0
                    )
                    {
                        // Unfortunately, fetch notifications can arrive after an exists notification,
                        // but with the latest message included when NEW was not expected to be received
                        // because we already got EXISTS for that message number earlier. In such cases,
                        // the FETCH can be safely skipped.
                        return;
                    }

                    // A FETCH numbered beyond the known count is treated as the EXISTS the server
                    // left out. New mail is flagged here, and NewItemExists raises the count with
                    // fromFetch set so that it neither logs a same-count message nor flags new
                    // mail a second time.
                    if (notification.MessageNumber > currentMessageCount || notification.MessageNumber > IdToUid.MessageCount)
                    {
                        Account.Logger?.EnqueueMessage(
                            $"{connectionId:00}: --- Received FETCH notification with ID {notification.MessageNumber} but we are only aware of {currentMessageCount} message{(currentMessageCount != 0 ? "s" : "")} in this mailbox. This is a server error, * {notification.MessageNumber} EXISTS notification should have been sent first."
                        );
                        SetNewMailReceived();
                        NewItemExists(notification.MessageNumber, connectionId, fromFetch: true);
                    }
                    else if (TryGetUidFromFetchNotification(notification, out var fetchUid, out var older))
                    {
                        // Once a UID is known, whether sent by the server or found in the table,
                        // the notification is queued in UID order for the sync pass.
                        notification.Uid = fetchUid;

                        using (folderInfo.fetchNotificationsLock.EnterScope())
                        {
                            folderInfo.fetchNotifications ??= [];
                            AddFetchNotificationToList(folderInfo.fetchNotifications, notification);
                        }
                    }
                    else if (!older || folderInfo.SynchronizationProperties.LimitedSyncCurrentTargetDateUtc is null)
                    {
                        // With no UID, the message counts as new mail unless it is known to be
                        // older while a limited-sync target date is set.
                        SetNewMailReceived();
                    }
                    else if (folderInfo.SynchronizedContent)
                    {
                        // This case and the next both return early, so no sync is started for
                        // them.
                        Account.Logger?.EnqueueMessage(
                            $"{connectionId:00}: --- Received FETCH notification with ID {notification.MessageNumber} but Limited Sync is enabled and is not in the Id-to-Uid table. This is most likely some older message outside of our filter window.");
                        return;
                    }
                    else
                    {
                        Account.Logger?.EnqueueMessage(
                            $"{connectionId:00}: --- Received FETCH notification with ID {notification.MessageNumber} but Limited Sync is enabled and we are aware of {currentMessageCount} message{(currentMessageCount != 0 ? "s" : "")} in this mailbox. This is most likely some older message we don't want to synchronize or we will get to it eventually.");
                        return;
                    }
                }
                else if (notification.IsUIDFETCH)
                {
                    // A UID FETCH is queued directly, without a table lookup.
                    using (folderInfo.fetchNotificationsLock.EnterScope())
                    {
                        folderInfo.fetchNotifications ??= [];
                        AddFetchNotificationToList(folderInfo.fetchNotifications, notification);
                    }
                }

                // Every path that reaches this point, including notifications of neither kind,
                // starts a sync unless a sync or an append is already running.
                if (
                    !folderInfo.SynchronizationProperties.SynchronizationInProgress &&
                    !folderInfo.SynchronizationProperties.AppendInProgress
                )
                {
                    if (
                        !Account.AdvancedParameters.DisableFastSync &&
                        (Folder.SpecialType is SpecialFolderType.Inbox or SpecialFolderType.Spam ||
                        Folder.IsVisible)
                    )
                    {
                        RunTaskWithOnlineLockCheck(() =>
                            Account.MailSynchronizer.SynchronizeFolderFastAsync(Folder, "New FETCH received"));
                    }
                    else
                    {
                        RunTaskWithOnlineLockCheck(() =>
                            Account.MailSynchronizer.ResynchronizeFolder(Folder, "New FETCH received",
                                waitForAccountToGoOffline: false));
                    }
                }
            }

            /// <summary>
            /// Handles an EXISTS with the server's new message count; fromFetch marks a count
            /// inferred from a FETCH notification.
            /// </summary>
            public void NewItemExists(uint newCount, int connectionId, bool fromFetch = false)
            {
                var currentMessageCount = folderInfo.GetMessageCount();

                // For a count below the known one, any slot above the new count that already holds
                // a UID means the table disagrees with the server. In that case local state is
                // reset, the new-mail flag cleared and the folder connection closed, and a resync
                // is requested after the close, waiting for the account to go offline. If all
                // those slots are empty, the lower count is simply stored further down.
                if (newCount < currentMessageCount)
                {
                    var skipResync = false;

                    // Example: with a known count of 10 and EXISTS 8, empty slots 9 and 10 let the
                    // method recover and drop the count to 8, while slot 9 holding UID 40 triggers
                    // the reset.
                    for (var i = newCount + 1; i <= IdToUid.MessageCount; ++i)
                    {
                        if (IdToUid[i] <= 0)
                            continue;

                        skipResync = true;
                        break;
                    }

                    if (skipResync)
                    {
                        folderInfo.SynchronizedContent = false;

                        GetAndClearNewMailReceived();

                        IdToUid.Clear();
                        folderInfo.SynchronizationProperties.Reset();
                        folderInfo.SynchronizationProperties.SynchronizationState = SynchronizationState.Unknown;
                        folderInfo.SynchronizationProperties.TempNarrowedFetchUidsSource = null;
                        folderInfo.SynchronizationProperties.InfoOldFlags = null;
                        folderInfo.SynchronizationProperties.InfoOldFlagsContainsDeleted = false;

                        Account.WorkerStatus.AddCustomLogEntry(
                            $"{Folder.ToLogString()}: WARNING - Received invalid EXISTS notification about item we should already have ({newCount}) - closing connection {connectionId}",
                            string.Empty
                        );

                        Account.Logger?.EnqueueMessage(
                            $"{connectionId:00}: --- WARNING: Received notification about EXISTing item we should already have - closing connection!"
                        );

                        Account.ConnectionPool?.CloseFolderAsync(Folder).ContinueWith(_ =>
                                Account.MailSynchronizer.ResynchronizeFolder(Folder,
                                    "Received notification about EXISTing item we should already have",
                                    waitForAccountToGoOffline: true)
                        );

                        return;
                    }
                    else
                    {
                        Account.Logger?.EnqueueMessage(
                            $"{connectionId:00}: --- WARNING: Received invalid EXISTS notification (number is less than currently known message count) but managed to recover"
                        );
                    }
                }

                // An unchanged count is ignored; it is logged only when it did not come from a
                // FETCH.
                if (currentMessageCount == newCount)
                {
                    if (!fromFetch)
                    {
                        Account.Logger?.EnqueueMessage(
                            $"{connectionId:00}: --- Received EXISTS notification with the same message count as we are already aware - ignored"
                        );
                    }

                    return;
                }

                // A plain write of the shared count, followed by resizing the table to match.
                folderInfo.messageCount = newCount;
                IdToUid.SetMessageCount(newCount);

                var numOfNewMessages = (long)newCount - (long)currentMessageCount;

                // A lower count stops here after being stored.
                if (numOfNewMessages <= 0L)
                    return;

                var initial = folderInfo.numberOfMessagesExpectedToAppear;
                if (numOfNewMessages > 0L)
                {
                    // The compare-exchange subtracts only if no other thread changed the
                    // expectation since it was read; if one did, every new message counts as
                    // unexpected. Example: 2 expected and 3 new leave 0 expected and 1 new, which
                    // starts a sync, while 5 expected and 3 new leave 2 expected and no sync.
                    if (initial > 0 &&
                        Interlocked.CompareExchange(ref folderInfo.numberOfMessagesExpectedToAppear, initial - Math.Min(numOfNewMessages, initial), initial) == initial)
                    {
                        var numOfExpectedMessages = Math.Min(numOfNewMessages, initial);
                        numOfNewMessages = Math.Max(0L, numOfNewMessages - initial);

                        Account.Logger?.EnqueueMessage($"{connectionId:00}: --- Received{(fromFetch ? " fake" : "")} EXISTS notification about {numOfExpectedMessages} message{(numOfExpectedMessages > 1 ? "s" : "")} we expected - no sync necessary");
                    }

                    // When the count came from a FETCH, the flag and the sync are left to
                    // NewFetchNotification, which has already set the flag.
                    if (numOfNewMessages > 0L && !fromFetch)
                    {
                        SetNewMailReceived();
                        Account.Logger?.EnqueueMessage(
                            $"{connectionId:00}: --- Received EXISTS notification about {numOfNewMessages} new message{(numOfNewMessages > 1L ? "s" : "")}"
                        );

                        if (
                            !folderInfo.SynchronizationProperties.SynchronizationInProgress &&
                            !folderInfo.SynchronizationProperties.AppendInProgress
                        )
                        {
                            if (
                                !Account.AdvancedParameters.DisableFastSync &&
                                (Folder.SpecialType is SpecialFolderType.Inbox or SpecialFolderType.Spam ||
                                Folder.IsVisible)
                            )
                            {
                                RunTaskWithOnlineLockCheck(() =>
                                    Account.MailSynchronizer.SynchronizeFolderFastAsync(Folder,
                                        numOfNewMessages == 1 ? "New item exists" : "New items exists")
                                );
                            }
                            else
                            {
                                RunTaskWithOnlineLockCheck(() =>
                                    Account.MailSynchronizer.ResynchronizeFolder(Folder,
                                        numOfNewMessages == 1 ? "New item exists" : "New items exists",
                                        waitForAccountToGoOffline: false)
                                );
                            }
                        }
                        else
                        {
                            Account.Logger?.EnqueueMessage(
                                $"{connectionId:00}: --- New item exists but synchronization is already in progress, so ignoring"
                            );
                        }
                    }
                }
            }

            /// <summary>
            /// Resolves the UID of a notification and, when updateTable is true, teaches the table.
            /// older is true only when the message number falls inside the table but its slot is
            /// empty.
            /// </summary>
            public bool TryGetUidFromFetchNotification(FetchNotification notification, out uint uid, out bool older, bool updateTable = true)
            {
                uid = 0;
                older = false;

                var qresync = IdToUid.QResync;
                // A notification that carries its own UID always returns true. For a plain FETCH
                // outside QRESYNC it also updates the table: an empty slot takes the UID, a number
                // past the end grows the table first, and a slot already holding another UID is
                // left unchanged.
                if (notification.Uid is { } fetchUid)
                {
                    uid = fetchUid;

                    if (!qresync && notification.IsFETCH)
                    {
                        if (updateTable)
                        {
                            if (notification.MessageNumber <= IdToUid.MessageCount &&
                                IdToUid[notification.MessageNumber] == 0)
                            {
                                IdToUid[notification.MessageNumber] = uid;
                            }
                            else if (notification.MessageNumber > IdToUid.MessageCount)
                            {
                                IdToUid.SetMessageCount(notification.MessageNumber);
                                IdToUid[notification.MessageNumber] = uid;
                            }
                        }
                        else if (notification.MessageNumber <= IdToUid.MessageCount &&
                                 IdToUid[notification.MessageNumber] == 0)
                        {
                            // With updateTable false, an empty slot only marks the message as
                            // older and leaves the table unchanged.
                            older = true;
                        }
                    }
                    else
                    {
                        older = false;
                    }

                    return true;
                }

                // Without a UID, only a plain FETCH outside QRESYNC can be resolved, through the
                // table. A number past the end grows the table and returns false with older false;
                // an empty slot returns false with older true; otherwise the UID is written into
                // the notification.
                if (notification.IsFETCH && !qresync)
                {
                    if (notification.MessageNumber > IdToUid.MessageCount)
                    {
                        IdToUid.SetMessageCount(notification.MessageNumber);
                        return false;
                    }

                    if ((uid = IdToUid[notification.MessageNumber]) <= 0)
                    {
                        older = true;
                        return false;
                    }

                    notification.Uid = uid;

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Applies the same rules to a notification context, except that a UID found in the
            /// table is only returned and never written back into the context.
            /// </summary>
            public bool TryGetUidFromFetchNotification(FetchNotification.Context fetchNotificationContext, out uint uid, out bool older, bool updateTable = true)
            {
                uid = 0;
                older = false;

                var qresync = IdToUid.QResync;
                if (fetchNotificationContext.Uid is { } fetchUid)
                {
                    uid = fetchUid;

                    if (!qresync && fetchNotificationContext.IsFETCH)
                    {
                        if (updateTable)
                        {
                            if (fetchNotificationContext.MessageNumber <= IdToUid.MessageCount &&
                                IdToUid[fetchNotificationContext.MessageNumber] == 0)
                            {
                                IdToUid[fetchNotificationContext.MessageNumber] = uid;
                            }
                            else if (fetchNotificationContext.MessageNumber > IdToUid.MessageCount)
                            {
                                IdToUid.SetMessageCount(fetchNotificationContext.MessageNumber);
                                IdToUid[fetchNotificationContext.MessageNumber] = uid;
                            }
                        }
                        else if (fetchNotificationContext.MessageNumber <= IdToUid.MessageCount &&
                                 IdToUid[fetchNotificationContext.MessageNumber] == 0)
                        {
                            older = true;
                        }
                    }
                    else
                    {
                        older = false;
                    }

                    return true;
                }

                if (fetchNotificationContext.IsFETCH && !qresync)
                {
                    if (fetchNotificationContext.MessageNumber > IdToUid.MessageCount)
                    {
                        IdToUid.SetMessageCount(fetchNotificationContext.MessageNumber);
                        return false;
                    }

                    if ((uid = IdToUid[fetchNotificationContext.MessageNumber]) <= 0)
                    {
                        older = true;
                        return false;
                    }

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Wraps a synchronous callback so that it runs through the same background path as the
            /// asynchronous overload.
            /// </summary>
            private void RunTaskWithOnlineLockCheck(Action callback)
            {
                RunTaskWithOnlineLockCheck(() =>
                {
                    callback();
                    return Task.CompletedTask;
                });
            }

            /// <summary>
            /// Runs the callback on the thread pool without being awaited, so the caller never
            /// waits for it or sees its failures.
            /// </summary>
            private void RunTaskWithOnlineLockCheck(Func<Task> callback)
            {
                _ = Task.Run(async () =>
                    {
                        try
                        {
                            // The callback is skipped while the account is going offline or the
                            // app is about to shut down. Exceptions raised while going offline are
                            // ignored, and all others are reported to WorkerStatus.
                            if (!Account.GoingOffline && !ImapAccount.AppWillShutDownSoon)
                                await callback().ConfigureAwait(false);
                        }
                        catch (Exception) when(Account.GoingOffline)
                        {
                            // ignore
                        }
                        catch (Exception e)
                        {
                            Account.WorkerStatus?.ReportException(e);
                        }
                    }
                );
            }
        }

        public class GmailThrIdUpdatePropertiesContainer
        {
            private readonly FolderInfo folderInfo;

            private Folder Folder => folderInfo.Folder;

            public GmailThrIdUpdatePropertiesContainer(FolderInfo folderInfo)
            {
                this.folderInfo = folderInfo;
            }

            public List<Dictionary<uint, ulong>>? UidToOidChunks { get; set; }

            public int Progress { get; set; }
        }

        /// <summary>
        /// The backing field for GmailThrIdUpdateProperties; it stays null until the first read.
        /// </summary>
        private GmailThrIdUpdatePropertiesContainer? gmailThridUpdateProperties;

        /// <summary>
        /// A shared instance whose Dispose does nothing.
        /// </summary>
        private class NoopDisposable : IDisposable
        {
            public static readonly IDisposable Instance = new NoopDisposable();

            public void Dispose()
            {
            }
        }
    }
}
