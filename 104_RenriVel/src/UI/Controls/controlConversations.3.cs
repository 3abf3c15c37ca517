/*
 * Runs the conversation list's context-menu commands for watching replies and snoozing, and its
 * disposal. The watch commands take the actionable selected mail items and keep one item per
 * conversation. They set reply-notification values on those items, then show or hide the
 * watch-for-reply special folder in every open mail main form. Drop-down opening handlers rebuild
 * checks, visibility and labels from the current item state or from freshly computed reminder
 * times just before each menu appears. They store the snooze times in item Tags, which the click
 * handlers read back.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Licensing.Restrictions;
using RenriVel.Reminders;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Streams;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using ReminderCommon = RenriVel.Reminders.Common;

#endregion

namespace RenriVel.UI.Controls
{
    public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable
    {
        #region Methods

        #region Input events

        #region Watch

        /// <summary>
        /// Sets or clears the "notify when replied" flag on the selection; fromContext is passed
        /// straight to GetActionableItems to choose which items are acted on.
        /// </summary>
        public void WatchForReply(
            bool fromContext,
            bool watchForReply)
        {
            // Only turning watching on is checked against licensing, so a restricted user can
            // still turn it off.
            if (watchForReply)
            {
                // If the feature is restricted, do nothing
                if (Program.LicensingManager.IsFeatureRestricted(
                    this,
                    FeatureRestriction.RestrictedFeature.WatchForReply,
                    true))
                {
                    return;
                }
            }

            // Grouping by ConversationId and taking Last leaves one item per conversation, the
            // last one in enumeration order; for example, three messages from conversation A and
            // one from B yield two items.
            MailItem[] selectedItems = GetActionableItems(
                    fromContext,
                    false,
                    false,
                    new ItemFlagsQuery(
                        ItemFlags.IsReminder))
                .GroupBy(
                    g => g.DataObject.ConversationId)
                .Select(
                    g => g.Last())
                .ToArray();

            foreach (MailItem item in selectedItems)
            {
                item.NotifyWhenReplied = watchForReply;
            }

            // Every open mail main form is updated; on disabling, the folder is hidden only if
            // empty, since other items may still be watched.
            foreach (formMain mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (watchForReply)
                {
                    mainForm.ShowSpecialFolder(SpecialFolderType.WatchForReply);
                }
                else
                {
                    mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.WatchForReply);
                }
            }
        }

        /// <summary>
        /// A null notificationTime clears the not-replied time on the chosen items; any value sets
        /// it, and only that case is licence-checked.
        /// </summary>
        public void WatchForNotRepliedReply(
            bool fromContext,
            DateTime? notificationTime)
        {
            if (notificationTime.HasValue)
            {
                // If the feature is restricted, do nothing
                if (Program.LicensingManager.IsFeatureRestricted(
                    this,
                    FeatureRestriction.RestrictedFeature.WatchForReply,
                    true))
                {
                    return;
                }
            }

            MailItem[] selectedItems = GetActionableItems(
                    fromContext,
                    false,
                    false,
                    new ItemFlagsQuery(
                        ItemFlags.IsReminder))
                .GroupBy(
                    g => g.DataObject.ConversationId)
                .Select(
                    g => g.Last())
                .ToArray();

            foreach (MailItem item in selectedItems)
            {
                item.NotifyWhenNotReplied = notificationTime;
            }

            // The folder is shown when a time was set and hidden only if it is left empty when the
            // time was cleared.
            foreach (formMain mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (notificationTime.HasValue)
                {
                    mainForm.ShowSpecialFolder(SpecialFolderType.WatchForReply);
                }
                else
                {
                    mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.WatchForReply);
                }
            }
        }

        /// <summary>
        /// No licence check is made here, and the context selection is always used (true), filtered
        /// by HasReplyNotificationQuery(false).
        /// </summary>
        public void StopWatchingForReply()
        {
            // The sequence is materialized into an array before any item is changed by the loop
            // below.
            MailItem[] selectedItems = this.GetActionableItems(
                    true,
                    false,
                    false,
                    new HasReplyNotificationQuery(false))
                .ToList()
                .ToArray();

            foreach (MailItem item in selectedItems)
            {
                // Clear all the notifications
                item.ClearNotifications();
            }

            foreach (formMain mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.WatchForReply);
            }
        }

        /// <summary>
        /// Combines the selected items' watch state into the menu: notifyWhenReplied becomes true
        /// if any item has it, and notifyWhenNotRepliedDateTime holds the last non-null time seen.
        /// </summary>
        private void menuItem_Context_WatchForReply_DropDownOpening(object sender, EventArgs e)
        {
            bool notifyWhenReplied = false;
            DateTime? notifyWhenNotRepliedDateTime = null;
            bool multipleSelected = false;

            int itemCount = 0;

            foreach (MailItem item in GetActionableItems(
                true,
                false,
                false,
                new ItemFlagsQuery(
                    ItemFlags.IsReminder)))
            {
                notifyWhenReplied |= item.NotifyWhenReplied;

                if (item.NotifyWhenNotReplied is not null)
                {
                    notifyWhenNotRepliedDateTime = item.NotifyWhenNotReplied;
                }

                itemCount++;

                // Example: with two items, the first watching for reply and the second having a
                // not-replied time, the loop stops after the second.
                if (itemCount > 1 && notifyWhenReplied && notifyWhenNotRepliedDateTime != null)
                {
                    // No need to iterate the remaining items, at least one shows both settings
                    // Since we are here, at least two items are selected.
                    break;
                }

                if (itemCount == 1000)
                {
                    notifyWhenReplied = false;
                    notifyWhenNotRepliedDateTime = null;
                }
            }

            if (itemCount > 1)
            {
                multipleSelected = true;
            }

            // This entry only displays the existing time, so it is never clickable.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Enabled = false;
            menuItem_Context_WatchForReply_NotifyWhenReplied.Checked = notifyWhenReplied;
            // "No notification" is checked only when none of the examined items had a not-replied
            // time.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = notifyWhenNotRepliedDateTime == null;
            // A stored value of default(DateTime) is not shown as checked; the text below treats
            // it as already notified.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked =
                notifyWhenNotRepliedDateTime != null && notifyWhenNotRepliedDateTime.Value != default(DateTime);
            // The separator and "Stop watching" appear only when some item has either setting,
            // because otherwise there is nothing to stop.
            menuItem_Context_WatchForReply_Separator1.Visible = menuItem_Context_WatchForReply_StopWatching.Visible =
                notifyWhenReplied || notifyWhenNotRepliedDateTime != null;

            // The current time is shown only when exactly one item was examined, since several
            // items may hold different times.
            if (notifyWhenNotRepliedDateTime != null && !multipleSelected)
            {
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
                    menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true;
                // The stored time is converted with ToLocalTime for display; the default value
                // shows the already-notified text instead of a date.
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text =
                    notifyWhenNotRepliedDateTime != default(DateTime)
                    ? DateTimeUtils.ToDayAndTimeFormatString(notifyWhenNotRepliedDateTime.Value.ToLocalTime())
                    : Resources.UI.Forms.WatchForNotRepliedAlreadyNotified;
            }
            else
            {
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
                    menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false;
            }
        }

        private void menuItem_Context_WatchForReply_Click(object sender, EventArgs e)
        {
            // Passes the inverse of the checked state, so if any selected item already watches,
            // the click turns watching off for all of them.
            WatchForReply(true, !menuItem_Context_WatchForReply_NotifyWhenReplied.Checked);
        }

        /// <summary>
        /// The computed "later today" time is compared by day of month with the current UTC day,
        /// and the option is hidden when they differ.
        /// </summary>
        private void menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
        {
            DateTime now = DateTime.UtcNow;
            DateTime laterTodayTime = ReminderCommon.GetNotifyTimeWhenNotRepliedFromOption(
                ReminderCommon.MailNotificationNotifyWhenNotRepliedOptions.LaterToday,
                default(DateTime));
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = (laterTodayTime.Day == now.Day);
        }

        /// <summary>
        /// Shared by the not-replied time options: the sender's Tag holds the option, and a null
        /// Tag means "no notification", which clears the time.
        /// </summary>
        private void menuItem_Context_WatchForNotRepliedSetTime(object sender, EventArgs e)
        {
            DateTime? notificationTime = null;

            if (((ToolStripMenuItem) sender).Tag != null)
            {
                notificationTime = ReminderCommon.GetNotifyTimeWhenNotRepliedFromOption(((ToolStripMenuItem) sender).Tag, default(DateTime));
            }

            WatchForNotRepliedReply(true, notificationTime);
        }

        private void menuItem_Context_WatchForReply_StopWatching_Click(object sender, EventArgs e)
        {
            StopWatchingForReply();
        }

        #endregion

        #region Snooze

        /// <summary>
        /// Times are recomputed each time the menu opens, so the labels stay current. Options that
        /// can return null are hidden in that case. Each shown item's Tag gets its DateTime for the
        /// click handler.
        /// </summary>
        private void menuItem_Context_Snooze_DropDownOpening(object sender, EventArgs e)
        {
            DateTime? snoozeLaterTodayTime = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterToday);

            if (snoozeLaterTodayTime is null)
            {
                menuItem_Context_Snooze_LaterToday.Visible = false;
            }
            else
            {
                menuItem_Context_Snooze_LaterToday.Visible = true;

                menuItem_Context_Snooze_LaterToday.Text = Resources.UI.Forms.SnoozeButtonLaterToday + " (" + DateTimeUtils.ToDayAndTimeFormatString(snoozeLaterTodayTime.Value) + ")";

                menuItem_Context_Snooze_LaterToday.Tag = snoozeLaterTodayTime.Value;
            }

            // Tomorrow is read with .Value, so this option is expected always to produce a time;
            // NextWeek below is handled the same way.
            DateTime snoozeTomorrowTime = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.Tomorrow).Value;

            menuItem_Context_Snooze_Tomorrow.Text = Resources.UI.Forms.SnoozeButtonTomorrow + " (" + DateTimeUtils.ToDayAndTimeFormatString(snoozeTomorrowTime) + ")";

            menuItem_Context_Snooze_Tomorrow.Tag = snoozeTomorrowTime;

            DateTime? thisWeekTime = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterThisWeek);

            if (thisWeekTime is null)
            {
                menuItem_Context_Snooze_LaterThisWeek.Visible = false;
            }
            else
            {
                menuItem_Context_Snooze_LaterThisWeek.Visible = true;

                menuItem_Context_Snooze_LaterThisWeek.Text = Resources.UI.Forms.SnoozeButtonLaterThisWeek + " (" + DateTimeUtils.ToDayAndTimeFormatString(thisWeekTime.Value) + ")";

                menuItem_Context_Snooze_LaterThisWeek.Tag = thisWeekTime.Value;
            }

            DateTime? thisWeekendTime = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.ThisWeekend);

            if (thisWeekendTime is null)
            {
                menuItem_Context_Snooze_ThisWeekend.Visible = false;
            }
            else
            {
                menuItem_Context_Snooze_ThisWeekend.Visible = true;

                menuItem_Context_Snooze_ThisWeekend.Text = Resources.UI.Forms.SnoozeButtonThisWeekend + " (" + DateTimeUtils.ToDayAndTimeFormatString(thisWeekendTime.Value) + ")";

                menuItem_Context_Snooze_ThisWeekend.Tag = thisWeekendTime.Value;
            }

            DateTime nextWeekTime = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.NextWeek).Value;

            menuItem_Context_Snooze_NextWeek.Text = Resources.UI.Forms.SnoozeButtonNextWeek + " (" + DateTimeUtils.ToDayAndTimeFormatString(nextWeekTime) + ")";

            menuItem_Context_Snooze_NextWeek.Tag = nextWeekTime;
        }

        private void menuItem_Context_Snooze_Option_Click(object sender, EventArgs e)
        {
            // The Tag stored by the drop-down handler is a boxed DateTime, which unboxes directly
            // to DateTime?.
            Snooze((DateTime?) ((ToolStripItem) sender).Tag);
        }

        private void menuItem_Context_Snooze_PickDateAndTime_Click(object sender, EventArgs e)
        {
            // The picker starts at "later today" when that exists, otherwise at tomorrow.
            DateTime? snoozeTime = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterToday);

            if (snoozeTime is null)
            {
                snoozeTime = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.Tomorrow);
            }

            using (var form = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.Snooze))
            {
                form.SelectedDate = snoozeTime.Value;

                // The snooze is applied only when the dialog returns OK; the using block disposes
                // the form in every case.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    Snooze(form.SelectedDate);
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Managed cleanup, that is cleaning the unread folder and then disposing the components,
        /// runs only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUnreadFolder();

                this.components?.Dispose();
            }

            base.Dispose(disposing);

            // Runs whatever the value of disposing is: the volatile write makes the 1 in
            // abortItemCount visible to other threads. Dispose then blocks until
            // itemCountCompletionEvent is signaled, so it does not return until that event is set.
            Thread.VolatileWrite(ref abortItemCount, 1);

            itemCountCompletionEvent.WaitOne();
        }

        #endregion
    }
}
