using System;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Contains an <see cref="QueryCondition"/> and optional modifiers for an <see cref="IRepository&lt;T&gt;"/> query.
    /// </summary>
    [Serializable]
    public class QueryDefinition
    {
        /// <summary>
        /// Represents a query that will return no results.
        /// </summary>
        public static readonly QueryDefinition NoneMatch = new QueryDefinition(null, new LimitModifier(0), null);

        private QueryCondition condition;
        private LimitModifier limitModifier;
        private OrderModifier orderModifier;

        /// <summary>
        /// Gets or sets the condition of the query.
        /// </summary>
        /// <value>The condition of the query.</value>
        public QueryCondition Condition
        {
            get { return this.condition; }
            set { this.condition = value; }
        }

        /// <summary>
        /// Gets or sets the limit of the query.
        /// </summary>
        /// <value>The limit of the query.</value>
        public LimitModifier Limit
        {
            get { return this.limitModifier; }
            set { this.limitModifier = value; }
        }
        
        /// <summary>
        /// Gets or sets the sort order of the query.
        /// </summary>
        /// <value>The order of the query.</value>
        public OrderModifier Order
        {
            get { return this.orderModifier; }
            set { this.orderModifier = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryDefinition"/> class.
        /// </summary>
        public QueryDefinition(QueryDefinition query)
        {
            this.condition = query.Condition;
            this.limitModifier = query.Limit;
            this.orderModifier = query.Order;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryDefinition"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="limitModifier">The limit.</param>
        /// <param name="orderModifier">The order.</param>
        public QueryDefinition(QueryCondition condition, LimitModifier limitModifier, OrderModifier orderModifier)
        {
            this.condition = condition;
            this.limitModifier = limitModifier;
            this.orderModifier = orderModifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryDefinition"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public QueryDefinition(QueryCondition condition)
        {
            this.condition = condition;
        }

        /// <summary>
        /// Merges the specified query definitions.
        /// </summary>
        /// <param name="a">The first <see cref="QueryDefinition"/>.</param>
        /// <param name="b">The second <see cref="QueryDefinition"/>.</param>
        public static QueryDefinition Merge(QueryDefinition a, QueryDefinition b)
        {
            // NoneMatch is compared by reference, so a separately built query with limit 0 does
            // not take this shortcut.
            if ((a == QueryDefinition.NoneMatch) || (b == QueryDefinition.NoneMatch))
            {
                return QueryDefinition.NoneMatch;
            }
            else if ((a == null) || (b == null))
            {
                // When only one side is present a shallow copy of it is returned, so the caller
                // may set its properties without changing the input. When both are null the
                // constructor dereferences null and throws.
                return new QueryDefinition(b != null ? b : a);
            }

            QueryCondition Condition;

            // Both conditions are joined in one BooleanQuery; a null on either side is dropped
            // rather than wrapped.
            if ((a.Condition != null) && (b.Condition != null))
            {
                Condition = new BooleanQuery(true, new QueryCondition[] { a.Condition, b.Condition });
            }
            else if (a.Condition != null)
            {
                Condition = a.Condition;
            }
            else
            {
                Condition = b.Condition;
            }

            LimitModifier LimitModifier;

            // Limit and order are not merged: a wins whenever it has one, and b is used only where
            // a has none.
            if (a.Limit != null)
            {
                LimitModifier = a.Limit;
            }
            else
            {
                LimitModifier = b.Limit;
            }

            OrderModifier OrderModifier;

            if (a.Order != null)
            {
                OrderModifier = a.Order;
            }
            else
            {
                OrderModifier = b.Order;
            }

            return new QueryDefinition(Condition, LimitModifier, OrderModifier);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // A null part adds 0 to the hash, so its bits do not change the result.
            return (this.Condition != null ? this.Condition.GetHashCode() : 0) ^ (this.Limit != null ? this.Limit.GetHashCode() : 0) ^ (this.Order != null ? this.Order.GetHashCode() : 0);   
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            QueryDefinition other = obj as QueryDefinition;

            if (other == null)
            {
                return base.Equals(obj);
            }

            // The static object.Equals makes null parts equal only to null parts and otherwise
            // defers to each part's own Equals.
            return Equals(this.Condition, other.Condition) && Equals(this.Limit, other.Limit) && Equals(this.Order, other.Order);
        }
    }
}
