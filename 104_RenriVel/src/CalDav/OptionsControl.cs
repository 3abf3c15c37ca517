/*
 * A Windows Forms options page that edits an account's server address, credential model, default
 * calendar, task and contact folders, and its enabled flag. The constructor and ApplyChanges fill
 * the controls from an account configuration. The chosen folders are kept in fields rather than
 * read back from their read-only text boxes. Close with OK compares the controls against the
 * stored configuration, writes them back only if something differs, then reloads the account.
 * GetDummyAccount builds a separate account from the current unsaved input. The subscription to
 * configuration changes made in the constructor must be removed in Close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.UI;
using RenriVel.UI.Controls;

namespace RenriVel.CalDav
{
	internal class OptionsControl : RenriVel.Accounts.OptionsControl
	{
		private CalDavAccount account;
		/// <summary>
		/// The selected default folders; null means none, and Close and GetDummyAccount turn null
		/// into a null path.
		/// </summary>
		private Folder defaultCalendarFolder;
		private Folder defaultTaskFolder;
		private Folder defaultContactFolder;
		/// <summary>
		/// Enabled state as last loaded from configuration; Close uses it so that an account that
		/// was disabled counts as wanting to go online after saving.
		/// </summary>
		private bool wasEnabled;

		private IContainer components;
		private SeparatorBox group_Server_Authentication;
		private TextBoxEx text_Password;
		private Label label_Password;
		private TextBoxEx text_LoginName;
		private Label label_LoginName;
		private SeparatorBox group_Server_CalDAVLocation;
		private TextBoxEx text_Location;
		private Label label_Url;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private FlowLayoutPanel flowLayoutPanel1;
		private RadioButton radio_Anonymous;
		private RadioButton radio_UseIdentityCredentials;
		private RadioButton radio_UseAccountCredentials;
		private SeparatorBox group_Folders;
		private TableLayoutPanel tableLayoutPanel3;
		private TextBoxEx text_DefaultCalendar;
		private Label label_Calendar;
		private Button button_SelectCalendar;
		private CheckBox check_EnableService;
		private TextBoxEx text_DefaultContacts;
		private Label label_Contact;
		private Label label_Task;
		private Button button_SelectTasks;
		private Button button_SelectContacts;
		private TextBoxEx text_DefaultTasks;
		private Button button_DelegationShow;
		private GroupBox group_Delegation;
		private TableLayoutPanel tableLayoutPanel4;
		private Label label_AccountsICanAccess;
		private Label label_ChangeDelegation;
		private Button button_DelegationEdit;
		
		#region Initializing
		/// <summary>
		/// The order matters: controls must exist before they are filled, and the enabled checkbox
		/// is set last so refreshEnabled sees its final value.
		/// </summary>
		public OptionsControl(CalDavAccount account)
		{
			InitializeComponent();
			this.account = account;
			label_Url.Text = string.Format(Resources.Protocols.CalDav_base.AddressTitle, account.ProtocolName);
			// This handler stays attached until Close removes it.
			account.Configuration.PropertyChanged += Configuration_PropertyChanged;
			
			text_Location.Text = account.CalDavConfiguration.Host;
			switch (account.CalDavConfiguration.AccountCredentialsModel)
			{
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

			text_LoginName.Text = account.CalDavConfiguration.Username;
			text_Password.Text = account.CalDavConfiguration.Password;
			// With no binding account, the identity option is hidden, but it is still checked
			// above if the stored model asks for it.
			if (account.BindingAccount == null)
			{
				radio_UseIdentityCredentials.Visible = false;
			}

			bool anyFolderEnabled = false;
			// Each folder is resolved even when its row is hidden, so Close still has a path to
			// compare with the stored one.
			defaultCalendarFolder = Folder.GetFolder(account.CalDavConfiguration.DefaultCalendarPath);
			if ((account.AllowedFolderTypes & FolderType.Event) != 0)
			{
				text_DefaultCalendar.Text = GetFolderDisplayPath(defaultCalendarFolder);
				anyFolderEnabled = true;
			}
			else
			{
				label_Calendar.Visible = false;
				text_DefaultCalendar.Visible = false;
				button_SelectCalendar.Visible = false;
			}

			defaultTaskFolder = Folder.GetFolder(account.CalDavConfiguration.DefaultTasksPath);
			if ((account.AllowedFolderTypes & FolderType.Task) != 0)
			{
				text_DefaultTasks.Text = GetFolderDisplayPath(defaultTaskFolder);
				anyFolderEnabled = true;
			}
			else
			{
				label_Task.Visible = false;
				text_DefaultTasks.Visible = false;
				button_SelectTasks.Visible = false;
			}

			defaultContactFolder = Folder.GetFolder(account.CalDavConfiguration.DefaultContactsPath);
			if ((account.AllowedFolderTypes & FolderType.Contact) != 0)
			{
				text_DefaultContacts.Text = GetFolderDisplayPath(defaultContactFolder);
				anyFolderEnabled = true;
			}
			else
			{
				label_Contact.Visible = false;
				text_DefaultContacts.Visible = false;
				button_SelectContacts.Visible = false;
			}

			// The whole folders group is hidden when none of the three folder types is allowed.
			if (!anyFolderEnabled)
			{
				group_Folders.Visible = false;
			}
			
			group_Delegation.Visible = this.account.SupportsDelegation;

			check_EnableService.Checked = account.Configuration.Enabled;
			wasEnabled = account.Configuration.Enabled;
			// Setting Checked fires the CheckedChanged handler only when the value changes from
			// the designer default, so refreshEnabled is also called here directly.
			refreshEnabled();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			AlignTableLayoutPanels(new TableLayoutPanel[] { tableLayoutPanel1, tableLayoutPanel2 });
		}
		#endregion
		
		#region Event handling
		
		private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The update is posted through Marshaling.SafeBeginInvoke instead of running inline.
			// The control is then touched on its own UI thread.
			Marshaling.SafeBeginInvoke(this, new MethodInvoker(() =>
			{
				// Only Username, Password and DavOptions are handled; any other property name is
				// ignored.
				if (e.PropertyName.Equals("Username"))
				{
					text_LoginName.Text = this.account.Configuration.Username;
				}
				else if (e.PropertyName.Equals("Password"))
				{
					text_Password.Text = this.account.Configuration.Password;
				}
				else if (e.PropertyName.Equals("DavOptions"))
				{
					group_Delegation.Visible = this.account.SupportsDelegation;
				}
			}), new object[0]);
		}
		
		#endregion
		
		#region Overrides of OptionsControl

		public override void Close(DialogResult result)
		{
			// The handler is removed for every result, including Cancel, before any settings are
			// written.
			account.Configuration.PropertyChanged -= Configuration_PropertyChanged;
			if (result == DialogResult.OK)
			{
				// Radio precedence is Anonymous, then identity, then account credentials. If no
				// radio is checked, the result is UseAccountDefaults.
				CredentialsModelTypes newCredentialsModel =
					(radio_Anonymous.Checked ? CredentialsModelTypes.Anonymous :
						(radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount
							     : CredentialsModelTypes.UseAccountDefaults));

				string defaultCalendarPath = defaultCalendarFolder == null ? null : defaultCalendarFolder.Path;
				string defaultTaskPath = defaultTaskFolder == null ? null : defaultTaskFolder.Path;
				string defaultContactPath = defaultContactFolder == null ? null : defaultContactFolder.Path;

				// Any single difference triggers the full save-and-reload below. For example,
				// toggling only the enable checkbox makes this true. PasswordIsSet is compared
				// with whether the password box is non-empty.
				bool settingsHaveChanged =
					account.CalDavConfiguration.Host != text_Location.Text
					|| account.CalDavConfiguration.AccountCredentialsModel != newCredentialsModel
					|| account.CalDavConfiguration.Username != text_LoginName.Text
					|| account.CalDavConfiguration.Password != text_Password.Text
					|| account.CalDavConfiguration.PasswordIsSet != !string.IsNullOrEmpty(text_Password.Text)
					|| account.CalDavConfiguration.DefaultCalendarPath != defaultCalendarPath
					|| account.CalDavConfiguration.DefaultTasksPath != defaultTaskPath
					|| account.CalDavConfiguration.DefaultContactsPath != defaultContactPath
					|| account.Configuration.Enabled != check_EnableService.Checked;

				if (settingsHaveChanged)
				{
					if (account.CalDavConfiguration.Host != text_Location.Text
					    || account.CalDavConfiguration.Username != text_LoginName.Text)
					{
						//reset principalUri only if change host or login name
						account.CalDavConfiguration.PrincipalUri = null;
					}
					account.CalDavConfiguration.Host = text_Location.Text;
					account.CalDavConfiguration.AccountCredentialsModel = newCredentialsModel;
					account.CalDavConfiguration.Username = text_LoginName.Text;
					account.CalDavConfiguration.Password = text_Password.Text;
					account.CalDavConfiguration.PasswordIsSet = !string.IsNullOrEmpty(text_Password.Text);
						
					// A default path is written only when it changed and is not null, so a null
					// selection never overwrites a stored path.
					if (account.CalDavConfiguration.DefaultCalendarPath != defaultCalendarPath && defaultCalendarPath != null)
					{
						account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.UserSet, defaultCalendarPath);
					}
					if (account.CalDavConfiguration.DefaultTasksPath != defaultTaskPath && defaultTaskPath != null)
					{
						account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.UserSet, defaultTaskPath);
					}
					if (account.CalDavConfiguration.DefaultContactsPath != defaultContactPath && defaultContactPath != null)
					{
						account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.UserSet, defaultContactPath);
					}

					account.Configuration.Enabled = check_EnableService.Checked;
						
					// This is captured before GoOffline, which can change IsOnline. For example,
					// an account that was disabled gives true even if it is currently offline. An
					// enabled account that was offline gives false and stays offline.
					bool isOnline = account.IsOnline || wasEnabled == false;

					// Offline, unload, then load, so the account restarts from the configuration
					// just written.
					account.GoOffline(OfflineReason.ConfigurationChanged);
					account.Unload();
					account.Load();
						
					// Going online also requires the global AccountManager to be online.
					if (isOnline && AccountManager.Instance.Online)
					{
						account.GoOnline();
					}
				}
			}
		}

		/// <summary>
		/// Builds a new account from the current, unsaved controls. It has an empty account id, a
		/// fresh notification collection, and the real account's priority.
		/// </summary>
		public override IAccount GetDummyAccount()
		{
			CredentialsModelTypes newCredentialsModel =
				(radio_Anonymous.Checked ? CredentialsModelTypes.Anonymous :
					(radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount
						     : CredentialsModelTypes.UseAccountDefaults));
			var dummy = new CalDavAccount(new RenriVel.CalDav.Db.CalDavAccountConfiguration(
			                      	string.Empty, //accountId,
			                      	text_LoginName.Text,
			                      	text_Password.Text,
			                      	string.IsNullOrEmpty(text_Password.Text) == false,
			                      	check_EnableService.Checked,
			                      	text_Location.Text,
			                      	newCredentialsModel, new NotificationSettingCollection(), account.Priority));

			dummy.CalDavConfiguration.PrincipalUri = null;
			// EnableLog is copied from the real account's configuration because the constructor
			// call takes no such argument.
			dummy.CalDavConfiguration.EnableLog = account.Configuration.EnableLog;

			string defaultCalendarPath = defaultCalendarFolder == null ? null : defaultCalendarFolder.Path;
			// Unlike Close, paths are passed here even when null.
			dummy.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.UserSet, defaultCalendarPath);
				
			string defaultTaskPath = defaultTaskFolder == null ? null : defaultTaskFolder.Path;
			dummy.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.UserSet, defaultTaskPath);
				
			string defaultContactPath = defaultContactFolder == null ? null : defaultContactFolder.Path;
			dummy.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.UserSet, defaultContactPath);

			return dummy;
		}

		/// <summary>
		/// The cast throws InvalidCastException if the account is not a CalDavAccount. Unlike the
		/// constructor, this leaves the visibility of rows, groups and the identity option
		/// unchanged.
		/// </summary>
		public override void ApplyChanges(IAccount account)
		{
			base.ApplyChanges (account);
			
			CalDavAccount sp = (CalDavAccount)account;
			ICalDavAccountConfiguration cfg = sp.CalDavConfiguration;
			switch (cfg.AccountCredentialsModel)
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
			}
			text_LoginName.Text = cfg.Username;
			text_Password.Text = cfg.Password;
			
			defaultCalendarFolder = Folder.GetFolder(cfg.DefaultCalendarPath);
			text_DefaultCalendar.Text = GetFolderDisplayPath(defaultCalendarFolder);

			defaultTaskFolder = Folder.GetFolder(cfg.DefaultTasksPath);
			text_DefaultTasks.Text = GetFolderDisplayPath(defaultTaskFolder);

			defaultContactFolder = Folder.GetFolder(cfg.DefaultContactsPath);
			text_DefaultContacts.Text = GetFolderDisplayPath(defaultContactFolder);
			
			check_EnableService.Checked = cfg.Enabled;
			// wasEnabled is reset so a later Close measures against the configuration just
			// applied.
			wasEnabled = cfg.Enabled;
			
			text_Location.Text = cfg.Host;
			refreshEnabled();
		}
		
		#endregion
		
		#region Input validation
		/// <summary>
		/// Accepts only an absolute URI whose scheme is http or https. A bare host name without a
		/// scheme, or an ftp address, shows the warning and returns false.
		/// </summary>
		public override bool ValidateInput()
		{
			Uri u;
			if (Uri.TryCreate(text_Location.Text, UriKind.Absolute, out u) == false
			    || (u.Scheme != "http" && u.Scheme != "https"))
			{
				MessageBox.Show(Resources.UI.Forms.PleaseEnterValidCalDavUrl, Resources.UI.Forms.InputValidation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Login name and password are editable only with account credentials. Switching radios
		/// raises this twice, once for the radio being unchecked and once for the one being
		/// checked, so OnChanged fires twice.
		/// </summary>
		private void radio_Authentication_CheckChanged(object sender, EventArgs e)
		{
			text_LoginName.Enabled = radio_UseAccountCredentials.Checked;
			text_Password.Enabled = radio_UseAccountCredentials.Checked;
			OnChanged(e);
		}

		/// <summary>
		/// If the dialog returns false, the field and text stay unchanged and no change is
		/// reported.
		/// </summary>
		private void button_SelectCalendar_Click(object sender, EventArgs e)
		{
			Folder folder;
			if (CalDavAccount.ShowDefaultFolderDialog(this.TopLevelControl, account,
			                                          defaultCalendarFolder, FolderType.Event,
			                                          RenriVel.Resources.Protocols.CalDav_base.TheFolderYouSelectedDoesnt,
			                                          out folder))
			{
				defaultCalendarFolder = folder;
				text_DefaultCalendar.Text = GetFolderDisplayPath(defaultCalendarFolder);
				OnChanged(new EventArgs());
			}
		}

		private void button_SelectTask_Click(object sender, EventArgs e)
		{
			Folder folder;
			if (CalDavAccount.ShowDefaultFolderDialog(this.TopLevelControl, account, defaultTaskFolder,
			        FolderType.Task, Resources.Protocols.CalDav_base.TheFolderYouSelectedDoesntTask, out folder))
			{
				defaultTaskFolder = folder;
				text_DefaultTasks.Text = GetFolderDisplayPath(defaultTaskFolder);
				OnChanged(new EventArgs());
			}
		}

		private void button_SelectContact_Click(object sender, EventArgs e)
		{
			Folder folder;
			if (CalDavAccount.ShowDefaultFolderDialog(this.TopLevelControl, account,
			                                          defaultContactFolder, FolderType.Contact,
			                                          RenriVel.Resources.Protocols.CalDav_base.TheFolderYouSelectedDoesntContact,
			                                          out folder))
			{
				defaultContactFolder = folder;
				text_DefaultContacts.Text = GetFolderDisplayPath(defaultContactFolder);
				OnChanged(new EventArgs());
			}
		}

		/// <summary>
		/// Greys out or restores the groups, then raises both the enabled-state and general change
		/// notifications.
		/// </summary>
		private void check_EnabledService_CheckedChanged(object sender, EventArgs e)
		{
			refreshEnabled();
			OnIsEnabledChanged(new IsEnabledChangedEventArgs(check_EnableService.Checked));
			OnChanged(e);
		}

		/// <summary>
		/// The checkbox itself stays enabled so the user can turn the service back on.
		/// </summary>
		private void refreshEnabled()
		{
			group_Folders.Enabled = check_EnableService.Checked;
			group_Server_Authentication.Enabled = check_EnableService.Checked;
			group_Server_CalDAVLocation.Enabled = check_EnableService.Checked;
			group_Delegation.Enabled = check_EnableService.Checked;
		}

		/// <summary>
		/// Strips the account folder's display path from the front. For example,
		/// "/Acct/Calendars/Work" under an account folder "/Acct" becomes "/Calendars/Work". A null
		/// folder gives an empty string.
		/// </summary>
		private static string GetFolderDisplayPath(Folder folder)
		{
			if (folder == null)
			{
				return string.Empty;
			}

			return folder.DisplayPath.Substring(folder.AccountFolder.DisplayPath.Length);
		}

		#region Properties
		/// <summary>
		/// Setting a different value fires the checkbox's CheckedChanged handler, with all its
		/// notifications.
		/// </summary>
		public override bool IsEnabled
		{
			get { return check_EnableService.Checked; }
			set {check_EnableService.Checked = value;}
		}
		#endregion

		#region Event handling

		/// <summary>
		/// Shared TextChanged handler for the location, login name and password boxes.
		/// </summary>
		private void inputValueChanged(object sender, EventArgs e)
		{
			OnChanged(e);
		}

		/// <summary>
		/// The delegation form is modal and is disposed when it closes.
		/// </summary>
		private void buttonDelegationShow_Click(object sender, EventArgs e)
		{
			using (var delegationForm = new FormDelegation(account))
			{
				delegationForm.ShowDialog(this);
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Disposes designer components, then lets the base class dispose the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout: texts and positions come from the resource file, layout is
		/// suspended while controls are added, and the three folder text boxes are read-only.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsControl));
			group_Server_Authentication = new SeparatorBox();
			tableLayoutPanel2 = new TableLayoutPanel();
			label_LoginName = new Label();
			label_Password = new Label();
			text_Password = new TextBoxEx();
			text_LoginName = new TextBoxEx();
			flowLayoutPanel1 = new FlowLayoutPanel();
			radio_Anonymous = new RadioButton();
			radio_UseIdentityCredentials = new RadioButton();
			radio_UseAccountCredentials = new RadioButton();
			group_Server_CalDAVLocation = new SeparatorBox();
			tableLayoutPanel1 = new TableLayoutPanel();
			text_Location = new TextBoxEx();
			label_Url = new Label();
			group_Folders = new SeparatorBox();
			tableLayoutPanel3 = new TableLayoutPanel();
			text_DefaultContacts = new TextBoxEx();
			label_Contact = new Label();
			text_DefaultCalendar = new TextBoxEx();
			label_Calendar = new Label();
			button_SelectCalendar = new Button();
			label_Task = new Label();
			button_SelectTasks = new Button();
			button_SelectContacts = new Button();
			text_DefaultTasks = new TextBoxEx();
			check_EnableService = new CheckBox();
			button_DelegationShow = new Button();
			group_Delegation = new GroupBox();
			tableLayoutPanel4 = new TableLayoutPanel();
			label_AccountsICanAccess = new Label();
			label_ChangeDelegation = new Label();
			button_DelegationEdit = new Button();
			group_Server_Authentication.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			flowLayoutPanel1.SuspendLayout();
			group_Server_CalDAVLocation.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			group_Folders.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			group_Delegation.SuspendLayout();
			tableLayoutPanel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// group_Server_Authentication
			// 
			resources.ApplyResources(group_Server_Authentication, "group_Server_Authentication");
			group_Server_Authentication.Controls.Add(tableLayoutPanel2);
			group_Server_Authentication.Controls.Add(flowLayoutPanel1);
			group_Server_Authentication.Name = "group_Server_Authentication";
			group_Server_Authentication.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
			tableLayoutPanel2.Controls.Add(label_LoginName, 0, 0);
			tableLayoutPanel2.Controls.Add(label_Password, 0, 1);
			tableLayoutPanel2.Controls.Add(text_Password, 1, 1);
			tableLayoutPanel2.Controls.Add(text_LoginName, 1, 0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// label_LoginName
			// 
			resources.ApplyResources(label_LoginName, "label_LoginName");
			label_LoginName.Name = "label_LoginName";
			// 
			// label_Password
			// 
			resources.ApplyResources(label_Password, "label_Password");
			label_Password.Name = "label_Password";
			// 
			// text_Password
			// 
			resources.ApplyResources(text_Password, "text_Password");
			text_Password.Name = "text_Password";
			text_Password.TextChanged += inputValueChanged;
			// 
			// text_LoginName
			// 
			resources.ApplyResources(text_LoginName, "text_LoginName");
			text_LoginName.Name = "text_LoginName";
			text_LoginName.TextChanged += inputValueChanged;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
			flowLayoutPanel1.Controls.Add(radio_Anonymous);
			flowLayoutPanel1.Controls.Add(radio_UseIdentityCredentials);
			flowLayoutPanel1.Controls.Add(radio_UseAccountCredentials);
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// radio_Anonymous
			// 
			resources.ApplyResources(radio_Anonymous, "radio_Anonymous");
			flowLayoutPanel1.SetFlowBreak(radio_Anonymous, true);
			radio_Anonymous.Name = "radio_Anonymous";
			radio_Anonymous.TabStop = true;
			radio_Anonymous.UseVisualStyleBackColor = true;
			radio_Anonymous.CheckedChanged += radio_Authentication_CheckChanged;
			// 
			// radio_UseIdentityCredentials
			// 
			resources.ApplyResources(radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
			flowLayoutPanel1.SetFlowBreak(radio_UseIdentityCredentials, true);
			radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
			radio_UseIdentityCredentials.TabStop = true;
			radio_UseIdentityCredentials.UseVisualStyleBackColor = true;
			radio_UseIdentityCredentials.CheckedChanged += radio_Authentication_CheckChanged;
			// 
			// radio_UseAccountCredentials
			// 
			resources.ApplyResources(radio_UseAccountCredentials, "radio_UseAccountCredentials");
			flowLayoutPanel1.SetFlowBreak(radio_UseAccountCredentials, true);
			radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
			radio_UseAccountCredentials.TabStop = true;
			radio_UseAccountCredentials.UseVisualStyleBackColor = true;
			radio_UseAccountCredentials.CheckedChanged += radio_Authentication_CheckChanged;
			// 
			// group_Server_CalDAVLocation
			// 
			resources.ApplyResources(group_Server_CalDAVLocation, "group_Server_CalDAVLocation");
			group_Server_CalDAVLocation.Controls.Add(tableLayoutPanel1);
			group_Server_CalDAVLocation.Name = "group_Server_CalDAVLocation";
			group_Server_CalDAVLocation.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(text_Location, 1, 0);
			tableLayoutPanel1.Controls.Add(label_Url, 0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// text_Location
			// 
			resources.ApplyResources(text_Location, "text_Location");
			text_Location.Name = "text_Location";
			text_Location.TextChanged += inputValueChanged;
			// 
			// label_Url
			// 
			resources.ApplyResources(label_Url, "label_Url");
			label_Url.Name = "label_Url";
			// 
			// group_Folders
			// 
			resources.ApplyResources(group_Folders, "group_Folders");
			group_Folders.Controls.Add(tableLayoutPanel3);
			group_Folders.Name = "group_Folders";
			group_Folders.TabStop = false;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
			tableLayoutPanel3.Controls.Add(text_DefaultContacts, 1, 2);
			tableLayoutPanel3.Controls.Add(label_Contact, 0, 2);
			tableLayoutPanel3.Controls.Add(text_DefaultCalendar, 1, 0);
			tableLayoutPanel3.Controls.Add(label_Calendar, 0, 0);
			tableLayoutPanel3.Controls.Add(button_SelectCalendar, 2, 0);
			tableLayoutPanel3.Controls.Add(label_Task, 0, 1);
			tableLayoutPanel3.Controls.Add(button_SelectTasks, 2, 1);
			tableLayoutPanel3.Controls.Add(button_SelectContacts, 2, 2);
			tableLayoutPanel3.Controls.Add(text_DefaultTasks, 1, 1);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// text_DefaultContacts
			// 
			resources.ApplyResources(text_DefaultContacts, "text_DefaultContacts");
			text_DefaultContacts.Name = "text_DefaultContacts";
			text_DefaultContacts.ReadOnly = true;
			// 
			// label_Contact
			// 
			resources.ApplyResources(label_Contact, "label_Contact");
			label_Contact.Name = "label_Contact";
			// 
			// text_DefaultCalendar
			// 
			resources.ApplyResources(text_DefaultCalendar, "text_DefaultCalendar");
			text_DefaultCalendar.Name = "text_DefaultCalendar";
			text_DefaultCalendar.ReadOnly = true;
			// 
			// label_Calendar
			// 
			resources.ApplyResources(label_Calendar, "label_Calendar");
			label_Calendar.Name = "label_Calendar";
			// 
			// button_SelectCalendar
			// 
			resources.ApplyResources(button_SelectCalendar, "button_SelectCalendar");
			button_SelectCalendar.Name = "button_SelectCalendar";
			button_SelectCalendar.Click += button_SelectCalendar_Click;
			// 
			// label_Task
			// 
			resources.ApplyResources(label_Task, "label_Task");
			label_Task.Name = "label_Task";
			// 
			// button_SelectTasks
			// 
			resources.ApplyResources(button_SelectTasks, "button_SelectTasks");
			button_SelectTasks.Name = "button_SelectTasks";
			button_SelectTasks.Click += button_SelectTask_Click;
			// 
			// button_SelectContacts
			// 
			resources.ApplyResources(button_SelectContacts, "button_SelectContacts");
			button_SelectContacts.Name = "button_SelectContacts";
			button_SelectContacts.Click += button_SelectContact_Click;
			// 
			// text_DefaultTasks
			// 
			resources.ApplyResources(text_DefaultTasks, "text_DefaultTasks");
			text_DefaultTasks.Name = "text_DefaultTasks";
			text_DefaultTasks.ReadOnly = true;
			// 
			// check_EnableService
			// 
			resources.ApplyResources(check_EnableService, "check_EnableService");
			check_EnableService.Name = "check_EnableService";
			check_EnableService.UseVisualStyleBackColor = true;
			check_EnableService.CheckedChanged += check_EnabledService_CheckedChanged;
			// 
			// button_DelegationShow
			// 
			resources.ApplyResources(button_DelegationShow, "button_DelegationShow");
			button_DelegationShow.Name = "button_DelegationShow";
			button_DelegationShow.UseVisualStyleBackColor = true;
			button_DelegationShow.Click += buttonDelegationShow_Click;
			// 
			// group_Delegation
			// 
			resources.ApplyResources(group_Delegation, "group_Delegation");
			group_Delegation.Controls.Add(tableLayoutPanel4);
			group_Delegation.Name = "group_Delegation";
			group_Delegation.TabStop = false;
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
			tableLayoutPanel4.Controls.Add(button_DelegationShow, 1, 0);
			tableLayoutPanel4.Controls.Add(label_AccountsICanAccess, 0, 0);
			tableLayoutPanel4.Controls.Add(label_ChangeDelegation, 0, 1);
			tableLayoutPanel4.Controls.Add(button_DelegationEdit, 1, 1);
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// label_AccountsICanAccess
			// 
			resources.ApplyResources(label_AccountsICanAccess, "label_AccountsICanAccess");
			label_AccountsICanAccess.Name = "label_AccountsICanAccess";
			// 
			// label_ChangeDelegation
			// 
			resources.ApplyResources(label_ChangeDelegation, "label_ChangeDelegation");
			label_ChangeDelegation.Name = "label_ChangeDelegation";
			// 
			// button_DelegationEdit
			// 
			resources.ApplyResources(button_DelegationEdit, "button_DelegationEdit");
			button_DelegationEdit.Name = "button_DelegationEdit";
			button_DelegationEdit.UseVisualStyleBackColor = true;
			// 
			// OptionsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(group_Delegation);
			this.Controls.Add(group_Folders);
			this.Controls.Add(group_Server_Authentication);
			this.Controls.Add(group_Server_CalDAVLocation);
			this.Controls.Add(check_EnableService);
			this.Name = "OptionsControl";
			group_Server_Authentication.ResumeLayout(false);
			group_Server_Authentication.PerformLayout();
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			flowLayoutPanel1.ResumeLayout(false);
			flowLayoutPanel1.PerformLayout();
			group_Server_CalDAVLocation.ResumeLayout(false);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			group_Folders.ResumeLayout(false);
			group_Folders.PerformLayout();
			tableLayoutPanel3.ResumeLayout(false);
			tableLayoutPanel3.PerformLayout();
			group_Delegation.ResumeLayout(false);
			group_Delegation.PerformLayout();
			tableLayoutPanel4.ResumeLayout(false);
			tableLayoutPanel4.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
