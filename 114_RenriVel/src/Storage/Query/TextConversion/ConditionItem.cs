/*
 * Represents a single leaf condition with its key, database key, display name, description, item
 * type, value type and flag bits. It implements the same interface as groups: it reports its own
 * key as its only key and enumerates itself once, so code that walks a tree of conditions reaches
 * leaves the same way at every level. Equality depends only on key, flag and item type, and
 * ConditionsAreEqual compares two trees by their flattened leaf sequences.
 */
namespace RenriVel.Storage.Query.TextConversion
{
    using System.Collections;
    using System.Collections.Generic;
    using RenriVel.Storage.Application;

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

        /// <summary>
        /// The constructors chain so that flag, and then parameter tag, default to 0.
        /// </summary>
        public ConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType) :
            this(active, keyDB, key, name, description, itemType, valueType, 0)
        {
        }

        public ConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType, ulong flag) :
            this(active, keyDB, key, name, description, itemType, valueType, flag, 0)
        {
        }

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

        #region IConditionItem Members

        public bool IsActive
        {
            get { return this.active; }
        }

        public bool IsDefault
        {
            // This is always false for a leaf, whereas ComposedConditionItem takes the value from
            // its constructor.
            get { return false; }
        }

        public string KeyDB
        {
            get { return this.keyDB; }
        }

        public IEnumerable<string> KeysDB
        {
            get
            {
                yield return this.KeyDB;
            }
        }

        public string Key
        {
            get { return this.key; }
        }

        public IEnumerable<string> Keys
        {
            get
            {
                yield return this.Key;
            }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string Description
        {
            get { return this.description; }
        }

        public ItemType ItemType
        {
            get { return this.itemType; }
        }

        public ConditionValueType ValueType
        {
            get { return this.valueType; }
        }

        public ulong Flag
        {
            get { return this.flag; }
        }

        public ulong ParameterTag
        {
            get { return this.parameterTag; }
        }

        #endregion

        #region Object's Member Overrides

        public override int GetHashCode()
        {
            // Combines the key's hash, the flag's hash and the item type's integer value with XOR.
            // The key must be non-null here, although Equals accepts null keys. Fields that Equals
            // ignores are left out, so equal items get the same hash.
            return this.key.GetHashCode() ^ this.Flag.GetHashCode() ^ ((int)this.ItemType);
        }

        public override bool Equals(object obj)
        {
            ConditionItem item = obj as ConditionItem;
            // Only Flag, Key and ItemType decide equality. Database key, name, description, value
            // type, active setting and parameter tag may all differ. A ComposedConditionItem never
            // equals a leaf, because the cast yields null.
            if (item == null ||
                item.Flag != this.Flag ||
                item.Key != this.Key ||
                item.ItemType != this.ItemType) return false;

            return true;
        }

        /// <summary>
        /// Checks if all the conditions are equal.
        /// </summary>
        /// <param name="item">The item to compare with.</param>
        /// <returns>True if the items are equal.</returns>
        public bool EqualsConditions(IComposedConditionItem item)
        {
            return ConditionsAreEqual(this, item);
        }

        public static bool ConditionsAreEqual(IComposedConditionItem item1, IComposedConditionItem item2)
        {
            // Two nulls are equal, while a null and a non-null item are not.
            if (item1 == null) return item2 == null;
            if (item2 == null) return false;

            // Compare the conditions
            using (var keys2 = item2.GetEnumerator())
            {
                // Walks item1's leaves and item2's enumerator in step, and fails on a mismatched
                // pair or when item2 runs out first. With leaves [a, b] against [a, b, c], the
                // loop finishes and the extra c makes the check below return false.
                foreach (var key1 in item1)
                {
                    if (!keys2.MoveNext()) return false;
                    if (!key1.Equals(keys2.Current)) return false;
                }

                if (keys2.MoveNext()) return false;
            }

            return true;
        }

        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        #region IEnumerable<ConditionItem> Members

        public IEnumerator<ConditionItem> GetEnumerator()
        {
            // Yields itself exactly once, which is where the recursion in ComposedConditionItem's
            // enumeration stops.
            yield return this;
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion
    }
}
