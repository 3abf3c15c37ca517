/*
 * Holds the shared state and steps of one IMAP folder synchronization pass. The constructor first
 * resets stored sync properties when the server's UIDVALIDITY has grown. It then copies the
 * account, folder, server capabilities and stored progress into fields, and settles the sync mode
 * (basic, raw or hybrid) and its size limits. PrepareHeadersForClassifier builds the FETCH items
 * used for new-message headers. ProcessPriorityUpdatesAsync dispatches queued work through a
 * nesting counter that at most levels picks one pending step, such as new mail, bodies, raw
 * messages, category searches or previews. Subclasses supply ExecuteInternalAsync,
 * UpdatedItemWrittenToDB and the slow new-message fetch.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;

namespace RenriVel.Protocols.Imap.SyncOperations;

internal abstract partial class BaseSyncOperation
{
    /// <summary>
    /// Also the default for hybridModeRawFetchChunkSize, so raw fetches use chunks of 10 unless
    /// HybridModeRawChunkSize overrides it.
    /// </summary>
    protected const int newMessagesSyncFetchChunkSize = 10;
    private readonly string typeName;

    protected readonly ImapAccount account;
    protected readonly Folder folder;
    protected readonly OfflineSynchronizationMode offlineSynchronizationMode;
    protected readonly FolderInfo.SynchronizationPropertiesContainer sync;
    protected readonly Queue<SyncItem> syncItems;
    protected readonly IItemSynchronizeContext<MailItem> synchronizeContext;
    protected readonly FolderInfo info;
    protected readonly ConnectionContext context;
    private readonly ImapMailSynchronizer.CacheContainer cache;
    protected readonly AdvancedParameters advancedParameters;
    /// <summary>
    /// When not null, HandleServerSearchMessages treats its keys as the UIDs already known and
    /// skips the database query.
    /// </summary>
    protected Dictionary<uint, MailFlags>? infoOldFlags;

    protected readonly bool loggingEnabled;
    protected readonly bool draftsFolder;
    protected readonly bool sentFolder;
    protected readonly bool outboxFolder;
    protected readonly bool hasPreviewExt;
    protected readonly bool hasSnippetExt;

    protected readonly MailFlags permanentFlags;
    /// <summary>
    /// Bitwise complement of permanentFlags, so it holds every flag bit the server did not list as
    /// permanent.
    /// </summary>
    protected readonly MailFlags permanentFlagsComp;
    protected readonly FlagsAsTags flagsAsTags;

    protected readonly bool downloadPreviews;
    private Dictionary<string, SequenceSet>? plainPreviewParts;
    private Dictionary<string, SequenceSet>? wholePlainPreviewParts;
    private Dictionary<string, SequenceSet>? htmlPreviewParts;
    private Dictionary<string, SequenceSet>? wholeHtmlPreviewParts;
    private SequenceSet? currentUidsForRawFetch;
    /// <summary>
    /// Both buffers are rented from the shared pools in the constructor only when previews are
    /// downloaded, and stay null otherwise; Rent may hand back an array longer than 4096.
    /// </summary>
    private byte[]? previewBytesBuffer;
    private char[]? previewCharsBuffer;

    private string partsSpecification1_headerParts;

    protected uint minUid;
    protected uint maxUid;
    /// <summary>
    /// Snapshot of maxUid at construction. HandleServerSearchMessages takes the greater of the two
    /// as the highest known UID, so the value still holds if maxUid moves during the pass.
    /// </summary>
    protected uint maxUid0;

    protected readonly long selectModSeq;
    protected long highestModSeq;

    /// <summary>
    /// Nesting depth of ProcessPriorityUpdatesAsync; raised on entry and lowered when the chosen
    /// step or the fallback path ends.
    /// </summary>
    private int priorityUpdatesLevel = 0;

    protected readonly bool gmail;
    protected readonly bool icewarp;
    /// <summary>
    /// True when sync properties show a synchronization had already started before this operation.
    /// </summary>
    private readonly bool continuation;
    protected readonly Dictionary<uint, GMailCategory> categories;
    protected bool synchronized;
    protected readonly IMailClassifier classifier;
    protected readonly bool condstore;
    protected readonly bool annotate;
    protected bool threadId;
    protected readonly bool rawSync;
    protected readonly bool implicitRawSync;
    protected readonly bool hybridMode;
    protected readonly bool legacyHybridMode;
    /// <summary>
    /// Defaults below: 16 KiB tiny-message limit, 2 MiB hybrid size limit kept as long and ulong
    /// copies, 20 MiB encrypted-message limit, 16 KiB preview limit; the constructor may replace
    /// each one from the advanced parameters.
    /// </summary>
    protected readonly long hybridModeTinyMessageSize = 1024 * 16;
    protected readonly long hybridModeSizeLimitL = 1024 * 1024 * 2;
    protected readonly ulong hybridModeSizeLimitUL = 1024L * 1024 * 2;
    protected readonly long hybridModeCryptoSizeLimit = 1024 * 1024 * 20;
    protected readonly int hybridModeRawFetchChunkSize = newMessagesSyncFetchChunkSize;
    protected readonly long maxPreviewSize = 4096 * 4; // 16 kiB
    
    protected bool canSearchBySize;
    protected bool canSearchBySizeConfirmed;
    /// <summary>
    /// Set in the constructor to the date of the account configuration's creation minus seven days.
    /// </summary>
    protected readonly DateTime hybridModeSince;

    /// <summary>hybridModeSince as an IMAP SEARCH date.</summary>
    protected string HybridModeSyncSinceDate => hybridModeSince.ToImapString();

    /// <summary>
    /// Label for logs. Raw sync is checked before hybrid mode, and the constructor clears
    /// hybridMode whenever rawSync is set, so at most one branch can apply; with neither set it
    /// stays "basic".
    /// </summary>
    protected string ModeLogString
    {
        get
        {
            var mode = "basic";
            if(rawSync)
            {
                if(implicitRawSync)
                {
                    mode = "raw-implicit";
                }
                else
                {
                    mode = "raw";
                }
            }
            else if(hybridMode)
            {
                if(legacyHybridMode)
                {
                    mode = "hybrid-legacy";
                }
                else if(offlineSynchronizationMode == OfflineSynchronizationMode.Hybrid)
                {
                    mode = "hybrid-all-bodies";
                }
                else
                {
                    mode = "hybrid";
                }
            }

            return mode;
        }
    }

    public BaseSyncOperation(IItemSynchronizeContext<MailItem> synchronizeContext, FolderInfo info, ConnectionContext context, ImapMailSynchronizer.CacheContainer cache)
    {
        // Runtime type name of the concrete subclass, cached once for TraceLog prefixes.
        this.typeName = this.GetType().Name;

        // Must run before any sync property is read, because it can zero MinUid and MaxUid and
        // reset mod-seqs that are copied further down.
        CheckUidValidity(info);

        this.account = info.Account;
        this.advancedParameters = account.AdvancedParameters;
        this.folder = info.Folder;
        this.offlineSynchronizationMode = folder.OfflineSynchronizationRoot.OfflineSynchronizationMode;
        this.sync = info.SynchronizationProperties;
        this.classifier = this.account.MailClassifier;
        this.gmail = context.ServerType.IsGmail();
        this.icewarp = context.ServerType.IsIceWarp();
        this.synchronizeContext = synchronizeContext;
        this.info = info;
        this.context = context;
        this.cache = cache;
        this.loggingEnabled = this.account.Logger is not null;
        this.draftsFolder = folder.SpecialType == SpecialFolderType.Draft;
        this.sentFolder = folder.SpecialType == SpecialFolderType.Sent;
        this.outboxFolder = folder.SpecialType == SpecialFolderType.Outbox;
        // Previews need both the account setting and no advanced override that disables them.
        this.downloadPreviews = account.DownloadMailPreviews && !account.AdvancedParameters.DisablePreviewDownloads;

        // Categories are only prepared for the inbox when the gmail flag is set and category
        // search isn't disabled; otherwise categories stays null, which
        // PrepareHeadersForClassifier tests. The ??= reuses a dictionary already stored in the
        // sync properties.
        if (gmail && !account.AdvancedParameters.DisableGmailCategorySearch && folder.SpecialType == SpecialFolderType.Inbox)
        {
            account.MailRepository.EnableGmailOptimization(this.folder.Oid);

            var s = sync;
            categories = (s.Categories ??= new Dictionary<uint, GMailCategory>());
        }
        // Placed after gmail, classifier, context and categories are assigned, since the header
        // choice depends on all of them.
        PrepareHeadersForClassifier();

        // Runs before sync.Prepare so a subclass can adjust state first; being a virtual call from
        // a constructor, an override runs before the subclass's own constructor body and cannot
        // rely on its fields.
        InitBeforeSyncPrepare();

        sync.Prepare();
        // Taken only after Prepare, which builds the queue.
        syncItems = sync.SyncItems;

        if (downloadPreviews)
        {
            previewBytesBuffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);
            previewCharsBuffer = System.Buffers.ArrayPool<char>.Shared.Rent(4096);
        }

        // A configured MaxPreviewPartSize replaces the 16 KiB default.
        if (advancedParameters.MaxPreviewPartSize is long mps) maxPreviewSize = mps;

        this.continuation = sync.SynchronizationStarted;
        this.synchronized = sync.SynchronizedContent;

        this.minUid = sync.MinUid;
        this.maxUid = sync.MaxUid;
        this.maxUid0 = maxUid;

        this.selectModSeq = info.CommandProperties.SelectModSeq;
        this.highestModSeq = info.CommandProperties.HighestModSeq;
        var capability = ImapCapabilities.VendorIcewarpPreview;
        this.hasPreviewExt = this.context.Capabilities.HasCapability(ref capability);
        capability = ImapCapabilities.VendorIcewarpSnippet;
        this.hasSnippetExt = this.context.Capabilities.HasCapability(ref capability);
        // CONDSTORE handling needs either capability and a positive mod-seq from SELECT.
        this.condstore = (this.context.Capabilities.HasCondStore || this.context.Capabilities.HasIWCondStore) && selectModSeq > 0;
        // A negative ModSeqDiff means not yet computed, so it is set once. Example: TempSyncModSeq
        // 100 and highest 150 give 50; with TempSyncModSeq 200, highest 90 and select 120 it gives
        // 30; otherwise 0.
        if (condstore && sync.ModSeqDiff < 0)
        {
            if (sync.TempSyncModSeq < highestModSeq)
            {
                sync.ModSeqDiff = (int)(highestModSeq - sync.TempSyncModSeq);
            }
            else if (highestModSeq < selectModSeq)
            {
                sync.ModSeqDiff = (int)(selectModSeq - highestModSeq);
            }
            else
            {
                sync.ModSeqDiff = 0;
            }
        }

        this.annotate = info.CommandProperties.AnnotationsSupportLevel >= AnnotationsResponseCode.SupportLevel.NoPrivate;
        this.threadId = context.UseThreadId;

        // Hybrid mode is on unless the configuration disables it, and ForceHybridModeSync turns it
        // on regardless.
        this.hybridMode = !account.IMAPConfiguration.DisableHybridMode || advancedParameters.ForceHybridModeSync;
        // Legacy hybrid mode needs hybrid mode, no disabling parameter, and either the server type
        // check or the forcing parameter.
        this.legacyHybridMode = hybridMode && !advancedParameters.DisableLegacyHybridModeSync && (context.ServerType.IsYahoo() || advancedParameters.ForceLegacyHybridModeSync);
        // Implicit raw sync applies only to non-legacy hybrid mode in a folder set to
        // HybridAllBodies, unless disabled.
        this.rawSync = this.implicitRawSync = hybridMode && !legacyHybridMode && this.offlineSynchronizationMode == OfflineSynchronizationMode.HybridAllBodies && !advancedParameters.DisableImplicitRawSync;

        // An explicit raw setting turns raw sync on and marks it as not implicit, whatever the
        // checks above decided.
        if (account.IMAPConfiguration.SyncMessagesRaw || advancedParameters.SynchronizeMessagesRaw)
        {
            implicitRawSync = false;
            rawSync = true;
        }

        // After this line hybridMode and rawSync are never both true.
        this.hybridMode = this.hybridMode && !this.rawSync;

        // seachBySizeDisabled is a nullable bool: "!= true" lets an unknown (null) state try size
        // searches, while "confirmed" needs known server support and an explicit false.
        this.canSearchBySize = account.seachBySizeDisabled != true && !advancedParameters.DisableSearchBySize && (context.ServerType.MightSupportSearchBySize() || advancedParameters.ForceSearchBySize);
        this.canSearchBySizeConfirmed = context.ServerType.KnownToSupportSearchBySize() && account.seachBySizeDisabled == false;

        this.hybridModeSince = account.IMAPConfiguration.CreationTime.Date.AddDaysSafe(-7);

        // Only positive overrides count; zero or negative values keep the defaults.
        if (advancedParameters.HybridModeSizeLimit > 0)
        {
            hybridModeSizeLimitL = advancedParameters.HybridModeSizeLimit;
            hybridModeSizeLimitUL = (ulong)advancedParameters.HybridModeSizeLimit;
        }
        if (advancedParameters.HybridModeRawChunkSize > 0) this.hybridModeRawFetchChunkSize = advancedParameters.HybridModeRawChunkSize;
        if (advancedParameters.HybridSyncImplicitRawSyncMaxMessageSize is long himrt) hybridModeTinyMessageSize = himrt;
        if (advancedParameters.HybridSyncEncryptedMessageRawSyncMaxMessageSize is long hbtl) hybridModeCryptoSizeLimit = hbtl;

        permanentFlags = info.CommandProperties.PermanentFlags;
        permanentFlagsComp = ~permanentFlags;
        // Custom tags map to flags only when the server allows any custom keyword; the mapping
        // style then depends on the server type and the account's simple-tags setting.
        flagsAsTags = (permanentFlags.HasFlag(MailFlags.AnyCustomTag) ? (context.ServerType == ImapServerType.IceWarp ? FlagsAsTags.IceWarp : (account.UseSimpleCustomTags ? FlagsAsTags.Simple : FlagsAsTags.None)) : FlagsAsTags.None);
    }

    /// <summary>
    /// Hook for subclasses, called from the constructor just before sync.Prepare; the base version
    /// does nothing.
    /// </summary>
    protected virtual void InitBeforeSyncPrepare()
    {
    }

    // The header fields asked for with new messages, as in the fixed lists below: always the
    // default ones, the envelope's own fields where no ENVELOPE is fetched, Content-Type on
    // Courier, Outlook and other servers, and the original message id on Outlook.
    private static readonly string[] defaultHeaders = ["importance", "x-priority", "references", "document-reference"];
    private static readonly string[] envelopeHeaders = ["date", "subject", "from", "sender", "reply-to", "to", "cc", "bcc", "in-reply-to", "message-id"];
    private static readonly string[] otherHeaders = ["content-type"];
    private static readonly string[] outlookHeaders = ["x-microsoft-original-message-id"];

    /// <summary>
    /// Builds the FETCH items for new-message headers. Union drops duplicates case-insensitively
    /// and keeps first-seen order, then names are lowercased. Example: required ["X-Spam"] on an
    /// Other server gives "ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references
    /// document-reference content-type x-spam)]".
    /// </summary>
    [MemberNotNull(nameof(partsSpecification1_headerParts))]
    private void PrepareHeadersForClassifier()
    {
        // With categories set up, the fixed default list is used and the classifier's required
        // headers are not added.
        if (gmail && categories != null)
        {
            partsSpecification1_headerParts = "ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references document-reference)]";
            return;
        }

        string[]? reqHeaders = classifier.RequiredHeaders;
        // For these three server types no ENVELOPE is requested; the envelope fields are fetched
        // as plain header fields instead.
        if((reqHeaders is null || reqHeaders.Length == 0) && 
            context.ServerType is ImapServerType.Seznam or ImapServerType.Beehive or ImapServerType.Yandex)
        {
            partsSpecification1_headerParts = "BODY.PEEK[HEADER.FIELDS (date subject from sender reply-to to cc bcc in-reply-to message-id importance x-priority references document-reference)]";
        }
        else if(reqHeaders is null || reqHeaders.Length == 0)
        {
            if(context.ServerType is ImapServerType.Courier or ImapServerType.Other)
            {
                partsSpecification1_headerParts = "ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references document-reference content-type)]";
            }
            else if(context.ServerType is ImapServerType.Outlook)
            {
                partsSpecification1_headerParts = "ENVELOPE BODY.PEEK[HEADER.FIELDS (x-microsoft-original-message-id importance x-priority references document-reference content-type)]";
            }
            else
            {
                partsSpecification1_headerParts = "ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references document-reference)]";
            }
        }
        else if (context.ServerType is ImapServerType.Seznam or ImapServerType.Beehive or ImapServerType.Yandex)
        {
            partsSpecification1_headerParts = "BODY.PEEK[HEADER.FIELDS (" + string.Join(' ', defaultHeaders.Union(envelopeHeaders, StringComparer.OrdinalIgnoreCase).Union(reqHeaders, StringComparer.OrdinalIgnoreCase).Select(h => h.ToLowerInvariant())) + ")]";
        }
        else
        {
            if (context.ServerType is ImapServerType.Courier or ImapServerType.Other)
            {
                partsSpecification1_headerParts = "ENVELOPE BODY.PEEK[HEADER.FIELDS (" + string.Join(' ', defaultHeaders.Union(otherHeaders, StringComparer.OrdinalIgnoreCase).Union(reqHeaders, StringComparer.OrdinalIgnoreCase).Select(h => h.ToLowerInvariant())) + ")]";
            }
            else if (context.ServerType is ImapServerType.Outlook)
            {
                partsSpecification1_headerParts = "ENVELOPE BODY.PEEK[HEADER.FIELDS (" + string.Join(' ', defaultHeaders.Union(outlookHeaders, StringComparer.OrdinalIgnoreCase).Union(otherHeaders).Union(reqHeaders, StringComparer.OrdinalIgnoreCase).Select(h => h.ToLowerInvariant())) + ")]";
            }
            else
            {
                partsSpecification1_headerParts = "ENVELOPE BODY.PEEK[HEADER.FIELDS (" + string.Join(' ', defaultHeaders.Union(reqHeaders, StringComparer.OrdinalIgnoreCase).Select(h => h.ToLowerInvariant())) + ")]";
            }
        }
    }

    /// <summary>
    /// Acts only when a cached UIDVALIDITY exists (above zero) and the server's value is larger; an
    /// equal or smaller value leaves everything as it is.
    /// </summary>
    private static void CheckUidValidity(FolderInfo info)
    {
        if (info.CommandProperties.CachedUidValidity > 0)
        {
            var uidValidity = info.CommandProperties.UidValidity;
            var cachedUidValidity = info.CommandProperties.CachedUidValidity;
            if (uidValidity > cachedUidValidity)
            {
                var s = info.SynchronizationProperties;
                info.Account.Logger?.EnqueueMessage(">>> BaseSyncOperation.CheckUidValidity(): UIDVALIDITY changed since the last synchronization, resetting to UNKNOWN state");
                info.Account.WorkerStatus.AddCustomLogEntry($"{info.Folder.ToLogString()}: UIDVALIDITY changed since the last synchronization, resetting to UNKNOWN state", string.Empty);

                info.Folder.BreakIfDebuggerAttachedAndDBIsNotOld();
                
                // Reset to a fresh state: UID range zeroed, every stored mod-seq set to the SELECT
                // mod-seq, and the new UIDVALIDITY cached so the reset happens once.
                s.SynchronizationState = SynchronizationState.Unknown;
                s.MinUid = s.TempMaxUid = s.MaxUid = 0;
                s.TempSyncModSeq = info.CommandProperties.HighestModSeq = info.CommandProperties.StatusModSeq = info.CommandProperties.SelectModSeq;
                info.CommandProperties.CachedUidValidity = uidValidity.GetValueOrDefault();
                s.Reset();
            }
        }
    }

    protected abstract Task ExecuteInternalAsync(CancellationToken cancellationToken);

    protected abstract void UpdatedItemWrittenToDB(in SyncItem t);

    /// <summary>
    /// Takes the UIDs that a server search reported, drops those already known, and queues the rest
    /// as missed messages before running priority updates. Returns a completed ValueTask when no
    /// search UIDs are pending.
    /// </summary>
    protected ValueTask HandleServerSearchMessages(in CancellationToken cancellationToken)
    {
        var searchMessages = sync.ServerSearchMessages;
        if (searchMessages is not null && !searchMessages.IsEmpty)
        {
            if (loggingEnabled)
            {
                TraceLog($"search UID{(searchMessages.Count > 1 ? "s" : "")} specified: {searchMessages}", null, nameof(HandleServerSearchMessages));
            }

            if (infoOldFlags is not null)
            {
                List<uint>? used = null;
                foreach(uint u in searchMessages)
                {
                    if(infoOldFlags.TryGetValue(u, out _))
                    {
                        (used ??= []).Add(u);
                    }
                }
                if(used is not null)
                {
                    if (loggingEnabled)
                    {
                        TraceLog($"search UID{(used.Count > 1 ? "s" : "")} already in infoOldFlags: {string.Join(", ", used)}", null, nameof(HandleServerSearchMessages));
                    }
                    // Known UIDs are removed from the search set so they aren't fetched again.
                    searchMessages.Remove(used);
                }
            }
            else
            {
                // Without infoOldFlags the database is queried for existing messages with these
                // UIDs in this folder.
                var uids = new List<ulong>(searchMessages.Select(u => (ulong)u));
                foreach (var eMsg in folder.MailItems.ItemRepository.Find(new FolderIdAndUniqueIdQuery(folder.Oid, uids)))
                {
                    if (eMsg.TryGetUid(out uint currMsgUid))
                    {
                        if (loggingEnabled)
                        {
                            TraceLog($"search UID {currMsgUid} already present in DB", null, nameof(HandleServerSearchMessages));
                        }
                        searchMessages.Remove(currMsgUid);
                    }
                }
            }

            var missedMessages = sync.MissedMessages ??= new SequenceSet();
            missedMessages.AddRange(searchMessages);

            // Example: max known UID 100 and lowest remaining search UID 105 add the gap 101..104
            // to MissedMessages; a lowest UID of 101 leaves no gap.
            var maxKnownUid = Math.Max(maxUid, maxUid0);
            if(!searchMessages.IsEmpty && searchMessages.Start > maxKnownUid && searchMessages.Start - maxKnownUid > 1)
            {
                var missedMessagesAfter = new SequenceSet(maxKnownUid + 1, searchMessages.Start - 1);
                if (loggingEnabled)
                {
                    TraceLog($"search UID {searchMessages.Start} is ahead of max known UID {maxKnownUid}, FETCH possible missed messages {missedMessagesAfter}", null, nameof(HandleServerSearchMessages));
                }
                
                missedMessages = sync.MissedMessages ??= new SequenceSet();
                missedMessages.AddRange(missedMessagesAfter);
            }

            return ProcessPriorityUpdatesAsync(in cancellationToken);
        }
        return default;
    }

    /// <summary>
    /// Writes "&gt;&gt;&gt; TypeName.Method(parameters): message"; the method defaults to the
    /// caller's name and nothing is written without a logger.
    /// </summary>
    protected void TraceLog(string message, string? parameters = null, [CallerMemberName] string? method = null)
    {
        account.Logger?.EnqueueMessage($">>> {typeName}.{method}({parameters}): {message}");
    }

    protected abstract Task ProcessPriorityUpdatesSlowFetchNewMessagesAsync(uint maxUid, CancellationToken cancellationToken);

    /// <summary>
    /// Fetch notifications are handled first on each call. While the nesting level is at most 3,
    /// the first pending item in the order below is handed to its step; deeper calls skip straight
    /// to the subclass hook. The fallback path deletes expunged messages and lowers the level
    /// before returning.
    /// </summary>
    protected ValueTask ProcessPriorityUpdatesAsync(in CancellationToken cancellationToken)
    {
        priorityUpdatesLevel++;

        ProcessFetchNotifications(in cancellationToken, false);

        if (priorityUpdatesLevel <= 3 && info.CommandProperties.GetNewMailReceived())
        {
            return ProcessPriorityUpdatesFetchNewMessagesAsync(cancellationToken);
        }
        else if (priorityUpdatesLevel <= 3 && hybridMode && sync.MessagesForBodyFetch.Count > 0)
        {
            return ProcessPriorityUpdatesSlowFetchMessageBodiesAsync(cancellationToken);
        }
        else if (priorityUpdatesLevel <= 3 && hybridMode && !sync.MessagesForRegularFetch.IsEmpty)
        {
            return ProcessPriorityUpdatesRawFetchMessageBodiesAsync(cancellationToken);
        }
        else if(priorityUpdatesLevel <= 3 && sync.MessagesForGmailCategorySearch is { Count: > 0 })
        {
            return ProcessPriorityUpdatesSearchGmailCategoriesAsync(cancellationToken);
        }
        else if (priorityUpdatesLevel <= 3 && downloadPreviews && sync.MessagesForPreviewFetch.Count > 0)
        {
            return ProcessPriorityUpdatesFetchPreviewsAsync(cancellationToken);
        }
        else if (TryProcessPriorityUpdates(priorityUpdatesLevel, in cancellationToken, out var continuation))
        {
            return CompleteTryProcessPriorityUpdatesAsync(continuation, cancellationToken);
        }

        DeleteExpungedMessages(in cancellationToken);

        priorityUpdatesLevel--;

        return new ValueTask();
    }

    // The steps ProcessPriorityUpdatesAsync hands over to; each lowers the nesting counter once
    // its work is done.
    private async ValueTask ProcessPriorityUpdatesFetchNewMessagesAsync(CancellationToken cancellationToken)
    {
        await ProcessPriorityUpdatesSlowFetchNewMessagesAsync(maxUid, cancellationToken).ConfigureAwait(false);
        priorityUpdatesLevel--;
    }

    private async ValueTask ProcessPriorityUpdatesRawFetchMessageBodiesAsync(CancellationToken cancellationToken)
    {
        await FetchRawMessagesAsync(in cancellationToken).ConfigureAwait(false);
        priorityUpdatesLevel--;
    }

    private async ValueTask ProcessPriorityUpdatesFetchPreviewsAsync(CancellationToken cancellationToken)
    {
        await FetchPreviewsAsync(cancellationToken).ConfigureAwait(false);
        priorityUpdatesLevel--;
    }

    private async ValueTask CompleteTryProcessPriorityUpdatesAsync(ValueTask continuation, CancellationToken cancellationToken)
    {
        await continuation.ConfigureAwait(false);
        priorityUpdatesLevel--;
    }

    /// <summary>
    /// The base version only acts at nesting level 1, and then only when flags are queued for
    /// resynchronization; subclasses may add their own steps.
    /// </summary>
    protected virtual bool TryProcessPriorityUpdates(int recursionLevel, in CancellationToken cancellationToken, out ValueTask continuation)
    {
        if (recursionLevel == 1)
        {
            var s = sync.FlagsToResynchronize;
            if (s is not null && !s.IsEmpty)
            {
                continuation = FetchFlagsToResynchronizeAsync(in cancellationToken, false);
                return true;
            }
        }

        continuation = default;
        return false;
    }

    protected Task FetchNewMessagesAsync(SequenceSet uidSet, uint messageCountEstimate, CancellationToken cancellationToken)
    {
        // Full fetch: the set may still be narrowed by searches, legacy hybrid mode and the size search allowed.
        return FetchNewMessagesAsync(uidSet, messageCountEstimate, narrowed: false, chunk: false, allowLegacyHybridMode: true, allowHybridRawSearch: true, cancellationToken);
    }

    protected Task FetchNewNarrowedMessagesAsync(SequenceSet uidSet, uint messageCountEstimate, CancellationToken cancellationToken)
    {
        // The set is already narrowed (known UIDs), so no search runs on it.
        return FetchNewMessagesAsync(uidSet, messageCountEstimate, narrowed: true, chunk: false, allowLegacyHybridMode: true, allowHybridRawSearch: false, cancellationToken);
    }
}
