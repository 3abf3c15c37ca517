/*
 * Runs a sync account that keeps a local queue of pending entity changes, pushes them to a server
 * through a generated HTTP client, and reconciles server acceptances and conflicts with that
 * queue. Queued payloads and stored account decisions are encrypted with a user symmetric key,
 * which is unwrapped from server-supplied key material using the account password and then cached;
 * when keys are reloaded, pending payloads are re-encrypted under the new key. Push state is
 * guarded by one lock: the active command, the snapshots it sent, the pause flags and a generation
 * counter. Key material is guarded by a second lock, taken inside the first when both are needed.
 * A push result is applied only if the generation still matches and the queued row still equals
 * what was sent; otherwise the row is rebased onto the server's version. A plain 401 is retried
 * once after a token refresh, and rejected credentials lead to a password prompt, a key reload and
 * one more try.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http.Json;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Storage.EmSync.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync.Crypto;
using ProtectedSymmetricKeyWithHashDto = RenriVel.Sync.Crypto.ProtectedSymmetricKeyWithHashDto;
using ProtectedAsymmetricKeyDto = RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto;
using ProtectedSymmetricKeyDto = RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto;
using Microsoft.Extensions.Logging;

namespace RenriVel.Protocols.DravaNor;

/// <summary>
/// Serves as both the push side (batching, acceptance and conflict handling) and the key and
/// decision store for the synchronizer and the commands. Where a method holds both locks,
/// pushStateLock is taken first and keyMaterialLock second, as in UpdateEncryptionKeys.
/// </summary>
public class DravaNorAccount : AccountBase, IAccount, IBindableAccount, ISynchronizableAccountWithoutFolder, Sync.IEmSyncAccount
{
    public bool IsReadOnly => false;

    public override AccountType AccountType => AccountType.Sync;

    /// <summary>
    /// True when there is no queue, or no queue factory to check against, or when the current
    /// thread is the queue's thread.
    /// </summary>
    public bool IsQueueThread =>
        Queue is null
        || SynchronizationQueueSource.Factory is null
        || SynchronizationQueueSource.IsThisQueueThread(Queue)
        || SynchronizationQueueSource.IsThisQueueThread();

    internal ILogger Logger => Controller.EmSyncLogger;

    /// <summary>
    /// Typed view of the base configuration; the cast throws if the account was built with another
    /// configuration type.
    /// </summary>
    public DravaNorAccountConfiguration DravaNorConfiguration => (DravaNorAccountConfiguration)Configuration;

    /// <summary>
    /// Null when the binding account is not an AccountManager or has no synchronizer; each use
    /// below either null-checks it or calls through ?., so confirmations are silently skipped then.
    /// </summary>
    protected IEmSyncSynchronizer? Synchronizer => (BindingAccount as AccountManager)?.EmSyncSynchronizer;

    private readonly GeneratedClient client;
    /// <summary>
    /// Assigned in InitializeHttpClient, which the constructor calls, so it is set before any other
    /// member can use it.
    /// </summary>
    private DravaNorTokenProvider tokenProvider = null!;
    private readonly DravaNorPayloadProtector payloadProtector = new();
    /// <summary>
    /// Holds both the queue of pending operations and the pending account decisions; many methods
    /// return early or yield defaults when it is null.
    /// </summary>
    private readonly DbEmSyncRepository? dravaNorRepository;
    /// <summary>
    /// Guards currentPush, activePushCommand, the pause flags and the generation counter, together
    /// with the queue reads and writes that must agree with them.
    /// </summary>
    private readonly object pushStateLock = new();
    /// <summary>
    /// Guards persistenceSymmetricKey and the protected keys in the configuration.
    /// System.Threading.Lock is re-entrant, so the nested EnterScope calls made by the key helpers
    /// on one thread do not block.
    /// </summary>
    private readonly System.Threading.Lock keyMaterialLock = new();
    private readonly DravaNorMasterKeyCache masterKeyCache = new();
    /// <summary>
    /// Cached key used to encrypt queued payloads. It is owned by this account and disposed when
    /// replaced or discarded, so callers of GetPersistenceSymmetricKey must not dispose it.
    /// </summary>
    private UserSymmetricKey? persistenceSymmetricKey;
    /// <summary>
    /// Snapshots sent by the running push, as BeginPushOperations captured them. Entries are
    /// removed as each one is accepted or resolved, and a non-empty list keeps pushes paused after
    /// conflict handling.
    /// </summary>
    private List<DravaNorQueueSnapshot> currentPush = [];
    /// <summary>
    /// The single push command in flight; while set, ProcessSyncOperations will not create another.
    /// </summary>
    private DravaNorPushChangesCommand? activePushCommand;
    /// <summary>
    /// Incremented by ClearLocalSyncState. Push results carry the value captured in
    /// BeginPushOperations and are dropped when it no longer matches.
    /// </summary>
    private long localSyncStateGeneration;
    /// <summary>
    /// Blocks new push commands. It is set when a push ends incomplete or failed and cleared by the
    /// resume paths.
    /// </summary>
    private bool pushPaused;
    /// <summary>
    /// Set while incoming conflicts are staged. It keeps pushPaused set through command completion,
    /// conflict completion and ResumePushes until ResumeSynchronizationAfterIncomingConflicts
    /// clears it.
    /// </summary>
    private bool incomingConflictPause;
    /// <summary>
    /// Requests one incremental pull once the push queue has drained; consumed by
    /// ContinueSynchronizationAfterPush.
    /// </summary>
    private bool pullAfterPushDrain;
    /// <summary>
    /// Set when a resume is requested while a push command is still running, so
    /// PushCommandCompleted resumes instead of pausing when that command ends, whatever its status.
    /// </summary>
    private bool resumePushesAfterActiveCommand;
    /// <summary>
    /// True once EnsureDirtyOperationsPersisted has copied the synchronizer's dirty state into the
    /// queue. It is reset when the key changes or the state is cleared, so the copy runs again.
    /// </summary>
    private bool dirtyOperationsHydrated;

    /// <summary>
    /// The base constructor runs first; InitializeHttpClient assigns tokenProvider as a side effect
    /// besides returning the client.
    /// </summary>
    public DravaNorAccount(DravaNorAccountConfiguration configuration, IInteractionController controller, IBindingAccount bindingAccount, Storage.Data.DataStore localDataStore) : base(bindingAccount, configuration, controller)
    {
        dravaNorRepository = new DbEmSyncRepository(localDataStore, string.Empty);
        client = InitializeHttpClient();
    }

    /// <summary>
    /// Chains the bearer token provider into a Kiota request adapter over one HttpClient whose base
    /// address is the configured server URL; the token provider receives that same HttpClient.
    /// </summary>
    private GeneratedClient InitializeHttpClient()
    {
        var httpClient = Controller.CreateHttpClient(null, null);
        // new Uri throws UriFormatException for a malformed or relative server URL, which makes
        // construction of the account fail.
        httpClient.BaseAddress = new Uri(DravaNorConfiguration.ServerUrl);

        tokenProvider = new DravaNorTokenProvider(this, httpClient);
        var authenticationProvider = new Microsoft.Kiota.Abstractions.Authentication.BaseBearerTokenAuthenticationProvider(tokenProvider);
        var requestAdapter = new Microsoft.Kiota.Http.HttpClientLibrary.HttpClientRequestAdapter(authenticationProvider, httpClient: httpClient);

        return new GeneratedClient(requestAdapter);
    }

    /// <summary>
    /// Going online only resumes pushes, and ResumePushes does nothing while incoming conflicts are
    /// staged.
    /// </summary>
    protected override void GoOnlineInt() => ResumePushes();

    protected override void GoOfflineInt(OfflineReason reason)
    {
    }

    public void ProcessSyncOperations()
    {
        // No push is started without a repository, while offline, or when the account is disabled.
        if (dravaNorRepository is null || !IsOnline || !DravaNorConfiguration.IsAccountEnabled)
            return;

        DravaNorPushChangesCommand command;
        lock (pushStateLock)
        {
            // Only one push command runs at a time. A paused queue, a running command, or no
            // enabled and unquarantined operation leaves nothing to start.
            if (pushPaused || activePushCommand is not null || !HasEligiblePendingOperation())
                return;

            command = new DravaNorPushChangesCommand(this);
            command.Completed += PushCommandCompleted;
            // Marking the command active inside the lock closes the window in which two callers
            // could both pass the check above and enqueue two pushes.
            activePushCommand = command;
        }

        // Enqueuing happens outside the lock. If there is no queue, or AddCommand throws, the
        // handler and the active marker are rolled back so that a later call can start a new push.
        try
        {
            if (Queue is null)
            {
                command.Completed -= PushCommandCompleted;
                lock (pushStateLock)
                    activePushCommand = null;
                return;
            }

            // Pushes use Foreground priority, ahead of the Normal and Background priorities used
            // for pulls.
            Queue.AddCommand(command, OperationPriority.Foreground);
        }
        catch
        {
            command.Completed -= PushCommandCompleted;
            lock (pushStateLock)
                activePushCommand = null;
            throw;
        }
    }

    /// <summary>
    /// Decides whether pushes continue after a command ends, in this order of precedence: a staged
    /// incoming conflict always pauses; a command that ran to completion and reports ShouldContinue
    /// resumes; a pending resume request resumes even after a failure; anything else pauses. For
    /// example, a faulted command with no resume request sets pushPaused, and ProcessSyncOperations
    /// then does nothing until a resume path clears it.
    /// </summary>
    private void PushCommandCompleted(object? sender, CompletionEventArgs e)
    {
        if (sender is not DravaNorPushChangesCommand command)
            return;

        command.Completed -= PushCommandCompleted;
        bool resumed = false;
        bool stateChanged;
        string reason;
        lock (pushStateLock)
        {
            bool wasPaused = pushPaused;
            // The marker is cleared only if it still points at this command, so a completion
            // arriving late cannot clear a newer command.
            if (ReferenceEquals(activePushCommand, command))
                activePushCommand = null;

            if (incomingConflictPause)
            {
                pushPaused = true;
            }
            else if (e.CompletionStatus == CompletionStatus.RanToCompletion && command.ShouldContinue)
            {
                // Snapshots of the finished push are discarded before resuming, so the next
                // BeginPushOperations starts again from the repository.
                currentPush.Clear();
                pushPaused = false;
                resumed = true;
            }
            else if (resumePushesAfterActiveCommand)
            {
                currentPush.Clear();
                pushPaused = false;
                resumed = true;
            }
            else
            {
                pushPaused = true;
            }

            stateChanged = wasPaused != pushPaused;
            reason = incomingConflictPause
                ? "incoming conflict"
                : resumed
                    ? "push completed or explicitly resumed"
                    : "push incomplete or failed";
            // A resume request is one-shot and is consumed by every completion, whichever branch
            // ran.
            resumePushesAfterActiveCommand = false;
        }
        if (stateChanged)
            Logger.LogInformation("dravaNor: Push state changed. Account={AccountId} Paused={Paused} Reason={Reason}", Configuration.ConfigurationUID, !resumed, reason);

        // The continuation runs outside the lock because it may start a new push command or queue
        // a pull.
        if (resumed)
            ContinueSynchronizationAfterPush();
    }

    /// <summary>
    /// Drains the queue before pulling. While eligible operations remain, another push starts; only
    /// when none remain is a requested pull queued, once, and not while incoming conflicts are
    /// staged.
    /// </summary>
    private void ContinueSynchronizationAfterPush()
    {
        if (HasEligiblePendingOperation())
        {
            ProcessSyncOperations();
            return;
        }

        bool pull = false;
        lock (pushStateLock)
        {
            if (!incomingConflictPause && pullAfterPushDrain)
            {
                pullAfterPushDrain = false;
                pull = true;
            }
        }

        if (pull)
            QueueIncrementalSync(SynchronizationPriority.Background);
    }

    /// <summary>
    /// Called on the queue thread by the push command to take the next batch: eligible rows ordered
    /// by ascending Oid, at most maximumCount, each decrypted into a snapshot. For example, with
    /// 120 eligible rows and maximumCount 50, the 50 lowest Oids are sent and currentPush holds
    /// those 50. The generation returned with the batch must be passed back to the result methods.
    /// </summary>
    internal IReadOnlyList<DravaNorQueueSnapshot> BeginPushOperations(int maximumCount, out long stateGeneration)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(maximumCount);
        EmSyncThreadOwnership.AssertQueueThread(this, nameof(BeginPushOperations));

        lock (pushStateLock)
        {
            // Captured before the repository check, so even an empty batch carries the current
            // generation.
            stateGeneration = localSyncStateGeneration;
            if (dravaNorRepository is null)
                return [];

            var operations = dravaNorRepository.Find()
                    .Where(IsOperationEligible)
                    .OrderBy(operation => operation.Oid)
                    .Take(maximumCount)
                    .Select(operation => new DravaNorQueueSnapshot(operation.Oid, ToSyncOperation(operation)))
                    .ToList();
                // A separate copy, so removing completed snapshots from currentPush does not alter
                // the list handed to the command.
                currentPush = operations.ToList();
                return operations;
        }
    }

    /// <summary>
    /// Lets a command check, before doing more work, whether ClearLocalSyncState ran since its
    /// batch was taken.
    /// </summary>
    internal bool IsCurrentLocalSyncState(long stateGeneration)
    {
        lock (pushStateLock)
            return stateGeneration == localSyncStateGeneration;
    }

    /// <summary>
    /// Stores the server version reached by the push only if no reset happened meanwhile; false
    /// tells the caller its result belongs to discarded state.
    /// </summary>
    internal bool TrySetLatestVersion(long stateGeneration, long version)
    {
        EmSyncThreadOwnership.AssertQueueThread(this, nameof(TrySetLatestVersion));
        lock (pushStateLock)
        {
            if (stateGeneration != localSyncStateGeneration)
                return false;

            DravaNorConfiguration.LatestVersion = version;
            return true;
        }
    }

    /// <summary>
    /// Applies a server acceptance in two locked phases around the synchronizer call. The first
    /// phase notes whether the queued row still equals what was sent. The synchronizer is then told
    /// the change is on the server, clearing local changes only in that case. The second phase
    /// re-checks the generation and the row, removing it if still unchanged, or rebasing it onto
    /// the accepted version if it was edited meanwhile. Example: an Update sent at version 3 is
    /// accepted as 4 while a newer edit is queued, so the queued row becomes an Update at 4.
    /// </summary>
    internal bool ProcessAcceptedOperation(
        long stateGeneration,
        DravaNorQueueSnapshot sentOperation,
        EntityChangeConfirmation confirmation)
    {
        EmSyncThreadOwnership.AssertQueueThread(this, nameof(ProcessAcceptedOperation));
        if (dravaNorRepository is null)
            return false;

        bool removed;
        lock (pushStateLock)
        {
            if (stateGeneration != localSyncStateGeneration)
                return false;

            var currentOperation = FindSentOperation(sentOperation);
            if (currentOperation is null)
            {
                // The row is already gone, for example discarded while the push ran, so the only
                // work left is dropping the snapshot.
                CompleteCurrentPush(sentOperation);
                return true;
            }

            removed = IsSentOperation(currentOperation, sentOperation);
        }

        // Called with no lock held; the second phase therefore re-reads the generation and the
        // row, because other threads may change the queue during this call.
        if (removed)
            Synchronizer?.ConfirmUpdateOnServer(confirmation, clearLocalChanges: true);

        EntityChangeConfirmation? pendingConfirmation = null;
        try
        {
            lock (pushStateLock)
            {
                if (stateGeneration != localSyncStateGeneration)
                    return false;

                var currentOperation = FindSentOperation(sentOperation);
                if (currentOperation is not null)
                {
                    // Removal needs both conditions: the row was unchanged before the confirmation
                    // and is still unchanged now.
                    if (removed && IsSentOperation(currentOperation, sentOperation))
                    {
                        RemoveOperation(currentOperation);
                    }
                    else
                    {
                        // A Delete acceptance means the server entity is now deleted; any other
                        // accepted operation leaves it active.
                        var state = confirmation.Operation == Operation.Delete
                            ? ServerEntityState.Deleted
                            : ServerEntityState.Active;
                        pendingConfirmation = UpdatePendingOperationForServerState(
                            currentOperation,
                            state,
                            (long)(confirmation.Version ?? 0));
                    }
                }

                CompleteCurrentPush(sentOperation);
                return true;
            }
        }
        finally
        {
            // Runs after the lock has been released, including on the early returns above, so the
            // synchronizer hears about any rebase without pushStateLock held.
            ConfirmPendingOperationUpdate(pendingConfirmation);
        }
    }

    /// <summary>
    /// Reconciles one conflict reported for a sent snapshot. Under the lock it first settles cases
    /// needing no callback: the row is gone (resolved); the row was edited since sending (rebased
    /// onto the server state, except content the server deleted, which goes to the synchronizer
    /// with the newer local value); or a Create of content the server already has active (rebased
    /// to an Update). Otherwise processConflict runs unlocked, and on Resolved the row is removed
    /// if unchanged or rebased if edited meanwhile.
    /// </summary>
    internal EmSyncConflictProcessingResult ProcessConflictOperation(
        long stateGeneration,
        DravaNorQueueSnapshot sentOperation,
        ConflictRecord conflict,
        Func<EmSyncConflictProcessingResult> processConflict)
    {
        ArgumentNullException.ThrowIfNull(processConflict);
        EmSyncThreadOwnership.AssertQueueThread(this, nameof(ProcessConflictOperation));
        if (dravaNorRepository is null)
            return EmSyncConflictProcessingResult.Cancelled;

        SyncOperation? localDecryptionOperation = null;
        EntityChangeConfirmation? pendingConfirmation = null;
        try
        {
            lock (pushStateLock)
            {
                if (stateGeneration != localSyncStateGeneration)
                    return EmSyncConflictProcessingResult.Cancelled;

                var currentOperation = FindSentOperation(sentOperation);
                if (currentOperation is null)
                {
                    CompleteCurrentPush(sentOperation);
                    return EmSyncConflictProcessingResult.Resolved;
                }

                if (!IsSentOperation(currentOperation, sentOperation))
                {
                    if (IsStaleDeletedContentConflict(currentOperation, conflict))
                    {
                        // Decrypted now, under the lock, so the synchronizer later receives the
                        // local value as it was when the conflict was classified.
                        localDecryptionOperation = ToSyncOperation(currentOperation);
                    }
                    else
                    {
                        pendingConfirmation = UpdatePendingOperationForServerState(currentOperation, conflict);
                        CompleteCurrentPush(sentOperation);
                        return EmSyncConflictProcessingResult.Resolved;
                    }
                }
                else if (IsDivergentContentCreateConflict(sentOperation.Operation, conflict))
                {
                    pendingConfirmation = UpdatePendingOperationForServerState(currentOperation, conflict);
                    CompleteCurrentPush(sentOperation);
                    return EmSyncConflictProcessingResult.Resolved;
                }
            }
        }
        finally
        {
            ConfirmPendingOperationUpdate(pendingConfirmation);
        }

        if (localDecryptionOperation is not null)
        {
            // The synchronizer resolves against the current local value rather than the sent one;
            // the queue is then read again under the lock.
            Synchronizer?.ProcessConflict(conflict, localDecryptionOperation);
            pendingConfirmation = null;
            try
            {
                lock (pushStateLock)
                {
                    if (stateGeneration != localSyncStateGeneration)
                        return EmSyncConflictProcessingResult.Cancelled;

                    // Looked up by entity id and type rather than through the snapshot's Oid.
                    var currentOperation = FindOperation(sentOperation.Operation.Id, sentOperation.Operation.EntityType);
                    if (currentOperation is not null)
                        pendingConfirmation = UpdatePendingOperationForServerState(currentOperation, conflict);
                    CompleteCurrentPush(sentOperation);
                    return EmSyncConflictProcessingResult.Resolved;
                }
            }
            finally
            {
                ConfirmPendingOperationUpdate(pendingConfirmation);
            }
        }

        // Runs with no lock held; the queue is read again afterwards.
        var result = processConflict();
        // Any result other than Resolved is returned without touching the queue or the snapshot.
        if (result != EmSyncConflictProcessingResult.Resolved)
            return result;

        pendingConfirmation = null;
        try
        {
            lock (pushStateLock)
            {
                // After a reset the callback's result is still reported, but the cleared queue is
                // left alone.
                if (stateGeneration != localSyncStateGeneration)
                    return result;

                var currentOperation = FindSentOperation(sentOperation);
                if (currentOperation is null)
                    return result;

                if (IsSentOperation(currentOperation, sentOperation))
                {
                    RemoveOperation(currentOperation);
                }
                else
                {
                    pendingConfirmation = UpdatePendingOperationForServerState(currentOperation, conflict);
                }

                CompleteCurrentPush(sentOperation);
                return result;
            }
        }
        finally
        {
            ConfirmPendingOperationUpdate(pendingConfirmation);
        }
    }

    /// <summary>
    /// True when a Create of a signature, quick text or template met an entity the server reports
    /// as active (AlreadyActive and not deleted). The pending Create is then rebased to an Update
    /// at the server version instead of asking for conflict resolution.
    /// </summary>
    private static bool IsDivergentContentCreateConflict(SyncOperation operation, ConflictRecord conflict)
    {
        return operation.Operation == Operation.Create
               && operation.EntityType is EntityType.Signature or EntityType.QuickText or EntityType.Template
               && conflict.Reason == ConflictReason.AlreadyActive
               && GetServerEntityState(conflict) == ServerEntityState.Active;
    }

    /// <summary>
    /// Applies a conflict resolution for an entity of the current push. Returns false without
    /// calling applyResolution when the entity is not in currentPush, when its queued row is gone,
    /// or when the row was edited after sending, in which case it is rebased instead.
    /// applyResolution runs, outside the lock, only when the row is still exactly what was sent.
    /// The row is then removed, or rebased if it was edited during the callback. The return value
    /// says whether applyResolution ran.
    /// </summary>
    public bool TryApplyConflictResolution(
        EntityType entityType,
        Guid entityId,
        ConflictRecord conflict,
        Action applyResolution)
    {
        ArgumentNullException.ThrowIfNull(applyResolution);
        if (dravaNorRepository is null)
            return false;

        long stateGeneration;
        DravaNorQueueSnapshot? sentOperation;
        bool replayedStaleOperation = false;
        bool resumePushes = false;
        EntityChangeConfirmation? pendingConfirmation = null;
        try
        {
            lock (pushStateLock)
            {
                stateGeneration = localSyncStateGeneration;
                var candidate = currentPush.FirstOrDefault(snapshot => snapshot.Operation.Id == entityId
                    && snapshot.Operation.EntityType == entityType);
                if (candidate is null)
                    return false;
                sentOperation = candidate;

                var currentOperation = FindSentOperation(sentOperation);
                if (currentOperation is not null && !IsSentOperation(currentOperation, sentOperation))
                {
                    pendingConfirmation = UpdatePendingOperationForServerState(currentOperation, conflict);
                }
                else if (currentOperation is not null)
                {
                    replayedStaleOperation = true;
                }

                if (!replayedStaleOperation)
                    resumePushes = CompletePushedConflictOperation(sentOperation);
            }
        }
        finally
        {
            ConfirmPendingOperationUpdate(pendingConfirmation);
        }

        if (replayedStaleOperation)
        {
            applyResolution();
            pendingConfirmation = null;

            try
            {
                lock (pushStateLock)
                {
                    // After a reset the resolution still counts as applied, but the snapshot and
                    // the cleared queue are left alone.
                    if (stateGeneration != localSyncStateGeneration)
                        return true;

                    var currentOperation = FindSentOperation(sentOperation);
                    if (currentOperation is not null && IsSentOperation(currentOperation, sentOperation))
                    {
                        RemoveOperation(currentOperation);
                    }
                    else if (currentOperation is not null)
                    {
                        pendingConfirmation = UpdatePendingOperationForServerState(currentOperation, conflict);
                    }

                    // Completes the snapshot only when the generation still matches.
                    resumePushes = CompletePushedConflictOperation(sentOperation);
                }
            }
            finally
            {
                ConfirmPendingOperationUpdate(pendingConfirmation);
            }
        }

        // The next push starts last, outside every lock.
        if (resumePushes)
            ProcessSyncOperations();
        return replayedStaleOperation;
    }

    /// <summary>
    /// Called with pushStateLock held. Pushes stay paused while incoming conflicts are staged or
    /// other snapshots of this push are unresolved. For example, a push of 3 snapshots with 2
    /// resolved leaves a count of 1, so pushes remain paused. Returns true only when the caller
    /// should start a push now; with a command still running, the resume is deferred to
    /// PushCommandCompleted.
    /// </summary>
    private bool CompletePushedConflictOperation(DravaNorQueueSnapshot sentOperation)
    {
        CompleteCurrentPush(sentOperation);
        pushPaused = incomingConflictPause || currentPush.Count > 0;
        if (pushPaused)
            return false;
        if (activePushCommand is null)
            return true;
        resumePushesAfterActiveCommand = true;
        return false;
    }

    /// <summary>
    /// Applies a resolution for an incoming change that conflicts with a queued local operation. If
    /// the queued row no longer equals expectedLocalOperation, the local change moved on after the
    /// conflict was found, and applyLatestLocalResolution runs instead of applyResolution.
    /// Afterwards, a row still equal to the expected operation is removed, and any other row is
    /// rebased onto the conflict's server state. Returns true when applyResolution ran.
    /// </summary>
    public bool TryApplyIncomingConflictResolution(
        SyncOperation expectedLocalOperation,
        ConflictRecord conflict,
        Action applyResolution,
        Action applyLatestLocalResolution)
    {
        ArgumentNullException.ThrowIfNull(applyResolution);
        ArgumentNullException.ThrowIfNull(applyLatestLocalResolution);
        if (dravaNorRepository is null)
            return false;

        long stateGeneration;
        bool uploadWonRace;
        lock (pushStateLock)
        {
            stateGeneration = localSyncStateGeneration;
            var currentOperation = FindOperation(expectedLocalOperation.Id, expectedLocalOperation.EntityType);
            // A missing row counts as unchanged, so applyResolution runs.
            uploadWonRace = currentOperation is not null
                && ToSyncOperation(currentOperation) != expectedLocalOperation;
        }

        if (uploadWonRace)
            applyLatestLocalResolution();
        else
            applyResolution();

        EntityChangeConfirmation? pendingConfirmation = null;
        try
        {
            lock (pushStateLock)
            {
                if (stateGeneration != localSyncStateGeneration)
                    return !uploadWonRace;

                var currentOperation = FindOperation(expectedLocalOperation.Id, expectedLocalOperation.EntityType);
                if (currentOperation is not null && ToSyncOperation(currentOperation) == expectedLocalOperation)
                {
                    RemoveOperation(currentOperation);
                }
                else if (currentOperation is not null)
                {
                    pendingConfirmation = UpdatePendingOperationForServerState(currentOperation, conflict);
                }

                return !uploadWonRace;
            }
        }
        finally
        {
            ConfirmPendingOperationUpdate(pendingConfirmation);
        }
    }

    /// <summary>
    /// Clears both pauses and requests a pull after the queue drains. With a command still running,
    /// PushCommandCompleted performs the continuation; otherwise stale snapshots are dropped and a
    /// push or the pull starts at once.
    /// </summary>
    public void ResumeSynchronizationAfterIncomingConflicts()
    {
        Logger.LogInformation("dravaNor: Resuming after incoming conflict resolution. Account={AccountId}", Configuration.ConfigurationUID);
        lock (pushStateLock)
        {
            incomingConflictPause = false;
            pushPaused = false;
            pullAfterPushDrain = true;
            if (activePushCommand is not null)
            {
                resumePushesAfterActiveCommand = true;
                return;
            }

            currentPush.Clear();
        }

        ContinueSynchronizationAfterPush();
    }

    /// <summary>
    /// Lifts a push pause unless incoming conflicts are staged. If a command is running, the resume
    /// is handed to PushCommandCompleted so that its snapshots are not discarded mid-push;
    /// otherwise leftover snapshots are cleared and a push is attempted now.
    /// </summary>
    private void ResumePushes()
    {
        bool wasPaused;
        bool waitForActiveCommand;
        lock (pushStateLock)
        {
            if (incomingConflictPause)
                return;

            wasPaused = pushPaused;
            pushPaused = false;
            waitForActiveCommand = activePushCommand is not null;
            if (waitForActiveCommand)
            {
                resumePushesAfterActiveCommand = true;
            }
            else
            {
                currentPush.Clear();
            }
        }

        // Only logs when a pause was actually lifted.
        if (wasPaused)
            Logger.LogInformation("dravaNor: Resuming pushes after synchronization request. Account={AccountId}", Configuration.ConfigurationUID);

        if (!waitForActiveCommand)
            ProcessSyncOperations();
    }

    private IEmSyncOperationItem? FindOperation(ulong oid)
        => dravaNorRepository?.Find().FirstOrDefault(operation => operation.Oid == oid);

    private IEmSyncOperationItem? FindOperation(Guid id, EntityType entityType)
        => dravaNorRepository?.Find().FirstOrDefault(operation => operation.Id == id && operation.EntityType == entityType);

    /// <summary>
    /// Prefers the exact row by Oid and falls back to any row for the same entity, so a row queued
    /// for that entity under another Oid is still found; IsSentOperation then decides whether its
    /// content is the one sent.
    /// </summary>
    private IEmSyncOperationItem? FindSentOperation(DravaNorQueueSnapshot sentOperation)
        => FindOperation(sentOperation.Oid)
           ?? FindOperation(sentOperation.Operation.Id, sentOperation.Operation.EntityType);

    /// <summary>
    /// Highest base version among queued rows for the entity, or 0 when there are none or no
    /// repository. Settings rows match regardless of entityId. Example: queued Settings rows at
    /// versions 5 and 8 give 8.
    /// </summary>
    public long GetPendingOperationServerVersion(EntityType entityType, Guid? entityId)
    {
        lock (pushStateLock)
        {
            return dravaNorRepository?.Find()
                .Where(operation => operation.EntityType == entityType
                                    && (entityType == EntityType.Settings || operation.Id == entityId))
                .Select(operation => operation.Version)
                .DefaultIfEmpty(0)
                .Max() ?? 0;
        }
    }

    /// <summary>
    /// Maps a conflict to a server state and version. Missing always uses 0; otherwise the
    /// conflict's ServerVersion is used, then the server item's version, then 0.
    /// </summary>
    private EntityChangeConfirmation? UpdatePendingOperationForServerState(
        IEmSyncOperationItem currentOperation,
        ConflictRecord conflict)
    {
        var state = GetServerEntityState(conflict);
        long serverVersion = state == ServerEntityState.Missing
            ? 0
            : conflict.ServerVersion
              ?? conflict.ServerItem?.Version
              ?? 0;
        return UpdatePendingOperationForServerState(currentOperation, state, serverVersion);
    }

    /// <summary>
    /// Deletion wins: a deleted server item or the AlreadyDeleted reason yields Deleted, even when
    /// the reason is MissingOnServer; any other reason except MissingOnServer counts as Active.
    /// </summary>
    private static ServerEntityState GetServerEntityState(ConflictRecord conflict)
    {
        if (conflict.ServerItem?.IsDeleted == true || conflict.Reason == ConflictReason.AlreadyDeleted)
            return ServerEntityState.Deleted;

        return conflict.Reason == ConflictReason.MissingOnServer
            ? ServerEntityState.Missing
            : ServerEntityState.Active;
    }

    /// <summary>
    /// A non-delete change to a signature, quick text or template whose server copy is deleted;
    /// ProcessConflictOperation sends these to the synchronizer with the current local value.
    /// </summary>
    private static bool IsStaleDeletedContentConflict(IEmSyncOperationItem currentOperation, ConflictRecord conflict)
    {
        return currentOperation.Operation != Operation.Delete
               && currentOperation.EntityType is EntityType.Signature or EntityType.QuickText or EntityType.Template
               && GetServerEntityState(conflict) == ServerEntityState.Deleted;
    }

    /// <summary>
    /// Rewrites a queued row so that it applies on top of the server state, or removes it when
    /// nothing is left to send. Every caller holds pushStateLock. The returned confirmation is null
    /// for removals and for rebased Deletes; otherwise it goes to ConfirmPendingOperationUpdate
    /// once the lock has been released.
    /// </summary>
    private EntityChangeConfirmation? UpdatePendingOperationForServerState(
        IEmSyncOperationItem currentOperation,
        ServerEntityState serverState,
        long serverVersion)
    {
        if (dravaNorRepository is null)
            return null;

        var replacement = CalculatePendingOperationForServerState(ToSyncOperation(currentOperation), serverState, serverVersion);
        if (replacement is null)
        {
            RemoveOperation(currentOperation);
            return null;
        }

        try
        {
            dravaNorRepository.UpdatePendingOperationForServerState(currentOperation.Oid, replacement.Version, replacement.Operation);
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Queue rebase write failed. Account={AccountId} Entity={Entity} Id={Id} BaseVersion={BaseVersion} ServerVersion={ServerVersion} Error={Error}",
                Configuration.ConfigurationUID,
                currentOperation.EntityType,
                currentOperation.Id,
                currentOperation.Version,
                serverVersion,
                EmSyncLog.FormatException(ex));
            throw;
        }

        return replacement.Operation == Operation.Delete
            ? null
            : new EntityChangeConfirmation
            {
                Id = currentOperation.Id,
                Entity = currentOperation.EntityType,
                Operation = replacement.Operation,
                Version = checked((int)serverVersion)
            };
    }

    /// <summary>
    /// Logs the rebase and tells the synchronizer the server state without clearing local changes,
    /// since the rebased row is still queued with them.
    /// </summary>
    private void ConfirmPendingOperationUpdate(EntityChangeConfirmation? confirmation)
    {
        if (confirmation is null)
            return;

        Logger.LogInformation(
            "dravaNor: Pending operation rebased to server state. Account={AccountId} Entity={Entity} Id={Id} Change={Change} ServerVersion={ServerVersion}",
            Configuration.ConfigurationUID,
            confirmation.Entity,
            confirmation.Id,
            confirmation.Operation,
            confirmation.Version);
        Synchronizer?.ConfirmUpdateOnServer(confirmation, false);
    }

    /// <summary>
    /// Maps a queued operation and a server state to its replacement, with no side effects. A
    /// Delete is dropped when the server entity is missing or deleted; otherwise it is kept at the
    /// server version. Any other operation becomes Create at version 0 when missing, Restore when
    /// deleted, or Update when active. Example: an Update at 5 against a deleted entity at 9
    /// becomes Restore at 9; a Delete against a missing entity returns null, and the row is
    /// removed.
    /// </summary>
    private static SyncOperation? CalculatePendingOperationForServerState(
        SyncOperation currentOperation,
        ServerEntityState serverState,
        long serverVersion)
    {
        if (currentOperation.Operation == Operation.Delete)
        {
            return serverState is ServerEntityState.Missing or ServerEntityState.Deleted
                ? null
                : currentOperation with { Version = serverVersion };
        }

        return currentOperation with
        {
            Version = serverState == ServerEntityState.Missing ? 0 : serverVersion,
            Operation = serverState switch
            {
                ServerEntityState.Missing => Operation.Create,
                ServerEntityState.Deleted => Operation.Restore,
                ServerEntityState.Active => Operation.Update,
                _ => throw new ArgumentOutOfRangeException(nameof(serverState))
            }
        };
    }

    /// <summary>
    /// Decrypts a queued row with the cached persistence key; rows without a payload pass through
    /// unchanged. Failures are logged and rethrown, so a row that cannot be decrypted stops the
    /// caller.
    /// </summary>
    private SyncOperation ToSyncOperation(IEmSyncOperationItem operation)
    {
        if (string.IsNullOrEmpty(operation.Value))
            return new SyncOperation(operation.Id, operation.Value, operation.Version, operation.Operation, operation.EntityType);

        try
        {
            var symmetricKey = GetPersistenceSymmetricKey();
            var value = payloadProtector.Unprotect(operation.Value, operation.EntityType, symmetricKey);
            return new SyncOperation(operation.Id, value, operation.Version, operation.Operation, operation.EntityType);
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Pending payload decryption failed. Account={AccountId} Entity={Entity} Id={Id} Version={Version} Error={Error}",
                Configuration.ConfigurationUID,
                operation.EntityType,
                operation.Id,
                operation.Version,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Same row and same decrypted content. A row edited after sending differs in value, version or
    /// operation, and so fails the comparison.
    /// </summary>
    private bool IsSentOperation(IEmSyncOperationItem operation, DravaNorQueueSnapshot snapshot)
        => operation.Oid == snapshot.Oid && ToSyncOperation(operation) == snapshot.Operation;

    /// <summary>
    /// Removes the snapshot by equality; a snapshot no longer in the list is ignored.
    /// </summary>
    private void CompleteCurrentPush(DravaNorQueueSnapshot snapshot)
        => currentPush.Remove(snapshot);

    /// <summary>
    /// Deletes one queued row; a failure is logged and rethrown.
    /// </summary>
    private void RemoveOperation(IEmSyncOperationItem operation)
    {
        try
        {
            dravaNorRepository?.Remove(this, new[] { operation });
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Queue removal failed. Account={AccountId} Entity={Entity} Id={Id} Version={Version} Error={Error}",
                Configuration.ConfigurationUID,
                operation.EntityType,
                operation.Id,
                operation.Version,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    public void Synchronize(SynchronizationPriority priority)
    {
        RunIfOnline(() => SynchronizeAsync(priority), () => { });
    }

    /// <summary>
    /// Ensures the payload-format backfill first. It then either resumes pushes, when eligible
    /// operations are queued, or queues an incremental pull. Both only enqueue commands, so the
    /// returned task ends before they run.
    /// </summary>
    public async Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default)
    {
        if (!IsOnline || !DravaNorConfiguration.IsAccountEnabled)
            return;

        if (Synchronizer is not null)
            await Synchronizer.EnsurePayloadFormatBackfillAsync(cancellationToken).ConfigureAwait(false);

        if (dravaNorRepository is not null && HasEligiblePendingOperation())
            ResumePushes();
        else
            QueueIncrementalSync(priority);

        await Task.CompletedTask;
    }

    private void QueueIncrementalSync(SynchronizationPriority priority)
    {
        // Foreground maps to the Normal queue priority, and every other priority maps to
        // Background; nothing is queued when there is no queue.
        var operationPriority = priority == SynchronizationPriority.Foreground
            ? OperationPriority.Normal
            : OperationPriority.Background;

        Queue?.AddCommand(new DravaNorIncrementalSyncCommand(this), operationPriority);
    }

    /// <summary>
    /// Wraps one incremental sync command in a task whose outcome follows the command:
    /// RanToCompletion becomes success, Aborted becomes cancellation, and Faulted becomes its
    /// exception. Cancelling the token aborts the command. A missing queue fails the task at once,
    /// and an AddCommand exception is stored in the task rather than thrown.
    /// </summary>
    public Task RunInitialSyncAsync(
        bool restoreSettingsDuringInitialSetup = false,
        CancellationToken cancellationToken = default)
    {
        if (!IsOnline)
            GoOnline();

        if (Queue is not { } queue)
            return Task.FromException(new InvalidOperationException("The dravaNor command queue is not available."));

        var command = new DravaNorIncrementalSyncCommand(this, restoreSettingsDuringInitialSetup);
        // RunContinuationsAsynchronously keeps awaiting code from running inline on the thread
        // that raises Completed.
        var completion = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
        var cancellationRegistration = default(CancellationTokenRegistration);

        // Captures cancellationRegistration as a variable, so it disposes whatever registration
        // has been assigned by then, or the default one, whose disposal does nothing.
        void OnCompleted(object? sender, CompletionEventArgs e)
        {
            command.Completed -= OnCompleted;
            cancellationRegistration.Dispose();

            switch (e.CompletionStatus)
            {
                case CompletionStatus.RanToCompletion:
                    completion.TrySetResult(null);
                    break;
                case CompletionStatus.Aborted:
                    completion.TrySetCanceled(cancellationToken);
                    break;
                case CompletionStatus.Faulted:
                    // A Faulted status without an exception still fails the task.
                    completion.TrySetException(e.Exception ?? new InvalidOperationException("dravaNor initial synchronization failed."));
                    break;
                default:
                    completion.TrySetException(new ArgumentOutOfRangeException(nameof(e.CompletionStatus)));
                    break;
            }
        }

        command.Completed += OnCompleted;
        if (cancellationToken.CanBeCanceled)
        {
            cancellationRegistration = cancellationToken.Register(command.Abort);

            // Prevent a command which completed before registration from waiting for a later cancellation.
            if (completion.Task.IsCompleted)
                cancellationRegistration.Dispose();
        }

        try
        {
            queue.AddCommand(command, OperationPriority.Normal);
        }
        catch (Exception ex)
        {
            command.Completed -= OnCompleted;
            cancellationRegistration.Dispose();
            completion.TrySetException(ex);
        }

        return completion.Task;
    }

    /// <summary>
    /// Same pattern for a catch-up command over one entity type starting at version; the result is
    /// the command's Changes. Unlike RunInitialSyncAsync, the queue is checked after cancellation
    /// is registered, the command uses the default priority, and AddCommand exceptions reach the
    /// caller.
    /// </summary>
    public Task<IReadOnlyList<ChangedItem>> DownloadEntityChangesAsync(
        EntityType entityType,
        long version,
        CancellationToken cancellationToken = default)
    {
        if (!IsOnline)
            GoOnline();

        var command = new DravaNorEntityCatchUpCommand(this, entityType, version);
        var completion = new TaskCompletionSource<IReadOnlyList<ChangedItem>>(TaskCreationOptions.RunContinuationsAsynchronously);
        var cancellationRegistration = default(CancellationTokenRegistration);

        void OnCompleted(object? sender, CompletionEventArgs e)
        {
            command.Completed -= OnCompleted;
            cancellationRegistration.Dispose();
            switch (e.CompletionStatus)
            {
                case CompletionStatus.RanToCompletion:
                    completion.TrySetResult(command.Changes);
                    break;
                case CompletionStatus.Aborted:
                    completion.TrySetCanceled(cancellationToken);
                    break;
                case CompletionStatus.Faulted:
                    completion.TrySetException(e.Exception ?? new InvalidOperationException("dravaNor catch-up failed."));
                    break;
                default:
                    completion.TrySetException(new ArgumentOutOfRangeException(nameof(e.CompletionStatus)));
                    break;
            }
        }

        command.Completed += OnCompleted;
        if (cancellationToken.CanBeCanceled)
            cancellationRegistration = cancellationToken.Register(command.Abort);

        if (Queue is null)
        {
            command.Completed -= OnCompleted;
            cancellationRegistration.Dispose();
            return Task.FromException<IReadOnlyList<ChangedItem>>(new InvalidOperationException("The dravaNor command queue is not available."));
        }

        Queue.AddCommand(command);
        return completion.Task;
    }

    /// <summary>
    /// Before fetching keys, captures the current persistence key if the stored key hash still
    /// matches the credentials, so that UpdateEncryptionKeys can re-encrypt pending payloads from
    /// it. The captured key is a fresh instance owned and disposed here.
    /// </summary>
    public async Task LoadEncryptionKeysAsync(
        CancellationToken cancellationToken = default,
        Guid? operationId = default)
    {
        var previousPersistenceKey = CapturePersistenceKeyWhenKeysMatchCredentials();
        try
        {
            await LoadEncryptionKeysCoreAsync(previousPersistenceKey, true, cancellationToken, operationId).ConfigureAwait(false);
        }
        finally
        {
            previousPersistenceKey?.Dispose();
        }
    }

    /// <summary>
    /// If the first attempt returns a server message, credentials are reacquired with it and the
    /// keys are fetched once more with recovery disabled; the result of that second attempt is not
    /// inspected.
    /// </summary>
    private async Task LoadEncryptionKeysCoreAsync(
        UserSymmetricKey? previousPersistenceKey,
        bool allowCredentialRecovery,
        CancellationToken cancellationToken,
        Guid? operationId)
    {
        string? serverMessage = await TryLoadEncryptionKeysAsync(
            previousPersistenceKey,
            allowCredentialRecovery,
            cancellationToken,
            operationId).ConfigureAwait(false);
        if (serverMessage is null)
            return;

        await ReacquireCredentialsAsync(
            serverMessage,
            cancellationToken,
            operationId).ConfigureAwait(false);
        await TryLoadEncryptionKeysAsync(
            previousPersistenceKey,
            allowCredentialRecovery: false,
            cancellationToken,
            operationId).ConfigureAwait(false);
    }

    /// <returns>The server message when key retrieval rejected the credentials; otherwise null.</returns>
    private async Task<string?> TryLoadEncryptionKeysAsync(
        UserSymmetricKey? previousPersistenceKey,
        bool allowCredentialRecovery,
        CancellationToken cancellationToken,
        Guid? operationId)
    {
        // A plain 401 is retried once after a token refresh. A null response, or a missing
        // encrypted key, fails with the load error shown in the operations log.
        var encryptionKeysResponse = await RunWithTokenRefreshAsync(
            () => client.User.Keys.GetAsync(cancellationToken: cancellationToken),
            cancellationToken,
            operationId,
            "key retrieval").ConfigureAwait(false);
        var keys = encryptionKeysResponse;
        if (keys is null)
        {
            Logger.LogWarning("dravaNor: No encryption keys found on the server. Account={AccountId}", Configuration.ConfigurationUID);
            throw new DravaNorException(Protocols.Resources.Protocols.DravaNor.LoadEncryptionKeysError) { ShowInOperationsLog = true };
        }

        var protectedSymmetricKey = keys.EncryptedUserPrivateKey?.ToCryptoKey() ?? throw new DravaNorException(Protocols.Resources.Protocols.DravaNor.LoadEncryptionKeysError) { ShowInOperationsLog = true };
        var protectedAsymmetricKey = keys.EncryptedUserPublicKey?.ToCryptoKey() ?? throw new DravaNorException(Protocols.Resources.Protocols.DravaNor.LoadEncryptionKeysError) { ShowInOperationsLog = true };
        // Both keys are converted before either is stored, so a partly missing response changes
        // nothing.
        UpdateEncryptionKeys(protectedSymmetricKey, protectedAsymmetricKey, previousPersistenceKey);
        return null;
    }

    /// <summary>
    /// Recognises a 401 from the generated ProblemDetails error or from any other Kiota
    /// ApiException.
    /// </summary>
    private static bool IsUnauthorized(Exception exception)
        => (exception as ProblemDetails)?.ResponseStatusCode == 401
           || (exception as Microsoft.Kiota.Abstractions.ApiException)?.ResponseStatusCode == 401;

    /// <summary>
    /// Swaps in new protected keys and moves pending encrypted payloads to the key they unwrap to.
    /// The old key is the recovery key passed in, else the cached key, else one unwrapped from the
    /// previous protected key. If unwrapping or re-encryption fails, the previous protected keys
    /// are restored and the exception propagates, with the cached key untouched.
    /// </summary>
    private void UpdateEncryptionKeys(
        ProtectedSymmetricKeyWithHashDto protectedSymmetricKey,
        ProtectedAsymmetricKeyDto protectedAsymmetricKey,
        UserSymmetricKey? credentialRecoveryPersistenceKey)
    {
        lock (pushStateLock)
        {
            using var scope = keyMaterialLock.EnterScope();
            var previousProtectedSymmetricKey = DravaNorConfiguration.ProtectedSymmetricKey;
            var previousProtectedAsymmetricKey = DravaNorConfiguration.ProtectedAsymmetricKey;
            // Initialised before the configuration is overwritten below, so it unwraps the
            // previous protected key; it is disposed when this block ends.
            using var recoveredPreviousPersistenceKey = credentialRecoveryPersistenceKey is null
                ? DecryptPreviousPersistenceKey(previousProtectedSymmetricKey)
                : null;
            var oldPersistenceKey = credentialRecoveryPersistenceKey ?? persistenceSymmetricKey ?? recoveredPreviousPersistenceKey;
            UserSymmetricKey? refreshedPersistenceKey = null;
            try
            {
                DravaNorConfiguration.ProtectedSymmetricKey = protectedSymmetricKey;
                DravaNorConfiguration.ProtectedAsymmetricKey = protectedAsymmetricKey;
                refreshedPersistenceKey = GetUserSymmetricKey();
                if (HasEncryptedPendingPayloads())
                    ReencryptPendingPayloads(oldPersistenceKey ?? refreshedPersistenceKey, refreshedPersistenceKey, oldPersistenceKey is not null);
            }
            catch
            {
                refreshedPersistenceKey?.Dispose();
                DravaNorConfiguration.ProtectedSymmetricKey = previousProtectedSymmetricKey;
                DravaNorConfiguration.ProtectedAsymmetricKey = previousProtectedAsymmetricKey;
                throw;
            }

            // The old cached key is disposed only after success; oldPersistenceKey may be that
            // same object and is still used above.
            persistenceSymmetricKey?.Dispose();
            persistenceSymmetricKey = refreshedPersistenceKey;
            // Forces EnsureDirtyOperationsPersisted to run again under the new key.
            dirtyOperationsHydrated = false;
        }
    }

    /// <summary>
    /// Needed only when nothing is cached. Returns null unless encrypted payloads exist and the
    /// previous key's hash matches the current credentials, so no unwrap is attempted when there is
    /// nothing to re-encrypt or the hash would not match.
    /// </summary>
    private UserSymmetricKey? DecryptPreviousPersistenceKey(
        ProtectedSymmetricKeyWithHashDto? previousProtectedSymmetricKey)
    {
        if (persistenceSymmetricKey is not null || previousProtectedSymmetricKey == null)
            return null;

        if (!HasEncryptedPendingPayloads() || !ProtectedSymmetricKeyMatchesCredentials(previousProtectedSymmetricKey))
            return null;

        return GetUserSymmetricKey();
    }

    /// <summary>
    /// Any queued row with a payload, or any stored decision with a PayloadXml, counts.
    /// </summary>
    private bool HasEncryptedPendingPayloads()
        => dravaNorRepository is not null
           && (dravaNorRepository.Find().Any(operation => !string.IsNullOrEmpty(operation.Value))
               || dravaNorRepository.GetPendingAccountDecisions().Any(decision => decision.PayloadXml is not null));

    /// <summary>
    /// Decrypts every encrypted row and decision with the previous key and protects it with the
    /// refreshed key. All replacements are built in memory before the single
    /// BulkReplaceEncryptedPayloads call, so a decryption failure happens before anything is
    /// written.
    /// </summary>
    private void ReencryptPendingPayloads(
        UserSymmetricKey previousPersistenceKey,
        UserSymmetricKey refreshedPersistenceKey,
        bool previousKeyAvailable)
    {
        int? pendingOperationCount = null;
        int? pendingDecisionCount = null;
        try
        {
            if (dravaNorRepository is null)
                return;

            var encryptedOperations = dravaNorRepository.Find()
                .Where(operation => !string.IsNullOrEmpty(operation.Value))
                .ToList();
            pendingOperationCount = encryptedOperations.Count;

            var encryptedDecisions = dravaNorRepository.GetPendingAccountDecisions()
                .Where(decision => decision.PayloadXml is not null)
                .ToList();
            pendingDecisionCount = encryptedDecisions.Count;

            Logger.LogInformation(
                "dravaNor: Re-encrypting pending payloads. Account={AccountId} Operations={Operations} Decisions={Decisions} PreviousKeyAvailable={PreviousKeyAvailable}",
                Configuration.ConfigurationUID,
                encryptedOperations.Count,
                encryptedDecisions.Count,
                previousKeyAvailable);

            var operations = encryptedOperations
                .Select(operation =>
                {
                    var decryptedPayload = payloadProtector.Unprotect(
                        operation.Value,
                        operation.EntityType,
                        previousPersistenceKey);
                    return CreatePersistentOperation(
                        new SyncOperation(operation.Id, decryptedPayload, operation.Version, operation.Operation, operation.EntityType),
                        refreshedPersistenceKey);
                })
                .ToList();

            var decisions = encryptedDecisions
                .Select(decision => decision with
                {
                    PayloadXml = payloadProtector.ProtectPendingAccountDecision(
                        payloadProtector.UnprotectPendingAccountDecision(
                            decision.PayloadXml!,
                            previousPersistenceKey),
                        refreshedPersistenceKey)
                })
                .ToList();

            dravaNorRepository.BulkReplaceEncryptedPayloads(operations, decisions);
            Logger.LogInformation(
                "dravaNor: Pending payload re-encryption completed. Account={AccountId} Operations={Operations} Decisions={Decisions}",
                Configuration.ConfigurationUID,
                operations.Count,
                decisions.Count);
        }
        catch (Exception ex)
        {
            // Adds the stage, the key availability, and whichever counts were read before the
            // failure to the exception data before rethrowing.
            ex.Data["DravaNor.Stage"] = "PendingPayloadReencryption";
            ex.Data["DravaNor.PreviousKeyAvailable"] = previousKeyAvailable;
            if (pendingOperationCount is not null)
                ex.Data["DravaNor.PendingOperationCount"] = pendingOperationCount.Value;
            if (pendingDecisionCount is not null)
                ex.Data["DravaNor.PendingDecisionCount"] = pendingDecisionCount.Value;
            Logger.LogError(
                "dravaNor: Pending payload re-encryption failed. Account={AccountId} Error={Error}",
                Configuration.ConfigurationUID,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Queues a local change. Changes for disabled or quarantined entities are dropped. While the
    /// key is unavailable, the change is not stored at all; a background pull is queued instead. An
    /// entity already in the running push is replaced rather than enqueued.
    /// </summary>
    public void AddToSyncQueue(SyncOperation operation)
    {
        try
        {
            if (!IsEntitySynchronizationEnabled(operation.EntityType) || IsEntityQuarantined(operation.EntityType, operation.Id))
                return;

            bool deferred = false;
            lock (pushStateLock)
            {
                var persistentOperation = CreatePersistentOperation(operation);
                if (persistentOperation is null)
                {
                    deferred = true;
                }
                else if (currentPush.Any(snapshot => snapshot.Operation.Id == operation.Id
                    && snapshot.Operation.EntityType == operation.EntityType))
                {
                    // Results for the sent snapshot then find a changed row and rebase it instead
                    // of removing it.
                    dravaNorRepository?.ReplaceOperation(persistentOperation);
                }
                else
                {
                    dravaNorRepository?.EnqueueOperation(persistentOperation);
                }
            }
            if (deferred)
            {
                Logger.LogDebug(
                    "dravaNor: Queue persistence deferred; encryption key not loaded. Account={AccountId} Entity={Entity} Id={Id}",
                    Configuration.ConfigurationUID,
                    operation.EntityType,
                    operation.Id);
                if (IsOnline && DravaNorConfiguration.IsAccountEnabled)
                    QueueIncrementalSync(SynchronizationPriority.Background);
                return;
            }
            // Tries to start a push; nothing happens while paused or while a push is running.
            ProcessSyncOperations();
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Queue change failed. Account={AccountId} Entity={Entity} Id={Id} Version={Version} Error={Error}",
                Configuration.ConfigurationUID,
                operation.EntityType,
                operation.Id,
                operation.Version,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Stores the local side of an incoming conflict and pauses pushes until
    /// ResumeSynchronizationAfterIncomingConflicts. When the entity replaces an older id, that id's
    /// row is removed first. Unlike in AddToSyncQueue, a missing key is an error here.
    /// </summary>
    public void StageIncomingConflictOperation(SyncOperation operation, Guid? replacedEntityId = null)
    {
        try
        {
            if (dravaNorRepository is null || !IsEntitySynchronizationEnabled(operation.EntityType) || IsEntityQuarantined(operation.EntityType, operation.Id))
                return;

            bool alreadyPaused;
            lock (pushStateLock)
            {
                alreadyPaused = incomingConflictPause;
                // Both flags are set together; PushCommandCompleted, ResumePushes and
                // CompletePushedConflictOperation keep pushes paused while incomingConflictPause
                // holds.
                incomingConflictPause = true;
                pushPaused = true;
                if (replacedEntityId is { } oldId && oldId != operation.Id)
                {
                    var old = FindOperation(oldId, operation.EntityType);
                    if (old is not null)
                        RemoveOperation(old);
                }

                var persistentOperation = CreatePersistentOperation(operation)
                    ?? throw new InvalidOperationException("The user encryption key must be loaded before staging a persistent conflict operation.");
                dravaNorRepository.ReplaceOperation(persistentOperation);
            }
            if (!alreadyPaused)
                Logger.LogInformation(
                    "dravaNor: Pushes paused for incoming conflict. Account={AccountId} Entity={Entity} Id={Id}",
                    Configuration.ConfigurationUID,
                    operation.EntityType,
                    operation.Id);
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Staging incoming conflict failed. Account={AccountId} Entity={Entity} Id={Id} Error={Error}",
                Configuration.ConfigurationUID,
                operation.EntityType,
                operation.Id,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Removes an entity's queued row. Snapshots are pruned only when no push is running; with a
    /// command active they stay, so its results can still find and complete them.
    /// </summary>
    public void DiscardSyncOperation(EntityType entityType, Guid entityId)
    {
        lock (pushStateLock)
        {
            var operation = FindOperation(entityId, entityType);
            if (operation is not null)
                RemoveOperation(operation);
            if (activePushCommand is null)
            {
                currentPush.RemoveAll(snapshot => snapshot.Operation.EntityType == entityType && snapshot.Operation.Id == entityId);
                // The pause persists while other unresolved snapshots remain or incoming conflicts
                // are staged.
                pushPaused = incomingConflictPause || currentPush.Count > 0;
            }
        }
        ProcessSyncOperations();
    }

    /// <summary>
    /// Turns the section off and deletes its queued rows, except the rows sent by a running push,
    /// which that command still reconciles.
    /// </summary>
    public void DisableEntitySynchronization(EntityType entityType)
    {
        lock (pushStateLock)
        {
            SetEntitySynchronizationEnabled(entityType, false);
            if (dravaNorRepository is not null)
            {
                // Empty when no command runs, so every row of the type is removed.
                var activeOperationOids = activePushCommand is null
                    ? []
                    : currentPush.Select(snapshot => snapshot.Oid).ToHashSet();
                var operations = dravaNorRepository.Find()
                    .Where(operation => operation.EntityType == entityType && !activeOperationOids.Contains(operation.Oid))
                    .ToList();
                if (operations.Count > 0)
                    dravaNorRepository.Remove(this, operations);
            }
            if (activePushCommand is null)
            {
                currentPush.RemoveAll(snapshot => snapshot.Operation.EntityType == entityType);
                pushPaused = incomingConflictPause || currentPush.Count > 0;
            }
        }

        Logger.LogInformation(
            "dravaNor: Section disabled; unsent work discarded. Account={AccountId} Entity={Entity}",
            Configuration.ConfigurationUID,
            entityType);
        ProcessSyncOperations();
    }

    /// <summary>
    /// Queues the supplied operations of this entity type only, clears its quarantine incidents,
    /// and then re-enables the section, all under pushStateLock; a push is attempted afterwards.
    /// </summary>
    public void CompleteEntityReenable(EntityType entityType, IReadOnlyList<SyncOperation> operations)
    {
        try
        {
            ArgumentNullException.ThrowIfNull(operations);
            lock (pushStateLock)
            {
                var symmetricKey = GetPersistenceSymmetricKey();
                foreach (var operation in operations.Where(operation => operation.EntityType == entityType))
                    dravaNorRepository?.EnqueueOperation(CreatePersistentOperation(operation, symmetricKey)!);

                DravaNorConfiguration.UpdatePendingInvalidEntityIncidents(current => current
                    .Where(incident => incident.EntityType != entityType)
                    .ToList());
                if (entityType == EntityType.Settings)
                    DravaNorConfiguration.PendingInvalidSettingsIncident = null;
                SetEntitySynchronizationEnabled(entityType, true);
            }

            Logger.LogInformation(
                "dravaNor: Section re-enabled; quarantine cleared. Account={AccountId} Entity={Entity} Queued={Count}",
                Configuration.ConfigurationUID,
                entityType,
                operations.Count);
            ProcessSyncOperations();
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Section re-enable failed. Account={AccountId} Entity={Entity} Error={Error}",
                Configuration.ConfigurationUID,
                entityType,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Queues repair operations without starting a push. The key is fetched only if some operation
    /// carries a payload, so payload-free repairs work even when the key cannot be loaded.
    /// </summary>
    public void StageInvalidEntityRepairOperations(IReadOnlyList<SyncOperation> operations)
    {
        ArgumentNullException.ThrowIfNull(operations);
        try
        {
            lock (pushStateLock)
            {
                UserSymmetricKey? symmetricKey = operations.Any(operation => !string.IsNullOrEmpty(operation.Value))
                    ? GetPersistenceSymmetricKey()
                    : null;
                var persistentOperations = operations
                    .Select(operation => string.IsNullOrEmpty(operation.Value)
                        ? CreatePersistentOperationWithoutPayload(operation)
                        : CreatePersistentOperation(operation, symmetricKey!)!)
                    .ToList();
                foreach (var persistentOperation in persistentOperations)
                    dravaNorRepository?.EnqueueOperation(persistentOperation);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Repair queue write failed. Account={AccountId} Count={Count} Error={Error}",
                Configuration.ConfigurationUID,
                operations.Count,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    private bool HasEligiblePendingOperation()
    {
        // Read once into a local so the null check and the query use the same reference.
        var repository = dravaNorRepository;
        return repository is not null && repository.Find().Any(IsOperationEligible);
    }

    private bool IsOperationEligible(IEmSyncOperationItem operation)
        => IsEntitySynchronizationEnabled(operation.EntityType) && !IsEntityQuarantined(operation.EntityType, operation.Id);

    /// <summary>
    /// An entity is quarantined if it is listed as unsupported, or covered by an invalid-entity
    /// incident of its type: for Settings any item counts, an item without an id covers the whole
    /// section, and otherwise the ids must match.
    /// </summary>
    private bool IsEntityQuarantined(EntityType entityType, Guid entityId)
        => DravaNorConfiguration.UnsupportedEntityItems.Any(item => item.EntityType == entityType && item.EntityId == entityId)
           || DravaNorConfiguration.PendingInvalidEntityIncidents
               .Where(incident => incident.EntityType == entityType)
               .SelectMany(incident => incident.Items)
               .Any(item => entityType == EntityType.Settings
                            || item.EntityId is null
                            || item.EntityId.Value == entityId);

    private bool IsEntitySynchronizationEnabled(EntityType entityType)
    {
        // Unknown entity types are never synchronized.
        return entityType switch
        {
            EntityType.Settings => DravaNorConfiguration.SyncSettings,
            EntityType.Account => DravaNorConfiguration.SyncAccounts,
            EntityType.QuickText => DravaNorConfiguration.SyncQuickTexts,
            EntityType.Signature => DravaNorConfiguration.SyncSignatures,
            EntityType.Template => DravaNorConfiguration.SyncTemplates,
            _ => false
        };
    }

    private void SetEntitySynchronizationEnabled(EntityType entityType, bool enabled)
    {
        // Unknown entity types throw instead of being ignored.
        switch (entityType)
        {
            case EntityType.Settings:
                DravaNorConfiguration.SyncSettings = enabled;
                break;
            case EntityType.Account:
                DravaNorConfiguration.SyncAccounts = enabled;
                break;
            case EntityType.QuickText:
                DravaNorConfiguration.SyncQuickTexts = enabled;
                break;
            case EntityType.Signature:
                DravaNorConfiguration.SyncSignatures = enabled;
                break;
            case EntityType.Template:
                DravaNorConfiguration.SyncTemplates = enabled;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(entityType));
        }
    }

    public IReadOnlyList<Sync.EmSyncPendingAccountDecisionRecord> GetPendingAccountDecisions()
    {
        // Reads under keyMaterialLock so the key cannot be swapped mid-decryption; an empty list
        // returns without loading the key.
        using var scope = keyMaterialLock.EnterScope();
        var decisions = dravaNorRepository?.GetPendingAccountDecisions() ?? [];
        if (decisions.Count == 0)
            return decisions;

        var symmetricKey = GetPersistenceSymmetricKey();
        return decisions.Select(decision => UnprotectPendingAccountDecision(decision, symmetricKey)).ToList();
    }

    public EmSyncPendingAccountDecisionRecord? GetPendingAccountDecision(Guid requestId)
    {
        using var scope = keyMaterialLock.EnterScope();
        // A null result, or a decision without a payload, is returned unchanged.
        return UnprotectPendingAccountDecision(dravaNorRepository?.GetPendingAccountDecision(requestId));
    }

    public EmSyncPendingAccountDecisionRecord? GetPendingAccountDecisionByAccountId(string accountId)
    {
        using var scope = keyMaterialLock.EnterScope();
        return UnprotectPendingAccountDecision(dravaNorRepository?.GetPendingAccountDecisionByAccountId(accountId));
    }

    public EmSyncPendingAccountDecisionRecord? GetLatestAccountDecisionByAccountId(string accountId)
    {
        using var scope = keyMaterialLock.EnterScope();
        return UnprotectPendingAccountDecision(dravaNorRepository?.GetLatestAccountDecisionByAccountId(accountId));
    }

    /// <summary>
    /// Pending decisions with a payload are encrypted under keyMaterialLock before storing; the
    /// write is logged outside the lock.
    /// </summary>
    public void StorePendingAccountDecision(Sync.EmSyncPendingAccountDecisionRecord decision)
    {
        try
        {
            using (var scope = keyMaterialLock.EnterScope())
                dravaNorRepository?.StorePendingAccountDecision(ProtectPendingAccountDecision(decision));
            Logger.LogInformation(
                "dravaNor: Account decision stored. Account={AccountId} Request={RequestId} Revision={Revision} Kind={Kind}",
                decision.AccountId,
                decision.RequestId,
                decision.Revision,
                decision.Kind);
        }
        catch (Exception ex)
        {
            Logger.LogError("dravaNor: Account decision write failed. Request={RequestId} Revision={Revision} Error={Error}", decision.RequestId, decision.Revision, EmSyncLog.FormatException(ex));
            throw;
        }
    }

    public bool TryClaimPendingAccountDecision(Guid requestId, long expectedRevision)
    {
        try
        {
            // Passes the expected revision to the repository's claim; any outcome other than true,
            // including a missing repository, yields false.
            return dravaNorRepository?.TryClaimPendingAccountDecision(requestId, expectedRevision) == true;
        }
        catch (Exception ex)
        {
            Logger.LogError("dravaNor: Account decision claim failed. Request={RequestId} Revision={Revision} Error={Error}", requestId, expectedRevision, EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// The decision is protected under keyMaterialLock before the conditional update, which also
    /// checks the expected revision and state.
    /// </summary>
    public bool TryUpdatePendingAccountDecision(Sync.EmSyncPendingAccountDecisionRecord decision, long expectedRevision, Sync.EmSyncPendingAccountDecisionState expectedState)
    {
        try
        {
            bool updated;
            using (var scope = keyMaterialLock.EnterScope())
                updated = dravaNorRepository?.TryUpdatePendingAccountDecision(ProtectPendingAccountDecision(decision), expectedRevision, expectedState) == true;
            Logger.LogDebug(
                "dravaNor: Account decision update. Request={RequestId} ExpectedRevision={ExpectedRevision} Revision={Revision} State={State} Updated={Updated}",
                decision.RequestId,
                expectedRevision,
                decision.Revision,
                decision.State,
                updated);
            return updated;
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Account decision update failed. Request={RequestId} Revision={Revision} Error={Error}",
                decision.RequestId,
                expectedRevision,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    public bool TryDeletePendingAccountDecision(Guid requestId, long expectedRevision, Sync.EmSyncPendingAccountDecisionState expectedState)
    {
        try
        {
            return dravaNorRepository?.TryDeletePendingAccountDecision(requestId, expectedRevision, expectedState) == true;
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Account decision deletion failed. Request={RequestId} Revision={Revision} Error={Error}",
                requestId,
                expectedRevision,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    public void ClearAccountDecisions()
    {
        try
        {
            dravaNorRepository?.ClearAccountDecisions();
        }
        catch (Exception ex)
        {
            Logger.LogError("dravaNor: Clearing account decisions failed. Account={AccountId} Error={Error}", Configuration.ConfigurationUID, EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Bumping the generation first makes every in-flight push result that captured the old value
    /// return early instead of touching the cleared queue. The cached key and master-key cache are
    /// dropped, snapshots cleared and the push pause lifted; incomingConflictPause and
    /// activePushCommand are left as they are.
    /// </summary>
    public void ClearLocalSyncState()
    {
        lock (pushStateLock)
        {
            localSyncStateGeneration++;
            dravaNorRepository?.ClearLocalSyncState();
            DiscardPersistenceSymmetricKey();
            currentPush.Clear();
            pushPaused = false;
            dirtyOperationsHydrated = false;
        }

        Logger.LogInformation(
            "dravaNor: Local synchronization state reset. Account={AccountId}",
            Configuration.ConfigurationUID);
    }

    /// <summary>
    /// Copies the synchronizer's dirty entities for enabled types into the queue, once per key. The
    /// collection runs outside the lock and the flag is re-checked inside it, so two callers cannot
    /// both enqueue; a push is attempted afterwards.
    /// </summary>
    internal void EnsureDirtyOperationsPersisted()
    {
        try
        {
            var synchronizer = Synchronizer;
            if (dirtyOperationsHydrated || dravaNorRepository is null || synchronizer is null)
                return;

            var dirtyOperations = Enum.GetValues<EntityType>()
                .Where(IsEntitySynchronizationEnabled)
                .SelectMany(synchronizer.CollectDirtyOperations)
                .ToList();
            lock (pushStateLock)
            {
                if (dirtyOperationsHydrated)
                    return;

                var symmetricKey = GetPersistenceSymmetricKey();
                foreach (var operation in dirtyOperations)
                    dravaNorRepository.EnqueueOperation(CreatePersistentOperation(operation, symmetricKey)!);
                dirtyOperationsHydrated = true;
            }

            Logger.LogInformation(
                "dravaNor: Dirty-state hydration completed. Account={AccountId} Count={Count}",
                Configuration.ConfigurationUID,
                dirtyOperations.Count);
            ProcessSyncOperations();
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Dirty-state hydration failed. Account={AccountId} Error={Error}",
                Configuration.ConfigurationUID,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Payload-free operations never need the key. When a payload exists but no protected key is
    /// configured, returns null after discarding the cached key and resetting hydration, so both
    /// are rebuilt once keys are loaded.
    /// </summary>
    private EmSyncOperation? CreatePersistentOperation(SyncOperation operation)
    {
        if (string.IsNullOrEmpty(operation.Value))
            return CreatePersistentOperationWithoutPayload(operation);

        if (DravaNorConfiguration.ProtectedSymmetricKey is null)
        {
            persistenceSymmetricKey?.Dispose();
            persistenceSymmetricKey = null;
            dirtyOperationsHydrated = false;
            return null;
        }

        var symmetricKey = GetPersistenceSymmetricKey();
        return CreatePersistentOperation(operation, symmetricKey);
    }

    /// <summary>
    /// Encrypts the payload with the given key; the caller keeps ownership of the key.
    /// </summary>
    private EmSyncOperation CreatePersistentOperation(SyncOperation operation, UserSymmetricKey symmetricKey)
    {
        try
        {
            var protectedValue = payloadProtector.Protect(operation.Value!, operation.EntityType, symmetricKey);

            return new EmSyncOperation(operation.Id, protectedValue, operation.Version, operation.Operation, operation.EntityType);
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Local payload protection failed. Account={AccountId} Entity={Entity} Id={Id} Error={Error}",
                Configuration.ConfigurationUID,
                operation.EntityType,
                operation.Id,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    private static EmSyncOperation CreatePersistentOperationWithoutPayload(SyncOperation operation) =>
        new(operation.Id, operation.Value, operation.Version, operation.Operation, operation.EntityType);

    /// <summary>
    /// Only Pending decisions with a payload are encrypted; decisions in any other state are stored
    /// as given.
    /// </summary>
    private EmSyncPendingAccountDecisionRecord ProtectPendingAccountDecision(EmSyncPendingAccountDecisionRecord decision)
    {
        if (decision.PayloadXml is null || decision.State != EmSyncPendingAccountDecisionState.Pending)
            return decision;

        var symmetricKey = GetPersistenceSymmetricKey();
        return decision with { PayloadXml = payloadProtector.ProtectPendingAccountDecision(decision.PayloadXml, symmetricKey) };
    }

    private EmSyncPendingAccountDecisionRecord? UnprotectPendingAccountDecision(EmSyncPendingAccountDecisionRecord? decision)
    {
        if (decision?.PayloadXml is null)
            return decision;

        var symmetricKey = GetPersistenceSymmetricKey();
        return UnprotectPendingAccountDecision(decision, symmetricKey);
    }

    /// <summary>
    /// Format and cryptographic failures are annotated with stage, kind and revision, then logged
    /// and rethrown; other exceptions pass through untouched.
    /// </summary>
    private EmSyncPendingAccountDecisionRecord UnprotectPendingAccountDecision(EmSyncPendingAccountDecisionRecord decision, UserSymmetricKey symmetricKey)
    {
        try
        {
            return decision with { PayloadXml = payloadProtector.UnprotectPendingAccountDecision(decision.PayloadXml!, symmetricKey) };
        }
        catch (Exception ex) when (ex is FormatException or System.Security.Cryptography.CryptographicException)
        {
            ex.Data["DravaNor.Stage"] = "PendingDecisionDecryption";
            ex.Data["DravaNor.DecisionKind"] = decision.Kind.ToString();
            ex.Data["DravaNor.DecisionRevision"] = decision.Revision;
            Logger.LogError(
                "dravaNor: Pending account decision decryption failed. Account={AccountId} Request={RequestId} Revision={Revision} Kind={Kind} Error={Error}",
                Configuration.ConfigurationUID,
                decision.RequestId,
                decision.Revision,
                decision.Kind,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    public override void Dispose()
    {
        // Key material is discarded before the repository and the base are disposed.
        DiscardPersistenceSymmetricKey();
        dravaNorRepository?.Dispose();
        base.Dispose();
    }

    internal void ReportException(Exception ex) => WorkerStatus.ReportException(ex);

    /// <summary>
    /// Prompts for the password through the controller; a false return is treated as the user
    /// aborting. Cancellation and abort are logged as information, other failures as errors, and
    /// all are rethrown. On success the cached token is invalidated, so the next request obtains a
    /// new one.
    /// </summary>
    private async Task ReacquireCredentialsAsync(
        string serverMessage,
        CancellationToken cancellationToken,
        Guid? operationId)
    {
        Logger.LogInformation(
            "dravaNor: Password prompt requested. Account={AccountId} Operation={OperationId}",
            Configuration.ConfigurationUID,
            operationId);

        try
        {
            var credentials = Credentials ?? throw CreateCredentialsMissingException();
            bool savePassword = Controller.ReacquireCredentials(credentials, serverMessage, cancellationToken, false);
            if (!savePassword)
                throw new AuthenticationAbortedException();

            Logger.LogInformation(
                "dravaNor: Password submitted; authentication pending. Account={AccountId} Operation={OperationId}",
                Configuration.ConfigurationUID,
                operationId);
            await tokenProvider.InvalidateCachedTokenAsync(cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is AuthenticationAbortedException or OperationCanceledException)
        {
            Logger.LogInformation(
                "dravaNor: Password reacquisition cancelled. Account={AccountId} Operation={OperationId}",
                Configuration.ConfigurationUID,
                operationId);
            throw;
        }
        catch (Exception ex)
        {
            Logger.LogError(
                "dravaNor: Password reacquisition failed. Account={AccountId} Operation={OperationId} Error={Error}",
                Configuration.ConfigurationUID,
                operationId,
                EmSyncLog.FormatException(ex));
            throw;
        }
    }

    /// <summary>
    /// Captures the current key before the prompt, so payloads encrypted under it can be
    /// re-encrypted after the new keys load; the key is disposed afterwards in every case.
    /// </summary>
    private async Task ReacquireCredentialsAndReloadKeysAsync(
        string serverMessage,
        CancellationToken cancellationToken,
        Guid? operationId)
    {
        var previousPersistenceKey = CapturePersistenceKeyForCredentialRecovery();
        try
        {
            await ReacquireCredentialsAsync(serverMessage, cancellationToken, operationId).ConfigureAwait(false);
            await LoadEncryptionKeysCoreAsync(previousPersistenceKey, allowCredentialRecovery: false, cancellationToken, operationId).ConfigureAwait(false);
        }
        finally
        {
            previousPersistenceKey?.Dispose();
        }
    }

    /// <summary>
    /// Returns a fresh key owned by the caller, or null when no protected key is stored.
    /// </summary>
    private UserSymmetricKey? CapturePersistenceKeyForCredentialRecovery()
    {
        using var scope = keyMaterialLock.EnterScope();
        return DravaNorConfiguration.ProtectedSymmetricKey is not null
            ? GetUserSymmetricKey()
            : null;
    }

    /// <summary>
    /// Returns null when the stored key hash does not match the credentials, so no unwrap is
    /// attempted with a password that would fail the check.
    /// </summary>
    private UserSymmetricKey? CapturePersistenceKeyWhenKeysMatchCredentials()
    {
        using var scope = keyMaterialLock.EnterScope();
        return EncryptionKeysMatchCredentials() ? CapturePersistenceKeyForCredentialRecovery() : null;
    }

    internal bool EncryptionKeysMatchCredentials()
    {
        using var scope = keyMaterialLock.EnterScope();
        var protectedSymmetricKeyDto = DravaNorConfiguration.ProtectedSymmetricKey;
        return protectedSymmetricKeyDto is not null
               && ProtectedSymmetricKeyMatchesCredentials(protectedSymmetricKeyDto);
    }

    /// <summary>
    /// No credentials means no match. An empty stored hash matches anything, since there is nothing
    /// to compare; otherwise the hashes are compared ignoring case.
    /// </summary>
    private bool ProtectedSymmetricKeyMatchesCredentials(ProtectedSymmetricKeyWithHashDto protectedSymmetricKey)
    {
        if (Credentials is null)
            return false;
        if (string.IsNullOrEmpty(protectedSymmetricKey.Hash))
            return true;

        return string.Equals(
            protectedSymmetricKey.Hash,
            ComputeProtectedSymmetricKeyHash(),
            StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Derives the master password hash through the master-key cache and hashes it again, giving
    /// the value compared with the stored hash.
    /// </summary>
    private string ComputeProtectedSymmetricKeyHash()
    {
        var credentials = Credentials ?? throw CreateCredentialsMissingException();
        var cryptography = new Cryptography();
        var password = credentials.Password!;
        var masterPasswordHash = UseMasterKey(
            password,
            credentials.UserName,
            masterKey => cryptography.GetMasterPasswordHash(password, masterKey));
        return cryptography.GetProtectedSymmetricKeyHash(masterPasswordHash);
    }

    /// <summary>
    /// The cache is cleared by DiscardPersistenceSymmetricKey.
    /// </summary>
    internal T UseMasterKey<T>(
        string password,
        string userName,
        Func<MasterKey, T> operation)
        => masterKeyCache.Use(password, userName, operation);

    private static DravaNorException CreateCredentialsMissingException()
        => new(Protocols.Resources.Protocols.DravaNor.CredentialsMissing) { ShowInOperationsLog = true };

    private static DravaNorException CreateEncryptionKeyPasswordMismatchException()
        => new(Protocols.Resources.Protocols.DravaNor.EncryptionKeyPasswordMismatchError) { ShowInOperationsLog = true };

    /// <summary>
    /// Blocking wrapper that waits with GetAwaiter().GetResult(), so exceptions surface unwrapped
    /// rather than inside an AggregateException.
    /// </summary>
    public void RunOperationWithAuthentication(
        Func<GeneratedClient, Task> operation,
        CancellationToken cancellationToken = default)
        => RunOperationWithAuthenticationAsync(async authenticatedClient =>
        {
            await operation(authenticatedClient).ConfigureAwait(false);
            return true;
        }, cancellationToken).GetAwaiter().GetResult();

    /// <summary>
    /// Two levels of recovery. RunWithTokenRefreshAsync retries once after a plain 401. If the
    /// server rejects the credentials themselves, the user is prompted, keys are reloaded, and the
    /// operation runs one more time. That last run is not wrapped in the token refresh, so a
    /// further 401 propagates.
    /// </summary>
    public async Task<T> RunOperationWithAuthenticationAsync<T>(
        Func<GeneratedClient, Task<T>> operation,
        CancellationToken cancellationToken = default,
        Guid? operationId = default,
        string endpoint = "authenticated operation")
    {
        bool recoverCredentials = false;
        try
        {
            return await RunWithTokenRefreshAsync(() => operation(client), cancellationToken, operationId, endpoint)
                .ConfigureAwait(false);
        }
        catch (Exception ex) when (DravaNorTokenProvider.IsAuthenticationRejected(ex))
        {
            recoverCredentials = true;
        }

        if (recoverCredentials)
        {
            Logger.LogWarning(
                "dravaNor: Credentials rejected; starting automatic recovery. Account={AccountId} Operation={OperationId} Endpoint={Endpoint}",
                Configuration.ConfigurationUID,
                operationId,
                endpoint);
            try
            {
                await ReacquireCredentialsAndReloadKeysAsync(
                    Protocols.Resources.Protocols.DravaNor.AuthenticationRejected,
                    cancellationToken,
                    operationId).ConfigureAwait(false);

                Logger.LogInformation(
                    "dravaNor: Retrying operation after credential recovery. Account={AccountId} Operation={OperationId} Endpoint={Endpoint}",
                    Configuration.ConfigurationUID,
                    operationId,
                    endpoint);
                var recoveredResult = await operation(client).ConfigureAwait(false);
                Logger.LogInformation(
                    "dravaNor: Credential recovery retry succeeded. Account={AccountId} Operation={OperationId} Endpoint={Endpoint}",
                    Configuration.ConfigurationUID,
                    operationId,
                    endpoint);
                return recoveredResult;
            }
            catch (SyncChangesResponse)
            {
                Logger.LogInformation(
                    "dravaNor: Credential recovery retry returned push conflicts. Account={AccountId} Operation={OperationId}",
                    Configuration.ConfigurationUID,
                    operationId);

                throw;
            }
            catch (Exception ex) when (ex is OperationCanceledException or AuthenticationAbortedException)
            {
                Logger.LogInformation(
                    "dravaNor: Credential recovery cancelled. Account={AccountId} Operation={OperationId}",
                    Configuration.ConfigurationUID,
                    operationId);
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError(
                    "dravaNor: Credential recovery failed. Account={AccountId} Operation={OperationId} Endpoint={Endpoint} Error={Error}",
                    Configuration.ConfigurationUID,
                    operationId,
                    endpoint,
                    EmSyncLog.FormatException(ex));
                throw;
            }
        }

        // Every path above either returns or throws, so this statement only satisfies the
        // language's rule that a value-returning method ends in a return or a throw.
        throw new InvalidOperationException("Unreachable DravaNor authentication recovery state.");
    }

    /// <summary>
    /// One token refresh and one retry. A 401 on the retry propagates, as does any error classified
    /// as an authentication rejection, which is left for RunOperationWithAuthenticationAsync.
    /// </summary>
    private async Task<T> RunWithTokenRefreshAsync<T>(
        Func<Task<T>> operation,
        CancellationToken cancellationToken,
        Guid? operationId,
        string endpoint)
    {
        try
        {
            return await operation().ConfigureAwait(false);
        }
        catch (Exception ex) when (IsUnauthorized(ex) && !DravaNorTokenProvider.IsAuthenticationRejected(ex))
        {
            Logger.LogWarning(
                "dravaNor: HTTP 401; refreshing token and retrying. Account={AccountId} Operation={OperationId} Endpoint={Endpoint}",
                Configuration.ConfigurationUID,
                operationId,
                endpoint);

            await tokenProvider.InvalidateCachedTokenAsync(cancellationToken).ConfigureAwait(false);
            var retryResult = await operation().ConfigureAwait(false);
            Logger.LogInformation(
                "dravaNor: Token refresh retry succeeded. Account={AccountId} Operation={OperationId} Endpoint={Endpoint}",
                Configuration.ConfigurationUID,
                operationId,
                endpoint);
            return retryResult;
        }
    }

    /// <summary>
    /// Stores the new password and protected keys under keyMaterialLock, so a concurrent key unwrap
    /// never sees a mix of old and new; the token is invalidated after the lock is released.
    /// </summary>
    public async Task ApplyPasswordChangeAsync(
        Secret<char> newPassword,
        ProtectedSymmetricKeyWithHashDto newProtectedSymmetricKey,
        ProtectedAsymmetricKeyDto newProtectedAsymmetricKey)
    {
        ArgumentNullException.ThrowIfNull(newPassword);
        ArgumentNullException.ThrowIfNull(newProtectedSymmetricKey);
        ArgumentNullException.ThrowIfNull(newProtectedAsymmetricKey);

        using (var scope = keyMaterialLock.EnterScope())
        {
            DravaNorConfiguration.UpdateCredentials(
                newPassword,
                newProtectedSymmetricKey,
                newProtectedAsymmetricKey);
            Credentials?.UpdateStoredPassword(newPassword, true);
        }

        await tokenProvider.InvalidateCachedTokenAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Unwraps a new user key from the stored protected key; the caller owns and must dispose it.
    /// Credentials come from the live credentials, else from the configuration. A non-empty stored
    /// hash must match the one derived from the password, else the mismatch error is thrown, and
    /// the catch below does not translate it. Cryptographic and argument failures become the
    /// key-unavailable error.
    /// </summary>
    internal UserSymmetricKey GetUserSymmetricKey()
    {
        using var scope = keyMaterialLock.EnterScope();
        string? userName = Credentials?.UserName ?? DravaNorConfiguration.Credentials.Username;
        string? password = Credentials?.Password ?? DravaNorConfiguration.Credentials.RevealPassword();
        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            throw CreateCredentialsMissingException();

        var protectedSymmetricKeyDto = DravaNorConfiguration.ProtectedSymmetricKey;
        if (protectedSymmetricKeyDto is null)
        {
            Logger.LogWarning("dravaNor: Symmetric key is missing. Account={AccountId}", Configuration.ConfigurationUID);
            throw new DravaNorException(Protocols.Resources.Protocols.DravaNor.LoadEncryptionKeysError)
            {
                ShowInOperationsLog = true
            };
        }

        string encryptedSymmetric = protectedSymmetricKeyDto.Value.EncryptedSymmetricKey;
        if (string.IsNullOrEmpty(encryptedSymmetric))
        {
            Logger.LogWarning("dravaNor: Protected symmetric key is empty. Account={AccountId}", Configuration.ConfigurationUID);
            throw new DravaNorException(Protocols.Resources.Protocols.DravaNor.LoadEncryptionKeysError)
            {
                ShowInOperationsLog = true
            };
        }

        try
        {
            var cryptography = new Cryptography();
            return UseMasterKey(password, userName, masterKey =>
            {
                var masterPasswordHash = cryptography.GetMasterPasswordHash(password, masterKey);
                var protectedSymmetricKeyHash = cryptography.GetProtectedSymmetricKeyHash(masterPasswordHash);
                if (!string.IsNullOrEmpty(protectedSymmetricKeyDto.Hash)
                    && !string.Equals(protectedSymmetricKeyDto.Hash, protectedSymmetricKeyHash, StringComparison.OrdinalIgnoreCase))
                {
                    throw CreateEncryptionKeyPasswordMismatchException();
                }

                // The stretched master key and the protected key wrapper are disposed when the
                // lambda returns; only the decrypted key leaves it.
                using var stretchedMasterKey = cryptography.GetStretchedMasterKey(masterKey);
                using var protectedSymmetricKey = new ProtectedSymmetricKeyDto(encryptedSymmetric, protectedSymmetricKeyDto.Value.Version).ToProtectedSymmetricKey();
                return cryptography.DecryptSymmetricKey(protectedSymmetricKey, stretchedMasterKey);
            });
        }
        catch (Exception ex) when (ex is System.Security.Cryptography.CryptographicException or ArgumentException)
        {
            Logger.LogError("dravaNor: Symmetric key unwrap failed. Account={AccountId} Error={Error}", Configuration.ConfigurationUID, EmSyncLog.FormatException(ex));
            throw CreateEncryptionKeyUnavailableException(ex);
        }
    }

    private static DravaNorException CreateEncryptionKeyUnavailableException(Exception innerException) => new(
        Protocols.Resources.Protocols.DravaNor.EncryptionKeyUnavailable,
        innerException)
    {
        ShowInOperationsLog = true
    };

    private UserSymmetricKey GetPersistenceSymmetricKey()
    {
        using var scope = keyMaterialLock.EnterScope();
        // Unwraps lazily and caches the key; the instance returned stays owned by this account.
        return persistenceSymmetricKey ??= GetUserSymmetricKey();
    }

    internal void DiscardPersistenceSymmetricKey()
    {
        using var scope = keyMaterialLock.EnterScope();
        persistenceSymmetricKey?.Dispose();
        persistenceSymmetricKey = null;
        // Also clears the master-key cache, so the next unwrap derives the master key again.
        masterKeyCache.Clear();
    }

    /// <summary>
    /// Decrypts all supported items with a temporary key that is disposed on return. Unsupported
    /// and type-less items are skipped, and the first decryption failure throws.
    /// </summary>
    public IReadOnlyList<DravaNorDecryptedChangedItem> DecryptUserItems(SyncResponseFolder responseUser)
    {
        var cryptography = new Cryptography();

        using var symmetricKeyRaw = GetUserSymmetricKey();
        var changedItems = responseUser?.Items ?? [];
        return changedItems
            .Where(changedItem => IsSupportedEntity(changedItem.Entity))
            .Select(changedItem => DecryptEntity(cryptography, changedItem, symmetricKeyRaw))
            .ToList();
    }

    /// <summary>
    /// Unlike DecryptUserItems, per-item failures are collected instead of thrown and grouped into
    /// one incident per entity type; items without a type or of an unsupported type are logged and
    /// skipped.
    /// </summary>
    internal DravaNorDecryptedItemsResult DecryptUserItemsRecoveringFailures(SyncResponseFolder responseUser, Guid? operationId = null)
    {
        var cryptography = new Cryptography();

        using var symmetricKeyRaw = GetUserSymmetricKey();
        var decryptedItems = new List<DravaNorDecryptedChangedItem>();
        var failures = new List<(EntityType Entity, EmSyncInvalidEntityItem Item)>();

        foreach (var changedItem in responseUser?.Items ?? [])
        {
            if (changedItem.Entity is not { } entityType)
            {
                Logger.LogWarning(
                    "dravaNor: Incoming item has no entity type. Account={AccountId} Operation={OperationId} Id={Id} Version={Version}",
                    Configuration.ConfigurationUID,
                    operationId,
                    changedItem.Id,
                    changedItem.Version);
                continue;
            }

            if (!IsSupportedEntity(entityType))
            {
                Logger.LogDebug(
                    "dravaNor: Skipping incoming item with unsupported entity type. Account={AccountId} Operation={OperationId} Entity={Entity} Id={Id} Version={Version}",
                    Configuration.ConfigurationUID,
                    operationId,
                    entityType,
                    changedItem.Id,
                    changedItem.Version);
                continue;
            }

            try
            {
                // A non-deleted item without a payload is only logged; DecryptEntity then yields
                // an empty value for it.
                if (changedItem.IsDeleted != true && string.IsNullOrEmpty(changedItem.PayloadBase64))
                {
                    Logger.LogWarning(
                        "dravaNor: Incoming item is missing its encrypted payload. Account={AccountId} Operation={OperationId} Entity={Entity} Id={Id} Version={Version}",
                        Configuration.ConfigurationUID,
                        operationId,
                        entityType,
                        changedItem.Id,
                        changedItem.Version);
                }
                decryptedItems.Add(DecryptEntity(cryptography, changedItem, symmetricKeyRaw));
            }
            catch (Exception ex) when (ex is FormatException or System.Security.Cryptography.CryptographicException)
            {
                Logger.LogWarning(
                    "dravaNor: Quarantine. Account={AccountId} Operation={OperationId} Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason={Reason} Error={Error}",
                    Configuration.ConfigurationUID,
                    operationId,
                    entityType,
                    changedItem.Id,
                    changedItem.Version,
                    entityType != EntityType.Settings && changedItem.Id is not null ? "item" : "section",
                    ex is FormatException ? "invalid Base64" : "decryption/authentication failed",
                    EmSyncLog.FormatException(ex));
                failures.Add((entityType, new EmSyncInvalidEntityItem(
                    changedItem.Id,
                    changedItem.Version,
                    EmSyncInvalidEntityReason.ItemDecryptionFailed)));
            }
        }

        // Each incident's version is one below the lowest failing server version, never below 0.
        // Example: failures at versions 7 and 4 give 3; a failure with no version gives 0.
        var successfulQuarantines = failures
            .GroupBy(failure => failure.Entity)
            .Select(group => new EmSyncInvalidEntityIncident(
                group.Key,
                group.Min(failure => Math.Max(0, (failure.Item.ServerVersion ?? 0) - 1)),
                group.Select(failure => failure.Item).ToList()))
            .ToList();
        return new DravaNorDecryptedItemsResult(decryptedItems, successfulQuarantines);
    }

    private static bool IsSupportedEntity(EntityType? entityType)
        => entityType is EntityType.Account or EntityType.Settings or EntityType.QuickText or EntityType.Signature or EntityType.Template;

    /// <summary>
    /// The additional authenticated data depends on the entity type, so a payload authenticates
    /// only under the type it was encrypted for. Deleted items and empty payloads yield an empty
    /// value without any decryption.
    /// </summary>
    private static DravaNorDecryptedChangedItem DecryptEntity(Cryptography cryptography, ChangedItem changedItem, UserSymmetricKey key)
    {
        byte[] aeadAdditionalData = changedItem.Entity switch
        {
            EntityType.Settings => EncryptionConstants.SettingsAD,
            EntityType.Account => EncryptionConstants.AccountAD,
            EntityType.QuickText => EncryptionConstants.QuickTextAD,
            EntityType.Signature => EncryptionConstants.SignatureAD,
            EntityType.Template => EncryptionConstants.TemplateAD,
            _ => throw new ArgumentOutOfRangeException()
        };

        string aeadDecryptedData = string.Empty;
        if (changedItem.IsDeleted != true && !string.IsNullOrEmpty(changedItem.PayloadBase64))
        {
            // Invalid Base64 throws FormatException here, before any decryption.
            byte[] encryptedData = Convert.FromBase64String(changedItem.PayloadBase64);
            byte[] decryptedData = cryptography.Decrypt(encryptedData, key, aeadAdditionalData);
            aeadDecryptedData = System.Text.Encoding.UTF8.GetString(decryptedData);
        }

        return new DravaNorDecryptedChangedItem
        {
            Id = changedItem.Id,
            Entity = changedItem.Entity,
            IsDeleted = changedItem.IsDeleted,
            Labels = changedItem.Labels,
            PayloadBase64 = changedItem.PayloadBase64,
            DecryptedValue = aeadDecryptedData,
            ModifiedAt = changedItem.ModifiedAt,
            ModifiedBy = changedItem.ModifiedBy,
            Version = changedItem.Version ?? 0
        };
    }

    /// <summary>
    /// Server-side condition of an entity as derived from a conflict or a confirmation; it drives
    /// CalculatePendingOperationForServerState.
    /// </summary>
    private enum ServerEntityState
    {
        Missing = 0,
        Deleted = 1,
        Active = 2,
    }
}
