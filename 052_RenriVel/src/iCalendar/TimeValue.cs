using System;
using iCal = RenriVel.Resources.iCalendar;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents a calendar time value.
    /// </summary>
    public sealed class TimeValue : Value
    {
        /// <summary>
        ///     A storage for the <see cref="TimeData"/>.
        /// </summary>
        DateTime cachedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeValue"/> class.
        /// </summary>
        public TimeValue(DateTime data)
        {
            // The setter builds the HHmmss text and the cache together.
            TimeData = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeValue"/> class.
        /// </summary>
        public TimeValue(string data)
            : base(data)
        {

        }

        /// <summary>
        /// Gets or sets the time value.
        /// </summary>
        public DateTime TimeData
        {
            get
            {
                return cachedValue;
            }
            set
            {
                // Only the time of day is kept, and a UTC kind adds a trailing "Z". For example,
                // 09:05:03 UTC gives "090503Z".
                data = value.ToString("HHmmss");
                if (value.Kind == DateTimeKind.Utc)
                    data += "Z";
                cachedValue = value;
            }
        }

        /// <summary>
        /// Parses the time from data.
        /// </summary>
        protected override void CacheValue()
        {
            // The date is fixed at 1/1/1 and only hours, minutes and seconds are read. Text
            // shorter than six characters or with non-digits ends up as a FormatException.
            try
            {
                //	Caches the Value.
                cachedValue = new DateTime(1, 1, 1
                    , Convert.ToInt32(data.Substring(0, 2))
                    , Convert.ToInt32(data.Substring(2, 2))
                    , Convert.ToInt32(data.Substring(4, 2))
                    , data.EndsWith("Z") ? DateTimeKind.Utc : DateTimeKind.Unspecified);
            }
            catch (Exception)
            {
                // Every parse error is turned into one FormatException that includes the bad text.
                throw new FormatException(iCal.ValueTypes.InvalidTimeValue + " (" + data + ")");
            }
        }

        /// <summary>
        /// Indicates whether the current value is equal to another object value.
        /// </summary>
        /// <param name="obj">An object to compare with this value.</param>
        /// <returns><c>true</c> if the current value is equal to the value parameter; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // DateTime equality ignores Kind, so "120000Z" and "120000" are equal here even though
            // their Data differs.
            if (obj is TimeValue)
                return (obj as TimeValue).TimeData == TimeData;
            else return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="TimeValue"/>.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this <see cref="TimeValue"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses TimeData, the same value Equals compares.
            return TimeData.GetHashCode();
        }


        /// <summary>
        /// Creates another instance of this value with the same data.
        /// </summary>
        public override object Clone()
        {
            // The clone reparses the text, which keeps the Kind given by the "Z" suffix.
            return new TimeValue(data);
        }
    }
}
