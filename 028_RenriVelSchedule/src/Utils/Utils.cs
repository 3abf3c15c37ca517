using System.Security.Cryptography;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;

namespace RenriVel.Schedule.Utils
{
	public static class Utils
	{
		/// <summary>
		/// Subtracts the specified duration from this instance.
		/// <returns>A date whose value is the difference or DateTime.MinValue if underflow occurs.</returns>
		/// </summary>
		public static DateTime SpecifyKind(this DateTime date, DateTimeKind kind) => DateTime.SpecifyKind(date, kind);
		public static DateTime SpecifyUtc(this DateTime date) => DateTime.SpecifyKind(date, DateTimeKind.Utc);
		public static DateTime SpecifyLocal(this DateTime date) => DateTime.SpecifyKind(date, DateTimeKind.Local);
		public static DateTime SpecifyUnspecified(this DateTime date) => DateTime.SpecifyKind(date, DateTimeKind.Unspecified);

		public static DateTime DateTimeSafeSubtractTimeSpan(this DateTime date, TimeSpan span)
		{
			try
			{
				// Negating TimeSpan.MinValue overflows; that span is negative, so subtracting it
				// clamps to MaxValue.
				span = -span;
			}
			catch (OverflowException)
			{
				return span.Ticks >= 0 ? DateTime.MaxValue : DateTime.MinValue;
			}
			return DateTimeSafeAddTimeSpan(date, span);
		}

		/// <summary>
		/// Adds the specified duration to the given date.
		/// <returns>A date whose value is the sum of the given duration or DateTime.MaxValue/DateTime.MinValue if overflow/underflow occurs.</returns>
		/// </summary>
		public static DateTime DateTimeSafeAddTimeSpan(this DateTime date, TimeSpan span)
		{
			try
			{
				// checked turns long overflow into the catch; range checks clamp sums that still
				// fit in a long but fall outside DateTime's range.
				var ticks = checked(date.Ticks + span.Ticks);
				if (ticks > DateTime.MaxValue.Ticks)
				{
					return DateTime.MaxValue;
				}
				else if (ticks < DateTime.MinValue.Ticks)
				{
					return DateTime.MinValue;
				}
				// Keeps the input Kind so Utc or Local dates stay tagged after the shift.
				return new DateTime(ticks, date.Kind);
			}
			catch (OverflowException)
			{
				return span.Ticks >= 0 ? DateTime.MaxValue : DateTime.MinValue;
			}
		}

		public static byte[]? ConvertCalendarToTimeZoneInfoHash(byte[] calendarData)
		{
			var timeZone = CalendarToTimeZone(calendarData);
			if (timeZone == null)
				return null;
			// The hash covers the serialized TimeZoneInfo, so VTIMEZONE texts that convert to the
			// same zone hash the same.
			var calendarTzStr = timeZone.ToSerializedString();

			byte[] calendarTzBytes = System.Text.Encoding.UTF8.GetBytes(calendarTzStr);
			using (SHA1 shaM = SHA1.Create())
			{
				return shaM.ComputeHash(calendarTzBytes);
			}
		}

		/// <summary>
		/// Converts ICalendar+VTimezone data into serialized TimeZoneInfo data;
		/// returns the input unchanged when it cannot be converted.
		/// </summary>
		public static byte[]? ConvertCalendarToTimeZoneInfo(byte[] calendarData)
		{
			var timeZone = CalendarToTimeZone(calendarData);
			// Callers get the raw calendar bytes back on failure, so the result may not be
			// TimeZoneInfo data.
			return timeZone != null
				? System.Text.Encoding.UTF8.GetBytes(timeZone.ToSerializedString())
				: calendarData;
		}

		/// <summary>
		/// Converts ICalendar+VTimezone data into a TimeZoneInfo object.
		/// </summary>
		/// <param name="calendarData">ICalendar+VTimezone data as a byte array to convert</param>
		/// <returns>TimeZoneInfo object created from the calendar data</returns>
		public static TimeZoneInfo? CalendarToTimeZone(byte[] calendarData)
		{
			try
			{
				var tzStr = System.Text.Encoding.UTF8.GetString(calendarData)
							//because json zerode windows string...
							.Replace("\0","");
				// The input holds only a VTIMEZONE block, so a VCALENDAR wrapper is added for the
				// parser; it must end with a line break or END:VTIMEZONE and END:VCALENDAR would
				// join.
				var calendar = new Calendar(new StringReader($"BEGIN:VCALENDAR\r\n{tzStr}END:VCALENDAR\r\n"));
				return TimeZone.TimeZoneConvert.FromiCalendar(calendar.Components.Find<RenriVel.VObject.CalendarComponents.TimeZone>());
			}
			catch (Exception)
			{
				//on fail return null
				return null;
			}
		}

	}
}
