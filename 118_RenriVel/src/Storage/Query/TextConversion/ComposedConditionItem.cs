/*
 * Combines several condition items into one node of a tree whose leaves are ConditionItem objects,
 * so a composite can stand wherever a single condition can. The constructor merges the children's
 * item types, flags and value type once. Most other members either prefer an explicit name or key,
 * or walk the children recursively. Enumeration flattens the tree depth-first into its leaves,
 * which Description and EqualsConditions rely on. Equals and GetHashCode compare only the direct
 * children and the negation flag.
 */
using System.Collections;
using System.Text;

using RenriVel.Storage.Application;

namespace RenriVel.Storage.Query.TextConversion;

public class ComposedConditionItem : IComposedConditionItem
{
    private readonly List<IComposedConditionItem> conditionItems;
    private readonly ConditionValueType valueType;
    private readonly ItemType itemType;
    private readonly ulong flag;
    private readonly bool isDefault;
    private readonly string? name;
    private readonly string? key;
    private readonly bool isNegation;

    public ComposedConditionItem(IEnumerable<IComposedConditionItem> conditionItems, bool isDefault, string? name, string? key, bool isNegation = false)
    {
        // Copies the input into a new list, so later changes to the caller's sequence do not reach
        // this item; an empty sequence makes the index access below throw
        // ArgumentOutOfRangeException.
        this.conditionItems = new List<IComposedConditionItem>(conditionItems);
        // Starts from ItemType.All so the &= in the loop narrows it to the bits every child
        // shares; for example, children typed A|B and B give B.
        this.itemType = ItemType.All;

        // The first child fixes the value type that every other child must match.
        this.valueType = this.conditionItems[0].ValueType;
        this.flag = 0;

        foreach (var item in this.conditionItems)
        {
            this.itemType &= item.ItemType;
            this.flag |= item.Flag;

            // On a mismatch, the message's ToString call runs before name and isNegation are
            // assigned, so it shows the child names joined with the Or word.
            if (this.valueType != item.ValueType)
            {
                throw new QueryTextConverter.TextConversionKeyException(
                    string.Format(Resources.Storage.Query.TextConversion_base.ExceptionComposedConditionIncosistentValueType, ToString()));
            }
        }

        this.isDefault = isDefault;
        this.key = key;
        this.name = name;
        this.isNegation = isNegation;
    }

    public bool IsDefault => this.isDefault;

    public bool IsNegation => this.isNegation;

    /// <summary>
    /// Always flattened from the children, unlike Keys, and ignores any explicit key.
    /// </summary>
    public IEnumerable<string> KeysDB
    {
        get
        {
            foreach (var conditionItem in this.conditionItems)
            {
                foreach (var key in conditionItem.KeysDB)
                {
                    yield return key;
                }
            }
        }
    }

    public IEnumerable<string> Keys
    {
        get
        {
            // An explicit key replaces all child keys; without one, the keys of every nested child
            // are listed in order.
            if (this.key != null)
            {
                yield return this.key;
            }
            else
            {
                foreach (var conditionItem in this.conditionItems)
                {
                    foreach (var key in conditionItem.Keys)
                    {
                        yield return key;
                    }
                }
            }
        }
    }

    public string Name
    {
        get
        {
            // Without an explicit name the child names are joined, with the And word for a negated
            // composite and the Or word otherwise; children A and B give A, the Or word, then B
            // when not negated.
            if (this.name != null)
            {
                return this.name;
            }
            else
            {
                var sb = new StringBuilder();
                foreach (var item in this.conditionItems)
                {
                    if (sb.Length > 0)
                    {
                        if (IsNegation)
                        {
                            sb.AppendFormat(" {0} ", Resources.Storage.Query.TextConversion_base.ComposedConditionAnd);
                        }
                        else
                        {
                            sb.AppendFormat(" {0} ", Resources.Storage.Query.TextConversion_base.ComposedConditionOr);
                        }
                    }
                    // Append(object) uses the child's ToString, which for both item classes
                    // returns Name, so nested composites build their names recursively.
                    sb.Append(item);
                }
                return sb.ToString();
            }
        }
    }

    public ItemType ItemType => this.itemType;

    public ConditionValueType ValueType => this.valueType;

    public ulong Flag => this.flag;

    public string Description
    {
        get
        {
            int i = 0;
            var sbInput = new StringBuilder();
            // Iterates this item itself, so nested composites are flattened and only leaf keys
            // appear, such as K1, K2, K3.
            foreach (var item in this)
            {
                // i++ > 0 is false only for the first leaf, so separators go between keys and
                // never before the first.
                if (i++ > 0)
                {
                    sbInput.Append(", ");
                }
                sbInput.Append(item.Key);
            }

            if (IsNegation)
            {
                return string.Format(Resources.Storage.Query.TextConversion_base.ComposedConditionNegateDescription, sbInput.ToString());
            }
            else
            {
                return string.Format(Resources.Storage.Query.TextConversion_base.ComposedConditionDescription, sbInput.ToString());
            }
        }
    }

    /// <summary>
    /// Both hold only if every child agrees; the constructor ensures there is at least one child.
    /// </summary>
    public bool AddQuotes => conditionItems.All(c => c.AddQuotes);

    public bool IsMultipleCondition => conditionItems.All(c => c.IsMultipleCondition);

    /// <summary>
    /// Sums the child counts; a leaf counts 1, so this equals the number of leaves that enumeration
    /// yields.
    /// </summary>
    public int Count => conditionItems.Sum(ci => ci.Count);

    /// <summary>
    /// Depth-first flattening: each child yields its own leaves in order, and a ConditionItem
    /// yields itself.
    /// </summary>
    public IEnumerator<ConditionItem> GetEnumerator()
    {
        foreach (var conditionItem in this.conditionItems)
        {
            foreach (var item in conditionItem)
            {
                yield return item;
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool EqualsConditions(IComposedConditionItem item)
    {
        // Compares the flattened leaf sequences, so two composites with different nesting but the
        // same leaves in the same order match here, unlike with Equals.
        return ConditionItem.ConditionsAreEqual(this, item);
    }

    public override bool Equals(object? obj)
    {
        // Object.Equals is reference equality here, which gives a fast path for the same instance.
        if (base.Equals(obj))
        {
            return true;
        }
        else
        {
            var cci = obj as ComposedConditionItem;
            // Name, key and isDefault are ignored; only the negation flag and the direct children,
            // in order, count.
            if (cci == null || this.isNegation != cci.isNegation || this.conditionItems.Count != cci.conditionItems.Count)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < this.conditionItems.Count; i++)
                {
                    if (!this.conditionItems[i].Equals(cci.conditionItems[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }

    public override int GetHashCode()
    {
        // Hashes the same fields Equals compares, in the same order, so equal items hash alike.
        var hashCode = new HashCode();
        hashCode.Add(this.IsNegation);

        foreach (var item in this.conditionItems)
        {
            hashCode.Add(item);
        }

        return hashCode.ToHashCode();
    }

    public override string ToString()
    {
        return Name;
    }
}
