using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Schedule.Recurrence
{
	/// <summary>
	/// Base of the recurrence rules: the derived classes keep the rule parts, this class expands
	/// them into occurrences by the RRULE semantics of RFC 5545. Occurrences, boundaries, UNTIL and
	/// the recurrence ids are all wall-clock times in the frame of <see cref="RecurrenceStart"/>.
	/// </summary>
	[Serializable]
	public abstract class AbstractRecurrenceRule : IRecurrenceRule
	{
		/// <summary>
		/// Periods in a row that give no occurrence after which an endless expansion stops
		/// (e.g. BYMONTHDAY=30 with BYMONTH=2 never matches).
		/// </summary>
		const int MaxEmptyPeriods = 5000;

		public abstract DateTime RecurrenceStart { get; set; }
		public abstract TimeSpan RecurrenceDuration { get; set; }
		public abstract WeekDayNum[] ByDay { get; set; }
		public abstract int[] ByHour { get; set; }
		public abstract int[] ByMinute { get; set; }
		public abstract int[] ByMonth { get; set; }
		public abstract int[] ByMonthDay { get; set; }
		public abstract int[] BySecond { get; set; }
		public abstract int[] BySetpos { get; set; }
		public abstract int[] ByWeekNo { get; set; }
		public abstract int[] ByYearDay { get; set; }
		public abstract DateTime[] ExceptionRecurrenceIds { get; set; }
		public abstract DateTime[] OverriddenRecurrenceIds { get; set; }
		public abstract int Count { get; set; }
		public abstract RecurrenceFrequency Frequency { get; set; }
		public abstract int Interval { get; set; }
		public abstract DateTime Until { get; set; }
		public abstract DayOfWeek WeekStart { get; set; }

		/// <summary>
		/// Gets the item the rule belongs to.
		/// </summary>
		protected abstract IRecurringItem recurringItem { get; }

		[field: NonSerialized]
		public event EventHandler<ItemBoundaryArgs> BoundariesChanged;

		/// <summary>
		/// Works out the start of the first occurrence and the end of the last one (MaxValue for an
		/// endless rule) and raises <see cref="BoundariesChanged"/> with them; a rule without
		/// recurrence leaves the item's own start and end alone.
		/// </summary>
		public void CalculateRuleBoundaries()
		{
			if (Frequency == RecurrenceFrequency.NoRecurrence)
				return;
			DateTime first = RecurrenceStart;
			DateTime last = RecurrenceStart;
			bool any = false;
			bool endless = Frequency != RecurrenceFrequency.NoRecurrence && Count <= 0 && !HasUntil;
			foreach (DateTime occurrence in Expand(endless ? 1 : int.MaxValue, DateTime.MaxValue))
			{
				if (!any)
					first = occurrence;
				last = occurrence;
				any = true;
			}
			DateTime end = endless ? DateTime.MaxValue : AddSafe(last, RecurrenceDuration);
			BoundariesChanged?.Invoke(this, new ItemBoundaryArgs(first, end));
		}

		public List<DateTime> GenerateOccurrences(TimeInterval[] boundariesLocal, int maxElements)
		{
			return GenerateOccurrences(boundariesLocal, null, maxElements, false);
		}

		/// <summary>
		/// Returns, in order, at most <paramref name="maxElements"/> occurrence starts that lie in one
		/// of the intervals (start inclusive, end exclusive) or, with
		/// <paramref name="includeStartOverlapping"/>, start before an interval and last into it.
		/// Occurrences in <paramref name="overriddenRecurrenceIds"/> and, with
		/// <paramref name="respectExceptionDates"/>, in <see cref="ExceptionRecurrenceIds"/> are left out.
		/// </summary>
		public List<DateTime> GenerateOccurrences(TimeInterval[] boundariesLocal, DateTime[] overriddenRecurrenceIds,
			int maxElements, bool includeStartOverlapping, bool respectExceptionDates = true)
		{
			List<DateTime> result = new List<DateTime>();
			if (boundariesLocal == null || boundariesLocal.Length == 0 || maxElements <= 0)
				return result;

			HashSet<DateTime> skipped = new HashSet<DateTime>();
			if (overriddenRecurrenceIds != null)
				skipped.UnionWith(overriddenRecurrenceIds.Select(d => DateTime.SpecifyKind(d, DateTimeKind.Unspecified)));
			if (respectExceptionDates)
				skipped.UnionWith(ExceptionRecurrenceIds.Select(d => DateTime.SpecifyKind(d, DateTimeKind.Unspecified)));

			DateTime lastEnd = boundariesLocal.Max(b => b.End);
			TimeSpan duration = RecurrenceDuration;
			foreach (DateTime occurrence in Expand(int.MaxValue, lastEnd))
			{
				if (skipped.Contains(occurrence))
					continue;
				DateTime occurrenceEnd = AddSafe(occurrence, duration);
				bool inside = false;
				foreach (TimeInterval boundary in boundariesLocal)
				{
					if ((occurrence >= boundary.Start && occurrence < boundary.End) ||
						(includeStartOverlapping && occurrence < boundary.Start && occurrenceEnd > boundary.Start))
					{
						inside = true;
						break;
					}
				}
				if (!inside)
					continue;
				result.Add(occurrence);
				if (result.Count >= maxElements)
					break;
			}
			return result;
		}

		#region Expansion

		bool HasUntil
		{
			get { return Until != DateTime.MinValue && Until != DateTime.MaxValue; }
		}

		static DateTime AddSafe(DateTime value, TimeSpan span)
		{
			if (span > TimeSpan.Zero && DateTime.MaxValue - value < span)
				return DateTime.MaxValue;
			if (span < TimeSpan.Zero && value - DateTime.MinValue < span.Negate())
				return DateTime.MinValue;
			return value + span;
		}

		/// <summary>
		/// Yields the occurrences from <see cref="RecurrenceStart"/> on, honouring COUNT and UNTIL,
		/// stopping after <paramref name="max"/> of them or once past <paramref name="notAfter"/>.
		/// Exceptions are not applied here (COUNT counts them, as in RFC 5545).
		/// </summary>
		IEnumerable<DateTime> Expand(int max, DateTime notAfter)
		{
			DateTime start = DateTime.SpecifyKind(RecurrenceStart, DateTimeKind.Unspecified);
			RecurrenceFrequency frequency = Frequency;
			if (frequency == RecurrenceFrequency.NoRecurrence)
			{
				yield return start;
				yield break;
			}

			int count = Count;
			bool hasUntil = HasUntil;
			DateTime until = DateTime.SpecifyKind(Until, DateTimeKind.Unspecified);
			int interval = Math.Max(1, Interval);
			int produced = 0;
			int emptyPeriods = 0;

			for (long period = 0; ; period += interval)
			{
				DateTime periodStart;
				if (!TryPeriodStart(start, frequency, period, out periodStart))
					yield break;
				if (periodStart > notAfter || (hasUntil && periodStart > until))
					yield break;

				List<DateTime> candidates = Candidates(start, frequency, periodStart);
				candidates = ApplySetpos(candidates);
				bool any = false;
				foreach (DateTime candidate in candidates)
				{
					if (candidate < start)
						continue;
					if (hasUntil && candidate > until)
						yield break;
					if (candidate > notAfter)
						yield break;
					any = true;
					yield return candidate;
					produced++;
					if ((count > 0 && produced >= count) || produced >= max)
						yield break;
				}
				emptyPeriods = any ? 0 : emptyPeriods + 1;
				if (emptyPeriods > MaxEmptyPeriods)
					yield break;
			}
		}

		/// <summary>
		/// Start of the period <paramref name="index"/> periods after the one holding the start:
		/// a year, month, week (from <see cref="WeekStart"/>), day, hour, minute or second.
		/// </summary>
		bool TryPeriodStart(DateTime start, RecurrenceFrequency frequency, long index, out DateTime periodStart)
		{
			periodStart = DateTime.MinValue;
			try
			{
				switch (frequency)
				{
					case RecurrenceFrequency.Yearly:
						if (start.Year + index > 9999) return false;
						periodStart = new DateTime(start.Year, 1, 1).AddYears((int)index);
						break;
					case RecurrenceFrequency.Monthly:
						if (index > 120000) return false;
						periodStart = new DateTime(start.Year, start.Month, 1).AddMonths((int)index);
						break;
					case RecurrenceFrequency.Weekly:
						periodStart = WeekStartOf(start.Date).AddDays(7.0 * index);
						break;
					case RecurrenceFrequency.Daily:
						periodStart = start.Date.AddDays(index);
						break;
					case RecurrenceFrequency.Hourly:
						periodStart = new DateTime(start.Year, start.Month, start.Day, start.Hour, 0, 0).AddHours(index);
						break;
					case RecurrenceFrequency.Minutely:
						periodStart = new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute, 0).AddMinutes(index);
						break;
					default:
						periodStart = new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute, start.Second).AddSeconds(index);
						break;
				}
				return true;
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
		}

		DateTime WeekStartOf(DateTime day)
		{
			int back = ((int)day.DayOfWeek - (int)WeekStart + 7) % 7;
			return day.AddDays(-back);
		}

		/// <summary>
		/// The sorted date-times of one period that the BYxxx parts allow: the parts of a unit
		/// smaller than the frequency expand the period, the others limit it; a missing day or
		/// time part takes its value from the start.
		/// </summary>
		List<DateTime> Candidates(DateTime start, RecurrenceFrequency frequency, DateTime periodStart)
		{
			int[] byMonth = ByMonth, byWeekNo = ByWeekNo, byYearDay = ByYearDay, byMonthDay = ByMonthDay;
			WeekDayNum[] byDay = ByDay;
			int[] byHour = ByHour, byMinute = ByMinute, bySecond = BySecond;

			// Days of the period.
			List<DateTime> days = new List<DateTime>();
			switch (frequency)
			{
				case RecurrenceFrequency.Yearly:
					for (DateTime d = periodStart; d.Year == periodStart.Year; d = d.AddDays(1))
					{
						days.Add(d);
						if (d.Month == 12 && d.Day == 31) break;
					}
					break;
				case RecurrenceFrequency.Monthly:
					for (int i = 0; i < DateTime.DaysInMonth(periodStart.Year, periodStart.Month); i++)
						days.Add(periodStart.AddDays(i));
					break;
				case RecurrenceFrequency.Weekly:
					for (int i = 0; i < 7; i++)
					{
						if (periodStart > DateTime.MaxValue.Date.AddDays(-i)) break;
						days.Add(periodStart.AddDays(i));
					}
					break;
				default:
					days.Add(periodStart.Date);
					break;
			}

			bool noDayParts = byWeekNo.Length == 0 && byYearDay.Length == 0 && byMonthDay.Length == 0 && byDay.Length == 0;
			days = days.Where(d =>
			{
				if (byMonth.Length > 0 && !byMonth.Contains(d.Month))
					return false;
				if (byWeekNo.Length > 0 && !MatchesWeekNo(d, byWeekNo))
					return false;
				if (byYearDay.Length > 0 && !MatchesYearDay(d, byYearDay))
					return false;
				if (byMonthDay.Length > 0 && !MatchesMonthDay(d, byMonthDay))
					return false;
				if (byDay.Length > 0 && !MatchesDay(d, byDay, frequency, byMonth.Length > 0, byWeekNo.Length > 0))
					return false;
				if (noDayParts)
				{
					// The day comes from the start where no part names it.
					if (frequency == RecurrenceFrequency.Yearly)
						return byMonth.Length > 0 ? d.Day == start.Day : d.Month == start.Month && d.Day == start.Day;
					if (frequency == RecurrenceFrequency.Monthly)
						return d.Day == start.Day;
					if (frequency == RecurrenceFrequency.Weekly)
						return d.DayOfWeek == start.DayOfWeek;
				}
				return true;
			}).ToList();

			// Times of each day.
			List<int> hours = TimeValues(byHour, frequency, RecurrenceFrequency.Hourly, periodStart.Hour, start.Hour, 24);
			List<int> minutes = TimeValues(byMinute, frequency, RecurrenceFrequency.Minutely, periodStart.Minute, start.Minute, 60);
			List<int> seconds = TimeValues(bySecond, frequency, RecurrenceFrequency.Secondly, periodStart.Second, start.Second, 60);

			List<DateTime> result = new List<DateTime>();
			foreach (DateTime day in days)
				foreach (int h in hours)
					foreach (int m in minutes)
						foreach (int s in seconds)
							result.Add(new DateTime(day.Year, day.Month, day.Day, h, m, s));
			result.Sort();
			return result;
		}

		/// <summary>
		/// Values of one time unit: for a frequency of that unit or smaller, the period's own value
		/// (dropped if the part does not list it); for a larger frequency the listed values, or the
		/// start's value.
		/// </summary>
		static List<int> TimeValues(int[] part, RecurrenceFrequency frequency, RecurrenceFrequency unit, int periodValue, int startValue, int range)
		{
			if (frequency <= unit)
				return (part.Length == 0 || part.Contains(periodValue)) ? new List<int> { periodValue } : new List<int>();
			if (part.Length == 0)
				return new List<int> { startValue };
			return part.Where(v => v >= 0 && v < range).Distinct().OrderBy(v => v).ToList();
		}

		static bool MatchesYearDay(DateTime d, int[] byYearDay)
		{
			int daysInYear = DateTime.IsLeapYear(d.Year) ? 366 : 365;
			return byYearDay.Any(n => n > 0 ? d.DayOfYear == n : d.DayOfYear == daysInYear + n + 1);
		}

		static bool MatchesMonthDay(DateTime d, int[] byMonthDay)
		{
			int daysInMonth = DateTime.DaysInMonth(d.Year, d.Month);
			return byMonthDay.Any(n => n > 0 ? d.Day == n : d.Day == daysInMonth + n + 1);
		}

		/// <summary>
		/// BYDAY: a plain weekday matches every such day; an ordinal counts within the month for a
		/// monthly rule or a yearly one with BYMONTH, else within the year.
		/// </summary>
		static bool MatchesDay(DateTime d, WeekDayNum[] byDay, RecurrenceFrequency frequency, bool hasByMonth, bool hasByWeekNo)
		{
			foreach (WeekDayNum w in byDay)
			{
				if (w.Day != d.DayOfWeek)
					continue;
				if (w.OrderWeek == 0 || frequency < RecurrenceFrequency.Monthly || (frequency == RecurrenceFrequency.Yearly && hasByWeekNo))
					return true;
				bool inMonth = frequency == RecurrenceFrequency.Monthly || hasByMonth;
				int dayIndex = inMonth ? d.Day : d.DayOfYear;
				int length = inMonth ? DateTime.DaysInMonth(d.Year, d.Month) : (DateTime.IsLeapYear(d.Year) ? 366 : 365);
				int order = w.OrderWeek > 0 ? (dayIndex - 1) / 7 + 1 : -((length - dayIndex) / 7 + 1);
				if (order == w.OrderWeek)
					return true;
			}
			return false;
		}

		/// <summary>
		/// BYWEEKNO: week 1 is the first week, starting on <see cref="WeekStart"/>, with at least
		/// four days in the year; negative numbers count from the year's last week.
		/// </summary>
		bool MatchesWeekNo(DateTime d, int[] byWeekNo)
		{
			DateTime weekStart = WeekStartOf(d);
			// The year a week belongs to is the one holding its fourth day.
			int weekYear = weekStart.AddDays(3).Year;
			DateTime firstWeek = FirstWeekStart(weekYear);
			int weekNo = (int)((weekStart - firstWeek).TotalDays / 7) + 1;
			int weeksInYear = (int)((FirstWeekStart(weekYear + 1) - firstWeek).TotalDays / 7);
			return byWeekNo.Any(n => n > 0 ? weekNo == n : weekNo == weeksInYear + n + 1);
		}

		DateTime FirstWeekStart(int year)
		{
			DateTime jan4 = new DateTime(year, 1, 4);
			return WeekStartOf(jan4);
		}

		/// <summary>
		/// BYSETPOS keeps the listed positions (1-based, negative from the end) of the period's set.
		/// </summary>
		List<DateTime> ApplySetpos(List<DateTime> candidates)
		{
			int[] bySetpos = BySetpos;
			if (bySetpos.Length == 0 || candidates.Count == 0)
				return candidates;
			SortedSet<DateTime> kept = new SortedSet<DateTime>();
			foreach (int pos in bySetpos)
			{
				int index = pos > 0 ? pos - 1 : candidates.Count + pos;
				if (pos != 0 && index >= 0 && index < candidates.Count)
					kept.Add(candidates[index]);
			}
			return kept.ToList();
		}

		#endregion
	}
}
