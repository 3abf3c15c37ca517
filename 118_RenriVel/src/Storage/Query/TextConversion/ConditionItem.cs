/*
 * Represents a single leaf search condition that pairs a storage-side key with a user-facing key,
 * name, description, item type, value type and flags. It implements the same composite interface
 * as ComposedConditionItem by acting as a one-element tree: it enumerates itself, counts as 1 and
 * is never negated or default. ConditionsAreEqual holds the leaf-by-leaf comparison that both
 * classes' EqualsConditions use.
 */
using System.Collections;

using RenriVel.Storage.Application;

namespace RenriVel.Storage.Query.TextConversion;

public class ConditionItem : IComposedConditionItem
{
    private readonly string keyDB;
    private readonly string key;
    private readonly string name;
    private readonly string description;
    private readonly ConditionValueType valueType;
    private readonly ItemType itemType;
    private readonly ulong flag;
    private readonly ulong parameterTag;
    private readonly bool active;

#pragma warning disable CA1822 // Mark members as static
    public bool IsNegation => false;
#pragma warning restore CA1822 // Mark members as static

    /// <summary>
    /// Chains to the full constructor with flag 0 and parameter tag 0.
    /// </summary>
    public ConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType)
        : this(active, keyDB, key, name, description, itemType, valueType, 0)
    {
    }

    public ConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType, ulong flag) :
        this(active, keyDB, key, name, description, itemType, valueType, flag, 0)
    {
    }

    /// <summary>
    /// Defaults to true; the init accessor lets an object initializer switch it off at
    /// construction.
    /// </summary>
    public virtual bool AddQuotes { get; init; } = true;

    public ConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType, ulong flag, ulong parameterTag)
    {
        this.active = active;
        this.keyDB = keyDB;
        this.key = key;
        this.name = name;
        this.description = description;
        this.valueType = valueType;
        this.itemType = itemType;
        this.flag = flag;
        this.parameterTag = parameterTag;
    }

    public bool IsActive => this.active;

    public bool IsDefault => false;

    public string KeyDB => this.keyDB;

    public IEnumerable<string> KeysDB
    {
        get
        {
            yield return this.KeyDB;
        }
    }

    public string Key => this.key;

    public IEnumerable<string> Keys
    {
        get
        {
            yield return this.Key;
        }
    }

    public string Name => this.name;

    public string Description => description;

    public ItemType ItemType => this.itemType;

    public ConditionValueType ValueType => this.valueType;

    public ulong Flag => this.flag;

    public ulong ParameterTag => this.parameterTag;

    public bool IsMultipleCondition { get; init; }

    public string? DateTimeFormat { get; init; }

    public int Count => 1;

    /// <summary>
    /// Combines the same three fields that Equals checks, so equal items hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return this.key.GetHashCode() ^ this.Flag.GetHashCode() ^ (int)this.ItemType;
    }

    public override bool Equals(object? obj)
    {
        var ci = obj as ConditionItem;
        // Only Key, Flag and ItemType decide equality; KeyDB, name, description, value type,
        // active state and parameter tag are ignored.
        if (ci == null || ci.Flag != Flag || ci.Key != Key || ci.ItemType != ItemType)
        {
            return false;
        }
        return true;
    }

    public bool EqualsConditions(IComposedConditionItem item)
    {
        if (ConditionsAreEqual(this, item))
        {
            return true;
        }
        return false;
    }

    public static bool ConditionsAreEqual(IComposedConditionItem? item1, IComposedConditionItem? item2)
    {
        // Two nulls are equal and a single null is not; after this block both items are known to
        // be non-null.
        if (item1 == null)
        {
            if (item2 == null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (item2 == null)
        {
            return false;
        }

        // A composite's negation flag matters even when the leaves match; a leaf is never negated.
        if (item1.IsNegation != item2.IsNegation)
        {
            return false;
        }

        // Walks both leaf sequences in step; using disposes item2's enumerator on every return
        // path.
        using var item2Enumerator = item2.GetEnumerator();
        foreach (var ciInput in item1)
        {
            if (item2Enumerator.MoveNext() == false)
            {
                return false;
            }

            if (!ciInput.Equals(item2Enumerator.Current))
            {
                return false;
            }
        }

        // A leftover leaf in item2 means it is longer: leaves [A,B] against [A,B,C] fail here
        // after the loop has matched A and B.
        if (item2Enumerator.MoveNext() != false)
        {
            return false;
        }

        return true;
    }

    public override string ToString()
    {
        return Name;
    }

    public IEnumerator<ConditionItem> GetEnumerator()
    {
        // A leaf enumerates as itself, so a composite's flattening stops here.
        yield return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
