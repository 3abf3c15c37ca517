namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.Path"/>.
/// </summary>
public class FolderPathQuery : FieldQuery<string>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FolderPathQuery"/> class.
    /// </summary>
    /// <param name="path">The path.</param>
    public FolderPathQuery(string path)
        : this(path, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderPathQuery"/> class.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="startsWith"><see langword="true"/> if using <see cref="QueryMatchType.StartsWith"/>, otherwise <see langword="false"/> for <see cref="QueryMatchType.WildcardContains"/>.</param>
    public FolderPathQuery(string path, bool startsWith)
        : base("path", path, startsWith ? QueryMatchType.StartsWith : QueryMatchType.WildcardContains)
    {
    }
}
