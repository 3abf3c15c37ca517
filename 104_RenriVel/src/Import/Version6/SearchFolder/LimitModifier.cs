/*
 * Holds a row limit and an optional offset for a query, compared by both values.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class LimitModifier
		: QueryModifier
	{
		private int limit;
		private int offset;

		public int Limit
		{
			get
			{
				return limit;
			}
		}

		public int Offset
		{
			get
			{
				return offset;
			}
		}

		public LimitModifier(int limit)
		{
			this.limit = limit;
			// -1 marks the offset as not given, so LimitModifier(10) is not equal to
			// LimitModifier(10, 0).
			this.offset = -1;
		}

		public LimitModifier(int limit, int offset)
		{
			this.limit = limit;
			this.offset = offset;
		}

		public override int GetHashCode()
		{
			return Limit.GetHashCode() ^ Offset.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is LimitModifier other))
				return base.Equals(obj);

			if (Limit.Equals(other.Limit) && Offset.Equals(other.Offset))
				return true;

			return false;
		}
	}
}
