using System;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Contains the field name and the sort direction.
    /// </summary>
    [Serializable]
    public sealed class SortField: IEquatable<SortField>
    {
        /// <summary>
        /// The sort direction.
        /// </summary>
        public enum SortOrder
        {
            Ascending,
            Descending,
        }

        private string[] fields;
        private string expression;
        private SortOrder sort;

        private SortFieldCallback localizationCallback;

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        public string[] Fields
        {
            get { return this.fields; }
        }

        /// <summary>
        /// Gets the sorting expression.
        /// </summary>
        /// <value>The sorting expression.</value>
        public string Expression
        {
            get { return this.expression; }
        }

        /// <summary>
        /// Gets the sort direction.
        /// </summary>
        /// <value>The sort direction.</value>
        public SortOrder Sort
        {
            get { return this.sort; }
        }

        /// <summary>
        /// Gets the localization callback to use instead of the defaults as configured in <see cref="SortFieldConfiguration.Default"/>.
        /// </summary>
        /// <value>The localization callback.</value>
        public SortFieldCallback LocalizationCallback
        {
            get { return localizationCallback; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortField"/> class based on the specified field name.
        /// </summary>
        /// <param name="field">The name of the field.</param>
        /// <param name="sort">The sort direction.</param>
        /// <param name="callback">The localization callback.</param>
		public SortField(string field, SortOrder sort = SortOrder.Ascending, SortFieldCallback callback = null)
        {
			this.fields = new string[] { field };
			// The field name is put in double quotes as an identifier; quotes inside the name are
			// not escaped.
			this.expression = "\"" + field + "\"";
            this.sort = sort;
            this.localizationCallback = callback;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortField"/> class based on the specified field name and expression.
        /// </summary>
        /// <param name="field">The name of the field.</param>
        /// <param name="expression">The sort expression.</param>
        /// <param name="sort">The sort direction.</param>
        /// <param name="callback">The localization callback.</param>
        public SortField(string field, string expression, SortOrder sort = SortOrder.Ascending, SortFieldCallback callback = null)
            : this(new string[] { field }, expression, sort, callback)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortField"/> class based on the specified field names and expression.
        /// </summary>
        /// <param name="fields">The field names.</param>
        /// <param name="expression">The sort expression.</param>
        /// <param name="sort">The sort direction.</param>
        /// <param name="callback">The localization callback.</param>
        public SortField(string[] fields, string expression, SortOrder sort = SortOrder.Ascending, SortFieldCallback callback = null)
        {
            this.fields = fields;
            this.expression = expression;
            this.sort = sort;
            this.localizationCallback = callback;
        }

        /// <summary>
        /// Reverses the sort direction.
        /// </summary>
        /// <summary>
        /// Compares two values of this field in its sort order; a null value sorts first.
        /// </summary>
        public int CompareValues(IComparable x, IComparable y)
        {
            int result = x == null ? (y == null ? 0 : -1) : y == null ? 1 : x.CompareTo(y);
            return Sort == SortOrder.Descending ? -result : result;
        }

        public SortField ReverseDirection()
        {
            // The new field shares the old one's field array, since the array is passed on and not
            // copied.
            return new SortField(this.fields, this.expression, this.sort == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending, this.localizationCallback);
        }

        /// <summary>The same field sorted in the given direction.</summary>
        public SortField WithDirection(SortOrder sort)
        {
            return new SortField(this.fields, this.expression, sort, this.localizationCallback);
        }

        #region Overrides (equality)

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Only the expression is hashed. That is consistent with Equals, since fields that are
            // equal always share an expression, but it throws if the expression is null.
            return this.expression.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Object"/>.
        /// </summary>
        /// <param name="obj"> The <see cref="Object"/> to compare with the current <see cref="Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="Object"/> is equal to the current <see cref="Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            SortField other = obj as SortField;
            return other != null && this.Equals(other, false);
        }

        /// <summary>
        /// Determines whether the specified <see cref="SortField"/> is equal to the current <see cref="SortField"/>.
        /// </summary>
        /// <param name="other"> The <see cref="SortField"/> to compare with the current <see cref="SortField"/>.</param>
        /// <returns>
        /// true if the specified <see cref="SortField"/> is equal to the current <see cref="SortField"/>; otherwise, false.
        /// </returns>
        public bool Equals(SortField other)
        {
            return Equals(other, false);
        }

        /// <summary>
        /// Determines whether the specified <see cref="SortField"/> is equal to the current <see cref="SortField"/>.
        /// </summary>
        /// <param name="other">The <see cref="SortField"/> to compare with the current <see cref="SortField"/>.</param>
        /// <param name="ignoreOrder">if set to <c>true</c>sort order is ignored in determing equality.</param>
        /// <returns>true if the specified <see cref="SortField"/> is equal to the current <see cref="SortField"/>; otherwise, false.</returns>
        public bool Equals(SortField other, bool ignoreOrder)
        {
            // The callbacks are compared with the delegate == operator, so equality needs the same
            // target and method, not just the same behaviour. Passing ignoreOrder lets one field
            // stand for its reversed form.
            return other != null && other.expression == this.expression && other.localizationCallback == this.localizationCallback && (ignoreOrder || other.sort == this.sort) && System.Linq.Enumerable.SequenceEqual(other.fields, this.fields);
        }
        #endregion
    }
}
