/*
 * Describes a search condition on a named field that matches a span of days of the year, whatever
 * the year. DateTimeToDayOfTheYear maps a date to a zero-based index laid out as in a leap year.
 * DayOfYearToDateTime maps an index back onto a date in 2000, so the two round-trip.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class DayOfTheYearQuery
		: QueryCondition
	{
		private string fieldName;
		private long start;
		private long end;
		private bool inclusive;

		public string FieldName
		{
			get
			{
				return fieldName;
			}
		}

		public long Start
		{
			get
			{
				return start;
			}
		}

		public long End
		{
			get
			{
				return end;
			}
		}

		public bool Inclusive
		{
			get
			{
				return inclusive;
			}
		}

		public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end)
			: this(fieldName, DateTimeToDayOfTheYear(start), DateTimeToDayOfTheYear(end))
		{
		}

		public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end, bool inclusive)
			: this(fieldName, DateTimeToDayOfTheYear(start), DateTimeToDayOfTheYear(end), inclusive)
		{
		}

		public DayOfTheYearQuery(string fieldName, long start, long end)
			: this(fieldName, start, end, true)
		{
		}

		public DayOfTheYearQuery(string fieldName, long start, long end, bool inclusive)
		{
			this.fieldName = fieldName;
			this.start = start;
			this.end = end;
			this.inclusive = inclusive;
		}

		public static long DateTimeToDayOfTheYear(DateTime dateTime)
		{
			// Only relabels the kind without shifting the clock time, so the calendar date read
			// below is unchanged.
			dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Local);

			long days = dateTime.DayOfYear;
			// Non-leap dates from March 1 keep their one-based day so index 59 stays reserved for
			// February 29: March 1 is 60 in every year, February 28 of a non-leap year gives 58,
			// and February 29 gives 59.
			if (!DateTime.IsLeapYear(dateTime.Year) && days >= 60)
			{
				return days;
			}

			return days - 1;
		}

		public static DateTime DayOfYearToDateTime(long dayOfYear)
		{
			if (dayOfYear < 0)
			{
				return DateTime.MinValue;
			}

			// 2000 is a leap year, so 59 gives February 29 and 60 gives March 1.
			return (new DateTime(2000, 1, 1)).AddDays(dayOfYear);
		}

		public override int GetHashCode()
		{
			return FieldName.GetHashCode() ^ Start.GetHashCode() ^ End.GetHashCode() ^ Inclusive.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is DayOfTheYearQuery other))
				return base.Equals(obj);

			if (FieldName.Equals(other.FieldName) && Start.Equals(other.Start) && End.Equals(other.End) &&
				Inclusive.Equals(other.Inclusive))
				return true;

			return false;
		}
	}
}
