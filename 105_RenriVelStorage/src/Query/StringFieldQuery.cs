namespace RenriVel.Storage.Query;

/// <summary>
/// Provides a base for string-based object-oriented queries.
/// </summary>
public abstract class StringFieldQuery : FieldQuery<string>
{

    /// <summary>
    /// Initializes a new instance of the <see cref="StringFieldQuery"/> class using
    /// <see cref="QueryMatchType.Equal"/> as the comparison mode.
    /// </summary>
    /// <param name="name">The name of the string field to query.</param>
    /// <param name="value">The value to compare against.</param>
    protected StringFieldQuery(string name, string value)
        : this(name, value, QueryMatchType.Equal)
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringFieldQuery"/> class.
    /// </summary>
    /// <param name="name">The name of the string field to query.</param>
    /// <param name="value">The value to compare against.</param>
    /// <param name="match">The matching algorithm to use.</param>
    protected StringFieldQuery(string name, string value, QueryMatchType match)
        : base(name, value, match)
    {

    }

    /// <summary>
    /// True if this query uses a unix style linux pathname wildcard expression.
    /// </summary>
    public bool IsWildcardCondition
    {
        get
        {
            // Both conditions must hold: a wildcard match type alone is not enough, the value must
            // also contain a wildcard expression, otherwise the query falls back to plain
            // matching.
            return (Match == QueryMatchType.WildcardContains ||
                    Match == QueryMatchType.WildcardContainsWords) &&
                   IsWildCardExpression(Value);
        }
    }
}
