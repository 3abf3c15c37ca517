/*
 * State is guarded by syncRoot: the visible request, a first-in-first-out list of waiting ones,
 * and token registrations keyed by Id. Each public method changes that state under the lock and
 * raises its events only after leaving it, so subscribers never run while the state is locked.
 * Dismissing the current notification, or running one of its buttons, promotes the oldest queued
 * request. It then raises CurrentNotificationChanged, which carries null when nothing is left. A
 * request whose token can be canceled is dismissed by Id when that token fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RenriVel.UI.InAppNotifications;

/// <summary>
/// Default UI in-app notifier implementation. At most one notification is displayed at a time; further notifications are queued.
/// </summary>
public sealed class InAppNotifier : IInAppNotifier
{
	private readonly object syncRoot = new();
	private InAppNotificationRequest? currentNotification;
	private readonly List<InAppNotificationRequest> queuedNotifications = new();
	/// <summary>
	/// Holds one registration per shown or queued request whose token can be canceled. An entry is
	/// removed and disposed when Dismiss or ExecuteAction takes that request out.
	/// </summary>
	private readonly Dictionary<Guid, CancellationTokenRegistration> cancellationRegistrations = new();

	/// <summary>
	/// Occurs when currently displayed notification changes.
	/// </summary>
	public event EventHandler<InAppNotificationChangedEventArgs> CurrentNotificationChanged;

	/// <summary>
	/// Occurs when notification is dismissed.
	/// </summary>
	public event EventHandler<InAppNotificationDismissedEventArgs> NotificationDismissed;

	/// <summary>
	/// Occurs when notification button action is executed.
	/// </summary>
	public event EventHandler<InAppNotificationActionExecutedEventArgs> ActionExecuted;

	/// <summary>
	/// Currently visible notification.
	/// </summary>
	public InAppNotificationRequest? CurrentNotification
	{
		get
		{
			lock (syncRoot)
			{
				return currentNotification;
			}
		}
	}

	/// <summary>
	/// Shows an in-app notification.
	/// </summary>
	/// <param name="notification">Notification request.</param>
	/// <exception cref="ArgumentNullException"><paramref name="notification"/> is <see langword="null"/>.</exception>
	public void Show(InAppNotificationRequest notification)
	{
		if (notification == null)
		{
			throw new ArgumentNullException(nameof(notification));
		}

		InAppNotificationRequest? currentNotificationChanged = null;
		bool notificationCanceled = false;

		try
		{
			lock (syncRoot)
			{
				// An already canceled request is neither shown nor queued. The finally block
				// raises NotificationDismissed for it after the lock has been released.
				if (notification.CancellationToken.IsCancellationRequested)
				{
					notificationCanceled = true;
					return;
				}

				if (currentNotification == null)
				{
					currentNotification = notification;
					currentNotificationChanged = currentNotification;
				}
				else
				{
					// Showing a request that is already visible or already waiting does nothing,
					// so it is never queued twice.
					if (ReferenceEquals(currentNotification, notification) || queuedNotifications.Contains(notification))
					{
						return;
					}

					queuedNotifications.Add(notification);
				}

				// Tokens that cannot be canceled, such as the default token, register no callback.
				if (notification.CancellationToken != default && notification.CancellationToken.CanBeCanceled)
				{
					// The callback captures only the Id. If the request is gone by the time the
					// token fires, Dismiss finds nothing and raises no events.
					CancellationTokenRegistration registration = notification.CancellationToken.Register(() => Dismiss(notification.Id));
					cancellationRegistrations.Add(notification.Id, registration);
				}
			}
		}
		finally
		{
			if (notificationCanceled)
			{
				NotificationDismissed?.Invoke(this, new InAppNotificationDismissedEventArgs(notification));
			}
		}

		// Raised outside the lock, after the state change is complete.
		if (currentNotificationChanged != null)
		{
			OnCurrentNotificationChanged(currentNotificationChanged);
		}
	}

	/// <summary>
	/// Dismisses notification by ID.
	/// </summary>
	/// <param name="notificationId">Notification ID.</param>
	public void Dismiss(Guid notificationId)
	{
		InAppNotificationRequest? dismissedNotification = null;
		InAppNotificationRequest? currentNotificationChanged = null;
		bool currentNotificationWasDismissed = false;

		lock (syncRoot)
		{
			// Disposing the registration keeps a later cancellation from calling Dismiss again for
			// this Id.
			if (cancellationRegistrations.Remove(notificationId, out CancellationTokenRegistration registration))
			{
				registration.Dispose();
			}

			// Example: the current request is A and the queue is [B, C]. Dismiss(A.Id) makes B
			// current, leaves [C], and raises Dismissed(A) then Changed(B). Dismiss(C.Id) instead
			// removes C from the queue and raises only Dismissed(C).
			if (currentNotification?.Id == notificationId)
			{
				dismissedNotification = currentNotification;
				currentNotificationWasDismissed = true;
				currentNotificationChanged = DequeueNextNotification();
				currentNotification = currentNotificationChanged;
			}
			else
			{
				dismissedNotification = RemoveQueuedNotification(notificationId);
			}
		}

		// An unknown Id, or one already dismissed, raises no events.
		if (dismissedNotification == null)
		{
			return;
		}

		NotificationDismissed?.Invoke(this, new InAppNotificationDismissedEventArgs(dismissedNotification));

		if (currentNotificationWasDismissed)
		{
			// Carries null when the queue was empty, meaning nothing is visible anymore.
			OnCurrentNotificationChanged(currentNotificationChanged);
		}
	}

	/// <summary>
	/// Dismisses currently visible notification.
	/// </summary>
	public void DismissCurrent()
	{
		// Reads the Id through the locking property, and Dismiss locks again. If another thread
		// dismisses it in between, the second Dismiss finds nothing and returns.
		Guid? notificationId = CurrentNotification?.Id;

		if (notificationId.HasValue)
		{
			Dismiss(notificationId.Value);
		}
	}

	/// <summary>
	/// Executes notification button action.
	/// </summary>
	/// <param name="notificationId">Notification ID.</param>
	/// <param name="button">Executed button.</param>
	/// <exception cref="ArgumentNullException"><paramref name="button"/> is <see langword="null"/>.</exception>
	public void ExecuteAction(Guid notificationId, InAppNotificationButton button)
	{
		if (button == null)
		{
			throw new ArgumentNullException(nameof(button));
		}

		InAppNotificationRequest? dismissedNotification = null;
		bool buttonBelongsToCurrentNotification = false;
		InAppNotificationRequest? currentNotificationChanged = null;

		lock (syncRoot)
		{
			// The Id must match the visible request and the button must be one of its own. Ids of
			// queued requests, or foreign buttons, change nothing and raise nothing.
			buttonBelongsToCurrentNotification = currentNotification?.Id == notificationId &&
				currentNotification.Buttons.Contains(button);

			if (buttonBelongsToCurrentNotification)
			{
				currentNotificationChanged = DequeueNextNotification();
				dismissedNotification = currentNotification;
				currentNotification = currentNotificationChanged;

				if (cancellationRegistrations.Remove(notificationId, out CancellationTokenRegistration registration))
				{
					registration.Dispose();
				}
			}
		}

		if (!buttonBelongsToCurrentNotification)
		{
			return;
		}

		// Events fire in a fixed order: ActionExecuted, then NotificationDismissed, then
		// CurrentNotificationChanged.
		ActionExecuted?.Invoke(this, new InAppNotificationActionExecutedEventArgs(dismissedNotification!, button));
		NotificationDismissed?.Invoke(this, new InAppNotificationDismissedEventArgs(dismissedNotification!));
		OnCurrentNotificationChanged(currentNotificationChanged);
	}

	private InAppNotificationRequest? DequeueNextNotification()
	{
		if (queuedNotifications.Count == 0)
		{
			return null;
		}

		// Takes the oldest waiting request, so requests are shown in the order Show queued them.
		InAppNotificationRequest notification = queuedNotifications[0];
		queuedNotifications.RemoveAt(0);
		return notification;
	}

	private InAppNotificationRequest? RemoveQueuedNotification(Guid notificationId)
	{
		// Returns null when no queued request has this Id.
		int index = queuedNotifications.FindIndex(notification => notification.Id == notificationId);

		if (index < 0)
		{
			return null;
		}

		InAppNotificationRequest notification = queuedNotifications[index];
		queuedNotifications.RemoveAt(index);
		return notification;
	}

	private void OnCurrentNotificationChanged(InAppNotificationRequest? notification)
	{
		CurrentNotificationChanged?.Invoke(this, new InAppNotificationChangedEventArgs(notification));
	}
}
