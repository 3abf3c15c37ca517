/*
 * Options page that edits a CalDav account configuration and, when an account is given, its
 * default folders and delegation. The constructor copies the configuration into the designer's
 * controls. It hides the folder rows that the account's allowed folder types exclude, and hides
 * the delegation group when the account does not support delegation. While the page is open,
 * Username, Password and DavOptions changes on the configuration are mirrored into the form.
 * Folder picks stay in fields until Close with OK compares the whole form to the configuration
 * and, only if something differs, takes the account offline, writes the values back and may bring
 * it online again. AccountConfiguration builds a separate configuration from the form without
 * touching the stored one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Protocols.CalDav.Resources;
using CalDav_base = RenriVel.Resources.Protocols.CalDav_base;
using RenriVel.Protocols.Common;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Schedule;

namespace RenriVel.Protocols.CalDav
{
    partial class OptionsControl : RenriVel.Common.UI.OptionsControl, RenriVel.UI.Controls.IAccountConfigurationSource
    {
        /// <summary>
        /// Null is accepted here: the constructor and Close check for it, and a null account leaves
        /// the folder and delegation groups hidden.
        /// </summary>
        private CalDavAccount account;
        private CalDavAccountConfiguration accountConfiguration;
        /// <summary>
        /// Current folder selections, seeded from the configured paths and replaced by the picker
        /// buttons; null means no folder, shown as an empty text and saved as a null path.
        /// </summary>
        private Folder defaultCalendarFolder;
        private Folder defaultTaskFolder;
        private Folder defaultContactFolder;

        public OptionsControl(CalDavAccountConfiguration accountConfiguration, CalDavAccount account)
        {
            InitializeComponent();

            this.account = account;
            this.accountConfiguration = accountConfiguration;

            label_Url.Text = string.Format(CalDav_base.AddressTitle, accountConfiguration.ProtocolName);

            // Removed again in Close, whatever the dialog result.
            accountConfiguration.PropertyChanged += Configuration_PropertyChanged;

            text_Location.Text = accountConfiguration.Host;

            // Setting Checked raises radio_Authentication_CheckChanged, which enables or disables
            // the login fields. A model not listed leaves every radio unchecked, and Close then
            // reads the form as UseAccountDefaults.
            switch (accountConfiguration.AccountCredentialsModel) {
                case CredentialsModelTypes.Anonymous:
                    radio_Anonymous.Checked = true;
                    break;
                case CredentialsModelTypes.UseBindingAccount:
                    radio_UseIdentityCredentials.Checked = true;
                    break;
                case CredentialsModelTypes.UseAccountDefaults:
                    radio_UseAccountCredentials.Checked = true;
                    break;
            }

            text_LoginName.Text = accountConfiguration.Username;
            text_Password.Text = accountConfiguration.Password;

            // Without a binding configuration the identity option is hidden.
            if (accountConfiguration.BindingConfigurationUID == null)
                radio_UseIdentityCredentials.Visible = false;

            // Turns true when at least one of the three folder types is allowed; with a null
            // account it stays false and the whole folders group is hidden.
            var isVisible = false;
            if (account != null) {
                // The folder is looked up even when its type is not allowed, so Close still
                // compares the configured path against this folder's path.
                defaultCalendarFolder = Program.AccountManager.GetFolder(accountConfiguration.DefaultCalendarPath);
                // AllowedFolderTypes is tested as a bit flag set, one bit per folder type.
                if ((account.AllowedFolderTypes & (FolderType.Event)) != 0) {
                    text_DefaultCalendar.Text = GetFolderDisplayPath(defaultCalendarFolder);
                    isVisible = true;
                }
                else {
                    label_Calendar.Visible = false;
                    text_DefaultCalendar.Visible = false;
                    button_SelectCalendar.Visible = false;
                }

                defaultTaskFolder = Program.AccountManager.GetFolder(accountConfiguration.DefaultTasksPath);
                if ((account.AllowedFolderTypes & (FolderType.Task)) != 0) {
                    text_DefaultTasks.Text = GetFolderDisplayPath(defaultTaskFolder);
                    isVisible = true;
                }
                else {
                    label_Task.Visible = false;
                    text_DefaultTasks.Visible = false;
                    button_SelectTasks.Visible = false;
                }

                defaultContactFolder = Program.AccountManager.GetFolder(accountConfiguration.DefaultContactsPath);
                if ((account.AllowedFolderTypes & (FolderType.Contact)) != 0) {
                    text_DefaultContacts.Text = GetFolderDisplayPath(defaultContactFolder);
                    isVisible = true;
                }
                else {
                    label_Contact.Visible = false;
                    text_DefaultContacts.Visible = false;
                    button_SelectContacts.Visible = false;
                }
            }

            if (!isVisible)
                group_Folders.Visible = false;

            // Short-circuits so a null account hides the group without reading SupportsDelegation.
            group_Delegation.Visible = account != null && account.SupportsDelegation;
        }

        /// <summary>
        /// Alignment of the location and credentials tables is redone once the control exists and
        /// again on every font change, since the font alters text sizes.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            AlignTableLayoutPanels(tableLayoutPanel1, tableLayoutPanel2);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            AlignTableLayoutPanels(tableLayoutPanel1, tableLayoutPanel2);
        }

        /// <summary>
        /// The update is handed to Marshalling.SafeBeginInvoke with this control instead of being
        /// applied directly. Property names are matched exactly; any other name changes nothing.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
                                     {
                                         if (e.PropertyName.Equals("Username"))
                                             text_LoginName.Text = accountConfiguration.Username;
                                         else if (e.PropertyName.Equals("Password"))
                                             text_Password.Text = accountConfiguration.Password;
                                         else if (e.PropertyName.Equals("DavOptions"))
                                             group_Delegation.Visible = account.SupportsDelegation;
                                     }));
        }

        /// <summary>
        /// Unsubscribes first so later configuration changes no longer touch a closed page; only
        /// DialogResult.OK writes anything back.
        /// </summary>
        public override void Close(DialogResult result)
        {
            accountConfiguration.PropertyChanged -= Configuration_PropertyChanged;

            if (result == DialogResult.OK)
            {
                // Anonymous wins, then identity credentials; any other state, including none
                // checked, maps to UseAccountDefaults.
                var credentialsModel = radio_Anonymous.Checked
                    ? CredentialsModelTypes.Anonymous
                    : (radio_UseIdentityCredentials.Checked
                           ? CredentialsModelTypes.UseBindingAccount
                           : CredentialsModelTypes.UseAccountDefaults);

                var defaultCalendarPath = defaultCalendarFolder == null ? null : defaultCalendarFolder.Path;
                var defaultTasksPath = defaultTaskFolder == null ? null : defaultTaskFolder.Path;
                var defaultContactsPath = defaultContactFolder == null ? null : defaultContactFolder.Path;

                // Nothing is written and the online state is left alone unless at least one value
                // differs. PasswordIsSet is compared against whether the password box is
                // non-empty, so an empty box expects false.
                if (accountConfiguration.Host != text_Location.Text ||
                    accountConfiguration.AccountCredentialsModel != credentialsModel ||
                    accountConfiguration.Username != text_LoginName.Text ||
                    accountConfiguration.Password != text_Password.Text ||
                    accountConfiguration.PasswordIsSet != !string.IsNullOrEmpty(text_Password.Text) ||
                    accountConfiguration.DefaultCalendarPath != defaultCalendarPath ||
                    accountConfiguration.DefaultTasksPath != defaultTasksPath ||
                    accountConfiguration.DefaultContactsPath != defaultContactsPath
                   )
                {
                    // GetOnlineState fills reason even when it returns false, and the account is
                    // brought back later only if it was online here or that reason is
                    // BrokenConnection.
                    var online = false;
                    var reason = default(OfflineReason);
                    if (account != null && account.GetOnlineState(out reason))
                    {
                        account.GoOffline(OfflineReason.User);
                        online = true;
                    }

                    // Only host or username changes clear it; a new password or credentials model
                    // alone keeps the stored PrincipalUri.
                    if (accountConfiguration.Host != text_Location.Text ||
                        accountConfiguration.Username != text_LoginName.Text)
                    {
                        // Clear discover state
                        accountConfiguration.PrincipalUri = null;
                    }

                    accountConfiguration.Host = text_Location.Text;
                    accountConfiguration.AccountCredentialsModel = credentialsModel;
                    accountConfiguration.Username = text_LoginName.Text;
                    accountConfiguration.Password = text_Password.Text;
                    accountConfiguration.PasswordIsSet = !string.IsNullOrEmpty(text_Password.Text);

                    // Default folders are not assigned on the configuration here but pushed
                    // through the account as user-set paths, and only when changed and non-null,
                    // so clearing a selection never calls UpdateDefaultPath.
                    if (account != null) {
                        if (accountConfiguration.DefaultCalendarPath != defaultCalendarPath && defaultCalendarPath != null)
                            account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.UserSet, defaultCalendarPath);

                        if (accountConfiguration.DefaultTasksPath != defaultTasksPath && defaultTasksPath != null)
                            account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.UserSet, defaultTasksPath);

                        if (accountConfiguration.DefaultContactsPath != defaultContactsPath && defaultContactsPath != null)
                            account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.UserSet, defaultContactsPath);
                    }

                    if (account != null) {
                        // The account comes back online if it was online before the edit. It also
                        // comes back if it was offline because its connection failed, so a
                        // corrected setting gets retried. Offline for any other reason, such as by
                        // the user, it stays offline.
                        if (online || reason == OfflineReason.BrokenConnection)
                            account.GoOnline();
                    }
                }
            }
        }

        /// <summary>
        /// Handlers are accepted and dropped, so subscribers are never called.
        /// </summary>
        public event EventHandler AccountChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Builds a new configuration from what the form shows now; PrincipalUri is left null, and
        /// only Priority, EnableLog and ConfigurationUID come from the stored configuration. Folder
        /// selections are not included.
        /// </summary>
        public IAccountConfiguration AccountConfiguration
        {
            get
            {
                var credentialsModel = radio_Anonymous.Checked 
                    ? CredentialsModelTypes.Anonymous
                    : (radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults);

                return new Protocols.CalDav.CalDavAccountConfiguration(string.Empty, 
                                                                       new CredentialsConfiguration(SecretType.Password, text_LoginName.Text, Sensitive.From(text_Password.Text), !string.IsNullOrEmpty(text_Password.Text)), 
                                                                       true, 
                                                                       text_Location.Text, 
                                                                       credentialsModel, 
                                                                       new NotificationSettingCollection(), 
                                                                       accountConfiguration.Priority)
                               {
                                   PrincipalUri = null,
                                   EnableLog = accountConfiguration.EnableLog,
                                   ConfigurationUID = accountConfiguration.ConfigurationUID,
                               };
            }
        }

        /// <summary>
        /// Reloads the radios, login, password and host from this control's stored configuration,
        /// not from the argument. Unlike the constructor, an unknown credentials model throws
        /// NotImplementedException here.
        /// </summary>
        public void ApplyChanges(IAccountConfiguration accountConfigurations)
        {
            var config = accountConfiguration;

            switch ((config.AccountCredentialsModel))
            {
                case CredentialsModelTypes.Anonymous:
                    radio_Anonymous.Checked = true;
                    break;
                case CredentialsModelTypes.UseAccountDefaults:
                    radio_UseAccountCredentials.Checked = true;
                    break;
                case CredentialsModelTypes.UseBindingAccount:
                    radio_UseIdentityCredentials.Checked = true;
                    break;
                default:
                    throw new NotImplementedException();
            }

            text_LoginName.Text = config.Username;
            text_Password.Text = config.Password;

            text_Location.Text = config.Host;
        }

        /// <summary>
        /// Accepts only absolute URIs whose scheme is http or https; relative text or another
        /// scheme shows a warning and returns false.
        /// </summary>
        public override bool ValidateInput()
        {
            Uri uri;
            if (!Uri.TryCreate(text_Location.Text, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) {
                RenriVel.Common.UI.MessageBox.Show(Forms.PleaseEnterValidCalDavUrl, Forms.InputValidation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shared by all three radios, so it runs for both the radio being unchecked and the one
        /// being checked; the login fields are editable only for account credentials.
        /// </summary>
        private void radio_Authentication_CheckChanged(object sender, EventArgs e)
        {
            text_LoginName.Enabled = radio_UseAccountCredentials.Checked;
            text_Password.Enabled = radio_UseAccountCredentials.Checked;
        }

        /// <summary>
        /// A cancelled or rejected pick keeps the previous folder; the choice is only held in
        /// memory until Close saves it.
        /// </summary>
        private void button_SelectCalendar_Click(object sender, EventArgs e)
        {
            Folder folder;
            if (CommonOperations.ShowDefaultFolderDialog(TopLevelControl, account, defaultCalendarFolder, (FolderType.Event), RenriVel.Resources.Accounts_base.TheFolderYouSelectedDoesnt, out folder)) {
                defaultCalendarFolder = folder;
                text_DefaultCalendar.Text = GetFolderDisplayPath(defaultCalendarFolder);
            }
        }

        private void button_SelectTask_Click(object sender, EventArgs e)
        {
            Folder folder;
            if (CommonOperations.ShowDefaultFolderDialog(TopLevelControl, account, defaultTaskFolder, FolderType.Task, RenriVel.Resources.Accounts_base.TheFolderYouSelectedDoesntTask, out folder))
            {
                defaultTaskFolder = folder;
                text_DefaultTasks.Text = GetFolderDisplayPath(defaultTaskFolder);
            }
        }

        private void button_SelectContact_Click(object sender, EventArgs e)
        {
            Folder folder;
            if (CommonOperations.ShowDefaultFolderDialog(TopLevelControl, account, defaultContactFolder, FolderType.Contact, RenriVel.Resources.Accounts_base.TheFolderYouSelectedDoesntContact, out folder)) {
                defaultContactFolder = folder;
                text_DefaultContacts.Text = GetFolderDisplayPath(defaultContactFolder);
            }
        }

        /// <summary>
        /// Strips the account folder's display path prefix: with an account path of "/Acc" and a
        /// folder path of "/Acc/Calendar", four characters are removed, giving "/Calendar". Null
        /// gives an empty string.
        /// </summary>
        private static string GetFolderDisplayPath(Folder folder)
        {
            return folder == null ? string.Empty : folder.DisplayPath.Substring(folder.AccountFolder.DisplayPath.Length);
        }

        /// <summary>
        /// The dialog is modal over this control and is disposed when it closes.
        /// </summary>
        private void buttonDelegationShow_Click(object sender, EventArgs e)
        {
            using (var dlg = new FormDelegation(account)) {
                dlg.ShowDialog(this);
            }
        }
    }
}
