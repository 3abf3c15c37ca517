/*
 * Watches filtered incoming mail for an activation-key header. When the app has no license or runs
 * in demo mode, it raises an activation notification that carries the key. The constructor
 * subscribes to the mail filter manager's event, and Uninitialize unsubscribes from it. The
 * notifier shows a FormActivationNotification created by ChooseForm, whose Yes and No buttons
 * route through PerformAction. On yes, PerformAction activates the key and shows the license form,
 * and any action with a notification raises NotificationHandled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenriVel.Resources.UI;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Licensing;
using RenriVel.Storage;
using RenriVel.UI.Forms.NotificationForms;
using RenriVel.Common.UI;
using RenriVel.Utils;

namespace RenriVel.UI.Notifications
{
	class ActivationNotificationHandler : INotificationHandler
	{
		public bool IsCompatibleObject(Notification n)
		{
			return n.Item is ActivationInfo;
		}

		public bool IsCompatibleAccount(IAccount account)
		{
			// Activation notifications belong to no account, so only a null account matches.
			return account == null;
		}

		readonly object messageReceivedLock = new object();

		public ActivationNotificationHandler()
		{
			// The manager's event keeps a reference to this instance until Uninitialize removes
			// the handler.
			Program.MailFilterManager.FilteredReceivedMessages += NewMessagesReceived;
		}

		public void Uninitialize()
		{
			Program.MailFilterManager.FilteredReceivedMessages -= NewMessagesReceived;
		}

		void NewMessagesReceived(object sender, ItemWithAccountEventArgs<RenriVel.Filters.MailItemWithNotificationData> e)
		{
			if (e.Items.Count == 0)
				return;

			// zkontroluj, zda nelze aktualizovat product key z emailu
			if((BrandingUtils.Features & ApplicationFeatures.EmActivateNotification) != 0)
			{
				// Keys are looked for only when the feature flag is set, the source is a
				// zaltaVikLicenseSource, and there is no license or demo mode is on.
				if (Program.LicensingManager.Source is zaltaVikLicenseSource renrilioSource)
				{
					if (renrilioSource.License == null || renrilioSource.DemoMode)
					{

						// zkusime, zda tam neni product key
						foreach (var currentItem in e.Items)
						{
							string productKey;
							// The first mail carrying the header wins and the loop stops, so one
							// batch yields at most one notification.
							if (currentItem.MailItem.Headers.TryGetValue("x-zaltavik-activation-key", out productKey))
							{
								Notifier.Instance.AddNotification(new ActivationInfo(productKey));
								break;
							}
						}
					}
				}
			}
		}

		public Type NotificationFormType
		{
			get { return typeof(RenriVel.UI.Forms.NotificationForms.FormActivationNotification); }
		}

		public string DisplayName
		{
			get { return RenriVel.Resources.UI.Notifications.Activation; }
		}

		public string SettingsName
		{
			get { return this.GetType().Name; }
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

		public global::NotificationPriorty Priority
		{
			get { return global::NotificationPriorty.Normal; }
		}

		public bool IsForcedPopup => true;

		public bool ShouldPlaySound(object notification) => true;

		public event NotificationEventHandler NotificationHandled;

		/// <summary>
		/// Vyhleda formular pro vykresleni danych oznameni.
		/// Pokud neni vhodny, je vytvoren noverj
		/// </summary>
		public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
		{
			// If frms holds any form, this returns null at once; a new form is created and its
			// buttons wired only when frms is empty.
			foreach (FormGenericNotification currentForm in frms)
			{
				return null;
			}

			var resForm = new FormActivationNotification();
			// Both handlers cast sender to FormGenericNotification and use its
			// CurrentNotification, so the form must hold the notification it shows.
			resForm.YesClicked += Form_YesClicked;
			resForm.NoClicked += Form_NoClicked;

			return resForm;
		}

		public TrayIconShowInfo SetTrayIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

		public TaskbarIconShowInfo SetTaskbarIcon(IEnumerable<Notification> notifications)
		{
			return null;
		}

		private void Form_YesClicked(object sender, EventArgs e)
		{
			PerformAction(((FormGenericNotification)sender).CurrentNotification, "yes");
		}

		private void Form_NoClicked(object sender, EventArgs e)
		{
			PerformAction(((FormGenericNotification)sender).CurrentNotification, "no");
		}

		/// <summary>
		/// Called when the notifier requests to show some extra GUI, like a dialog
		/// </summary>
		public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
		{

			// The "yes" and "no" strings match the button actions set in GetVisual and the form's
			// click handlers.
			switch (action)
			{
				case "yes":
					if (n?.Item is ActivationInfo ai)
					{

						if (Program.LicensingManager.Source is zaltaVikLicenseSource renrilioSource)
						{
							// zkusime aktivovat
							if (renrilioSource.License == null || renrilioSource.DemoMode)
							{
								// The license state is checked again before activating; the
								// license form is shown whether or not activation was attempted.
								renrilioSource.Activate(ai.Key, true, true);
							}

                            // zobrazime stav stavu licence
                            renrilioSource.ShowLicenseForm();
                        }
                    }
					break;
				case "no":
					break;					
				default:
					// Any action other than yes or no only calls UIUtils.ActivateApplication.
					UIUtils.ActivateApplication(false);
					break;
			}

			// Send the information about the notification back to the notifier
			if (n != null)
				OnNotificationHandled(new NotificationEventArgs(this, n));
		}

		public void PerformAction(string itemId, string action, string data = null, string param = null)
		{
			PerformAction(null, action, data, param, null);
		}

		public IEnumerable<NotificationVisual> GetVisual(Notification n)
		{
			NotificationVisual nv = NotificationVisual.WithAppLogo();

			// Both button icons are picked for a 16x16 size scaled by ScaleUtils.
			var scaledButtonSize = ScaleUtils.Scale(null, new Size(16, 16));

			nv.Buttons.Add(new NotificationButton() { Text = RenriVel.Resources.UI.Notifications.Yes, Action="yes", Image = MultiResImageResources.Task.GetSuitableImageForSize(scaledButtonSize, true), ImageKey = "yes_icon" });
			nv.Buttons.Add(new NotificationButton() { Text = RenriVel.Resources.UI.Notifications.No, Action = "no", Image = ImageResources.Cross.GetSuitableImageForSize(scaledButtonSize, true), ImageKey = "no_icon" });

			nv.Caption = RenriVel.Resources.UI.Notifications.ActivationKeyDetected;
			// The brand name fills the resource text's format placeholder.
			nv.Text = string.Format(RenriVel.Resources.UI.Notifications.ActivationKeyReceived, BrandingUtils.BrandName);

			yield return nv;
		}

		protected virtual void OnNotificationHandled(NotificationEventArgs e)
		{
			NotificationHandled?.Invoke(this, e);
		}

		/// <summary>
		/// This is the payload placed in Notification.Item, and IsCompatibleObject matches on this
		/// type.
		/// </summary>
		public class ActivationInfo
		{
			public string Key { get; }

			public ActivationInfo(string key)
			{
				this.Key = key;
			}
		}
	}
}
