using System.Collections.Generic;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// A search condition built from one or more condition items.
/// </summary>
public interface IComposedConditionItem : IReadOnlyCollection<ConditionItem> {
    /// <summary>
    /// Condition includes all subfields from all providers/items
    /// </summary>
    bool IsDefault { get; }
    /// <summary>
    /// When true, the condition is inverted.
    /// </summary>
    bool IsNegation { get; }

    /// <summary>
    /// KeysDB are storage field names; Keys are the names as written in query text.
    /// </summary>
    IEnumerable<string> KeysDB { get; }
    IEnumerable<string> Keys { get; }
    string Name { get; }

    ItemType ItemType { get; }
    ConditionValueType ValueType { get; }

    // used when compressing tokens back to text
    ulong Flag { get; }
    // used in similarity comparison and when compressing tokens back to text
    string Description { get; }
    /// <summary>
    /// Whether the value is quoted when written back to text.
    /// </summary>
    bool AddQuotes { get; }

    /// <summary>
    /// If true, it helps token serializer to decide if the condition should be considered a multiple condition when it has only a single child (this will always serialize scopes => multiple conditions)
    /// </summary>
    bool IsMultipleCondition { get; }

    /// <summary>
    /// Compares conditions as search conditions, which is separate from object equality.
    /// </summary>
    bool EqualsConditions(IComposedConditionItem item);
}
