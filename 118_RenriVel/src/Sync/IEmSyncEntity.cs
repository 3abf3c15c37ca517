namespace RenriVel.Sync;

public interface IEmSyncEntity
{
    long SyncServerVersion { get; set; }
    bool IsModifiedOnClient { get; set; }
    string SyncServerId { get; }

    /// <summary>
    /// The default getter always returns null and the setter discards the value, so entities that
    /// do not override this never keep a format version.
    /// </summary>
    int? EmSyncPayloadFormatVersion
    {
        get => null;
        set { }
    }
}
