namespace RenriVel.Storage.Query
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Query that matches a <see cref="QueryObject"/> property against a list.
    /// </summary>
    [Serializable]
    public class ListQuery : QueryCondition
    {
        private string name;
        private IEnumerable<string> values;

        /// <summary>
        /// Gets the name of the property that will be queried.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the values that will be processed.
        /// </summary>
        public IEnumerable<string> Values
        {
            get
            {
                return this.values;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ListQuery"/> class.
        /// </summary>
        /// <param name="name">The name of the property that will be queried.</param>
        /// <param name="values">The values that will be applied to the query.</param>
        public ListQuery(string name, IEnumerable<string> values)
        {
            this.name = name;
            this.values = values;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Values are combined with XOR, so the hash ignores order and equal pairs cancel,
            // while Equals compares in order; equal objects still always hash equally.
            int result = this.Name.GetHashCode();
            foreach (string value in this.values)
            {
                result ^= value.GetHashCode();
            }

            return result;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            ListQuery other = obj as ListQuery;
            if (other == null)
            {
                // Anything that is not a ListQuery falls back to the base equality.
                return base.Equals(obj);
            }
            else if (!this.Name.Equals(other.Name))
            {
                return false;
            }

            // The values are enumerated again on each call, so a lazy sequence gives consistent
            // results only if it repeats its items.
            return this.Values.SequenceEqual(other.Values);
        }
    }

    /// <summary>
    /// Query that matches a <see cref="QueryObject"/> property against a list.
    /// </summary>
    [Serializable]
    public class IntegerListQuery : QueryCondition
    {
        private string name;
        private IEnumerable<ulong> values;

        /// <summary>
        /// Gets the name of the property that will be queried.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the values that will be processed.
        /// </summary>
        public IEnumerable<ulong> Values
        {
            get
            {
                return this.values;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="IntegerListQuery"/> class.
        /// </summary>
        /// <param name="name">The name of the property that will be queried.</param>
        /// <param name="values">The values that will be applied to the query.</param>
        public IntegerListQuery(string name, IEnumerable<ulong> values)
        {
            this.name = name;
            this.values = values;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // XOR combination as in ListQuery: the hash ignores order and equal pairs cancel.
            int result = this.Name.GetHashCode();
            foreach (ulong value in this.values)
            {
                result ^= value.GetHashCode();
            }

            return result;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            IntegerListQuery other = obj as IntegerListQuery;
            if (other == null)
            {
                return base.Equals(obj);
            }
            else if (!this.Name.Equals(other.Name))
            {
                return false;
            }

            return this.Values.SequenceEqual(other.Values);
        }
    }
}
