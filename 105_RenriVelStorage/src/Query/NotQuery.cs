namespace RenriVel.Storage.Query;

/// <summary>
/// Matches what the base query does not match.
/// </summary>
public class NotQuery : QueryCondition
{
    /// <summary>
    /// Gets the negated query.
    /// </summary>
    public QueryCondition BaseQuery { get; }

    public NotQuery(QueryCondition baseQuery)
    {
        BaseQuery = baseQuery;
    }

    /// <inheritdoc />
    public override int GetHashCode() => ~BaseQuery.GetHashCode();

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is NotQuery other && BaseQuery.Equals(other.BaseQuery);
}
