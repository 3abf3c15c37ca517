namespace RenriVel.Import.OutlookMac;

/// <summary>
/// The EntryType enumeration.
/// </summary>
public enum EntryType
{
    /// <summary>Folder</summary>
    Folder,
    /// <summary>Record</summary>
    Record,
    /// <summary>Root</summary>
    Root,
}
