/*
 * Syncs schedule items (events and tasks) between the local store and an Exchange account through
 * the EWS managed API. Static helpers translate sensitivity to and from a schedule class, turn a
 * local recurrence rule into an EWS Recurrence pattern and back, and give the 1-based number of an
 * occurrence within a pattern. The static helpers keep no state, so they can be called in any
 * order. RepairItemsAsync uses the account inherited from the base synchronizer: folder by folder,
 * it removes the given items' local copies and then searches and downloads them from the server
 * through RunRequest.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Synchronization;
using DateTime = System.DateTime;
using DayOfWeek = System.DayOfWeek;
using Event = RenriVel.Storage.Application.Event.EventItem;
using TaskItem = RenriVel.Storage.Application.Task.TaskItem;
using Microsoft.Exchange.WebServices.Data;
using DayOfTheWeek = Microsoft.Exchange.WebServices.Data.DayOfTheWeek;
using Recurrence = Microsoft.Exchange.WebServices.Data.Recurrence;
using Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity;

namespace RenriVel.Protocols.Exchange
{
    /// <summary>
    /// Base for concrete schedule synchronizers; RepairItemsAsync does real work only when TItem is
    /// the event item or the task item type.
    /// </summary>
    internal abstract class ExchangeScheduleSynchronizer<TItem> : ExchangeItemSynchronizer<TItem, IScheduleRepositoryItem>, IItemRepairSynchronizer
        where TItem : Item<TItem, IScheduleRepositoryItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        /// <summary>
        /// A constant true, so the repair interface always reports support; the work itself is in
        /// RepairItemsAsync.
        /// </summary>
        bool global::RenriVel.Storage.Synchronization.IItemRepairSynchronizer.SupportsRepair => true;

        public ExchangeScheduleSynchronizer(ExchangeAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Maps an empty string to null and returns any other string as is; value must not be null,
        /// since its Length is read directly.
        /// </summary>
        protected static string? NullIfEmpty(string value)
        {
            return value.Length == 0 ? null : value;
        }

        /// <summary>
        /// Normal maps to Public, Personal to the custom class X-PERSONAL, and Private and
        /// Confidential to their standard classes; any other value falls back to Public.
        /// </summary>
        protected static ScheduleClass SensitivityToScheduleClass(Sensitivity sensitivity)
        {
            return sensitivity switch
            {
                Sensitivity.Normal => new ScheduleClass(StandardScheduleClass.Public),
                Sensitivity.Personal => new ScheduleClass("X-PERSONAL"),
                Sensitivity.Private => new ScheduleClass(StandardScheduleClass.Private),
                Sensitivity.Confidential => new ScheduleClass(StandardScheduleClass.Confidential),
                _ => new ScheduleClass(StandardScheduleClass.Public),
            };
        }

        /// <summary>
        /// Inverse of SensitivityToScheduleClass: a custom class equal to X-PERSONAL gives
        /// Personal, and any other non-standard class gives Normal, so Personal survives a round
        /// trip.
        /// </summary>
        protected static Sensitivity ScheduleClassToSensitivity(ScheduleClass scheduleClass)
        {
            return scheduleClass.Class switch
            {
                StandardScheduleClass.Public => Sensitivity.Normal,
                StandardScheduleClass.Private => Sensitivity.Private,
                StandardScheduleClass.Confidential => Sensitivity.Confidential,
                _ => scheduleClass.CustomClass == "X-PERSONAL" ? Sensitivity.Personal : Sensitivity.Normal,
            };
        }

        /// <summary>
        /// Returns the 1-based position of recurrenceId in the series that begins at start,
        /// branching on the pattern type.
        /// </summary>
        internal static int CalculateOccurrenceNumber(DateTime start, Recurrence recurrence, DateTime recurrenceId)
        {
            if (recurrenceId == start)
                return 1;

            // The pattern's own start date, when it differs from the item start, is counted as the
            // second occurrence.
            if (recurrenceId == recurrence.StartDate && start != recurrence.StartDate)
                return 2;

            // Example: interval 2, recurrenceId 6 days after start gives (int)(6 / 2) + 1 = 4.
            if (recurrence is Recurrence.DailyPattern pattern)
                return (int)((recurrenceId - start).TotalDays / pattern.Interval) + 1;

            if (recurrence is Recurrence.WeeklyPattern weeklyPattern)
            {
                int intervalLength = 7 * weeklyPattern.Interval;
                // Whole intervals between start and the target, truncated; each full interval adds
                // one occurrence per listed weekday.
                int intervalCount = (int)(recurrenceId - start).TotalDays / intervalLength;
                int number = intervalCount * weeklyPattern.DaysOfTheWeek.Count;
                var ruleDate = start.AddDays(intervalCount * intervalLength);
                // When the target is more than a week past the interval's start, the scan starts
                // from the interval's last week instead.
                if (ruleDate.AddDays(7.0) < recurrenceId)
                    ruleDate = ruleDate.AddDays(intervalLength - 7);

                // Counts matching weekdays from ruleDate up to and including the target. Example:
                // a Monday start, interval 1, days Monday and Wednesday, target the Wednesday 9
                // days later: intervalCount 1 gives 2, then the Monday and the Wednesday of the
                // second week give 4.
                for (DateTime end = recurrenceId; ruleDate <= end; ruleDate = ruleDate.AddDays(1.0))
                {
                    // Casts the System weekday to the EWS enum by number, so the two enums'
                    // Sunday-to-Saturday values must line up.
                    if (weeklyPattern.DaysOfTheWeek.Contains((DayOfTheWeek)ruleDate.DayOfWeek))
                        ++number;
                }

                return number;
            }

            // Offset for the monthly and yearly cases: 1 when the pattern starts on the item's
            // start date, else 2.
            int num2 = recurrence.StartDate == start.Date ? 1 : 2;
            if (recurrence is Recurrence.IntervalPattern intervalPattern && (recurrence is Recurrence.MonthlyPattern || recurrence is Recurrence.RelativeMonthlyPattern))
                return Math.Abs(12 * (start.Year - recurrenceId.Year) + start.Month - recurrenceId.Month) / intervalPattern.Interval + num2;

            if (recurrence is Recurrence.YearlyPattern || recurrence is Recurrence.RelativeYearlyPattern)
                return recurrenceId.Year - start.Year + num2;

            // Any pattern type not matched above ends here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The server's pattern for a local rule: the rule's start is wall-clock time in the start time zone, its end is
        /// UTC (kept as is for floating times) and becomes the pattern's end date. A rule the server cannot express is a
        /// NotSupportedException.
        /// </summary>
        internal static Recurrence ConvertRecurrence(TimeZoneInfo? startTimeZone, IRecurrenceRule rule)
        {
            var start = rule.RecurrenceStart;
            // An interval of 0 or below becomes 1.
            var interval = Math.Max(rule.Interval, 1);
            var byDay = rule.ByDay ?? [];
            var byMonthDay = rule.ByMonthDay ?? [];
            // Only the first BySetpos entry is used; with none the set position is 0.
            var setPos = rule.BySetpos != null && rule.BySetpos.Length > 0 ? rule.BySetpos[0] : 0;
            // Takes the first ByMonth entry, or the start's month when there is none, cast by
            // number to the EWS Month enum.
            var month = (Month)(rule.ByMonth != null && rule.ByMonth.Length > 0 ? rule.ByMonth[0] : start.Month);
            // A month day past the 28th picked by the last set position, or counted from the end, is the 31st: the
            // server moves it to the last day of shorter months.
            var dayOfMonth = byMonthDay.Length == 0 ? start.Day : byMonthDay[0] < 0 || setPos < 0 ? 31 : byMonthDay[0];
            // Day, Weekday and WeekendDay stand for a set of days, picked by the set position.
            var dayOfTheWeek = byDay.Length == 7 ? DayOfTheWeek.Day
                : byDay.Length == 5 && byDay.All(d => d.Day is not DayOfWeek.Saturday and not DayOfWeek.Sunday) ? DayOfTheWeek.Weekday
                : byDay.Length == 2 && byDay.All(d => d.Day is DayOfWeek.Saturday or DayOfWeek.Sunday) ? DayOfTheWeek.WeekendDay
                : byDay.Length > 0 ? (DayOfTheWeek)byDay[0].Day : DayOfTheWeek.Day;
            // A single BYDAY entry with its own week number, such as second Monday, takes
            // precedence over the set position.
            var ordinal = byDay.Length == 1 && byDay[0].OrderWeek != 0 ? byDay[0].OrderWeek : setPos;
            // An ordinal from 1 to 4 maps to First through Fourth, 0 maps to First, and a negative
            // value or anything above 4 maps to Last.
            var index = ordinal < 0 || ordinal > 4 ? DayOfTheWeekIndex.Last : (DayOfTheWeekIndex)Math.Max(ordinal - 1, 0);

            // Weekly without BYDAY repeats on the start's weekday; monthly and yearly become
            // relative patterns whenever any BYDAY is given. The yearly patterns take no interval,
            // so the rule's interval is dropped for them.
            Recurrence recurrence = rule.Frequency switch
            {
                RecurrenceFrequency.Daily => new Recurrence.DailyPattern(start, interval),
                RecurrenceFrequency.Weekly => new Recurrence.WeeklyPattern(start, interval, (byDay.Length > 0 ? byDay.Select(d => d.Day) : new[] { start.DayOfWeek }).Select(d => (DayOfTheWeek)d).ToArray()) { FirstDayOfWeek = rule.WeekStart },
                RecurrenceFrequency.Monthly when byDay.Length > 0 => new Recurrence.RelativeMonthlyPattern(start, interval, dayOfTheWeek, index),
                RecurrenceFrequency.Monthly => new Recurrence.MonthlyPattern(start, interval, dayOfMonth),
                RecurrenceFrequency.Yearly when byDay.Length > 0 => new Recurrence.RelativeYearlyPattern(start, month, dayOfTheWeek, index),
                RecurrenceFrequency.Yearly => new Recurrence.YearlyPattern(start, month, dayOfMonth),
                _ => throw new NotSupportedException()
            };

            // A positive Count takes precedence over Until; when there is neither, and Until is
            // MinValue or MaxValue, the pattern is left without an end.
            if (rule.Count > 0)
            {
                recurrence.NumberOfOccurrences = rule.Count;
            }
            else if (rule.Until != DateTime.MinValue && rule.Until != DateTime.MaxValue)
            {
                // Only the date part is kept, so an Until of 23:30 UTC in a zone two hours ahead
                // becomes the next calendar day.
                recurrence.EndDate = (startTimeZone == null || ReferenceEquals(startTimeZone, TimeZoneConvert.Floating) ? rule.Until : startTimeZone.ConvertTimeFromUtc(rule.Until)).Date;
            }

            return recurrence;
        }

        /// <summary>
        /// Reverse conversion from an EWS pattern to a local rule; a null pattern, or a type not
        /// handled below, gives null.
        /// </summary>
        internal static IRecurrenceRule? ConvertRecurrence(ExchangeVersion exchangeVersion, Recurrence? recurrence, DeletedOccurrenceInfoCollection? deletedOccurrences, OccurrenceInfoCollection? modifiedOccurrences, DateTime start, DateTime end, TimeZoneInfo? startTimeZone, TimeZoneInfo appointmentTimeZone)
        {
            if (recurrence == null)
                return null;

            IRecurrenceRule? recurrenceRule = null;
            // The original starts of deleted and modified occurrences pass through
            // appointmentTimeZone.ConvertTimeFromUtc. They are later handed to the composer as
            // instances and recurrenceDates respectively.
            var deletedOccurrencesUtc = deletedOccurrences?.Select(o => appointmentTimeZone.ConvertTimeFromUtc(o.OriginalStart)).ToArray();
            var modifiedOccurrencesUtc = modifiedOccurrences?.Select(o => appointmentTimeZone.ConvertTimeFromUtc(o.OriginalStart)).ToArray();
            var recurrenceEnd = DateTime.MinValue;
            // EWS holds the end as a date only; when there is no end, recurrenceEnd stays
            // MinValue.
            if (recurrence.HasEnd && recurrence.EndDate != null)
            {
                // The end takes its time of day from the series start in the start zone. Example:
                // a start at 14:00 UTC in a zone one hour ahead gives 15:00 on the end date, which
                // converts back to 14:00 UTC.
                var ruleEndTime = TimeZoneConvert.ConvertTimeFromUtc(start, startTimeZone).TimeOfDay;
                var recurrenceEndLocal = recurrence.EndDate.Value.Date + ruleEndTime;
                recurrenceEnd = ReferenceEquals(startTimeZone, TimeZoneConvert.Floating)
                    ? recurrenceEndLocal
                    : TimeZoneConvert.ConvertTimeToUtc(recurrenceEndLocal, startTimeZone);
            }

            if (recurrence is Recurrence.DailyPattern dailyPattern)
            {
                recurrenceRule = new RecurrenceRuleComposer(RecurrenceFrequency.Daily, recurrenceEnd, dailyPattern.NumberOfOccurrences ?? 0, dailyPattern.Interval, instances: deletedOccurrencesUtc, recurrenceDates: modifiedOccurrencesUtc);
            }
            else if (recurrence is Recurrence.WeeklyPattern weeklyPattern)
            {
                // Weekdays carry no ordinal. FirstDayOfWeek is read only for Exchange 2013 and
                // later; older versions always get Sunday.
                recurrenceRule = new RecurrenceRuleComposer(RecurrenceFrequency.Weekly, recurrenceEnd, weeklyPattern.NumberOfOccurrences ?? 0, weeklyPattern.Interval, days: weeklyPattern.DaysOfTheWeek.Select(d => new WeekDayNum(0, (DayOfWeek)d)).ToArray(), instances: deletedOccurrencesUtc, recurrenceDates: modifiedOccurrencesUtc, weekStart: exchangeVersion >= ExchangeVersion.Exchange2013 ? (DayOfWeek)weeklyPattern.FirstDayOfWeek : DayOfWeek.Sunday);
            }
            else if (recurrence is Recurrence.MonthlyPattern monthlyPattern)
            {
                int[]? monthDays;
                int[]? badMonthDays = null;
                // Day 0 gives no month days; 31 becomes -1; 29 or 30 becomes the run from 28 up to
                // that day, for example 30 gives 28, 29 and 30, with badMonthDays set to -1; any
                // other day is kept as is.
                if (monthlyPattern.DayOfMonth == 0)
                {
                    monthDays = null;
                }
                else if (monthlyPattern.DayOfMonth == 31)
                {
                    monthDays = [-1];
                }
                else if (monthlyPattern.DayOfMonth is 29 or 30)
                {
                    monthDays = Enumerable.Range(28, monthlyPattern.DayOfMonth - 28 + 1).ToArray();
                    badMonthDays = [-1];
                }
                else
                {
                    monthDays = [monthlyPattern.DayOfMonth];
                }

                recurrenceRule = new RecurrenceRuleComposer(RecurrenceFrequency.Monthly, recurrenceEnd, monthlyPattern.NumberOfOccurrences ?? 0, monthlyPattern.Interval, monthDays: monthDays, badMonthDays: badMonthDays, instances: deletedOccurrencesUtc, recurrenceDates: modifiedOccurrencesUtc);
            }
            else if (recurrence is Recurrence.RelativeMonthlyPattern monthlyRelativePattern)
            {
                // Last becomes -1, and First through Fourth become 1 to 4.
                var index = monthlyRelativePattern.DayOfTheWeekIndex == DayOfTheWeekIndex.Last ? -1 : (int)monthlyRelativePattern.DayOfTheWeekIndex + 1;
                WeekDayNum[] days;
                int[]? badMonthDays = null;
                // Day, Weekday and WeekendDay expand into their whole set of weekdays with no
                // ordinal, and the ordinal goes into badMonthDays instead; a single weekday
                // carries the ordinal itself, for example WeekDayNum(2, Tuesday) for the second
                // Tuesday.
                if (monthlyRelativePattern.DayOfTheWeek == DayOfTheWeek.Day)
                {
                    days = new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday }.Select(d => new WeekDayNum(0, d)).ToArray();
                    badMonthDays = [index];
                }
                else if (monthlyRelativePattern.DayOfTheWeek == DayOfTheWeek.Weekday)
                {
                    days = new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday }.Select(d => new WeekDayNum(0, d)).ToArray();
                    badMonthDays = [index];
                }
                else if (monthlyRelativePattern.DayOfTheWeek == DayOfTheWeek.WeekendDay)
                {
                    days = new[] { DayOfWeek.Saturday, DayOfWeek.Sunday }.Select(d => new WeekDayNum(0, d)).ToArray();
                    badMonthDays = [index];
                }
                else
                {
                    days = [new WeekDayNum(index, (DayOfWeek)monthlyRelativePattern.DayOfTheWeek)];
                }

                recurrenceRule = new RecurrenceRuleComposer(RecurrenceFrequency.Monthly, recurrenceEnd, monthlyRelativePattern.NumberOfOccurrences ?? 0, monthlyRelativePattern.Interval, days: days, badMonthDays: badMonthDays, instances: deletedOccurrencesUtc, recurrenceDates: modifiedOccurrencesUtc);
            }
            else if (recurrence is Recurrence.YearlyPattern yearlyPattern)
            {
                // The interval is fixed at 1. A day past the month's length in 2001, a non-leap
                // year, becomes -1, so day 29 of February or day 31 of April turns into -1.
                recurrenceRule = new RecurrenceRuleComposer(RecurrenceFrequency.Yearly, recurrenceEnd, yearlyPattern.NumberOfOccurrences ?? 0, 1, monthDays: [yearlyPattern.DayOfMonth > DateTime.DaysInMonth(2001, (int)yearlyPattern.Month) ? -1 : yearlyPattern.DayOfMonth], months: [(int)yearlyPattern.Month], instances: deletedOccurrencesUtc, recurrenceDates: modifiedOccurrencesUtc);
            }
            else if (recurrence is Recurrence.RelativeYearlyPattern yearlyRelativePattern)
            {
                // Same expansion as the relative monthly case above, plus the single month and an
                // interval fixed at 1.
                var index = yearlyRelativePattern.DayOfTheWeekIndex == DayOfTheWeekIndex.Last ? -1 : (int)yearlyRelativePattern.DayOfTheWeekIndex + 1;
                WeekDayNum[] days;
                int[]? badMonthDays = null;
                if (yearlyRelativePattern.DayOfTheWeek == DayOfTheWeek.Day)
                {
                    days = new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday }.Select(d => new WeekDayNum(0, d)).ToArray();
                    badMonthDays = [index];
                }
                else if (yearlyRelativePattern.DayOfTheWeek == DayOfTheWeek.Weekday)
                {
                    days = new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday }.Select(d => new WeekDayNum(0, d)).ToArray();
                    badMonthDays = [index];
                }
                else if (yearlyRelativePattern.DayOfTheWeek == DayOfTheWeek.WeekendDay)
                {
                    days = new[] { DayOfWeek.Saturday, DayOfWeek.Sunday }.Select(d => new WeekDayNum(0, d)).ToArray();
                    badMonthDays = [index];
                }
                else
                {
                    days = [new WeekDayNum(index, (DayOfWeek)yearlyRelativePattern.DayOfTheWeek)];
                }

                recurrenceRule = new RecurrenceRuleComposer(RecurrenceFrequency.Yearly, recurrenceEnd, yearlyRelativePattern.NumberOfOccurrences ?? 0, 1, days: days, months: [(int)yearlyRelativePattern.Month], badMonthDays: badMonthDays, instances: deletedOccurrencesUtc, recurrenceDates: modifiedOccurrencesUtc);
            }

            if (recurrenceRule != null)
            {
                // Duration is end minus start when both are set, otherwise one day.
                var duration = start != DateTime.MinValue && end != DateTime.MinValue ? end - start : TimeSpan.FromDays(1.0);
                // The rule's start comes from start in the start zone; without a start it is end
                // minus one day; without either it is the pattern's StartDate.
                var startUtc = start != DateTime.MinValue
                    ? startTimeZone.ConvertTimeFromUtc(start)
                    : end != DateTime.MinValue
                        ? startTimeZone.ConvertTimeFromUtc(end.AddDays(-1.0))
                        : recurrence.StartDate;
                recurrenceRule.RecurrenceDuration = duration;
                // Kind is set to Unspecified, so the start is stored as wall-clock time rather
                // than UTC.
                recurrenceRule.RecurrenceStart = DateTime.SpecifyKind(startUtc, DateTimeKind.Unspecified);
                return recurrenceRule;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the account is offline, when TItem is neither the event nor the task
        /// type, or when its repository is missing; otherwise it returns the total number of items
        /// downloaded across all folders.
        /// </summary>
        public async Task<int?> RepairItemsAsync(IEnumerable<object> items)
        {
            if (!account.IsOnline)
                return null;

            int resultCount = 0;
            var service = ((ExchangeAccount)account).ExchangeService;
            var isEvent = true;
            IRepository<IScheduleRepositoryItem>? repository;
            if (typeof(TItem) == typeof(Event))
                repository = account.ItemRepositories.EventRepository;
            else if (typeof(TItem) == typeof(TaskItem))
            {
                repository = account.ItemRepositories.TaskRepository;
                isEvent = false;
            }
            else
                return null;

            if (repository == null)
                return null;

            // Items of any other type are ignored. Items without a UniqueId are still removed
            // locally below but are left out of the server id list.
            var list = items.OfType<TItem>().ToList();
            var itemIds = list.Where(u => u.DataObject.UniqueId != null).Select(u => new ItemId(u.DataObject.UniqueId!.ToString())).ToList();
            // Folders are handled one at a time, and each request is awaited before the next
            // group's removal.
            var folderGroups = list.GroupBy(i => i.Folder).ToList();
            foreach (var fg in folderGroups)
            {
                // Finds the stored items matched by a ParentQuery over the group's Oids, so they
                // are removed together with the group's own items.
                var existingItems = repository.Find(new ParentQuery(fg.Select(i => i.DataObject.Oid).ToList()));
                // Local copies are removed before the download runs, so a failed request leaves
                // them removed.
                repository.Remove(this, fg.Select(i => i.DataObject).Concat(existingItems));
                int oldCount = resultCount;
                // Runs at foreground priority with CancellationToken.None, so callers cannot
                // cancel a repair once it has started.
                int tempCount = await RunRequest((WorkerStatus status, CancellationToken cancellationToken) =>
                {
                    IItemSynchronizeContext<TItem> context;
                    // isEvent picks the context's item type; the cast back to
                    // IItemSynchronizeContext<TItem> holds because TItem was matched to that same
                    // type above.
                    if (isEvent)
                        context = (IItemSynchronizeContext<TItem>)new ScheduleItemSynchronizeContext<Event>(status, fg.Key);
                    else
                        context = (IItemSynchronizeContext<TItem>)new ScheduleItemSynchronizeContext<TaskItem>(status, fg.Key);

                    // SearchAndDownloadNewItems runs synchronously inside the lambda and is given
                    // the ids from every folder, not only this group's.
                    return System.Threading.Tasks.Task.FromResult(SearchAndDownloadNewItems(fg.Key, 0, service, itemIds, context, cancellationToken).Count);
                }, CancellationToken.None, OperationPriority.Foreground, Protocols.Resources.Protocols.Common.SearchError);
                // Adds this folder's count to the running total taken before the await.
                resultCount = oldCount + tempCount;
            }

            return resultCount;
        }
    }
}
