using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Selects MIME data entities by application specific unique id strings.
/// </summary>
/// <typeparam name="TValue">
/// The type of the unique id.
/// </typeparam>
public class UniqueIdQuery<TValue> : ListQuery<TValue>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UniqueIdQuery{TValue}"/> class.
    /// </summary>
    /// <param name="uniqueIds">The matching unique ids.</param>
    public UniqueIdQuery(IReadOnlyCollection<TValue> uniqueIds)
        : base("uniqueId", uniqueIds)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UniqueIdQuery{TValue}"/> class.
    /// </summary>
    /// <param name="uniqueId">The matching unique id.</param>
    public UniqueIdQuery(TValue uniqueId)
        : this([uniqueId])
    {
    }
}
