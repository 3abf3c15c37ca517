/*
 * Holds a condition testing a named field against a list of strings, keeping the caller's sequence
 * and enumerating it on each hash or equality check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class ListQuery
		: QueryCondition
	{
		private string name;
		private IEnumerable<string> values;

		public string Name
		{
			get
			{
				return name;
			}
		}

		public IEnumerable<string> Values
		{
			get
			{
				return values;
			}
		}

		public ListQuery(string name, IEnumerable<string> values)
		{
			this.name = name;
			this.values = values;
		}

		public override int GetHashCode()
		{
			int hashCode = Name.GetHashCode();
			// Order-free XOR lets duplicates cancel, so ["a", "a"] hashes to the name's hash
			// alone; Equals needs the same order.
			foreach (string value in values)
				hashCode ^= value.GetHashCode();

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ListQuery other))
				return base.Equals(obj);

			if (!Name.Equals(other.Name))
				return false;

			return Values.SequenceEqual(other.Values);
		}
	}
}
