using System.Collections.Generic;

namespace RenriVel.Storage.Data;

/// <summary>
/// A query condition translated to SQL: the joins it needs and its WHERE expression. A plain
/// string converts to a condition without joins.
/// </summary>
public class RewrittenCondition
{
    /// <summary>
    /// Gets the JOIN clauses the condition needs, or null.
    /// </summary>
    public IReadOnlyList<string>? Joins { get; }

    /// <summary>
    /// Gets the WHERE expression.
    /// </summary>
    public string? Where { get; }

    public RewrittenCondition(IReadOnlyList<string>? joins, string? where)
    {
        Joins = joins;
        Where = where;
    }

    public RewrittenCondition(string join, string? where)
        : this(new[] { join }, where)
    {
    }

    /// <summary>The WHERE expression, so a condition joined to more text with + gives that SQL.</summary>
    public override string? ToString() => Where;

    public static implicit operator RewrittenCondition(string where) => where == null ? null! : new RewrittenCondition((IReadOnlyList<string>?)null, where);
}
