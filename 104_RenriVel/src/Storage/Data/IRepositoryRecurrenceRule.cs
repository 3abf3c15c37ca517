using System;
namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Stored form of a recurrence rule that a schedule item points to.
	/// </summary>
	public interface IRepositoryRecurrenceRule
	{
		/// <summary>
		/// Gets or sets an implementation defined start date used as the base recurrence date instead of the 
		/// <see cref="Start"/> property.
		/// </summary>
		DateTime RecurrenceStart { get;set;}

		/// <summary>
		/// Length of each occurrence.
		/// </summary>
		TimeSpan RecurrenceDuration { get;set;}

		/// <summary>
		/// BY-rule filters of the rule; an empty or null array sets no filter on that part.
		/// </summary>
		RenriVel.Schedule.Recurrence.WeekDayNum[] ByDay { get;set;}
		int[] ByHour { get;set;}
		int[] ByMinute { get;set;}
		int[] ByMonth { get;set;}
		int[] ByMonthDay { get;set;}
		int[] BySecond { get;set;}
		int[] BySetpos { get;set;}
		int[] ByWeekNo { get;set;}
		int[] ByYearDay { get;set;}

		/// <summary>
		/// Occurrence ids removed from the series and occurrence ids with an overriding instance.
		/// </summary>
		DateTime[] ExceptionRecurrenceIds { get;set;}
		DateTime[] OverriddenRecurrenceIds { get;set;}

		/// <summary>
		/// Stores the next occurrence with a <see cref="ScheduleRemainderType.DisplayAlert"/>.
		/// </summary>
		DateTime NextRemindedOccurrence { get;set;}

		/// <summary>
		/// Gets or sets the number of allowed occurrences allowed.
		/// </summary>
		int Count { get;set;}

		/// <summary>
		/// Gets or sets the frequency.
		/// </summary>
		RenriVel.Schedule.Recurrence.RecurrenceFrequency Frequency { get;set;}

		/// <summary>
		/// Gets or sets the repeat interval
		/// </summary>
		int Interval { get;set;}

		/// <summary>
		/// Last date occurrences may fall on, used as the bound alongside Count.
		/// </summary>
		DateTime Until { get;set;}

		/// <summary>
		/// Gets or sets the first day of the week.
		/// </summary>
		DayOfWeek WeekStart { get;set;}
	}
}
