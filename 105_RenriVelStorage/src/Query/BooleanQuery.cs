using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.Query;

/// <summary>
/// Combines conditions: all must match (AND) when <see cref="IsMatchAll"/> is true, any (OR) otherwise.
/// </summary>
public class BooleanQuery : QueryCondition
{
    /// <summary>
    /// Gets a value indicating whether all conditions must match.
    /// </summary>
    public bool IsMatchAll { get; }

    /// <summary>
    /// Gets the combined conditions.
    /// </summary>
    public IReadOnlyList<QueryCondition> Conditions { get; }

    public BooleanQuery(bool isMatchAll, params QueryCondition[] conditions)
    {
        IsMatchAll = isMatchAll;
        Conditions = conditions;
    }

    /// <summary>
    /// A query that matches when all of the conditions match; a null condition (none) is left out.
    /// </summary>
    public static BooleanQuery MatchAll(params QueryCondition[] conditions) => new BooleanQuery(true, conditions.Where(c => c != null).ToArray());

    /// <summary>
    /// A query that matches when any of the conditions matches; a null condition (none) is left out.
    /// </summary>
    public static BooleanQuery MatchAny(params QueryCondition[] conditions) => new BooleanQuery(false, conditions.Where(c => c != null).ToArray());

    /// <summary>
    /// Every condition of type <typeparamref name="TQuery"/> in this query, nested boolean queries
    /// included, in order.
    /// </summary>
    public IEnumerable<TQuery> GetValueFromSearchConditionQuery<TQuery>() where TQuery : QueryCondition
    {
        foreach (var condition in Conditions)
        {
            if (condition is TQuery query)
                yield return query;
            else if (condition is BooleanQuery nested)
                foreach (var inner in nested.GetValueFromSearchConditionQuery<TQuery>())
                    yield return inner;
        }
    }

    /// <summary>
    /// The value <paramref name="getValue"/> takes from every condition of type
    /// <typeparamref name="TQuery"/> in this query, nested boolean queries included.
    /// </summary>
    public IEnumerable<TValue> GetValueFromSearchCondition<TQuery, TValue>(System.Func<TQuery, TValue> getValue) where TQuery : QueryCondition
    {
        return GetValueFromSearchConditionQuery<TQuery>().Select(getValue);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        int hashCode = IsMatchAll.GetHashCode();
        foreach (var condition in Conditions)
        {
            hashCode ^= condition.GetHashCode();
        }

        return hashCode;
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return obj is BooleanQuery other && IsMatchAll == other.IsMatchAll && Conditions.SequenceEqual(other.Conditions);
    }
}
