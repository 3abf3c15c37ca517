/*
 * Wraps a single notification for event handlers. The notification is fixed at construction and is
 * exposed read-only through the Notification property.
 */
#region Using Directives

using System;

#endregion

namespace RenriVel.Imap.Base
{
    public class NotificationEventArgs : EventArgs
    {
        private readonly Notification notification;

        public Notification Notification
        {
            get { return notification; }
        }

        public NotificationEventArgs(Notification notification)
        {
            this.notification = notification;
        }
    }
}
