/*
 * Desktop side of the reminder manager: it shows, updates and hides reminder items in one shared
 * reminder window, raises notifications and writes reminder trace output. Work that touches a
 * window is queued through Marshalling.SafeBeginInvoke onto Marshalling.InvokeForm, while the
 * shown-reminder list is read under scheduleLock. The static form is built on demand by ShowForm
 * and set back to null when the window closes, so the instance methods do nothing to the window
 * while none is open. A system clock change stops the reminder, mail and snooze timers, clears
 * their pending next items and reloads each account held in the per-account dictionaries.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Logging;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using RenriVel.UI.Notifications;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.Reminders
{
    public class DesktopReminderManager : ReminderManager
    {
        /// <summary>
        /// Shared across instances and null whenever no reminder window is open, because
        /// form_Closing resets it.
        /// </summary>
        static formReminder form = null;

        protected override bool IsShuttingDown => Marshalling.ShuttingDown;

        public DesktopReminderManager(AccountManager accountManager, Settings.Settings settings, IInteractionController interactionController) : base(accountManager, settings, interactionController)
        {
            // Unsubscribed in Dispose so the static event stops calling this manager after
            // disposal.
            SystemEvents.TimeChanged += SystemEvents_TimeChanged;
        }

        protected override String FormatAllDayDateTime(DateTime dt)
        {
            return dt.ToSafeString(RenriVel.Utils.DateTimeUtils.GetLongDateWithoutYearPattern());
        }

        protected override String FormatScheduleDateTime(DateTime dt)
        {
            return DateTimeUtils.DateTimeToString2(dt, true);
        }

        protected override void ShowItemInReminderWindow(IScheduleObject item)
        {
            // The check and the add both run on the UI thread, so a window that has closed in the
            // meantime is seen as null and skipped. The Contains test keeps an item from being
            // listed twice.
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
                {
                    if (form != null && !form.ItemList.Contains(item))
                    {
                        form.AddItem(item);
                    }
                });
        }

        void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            Logger?.Invoke("Reminders - ReminderManager.SystemEvents_TimeChanged");

            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                // Scheduled reminders are reset and reloaded under scheduleLock, and the finally
                // block releases the lock even if loading an account throws.
                scheduleLock.Enter();
                try
                {
                    timerScheduleReminder.Enabled = false;
                    nextReminderAccount = null;
                    nextReminder = null;
                    nextMailReminderAccount = null;

                    // The loop walks a copy of the keys, so it does not enumerate the dictionary
                    // itself while each account is reloaded.
                    foreach (IAccountWithFolder account in nextReminderForAccount.Keys.ToList())
                    {
                        LoadReminders(account, account.FolderCache.AllItemFolder);
                    }
                }
                finally
                {
                    scheduleLock.Exit();
                }

                // Mail reminders and snooze triggers use their own locks and follow the same
                // pattern: stop the timer, drop the pending item, then reload each account.
                using (watchForReplyLock.EnterScope())
                {
                    timerMail.Enabled = false;
                    nextMailReminder = null;

                    foreach (IAccountWithFolder account in nextMailReminderForAccount.Keys.ToList())
                    {
                        LoadMailReminders(account);
                    }
                }

                using (snoozeLock.EnterScope())
                {
                    timerSnooze.Enabled = false;
                    nextSnoozeItem = null;

                    foreach (var account in nextSnoozeTriggerForAccount.Keys.ToList())
                    {
                        LoadSnoozeReminders(account);
                    }
                }

                // Send-later and watch-for-reply removal times are recalculated last, after all
                // three reloads.
                RecalculateSendLaterTime(null);
                RecalculateWatchForReplyRemoveFromFolder();
            });
        }

        public override void Dispose()
        {
            SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
            base.Dispose();
        }

        /// <summary>
        /// Builds the window if needed, copies the shown reminders under scheduleLock, adds any the
        /// window lacks and then restores it. It reads Program.ReminderManager, so that instance
        /// must already exist.
        /// </summary>
        public static void ShowForm()
        {
            //Start from the form.
            if (form == null)
            {
                CreateForm();
            }

            //Connect/populate.
            List<IScheduleObject> shownReminders;

            using (Program.ReminderManager.scheduleLock.EnterScope())
            {
                // Taking a copy lets the window be filled after the lock is released.
                shownReminders = Program.ReminderManager.shownReminders.ToList();
            }

            foreach (var item in shownReminders)
            {
                if (!form.ItemList.Contains(item))
                {
                    form.AddItem(item);
                }
            }

            try
            {
                CommonUIUtils.Restore(form);
            }
            catch (ObjectDisposedException)
            {
                // If the closing handler has already cleared the field, ShowForm calls itself to
                // build a new window. Otherwise the exception is swallowed and nothing is
                // restored.
                if (form == null)
                {
                    ShowForm();
                }
            }
        }

        protected override void HideItemInReminderWindow(IScheduleObject item)
        {
            Logger?.Invoke(string.Format("Reminders - ReminderManager.HideItem(item:{0}", GetScheduleObjectInfo(item)));

            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
                {
                    // The window may have closed before this runs on the UI thread, hence the
                    // null-conditional call.
                    form?.RemoveItem(item);
                });

            // Remove any relevant toast notifications. For a reminders trigger this will be for the reminder time. For a
            // watch for reply reminder, this will remove the toast if the reply has been detected.
            UI.Notifications.Notifier.Instance.GetPresenter().RemoveNotificationForItem(item);
        }

        protected override void UpdateItemInReminderWindow(IScheduleObject item)
        {
            Logger?.Invoke(string.Format("Reminders - ReminderManager.UpdateItem(item:{0}", GetScheduleObjectInfo(item)));

            // Without an open window there is nothing to refresh.
            if (form == null)
            {
                return;
            }

            using (scheduleLock.EnterScope())
            {
                // Only items in the shown list are refreshed, and the window update is queued
                // rather than run while the lock is held.
                if (shownReminders.Contains(item))
                {
                    Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
                    {
                        form.UpdateItem(item);
                    });
                }
            }
        }

        private static void CreateForm()
        {
            form = new formReminder();

            // With the on-top setting enabled, the window is recorded in Program.OnTopForm, which
            // form_Closing clears again.
            if (Program.Settings.ReminderReminderWindowOnTop)
            {
                form.TopMost = true;
                Program.OnTopForm = form;
            }

            form.FormClosing += form_Closing;
        }

        private static void form_Closing(object sender, FormClosingEventArgs e)
        {
            // Detaching the handler and nulling the field lets the next ShowForm build a fresh
            // window.
            form.FormClosing -= form_Closing;

            // Clear OnTopForm if still set
            if (Program.OnTopForm == form)
            {
                Program.OnTopForm = null;
            }

            form = null;
        }

        protected override void SendNotification(object notificationObject, IAccount? account = null)
        {
            UI.Notifications.Notifier.Instance.AddNotification(new Notification(notificationObject, account));
        }

        /// <summary>
        /// This is null when reminder tracing is off. Every Logger?.Invoke call, including the
        /// string.Format in its argument, is then skipped entirely.
        /// </summary>
        protected override Action<String> Logger => TraceSwitches.ReminderTrace.TraceInfo ? WriteToLog : (Action<String>)null;

        void WriteToLog(String entry)
        {
            Trace.WriteLineIf(TraceSwitches.ReminderTrace.TraceInfo, entry);
        }

        protected override void ShowHideSpecialFolder(SpecialFolderType specialFolderType, Boolean show)
        {
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                // Runs on the UI thread for each main form found for mail items.
                foreach (var form in UI.UIUtils.FindMainForms(ItemType.Mail))
                {
                    if (show)
                    {
                        form.ShowSpecialFolder(specialFolderType);
                    }
                    else
                    {
                        form.HideSpecialFolderIfEmpty(specialFolderType);
                    }
                }
            });
        }

        protected override IDisposable GetSkipSynchronizerContext()
        {
            // Each call returns a new ThreadSynchronizerContext, which the caller disposes to end
            // it.
            return new ThreadSynchronizerContext();
        }
    }
}
