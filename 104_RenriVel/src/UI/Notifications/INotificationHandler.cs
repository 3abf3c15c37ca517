using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// One kind of notification the notifier shows (new mail, reminders, chat messages, ...): which
	/// notifications and accounts it takes, its default pop-up, sound and tray icon settings (stored
	/// under <see cref="SettingsName"/>), the pop-up form or system toast visual it shows and the
	/// actions the user takes from them.
	/// </summary>
	public interface INotificationHandler
	{
		/// <summary>The pop-up form type the handler's notifications are shown in.</summary>
		Type NotificationFormType { get; }

		string DisplayName { get; }

		/// <summary>The key the handler's settings are stored under.</summary>
		string SettingsName { get; }

		string DefaultSoundPath { get; }

		bool DefaultShowPopup { get; }

		bool DefaultPlaySound { get; }

		bool DefaultShowNotifyIcon { get; }

		NotificationPriorty Priority { get; }

		/// <summary>The pop-up is shown even where the user turned pop-ups off.</summary>
		bool IsForcedPopup { get; }

		/// <summary>Raised when a notification was acted on, so the notifier removes it.</summary>
		event NotificationEventHandler NotificationHandled;

		bool IsCompatibleObject(Notification n);

		bool IsCompatibleAccount(IAccount account);

		bool ShouldPlaySound(object notification);

		/// <summary>The pop-up form for the notification: an open one of <paramref name="frms"/> or a new one; null for none.</summary>
		FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification);

		/// <summary>The system toasts that show the notification.</summary>
		IEnumerable<NotificationVisual> GetVisual(Notification n);

		void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null);

		/// <summary>An action taken on a toast after a restart, when only the item id is known.</summary>
		void PerformAction(string itemId, string action, string data = null, string param = null);

		void Uninitialize();
	}

	/// <summary>A handler whose notifications may show the tray notify icon.</summary>
	public interface IAllowNotifyIcon
	{
	}

	public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);

	/// <summary>A notification that its handler has dealt with.</summary>
	public class NotificationEventArgs : EventArgs
	{
		public NotificationEventArgs(INotificationHandler handler, Notification notification)
		{
			Handler = handler;
			Notification = notification;
		}

		public INotificationHandler Handler { get; }

		public Notification Notification { get; }
	}

	/// <summary>What the tray icon shows for a handler's pending notifications.</summary>
	public class TrayIconShowInfo
	{
		public TrayIconShowInfo(System.Drawing.Icon icon, string text)
		{
			Icon = icon;
			Text = text;
		}

		public System.Drawing.Icon Icon { get; }

		public string Text { get; }
	}

	/// <summary>The overlay the taskbar button shows for a handler's pending notifications.</summary>
	public class TaskbarIconShowInfo
	{
		public TaskbarIconShowInfo(System.Drawing.Icon overlay, string description)
		{
			Overlay = overlay;
			Description = description;
		}

		public System.Drawing.Icon Overlay { get; }

		public string Description { get; }
	}
}
