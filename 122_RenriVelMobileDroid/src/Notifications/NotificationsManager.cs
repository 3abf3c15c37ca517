/*
 * Fronts the app's Android notification handling. It obtains the system NotificationManager once
 * and, only if that succeeds, creates the mail and operation managers that do the work. Its
 * methods forward through null-conditional calls, so without a system NotificationManager every
 * call is a silent no-op. It also routes intents from tapped notifications and defines the fixed
 * notification ids shared by the managers.
 */
using System.Runtime.Versioning;

using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;

using RenriVel.Accounts;
using RenriVel.Reminders;
using RenriVel.Storage.Application.Mail;

using static Android.Provider.Settings;

namespace RenriVel.Mobile.Droid.Notifications
{
    internal class NotificationsManager
    {
        private readonly NotificationManager? notificationManager;
        internal readonly MailNotificationsManager? mailNotificationsManager;
        internal readonly OperationNotificationsManager? operationNotificationsManager;

        public NotificationsManager(AccountManager accountManager)
        {
            // The as-cast leaves the field null instead of throwing when the service is not
            // available.
            notificationManager = Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;
            if (notificationManager != null)
            {
                mailNotificationsManager = new MailNotificationsManager(accountManager, notificationManager);
                operationNotificationsManager = new OperationNotificationsManager(notificationManager);
            }
        }

        public void ShowOperationsNotification(string caption, string detail, int progressMax, int progress, bool indeterminate)
        {
            operationNotificationsManager?.ShowNotification(caption, detail, progressMax, progress, indeterminate);
        }

        public void ShowUnsnoozedNotification(MailItem item, IAccount? account = null)
        {
            mailNotificationsManager?.UnsnoozedMail(item, account);
        }

        public void ShowReminderNotification(ReminderItem item, IAccount? account = null)
        {
            // Only reminders on mail items with one of the two watch-for-reply types produce a
            // notification; every other reminder is ignored.
            if (item.Item is MailItem mailItem)
            {
                switch (item.ReminderType)
                {
                    case ReminderType.WatchForReply:
                    case ReminderType.WatchForReplyAll:
                        mailNotificationsManager?.CreateWatchForReplyNotification(item, mailItem, account);
                        break;
                }
            }
        }

        /// <summary>
        /// Lets the platform analyzer treat code guarded by this check as running on API 26 or
        /// later, where notification channels exist.
        /// </summary>
        [SupportedOSPlatformGuard("android26.0")]
        internal static bool NotificationChannelsSupported()
        {
            return OperatingSystem.IsAndroidVersionAtLeast(26);
        }

        /// <summary>
        /// Returns whether the intent was handled. The operations action is handled here and
        /// everything else is left to the mail manager; the result is false when there is no mail
        /// manager.
        /// </summary>
        public bool OnNewIntent(Intent intent, bool isInteractive)
        {
            var action = intent.GetStringExtra("action");

            if (action == "show_operations")
            {
                RenriVel.Mobile.UI.Pages.OperationsPage.HandleNotificationAction();
                return true;
            }

            return mailNotificationsManager?.OnNewIntent(intent, isInteractive) ?? false;
        }

        public void HideOperationsNotification()
        {
            operationNotificationsManager?.HideNotification();
        }

        /// <summary>
        /// Posting again under the same id replaces the existing notification instead of adding
        /// another.
        /// </summary>
        public static class NotificationIds
        {
            public const int OPERATIONS_NOTIFICATION_ID = 1001;
            public const int NEW_MAIL_NOTIFICATION_ID = 1002;
            public const int NEW_MAILS_GROUP_NOTIFICATION_ID = 1003;
            public const int WATCH_FOR_REPLY_NOTIFICATION_ID = 1004;
            public const int SENT_MAILS_NOTIFICATION_ID = 1005;
        }
    }
}
