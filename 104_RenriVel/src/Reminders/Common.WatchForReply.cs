using System;

namespace RenriVel.Reminders
{
    /// <summary>
    /// The choices for "notify me when not replied" (watch for reply) and the time each one gives.
    /// </summary>
    public static partial class Common
    {
        /// <summary>
        /// Stored by number (quick actions keep it as their data), so members keep their values.
        /// The second names of a value are the names other windows use for it.
        /// </summary>
        public enum MailNotificationNotifyWhenNotRepliedOptions
        {
            None = 0,
            In30Minutes = 1,
            In1Hour = 2,
            In3Hours = 3,
            LaterToday = 4,
            Tomorrow = 5,
            In3Days = 6,
            InAWeek = 7,
            NextWeek = 8,
            ReminderIn24HoursAfterReply = 9,

        }

        /// <summary>
        /// The time (UTC) to notify at when a mail sent at <paramref name="sendTime"/> (UTC; now when
        /// default) has had no reply. The option may be given boxed, as menu items carry it in their
        /// Tag. None gives DateTime.MinValue: no notification.
        /// </summary>
        public static DateTime GetNotifyTimeWhenNotRepliedFromOption(object option, DateTime sendTime = default)
        {
            return GetNotifyTimeWhenNotRepliedFromOption((MailNotificationNotifyWhenNotRepliedOptions)Convert.ToInt32(option), sendTime);
        }

        public static DateTime GetNotifyTimeWhenNotRepliedFromOption(this MailNotificationNotifyWhenNotRepliedOptions option, DateTime sendTime = default)
        {
            DateTime baseUtc = sendTime == default ? DateTime.UtcNow : sendTime.ToUniversalTime();
            DateTime baseLocal = baseUtc.ToLocalTime();

            switch (option)
            {
                case MailNotificationNotifyWhenNotRepliedOptions.In30Minutes:
                    return baseUtc.AddMinutes(30);
                case MailNotificationNotifyWhenNotRepliedOptions.In1Hour:
                    return baseUtc.AddHours(1);
                case MailNotificationNotifyWhenNotRepliedOptions.In3Hours:
                    return baseUtc.AddHours(3);
                case MailNotificationNotifyWhenNotRepliedOptions.LaterToday:
                    return baseLocal.Date.AddHours(baseLocal.Hour + LaterTodayHours + 1).ToUniversalTime();
                case MailNotificationNotifyWhenNotRepliedOptions.Tomorrow:
                    return baseLocal.Date.AddDays(1).AddHours(MorningHour).ToUniversalTime();
                case MailNotificationNotifyWhenNotRepliedOptions.ReminderIn24HoursAfterReply:
                    return baseUtc.AddHours(24);
                case MailNotificationNotifyWhenNotRepliedOptions.In3Days:
                    return baseUtc.AddDays(3);
                case MailNotificationNotifyWhenNotRepliedOptions.InAWeek:
                    return baseUtc.AddDays(7);
                case MailNotificationNotifyWhenNotRepliedOptions.NextWeek:
                    return StartOfWeek(baseLocal.Date).AddDays(7).AddHours(MorningHour).ToUniversalTime();
                default:
                    return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The text of the option in menus and quick actions.
        /// </summary>
        public static string GetWatchForNotRepliedText(MailNotificationNotifyWhenNotRepliedOptions option)
        {
            return option switch
            {
                MailNotificationNotifyWhenNotRepliedOptions.In30Minutes => "In 30 minutes",
                MailNotificationNotifyWhenNotRepliedOptions.In1Hour => "In 1 hour",
                MailNotificationNotifyWhenNotRepliedOptions.In3Hours => "In 3 hours",
                MailNotificationNotifyWhenNotRepliedOptions.LaterToday => Resources.UI.Reminders.SnoozeButtonLaterToday,
                MailNotificationNotifyWhenNotRepliedOptions.Tomorrow => Resources.UI.Reminders.SnoozeButtonTomorrow,
                MailNotificationNotifyWhenNotRepliedOptions.ReminderIn24HoursAfterReply => "In 24 hours",
                MailNotificationNotifyWhenNotRepliedOptions.In3Days => "In 3 days",
                MailNotificationNotifyWhenNotRepliedOptions.InAWeek => "In a week",
                MailNotificationNotifyWhenNotRepliedOptions.NextWeek => Resources.UI.Reminders.SnoozeButtonNextWeek,
                _ => "Don't notify"
            };
        }
    }
}
