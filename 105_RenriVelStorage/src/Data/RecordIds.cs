namespace RenriVel.Storage.Data
{
    /// <summary>
    /// The ids of one stored record, as IterateRecordIds hands them out: its oid and, when it is
    /// synchronized, its server unique id and version id (null when unset).
    /// </summary>
    public readonly record struct RecordIds(ulong Oid, UniqueId? UniqueId, VersionId? VersionId);
}
