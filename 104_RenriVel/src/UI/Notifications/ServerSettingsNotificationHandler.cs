/*
 * Handles notifications whose item is a ServerSettingsInfo by asking the user, through a yes/no
 * form, whether to import the settings it carries. ChooseForm builds that form and wires its Yes
 * and No events to PerformAction. On yes, PerformAction imports the XML document in a background
 * long operation, then raises NotificationHandled so the notifier can update. The handler matches
 * only a null account and forces its popup.
 */
using System.Collections.Generic;
using RenriVel.Storage.Data;

namespace RenriVel.UI.Notifications
{
	using System;
	using System.Windows.Forms;
	using RenriVel.UI.Forms.NotificationForms;
	using Accounts;

	internal class ServerSettingsNotificationHandler : INotificationHandler
	{
		public event NotificationEventHandler NotificationHandled;

		public Type NotificationFormType
		{
			get { return typeof(FormServerSettingsNotification); }
		}

		public string DisplayName
		{
			get { return Resources.UI.Notifications.ServerSettings; }
		}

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
			get { return false; }
		}

		public bool DefaultShowNotifyIcon
		{
			get { return false; }
		}

		public NotificationPriorty Priority
		{
			get { return NotificationPriorty.Normal; }
		}

		public bool IsForcedPopup
		{
			get { return true; }
		}

		public bool IsCompatibleObject(Notification n)
		{
			return n.Item is ServerSettingsInfo;
		}

		/// <summary>
		/// Only a null account matches, so these notifications are not tied to any account.
		/// </summary>
		public bool IsCompatibleAccount(IAccount account)
		{
			return account == null;
		}

		public bool ShouldPlaySound(object notification)
		{
		    return true;
		}

		public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
		{
			// If frms holds any form, null is returned before a new form is created.
			foreach(var form in frms)
			{
				// we're modal so there can't be multiple instances of us
				return null;
			}

			var tnot = new FormServerSettingsNotification();
			tnot.YesClicked += Form_YesClicked;
			tnot.NoClicked += Form_NoClicked;
			return tnot;
		}

		public TrayIconShowInfo SetTrayIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

        public TaskbarIconShowInfo SetTaskbarIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

		public void Uninitialize()
		{

		}

		private void Form_YesClicked(object sender, ServerSettingsInfoEventArgs e)
		{
			// The notification comes from the sending form's CurrentNotification, not from the
			// event arguments.
			var frm = sender as FormGenericNotification;
			PerformAction(frm.CurrentNotification, "yes");
		}

		private void Form_NoClicked(object sender, ServerSettingsInfoEventArgs e)
		{
			var frm = sender as FormGenericNotification;
			PerformAction(frm.CurrentNotification, "no");
		}

		protected virtual void OnNotificationHandled(NotificationEventArgs e)
		{
			NotificationHandled?.Invoke(this, e);
		}

		public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
		{
			switch(action)
			{
				case "yes":
					{
						var info = n?.Item as ServerSettingsInfo;

						if(info != null)
						{
							// process the request in the background
							var ls = new LongOperationService(UIUtils.FindTopLevelForm());
							ls.InitOperation(Resources.ServerSettings.ServerSettingsImportingTitle, () =>
							{
								// The seven out results of ImportXml are discarded.
								ServerSettings.Instance.ImportXml(info.XmlDoc.DocumentElement, info.ImportFlag, out _, out _, out _, out _, out _, out _, out _);
							});
						}
					}
					break;

				// Declining imports nothing but still reaches the NotificationHandled call below.
				case "no":
					break;

				default:
					// activate the app
					UIUtils.ActivateApplication();
					break;
			}

			// update the notifier
			if(n != null)
			{
				// Raised for any action, including no and unknown ones, whenever a notification
				// was given.
				OnNotificationHandled(new NotificationEventArgs(this, n));
			}
		}

		/// <summary>
		/// In this id-based overload, yes starts an update check with true passed rather than an
		/// import. Any other action goes to the notification overload with a null notification, so
		/// NotificationHandled is not raised.
		/// </summary>
		public void PerformAction(string itemId, string action, string data = null, string param = null)
		{
			if(action == "yes")
			{
				Updates.UpdateManager.Instance.CheckAsync(true);
			} else {
				PerformAction((Notification)null, action, data, param);
			}
		}

		public IEnumerable<NotificationVisual> GetVisual(Notification n)
		{
			yield return NotificationVisual.WithYesNo(Resources.ServerSettings.ServerSettingsDoYouWantToImportTitle,
				Resources.ServerSettings.ServerSettingsDoYouWantToImport);
		}
	}
}
