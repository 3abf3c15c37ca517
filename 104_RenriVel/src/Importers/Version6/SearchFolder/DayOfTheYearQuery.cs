/*
 * Describes a range of days of the year on a named field. Days are stored as zero-based indexes on
 * a leap-year calendar, so dates from any year map onto one scale. The DateTime constructors
 * convert with DateTimeToDayOfTheYear, and DayOfYearToDateTime maps an index back to a date in
 * 2000.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class DayOfTheYearQuery : QueryCondition
	{
		private string fieldName;
		private long start;
		private long end;
		private bool inclusive;

		public string FieldName
		{
			get { return fieldName; }
		}

		public long Start
		{
			get { return start; }
		}

		public long End
		{
			get { return end; }
		}

		public bool Inclusive
		{
			get { return inclusive; }
		}
		
		public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end)
			: this(fieldName, DateTimeToDayOfTheYear(start), DateTimeToDayOfTheYear(end))
		{
		}

		public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end, bool inclusive)
			: this(fieldName, DateTimeToDayOfTheYear(start), DateTimeToDayOfTheYear(end), inclusive)
		{
		}

		/// <summary>
		/// Leaving out inclusive makes the range inclusive.
		/// </summary>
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
			dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
			long value = dateTime.DayOfYear;

			// Shifts to a leap-year index. Jan 1 gives 0. In a common year March 1 (DayOfYear 60)
			// stays 60, and in a leap year March 1 (61) also gives 60, so 59 is left for Feb 29
			// only.
			if (!DateTime.IsLeapYear(dateTime.Year) && value >= 60)
			{
				return value;
			}
			else
			{
				return value - 1;
			}
		}

		public static DateTime DayOfYearToDateTime(long dayOfYear)
		{
			// Negative indexes yield DateTime.MinValue instead of a date.
			if (dayOfYear < 0)
			{
				return DateTime.MinValue;
			}

			// 2000 is a leap year, so index 59 gives Feb 29 and 60 gives March 1, which reverses
			// DateTimeToDayOfTheYear.
			return new DateTime(2000, 1, 1).AddDays(dayOfYear);
		}

		public override int GetHashCode()
		{
			return FieldName.GetHashCode() ^ Start.GetHashCode() ^ End.GetHashCode() ^ Inclusive.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var query = obj as DayOfTheYearQuery;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				if (FieldName.Equals(query.FieldName))
				{
					if (Start.Equals(query.Start))
					{
						if (End.Equals(query.End))
						{
							return Inclusive.Equals(query.Inclusive);
						}
					}
				}

				return false;
			}
		}
	}
}
