/*
 * Holds a condition testing a named field against unsigned integers, keeping the caller's sequence
 * and enumerating it on each hash or equality check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class IntegerListQuery
		: QueryCondition
	{
		private string name;
		private IEnumerable<ulong> values;

		public string Name
		{
			get
			{
				return name;
			}
		}

		public IEnumerable<ulong> Values
		{
			get
			{
				return values;
			}
		}

		public IntegerListQuery(string name, IEnumerable<ulong> values)
		{
			this.name = name;
			this.values = values;
		}

		public override int GetHashCode()
		{
			int hashCode = Name.GetHashCode();
			// XOR ignores order and cancels pairs, so values {1, 1} hash like an empty list;
			// Equals below still requires the same order.
			foreach (ulong value in values)
				hashCode ^= value.GetHashCode();

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is IntegerListQuery other))
				return base.Equals(obj);

			if (!Name.Equals(other.Name))
				return false;

			return Values.SequenceEqual(other.Values);
		}
	}
}
