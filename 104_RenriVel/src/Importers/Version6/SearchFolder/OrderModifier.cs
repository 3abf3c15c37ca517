/*
 * Holds an ordered array of sort fields and compares instances by the elements in order.
 */
using System;
using System.Linq;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class OrderModifier : QueryModifier
	{
		private SortField[] fields;

		public SortField[] Fields
		{
			get { return fields; }
		}

		public OrderModifier(SortField field)
		{
			fields = new SortField[] { field };
		}

		public OrderModifier(params SortField[] fields)
		{
			// The params array is stored as given, not copied.
			this.fields = fields;
		}

		public override int GetHashCode()
		{
			// Starts at 0, so an empty array hashes to 0; XOR ignores field order, although Equals
			// does not.
			var hashCode = 0;

			foreach (var field in fields)
			{
				hashCode ^= field.GetHashCode();
			}

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			var query = obj as OrderModifier;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				return Fields.SequenceEqual(query.Fields);
			}
		}
	}
}
