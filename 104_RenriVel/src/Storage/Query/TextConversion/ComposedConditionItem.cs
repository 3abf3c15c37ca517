/*
 * Combines several condition items, leaf or composed, into one condition whose alternatives are
 * shown joined by the localized "or" word. The constructor derives the shared value type, the
 * common item types and the merged flags from the children, and rejects children whose value types
 * differ. Keys, database keys and enumeration flatten the children, so any nesting depth yields
 * the leaf ConditionItem objects in order, which Description and EqualsConditions rely on.
 */
using System.Collections.Generic;
using System.Text;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Query.TextConversion
{
	public class ComposedConditionItem: IComposedConditionItem
	{
		#region Members

		List<IComposedConditionItem> conditionItems;
		ConditionValueType valueType;
		ItemType itemType;
		ulong tag;

		bool isDefault;
		string name;
		string key;

		#endregion

		#region Constructors

		/// <summary>
		/// At least one item is needed, because the value type is read from the first one. Item
		/// types start from MailAll | Other and are AND-ed, so a type survives only if every child
		/// has it, while flags are OR-ed: children with flags 1 and 4 give 5. The exception text
		/// comes from Name, which is still built from the children because name is assigned after
		/// the loop.
		/// </summary>
		internal ComposedConditionItem(IEnumerable<IComposedConditionItem> conditionItems, bool isDefault, string name, string key)
		{
			this.conditionItems = new List<IComposedConditionItem>(conditionItems);
			this.itemType = (ItemType.MailAll | ItemType.Other);
			this.valueType = this.conditionItems[0].ValueType;
			this.tag = 0;

			foreach (IComposedConditionItem item in this.conditionItems)
			{
				itemType &= item.ItemType;
				tag |= item.Flag;

				if (this.valueType != item.ValueType)
					throw new QueryTextConverter.TextConversionKeyException(string.Format(Resources.Storage.Query.TextConversion_base.ExceptionComposedConditionIncosistentValueType, ToString()));
			}

			this.isDefault = isDefault;
			this.key = key;
			this.name = name;
		}

		#endregion

		#region Properties

		public bool IsDefault
		{
			get { return isDefault; }
		}

		public IEnumerable<string> KeysDB
		{
			get
			{
				foreach (IComposedConditionItem item in conditionItems)
					foreach (string key in item.KeysDB)
						yield return key;
			}
		}

		public IEnumerable<string> Keys
		{
			get
			{
				// Default and original conditions force specific key
				if (key != null)
				{
					yield return key;
				}
				else
				{
					// Without a forced key, the keys of all children are returned in child order,
					// duplicates included.
					foreach (IComposedConditionItem item in conditionItems)
						foreach (string key in item.Keys)
							yield return key;
				}
			}
		}

		public string Name
		{
			get
			{
				// A given name wins; otherwise the children's ToString texts are joined, giving "A
				// <or> B" for two children.
				if (this.name != null)
					return this.name;
				
				StringBuilder item = new StringBuilder();

				foreach (IComposedConditionItem condition in this.conditionItems)
				{
					if (item.Length > 0)
						item.AppendFormat(" {0} ", Resources.Storage.Query.TextConversion_base.ComposedConditionOr);

					item.Append(condition);
				}

				return item.ToString();
			}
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
			get { return tag; }
		}

		public string Description
		{
			get
			{
				StringBuilder item = new StringBuilder();

				int i = 0;
				// Walks the flattened leaves, so a nested composite contributes each of its leaf
				// keys.
				foreach (ConditionItem condition in this)
				{
					if (i++ > 0)
						item.Append(", ");

					item.Append(condition.Key);
				}

				return string.Format(Resources.Storage.Query.TextConversion_base.ComposedConditionDescription, item.ToString());
			}
		}

		#endregion

		#region IEnumerable

		public IEnumerator<ConditionItem> GetEnumerator()
		{
			foreach (IComposedConditionItem item in conditionItems)
				foreach (ConditionItem condition in item)
					yield return condition;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Functions

		public bool EqualsConditions(IComposedConditionItem item)
		{
			return ConditionItem.ConditionsAreEqual(this, item);
		}

		#endregion

		#region Overrides

		public override bool Equals(object obj)
		{
			// After the reference check, direct children are compared pairwise in order, so the
			// same children in another order are unequal, unlike the leaf-based EqualsConditions.
			if (base.Equals(obj))
				return true;

			ComposedConditionItem condition = obj as ComposedConditionItem;

			if (condition == null || conditionItems.Count != condition.conditionItems.Count)
				return false;

			for (int i = 0; i < conditionItems.Count; i++)
				if (!conditionItems[i].Equals(condition.conditionItems[i]))
					return false;

			return true;
		}

		public override int GetHashCode()
		{
			// Hashes the children in order, matching the order-sensitive Equals.
			var hash = new System.HashCode();

			foreach (IComposedConditionItem item in conditionItems)
				hash.Add(item);

			return hash.ToHashCode();
		}

		public override string ToString()
		{
			return Name;
		}

		#endregion
	}
}
