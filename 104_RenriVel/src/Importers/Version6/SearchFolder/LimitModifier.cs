/*
 * Carries a result limit and an offset and compares instances by both values.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class LimitModifier : QueryModifier
	{
		private int limit;
		private int offset;

		public int Limit
		{
			get { return limit; }
		}

		public int Offset
		{
			get { return offset; }
		}

		public LimitModifier(int limit)
		{
			this.limit = limit;
			// -1 is the offset used when only a limit is given; Equals treats it as a distinct
			// value, so LimitModifier(5) differs from LimitModifier(5, 0).
			offset = -1;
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
			var query = obj as LimitModifier;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				if (Limit.Equals(query.Limit))
				{
					return Offset.Equals(query.Offset);
				}
				else
				{
					return false;
				}
			}			
		}
	}
}
