/*
 * Holds a list of child conditions and a matchBoth flag, and compares by value: two instances are
 * equal when they have the same flag and the same children in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class BooleanQuery : QueryCondition
	{
		private List<QueryCondition> queries;
		private bool matchBoth;

		public List<QueryCondition> Queries
		{
			get { return queries; }
		}

		public bool MatchBoth
		{
			get { return matchBoth; }
		}

		public BooleanQuery(bool matchBoth, List<QueryCondition> queries)
		{
			this.matchBoth = matchBoth;
			// Keeps the caller's list itself, so later changes to that list show through Queries.
			this.queries = queries;
		}

		public BooleanQuery(bool matchBoth, params QueryCondition[] queries)
		{
			this.matchBoth = matchBoth;
			// The params array is copied into a new list here.
			this.queries = new List<QueryCondition>(queries);
		}

		public override int GetHashCode()
		{
			// XOR of the child hashes ignores their order while Equals does not; equal instances
			// still get equal hashes.
			int hashCode = MatchBoth.GetHashCode();

			foreach (QueryCondition query in Queries)
			{
				hashCode ^= query.GetHashCode();
			}

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			var query = obj as BooleanQuery;

			if (query == null)
			{
				// Falls back to reference equality, which is false for null or for any object that
				// is not a BooleanQuery.
				return base.Equals(obj);
			}
			else
			{
				if (MatchBoth != query.MatchBoth || Queries.Count != query.Queries.Count)
				{
					return false;
				}
				else
				{
					return Queries.SequenceEqual(query.Queries);
				}
			}
		}


	}
}
