/*
 * Pairs a field name with a sequence of ulong values and compares instances by name and by the
 * elements in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class IntegerListQuery : QueryCondition
	{
		private string name;
		private IEnumerable<ulong> values;

		public string Name
		{
			get { return name; }
		}

		public IEnumerable<ulong> Values
		{
			get { return values; }
		}

		public IntegerListQuery(string name, IEnumerable<ulong> values)
		{
			this.name = name;
			// The sequence is kept as passed, not copied, and GetHashCode and Equals enumerate it
			// again on each call.
			this.values = values;
		}

		public override int GetHashCode()
		{
			int hashCode = Name.GetHashCode();

			foreach (var value in values)
			{
				// XOR makes the hash independent of element order, unlike Equals.
				hashCode ^= value.GetHashCode();
			}

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			var query = obj as IntegerListQuery;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				if (!Name.Equals(query.Name))
				{
					return false;
				}
				else
				{
					return Values.SequenceEqual(query.Values);
				}
			}
		}
	}
}
