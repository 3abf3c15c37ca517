using System;
using System.Globalization;

namespace RenriVel.Utils
{
    /// <summary>
    /// A range of time from Start up to End (exclusive), as the calendar's visible part; shown as
    /// "first day - last day".
    /// </summary>
    public class DateTimeRange
    {
        public DateTimeRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; }

        public DateTime End { get; }

        public override string ToString()
        {
            return ToString(null, null, false);
        }

        /// <summary>
        /// The range as text; <paramref name="format"/> defaults to the short date pattern and
        /// <paramref name="formatProvider"/> to the current culture. Ends at midnight are shown as the
        /// day before, since the end is exclusive. With <paramref name="datesOnly"/> times of day are
        /// never shown; otherwise they are shown when a bound is not at midnight.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider, bool datesOnly)
        {
            formatProvider ??= CultureInfo.CurrentCulture;
            DateTime last = End > Start && End.TimeOfDay == TimeSpan.Zero ? End.AddDays(-1) : End;
            bool showTime = !datesOnly && (Start.TimeOfDay != TimeSpan.Zero || End.TimeOfDay != TimeSpan.Zero);
            format ??= showTime ? "g" : "d";
            string first = Start.ToString(format, formatProvider);
            string second = last.ToString(format, formatProvider);
            return first == second ? first : first + " - " + second;
        }
    }
}
