using System;
using System.Windows.Forms;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region snooze and watch-for-reply times

        /// <summary>
        /// Lets the user pick when snoozed mails wake; the picker starts at later today (tomorrow
        /// when later today has no time left). False when the user cancels.
        /// </summary>
        public static bool TrySelectSnoozeDateTime(IWin32Window owner, out DateTime? snoozeUntil)
        {
            DateTime? start = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterToday)
                              ?? RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow);

            using (var form = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.Snooze))
            {
                form.SelectedDate = start!.Value;
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    snoozeUntil = form.SelectedDate;
                    return true;
                }
            }

            snoozeUntil = null;
            return false;
        }

        /// <summary>
        /// The time to be reminded at when watched mails get no reply: picked by the user
        /// (<paramref name="pickDateAndTime"/>, starting at tomorrow), or given by the menu entry's
        /// option (<paramref name="option"/>; "no notification" gives null, which clears the watch).
        /// False when the user cancels or no option is given.
        /// </summary>
        public static bool TrySelectWatchForReplyTime(bool pickDateAndTime, object? option, IWin32Window owner, out DateTime? notifyAt)
        {
            notifyAt = null;

            if (pickDateAndTime)
            {
                using (var form = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.WatchForReply))
                {
                    form.SelectedDate = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(
                        RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.Tomorrow).ToLocalTime();
                    if (form.ShowDialog(owner) != DialogResult.OK)
                        return false;

                    notifyAt = form.SelectedDate;
                    return true;
                }
            }

            if (option == null)
                return false;

            if ((RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions)Convert.ToInt32(option) != RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.None)
                notifyAt = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(option);
            return true;
        }

        #endregion
    }
}
