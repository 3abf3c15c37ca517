/*
 * Date arithmetic and formatting that clamp instead of throwing: results past the DateTime range
 * become MaxValue or MinValue according to the sign of the change, and out-of-calendar dates
 * format with the invariant culture.
 */
using System;

namespace RenriVel.Utils
{
	static class DateTimeUtils
	{
		public static DateTime AddMonthsSafe(this DateTime dateTime, int months)
		{
			try
			{
				return dateTime.AddMonths(months);
			}
			catch (ArgumentOutOfRangeException)
			{
				// Zero months never throws, so reaching here means a nonzero shift overshot in its
				// own direction.
				return months >= 0 ? DateTime.MaxValue : DateTime.MinValue;
			}
		}

		public static DateTime SafeAddAndSubtractDate(DateTime original, DateTime add, DateTime subtract)
		{
			// Only the tick counts of add and subtract are used; their Kind is ignored and
			// original's Kind is kept.
			return SafeTicksToDate(original.Ticks + add.Ticks - subtract.Ticks, original.Kind);
		}

		private static DateTime SafeTicksToDate(long ticks, DateTimeKind kind)
		{
			if (ticks > DateTime.MaxValue.Ticks)
				return DateTime.MaxValue;
			if (ticks < DateTime.MinValue.Ticks)
				return DateTime.MinValue;
			return new DateTime(ticks, kind);
		}

		public static DateTime DateTimeSafeSubtractTimeSpan(DateTime date, TimeSpan span)
		{
			try
			{
				// Negating TimeSpan.MinValue overflows, so that value is replaced by MaxValue.
				span = -span;
			}
			catch (OverflowException)
			{
				span = span.Ticks >= 0 ? TimeSpan.MinValue : TimeSpan.MaxValue;
			}

			return DateTimeSafeAddTimeSpan(date, span);
		}

		public static DateTime DateTimeSafeAddTimeSpan(DateTime date, TimeSpan span)
		{
			try
			{
				return date + span;
			}
			catch (ArgumentOutOfRangeException)
			{
				return span.Ticks >= 0 ? DateTime.MaxValue : DateTime.MinValue;
			}
		}

		public static string ToSafeString(this DateTime dateTime)
		{
			return ToSafeString(dateTime, null);
		}

		public static string ToSafeString(this DateTime dateTime, string format)
		{
			return ToSafeString(dateTime, format, System.Globalization.CultureInfo.CurrentCulture);
		}

		public static string ToSafeString(this DateTime dateTime, string format, System.Globalization.CultureInfo culture) 
		{
			// Formatting a date outside the culture calendar's supported range would throw.
			if (culture.Calendar.MinSupportedDateTime <= dateTime && dateTime <= culture.Calendar.MaxSupportedDateTime)
				return dateTime.ToString(format, culture);
			else
				return dateTime.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
