using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync;

/// <summary>
/// Members with bodies below are default implementations. An implementer that does not override
/// them gets empty lists, nulls, zeros, no-ops or ignored event subscriptions.
/// </summary>
public interface IEmSyncSynchronizer : IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges
{
    event EventHandler<EmSyncPendingAccountDecisionInfoEventArgs>? PendingAccountDecisionQueued;
    event EventHandler<EmSyncConflictInfoEventArgs>? EmSyncConflictQueued;

    void Initialize();
    IReadOnlyList<EmSyncPendingAccountDecisionInfo> GetPendingAccountDecisions();
    IReadOnlyList<EmSyncConflictInfo> GetCurrentConflicts();
    Task ResolvePendingAccountDecisionAsync(Guid requestId, bool accepted, CancellationToken cancellationToken = default);
    Task ResolveConflictAsync(Guid requestId, EmSyncConflictResolution resolution, CancellationToken cancellationToken = default);
    void SetAccountImportMode(AccountImportMode mode);
    IReadOnlyList<CollectedAccountImport> GetCollectedAccountImports();
    void ImportCollectedAccounts(IReadOnlySet<string> selectedAccountIds);
    Task<IReadOnlyList<CollectedAccountImport>> GetServerAccountsAsync(CancellationToken cancellationToken = default);
    void ImportServerAccount(CollectedAccountImport accountImport);
    bool HasPendingDeleteFromServerDecision(IAccountConfiguration configuration);
    bool ShouldDeleteAccountFromServer(IAccountConfiguration configuration);

    enum AccountImportMode
    {
        Default,
        CollectForSelection,
    }

    event EventHandler<EmSyncInvalidSettingsIncidentEventArgs>? InvalidSettingsIncidentQueued
    {
        // Add and remove do nothing, so handlers attached through this default are never stored
        // and never raised. The same holds for the other two incident events.
        add { }
        remove { }
    }

    void QueueExistingLocalContentForUpload()
    {
    }

    void ResetEmSyncEntityBindings(IEnumerable<Guid> synchronizedAccountIds)
    {
    }

    /// <summary>
    /// Dispose on the returned object does nothing, so callers can always wrap work in a using
    /// block whether or not deferral is implemented.
    /// </summary>
    IDisposable DeferAccountActivationNotification() => new NoopDisposable();

    EmSyncInvalidSettingsIncident? GetPendingInvalidSettingsIncident() => null;

    void HandleInvalidSettingsIncident(EmSyncInvalidSettingsIncident incident, bool notify = true)
    {
    }

    event EventHandler<EmSyncInvalidEntityIncidentEventArgs>? InvalidEntityIncidentQueued
    {
        add { }
        remove { }
    }

    event EventHandler<EmSyncUnsupportedEntityItemEventArgs>? UnsupportedEntityQueued
    {
        add { }
        remove { }
    }

    IReadOnlyList<EmSyncInvalidEntityIncident> GetPendingInvalidEntityIncidents() =>
        Array.Empty<EmSyncInvalidEntityIncident>();

    IReadOnlyList<EmSyncUnsupportedEntityItem> GetUnsupportedEntityItems() =>
        Array.Empty<EmSyncUnsupportedEntityItem>();

    void HandleInvalidEntityIncident(EmSyncInvalidEntityIncident incident, bool notify = true)
    {
    }

    long GetLatestKnownServerVersion(EntityType entityType) => 0;

    /// <summary>
    /// The default result has no conflicts and null for the other three values, so callers must
    /// accept nulls there.
    /// </summary>
    EmSyncEntityCatchUpApplyResult ApplyEntityCatchUp(
        EntityType entityType,
        IReadOnlyList<ChangedItem> items) =>
        new(Array.Empty<EmSyncConflictInfo>(), null, null, null);

    IReadOnlyList<SyncOperation> CollectDirtyOperations(EntityType entityType) =>
        Array.Empty<SyncOperation>();

    /// <summary>
    /// By default, re-enabling a section collects exactly the operations of a normal dirty scan for
    /// that entity type.
    /// </summary>
    IReadOnlyList<SyncOperation> CollectOperationsForSectionReenable(EntityType entityType) =>
        CollectDirtyOperations(entityType);

    /// <summary>
    /// The default plan has no operations, a count of zero and the flag false.
    /// </summary>
    EmSyncInvalidEntityRepairPlan BuildInvalidEntityRepairPlan(EntityType entityType) =>
        new(entityType, Array.Empty<SyncOperation>(), 0, false);

    void ResolveInvalidEntityIncident(
        EntityType entityType,
        EmSyncInvalidEntityResolution resolution,
        bool confirmDeletes = false)
    {
    }

    Task EnsurePayloadFormatBackfillAsync(CancellationToken cancellationToken = default) =>
        Task.CompletedTask;

    /// <summary>
    /// The default forwards to the overload without a revision. It never compares expectedRevision
    /// and returns true whenever the forwarded call completes without throwing.
    /// </summary>
    async Task<bool> ResolvePendingAccountDecisionAsync(
        Guid requestId,
        long expectedRevision,
        bool accepted,
        CancellationToken cancellationToken = default)
    {
        // ConfigureAwait(false) means the forwarded result does not need the caller's
        // synchronization context to resume.
        await ResolvePendingAccountDecisionAsync(requestId, accepted, cancellationToken)
            .ConfigureAwait(false);
        return true;
    }

    void ApplyAccountImportSelections(
        IReadOnlyList<CollectedAccountImport> accountImports,
        IReadOnlySet<string> selectedAccountIds)
    {
        throw new NotSupportedException();
    }

    Task<IReadOnlyList<CollectedAccountImport>> GetServerAccountsAsync(
        IEmSyncAccount syncAccount,
        CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException();
    }

    sealed record CollectedAccountImport(
        IAccountConfiguration Account,
        long Version,
        string PayloadXml);

    sealed class NoopDisposable : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

public record SyncOperation(
    Guid Id,
    string Value,
    long Version,
    Operation Operation,
    EntityType EntityType);

public sealed record EmSyncPendingAccountDecisionInfo
{
    /// <summary>
    /// The backing field starts at 1, so a decision built without setting Revision reports 1 rather
    /// than 0.
    /// </summary>
    private long revision = 1;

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

public sealed class EmSyncPendingAccountDecisionInfoEventArgs(
    EmSyncPendingAccountDecisionInfo decision) : EventArgs
{
    public EmSyncPendingAccountDecisionInfo Decision { get; } = decision;
}
