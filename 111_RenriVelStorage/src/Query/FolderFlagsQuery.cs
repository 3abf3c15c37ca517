using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for a folder's flags.
/// </summary>
public class FolderFlagsQuery : FlagsQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FolderFlagsQuery"/> class.
    /// </summary>
    /// <param name="itemFlags">The item flags.</param>
    public FolderFlagsQuery(FolderFlags itemFlags)
        : base("folderFlags", (ulong)itemFlags)
    {
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        // Both the flags field and "folder" are reported. A subclass that overrides this replaces
        // both, as FolderDeletedQuery does.
        yield return Name;
        yield return "folder";
    }
}
