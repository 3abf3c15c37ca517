using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;

namespace RenriVel.UI.Notifications
{
    /// <summary>
    /// The desktop notification centre: the handlers registered at start-up, each taking its kind
    /// of notification; a notification added here goes to the handler that takes it (the one of
    /// highest priority when several do) and is shown through the presenter.
    /// </summary>
    public sealed class Notifier
    {
        private readonly List<INotificationHandler> notificationHandlers = new List<INotificationHandler>();
        private readonly NotificationPresenter presenter = new NotificationPresenter();

        private Notifier()
        {
        }

        public static Notifier Instance { get; } = new Notifier();

        public IReadOnlyList<INotificationHandler> NotificationHandlers => notificationHandlers;

        private RenriVel.UI.Mail.Notifications.MailNotificationActionsManager mailNotificationHandler;

        /// <summary>The actions offered on mail notifications (the settings' current list), made on first use.</summary>
        public RenriVel.UI.Mail.Notifications.MailNotificationActionsManager MailNotificationHandler => mailNotificationHandler ??= new RenriVel.UI.Mail.Notifications.MailNotificationActionsManager(Program.Settings, (AccountManager)Program.AccountManager);

        /// <summary>Raised when a handler has dealt with one of its notifications.</summary>
        public event NotificationEventHandler NotificationHandled;

        public void AddHandler(INotificationHandler handler)
        {
            notificationHandlers.Add(handler);
            handler.NotificationHandled += Handler_NotificationHandled;
        }

        /// <summary>Detaches every handler from what it watches (at shutdown).</summary>
        public void Uninitialize()
        {
            foreach (var handler in notificationHandlers)
            {
                handler.NotificationHandled -= Handler_NotificationHandled;
                handler.Uninitialize();
            }
            notificationHandlers.Clear();
        }

        public T GetHandler<T>() where T : class, INotificationHandler
        {
            return notificationHandlers.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The handler that takes the notification; null when none does. A handler of notifications
        /// tied to no account (reminders) takes them whichever account their item is in.
        /// </summary>
        public INotificationHandler GetHandler(Notification notification)
        {
            if (notification == null)
                return null;

            return notificationHandlers.Where(handler => handler.IsCompatibleObject(notification) && (handler.IsCompatibleAccount(notification.Account) || handler.IsCompatibleAccount(null)))
                                       .OrderByDescending(handler => handler.Priority)
                                       .FirstOrDefault();
        }

        public NotificationPresenter GetPresenter()
        {
            return presenter;
        }

        /// <summary>Notifies of the item (of the account, if any).</summary>
        public void AddNotification(object item, IAccount account = null)
        {
            AddNotification(item as Notification ?? new Notification(item, account));
        }

        public void AddNotification(Notification notification)
        {
            var handler = GetHandler(notification);
            if (handler != null)
                presenter.Show(handler, notification);
        }

        private void Handler_NotificationHandled(object sender, NotificationEventArgs e)
        {
            presenter.RemoveNotification(e.Handler, e.Notification);
            NotificationHandled?.Invoke(sender, e);
        }
    }
}
