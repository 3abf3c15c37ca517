using System;

namespace RenriVel.Schedule.Recurrence
{
	/// <summary>
	/// Defines the set of recurrence rules used in iCalendar.
	/// </summary>
	[Serializable]
	public class RecurrenceRuleComposer : AbstractRecurrenceRule
	{
		#region Fields

		#region protected readonly

		#endregion

		#region protected

		/// <summary>
		/// The recurrence start is kept with an unspecified kind; it is read as wall-clock time in
		/// the item's start time zone.
		/// </summary>
		protected DateTime recurrenceStart;
		protected TimeSpan recurrenceDuration;

		protected RecurrenceFrequency frequency;
		protected DateTime until;
		protected int count;
		/// <summary>
		/// Defaults to 1 so a rule built without an interval advances one period per occurrence;
		/// the setter and the long constructor reject zero and negative values.
		/// </summary>
		protected int interval = 1;
		protected int[] bySecond;
		protected int[] byMinute;
		protected int[] byHour;
		protected WeekDayNum[] byDay;
		protected int[] byMonthDay;
		protected int[] byYearDay;
		protected int[] byWeekNo;
		protected int[] byMonth;
		protected int[] bySetpos;

		protected System.DayOfWeek weekStart= DayOfWeek.Monday;

		protected DateTime[] exceptionRecurrenceIds;
		protected DateTime[] overriddenRecurrenceIds;

		/// <summary>
		/// Wall-clock time, in the item's start time zone, of the occurrence the current reminder
		/// refers to.
		/// </summary>
		DateTime nextRemindedOccurrence;

		protected IRecurringItem item;

		#endregion

		#endregion

		#region Properties

		#region public

		#region RecurrenceStart

		public override DateTime RecurrenceStart
		{
			get
			{
				return recurrenceStart;
			}
			set
			{
				// Dropping the kind keeps later time-zone conversions from treating the value as
				// local or UTC.
				recurrenceStart = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
			}
		}

		#endregion

		#region RecurrenceDuration

		public override TimeSpan RecurrenceDuration
		{
			get
			{
				return recurrenceDuration;
			}
			set
			{
				recurrenceDuration = value;
			}
		}

		#endregion

		#region Frequency

		public override RecurrenceFrequency Frequency
		{
			get
			{
				return frequency;
			}
			set
			{
				// Only NoRecurrence makes the item single; every other frequency makes it
				// recurring.
				RecurringItemType newType = (value == RecurrenceFrequency.NoRecurrence) ? RecurringItemType.Single : RecurringItemType.Recurring;

				// The frequency is stored before item.Type is read, so Type already reports the
				// new kind and the branch below runs only when the stored value and the item no
				// longer agree.
				frequency = value;

				if (item.Type!=newType)
				{
					if (newType == RecurringItemType.Single)
					{
						// Turning recurring into single copies the rule's first occurrence onto
						// the item, e.g. start 09:00 with duration 1:30 gives an end of 10:30.
						item.Start = RecurrenceStart;
						item.End = RecurrenceStart + RecurrenceDuration;
					}
					else CalculateRuleBoundaries();
				}
			}
		}

		#endregion

		#region Until

		public override DateTime Until
		{
			get
			{
				return until;
			}
			set
			{
				until = value;
			}
		}

		#endregion

		#region Count

		public override int Count
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}

		#endregion

		#region Interval

		public override int Interval
		{
			get
			{
				return interval;
			}
			set
			{
				// Zero or a negative interval would never advance an occurrence.
				if (value <= 0)
					throw new ArgumentOutOfRangeException("value");

				interval = value;
			}
		}

		#endregion

		#region BySecond

		public override int[] BySecond
		{
			get
			{
				// The array getters return an empty array instead of null, so callers can
				// enumerate without a null check; the stored array itself is returned, not a copy.
				return (bySecond != null) ? bySecond : new int[0];
			}
			set
			{
				bySecond = value;
			}
		}

		#endregion

		#region ByMinute

		public override int[] ByMinute
		{
			get
			{
				return (byMinute != null) ? byMinute : new int[0];
			}
			set
			{
				byMinute = value;
			}
		}

		#endregion

		#region ByHour

		public override int[] ByHour
		{
			get
			{
				return (byHour != null) ? byHour : new int[0];
			}
			set
			{
				byHour = value;
			}
		}

		#endregion

		#region ByDay

		public override WeekDayNum[] ByDay
		{
			get
			{
				return (byDay != null) ? byDay : new WeekDayNum[0];
			}
			set
			{
				byDay = value;
			}
		}

		#endregion

		#region ByMonthDay

		public override int[] ByMonthDay
		{
			get
			{
				return (byMonthDay != null) ? byMonthDay : new int[0];
			}
			set
			{
				byMonthDay = value;
			}
		}

