/*
 * Immutable query-building options; WithNoJoin returns a copy with joins disabled and every other
 * setting kept.
 */
using System.Collections.Generic;

namespace RenriVel.Storage.Data;

public readonly record struct QueryContext
{
    public bool UsesIdentifierFiltering { get; init; }
    public bool CanUseJoin { get; init; }
    public string? IndexedBy { get; init; }
    public IReadOnlyCollection<ulong>? IdentifierList { get; init; }

    public QueryContext WithNoJoin() => this with { CanUseJoin = false };
}
