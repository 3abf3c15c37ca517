/*
 * Bundles a condition with optional limit and order modifiers into one query, and Merge combines
 * two such queries into one. NoneMatch is a shared instance with no condition and a limit of zero.
 * Merge returns it whenever either input is that instance.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class QueryDefinition
	{
		private QueryCondition condition;
		private LimitModifier limitModifier;
		private OrderModifier orderModifier;

		public QueryCondition Condition
		{
			get { return condition; }
			set { condition = value; }
		}
		
		public LimitModifier Limit
		{
			get { return limitModifier; }
			set { limitModifier = value; }
		}

		public OrderModifier Order
		{
			get { return orderModifier; }
			set { orderModifier = value; }
		}

		/// <summary>
		/// Shallow copy: the condition and modifier objects are shared, not cloned.
		/// </summary>
		public QueryDefinition(QueryDefinition query)
		{
			condition = query.Condition;
			limitModifier = query.Limit;
			orderModifier = query.Order;
		}

		public QueryDefinition(QueryCondition condition, LimitModifier limitModifier, OrderModifier orderModifier)
		{
			this.condition = condition;
			this.limitModifier = limitModifier;
			this.orderModifier = orderModifier;
		}

		public QueryDefinition(QueryCondition condition)
		{
			// Limit and order stay null.
			this.condition = condition;
		}

		public static QueryDefinition Merge(QueryDefinition a, QueryDefinition b)
		{
			// Compared by reference, so only the NoneMatch instance itself short-circuits; an
			// equal but separate definition does not.
			if (a == NoneMatch || b == NoneMatch)
			{
				return NoneMatch;
			}

			if (a == null || b == null)
			{
				// When one side is null, a shallow copy of the other is returned.
				return new QueryDefinition(b ?? a);
			}

			QueryCondition condition;
			if (a.Condition != null && b.Condition != null)
			{
				// Both conditions are wrapped in a BooleanQuery with matchBoth set to true, a's
				// condition first.
				condition = new BooleanQuery(true, a.Condition, b.Condition);
			}
			else if (a.Condition != null)
			{
				condition = a.Condition;
			}
			else
			{
				condition = b.Condition;
			}

			LimitModifier limit;
			if (a.Limit != null)
			{
				// a's limit and order take precedence, and b's fill in only where a has none. For
				// example, a with condition C1 and limit L plus b with C2 and order O give
				// BooleanQuery(true, C1, C2), L and O.
				limit = a.Limit;
			}
			else
			{
				limit = b.Limit;
			}

			OrderModifier order;
			if (a.Order != null)
			{
				order = a.Order;
			}
			else
			{
				order = b.Order;
			}

			return new QueryDefinition(condition, limit, order);
		}

		public static readonly QueryDefinition NoneMatch = new QueryDefinition(null, new LimitModifier(0), null);

		public override int GetHashCode()
		{
			return (Condition != null ? Condition.GetHashCode() : 0) ^
				(Limit != null ? Limit.GetHashCode() : 0) ^
				(Order != null ? Order.GetHashCode() : 0);
		}

		public override bool Equals(object obj)
		{
			var query = obj as QueryDefinition;

			if (query == null)
			{
				return base.Equals(obj);
			}

			// The static object.Equals handles null parts, so two definitions that both have a
			// null Order still compare equal.
			return Equals(Condition, query.Condition)
				&& Equals(Limit, query.Limit)
				&& Equals(Order, query.Order);
		}
	}
}
