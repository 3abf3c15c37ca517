/*
 * Shows a single ongoing progress notification for background operations and hides it again. The
 * first call of an operation waits half a second, so operations that finish sooner never show
 * anything. Once the notification is visible, later calls update it at once. A shared cancellation
 * source stops a pending first showing when progress reaches the maximum, and it is replaced by a
 * fresh one when the next operation reports progress.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;

using AndroidX.Core.App;

using RenriVel.Mobile.UI.Extensions;

using static Android.Provider.Settings;

namespace RenriVel.Mobile.Droid.Notifications
{
    internal class OperationNotificationsManager
    {
        private readonly NotificationManager? notificationManager;

        private const string OPERATIONS_CHANNEL = "operations";

        /// <summary>
        /// Makes sure the channel is created only once per instance.
        /// </summary>
        private bool channelCreated = false;
        /// <summary>
        /// Set on each post and cleared only by HideNotification; while it is true, progress calls
        /// skip the initial delay.
        /// </summary>
        private bool notificationShown = false;

        /// <summary>
        /// A constant request code, so each post updates the same PendingIntent instead of creating
        /// a new one.
        /// </summary>
        private int SHOW_OPERATIONS_INTENT_ID = 42;

        private CancellationTokenSource notificationCts = new CancellationTokenSource();

        public OperationNotificationsManager(NotificationManager? notificationManager)
        {
            this.notificationManager = notificationManager;
        }

        public void ShowNotification(string caption, string detail, int progressMax, int progress, bool indeterminate)
        {
            async Task run()
            {
                if (!notificationShown)
                {
                    await Task.Delay(500).ConfigureAwait(false);
                }
                // Catches operations that finished during the delay: progress 3 of 10 followed
                // within 500 ms by 10 of 10 shows nothing.
                if (notificationCts.IsCancellationRequested)
                {
                    return;
                }

                show();
            }

            void show()
            {
                if (NotificationsManager.NotificationChannelsSupported() && !channelCreated)
                {
                    // The operations channel has no vibration, sound or badge, so progress updates
                    // stay quiet.
                    var channel = new NotificationChannel(OPERATIONS_CHANNEL, RenriVel.Mobile.Resources.Notifications.Operations, NotificationImportance.Default);
                    channel.EnableVibration(false);
                    channel.SetSound(null, null);
                    channel.SetShowBadge(false);
                    notificationManager!.CreateNotificationChannel(channel);
                    channelCreated = true;
                }

                var builder = new NotificationCompat.Builder(Android.App.Application.Context, OPERATIONS_CHANNEL);

                var intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                // A tap opens MainActivity with the "show_operations" action, which
                // NotificationsManager.OnNewIntent routes to the operations page.
                intent.PutExtra("action", "show_operations");

                PendingIntentFlags pendingIntentFlags = PendingIntentFlags.UpdateCurrent;
                if (OperatingSystem.IsAndroidVersionAtLeast(31))
                {
                    pendingIntentFlags |= PendingIntentFlags.Mutable;
                }

                var showOperationsIntent = PendingIntent.GetActivity(Android.App.Application.Context, SHOW_OPERATIONS_INTENT_ID, intent, pendingIntentFlags);

                builder
                    .SetSmallIcon(RenriVel.Mobile.Resources.Drawables.notification_small)
                    .SetContentIntent(showOperationsIntent)
                    .SetVisibility((int)NotificationVisibility.Private)
                    .SetOnlyAlertOnce(true)
                    .SetOngoing(true);

                if (Android.App.Application.Context.Resources is { } res)
                {
                    builder.SetColor(res.GetColor(RenriVel.Mobile.Resources.Colors.notification_accent_color, null));
                }

                // With SetTimeoutAfter(3000) the notification disappears 3 seconds after the last
                // post unless a new update arrives.
                var notification = builder
                    .SetContentTitle(caption)
                    .SetContentText(detail)
                    .SetTimeoutAfter(3000)
                    .SetProgress(progressMax, progress, indeterminate)
                    .Build();

                notificationManager!.Notify(NotificationsManager.NotificationIds.OPERATIONS_NOTIFICATION_ID, notification);
                notificationShown = true;
            }

            // Reaching the maximum ends the operation: a pending delayed showing is cancelled and
            // nothing is posted. An already visible notification is left to time out or to
            // HideNotification.
            if (progress >= progressMax)
            {
                notificationCts.Cancel();
                return;
            }
            if (notificationCts.IsCancellationRequested)
            {
                notificationCts = new CancellationTokenSource();
            }
            if (notificationShown)
            {
                show();
                return;
            }

            // The token also keeps the task from starting if cancellation comes before it is
            // scheduled.
            _ = Task.Run(run, notificationCts.Token).ConfigureAwait(false);
        }

        public void HideNotification()
        {
            notificationShown = false;
            notificationManager?.Cancel(NotificationsManager.NotificationIds.OPERATIONS_NOTIFICATION_ID);
        }
    }
}
