/*
 * Holds the fields of a recurrence rule as plain mutable state: empty, copied from another rule or
 * a composer, or from explicit values. The copy constructors clone every array, so the new rule
 * shares no arrays with its source. The explicit-value constructor keeps the arrays it is given.
 * The next reminded occurrence waits in a field until AttachReminders supplies a reminder list.
 * From then on it is read from, and written through to, that list's primary display reminder.
 */
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;

namespace RenriVel.Storage.Schedule.Data;

/// <summary>
/// An implementation of an IRepositoryRecurrenceRule which is used for data
/// propagation between the RecurrenceRuleComposer class and the recurrence
/// rule decoder classes.
/// </summary>
public class RepositoryRecurrenceRule : IRepositoryRecurrenceRule {
    /// <summary>
    /// An empty rule: no recurrence.
    /// </summary>
    public RepositoryRecurrenceRule()
        : this(DateTime.MinValue, TimeSpan.Zero, RecurrenceFrequency.NoRecurrence, DateTime.MinValue, 0, 1, [], [], [], [], [], [], [], [], [], DayOfWeek.Monday, [], []) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepositoryRecurrenceRule"/> class,
    /// by copying rule data from an already existing IRecurrenceRule object.
    /// </summary>
    public RepositoryRecurrenceRule(IRecurrenceRule rule)
        : this(rule.RecurrenceStart, rule.RecurrenceDuration, rule.Frequency, rule.Until, rule.Count, rule.Interval,
            (int[])rule.BySecond.Clone(), (int[])rule.ByMinute.Clone(), (int[])rule.ByHour.Clone(), (WeekDayNum[])rule.ByDay.Clone(),
            (int[])rule.ByMonthDay.Clone(), (int[])rule.ByYearDay.Clone(), (int[])rule.ByWeekNo.Clone(), (int[])rule.ByMonth.Clone(),
            (int[])rule.BySetpos.Clone(), rule.WeekStart, (DateTime[])rule.ExceptionRecurrenceIds.Clone(), (DateTime[])rule.OverriddenRecurrenceIds.Clone()) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepositoryRecurrenceRule"/> class,
    /// by copying rule data from another repository recurrence rule.
    /// </summary>
    public RepositoryRecurrenceRule(IRepositoryRecurrenceRule rule)
        : this(rule.RecurrenceStart, rule.RecurrenceDuration, rule.Frequency, rule.Until, rule.Count, rule.Interval,
            (int[])rule.BySecond.Clone(), (int[])rule.ByMinute.Clone(), (int[])rule.ByHour.Clone(), (WeekDayNum[])rule.ByDay.Clone(),
            (int[])rule.ByMonthDay.Clone(), (int[])rule.ByYearDay.Clone(), (int[])rule.ByWeekNo.Clone(), (int[])rule.ByMonth.Clone(),
            (int[])rule.BySetpos.Clone(), rule.WeekStart, (DateTime[])rule.ExceptionRecurrenceIds.Clone(), (DateTime[])rule.OverriddenRecurrenceIds.Clone()) {
        // Only the repository-rule and composer copies carry the next reminded occurrence over. A
        // rule copied from an IRecurrenceRule keeps DateTime.MinValue here.
        nextRemindedOccurrence = rule.NextRemindedOccurrence;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepositoryRecurrenceRule"/> class,
    /// by copying rule data from a recurrence rule composer.
    /// </summary>
    public RepositoryRecurrenceRule(RecurrenceRuleComposer rule)
        : this(rule.RecurrenceStart, rule.RecurrenceDuration, rule.Frequency, rule.Until, rule.Count, rule.Interval,
            (int[])rule.BySecond.Clone(), (int[])rule.ByMinute.Clone(), (int[])rule.ByHour.Clone(), (WeekDayNum[])rule.ByDay.Clone(),
            (int[])rule.ByMonthDay.Clone(), (int[])rule.ByYearDay.Clone(), (int[])rule.ByWeekNo.Clone(), (int[])rule.ByMonth.Clone(),
            (int[])rule.BySetpos.Clone(), rule.WeekStart, (DateTime[])rule.ExceptionRecurrenceIds.Clone(), (DateTime[])rule.OverriddenRecurrenceIds.Clone()) {
        // The copied value stays in the field alone until AttachReminders writes it onto a
        // reminder.
        nextRemindedOccurrence = rule.NextRemindedOccurrence;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepositoryRecurrenceRule"/> class.
    /// </summary>
    public RepositoryRecurrenceRule(DateTime recurrenceStart, TimeSpan recurrenceDuration, RecurrenceFrequency freq, DateTime until, int count, int interval,
        int[] bySecond, int[] byMinute, int[] byHour, WeekDayNum[] byDay, int[] byMonthDay, int[] byYearDay, int[] byWeekNo, int[] byMonth, int[] bySetpos,
        DayOfWeek weekStart, DateTime[] exceptionRecurrenceIds, DateTime[] overriddenRecurrenceIds) {
        // Zero or a negative interval throws. The parameterless constructor passes 1, so an empty
        // rule passes this check.
        if (interval < 1)
            throw new ArgumentOutOfRangeException(nameof(interval));

        // Values and arrays are stored as given, not copied, so the caller and this rule share
        // these arrays afterwards.
        this.recurrenceStart = recurrenceStart;
        this.recurrenceDuration = recurrenceDuration;
        frequency = freq;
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
    }

    /// <summary>
    /// Links the rule to the item's reminder list. From this call on, NextRemindedOccurrence reads
    /// and writes that list's primary display reminder.
    /// </summary>
    internal void AttachReminders(IList<ScheduleReminder> reminders) {
        this.reminders = reminders;

        // DateTime.MinValue means no value was recorded. Any other value is passed through the
        // setter so the primary display reminder picks it up, if the list has one.
        if (nextRemindedOccurrence != DateTime.MinValue)
            NextRemindedOccurrence = nextRemindedOccurrence;
    }

    private DateTime recurrenceStart;
    private TimeSpan recurrenceDuration;
    private RecurrenceFrequency frequency;
    private DateTime until;
    private int count;
    /// <summary>
    /// Every constructor ends in the explicit-value constructor, which assigns interval and
    /// weekStart. These initial values are therefore always overwritten.
    /// </summary>
    private int interval = 1;
    private int[] bySecond;
    private int[] byMinute;
    private int[] byHour;
    private WeekDayNum[] byDay;
    private int[] byMonthDay;
    private int[] byYearDay;
    private int[] byWeekNo;
    private int[] byMonth;
    private int[] bySetpos;
    private DayOfWeek weekStart = DayOfWeek.Monday;
    private DateTime[] exceptionRecurrenceIds;
    private DateTime[] overriddenRecurrenceIds;
    /// <summary>
    /// Null until AttachReminders runs. While null, NextRemindedOccurrence uses only the field
    /// below.
    /// </summary>
    private IList<ScheduleReminder>? reminders;
    private DateTime nextRemindedOccurrence;

    #region IRepositoryRecurrenceRule Members

    public DateTime RecurrenceStart {
        get => recurrenceStart;
        set => recurrenceStart = value;
    }

    public TimeSpan RecurrenceDuration {
        get => recurrenceDuration;
        set => recurrenceDuration = value;
    }

    public RecurrenceFrequency Frequency {
        get => frequency;
        set => frequency = value;
    }

    public DateTime Until {
        get => until;
        set => until = value;
    }

    public int Count {
        get => count;
        set => count = value;
    }

    public int Interval {
        get => interval;
        set => interval = value;
    }

    public int[] BySecond {
        get => bySecond;
        set => bySecond = value;
    }

    public int[] ByMinute {
        get => byMinute;
        set => byMinute = value;
    }

    public int[] ByHour {
        get => byHour;
        set => byHour = value;
    }

    public WeekDayNum[] ByDay {
        get => byDay;
        set => byDay = value;
    }

    public int[] ByMonthDay {
        get => byMonthDay;
        set => byMonthDay = value;
    }

    public int[] ByYearDay {
        get => byYearDay;
        set => byYearDay = value;
    }

    public int[] ByWeekNo {
        get => byWeekNo;
        set => byWeekNo = value;
    }

    public int[] ByMonth {
        get => byMonth;
        set => byMonth = value;
    }

    public int[] BySetpos {
        get => bySetpos;
        set => bySetpos = value;
    }

    public DateTime[] ExceptionRecurrenceIds {
        get => exceptionRecurrenceIds;
        set => exceptionRecurrenceIds = value;
    }

    public DateTime[] OverriddenRecurrenceIds {
        get => overriddenRecurrenceIds;
        set => overriddenRecurrenceIds = value;
    }

    public DateTime NextRemindedOccurrence {
        // Falls back to the field when no reminders are attached, when the list has no primary
        // display reminder, or when that reminder's value is null. Example: a field holding 09:00
        // is returned until a primary display reminder exists.
        get => reminders?.GetPrimaryDisplayReminder()?.NextRemindedOccurrence ?? nextRemindedOccurrence;
        set {
            // Only the Kind is changed, with no time conversion. A UTC value of 10:00 is stored as
            // 10:00 Unspecified.
            nextRemindedOccurrence = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
            var reminder = reminders?.GetPrimaryDisplayReminder();
            if (reminder is not null)
                reminder.NextRemindedOccurrence = nextRemindedOccurrence;
        }
    }

    public DayOfWeek WeekStart {
        get => weekStart;
        set => weekStart = value;
    }

    #endregion
}
