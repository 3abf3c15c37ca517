using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Matches items whose named field is NULL.
/// </summary>
public class IsNullQuery : QueryCondition
{
    /// <summary>
    /// Gets the name of the field to test.
    /// </summary>
    public string Name { get; }

    public IsNullQuery(string name)
    {
        Name = name;
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        yield return Name;
    }

    /// <inheritdoc />
    public override int GetHashCode() => Name.GetHashCode();

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is IsNullQuery other && Name.Equals(other.Name);
}
