namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.CategoryName"/> that has no value (is <see langword="null"/>).
/// </summary>
public class NoCategoryQuery : IsNullQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NoCategoryQuery"/> class.
    /// </summary>
    /// <param name="includeHidden"><see langword="true"/> if including the names which are hidden,
    /// otherwise <see langword="false"/>. For example <see cref="SystemLabelNames.Trash"/> is a hidden
    /// name.</param>
    public NoCategoryQuery(bool includeHidden = false)
        : base("categoryName")
    {
        // IgnoredNames is left null on this path, and only the params constructor sets it.
        IncludeHidden = includeHidden;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NoCategoryQuery"/> class.
    /// </summary>
    /// <param name="ignoredNames">The names to ignore, and thus not matching.</param>
    public NoCategoryQuery(params string[] ignoredNames)
        : this(false)
    {
        // Hidden names are never included once ignored names are given, because this constructor
        // chains with false. An empty argument list still gives an empty array, not null.
        IgnoredNames = ignoredNames;
    }

    /// <summary>
    /// Gets a value indicating whether the query should include hidden category names.
    /// </summary>
    public bool IncludeHidden { get; }

    /// <summary>
    /// Gets the names to ignore, and thus not matching.
    /// </summary>
    public string[]? IgnoredNames { get; }
}
