/*
 * Serializable ordinal string equality comparer, the local class to which Binder maps stored
 * string comparer names.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
	[Serializable]
	internal sealed class MonoStringComparer : EqualityComparer<string?>
	{
		public override int GetHashCode(string? obj)
		{
			// A null hashes to 0, consistent with Equals treating two nulls as equal.
			if (obj == null)
				return 0;

			return obj.GetHashCode();
		}

		public override bool Equals(string? x, string? y)
		{
			if (x == y)
				return true;

			if (x == null || y == null)
				return false;

			return x.Equals(y);
		}
	}
}
