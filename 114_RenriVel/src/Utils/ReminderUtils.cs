/*
 * Turns reminder offsets and due times into localized text. ReminderInText and ExpressDue fill a
 * format string through GetTimeString, which uses the largest unit that reaches one.
 * ReminderInTextShort gives a single abbreviated whole unit.
 */
using System;

namespace RenriVel.Utils
{
	public static class ReminderUtils
	{
		/// <summary>
		/// Zero gives the localized zero-minutes text. A non-zero span under one second gives an
		/// empty string.
		/// </summary>
		public static string ReminderInText(TimeSpan reminderAdvance)
		{
			if (reminderAdvance.TotalSeconds == 0)
				return Resources.UI.Controls_base.Minutes0;

			return GetTimeString(Resources.UI.Reminders.ReminderBefore, reminderAdvance) ?? string.Empty;
		}

		public static string ReminderInTextShort(TimeSpan reminderAdvance)
		{
			if (reminderAdvance.TotalSeconds == 0)
				return Resources.UI.Controls_base.Minutes0;
			// Truncates to the largest whole unit. Example: 90 minutes gives "1" plus the hour
			// abbreviation.
			if (reminderAdvance.TotalDays >= 1)
				return ((int)reminderAdvance.TotalDays) + Resources.UI_base.DayAbbreviation;
			if (reminderAdvance.TotalHours >= 1)
				return ((int)reminderAdvance.TotalHours) + Resources.UI_base.HourAbbreviation;
			if (reminderAdvance.TotalMinutes >= 1)
				return ((int)reminderAdvance.TotalMinutes) + Resources.UI_base.MinuteAbbreviation;
			if (reminderAdvance.TotalSeconds >= 1)
				return ((int)reminderAdvance.TotalSeconds) + Resources.UI_base.SecondAbbreviation;

			return String.Empty;
		}

		public static string ExpressDue(DateTime start)
		{
			// Past times use the "ago" format and future ones the "in" format. Anything under a
			// second away gives the localized "now" text.
			TimeSpan diff = start - DateTime.Now;
			bool isNegative = diff.Ticks < 0;

			diff = diff.Duration();
			return GetTimeString(isNegative ? Resources.UI.Reminders.ReminderAgo : Resources.UI.Reminders.ReminderIn, diff) ?? Resources.UI_base.Now;
		}

		/// <summary>
		/// Returns null under one second. Days and hours show one unit when the fraction is under
		/// 0.05 or the next unit is zero, and two units otherwise. Example: 26 hours is TotalDays
		/// 1.083 with Hours 2, so {0} is "1 day-word" and {1} is "2 hour-words".
		/// </summary>
		private static string GetTimeString(string formatString, TimeSpan span)
		{
			string str = null;
			double d;

			if (span.TotalDays >= 1)
			{
				d = (int)span.TotalDays;

				if (Math.Abs(span.TotalDays - d) < .05 || span.Hours == 0)
					str = String.Format(formatString,
						d,
						d > 1 ? Resources.UI.Controls_base.Days2 : Resources.UI_base.Day);
				else
					str = String.Format(formatString
						, d + " " + (d > 1 ? Resources.UI.Controls_base.Days2 : Resources.UI_base.Day)
						, span.Hours + " " + (span.Hours > 1 ? Resources.UI.Controls_base.Hours4 : Resources.UI_base.Hour)
						);
			}
			else if (span.TotalHours >= 1)
			{
				d = (int)span.TotalHours;

				if (Math.Abs(span.TotalHours - d) < .05 || span.Minutes == 0)
					str = String.Format(formatString,
						d,
						d > 1 ? Resources.UI.Controls_base.Hours4 : Resources.UI_base.Hour);
				else
					str = String.Format(formatString
						, d + " " + (d > 1 ? Resources.UI.Controls_base.Hours4 : Resources.UI_base.Hour)
						, span.Minutes + " " + (span.Minutes > 1 ? Resources.UI.Controls_base.Minutes5 : Resources.UI_base.Minute)
						);
			}
			else if (span.TotalMinutes >= 1)
			{
				// Minutes and seconds are rounded instead of truncated. Example: 89 s (1.48 min)
				// gives 1 minute, and 90 s (1.5 min) rounds to even, giving 2.
				d = Math.Round(span.TotalMinutes);
				str = String.Format(formatString,
					d,
					d > 1 ? Resources.UI.Controls_base.Minutes5 : Resources.UI_base.Minute);
			}
			else if (span.TotalSeconds >= 1)
			{
				d = Math.Round(span.TotalSeconds);
				str = String.Format(formatString,
					d,
					d > 1 ? Resources.UI.Controls_base.Seconds : Resources.UI_base.Second);
			}

			return str;
		}
	}
}
