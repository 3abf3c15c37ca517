using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Graph.Models;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using Microsoft.Kiota.Abstractions;

namespace RenriVel.Protocols.MSGraph
{
	/// <summary>
	/// Converts Graph model values (addresses, time zones, dates, recurrence patterns, etags) into
	/// the client's own types.
	/// </summary>
	internal static class FromMSGraphCommonConversion
	{
		public static Uri EmailAddressToUri(EmailAddress? emailAddress)
		{
			string address;
			// A missing address becomes the urn:x-empty placeholder. Addresses that are already
			// urn:uuid URIs are kept unchanged, and everything else gets a mailto prefix.
			if (emailAddress == null || emailAddress?.Address == null)
			{
				address = "urn:x-empty";
			}
			else if (emailAddress.Address.StartsWith("urn:uuid:"))
			{
				address = emailAddress.Address;
			}
			else
			{
				address = "mailto:" + emailAddress.Address;
			}
			if (Uri.TryCreate(address, UriKind.Absolute, out Uri? uri))
			{
				return uri; // Address should be valid at this point
			}
			// An address that still fails to parse as a URI falls back to the invalid-address
			// marker, so this method never returns null.
			return new Uri("mailto:" + MailAddress.Invalid.Address);
		}

		public static TimeZoneInfo ParseTimeZone(string? name)
		{
			if (name != null && TimeZoneConvert.TryGetTimeZoneInfo(name, out TimeZoneInfo? tzi))
			{
				return tzi;
			}
			// Unknown or missing zone names fall back to UTC, not to local time.
			return TimeZoneInfo.Utc;
		}

		public static DateTime DateToDateTime(Date date)
		{
			return new DateTime(date.Year, date.Month, date.Day);
		}

		/// <summary>
		/// Returns the instant as UTC plus the zone it was given in. For a null input it returns
		/// defaultValue unchanged together with the local zone.
		/// </summary>
		public static (DateTime dateTime, TimeZoneInfo timeZone) ParseDateTimeTimeZone(DateTimeTimeZone? dtz, DateTime defaultValue)
		{
			if (dtz == null)
			{
				return ValueTuple.Create(defaultValue, TimeZoneInfo.Local);
			}
			else
			{
				TimeZoneInfo tzi = ParseTimeZone(dtz.TimeZone ?? "");
				// The date text is parsed with the current culture and in the named zone before
				// conversion, for example 09:00 in a UTC+2 zone becomes 07:00 UTC.
				DateTime dt = DateTime.Parse(dtz.DateTime ?? "");
				return ValueTuple.Create(DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(tzi, dt, TimeZoneInfo.Utc), DateTimeKind.Utc), tzi);
			}
		}