		#endregion

		#region ByYearDay

		public override int[] ByYearDay
		{
			get
			{
				return (byYearDay != null) ? byYearDay : new int[0];
			}
			set
			{
				byYearDay = value;
			}
		}

		#endregion

		#region ByWeekNo

		public override int[] ByWeekNo
		{
			get
			{
				return (byWeekNo != null) ? byWeekNo : new int[0];
			}
			set
			{
				byWeekNo = value;
			}
		}

		#endregion

		#region ByMonth

		public override int[] ByMonth
		{
			get
			{
				return (byMonth != null) ? byMonth : new int[0];
			}
			set
			{
				byMonth = value;
			}
		}

		#endregion

		#region ExceptionRecurrenceIds

		public override DateTime[] ExceptionRecurrenceIds
		{
			get
			{
				return (exceptionRecurrenceIds != null) ? exceptionRecurrenceIds : new DateTime[0];
			}
			set
			{
				exceptionRecurrenceIds = value;
			}
		}

		#endregion

		#region OverriddenRecurrenceIds

		/// <summary>
		/// Gets or sets a value indicating the starts of the overridden occurrences.
		/// </summary>
		public override DateTime[] OverriddenRecurrenceIds
		{
			get
			{
				return (overriddenRecurrenceIds != null) ? overriddenRecurrenceIds : new DateTime[0];
			}
			set
			{
				overriddenRecurrenceIds = value;
			}
		}

		#endregion

		#region BySetpos

		/// <summary>
		/// Gets or sets a value indicating the ordinal position(s) of an occurrence within the set of occurrences specified by the other BYxxx rule part.
		/// </summary>
		public override int[] BySetpos
		{
			get
			{
				return (bySetpos != null) ? bySetpos : new int[0];
			}
			set
			{
				bySetpos = value;
			}
		}

		#endregion

		#region WeekStart

		/// <summary>
		/// Gets or sets a value indicating the day on which the workweek starts.
		/// </summary>
		public override DayOfWeek WeekStart
		{
			get
			{
				return weekStart;
			}
			set
			{
				weekStart = value;
			}
		}

		#endregion

		#region NextRemindedOccurrence

		/// <summary>
		/// Gets or sets a date corresponding to the next reminded occurrence.
		/// </summary>
		/// <remarks>Acces to this property is faster than calculating it from the params in <see cref="AbstractRecurrenceRule"/>.</remarks>
		public DateTime NextRemindedOccurrence
		{
			get
			{
				return nextRemindedOccurrence;
			}
			set
			{
				// Stored without a kind for the same reason as RecurrenceStart.
				nextRemindedOccurrence = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
			}
		}

		#endregion

		#endregion

		#region protected

		#region recurringItem

		/// <summary>
		/// Gets a reference to corresponding recurring item.
		/// </summary>
		protected override IRecurringItem recurringItem
		{
			get
			{
				return item;
			}
		}

		#endregion

		#endregion

		#endregion

		#region Constructors

		#region RecurrenceRule()

		/// <summary>
		/// A new rule starts with no recurrence, so its item counts as single until a frequency is
		/// set.
		/// </summary>
		public RecurrenceRuleComposer(IRecurringItem item)
		{
			this.item = item;
			frequency = RecurrenceFrequency.NoRecurrence;
		}

		#endregion

		#region RecurrenceRule(rule)

		/// <summary>
		/// Creates a new instance of RecurrenceRule copying the values of another rule.
		/// </summary>
		/// <param name="item">The recurring item the rule belongs to.</param>
		/// <param name="rule">The rule whose values are copied.</param>
		public RecurrenceRuleComposer(IRecurringItem item, IRecurrenceRule rule)
		{
			// The copied arrays are shared with the source rule, not cloned; changing their
			// elements affects both rules.
			this.item = item;

			this.recurrenceStart = rule.RecurrenceStart;
			this.recurrenceDuration = rule.RecurrenceDuration;

			this.frequency = rule.Frequency;
			this.until = rule.Until;
			this.count = rule.Count;
			this.interval = rule.Interval;
			this.bySecond = rule.BySecond;
			this.byMinute = rule.ByMinute;
			this.byHour = rule.ByHour;
			this.byDay = rule.ByDay;
			this.byMonthDay = rule.ByMonthDay;
			this.byYearDay = rule.ByYearDay;
			this.byWeekNo = rule.ByWeekNo;
			this.byMonth = rule.ByMonth;
			this.bySetpos = rule.BySetpos;
			this.weekStart = rule.WeekStart;
			this.exceptionRecurrenceIds = rule.ExceptionRecurrenceIds;
			this.overriddenRecurrenceIds = rule.OverriddenRecurrenceIds;

            // The next reminded occurrence starts at the current time in the item's start time
            // zone, so reminders are searched from now on; without an item it is MaxValue.
            nextRemindedOccurrence = (item == null) ? DateTime.MaxValue : RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeFromUtc(item.StartTimeZone, DateTime.UtcNow);
        }

