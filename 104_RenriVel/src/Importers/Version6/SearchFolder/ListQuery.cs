/*
 * Pairs a field name with a sequence of strings and compares instances by name and by the elements
 * in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class ListQuery : QueryCondition
	{
		private string name;
		private IEnumerable<string> values;

		public string Name
		{
			get { return name; }
		}

		public IEnumerable<string> Values
		{
			get { return values; }
		}

		public ListQuery(string name, IEnumerable<string> values)
		{
			this.name = name;
			// Stored without copying; each GetHashCode or Equals call enumerates the sequence
			// again.
			this.values = values;
		}

		public override int GetHashCode()
		{
			int hashCode = Name.GetHashCode();

			foreach (var value in values)
			{
				// Every element must be non-null here, and element order does not affect the XOR
				// result.
				hashCode ^= value.GetHashCode();
			}

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			var query = obj as ListQuery;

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
