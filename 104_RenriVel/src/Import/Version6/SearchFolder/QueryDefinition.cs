/*
 * Bundles a search condition with an optional limit and ordering, and Merge combines two
 * definitions into one. The copy constructor shares the same condition and modifier instances
 * rather than cloning them.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class QueryDefinition
	{
		/// <summary>
		/// Sentinel with no condition and a limit of 0. Merge recognizes it only by reference, so
		/// an equal-valued copy is not treated as it.
		/// </summary>
		public static readonly QueryDefinition NoneMatch = new QueryDefinition(null, new LimitModifier(0), null);

		private QueryCondition condition;
		private LimitModifier limitModifier;
		private OrderModifier orderModifier;

		public QueryCondition Condition
		{
			get
			{
				return condition;
			}
			set
			{
				condition = value;
			}
		}

		public LimitModifier Limit
		{
			get
			{
				return limitModifier;
			}
			set
			{
				limitModifier = value;
			}
		}

		public OrderModifier Order
		{
			get
			{
				return orderModifier;
			}
			set
			{
				orderModifier = value;
			}
		}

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

		/// <summary>
		/// Limit and order stay null here.
		/// </summary>
		public QueryDefinition(QueryCondition condition)
		{
			this.condition = condition;
		}

		public static QueryDefinition Merge(QueryDefinition a, QueryDefinition b)
		{
			if (a == NoneMatch || b == NoneMatch)
				return NoneMatch;

			if (a == null || b == null)
				return new QueryDefinition(b ?? a);

			QueryCondition conditionM;
			// When both have conditions they are joined in one BooleanQuery; otherwise whichever
			// is set is used, or null.
			if (a.Condition != null && b.Condition != null)
				conditionM = new BooleanQuery(true, new QueryCondition[] { a.Condition, b.Condition });
			else if (a.Condition != null)
				conditionM = a.Condition;
			else
				conditionM = b.Condition;

			LimitModifier limitM;
			// Limit and order each take a's value when set and b's otherwise, so a with limit 10
			// and b with limit 5 merge to 10.
			if (a.Limit != null)
				limitM = a.Limit;
			else
				limitM = b.Limit;

			OrderModifier orderM;
			if (a.Order != null)
				orderM = a.Order;
			else
				orderM = b.Order;

			return new QueryDefinition(conditionM, limitM, orderM);
		}

		public override int GetHashCode()
		{
			return (Condition != null ? Condition.GetHashCode() : 0) ^
				(Limit != null ? Limit.GetHashCode() : 0) ^
				(Order != null ? Order.GetHashCode() : 0);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is QueryDefinition other))
				return base.Equals(obj);

			// Object.Equals lets a null part match only another null part.
			return Object.Equals(Condition, other.Condition) && Object.Equals(Limit, other.Limit) && Object.Equals(Order, other.Order);
		}
	}
}
