using System;
using System.Linq;

namespace RenriVel.Reminders
{
    /// <summary>
    /// The snooze choices offered for mails and reminders: when each one ends, and its text. Times of
    /// day fall on the hour (morning 8:00, evening 18:00); the week follows the calendar settings
    /// (first day of the week, work days), read again by ReloadCalendarSettings.
    /// </summary>
    public static partial class Common
    {
        /// <summary>
        /// Stored by number (the notification actions and dialogs pass it as an int), so members keep
        /// their values; None is 0 and means "not snoozed".
        /// </summary>
        public enum SnoozeOptions
        {
            None,
            LaterToday,
            Tomorrow,
            LaterThisWeek,
            ThisWeekend,
            NextWeek,
            FiveMinutes,
            FifteenMinutes,
            In15Minutes,
            In1Hour,
            InThreeHours,
            Hours4,
            ThisEvening,
            NextWeekend,
            Never
        }

        private const int MorningHour = 8;
        private const int EveningHour = 18;
        private const int LaterTodayHours = 3;

        private static DayOfWeek firstDayOfWeek = DayOfWeek.Monday;
        private static bool[] workDays = { false, true, true, true, true, true, false };

        /// <summary>
        /// Takes over the first day of the week and the work days from the calendar settings.
        /// </summary>
        public static void ReloadCalendarSettings(Settings.Settings settings)
        {
            firstDayOfWeek = (DayOfWeek)settings.CalendarFirstDayOfWeek;
            workDays = Enumerable.Range(0, 7).Select(day => settings.GetCalendarWorkDay(day, day != 0 && day != 6)).ToArray();
        }

        /// <summary>
        /// When the snooze ends, in local time; null when the option has no end (None, Never) or
        /// does not apply now (later today when the day is over, this week or weekend when it is
        /// already over or under way).
        /// </summary>
        public static DateTime? GetSnoozeTimeFromOption(this SnoozeOptions option)
        {
            DateTime now = DateTime.Now;
            DateTime today = now.Date;

            switch (option)
            {
                case SnoozeOptions.FiveMinutes:
                    return now.AddMinutes(5);
                case SnoozeOptions.FifteenMinutes:
                case SnoozeOptions.In15Minutes:
                    return now.AddMinutes(15);
                case SnoozeOptions.In1Hour:
                    return now.AddHours(1);
                case SnoozeOptions.InThreeHours:
                    return now.AddHours(3);
                case SnoozeOptions.Hours4:
                    return now.AddHours(4);
                case SnoozeOptions.LaterToday:
                {
                    DateTime later = today.AddHours(now.Hour + LaterTodayHours + 1);
                    return later.Date == today ? later : null;
                }
                case SnoozeOptions.ThisEvening:
                    return now.Hour < EveningHour ? today.AddHours(EveningHour) : null;
                case SnoozeOptions.Tomorrow:
                    return today.AddDays(1).AddHours(MorningHour);
                case SnoozeOptions.LaterThisWeek:
                {
                    // Two days on, if that is still a work day of this week.
                    DateTime day = today.AddDays(2);
                    return day < StartOfWeek(today).AddDays(7) && workDays[(int)day.DayOfWeek] ? day.AddHours(MorningHour) : null;
                }
                case SnoozeOptions.ThisWeekend:
                {
                    DateTime? weekend = FirstFreeDayAfterWorkDays(StartOfWeek(today));
                    return weekend > today ? weekend.Value.AddHours(MorningHour) : null;
                }
                case SnoozeOptions.NextWeek:
                    return StartOfWeek(today).AddDays(7).AddHours(MorningHour);
                case SnoozeOptions.NextWeekend:
                    return FirstFreeDayAfterWorkDays(StartOfWeek(today).AddDays(7))?.AddHours(MorningHour);
                default:
                    return null;
            }
        }

        public static string GetSnoozeText(this SnoozeOptions option)
        {
            return option switch
            {
                SnoozeOptions.None => Resources.UI.Reminders.SnoozeButtonUnsnooze,
                SnoozeOptions.LaterToday => Resources.UI.Reminders.SnoozeButtonLaterToday,
                SnoozeOptions.Tomorrow => Resources.UI.Reminders.SnoozeButtonTomorrow,
                SnoozeOptions.LaterThisWeek => Resources.UI.Reminders.SnoozeButtonLaterThisWeek,
                SnoozeOptions.ThisWeekend => Resources.UI.Reminders.SnoozeButtonThisWeekend,
                SnoozeOptions.NextWeek => Resources.UI.Reminders.SnoozeButtonNextWeek,
                SnoozeOptions.FiveMinutes => "5 minutes",
                SnoozeOptions.FifteenMinutes or SnoozeOptions.In15Minutes => "15 minutes",
                SnoozeOptions.In1Hour => "1 hour",
                SnoozeOptions.InThreeHours => "3 hours",
                SnoozeOptions.Hours4 => "4 hours",
                SnoozeOptions.ThisEvening => "This evening",
                SnoozeOptions.NextWeekend => "Next weekend",
                SnoozeOptions.Never => "Never",
                _ => option.ToString()
            };
        }

        private static DateTime StartOfWeek(DateTime day) => day.AddDays(-(((int)day.DayOfWeek - (int)firstDayOfWeek + 7) % 7));

        /// <summary>
        /// The first day of the week starting at weekStart that is no work day and follows a work
        /// day; null when the week has none.
        /// </summary>
        private static DateTime? FirstFreeDayAfterWorkDays(DateTime weekStart)
        {
            for (int i = 1; i < 7; i++)
            {
                DateTime day = weekStart.AddDays(i);
                if (!workDays[(int)day.DayOfWeek] && workDays[(int)day.AddDays(-1).DayOfWeek]) return day;
            }

            return null;
        }
    }
}
