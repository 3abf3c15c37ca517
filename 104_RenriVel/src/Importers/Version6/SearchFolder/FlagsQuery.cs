/*
 * Holds a field name and a ulong value and compares by both; the one-argument constructor uses the
 * field name "flags".
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class FlagsQuery : QueryCondition
	{
		private string name;
		private ulong value;

		public string Name
		{
			get { return name; }
		}

		public ulong Value
		{
			get { return value; }
		}
		
		public FlagsQuery(ulong value)
		{
			this.name = "flags";
			this.value = value;
		}

		public FlagsQuery(string name, ulong value)
		{
			this.name = name;
			this.value = value;
		}

		public override int GetHashCode()
		{
			// Name must be non-null here and in Equals.
			return Name.GetHashCode() ^ Value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var query = obj as FlagsQuery;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				if (Name.Equals(query.Name))
				{
					return Value.Equals(query.Value);
				}

				return false;
			}
		}
	}
}