		/// <summary>
		/// Builds a rule from a Graph pattern. Cancelled occurrences and the end date are fixed in
		/// time before the switch because every pattern type uses them in the same way.
		/// </summary>
		internal static IRecurrenceRule? ConvertRecurrence(PatternedRecurrence? recurrence, IEnumerable<string>? cancelledOccurrences, DateTime[]? overriddenOccurrences, DateTime start, DateTime end, TimeZoneInfo startTimeZone)
		{
			if (recurrence == null)
			{
				return null;
			}

			IRecurrenceRule? rule = null;

			// Conversion for cancelled occurrences is the same for all pattern
			DateTime[] cancelledOccurrencesDates = ConvertDeletedOccurrences(cancelledOccurrences, start).ToArray();

			var p = recurrence.Pattern;
			var r = recurrence.Range;

			// A range without an end date passes MinValue, which leaves the rule bounded only by
			// its count, or unbounded when the count is 0.
			DateTime endDate = r.Type == RecurrenceRangeType.EndDate ?
				ConvertEndDate(r.EndDate!.Value, r.RecurrenceTimeZone, start, startTimeZone) : DateTime.MinValue;
			switch (p.Type)
			{
				#region Daily

				case RecurrencePatternType.Daily:
					rule = new RecurrenceRuleComposer(
						RecurrenceFrequency.Daily,
						endDate,
						r.NumberOfOccurrences ?? 0,
						p.Interval ?? 1,
						null, null, null,
						null,
						null, null, null, null, null,
						cancelledOccurrencesDates,
						overriddenOccurrences,
						DateTime.MaxValue,
						ConvertDayOfWeek(p.FirstDayOfWeek));
					break;
				#endregion

				#region Weekly

				case RecurrencePatternType.Weekly:
					rule = new RecurrenceRuleComposer(
						RecurrenceFrequency.Weekly,
						endDate,
						r.NumberOfOccurrences ?? 0,
						p.Interval ?? 1,
						null, null, null,
						p.DaysOfWeek?.Select(d => new WeekDayNum(0, ConvertDayOfWeek(d))).ToArray(),
						null, null, null, null, null,
						cancelledOccurrencesDates,
						overriddenOccurrences,
						DateTime.MaxValue,
						ConvertDayOfWeek(p.FirstDayOfWeek));
					break;
				#endregion

				#region Monthly

				case RecurrencePatternType.AbsoluteMonthly:
					var md = ConvertMonthlyDay(p.DayOfMonth);
					rule = new RecurrenceRuleComposer(
						RecurrenceFrequency.Monthly,
						endDate,
						r.NumberOfOccurrences ?? 0,
						p.Interval ?? 1,
						null, null, null,
						null,
						md.monthDays, null, null, null, md.monthDaysNeg,
						cancelledOccurrencesDates,
						overriddenOccurrences,
						DateTime.MaxValue,
						ConvertDayOfWeek(p.FirstDayOfWeek));
					break;
				case RecurrencePatternType.RelativeMonthly:
					var rad = ConvertRelativeDays(p);
					rule = new RecurrenceRuleComposer(
						RecurrenceFrequency.Monthly,
						endDate,
						r.NumberOfOccurrences ?? 0,
						p.Interval ?? 1,
						null, null, null,
						rad.wd,
						null, null, null, null, rad.sp,
						cancelledOccurrencesDates,
						overriddenOccurrences,
						DateTime.MaxValue,
						ConvertDayOfWeek(p.FirstDayOfWeek));
					break;

				#endregion

				#region Yearly

				case RecurrencePatternType.AbsoluteYearly:
					rule = new RecurrenceRuleComposer(
						RecurrenceFrequency.Yearly,
						endDate,
						r.NumberOfOccurrences ?? 0,
						p.Interval ?? 1,
						null, null, null,
						null,
						ConvertYearlyDay(p.DayOfMonth, p.Month), null, null, p.Month.HasValue ? [p.Month.Value] : null, null,
						cancelledOccurrencesDates,
						overriddenOccurrences,
						DateTime.MaxValue,
						ConvertDayOfWeek(p.FirstDayOfWeek));
					break;
				case RecurrencePatternType.RelativeYearly:
					var rady = ConvertRelativeDays(p);
					rule = new RecurrenceRuleComposer(
						RecurrenceFrequency.Yearly,
						endDate,
						r.NumberOfOccurrences ?? 0,
						p.Interval ?? 1,
						null, null, null,
						rady.wd,
						null, null, null, p.Month.HasValue ? [p.Month.Value] : null, rady.sp,
						cancelledOccurrencesDates,
						overriddenOccurrences,
						DateTime.MaxValue,
						ConvertDayOfWeek(p.FirstDayOfWeek));
					break;

				#endregion
			}
			if (rule is not null)
			{
				rule.RecurrenceDuration = end - start;
				// The first occurrence is the range start date combined with the event's time of
				// day, not the start value itself.
				rule.RecurrenceStart = DateToDateTime(recurrence.Range.StartDate!.Value) + start.TimeOfDay;
			}
			return rule;
		}

		/// <summary>
		/// Day 31 becomes "last day of month". Days 29 and 30 list 28 up to that day and take the
		/// last of those that exist, so 30 gives [28,29,30] with set position -1; in February that
		/// lands on the 28th or 29th.
		/// </summary>
		private static (int[]? monthDays, int[]? monthDaysNeg) ConvertMonthlyDay(int? dayOfMonth)
		{
			if (dayOfMonth is null) return (null, null);
			return dayOfMonth switch
			{
				31 => ([-1], null),
				>= 29 and <= 30 => ([.. Enumerable.Range(28, (int)dayOfMonth - 28 + 1)], [-1]),
				_ => ([(int)dayOfMonth], null)
			};
		}

		private static int[]? ConvertYearlyDay(int? dayOfMonth, int? month)
		{
			if (dayOfMonth is null) return null;
			int day = (int)dayOfMonth;
			// Days that do not exist in the given month are moved to the month's last day. The
			// year 2001 is not a leap year, so Feb 29 becomes -1 as well.
			if (day == 31 || (month is not null && month >= 1 && month <= 12 && day > DateTime.DaysInMonth(2001, (int)month))) return [-1];
			return [day];
		}

