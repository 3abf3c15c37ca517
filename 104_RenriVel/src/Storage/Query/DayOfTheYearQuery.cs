using System;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Query based on the day of the year and not the year. This includes on a leap year on February 29. Used for repeating events.
    /// </summary>
    /// <summary>
    /// Matches a date field by its day of the year, ignoring the year (birthdays, anniversaries).
    /// The bounds are dates whose year does not matter; an open bound is DateTime.MinValue (lower)
    /// or DateTime.MaxValue (upper). Day numbers run on a 366-day scale (see
    /// DateTimeToDayOfTheYear), where -1 stands for an open bound.
    /// </summary>
    [Serializable]
    public class DayOfTheYearQuery : DateQuery
    {
        /// <summary>
        /// Every constructor builds a day-of-the-year comparison, which the repositories match by
        /// day number rather than by full date.
        /// </summary>
        public bool IsDateOfTheYear { get; } = true;

        public long Start => this.Min == DateTime.MinValue ? -1 : DateTimeToDayOfTheYear(this.Min);

        public long End => this.Max == DateTime.MaxValue ? -1 : DateTimeToDayOfTheYear(this.Max);

        public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end)
            : this(fieldName, start, end, true)
        {
        }

        public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end, bool inclusive)
            : base(fieldName, start, end, inclusive)
        {
        }

        public DayOfTheYearQuery(string fieldName, long start, long end)
            : this(fieldName, start, end, true)
        {
        }

        public DayOfTheYearQuery(string fieldName, long start, long end, bool inclusive)
            : base(fieldName, DayOfYearToDateTime(start), end < 0 ? DateTime.MaxValue : DayOfYearToDateTime(end), inclusive)
        {
        }

        /// <summary>
        /// Converts a date time to an integer that represents the day of the year, which ignores leap years.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns></returns>
        /// <remarks>
        /// The returned value will be the address of the day within the year, starting with 0 on January 1 and ignoring the year.
        /// </remarks>
        /// <returns></returns>
        public static long DateTimeToDayOfTheYear(DateTime dateTime)
        {
            // Only the kind is changed; the date and time values are kept and no time-zone
            // conversion takes place.
            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Local);

            long dayOfYear = dateTime.DayOfYear;

            // In a non-leap year dates from March 1 on keep their 1-based DayOfYear, which leaves
            // the slot for February 29 free. March 1 has DayOfYear 60 and gives 60 in any year,
            // while January 1 gives 0 and February 29 gives 59.
            if (!DateTime.IsLeapYear(dateTime.Year) && (dayOfYear >= 60)) return dayOfYear;

            return dayOfYear - 1;
        }

        /// <summary>
        /// Converts from a day of the year to a DateTime that represents the day of the year, which ignores leap years.
        /// </summary>
        /// <param name="dayOfYear">The day of year.</param>
        /// <returns></returns>
        /// <remarks>
        /// The returned value will be converted from an address of the day within the year, starting with 0 on January 1 and ignoring the year.
        /// The year will always be 2000, so be sure to ignore it.
        /// </remarks>
        /// <returns></returns>
        public static DateTime DayOfYearToDateTime(long dayOfYear)
        {
            // A negative day number has no date and maps to DateTime.MinValue.
            if (dayOfYear < 0)
            {
                return DateTime.MinValue;
            }

            // 2000 is a leap year, so this reverses the 366-day scale: 59 gives February 29 and 60
            // gives March 1. Values above 365 run into 2001.
            return new DateTime(2000, 1, 1).AddDays(dayOfYear);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
    }
}
