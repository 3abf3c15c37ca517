/*
 * Wraps one condition as its negation and compares instances by the wrapped condition.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class NotQuery : QueryCondition
	{
		private QueryCondition baseQuery;

		public QueryCondition BaseQuery
		{
			get { return baseQuery; }
		}

		public NotQuery(QueryCondition baseQuery)
		{
			this.baseQuery = baseQuery;
		}

		public override int GetHashCode()
		{
			// The bitwise complement gives NotQuery(x) a different hash from x, while equal
			// wrapped conditions still give equal hashes.
			return ~BaseQuery.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var query = obj as NotQuery;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				return BaseQuery.Equals(query.BaseQuery);
			}
		}
	}
}
