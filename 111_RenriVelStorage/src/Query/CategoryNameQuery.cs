using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.CategoryName"/>.
/// </summary>
public class CategoryNameQuery : ListQuery<string>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CategoryNameQuery"/> class.
    /// </summary>
    /// <param name="categoryNames">The names.</param>
    public CategoryNameQuery(IReadOnlyCollection<string> categoryNames)
        : base("categoryName", categoryNames)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CategoryNameQuery"/> class.
    /// </summary>
    /// <param name="categoryName">The name.</param>
    public CategoryNameQuery(string categoryName)
        : base("categoryName", categoryName)
    {
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        // The property name reported here is separate from the field name given to the base, so
        // renaming one does not change the other.
        yield return "categoryNames";
    }
}
