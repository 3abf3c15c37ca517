using System;

namespace RenriVel.Imap.Base {
	/// <summary>
	/// Arguments for a notification event.
	/// </summary>
	public class NotificationEventArgs : EventArgs {
		private readonly Notification notification;

		/// <summary>
		/// The notification in question.
		/// </summary>
		public Notification Notification {
			get { return notification; }
		}

		/// <summary>
		/// Creates a new notification event arguments.
		/// </summary>
		public NotificationEventArgs(Notification notification) {
			// Keeps the reference as passed, so every handler sees the same notification object.
			this.notification = notification;
		}
	}
}
