/*
 * Holds the sort fields for a query, keeping a params array by reference.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class OrderModifier
		: QueryModifier
	{
		private SortField[] fields;

		public SortField[] Fields
		{
			get
			{
				return fields;
			}
		}

		public OrderModifier(SortField field)
		{
			fields = new SortField[1] { field };
		}

		public OrderModifier(params SortField[] fields)
		{
			this.fields = fields;
		}

		public override int GetHashCode()
		{
			int hashCode = 0;
			// XOR is order-free and an empty list hashes to 0, while Equals compares the fields
			// position by position.
			foreach (SortField field in fields)
				hashCode ^= field.GetHashCode();

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is OrderModifier other))
				return base.Equals(obj);

			return ((ReadOnlySpan<SortField>)Fields).SequenceEqual(other.Fields);
		}
	}
}
