using System;
using iCal = RenriVel.Resources.iCalendar;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents an UTC offset value.
    /// </summary>
    public sealed class UTCOffsetValue : Value
    {
        /// <summary>
        ///     A storage for <see cref="OffsetData"/>.
        /// </summary>
        TimeSpan cachedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="UTCOffsetValue"/> class.
        /// </summary>
        public UTCOffsetValue(TimeSpan data)
        {
            // The setter writes the text form and fills the cache.
            OffsetData = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UTCOffsetValue"/> class.
        /// </summary>
        public UTCOffsetValue(string data)
            : base(data)
        {

        }

        /// <summary>
        /// Gets or sets the total offset value that this value is holding.
        /// </summary>
        public TimeSpan OffsetData
        {
            get
            {
                return cachedValue;
            }
            set
            {
                // A zero offset composes as "+0000".
                data = value.Ticks < 0 ? "-" : "+";

                // The sign is written once, and the hours and minutes come from the absolute
                // value. Seconds and whole days are dropped, so -5:30 gives "-0530".
                var t = value.Ticks < 0 ? value.Negate() : value;
                data += (t.Hours < 10 ? "0" : "") + t.Hours;
                data += (t.Minutes < 10 ? "0" : "") + t.Minutes;

                cachedValue = value;
            }
        }

        /// <summary>
        /// Parses the offset from <see cref="Value.Data"/>.
        /// </summary>
        protected override void CacheValue()
        {
            /*
             *	Valid formats:
             *	[+/-]HHmm
             *	[+/-]HHmmss
             *	[+/-]HH:mm
             *	[+/-]HH:mm:ss
             */

            if (data.Length == 5)
                cachedValue = new TimeSpan(
                    Convert.ToInt32(data.Substring(1, 2)),
                    Convert.ToInt32(data.Substring(3, 2)),
                    0);
            else if (data.Length == 7)
                cachedValue = new TimeSpan(Convert.ToInt32(data.Substring(1, 2)),
                    Convert.ToInt32(data.Substring(3, 2)),
                    Convert.ToInt32(data.Substring(5, 2)));
            else if (data.Length == 6)
            {
                // A length of 6 is read as "+HH:mm", with the minutes at index 4 after the colon.
                cachedValue = new TimeSpan(Convert.ToInt32(data.Substring(1, 2)),
                    Convert.ToInt32(data.Substring(4, 2)),
                    0);
            }
            else if (data.Length == 9)
            {
                // A length of 9 is read as "+HH:mm:ss". The sign character is never checked,
                // except that "-" negates the result.
                cachedValue = new TimeSpan(Convert.ToInt32(data.Substring(1, 2)),
                    Convert.ToInt32(data.Substring(4, 2)),
                    Convert.ToInt32(data.Substring(7, 2)));
            }
            else
                throw new FormatException(iCal.ValueTypes.InvalidUtcOffsetValue + " (" + data + ")");

            //	If the first char is a dash (-) negates the cachedValue.
            if (data[0] == '-')
                cachedValue = cachedValue.Negate();
        }

        /// <summary>
        /// Indicates whether the current value is equal to another object value.
        /// </summary>
        /// <param name="obj">An object to compare with this value.</param>
        /// <returns><c>true</c> if the current value is equal to the value parameter; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Values are compared as parsed TimeSpans, so "+0100" equals "+01:00".
            if (obj is UTCOffsetValue)
                return (obj as UTCOffsetValue).OffsetData == OffsetData;
            else return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="UTCOffsetValue"/>.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this <see cref="UTCOffsetValue"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash matches Equals because both use the parsed offset.
            return OffsetData.GetHashCode();
        }

        /// <summary>
        /// Creates another instance of this value with the same data.
        /// </summary>
        public override object Clone()
        {
            // The clone reparses the text, which accepts every length that CacheValue accepts.
            return new UTCOffsetValue(data);
        }
    }
}
