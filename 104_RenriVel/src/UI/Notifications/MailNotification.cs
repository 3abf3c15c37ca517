/*
 * A notification for one received mail item that also holds the actions offered for it.
 */
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Mail.Notifications;

namespace RenriVel.UI.Notifications
{
    public class MailNotification : Notification
    {
        /// <summary>
        /// This is the same object passed to the base as Item; because Item has a public setter,
        /// changing Item later leaves this value unchanged.
        /// </summary>
        public MailItem MailItem { get; }

        public IReadOnlyList<MailNotificationAction> NotificationActions { get; }

        /// <summary>
        /// Creates new instance of MailNotification.
        /// </summary>
        /// <param name="notificationActions">List of notifications actions.</param>
        public MailNotification(MailItem item, IAccount account, string soundFilename, IReadOnlyList<MailNotificationAction> notificationActions) : base(item, account, soundFilename)
        {
            MailItem = item;
            NotificationActions = notificationActions;
        }
    }
}
