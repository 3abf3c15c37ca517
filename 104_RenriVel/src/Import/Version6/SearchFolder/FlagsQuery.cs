/*
 * Holds a condition on an unsigned flag value under a field name; equality and hashing compare
 * both name and value.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class FlagsQuery
		: QueryCondition
	{
		private string name;
		private ulong value;

		public string Name
		{
			get
			{
				return name;
			}
		}

		public ulong Value
		{
			get
			{
				return value;
			}
		}

		public FlagsQuery(ulong value)
		{
			// Without a name the field defaults to "flags", so FlagsQuery(v) equals
			// FlagsQuery("flags", v).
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
			return Name.GetHashCode() ^ Value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is FlagsQuery other))
				return base.Equals(obj);

			if (Name.Equals(other.Name) && Value.Equals(other.Value))
				return true;

			return false;
		}
	}
}
