using System;

namespace RenriVel.Storage.IndexedAttachment
{
    /// <summary>
    /// Low bits are status values that each double the last (1, 2, 4, 8, 16).
    /// </summary>
    [Flags]
    public enum IndexedAttachmentFlags
    {
        ContentIndexed = 1,
        ContentNotDownloaded = ContentIndexed << 1,
        IndexingError = ContentNotDownloaded << 1,
        CrashedIndexer = IndexingError << 1,
        ForceDateUpdate = CrashedIndexer << 1,
        // The parent mail still holds the attachment, so it can be downloaded from there.
        HasAttachment = ForceDateUpdate << 1,
        // The parent item is gone; only the indexed copy remains.
        IsOrphan = HasAttachment << 1,
        /// <summary>
        /// Deleted is kept well above them, at 65536.
        /// </summary>
        Deleted = 1 << 16
    }
}
