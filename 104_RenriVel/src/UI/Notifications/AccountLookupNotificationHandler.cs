using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.UI.Forms.NotificationForms;
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Notifications
{
    /// <summary>
    /// Represents default account handler used for account notifications.
    /// </summary>
    public class AccountLookupNotificationHandler : INotificationHandler
    {
        #region Events

        /// <summary>
        /// Occurs after the particular notification is handled.
        /// </summary>
        /// <remarks>This event is raised after the specific notifications is handled.</remarks>
        public event NotificationEventHandler NotificationHandled;

        #endregion

        #region Methods

        /// <summary>
        /// Indicates whether particular handler supports the notification object.
        /// </summary>
        /// <param name="o">
        /// Object to determine support for
        /// </param>
        /// <returns>
        /// True if the object is supported, false otherwise
        /// </returns>
        public virtual bool IsCompatibleObject(Notification n)
        {
            // Handles only account lookup results.
            return n.Item is AccountLookupInfo;
        }

        /// <summary>
        /// Indicates whether the handler is used for all accounts with the specific account type.
        /// </summary>
        /// <param name="account">
        /// Account instance to determine foor - may be null ("local account")
        /// </param>
        /// <returns>
        /// True if compatible, false otherwise.
        /// </returns>
        public bool IsCompatibleAccount(IAccount account)
        {
            // Local account notification
            if (account == null)
                return true;

            return false;
        }

        /// <summary>
        /// Form to use for notification with current object.
        /// </summary>
        public Type NotificationFormType
        {
            get
            {
                return typeof(FormAccountLookupNotification);
            }
        }

        /// <summary>
        /// Returns the notification dispay name of this notification handler.
        /// </summary>
        /// <value></value>
        public virtual string DisplayName
        {
            get { return "Facebook Account Lookup"; }
        }

        /// <summary>
        /// Returns the settings name of this notification handler.
        /// </summary>
        public string SettingsName
        {
            get
            {
                // Settings are stored under the class name, so renaming the class resets saved
                // user choices.
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// Default sound to play if there are notifications of this type.
        /// </summary>
        /// <remarks>
        /// This sound will be played only when this handler determines
        /// that it is necessary to play the sound now.
        /// </remarks>
        public string DefaultSoundPath
        {
            get { return "facebook-account.wav"; }
        }

        /// <summary>
        /// The default setting for showing popup when there are notifications of this type.
        /// </summary>
        /// <remarks>
        /// This is the default setting, the user may have changed
        /// this setting and that setting is considered in the
        /// <see cref="NotificationController.IsPopupEnabled"/>
        /// property.
        /// This setting applies before preview of pre-existing messages.
        /// </remarks>
        public virtual bool DefaultShowPopup
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the play sound by default.
        /// </summary>
        /// <remarks>
        /// This is the default setting, the user may have changed
        /// this setting and that setting is considered in the
        /// <see cref="NotificationController.IsSoundEnabled"/>
        /// property.
        /// This setting applies before preview of pre-existing messages.
        /// </remarks>
        public virtual bool DefaultPlaySound 
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the show notify icon by default.
        /// </summary>
        /// <remarks>
        /// This is the default setting, the user may have changed
        /// this setting and that setting is considered in the
        /// <see cref="NotificationController.IsTrayNotifyEnabled"/>
        /// property.
        /// This setting applies before preview of pre-existing messages.
        /// </remarks>
        public virtual bool DefaultShowNotifyIcon
        {
            get { return false; }
        }

        /// <summary>
        /// The priority of the notification (in the compare sense).
        /// </summary>
        public NotificationPriorty Priority
        {
            get { return NotificationPriorty.Lowest; }
        }

        /// <summary>
        /// Returns null whenever a form already exists, so only one lookup prompt shows at a time.
        /// </summary>
        public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
        {
            foreach (FormGenericNotification item in frms)
            {
                return null;
            }

            FormAccountLookupNotification frmNotification = new FormAccountLookupNotification();
            frmNotification.YesClicked += new EventHandler<AccountLookupInfoEventArgs>(this.form_YesClicked);
            frmNotification.NoClicked += new EventHandler<AccountLookupInfoEventArgs>(this.form_NoClicked);

            return frmNotification;
        }

        void form_NoClicked(object sender, AccountLookupInfoEventArgs e)
        {
            // Choosing No turns off popups for this handler for good, so the prompt does not come
            // back.
            UINotificationSetting settings = new UINotificationSetting(this, null, null, null);
            settings.ShowPopup = false;
            settings.SaveSetting();
        }

        void form_YesClicked(object sender, AccountLookupInfoEventArgs e)
        {
            // Yes opens the setup wizard preset for the found service, modal to the main window.
            using (RenriVel.UI.Forms.wizardInitial wizard = RenriVel.UI.Forms.wizardInitial.CreateInitialWizardForService(e.Info))
            {
                wizard.ShowDialog(UIUtils.GetMainInvokeControl());
            }
        }

        public TrayIconShowInfo SetTrayIcon(IEnumerable<object> notifications)
        {
            return null;
        }

        public bool ShouldPlaySound(object notification)
        {
            return false;
        }

        public bool ShouldForcePopup(object notification)
        {
            // Always forces the popup; the sound and tray icon stay off.
            return true;
        }

        public bool IsForcedPopup => ShouldForcePopup(null);

        /// <summary>
        /// The system notification asks the same question as the popup form: its yes and no do
        /// what the form's buttons do.
        /// </summary>
        public IEnumerable<NotificationVisual> GetVisual(Notification n)
        {
            var info = n.Item as AccountLookupInfo;
            yield return NotificationVisual.WithYesNo(string.Format(Resources.UI.Notifications.AccountFoundTitle, info?.ServiceName),
                string.Format(Resources.UI.Notifications.AccountMessage, BrandingUtils.BrandName, info?.MailAddress, info?.ServiceName));
        }

        public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
        {
            var e = new AccountLookupInfoEventArgs(n?.Item as AccountLookupInfo);
            if (action == "yes" && e.Info != null)
                form_YesClicked(this, e);
            else if (action == "no")
                form_NoClicked(this, e);

            if (n != null)
                OnNotificationHandled(new NotificationEventArgs(this, n));
        }

        public void PerformAction(string itemId, string action, string data = null, string param = null)
        {
            PerformAction((Notification)null, action, data, itemId, param);
        }

        protected virtual void OnNotificationHandled(NotificationEventArgs e)
        {
            if (this.NotificationHandled != null)
            {
                this.NotificationHandled(this, e);
            }
        }

        public TaskbarIconShowInfo SetTaskbarIcon(IEnumerable<object> notifications)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Uninitializer of the notification handler
        /// </summary>
        public void Uninitialize()
        {
        }
    }
}
