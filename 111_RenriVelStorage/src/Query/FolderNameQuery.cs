namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.Name"/>.
/// </summary>
public class FolderNameQuery : FieldQuery<string>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameQuery"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public FolderNameQuery(string value)
        : base("name", value)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameQuery"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="match">Type of the match.</param>
    public FolderNameQuery(string value, QueryMatchType match)
        : base("name", value, match)
    {
    }
}
