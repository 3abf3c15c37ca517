namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.DisplayName"/>.
/// </summary>
public class FolderDisplayNameQuery : FieldQuery<string>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FolderDisplayNameQuery"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public FolderDisplayNameQuery(string value)
        : base("displayName", value)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderDisplayNameQuery"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="match">Type of the match.</param>
    public FolderDisplayNameQuery(string value, QueryMatchType match)
        : base("displayName", value, match)
    {
    }
}
