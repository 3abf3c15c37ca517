using System;
using System.Linq;
using RenriVel.Importers.Version6.SearchFolder;

namespace RenriVel.Import.Version6.SearchFolder;

/// <summary>
/// Represents a search folder sort field that is used by the sorting
/// and filtering logic.
/// </summary>
[Serializable]
public sealed class SortField : IEquatable<SortField>
{
    private string[] fields;
    private string expression;
    private SortOrder sort;
    private SortFieldCallback localizationCallback;

	/// <summary>
	/// Gets the fields that are included in this sort field.
	/// </summary>
	public string[] Fields => fields;
	/// <summary>
	/// Gets the sort field expression that is used to extract a key that is used for
	/// sorting and filtering the items in a search folder.
	/// </summary>
	public string Expression => expression;
	/// <summary>
	/// Gets the sort direction that is to be applied when sorting search folder items
	/// on this sort field.
	/// </summary>
	public SortOrder Sort => sort;
	/// <summary>
	/// Gets the localization callback that is used to convert the sort field into
	/// human readable form.
	/// </summary>
	public SortFieldCallback LocalizationCallback => localizationCallback;

	/// <summary>
    /// Creates a new instance of the <see cref="SortField"/> class.
    /// </summary>
    /// <param name="field">The field or expression to sort on.</param>
    /// <param name="sort">The sort order to apply when sorting on the field.</param>
    public SortField(string field, SortOrder sort)
    {
        this.fields = new string[] { field };
        // The single-field constructors wrap the field name in double quotes, so a field named
        // Subject yields the expression "Subject" including the quotes; an unquoted expression
        // passed to the other constructors will not compare equal to it.
        this.expression = "\"" + field + "\"";
        this.sort = sort;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="SortField"/> class.
    /// </summary>
    /// <param name="field">The expression field.</param>
    /// <param name="expression">The expression to sort on.</param>
    /// <param name="sort">The sort order to apply when sorting on the field.</param>
    public SortField(string field, string expression, SortOrder sort)
        : this(new string[] { field }, expression, sort)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="SortField"/> class.
    /// </summary>
    /// <param name="fields">The expression fields.</param>
    /// <param name="expression">The expression to sort on.</param>
    /// <param name="sort">The sort order to apply when sorting on the field.</param>
    public SortField(string[] fields, string expression, SortOrder sort)
    {
        this.fields = fields;
        this.expression = expression;
        this.sort = sort;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="SortField"/> class.
    /// </summary>
    public SortField(string field, SortOrder sort, SortFieldCallback localizationCallback)
        : this(field, sort)
    {
        this.localizationCallback = localizationCallback;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="SortField"/> class.
    /// </summary>
    public SortField(string field, string expression, SortOrder sort, SortFieldCallback localizationCallback)
        : this(field, expression, sort)
    {
        this.localizationCallback = localizationCallback;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="SortField"/> class.
    /// </summary>
    public SortField(string[] fields, string expression, SortOrder sort, SortFieldCallback localizationCallback)
        : this(fields, expression, sort)
    {
        this.localizationCallback = localizationCallback;
    }

    /// <summary>
    /// Reverses the direction of the current sort field.
    /// </summary>
    public SortField ReverseDirection()
    {
        // The reversed field keeps the same fields, expression and callback, so it compares equal
        // to this one only when Equals is called with ignoreOrder set.
        return new SortField(fields, expression, sort == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending, localizationCallback);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Hashing only the expression keeps equal instances on equal hash codes, since Equals also
        // requires equal expressions; fields that differ only in order, callback or field list
        // collide but stay unequal.
        return expression.GetHashCode();
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="obj">An object to compare with this object.</param>
    public override bool Equals(object obj)
    {
        if (obj is SortField other)
        {
            return Equals(other);
        }

        return false;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals(SortField other)
    {
        return Equals(other, false);
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <param name="ignoreOrder">Do not check sort order.</param>
    public bool Equals(SortField other, bool ignoreOrder)
    {
        // The callback is compared as a delegate, so two fields built with different callback
        // instances are unequal even when their expressions match.
        if (other != null &&
            other.expression == expression &&
#pragma warning disable CA1416 // Validate platform compatibility
            other.localizationCallback == localizationCallback)
#pragma warning restore CA1416 // Validate platform compatibility
        {
            // With ignoreOrder set, an ascending and a descending field on the same expression
            // count as equal.
            if (ignoreOrder || other.sort == sort)
            {
                // Fields are compared element by element in order, so the same names in a
                // different order make the sort fields unequal; a null fields array on either side
                // throws here.
                return other.fields.SequenceEqual(fields);
            }
        }

        return false;
    }

    #region SortOrder

    /// <summary>
    /// Defines the available sort orders in the sort field.
    /// </summary>
    [Serializable]
    public enum SortOrder
    {
        /// <summary>
        /// Ascending order from low to high.
        /// </summary>
        Ascending,
        /// <summary>
        /// Descending order from high to low.
        /// </summary>
        Descending
    }

    #endregion
}

/// <summary>
/// Represents a query TRUE condition.
/// </summary>
[Serializable]
public class TrueQuery : QueryCondition
{
    /// <summary>
    /// Creates a new instance of the <see cref="TrueQuery"/> class.
    /// </summary>
    public TrueQuery()
    {
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        // A fixed hash code matches the rule in Equals that every TrueQuery equals every other
        // TrueQuery.
        return 1799342478;
    }

    /// <summary>
    /// Determines whether the specified object is equal to this instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        // Falling back to the base comparison lets a non-TrueQuery object still count as equal if
        // QueryCondition says so.
        return ((obj is TrueQuery) || base.Equals(obj));
    }
}
