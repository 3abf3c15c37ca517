using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for matching items that has been flag for deletion, but has not yet been uploaded.
/// </summary>
public class NonUploadedAndMarkedForDeleteQuery : QueryCondition
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NonUploadedAndMarkedForDeleteQuery"/> class.
    /// </summary>
    public NonUploadedAndMarkedForDeleteQuery()
    {
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        // The class holds no values. It only names "flags" and "uniqueId" as the properties its
        // condition depends on.
        yield return "flags";
        yield return "uniqueId";
    }
}
