/*
 * Declares the synchronizer contract, which joins the pull, push and prepare interfaces with
 * events and query/resolve calls for pending account decisions, conflicts, and invalid settings
 * and entity incidents. Account import either runs by default or collects accounts for a later
 * selection, set through the mode enum. The file also defines the SyncOperation record, the
 * snapshot record of one pending account decision, and the event args that carry such a snapshot.
 * NoopDisposable gives an IDisposable whose Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync;

/// <summary>
/// Implementers must also provide every member of the pull, push and prepare interfaces.
/// </summary>
public interface IEmSyncSynchronizer : IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges
{
    event EventHandler<EmSyncPendingAccountDecisionInfoEventArgs>? PendingAccountDecisionQueued;
    event EventHandler<EmSyncConflictInfoEventArgs>? EmSyncConflictQueued;

    void Initialize();
    IReadOnlyList<EmSyncPendingAccountDecisionInfo> GetPendingAccountDecisions();
    IReadOnlyList<EmSyncConflictInfo> GetCurrentConflicts();
    /// <summary>
    /// The overload below also takes an expected revision and returns a bool where this one returns
    /// a plain Task.
    /// </summary>
    Task ResolvePendingAccountDecisionAsync(Guid requestId, bool accepted, CancellationToken cancellationToken = default);
    Task ResolveConflictAsync(Guid requestId, EmSyncConflictResolution resolution, CancellationToken cancellationToken = default);
    void SetAccountImportMode(AccountImportMode mode);
    IReadOnlyList<CollectedAccountImport> GetCollectedAccountImports();
    void ImportCollectedAccounts(ISet<string> selectedAccountIds);
    /// <summary>
    /// The overload below names the IEmSyncAccount to query explicitly.
    /// </summary>
    Task<IReadOnlyList<CollectedAccountImport>> GetServerAccountsAsync(CancellationToken cancellationToken = default);
    void ImportServerAccount(CollectedAccountImport accountImport);
    bool HasPendingDeleteFromServerDecision(IAccountConfiguration configuration);
    bool ShouldDeleteAccountFromServer(IAccountConfiguration configuration);

    /// <summary>
    /// Default is the first member, so an unset AccountImportMode value equals Default.
    /// </summary>
    enum AccountImportMode
    {
        Default,
        CollectForSelection,
    }

    event EventHandler<EmSyncInvalidSettingsIncidentEventArgs>? InvalidSettingsIncidentQueued;

    void QueueExistingLocalContentForUpload();

    void ResetEmSyncEntityBindings(IEnumerable<Guid> synchronizedAccountIds);

    /// <summary>
    /// The result is an IDisposable, so callers can bound the deferral with a using block.
    /// </summary>
    IDisposable DeferAccountActivationNotification();

    EmSyncInvalidSettingsIncident? GetPendingInvalidSettingsIncident();

    void HandleInvalidSettingsIncident(EmSyncInvalidSettingsIncident incident, bool notify = true);

    event EventHandler<EmSyncInvalidEntityIncidentEventArgs>? InvalidEntityIncidentQueued;

    event EventHandler<EmSyncUnsupportedEntityItemEventArgs>? UnsupportedEntityQueued;

    IReadOnlyList<EmSyncInvalidEntityIncident> GetPendingInvalidEntityIncidents();

    IReadOnlyList<EmSyncUnsupportedEntityItem> GetUnsupportedEntityItems();

    void HandleInvalidEntityIncident(EmSyncInvalidEntityIncident incident, bool notify = true);

    long GetLatestKnownServerVersion(EntityType entityType);

    EmSyncEntityCatchUpApplyResult ApplyEntityCatchUp(
        EntityType entityType,
        IReadOnlyList<ChangedItem> items);

    IReadOnlyList<SyncOperation> CollectDirtyOperations(EntityType entityType);

    IReadOnlyList<SyncOperation> CollectOperationsForSectionReenable(EntityType entityType);

    EmSyncInvalidEntityRepairPlan BuildInvalidEntityRepairPlan(EntityType entityType);

    void ResolveInvalidEntityIncident(
        EntityType entityType,
        EmSyncInvalidEntityResolution resolution,
        bool confirmDeletes = false);

    Task EnsurePayloadFormatBackfillAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Both overloads share a name, so calls without expectedRevision bind to the earlier one.
    /// </summary>
    Task<bool> ResolvePendingAccountDecisionAsync(
        Guid requestId,
        long expectedRevision,
        bool accepted,
        CancellationToken cancellationToken = default);

    void ApplyAccountImportSelections(
        IReadOnlyList<CollectedAccountImport> accountImports,
        ISet<string> selectedAccountIds);

    Task<IReadOnlyList<CollectedAccountImport>> GetServerAccountsAsync(
        IEmSyncAccount syncAccount,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Pairs an account configuration with its version and XML payload; as a record it compares by
    /// value over all three.
    /// </summary>
    sealed record CollectedAccountImport(
        IAccountConfiguration Account,
        long Version,
        string PayloadXml);

    /// <summary>
    /// Dispose is empty, so disposing it any number of times has no effect.
    /// </summary>
    sealed class NoopDisposable : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

/// <summary>
/// Positional record whose equality covers all five members, including Version and Operation.
/// </summary>
public record SyncOperation(
    Guid Id,
    string Value,
    long Version,
    Operation Operation,
    EntityType EntityType);

public sealed record EmSyncPendingAccountDecisionInfo
{
    /// <summary>
    /// Starts at 1, so a decision built without setting Revision reports 1; the init accessor lets
    /// an object initializer or with-expression replace it.
    /// </summary>
    private long revision = 1;

    /// <summary>
    /// The required members must be set in every object initializer, while Revision and HasFailure
    /// may be omitted (HasFailure then stays false).
    /// </summary>
    public required Guid RequestId { get; init; }
    public required EmSyncPendingAccountDecisionKind Kind { get; init; }
    public required EmSyncPendingAccountDecisionState State { get; init; }
    public required string AccountId { get; init; }
    public required string AccountName { get; init; }
    public required string ProtocolName { get; init; }
    public required long Version { get; init; }
    public long Revision
    {
        get => revision;
        init => revision = value;
    }
    public required DateTime CreatedUtc { get; init; }
    public required DateTime UpdatedUtc { get; init; }
    public bool HasFailure { get; init; }

    /// <summary>
    /// Account name together with its protocol name, if the protocol name is known.
    /// </summary>
    public string AccountDisplayName => string.IsNullOrWhiteSpace(ProtocolName)
        ? AccountName
        : AccountName + " (" + ProtocolName + ")";
}

/// <summary>
/// The primary-constructor argument is stored once in the get-only Decision property.
/// </summary>
public sealed class EmSyncPendingAccountDecisionInfoEventArgs(
    EmSyncPendingAccountDecisionInfo decision) : EventArgs
{
    public EmSyncPendingAccountDecisionInfo Decision { get; } = decision;
}
