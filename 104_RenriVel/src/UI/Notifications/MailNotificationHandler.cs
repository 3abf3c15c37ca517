using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// Base of the handlers of notifications about mail: a notification is theirs when it carries a
	/// mail item of a mail account that the derived handler accepts; it is shown in the mail pop-up
	/// or as a toast with the sender and the subject. Acting on it opens the message.
	/// </summary>
	public abstract class MailNotificationHandler : INotificationHandler
	{
		private readonly GUITrayIcon guiTrayIcon;
		private readonly bool allowNotifyIcon;

		/// <param name="guiTrayIcon">Brings the program to the front when the user acts on a notification.</param>
		/// <param name="allowNotifyIcon">Whether the notifications may show the tray's notify icon.</param>
		protected MailNotificationHandler(GUITrayIcon guiTrayIcon, bool allowNotifyIcon)
		{
			this.guiTrayIcon = guiTrayIcon;
			this.allowNotifyIcon = allowNotifyIcon;
		}

		public event NotificationEventHandler NotificationHandled;

		/// <summary>
		/// The icon of a notification action's button: the icon of the action's quick-action type
		/// (none for a type without one).
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList? GetNotificationButtonImageListForAction(RenriVel.UI.Mail.Notifications.MailNotificationAction action)
		{
			return action.ActionType is { } type ? formQuickActionSelectAction.GetActionIcon(type) : null;
		}

		public virtual Type NotificationFormType => typeof(FormMailNotification);

		public abstract string DisplayName { get; }

		public virtual string SettingsName => GetType().Name;

		public virtual string DefaultSoundPath => "newmail.wav";

		public virtual bool DefaultShowPopup => true;

		public virtual bool DefaultPlaySound => true;

		public virtual bool DefaultShowNotifyIcon => allowNotifyIcon;

		public virtual NotificationPriorty Priority => NotificationPriorty.Normal;

		public virtual bool IsForcedPopup => false;

		public virtual bool IsCompatibleObject(Notification n)
		{
			return n?.Item is MailItem;
		}

		public bool IsCompatibleAccount(IAccount account)
		{
			return account is MailAccount;
		}

		public bool ShouldPlaySound(object notification)
		{
			return true;
		}

		/// <summary>An open mail pop-up takes the message; otherwise a new one is made.</summary>
		public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
		{
			if (notification?.Item is not MailItem)
				return null;

			return frms?.FirstOrDefault(form => form.GetType() == NotificationFormType) ?? (FormGenericNotification)Activator.CreateInstance(NotificationFormType);
		}

		public IEnumerable<NotificationVisual> GetVisual(Notification n)
		{
			if (n?.Item is not MailItem mail)
				yield break;

			var visual = NotificationVisual.WithAppLogo();
			visual.Caption = mail.Envelope?.From?.ToString() ?? DisplayName;
			visual.Text = mail.Envelope?.Subject ?? string.Empty;
			yield return visual;
		}

		/// <summary>Any action brings the program to the front and opens the message; the notification is then handled.</summary>
		public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
		{
			if (guiTrayIcon != null)
				guiTrayIcon.ActivateApplication();
			else
				UIUtils.ActivateApplication();

			if (n?.Item is MailItem mail)
				formMail.ShowMailForm(mail);

			if (n != null)
				NotificationHandled?.Invoke(this, new NotificationEventArgs(this, n));
		}

		public void PerformAction(string itemId, string action, string data = null, string param = null)
		{
			PerformAction((Notification)null, action, data, itemId, param);
		}

		public virtual void Uninitialize()
		{
		}
	}
}
