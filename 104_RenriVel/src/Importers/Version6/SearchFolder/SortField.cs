using System;
using System.Linq;

namespace RenriVel.Importers.Version6.SearchFolder
{
	/// <summary>
	/// Equality covers the expression, the callback, the field list and, unless ignoreOrder is set,
	/// the sort direction. The hash uses the expression alone.
	/// </summary>
	[Serializable]
	public sealed class SortField : IEquatable<SortField>
	{
		public enum SortOrder { Ascending = 0, Descending = 1 }

		private string[] fields;
		private string expression;
		private SortOrder sort;

		private SortFieldCallback localizationCallback;

		#region Properties

		public string[] Fields { get { return fields; } }
		public string Expression { get { return expression; } }
		public SortOrder Sort { get { return sort; } }

		public SortFieldCallback LocalizationCallback { get { return localizationCallback; } }

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a SortField for the named field of the specified
		/// sort order.
		/// </summary>
		/// <param name="field">The field to sort on.  Should be invariant
		/// under analysis, and should not be a localized string.</param>
		public SortField(string field, SortOrder sort)
		{
			this.fields = new string[] { field };
			// The single-field form quotes the field, so "Subject" gives the expression
			// "\"Subject\"". It is therefore not equal to a SortField built with the expression
			// "Subject" for the same field.
			this.expression = "\"" + field + "\"";
			this.sort = sort;
		}

		/// <summary>
		/// Creates a SortField for the named field and custom expression of
		/// the specified sort order.
		/// </summary>
		/// <param name="field">The field to sort on.  Should be invariant
		/// under analysis, and should not be a localized string.</param>
		/// <param name="expression">An appropriate expression on the named
		/// field in the search index.  If the field is the name of such a
		/// field, this class may also be instanced by a different constructor.
		/// This field may support dynamic generation, and thus existence in the
		/// search index is not guaranteed.</param>
		public SortField(string field, string expression, SortOrder sort)
			: this(new string[] { field }, expression, sort)
		{
		}

		public SortField(string[] fields, string expression, SortOrder sort)
		{
			// The array is stored by reference, not copied. Later changes to the caller's array
			// change Fields and the result of Equals.
			this.fields = fields;
			this.expression = expression;
			this.sort = sort;
		}

		/// <summary>
		/// Creates a SortField for the named field of the specified
		/// sort order, and calls the specified callback to localize the
		/// field.
		/// </summary>
		/// <param name="field">The field to sort on.  Should be invariant
		/// under analysis, and should not be a localized string unless
		/// the provided callback can MAP it to a corresponding universal
		/// asset.</param>
		/// <param name="localizationCallback">A callback that will be
		/// passed each field to be added to a filter constraint.
		/// The callback should return the invariant string if the field
		/// should not be localized.</param>
		public SortField(string field, SortOrder sort, SortFieldCallback localizationCallback)
			: this(field, sort)
		{
			this.localizationCallback = localizationCallback;
		}

		/// <summary>
		/// Creates a SortField for the named field and custom expression of
		/// the specified sort order, and calls the specified callback to
		/// localize the field.
		/// </summary>
		/// <param name="field">The field to sort on.  Should be invariant
		/// under analysis, and should not be a localized string unless
		/// the provided callback can MAP it to a corresponding universal
		/// asset.</param>
		/// <param name="expression">An appropriate expression on the named
		/// field in the search index.  If the field is the name of such a
		/// field, this class may also be instanced by a different constructor.
		/// This field may support dynamic generation, and thus existence in the
		/// search index is not guaranteed.</param>
		/// <param name="localizationCallback">A callback that will be
		/// passed each field to be added to a filter constraint.
		/// The callback should return the invariant string if the field
		/// should not be localized.</param>
		public SortField(string field, string expression, SortOrder sort, SortFieldCallback localizationCallback)
			: this(field, expression, sort)
		{
			this.localizationCallback = localizationCallback;
		}

		public SortField(string[] fields, string expression, SortOrder sort, SortFieldCallback localizationCallback)
			: this(fields, expression, sort)
		{
			this.localizationCallback = localizationCallback;
		}

		#endregion

		/// <summary>
		/// The new instance shares this one's field array and callback. Reversing twice gives an
		/// instance equal to the original.
		/// </summary>
		public SortField ReverseDirection()
		{
			return new SortField(fields, expression,
				sort == SortOrder.Ascending
				? SortOrder.Descending
				: SortOrder.Ascending,
				localizationCallback);
		}

		#region Overriden/Implements Members

		/// <summary>
		/// Only the expression is hashed, so the two directions of one sort always collide. This
		/// still agrees with Equals, because equal instances share an expression. The expression
		/// must be non-null here.
		/// </summary>
		public override int GetHashCode()
		{
			return expression.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var constraint = obj as SortField;

			return
				constraint != null &&
				Equals(constraint, ignoreOrder: false);
		}

		public bool Equals(SortField other)
		{
			return Equals(other, ignoreOrder: false);
		}

		/// <summary>
		/// The callbacks are compared with delegate equality. The fields must match element by
		/// element in the same order. ignoreOrder relaxes only the sort direction.
		/// </summary>
		public bool Equals(SortField other, bool ignoreOrder)
		{
			if (other != null && other.expression == expression && other.localizationCallback == localizationCallback)
				if (ignoreOrder || other.sort == sort)
					return other.fields.SequenceEqual(fields);

			return false;
		}

		#endregion
	}
}
