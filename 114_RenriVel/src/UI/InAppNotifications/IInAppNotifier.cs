/*
 * Contract for in-app notifications, with a single current notification and events for changes,
 * dismissals and executed actions.
 */
using System;

namespace RenriVel.UI.InAppNotifications;

public interface IInAppNotifier
{
    event EventHandler<InAppNotificationChangedEventArgs> CurrentNotificationChanged;
    
    event EventHandler<InAppNotificationDismissedEventArgs> NotificationDismissed;
    
    event EventHandler<InAppNotificationActionExecutedEventArgs> ActionExecuted;

    InAppNotificationRequest CurrentNotification { get; }

    void Show(InAppNotificationRequest notification);

    /// <summary>
    /// Dismisses by id, so it can target a notification other than the current one.
    /// </summary>
    void Dismiss(Guid notificationId);

    void DismissCurrent();

    /// <summary>
    /// The id and button together identify which action ran.
    /// </summary>
    void ExecuteAction(Guid notificationId,
                       InAppNotificationButton button);
}