		/// <summary>
		/// A single weekday gets the ordinal directly, such as "2nd Tuesday". Several weekdays are
		/// combined and the ordinal is applied as a set position over them.
		/// </summary>
		private static (WeekDayNum[]? wd, int[]? sp) ConvertRelativeDays(RecurrencePattern pattern)
		{
			if (pattern.DaysOfWeek is null || pattern.DaysOfWeek.Count == 0) return (null, null);
			// The enum is assumed to start at first = 0, so +1 gives 1..4, and Last maps to -1.
			int sp = pattern.Index switch
			{
				null => 1,
				WeekIndex.Last => -1,
				_ => (int)pattern.Index.Value + 1
			};
			if (pattern.DaysOfWeek.Count == 1)
			{
				return ([new WeekDayNum(sp, ConvertDayOfWeek(pattern.DaysOfWeek[0]))], null);
			}
			else
			{
				return ([.. pattern.DaysOfWeek.Select(d => new WeekDayNum(0, ConvertDayOfWeek(d)))], [sp]);
			}
		}

		private static DateTime ConvertEndDate(Date endDate, string? rangeTimeZoneId, DateTime start, TimeZoneInfo startTimeZone)
		{
			// Identify used time zone
			// This is typically the startTimeZone, but can differ if the time zone parameter is used
			// This is uncommon, but looks like that Microsoft allows it, because the plain client
			// allows setting a different time zone in the recurrence settings

			TimeZoneInfo tzi = !string.IsNullOrEmpty(rangeTimeZoneId) && TimeZoneConvert.TryGetTimeZoneInfo(rangeTimeZoneId, out TimeZoneInfo? tzx) ?
				tzx : startTimeZone;

			// MSGraph represents all event times in local time, so all calculations have to be performed in
			// local time as well. Because MSGraph doesn't give us a time for the last occurrence but only a
			// date, we calculate the last occurrence date as the last time in local time of the specified date

			DateTime endDateTime = DateToDateTime(endDate);

			// Take the rule boundary as the last moment of the specified end date in specified time zone
			// Then take the start time as the time of end date
			// However, if the requested end date is the start date, the start time will be later than the calculated
			// end time in local time.

			// We therefore need to correct for this by looking one day backwards if the local date times
			// differ - we convert the rule boundary to UTC - this gives us the right UTC time
			// But we need to convert that in local start time time zone

			if (startTimeZone != TimeZoneConvert.Floating && tzi != TimeZoneConvert.Floating && !tzi.HasSameRules(startTimeZone))
			{
				// This takes the last tick of the end date in the range zone and expresses it in
				// the start zone. If that local time is earlier than the event's start time, the
				// final occurrence falls on the previous day.
				DateTime endDateTimeLocal = TimeZoneConvert.ConvertTimeFromUtc((TimeZoneConvert.ConvertTimeToUtc(endDateTime + TimeSpan.FromDays(1), tzi)
					- TimeSpan.FromTicks(1)), startTimeZone);
				// This gives us the last possible moment converted into local start date time
				// if the start time is not later than the calculated date and time, we're done
				// otherwise, we decrement by one day
				// The case in which they are identical is not relevant, because this difference is part of a timezone
				// change. No timezone change will ever change the day 30 minutes, 1 hour or 15 minutes.
				// Only one day can be affected.
				endDateTime = endDateTimeLocal.TimeOfDay < start.TimeOfDay ? endDateTimeLocal.Date.AddDays(-1) : endDateTimeLocal.Date;
			}
			// The result is the end date plus the event's time of day, converted to UTC in the
			// start zone.
			return TimeZoneConvert.ConvertTimeToUtc(endDateTime + start.TimeOfDay, startTimeZone);
		}

		private static IEnumerable<DateTime> ConvertDeletedOccurrences(IEnumerable<string>? cancelledOccurrences, DateTime start)
		{
			if (cancelledOccurrences != null)
			{
				foreach (string s in cancelledOccurrences)
				{
					// Each id is split on dots and the third segment is read as the date; this
					// throws if there are fewer than three segments or the date text is not valid.
					DateTime date = DateTime.Parse(s.Split('.')[2]);
					yield return date + start.TimeOfDay;
				}
			}
		}

		private static DayOfWeek ConvertDayOfWeek(DayOfWeekObject? dow)
		{
			if (dow == null) return DayOfWeek.Sunday;
			// Relies on Graph's weekday enum using the same values as System.DayOfWeek, with
			// Sunday = 0. A missing weekday defaults to Sunday.
			return (DayOfWeek)dow;
		}

		/// <summary>
		/// Extension for getting the entity tag from the Entity class. The weak prefix and the
		/// surrounding quotes are removed.
		/// </summary>
		public static string GetETag(this Entity e)
		{
			const string __ODataETag = "@odata.etag";
			string? etag = e.AdditionalData.TryGetValue(__ODataETag, out object? obj) ? obj?.ToString() : null;
			// A missing etag throws, so callers must only pass entities that the service returned
			// with an etag.
			if (etag == null)
				throw new ArgumentNullException();
			if (etag.StartsWith("W/", StringComparison.Ordinal))
			{
				etag = etag[2..];
			}
			return etag.Trim('"');
		}
	}
}
