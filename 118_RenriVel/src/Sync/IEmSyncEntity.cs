/*
 * Per-entity sync state: server identity and version, client-modified flag, payload format.
 */
namespace RenriVel.Sync;

public interface IEmSyncEntity
{
    long SyncServerVersion { get; set; }
    bool IsModifiedOnClient { get; set; }
    string SyncServerId { get; }

    int? EmSyncPayloadFormatVersion { get; set; }
}
