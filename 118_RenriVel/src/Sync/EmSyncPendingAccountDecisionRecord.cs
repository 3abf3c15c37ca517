/*
 * Stores one pending account decision, including its payload and failure text, and projects it to
 * a lighter info object.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Sync;

public sealed record EmSyncPendingAccountDecisionRecord {
    /// <summary>
    /// Marked required, so every object initializer must set this member and the others marked
    /// required.
    /// </summary>
    public required Guid RequestId { get; init; }
    public required EmSyncPendingAccountDecisionKind Kind { get; init; }
    public required EmSyncPendingAccountDecisionState State { get; init; }
    public required string AccountId { get; init; }
    public required string AccountName { get; init; }
    public required string ProtocolName { get; init; }
    public required long Version { get; init; }
    /// <summary>
    /// Starts at 1 unless an initializer sets it.
    /// </summary>
    public long Revision { get; init; } = 1;
    public string? PayloadXml { get; init; }
    public required DateTime CreatedUtc { get; init; }
    public required DateTime UpdatedUtc { get; init; }
    public string? ExistingConfigurationUid { get; init; }
    /// <summary>
    /// ToInfo reduces this to a flag.
    /// </summary>
    public string? FailureDetail { get; init; }

    /// <summary>
    /// Copies identity, state, version and timestamps, and leaves out PayloadXml,
    /// ExistingConfigurationUid and FailureDetail. HasFailure is true only when FailureDetail has
    /// non-whitespace text, so null, "" or "  " give false.
    /// </summary>
    public EmSyncPendingAccountDecisionInfo ToInfo() {
        return new() {
            RequestId = RequestId,
            Kind = Kind,
            State = State,
            AccountId = AccountId,
            AccountName = AccountName,
            ProtocolName = ProtocolName,
            Version = Version,
            Revision = Revision,
            CreatedUtc = CreatedUtc,
            UpdatedUtc = UpdatedUtc,
            HasFailure = !string.IsNullOrWhiteSpace(FailureDetail),
        };
    }
}
