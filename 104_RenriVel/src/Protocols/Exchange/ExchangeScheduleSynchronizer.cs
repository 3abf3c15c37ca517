/*
 * Provides shared helpers for synchronizers of Exchange schedule items: it turns an Exchange Web
 * Services recurrence pattern into the program's recurrence rule, and works out which occurrence a
 * recurrence ID points at. ConvertRecurrence handles each supported pattern type with its own
 * RecurrenceRuleComposer call. Along the way it shifts the UTC start and the deleted and modified
 * occurrence starts into the start time zone, so the rule keeps the event's local time of day.
 * CalculateOccurrenceNumber counts occurrences from the event start, with separate logic for each
 * pattern type.
 */
using System;
using System.Linq;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.TimeZone;
using Microsoft.Exchange.WebServices.Data;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Exchange schedule event synchronizer.
	/// </summary>
	/// <typeparam name="TItem">Exchange schedule item type.</typeparam>
	abstract class ExchangeScheduleSynchronizer<TItem> : ExchangeItemSynchronizer<TItem, IScheduleRepositoryItem> where TItem : Item<TItem, IScheduleRepositoryItem>, new()
	{
		/// <summary>
		/// Initializes ExchangeScheduleSynchronizer object.
		/// </summary>
		/// <param name="account">Exchange account.</param>
		public ExchangeScheduleSynchronizer(ExchangeAccount account) : base(account)
		{
		}
		
		/// <summary>
		/// Gets string value or null if string is empty.
		/// </summary>
		/// <param name="s">String value.</param>
		/// <returns>String value or null if string is empty.</returns>
		protected static string NullIfEmpty(string s)
		{
			// The string must not be null, because its Length is read directly.
			if (s.Length == 0)
				return null;

			return s;
		}

		/// <summary>
		/// Calculates recurrence occurrence number.
		/// </summary>
		/// <param name="start">Event start date.</param>
		/// <param name="recurrence">Recurrence rule.</param>
		/// <param name="recurrenceId">Recurrence ID.</param>
		/// <returns>Recurrence occurrence number.</returns>
		/// <exception cref="NotImplementedException">Recurrence is not supported.</exception>
		protected int CalculateOccurrenceNumber(DateTime start, Recurrence recurrence, DateTime recurrenceId)
		{
			// The event start is always occurrence 1. If the event start differs from the pattern
			// start, the pattern start is counted as occurrence 2.
			if (recurrenceId == start)
				return 1;
			else if (recurrenceId == recurrence.StartDate && start != recurrence.StartDate)
				return 2;

			Recurrence.DailyPattern daily = recurrence as Recurrence.DailyPattern;

			// Counts one occurrence per calendar day: a recurrence ID three days after the start
			// gives 3 + 1 = 4.
			if (daily != null)
				return (int)(recurrenceId - start).TotalDays + 1;

			Recurrence.WeeklyPattern weekly = recurrence as Recurrence.WeeklyPattern;

			if (weekly != null)
			{
				// Here n counts the occurrences met in the start's own week, and bef counts the
				// days from before the start's weekday that fall earlier in the week than the
				// recurrence ID's weekday.
				int n = 1;
				int bef = 0;
				// Moves back to the Sunday that begins the start's week, because the week-day
				// values are added to this date as offsets counted from Sunday.
				DateTime week = start.AddDays(-(int)start.DayOfWeek);

				foreach (DayOfTheWeek day in weekly.DaysOfTheWeek)
				{
					if ((int)day >= (int)start.DayOfWeek)
					{
						DateTime target = week.AddDays((int)day);

						// The start day itself is already counted as 1. For a start on Monday with
						// days Monday and Wednesday, the Wednesday of the same week returns 2.
						if (target != start)
							n++;

						if (target == recurrenceId)
							return n;
					}
					else if ((int)day < (int)recurrenceId.DayOfWeek)
						bef++;
				}

				// Adds the pattern's day count for each full week from that Sunday to the
				// recurrence ID, plus bef and the count from the first week.
				return  ((int)(recurrenceId - week).TotalDays / 7 * weekly.DaysOfTheWeek.Count) + bef + n;
			}

			// The offset is 1 when the pattern starts at the event start. Otherwise it is 2,
			// following the same rule as the early return above.
			int i = recurrence.StartDate == start ? 1 : 2;
			Recurrence.MonthlyPattern monthly = recurrence as Recurrence.MonthlyPattern;
			Recurrence.RelativeMonthlyPattern relativeMonthly = recurrence as Recurrence.RelativeMonthlyPattern;

			if (monthly != null || relativeMonthly != null)
			{
				// For a start in March and a recurrence ID in May of the next year, the result is
				// 12 + 2 + i.
				if (recurrenceId.Year > start.Year && recurrenceId.Month > start.Month)
					return ((recurrenceId.Year - start.Year) * 12) + (recurrenceId.Month - start.Month) + i;
				else if (recurrenceId.Year > start.Year)
					return (12 - start.Month) + recurrenceId.Month + i;
				else
					return (recurrenceId.Month - start.Month) + i;
			}

			Recurrence.YearlyPattern yearly = recurrence as Recurrence.YearlyPattern;
			Recurrence.RelativeYearlyPattern relativeYearly = recurrence as Recurrence.RelativeYearlyPattern;

			if (yearly != null || relativeYearly != null)
			{
				return (recurrenceId.Year - start.Year) + i;
			}

			// Any other pattern type is not supported.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Converts recurrence.
		/// </summary>
		/// <param name="exchangeVersion">Exchange version.</param>
		/// <param name="recurrence">Exchange recurrence.</param>
		/// <param name="deletedOccurrences">Exchange recurrence deleted occurrences.</param>
		/// <param name="modifiedOccurrences">Exchange recurrence modified occurrences.</param>
		/// <param name="start">Appointment start time in UTC.</param>
		/// <param name="end">Appointment end time in UTC.</param>
		/// <param name="startTimeZone">Appointment start time zone.</param>
		/// <returns>Recurrence rule.</returns>
		protected IRecurrenceRule ConvertRecurrence(ExchangeVersion exchangeVersion, Recurrence recurrence,
			DeletedOccurrenceInfoCollection deletedOccurrences, OccurrenceInfoCollection modifiedOccurrences,
			DateTime start, DateTime end, System.TimeZoneInfo startTimeZone)

		{
			if (recurrence == null)
				return null;

			IRecurrenceRule rule = null;
			// A null collection gives a null array rather than an empty one. Each original start
			// is shifted from UTC into the start time zone.
			DateTime[] exceptions = deletedOccurrences == null ? null : deletedOccurrences.
				Select(o => TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, o.OriginalStart)).ToArray();
			DateTime[] modifiedExceptions = modifiedOccurrences == null ? null : modifiedOccurrences.
				Select(o => TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, o.OriginalStart)).ToArray();

			Recurrence.DailyPattern daily = recurrence as Recurrence.DailyPattern;
			Recurrence.WeeklyPattern weekly = recurrence as Recurrence.WeeklyPattern;
			Recurrence.MonthlyPattern monthly = recurrence as Recurrence.MonthlyPattern;
			Recurrence.RelativeMonthlyPattern relativeMonthly = recurrence as Recurrence.RelativeMonthlyPattern;
			Recurrence.YearlyPattern yearly = recurrence as Recurrence.YearlyPattern;
			Recurrence.RelativeYearlyPattern relativeYearly = recurrence as Recurrence.RelativeYearlyPattern;

			// DateTime.MinValue stands for a rule without an end date.
			DateTime end1 = DateTime.MinValue;

			if (recurrence.HasEnd && recurrence.EndDate != null)
				end1 = recurrence.EndDate.Value + TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, start).TimeOfDay;
			
			if (daily != null)
			{
				// A missing occurrence count becomes 0 through GetValueOrDefault.
				rule = new RecurrenceRuleComposer(RecurrenceFrequency.Daily, end1,
					daily.NumberOfOccurrences.GetValueOrDefault(), daily.Interval, null, null, null, null, null, null,
					null, null, null, exceptions, modifiedExceptions, DateTime.MaxValue);
			}
			else if (weekly != null)
			{
				// The pattern's first day of the week is read only for Exchange 2013 or later.
				// Older versions fall back to Sunday.
				rule = new RecurrenceRuleComposer(RecurrenceFrequency.Weekly, end1,
					weekly.NumberOfOccurrences.GetValueOrDefault(), weekly.Interval, null, null, null,
					weekly.DaysOfTheWeek.Select(d => new WeekDayNum(0, d)).ToArray(), null, null, null, null, null,
					exceptions, modifiedExceptions, DateTime.MaxValue,
					exchangeVersion >= ExchangeVersion.Exchange2013 ? weekly.FirstDayOfWeek : System.DayOfWeek.Sunday);
			}
			else if (monthly != null)
			{
				rule = new RecurrenceRuleComposer(RecurrenceFrequency.Monthly, end1,
					monthly.NumberOfOccurrences.GetValueOrDefault(), monthly.Interval, null, null, null, null,
					monthly.DayOfMonth == 0 ? null : new int[] { monthly.DayOfMonth == 31 ? -1 : monthly.DayOfMonth },
					null, null, null, null, exceptions, modifiedExceptions, DateTime.MaxValue);
			}
			else if (relativeMonthly != null)
			{
				// The Last index maps to -1, and every other index is shifted up by one, so the
				// first index becomes 1.
				int weekDayIndex = relativeMonthly.DayOfTheWeekIndex == DayOfTheWeekIndex.Last ? -1 : (int)relativeMonthly.DayOfTheWeekIndex + 1;
				WeekDayNum[] wdn = null;
				int[] MonthDayNum = null, SetPosition = null;

				// The Day option ignores the index and always uses month day -1.
				if (relativeMonthly.DayOfTheWeek == DayOfTheWeek.Day)
					MonthDayNum = new int[] { -1 };
				else if (relativeMonthly.DayOfTheWeek == DayOfTheWeek.Weekday)
				{
					wdn = new System.DayOfWeek[]
					{
						System.DayOfWeek.Monday,
						System.DayOfWeek.Tuesday,
						System.DayOfWeek.Wednesday,
						System.DayOfWeek.Thursday,
						System.DayOfWeek.Friday,
					}.Select(d => new WeekDayNum(weekDayIndex, d)).ToArray();
					// Set position -1 keeps only the last of the matching weekdays.
					SetPosition = new int[] { -1 };
				}
				else if (relativeMonthly.DayOfTheWeek == DayOfTheWeek.WeekendDay)
				{
					wdn = new System.DayOfWeek[]
					{
						System.DayOfWeek.Saturday,
						System.DayOfWeek.Sunday,
					}.Select(d => new WeekDayNum(weekDayIndex, d)).ToArray();
					SetPosition = new int[] { -1 };
				}
				else
					wdn = new WeekDayNum[] { new WeekDayNum(weekDayIndex, relativeMonthly.DayOfTheWeek) };

				rule = new RecurrenceRuleComposer(RecurrenceFrequency.Monthly, end1,
					relativeMonthly.NumberOfOccurrences.GetValueOrDefault(), relativeMonthly.Interval,
					null, null, null, wdn, MonthDayNum, null, null, null,
					SetPosition, exceptions, modifiedExceptions, DateTime.MaxValue);
			}
			else if (yearly != null)
			{
				// The interval is fixed at 1, and the pattern's day and month become single-item
				// lists.
				rule = new RecurrenceRuleComposer(RecurrenceFrequency.Yearly, end1,
					yearly.NumberOfOccurrences.GetValueOrDefault(), 1, null, null, null, null,
					new int[] { yearly.DayOfMonth }, null, null, new int[] { (int)yearly.Month }, null,
					exceptions, modifiedExceptions, DateTime.MaxValue);
			}
			else if (relativeYearly != null)
			{
				int weekDayIndex = relativeYearly.DayOfTheWeekIndex == DayOfTheWeekIndex.Last ? -1 : (int)relativeYearly.DayOfTheWeekIndex + 1;

				// Composed with the monthly frequency but limited to the pattern's month, so only
				// that month produces occurrences.
				rule = new RecurrenceRuleComposer(RecurrenceFrequency.Monthly, end1,
					relativeYearly.NumberOfOccurrences.GetValueOrDefault(), 1, null, null, null, new WeekDayNum[] { new WeekDayNum(weekDayIndex, relativeYearly.DayOfTheWeek) }, null,
					null, null, new int[] { (int)relativeYearly.Month }, null, exceptions, modifiedExceptions, DateTime.MaxValue);
			}

			if (rule != null)
			{
				// The duration is taken from the UTC start and end, so it does not depend on the
				// time zone.
				rule.RecurrenceDuration = end - start;
				// Combines the pattern's start date with the event's local time of day, matching
				// how end1 is built.
				rule.RecurrenceStart = recurrence.StartDate + TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, start).TimeOfDay;
				return rule;
			}

			// Reached only when the pattern matched none of the six types.
			return null;
		}
	}
}
