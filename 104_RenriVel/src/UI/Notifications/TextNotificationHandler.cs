/*
 * Base for handlers that show TextNotification items as a text popup; subclasses supply only the
 * display name. ChooseForm and GetVisual both build their output from the item's title, text and
 * additional text. The form's don't-show request saves a setting that turns off popup and sound
 * for the handler. Actions are ignored, and no handled event is ever raised.
 */
namespace RenriVel.UI.Notifications
{
	using System;
	using System.Collections.Generic;
	using Forms.NotificationForms;

	internal abstract class TextNotificationHandler : INotificationHandler
	{
		#region Public Interface

		public Type NotificationFormType
		{
			get { return typeof(FormTextNotification); }
		}

		public abstract string DisplayName { get; }

		public string SettingsName
		{
			get { return GetType().Name; }
		}

		public string DefaultSoundPath
		{
			get { return "ding.wav"; }
		}

		public bool DefaultShowPopup
		{
			get { return true; }
		}

		public bool DefaultPlaySound
		{
			get { return true; }
		}

		public bool DefaultShowNotifyIcon
		{
			get { return false; }
		}

		public NotificationPriorty Priority
		{
			get { return NotificationPriorty.Low; }
		}

		public bool IsForcedPopup
		{
			get { return false; }
		}

		/// <summary>
		/// The empty accessors drop every subscriber, so nothing is ever notified through this
		/// event.
		/// </summary>
		public event NotificationEventHandler NotificationHandled
		{
			add { }
			remove { }
		}

		public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
		{
			var tn = notification?.Item as TextNotification;

			// Items other than TextNotification get no form.
			if(tn == null)
			{
				return null;
			}

			var tnot = new FormTextNotification
			{
				Title = tn.Title,
				Content = tn.Text,
				HandCursorOverText = true,
				FormNotificationDisplayName = DisplayName
			};

			// add the additional text if we have it
			if(!string.IsNullOrWhiteSpace(tn.AdditionalText))
			{
				// Appended directly with no separator; whitespace-only additional text is skipped.
				tnot.Content += tn.AdditionalText;
			}

			tnot.DontShowNotifications += notificationForm_DontShowNotifications;

			return tnot;
		}

		private void notificationForm_DontShowNotifications(object sender, EventArgs e)
		{
			// The setting is keyed to this handler with the other three arguments null, and both
			// showing popups and playing sounds are switched off.
			new UINotificationSetting(this, null, null, null)
			{
				ShowPopup = false,
				PlaySound = false
			}.SaveSetting();
		}

		public IEnumerable<NotificationVisual> GetVisual(Notification n)
		{
			var text = n?.Item as TextNotification;
			if(text == null)
			{
				yield break;
			}

			var visual = NotificationVisual.WithAppLogo();
			visual.Caption = text.Title;
			visual.Text = text.Text;
			// Unlike ChooseForm, whitespace-only additional text still reaches the visual; only
			// null is skipped.
			if(text.AdditionalText != null)
			{
				visual.AdditionalText = text.AdditionalText;
			}
			yield return visual;
		}

		public bool IsCompatibleAccount(Accounts.IAccount account)
		{
			// Only a null account matches.
			return account == null;
		}

		public bool IsCompatibleObject(Notification n)
		{
			return n.IsContentOfType(typeof(TextNotification));
		}

		public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null) { }

		public void PerformAction(string itemId, string action, string data = null, string param = null) { }

		public TaskbarIconShowInfo SetTaskbarIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

		public TrayIconShowInfo SetTrayIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

		public bool ShouldPlaySound(object notification)
		{
			return true;
		}

		public void Uninitialize()
		{

		}

		#endregion
	}
}
