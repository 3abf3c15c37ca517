/*
 * Wraps another condition to negate it; equality compares the wrapped conditions.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class NotQuery
		: QueryCondition
	{
		private QueryCondition baseQuery;

		public QueryCondition BaseQuery
		{
			get
			{
				return baseQuery;
			}
		}

		public NotQuery(QueryCondition baseQuery)
		{
			this.baseQuery = baseQuery;
		}

		public override int GetHashCode()
		{
			// The bitwise complement keeps NotQuery(x) from hashing like x itself.
			return ~BaseQuery.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is NotQuery other))
				return base.Equals(obj);

			return BaseQuery.Equals(other.BaseQuery);
		}
	}
}
