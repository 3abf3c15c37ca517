/*
 * Describes one searchable condition: a database key, a display key, a name, a description, item
 * and value types, a flag and a parameter tag. It enumerates only itself and never reports being
 * default, so code written against IComposedConditionItem can treat a single condition like a
 * composite of one. ConditionsAreEqual compares any two such items by walking their leaf sequences
 * together.
 */
using System.Collections.Generic;

using RenriVel.Storage.Application;

namespace RenriVel.Storage.Query.TextConversion
{
	public class ConditionItem : IComposedConditionItem
	{
		#region Members

		string keyDB;
		string key;
		string name;
		string description;
		ConditionValueType valueType;
		ItemType itemType;
		ulong flag;
		ulong parameterTag;
		bool active;

		#endregion

		#region Constructors

		/// <summary>
		/// The chained constructors default flag and parameterTag to 0.
		/// </summary>
		public ConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType)
			: this(active, keyDB, key, name, description, itemType, valueType, 0)
		{ }

		public ConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType, ulong flag)
			: this(active, keyDB, key, name, description, itemType, valueType, flag, 0)
		{ }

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

		#endregion

		#region Properties

		public bool IsActive
		{
			get { return active; }
		}

		public bool IsDefault
		{
			get { return false; }
		}

		public string KeyDB
		{
			get { return keyDB; }
		}

		public IEnumerable<string> KeysDB
		{
			get { yield return KeyDB; }
		}

		public string Key
		{
			get { return key; }
		}

		public IEnumerable<string> Keys
		{
			get { yield return Key; }
		}

		public string Name
		{
			get { return name; }
		}

		public string Description
		{
			get { return description; }
		}

		public ItemType ItemType
		{
			get { return itemType; }
		}

		public ConditionValueType ValueType
		{
			get { return valueType; }
		}

		public ulong Flag
		{
			get { return flag; }
		}

		public ulong ParameterTag
		{
			get { return parameterTag; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Uses the same three fields as Equals, so equal items hash alike; name, keyDB,
		/// description, activity and parameterTag play no part in either.
		/// </summary>
		public override int GetHashCode()
		{
			return key.GetHashCode() ^ Flag.GetHashCode() ^ (int)ItemType;
		}

		public override bool Equals(object obj)
		{
			ConditionItem item = obj as ConditionItem;

			if (item == null || item.Flag != Flag || item.Key != Key || item.ItemType != ItemType)
				return false;

			return true;
		}

		public bool EqualsConditions(IComposedConditionItem item)
		{
			return ConditionsAreEqual(this, item);
		}

		/// <summary>
		/// Two nulls are equal, and one null is not. Otherwise the leaves of item1 are matched one
		/// by one against those of item2, and a mismatch, or either sequence running out first,
		/// gives false. For example, a composite of A and B checked against leaf A fails at B,
		/// because the leaf has no second element.
		/// </summary>
		public static bool ConditionsAreEqual(IComposedConditionItem item1, IComposedConditionItem item2)
		{
			if (item1 == null)
				return (item2 == null);

			if (item2 == null)
				return false;

			using (IEnumerator<ConditionItem> enumerator = item2.GetEnumerator())
			{
				foreach (ConditionItem condition in item1)
				{
					if (!enumerator.MoveNext())
						return false;

					if (!condition.Equals(enumerator.Current))
						return false;
				}

				if (enumerator.MoveNext())
					return false;
			}

			return true;
		}

		public override string ToString()
		{
			return Name;
		}

		#endregion

		#region IEnumerable

		/// <summary>
		/// Yields this single item, making a leaf the one-element case of the flattened sequence
		/// that composites build.
		/// </summary>
		public IEnumerator<ConditionItem> GetEnumerator()
		{
			yield return this;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
