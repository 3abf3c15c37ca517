using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// Base of the handlers of incoming chat messages: a notification is theirs when it carries a
	/// chat message of a chat account that the derived handler accepts; it is shown in the chat
	/// message pop-up or as a toast with the message text.
	/// </summary>
	public abstract class ChatMessageNotificationHandler : INotificationHandler
	{
		public event NotificationEventHandler NotificationHandled;

		public virtual Type NotificationFormType => typeof(FormIMMessageNotification);

		public abstract string DisplayName { get; }

		public virtual string SettingsName => GetType().Name;

		public virtual string DefaultSoundPath => "ring.wav";

		public virtual bool DefaultShowPopup => true;

		public virtual bool DefaultPlaySound => true;

		public virtual bool DefaultShowNotifyIcon => true;

		public virtual NotificationPriorty Priority => NotificationPriorty.Normal;

		public virtual bool IsForcedPopup => false;

		/// <summary>Whether the message of the account is one this handler notifies of.</summary>
		protected abstract bool IsCompatibleMessage(IIMMessage message, IIMAccount account);

		public virtual bool IsCompatibleObject(Notification n)
		{
			return n?.Item is IIMMessage message && n.Account is IIMAccount account && IsCompatibleMessage(message, account);
		}

		public bool IsCompatibleAccount(IAccount account)
		{
			return account is IIMAccount;
		}

		public bool ShouldPlaySound(object notification)
		{
			return true;
		}

		/// <summary>An open chat pop-up takes the message; otherwise a new one is made.</summary>
		public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
		{
			if (notification?.Item is not IIMMessage)
				return null;

			return frms?.FirstOrDefault(form => form.GetType() == NotificationFormType) ?? (FormGenericNotification)Activator.CreateInstance(NotificationFormType);
		}

		public IEnumerable<NotificationVisual> GetVisual(Notification n)
		{
			if (n?.Item is not IIMMessage message)
				yield break;

			var visual = NotificationVisual.WithAppLogo();
			visual.Caption = string.IsNullOrEmpty(message.UserUIN) ? DisplayName : message.UserUIN;
			visual.Text = message.Message;
			yield return visual;
		}

		/// <summary>Any action brings the application to the front; the notification is then handled.</summary>
		public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
		{
			UIUtils.ActivateApplication();
			if (n != null)
				NotificationHandled?.Invoke(this, new NotificationEventArgs(this, n));
		}

		public void PerformAction(string itemId, string action, string data = null, string param = null)
		{
			PerformAction((Notification)null, action, data, itemId, param);
		}

		public TrayIconShowInfo SetTrayIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

		public TaskbarIconShowInfo SetTaskbarIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

		public virtual void Uninitialize()
		{
		}
	}
}
