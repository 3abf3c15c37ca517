/*
 * Holds one pending sync record as a repository item: an entity id, a string value, a version, an
 * operation kind and an entity type. Its properties can only be set by its constructors.
 */
using RenriVel.Storage.Data;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Storage.EmSync.Data;

public class EmSyncOperation(ulong oid, Guid id, string value, long version, Operation operation, EntityType entityType) : RepositoryItem(oid), IEmSyncOperationItem {
    /// <summary>
    /// Builds the record with oid 0, the same oid that Copy gives.
    /// </summary>
    public EmSyncOperation(Guid id, string value, long version, Operation operation, EntityType entityType) : this(
        0,
        id,
        value,
        version,
        operation,
        entityType) { }

    public EmSyncOperation(ulong oid, IEmSyncOperationItem item) : this(oid,
        item.Id,
        item.Value,
        item.Version,
        item.Operation,
        item.EntityType) { }

    public Guid Id { get; private set; } = id;
    public string Value { get; private set; } = value;
    public long Version { get; private set; } = version;
    public Operation Operation { get; private set; } = operation;
    public EntityType EntityType { get; private set; } = entityType;

    /// <summary>
    /// Copies all five fields through the item constructor but sets oid to 0, so the copy does not
    /// keep this record's oid.
    /// </summary>
    public override IRepositoryItem Copy() {
        return new EmSyncOperation(0, this);
    }
}
