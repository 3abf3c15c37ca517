using System.Text.Json.Serialization;

namespace RenriVel.Storage;

// Do not change the default order. Appended always to the end of the data structure
public enum FolderVisibility
{
    /// <summary>
    /// The numeric value is stored, so new members may only be appended.
    /// </summary>
    Show,
    ShowIfUnread,
    Hide,
    Unknown
}
