/*
 * Read-only shape of a pending sync record, which EmSyncOperation implements and copies from.
 */
using RenriVel.Storage.Data;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Storage.EmSync.Data;

public interface IEmSyncOperationItem : IRepositoryItem
{
    Guid Id { get; }
    string Value { get; }
    long Version { get; }
    Operation Operation { get; }
    EntityType EntityType { get; }
}
