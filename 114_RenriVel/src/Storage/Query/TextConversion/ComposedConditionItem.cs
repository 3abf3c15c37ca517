/*
 * Groups several condition items so that callers can treat them as one condition. The constructor
 * copies the children, takes the value type from the first child, narrows the item type and merges
 * the flags across all children, and rejects any child whose value type differs. Keys, database
 * keys and name are worked out on demand from the children. Enumeration flattens nested groups
 * down to leaf ConditionItem objects, and Description and EqualsConditions build on that.
 */
namespace RenriVel.Storage.Query.TextConversion
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using RenriVel.Storage.Application;
    using RenriVel.Resources.Storage.Query;

    public class ComposedConditionItem : IComposedConditionItem
    {
        /// <summary>
        /// The children are copied into a new list, so later changes to the caller's sequence do
        /// not affect this group. Their order is kept, and Equals, GetHashCode and Name depend on
        /// it.
        /// </summary>
        private readonly List<IComposedConditionItem> conditionItems;
        private readonly ConditionValueType valueType;
        private readonly ItemType itemType;
        private readonly ulong flag;
        private readonly bool isDefault;
        private readonly string name;
        private readonly string key;

        public ComposedConditionItem(IEnumerable<IComposedConditionItem> conditionItems, bool isDefault, string name, string key)
        {
            this.conditionItems = new List<IComposedConditionItem>(conditionItems);

            this.itemType = ItemType.All;
            // An empty sequence makes this index throw, so at least one child is required. The
            // first child's value type becomes the one that every child must match.
            this.valueType = this.conditionItems[0].ValueType;
            this.flag = 0;

            foreach (var item in this.conditionItems)
            {
                // Starting from ItemType.All, each bitwise AND keeps only the bits that every
                // child shares. The OR below gathers every child's flag bits, so flags 1 and 4
                // give 5.
                this.itemType &= item.ItemType;
                this.flag |= item.Flag;

                if (this.valueType != item.ValueType)
                {
                    // Name and key are still unset at this point, so ToString, through Name,
                    // builds the message from the children's names.
                    throw new QueryTextConverter.TextConversionKeyException(
                        string.Format(TextConversion_base.ExceptionComposedConditionIncosistentValueType, ToString()));
                }
            }

            this.isDefault = isDefault;

            this.key = key;
            this.name = name;
        }

        #region IConditionItem Members

        public bool IsDefault
        {
            get { return this.isDefault; }
        }

        /// <summary>
        /// This always flattens the children's database keys, even when a key was given for this
        /// group.
        /// </summary>
        public IEnumerable<string> KeysDB
        {
            get
            {
                foreach (IComposedConditionItem conditionItem in this.conditionItems
                    )
                {
                    foreach (var keyDB in conditionItem.KeysDB)
                    {
                        yield return keyDB;
                    }
                }
            }
        }

        public IEnumerable<string> Keys
        {
            get
            {
                // A key passed to the constructor replaces all the children's keys. Without one,
                // the children's keys are yielded in child order.
                if (this.key != null)
                {
                    yield return this.key;

                }
                else
                {
                    foreach (IComposedConditionItem conditionItem in this.conditionItems)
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
                if (this.name != null)
                {
                    return this.name;
                }
                else
                {
                    // Compose the name of the composed condition automatically.

                    StringBuilder result = new StringBuilder();

                    // Each child is appended through its ToString, which returns Name for both
                    // ConditionItem and ComposedConditionItem. Children named A and B give A, the
                    // localized or word, then B, with a single space on each side of the word.
                    foreach (var item in this.conditionItems)
                    {
                        if (result.Length > 0)
                        {
                            result.AppendFormat(" {0} ", TextConversion_base.ComposedConditionOr);
                        }

                        result.Append(item);
                    }

                    return result.ToString();
                }
            }
        }

        public ItemType ItemType
        {
            get { return this.itemType; }
        }

        public ConditionValueType ValueType
        {
            get
            {
                return this.valueType;
            }
        }

        public ulong Flag
        {
            get { return this.flag; }
        }

        public string Description
        {
            get
            {
                StringBuilder result = new StringBuilder();

                int counter = 0;
                // Iterating this yields the flattened leaves, so nested groups contribute their
                // leaf keys. Leaves with keys x and y put "x, y" into the resource template.
                foreach (var item in this)
                {
                    if (counter++ > 0) result.Append(", ");
                    result.Append(item.Key);
                }

                return string.Format(TextConversion_base.ComposedConditionDescription,
                    result.ToString());
            }
        }

        #endregion

        #region IEnumerable<ConditionItem> Members

        /// <summary>
        /// Each child enumerates its own leaves: a ConditionItem yields itself and a group
        /// recurses. The result is the depth-first sequence of leaf conditions.
        /// </summary>
        public IEnumerator<ConditionItem> GetEnumerator()
        {
            foreach (IComposedConditionItem conditionItem in this.conditionItems)
            {
                foreach (ConditionItem condition in conditionItem)
                {
                    yield return condition;
                }
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Checks if all the conditions are equal.
        /// </summary>
        /// <param name="item">The item to compare with.</param>
        /// <returns>True if the items are equal.</returns>
        public bool EqualsConditions(IComposedConditionItem item)
        {
            // This compares the flattened leaf sequences, so groups nested differently but holding
            // the same leaves in the same order count as equal here, unlike under Equals.
            return ConditionItem.ConditionsAreEqual(this, item);
        }

        #region Object's Member Overrides

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            ComposedConditionItem compareTo = obj as ComposedConditionItem;

            // Only the direct children are compared, in order. Name, key and the default setting
            // are ignored, so two groups with the same children but different names are equal.
            if (compareTo == null ||
                this.conditionItems.Count != compareTo.conditionItems.Count) 
                return false;

            for (int i = 0; i < this.conditionItems.Count; i++) 
                if (!this.conditionItems[i].Equals(compareTo.conditionItems[i])) 
                    return false;

            return true;
        }

        public override int GetHashCode()
        {
            HashCode result = new HashCode();

            // Children are added in list order, which matches the ordered comparison in Equals, so
            // equal groups get the same hash.
            foreach (var item in this.conditionItems)
            {
                result.Add(item);
            }

            return result.ToHashCode();
        }

        public override string ToString()
        {
            return this.Name;
        }

        #endregion
    }
}
