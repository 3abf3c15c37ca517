using System;

namespace RenriVel.Import.Version6.SearchFolder;

/// <summary>
/// Represents a date query.
/// </summary>
[Serializable]
public class DateQuery : QueryCondition
{
	/// <summary>
	/// Describes a date range on one field; a single date is the range from that date to itself,
	/// inclusive.
	/// </summary>
	private string fieldName;
	private DateTime min;
	private DateTime max;
	private bool inclusive;

	/// <summary>
	/// Gets the name of the DB field for which the date should be checked.
	/// </summary>
	public string FieldName
	{
		get { return fieldName; }
	}

	/// <summary>
	/// Gets the minimum date that could match.
	/// </summary>
	public DateTime Min
	{
		get { return min; }
	}

	/// <summary>
	/// Gets the maximum date that could match.
	/// </summary>
	public DateTime Max
	{
		get { return max; }
	}

	/// <summary>
	/// Gets whether a date equal to <see cref="Min"/> or <see cref="Max"/> are considered to match.
	/// </summary>
	public bool Inclusive
	{
		get { return inclusive; }
	}

	/// <summary>
	/// Instantiates a new <see cref="DateQuery"/> object with a single date.
	/// </summary>
	public DateQuery(string fieldName, DateTime dateTime)
	{
		this.fieldName = fieldName;
		// Min and max are set to the same value with inclusive on, so only that exact instant
		// matches.
		this.min = dateTime;
		this.max = dateTime;
		this.inclusive = true;
	}

	/// <summary>
	/// Instantiates a new <see cref="DateQuery"/> object with a date range.
	/// </summary>
	public DateQuery(string fieldName, DateTime min, DateTime max)
	{
		this.fieldName = fieldName;
		this.min = min;
		this.max = max;
		this.inclusive = true;
	}

	/// <summary>
	/// Instantiates a new <see cref="DateQuery"/> object with a date range.
	/// </summary>
	public DateQuery(string fieldName, DateTime min, DateTime max, bool inclusive)
	{
		this.fieldName = fieldName;
		this.min = min;
		this.max = max;
		this.inclusive = inclusive;
	}

	/// <inheritdoc />
	public override int GetHashCode()
	{
		// Swapping min and max gives the same hash, which is allowed because Equals still tells
		// them apart.
		return FieldName.GetHashCode() ^ Min.GetHashCode() ^ Max.GetHashCode() ^ Inclusive.GetHashCode();
	}

	/// <inheritdoc />
	public override bool Equals(object? obj)
	{
		if (obj is not DateQuery other)
			return base.Equals(obj);

		// DateTime equality compares ticks only, so the same ticks with different kinds count as
		// equal.
		if (FieldName.Equals(other.FieldName) && Min.Equals(other.Min) && Max.Equals(other.Max) && Inclusive.Equals(other.Inclusive))
			return true;

		return false;
	}
}
