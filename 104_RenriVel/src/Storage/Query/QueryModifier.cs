using System;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Modifies the results of a query.
    /// </summary>
    [Serializable]
    public class QueryModifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryModifier"/> class.
        /// </summary>
        protected QueryModifier()
        {
        }
    }

    /// <summary>
    /// Limits the number of items in a query result.
    /// </summary>
    [Serializable]
    public class LimitModifier : QueryModifier
    {
        private int limit;
        private int offset;

        /// <summary>
        /// The maximum number of items the query result should have.
        /// </summary>
        public int Limit { get { return this.limit; } }

        /// <summary>
        /// The number of items that are skipped at the beginning of the query result.
        /// </summary>
        public int Offset { get { return this.offset; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitModifier"/> class.
        /// </summary>
        /// <param name="limit">The limit.</param>
        public LimitModifier(int limit)
        {
            this.limit = limit;
            // An offset of -1 marks that none was given, unlike 0, which is an explicit offset and
            // a different value for Equals.
            this.offset = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitModifier"/> class.
        /// </summary>
        /// <param name="limit">The limit.</param>
        /// <param name="offset">The offset.</param>
        public LimitModifier(int limit, int offset)
        {
            this.limit = limit;
            this.offset = offset;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR means that Limit 5, Offset 3 and Limit 3, Offset 5 share a hash; Equals still
            // tells them apart.
            return this.Limit.GetHashCode() ^ this.Offset.GetHashCode();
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
            LimitModifier other = obj as LimitModifier;

            if (other == null)
            {
                // For any other type this falls back to reference equality, which is false.
                return base.Equals(obj);
            }

            if (this.Limit.Equals(other.Limit))
            {
                return this.Offset.Equals(other.Offset);
            }

            return false;
        }
    }

    /// <summary>
    /// Sorts the item in a query result.
    /// </summary>
    [Serializable]
    public class OrderModifier : QueryModifier
    {
        private SortField[] fields;

        /// <summary>
        /// Gets the sorting fields.
        /// </summary>
        /// <value>The fields.</value>
        public SortField[] Fields
        {
            get { return fields; }
        }

        public OrderModifier(SortField field)
        {
            // Wraps a single field in a new one-element array.
            this.fields = new SortField[] { field };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderModifier"/> class.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public OrderModifier(params SortField[] fields)
        {
            // The caller's array is stored, not copied, so later changes to it change this
            // modifier and its hash.
            this.fields = fields;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            int hash = 0;
            foreach (SortField field in this.fields)
            {
                // XOR ignores order in the hash, though Equals does not: fields A then B and B
                // then A hash alike and still differ. Since SortField hashes only its expression,
                // two fields with the same expression cancel to 0.
                hash = (hash ^ field.GetHashCode());
            }
            return hash; 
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
            OrderModifier other = obj as OrderModifier;

            if (other == null)
            {
                return base.Equals(obj);
            }

            // Fields must match one by one in the same order.
            return System.Linq.Enumerable.SequenceEqual(this.Fields, other.Fields);
        }

    }
}
