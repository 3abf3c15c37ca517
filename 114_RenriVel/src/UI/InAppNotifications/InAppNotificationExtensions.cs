/*
 * Shows an account-specific notification and ties its lifetime to the account. Removing the
 * enabled account dismisses the request, and dismissal unsubscribes all three handlers and reports
 * to the account's handler if it has one. Button presses are forwarded only when the account
 * implemented the handler interface at show time.
 */
using RenriVel.Accounts;

namespace RenriVel.UI.InAppNotifications;

public static class InAppNotificationExtensions
{
    public static void ShowAccountNotification(this IAccountInAppNotification notification, InAppNotificationRequest request, AccountManager accountManager, IInAppNotifier notifier)
    {
        void onEnabledAccountRemoved(IAccount removedAccount)
        {
            if (removedAccount.Configuration.ConfigurationUID == notification.ConfigurationUID)
            {
                notifier.Dismiss(request.Id);
            }
        }

        void onNotificationDismissed(object sender, InAppNotificationDismissedEventArgs e)
        {
            // Notifier events fire for every notification, so each handler filters by reference to
            // this request.
            if (!ReferenceEquals(e.Notification, request))
            {
                return;
            }

            // Unsubscribing here releases the closures over request and accountManager; removing
            // ActionExecuted is a no-op when it was never added.
            notifier.NotificationDismissed -= onNotificationDismissed;
            accountManager.EnabledAccountRemoved -= onEnabledAccountRemoved;
            notifier.ActionExecuted -= onActionExecuted;

            if (accountManager.GetAccountById(notification.ConfigurationUID) is IAccountWithInAppNotificationHandler handler)
            {
                handler.InAppNotificationDismissed(notification);
            }
        }

        void onActionExecuted(object sender, InAppNotificationActionExecutedEventArgs e)
        {
            if (!ReferenceEquals(e.Notification, request))
            {
                return;
            }

            if (accountManager.GetAccountById(notification.ConfigurationUID) is IAccountWithInAppNotificationHandler handler)
            {
                handler.InAppNotificationActionExecuted(notification, e.Button.Id, e.ButtonIndex);
            }
        }

        // Handlers are attached before Show so that events for this request raised by Show itself
        // are not missed.
        accountManager.EnabledAccountRemoved += onEnabledAccountRemoved;
        notifier.NotificationDismissed += onNotificationDismissed;

        if (accountManager.GetAccountById(notification.ConfigurationUID) is IAccountWithInAppNotificationHandler)
        {
            notifier.ActionExecuted += onActionExecuted;
        }

        notifier.Show(request);
    }
}