		#endregion

		#region RecurrenceRule(recur)

		/// <summary>
		/// Creates a new instance of RecurrenceRule from an iCalendar RRULE value; an absent UNTIL
		/// is kept as MinValue and an absent COUNT as 0.
		/// </summary>
		public RecurrenceRuleComposer(IRecurringItem item, RenriVel.VObject.Values.Recur rule)
			: this(item, (RecurrenceFrequency)Enum.Parse(typeof(RecurrenceFrequency), rule.Frequency.ToString()),
			rule.Until ?? DateTime.MinValue, rule.Count ?? 0, rule.Interval,
			rule.BySecond, rule.ByMinute, rule.ByHour, Array.ConvertAll(rule.ByDay, d => new WeekDayNum(d.OrderWeek, d.Day)),
			rule.ByMonthDay, rule.ByYearDay, rule.ByWeekNo,
			rule.ByMonth, rule.BySetpos, null,
			null, (item == null) ? DateTime.MaxValue : RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeFromUtc(item.StartTimeZone, DateTime.UtcNow),
			rule.WeekStart)
		{
		}

		#endregion

		#region RecurrenceRule(...)

		/// <summary>
		/// Creates a new RecurrenceRule Given a lot of parameters;
		/// </summary>
		public RecurrenceRuleComposer(IRecurringItem item,RecurrenceFrequency freq, DateTime until, int count, int interval,
			int[] bySecond, int[] byMinute, int[] byHour, WeekDayNum[] byDay,
			int[] byMonthDay, int[] byYearDay, int[] byWeekNo, 
			int[] byMonth, int[] bySetpos, DateTime[] exceptionRecurrenceIds, 
			DateTime[] overriddenRecurrenceIds, DateTime nextRemindedOccurrence,
			DayOfWeek weekStart)
			: this(freq,until,count,interval,
			bySecond,byMinute,byHour,byDay,
			byMonthDay,byYearDay,byWeekNo,
			byMonth,bySetpos,exceptionRecurrenceIds,
			overriddenRecurrenceIds,nextRemindedOccurrence,weekStart)
		{
			// The chained constructor leaves item null, so it is only set here after the fields
			// are filled.
			this.item=item;
		}

		/// <summary>
		/// Creates a rule from the parts a server names: the days, month days and months, the set positions
		/// (badMonthDays) that pick among them, the removed occurrences (instances) and the added ones (recurrenceDates).
		/// </summary>
		public RecurrenceRuleComposer(RecurrenceFrequency freq, DateTime until, int count, int interval,
			WeekDayNum[] days = null, int[] monthDays = null, int[] months = null, int[] badMonthDays = null,
			DateTime[] instances = null, DateTime[] recurrenceDates = null, DayOfWeek weekStart = DayOfWeek.Monday)
			: this(freq, until, count, interval, null, null, null, days, monthDays, null, null, months, badMonthDays,
				instances, recurrenceDates, DateTime.MaxValue, weekStart)
		{
		}

		public RecurrenceRuleComposer(RecurrenceFrequency freq,DateTime until, int count, int interval,
			int[] bySecond, int[] byMinute, int[] byHour, WeekDayNum[] byDay,
			int[] byMonthDay, int[] byYearDay, int[] byWeekNo, 
			int[] byMonth, int[] bySetpos, DateTime[] exceptionRecurrenceIds, 
			DateTime[] overriddenRecurrenceIds, DateTime nextRemindedOccurrence,
			DayOfWeek weekStart)
		{
			// This line's result is discarded; the kind is actually set where the field is
			// assigned below.
			DateTime.SpecifyKind(nextRemindedOccurrence, DateTimeKind.Unspecified);

			// Checked before any field is assigned.
			if (interval <= 0)
				throw new ArgumentOutOfRangeException("interval");

			this.frequency = freq;
			this.until = until;
			this.count = count;
			this.interval = interval;
			this.bySecond = bySecond;
			this.byMinute = byMinute;
			this.byHour = byHour;
			this.byDay = byDay;
			this.byMonthDay = byMonthDay;
			this.byYearDay = byYearDay;
			this.byWeekNo = byWeekNo;
			this.byMonth = byMonth;
			this.bySetpos = bySetpos;
			this.weekStart = weekStart;
			this.exceptionRecurrenceIds = exceptionRecurrenceIds;
			this.overriddenRecurrenceIds = overriddenRecurrenceIds;
			this.nextRemindedOccurrence = DateTime.SpecifyKind(nextRemindedOccurrence, DateTimeKind.Unspecified);
		}

		#endregion

		#endregion
	}
}
