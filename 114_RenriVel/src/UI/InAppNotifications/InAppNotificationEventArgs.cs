/*
 * Event-argument types that carry a shown notification request to subscribers of notifier events;
 * the action variant also carries the pressed button and derives its position.
 */
using System;

namespace RenriVel.UI.InAppNotifications;

public sealed class InAppNotificationChangedEventArgs : EventArgs
{
    public InAppNotificationChangedEventArgs(InAppNotificationRequest notification)
    {
        Notification = notification;
    }

    public InAppNotificationRequest Notification { get; }
}

public sealed class InAppNotificationDismissedEventArgs : EventArgs
{
    public InAppNotificationDismissedEventArgs(InAppNotificationRequest notification)
    {
        Notification = notification;
    }

    public InAppNotificationRequest Notification { get; }
}

public sealed class InAppNotificationActionExecutedEventArgs : EventArgs
{
    public InAppNotificationActionExecutedEventArgs(InAppNotificationRequest notification, InAppNotificationButton button)
    {
        Notification = notification;
        Button = button;
    }

    public InAppNotificationRequest Notification { get; }

    public InAppNotificationButton Button { get; }

    /// <summary>
    /// Recomputed on each read by searching Notification.Buttons for this exact instance by
    /// reference, so two buttons with the same text or Id still give different indexes.
    /// </summary>
    public int ButtonIndex => EnumerableExtensions.IndexOf(Notification.Buttons, b => ReferenceEquals(b, Button));
}
