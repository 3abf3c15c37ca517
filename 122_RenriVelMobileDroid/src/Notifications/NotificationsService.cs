/*
 * Runs as a started Android service that hands each received intent to the app's
 * NotificationsManager on a background task and then stops itself. Each start keeps the service
 * alive for ten seconds after handling before it asks to stop.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using RenriVel.Mobile.UI.Notifications;

using AndroidApp = RenriVel.Mobile.Droid.Application;

namespace RenriVel.Mobile.Droid.Notifications
{
    [Service]
    internal class NotificationsService : Service
    {
        private Action<string?>? logger;

        /// <summary>
        /// Returning null means the service can only be started, not bound.
        /// </summary>
        public override IBinder? OnBind(Intent? intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            logger = NotificationsLogger.GetLogger();
            logger?.Invoke($"NotificationsService.OnCreate(initialized: {App.Initialized})");
        }

        public override StartCommandResult OnStartCommand(Android.Content.Intent? intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            if (intent == null)
            {
                // There is nothing to handle without an intent. NotSticky means the system will
                // not recreate the service after killing it.
                return StartCommandResult.NotSticky;
            }

            _ = Task.Run(async () =>
            {
                try
                {
                    logger?.Invoke($"NotificationsService.OnStartCommand(intent: {intent.GetStringExtra("action")} flags: {flags}, startId: {startId})");

                    AndroidApp.NotificationsManager?.OnNewIntent(intent, false);

                    await Task.Delay(10_000);
                }
                finally
                {
                    logger?.Invoke($"NotificationsService.OnStartCommand(intent: {intent.GetStringExtra("action")} flags: {flags}, startId: {startId}) StopSelf");
                    // StopSelf with this startId stops the service only if no later start has
                    // arrived, so overlapping commands each get their full run. The finally block
                    // requests the stop even when handling throws.
                    base.StopSelf(startId);
                }
            });

            return StartCommandResult.NotSticky;
        }

        public override void OnDestroy()
        {
            logger?.Invoke("NotificationsService.OnDestroy()");
            base.OnDestroy();
        }
    }
}
