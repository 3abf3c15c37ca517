using System;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Query based on the day of the year and not the year. This includes on a leap year on February 29. Used for repeating events.
    /// </summary>
    [Serializable]
    public class DayOfTheYearQuery : QueryCondition
    {
        string fieldName;
        long start;
        long end;
        bool inclusive;

        /// <summary>
        /// Gets the name of the field to query.
        /// </summary>
        /// <value>The name of the field.</value>
        public string FieldName
        {
            get { return fieldName; }
        }

        /// <summary>
        /// Gets the start value, starting with 0 on January 1 and ignoring the year.
        /// </summary>
        /// <value>The start.</value>
        public long Start
        {
            get { return start; }
        }

        /// <summary>
        /// Gets the end value, starting with 0 on January 1 and ignoring the year.
        /// </summary>
        /// <value>The end.</value>
        public long End
        {
            get { return end; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DayOfTheYearQuery"/> is inclusive.
        /// </summary>
        /// <value><c>true</c> if inclusive; otherwise, <c>false</c>.</value>
        public bool Inclusive
        {
            get { return inclusive; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DayOfTheYearQuery"/> class.
        /// </summary>
        /// <param name="fieldName">The name of the field to query.</param>
        /// <param name="start">The start value, starting with 0 on January 1 and ignoring the year.</param>
        /// <param name="end">The end value, starting with 0 on January 1 and ignoring the year.</param>
        public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end)
            : this(fieldName, DateTimeToDayOfTheYear(start), DateTimeToDayOfTheYear(end))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DayOfTheYearQuery"/> class.
        /// </summary>
        /// <param name="fieldName">The name of the field to query.</param>
        /// <param name="start">The start value, starting with 0 on January 1 and ignoring the year.</param>
        /// <param name="end">The end value, starting with 0 on January 1 and ignoring the year.</param>
        /// <param name="inclusive">If set to <c>true</c> if inclusive; otherwise, <c>false</c>.</param>
        public DayOfTheYearQuery(string fieldName, DateTime start, DateTime end, bool inclusive)
            : this(fieldName, DateTimeToDayOfTheYear(start), DateTimeToDayOfTheYear(end), inclusive)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DayOfTheYearQuery"/> class.
        /// </summary>
        /// <param name="fieldName">The name of the field to query.</param>
        /// <param name="start">The start value, starting with 0 on January 1 and ignoring the year.</param>
        /// <param name="end">The end value, starting with 0 on January 1 and ignoring the year.</param>
        public DayOfTheYearQuery(string fieldName, long start, long end)
            : this(fieldName, start, end, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DayOfTheYearQuery"/> class.
        /// </summary>
        /// <param name="fieldName">The name of the field to query.</param>
        /// <param name="start">The start value, starting with 0 on January 1 and ignoring the year.</param>
        /// <param name="end">The end value, starting with 0 on January 1 and ignoring the year.</param>
        public DayOfTheYearQuery(string fieldName, long start, long end, bool inclusive)
        {
            this.fieldName = fieldName;
            this.start = start;
            this.end = end;
            this.inclusive = inclusive;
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
        public override int GetHashCode()
        {
            // XOR of the four field hashes; a null FieldName throws NullReferenceException.
            return FieldName.GetHashCode() ^ Start.GetHashCode() ^ End.GetHashCode() ^ Inclusive.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">The <paramref name="obj"/> parameter is null.</exception>
        public override bool Equals(object obj)
        {
            // Objects of another type fall back to reference equality. A null FieldName on this
            // instance throws.
            DayOfTheYearQuery that = obj as DayOfTheYearQuery;
            if (that == null) return base.Equals(obj);
            if (this.FieldName.Equals(that.FieldName))
                if (this.Start.Equals(that.Start))
                    if (this.End.Equals(that.End))
                        return this.Inclusive.Equals(that.Inclusive);

            return false;
        }
    }
}
