/*
 * Shows and edits the properties of one folder in a tabbed dialog: general facts and display
 * flags, delegation, sharing ACLs, quota, offline synchronization, shared-account settings, and
 * repair or reclassification. The static ShowDialog builds the form. Its constructor fills the
 * General tab and removes every tab that does not apply. Only when the user confirms with OK are
 * the checkbox and reminder values written back to the folder, followed by SaveAcls, SaveOffline
 * and SaveSharedAccount. Sharing and quota data load asynchronously the first time their tab is
 * entered, with callbacks posted back to the captured synchronization context and skipped once
 * closing has cancelled them. ACL edits are buffered in accessControlEntries per principal and
 * sent only on save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Quota;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Forms;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.WebCal;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Controls;
using RenriVel.UI.Schedule;
using RenriVel.UI.Themes;

using MessageBox = RenriVel.Common.UI.MessageBox;
using BorderStyle = System.Windows.Forms.BorderStyle;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Form for folder properties
	/// </summary>
	public class FormFolderProperties : BorderlessBaseForm
	{
		/// <summary>
		/// The folder whose properties are shown; display values and most of the saved flags are
		/// read from and written to it.
		/// </summary>
		private readonly Folder folder;
		/// <summary>
		/// Folder returned by AccountUtils.GetSubstituteFolder for the folder and the requested
		/// type; ACL, quota, offline mode and repair synchronization act on it rather than on
		/// folder.
		/// </summary>
		private readonly Folder homeFolder;
		/// <summary>
		/// Created on the first entry to the Sharing tab, so the ACL is fetched only once. It is
		/// set back to null after a failed load so the next entry retries, and cancelled in
		/// OnFormClosing so a late callback leaves the closed form alone.
		/// </summary>
		private CancellationTokenSource aclCancellationTokenSource;
		/// <summary>
		/// Same lifecycle as the ACL source, but for the quota request started when the Quota tab
		/// is activated.
		/// </summary>
		private CancellationTokenSource quotaCancellationTokenSource;
		/// <summary>
		/// Principals shown in the principal grid, kept sorted by PrincipalComparer through the
		/// binary search in AddPrincipal.
		/// </summary>
		private BindableList<PrincipalReference> principals = new BindableList<PrincipalReference>();
		/// <summary>
		/// Working copy of the ACL. One principal can own several entries, such as the Grant and
		/// Deny pair written by SavePrivilegesFromUI.
		/// </summary>
		private List<AccessControlEntry> accessControlEntries = new List<AccessControlEntry>();
		/// <summary>
		/// ACL as first received from the server; on the sharing path, SaveAcls compares against it
		/// to find principals whose access must be revoked.
		/// </summary>
		private AccessControlList originalACL;
		/// <summary>
		/// Kept as a field so LoadAclUI can remove it and add it back only when the server allows
		/// deny entries.
		/// </summary>
		private DataGridColumn denyColumn;
		private BindableList<PrivilegeEntry> privilegeEntries = new BindableList<PrivilegeEntry>();
		/// <summary>
		/// Set by LoadAclUI; while it is null no ACL was loaded and SaveAcls does nothing.
		/// </summary>
		private PrivilegeMap privilegeMap;
		/// <summary>
		/// Principal whose privileges are currently shown in the privilege grid;
		/// SavePrivilegesFromUI writes the grid back to this principal before focus moves on.
		/// </summary>
		private PrincipalReference currentPrincipal;
		/// <summary>
		/// True once any principal's entries were rewritten or removed; SaveAcls sends the ACL only
		/// when it is set.
		/// </summary>
		private bool aclChanged = false;
		/// <summary>
		/// True when the privilege grid for the current principal was edited since
		/// LoadPrivilegesToUI. Each load clears it, so switching principals without edits leaves
		/// their entries untouched.
		/// </summary>
		private bool aceChanged = false;
		private Restrictions restrictions;
		private PrincipalComparer principalComparer;
		/// <summary>
		/// Set by the avatar control's change event so SaveSharedAccount writes the image only
		/// after a real change.
		/// </summary>
		private bool avatarChanged = false;
		private QuotaInformation[] quotaInformation = Array.Empty<QuotaInformation>();
		private LimitedSyncOptionsUIHelper limitedSyncHelper;
		/// <summary>
		/// Combo index remembered before raw sync forces the shared-account offline combo to its
		/// last entry; it is restored when raw sync is turned off.
		/// </summary>
		private int originalComboBoxOfflineSyncIndex;

		private System.ComponentModel.IContainer components;
		private TableLayoutPanelEx tablePanel_General;
		private RightAlignedLabel labelName;
		private ControlTextBox textName;
		private ControlTextBox textLocation;
		private RightAlignedLabel labelLocation;
		private ControlButton buttonOk;
		private ControlButton buttonCancel;
		private RightAlignedLabel labelType;
		private ControlTextBox textType;
		private RightAlignedLabel labelColor;
		private ColorPresetSelector colorPresetSelector1;
		private ControlDataGrid datagridPrivileges;
		private ControlDataGrid datagridPrincipals;
		private ComboBoxWithDataGrid comboBoxPrivilegeSet;
		private RightAlignedLabel labelPrivilegeSet;
		private ControlButton buttonPrincipalAdd;
		private ControlButton buttonPrincipalRemove;
		private TableLayoutPanelEx tableLayoutSynchronization;
		private ControlCheckBox checkSynchronize;
		private ControlCheckBox cbProcessReminders;
		private Panel separatorReminders;
		private Panel separatorColor;
		private RightAlignedLabel labelServerPath;
		private ControlTextBox textServerPath;
		private TableLayoutPanelEx tableLayoutQuota;
		private ControlWaiting controlWaitingAcl;
		private ControlWaiting controlWaitingQuota;
		private ControlCheckBox cbShowInHistory;
		private ControlCheckBox cbShowInAllContacts;
		private ControlCheckBox cbShowInCalendarTasks;
		private ControlCheckBox cbShowInToDo;
		private TableLayoutPanelEx tableLayoutPanel1;
		private LabelEx repairLabel;
		private ControlButton repairButton;
		private TableLayoutPanelEx tableLayoutPanel4;
		private ControlButton button_DelegationShow;
		private RightAlignedLabel label_AccountsICanAccess;
		private RightAlignedLabel label_ChangeDelegation;
		private ControlButton button_DelegationEdit;
		private RightAlignedLabel labelDefaultReminder;
		private ComboBoxReminderAdvance comboBoxReminderAdvance1;
		private TableLayoutPanelEx tableLayoutPanel2;
		private FlowLayoutPanelEx flowLayoutPanel1;
		private RightAlignedLabel labelDefaultMeetingDuration;
		private ComboBoxReminderAdvance comboBoxDefaultMeetingDuration;
		private RightAlignedLabel labelMessages;
		private RightAlignedLabel labelUnreadMessages;
		private RightAlignedLabel labelItems;
		private LabelEx labelMessagesCount;
		private LabelEx labelUnreadCount;
		private LabelEx labelItemsCount;
		private OkSaveCancelFlowLayoutPanel flowLayoutPanelButtons;
		private TableLayoutPanelEx tableLayoutPanel3;
		private ControlPanelTabSwitcher tabSwitcher;
		private SwitchPanel tabGeneral;
		private SwitchPanel tabAccount;
		private SwitchPanel tabDelegation;
		private SwitchPanel tabSharing;
		private SwitchPanel tabQuota;
		private SwitchPanel tabSynchronization;
		private SwitchPanel tabRepair;
		private ComboBoxReminderAdvance comboBoxDefaultTaskDuration;
		private RightAlignedLabel labelDefaultTaskDuration;
		private FlowLayoutPanel flowLayoutPanelDefaultReminder;
		private ComboBoxTaskReminderAdvance comboBoxTaskReminderAdvance;
		private TableLayoutPanelEx tableLayoutPanelEx3;
		private ComboBoxWithDataGrid comboBoxOfflineSync;
		private LabelEx labelEx1;
		private LabelEx reclassifyLabel;
		private ControlButton reclassifyButton;
		private TableLayoutPanelEx table_IdentityName;
		private RightAlignedLabel label_General_AccountName;
		private ControlTextBox text_IdentityName;
		private RightAlignedLabel label_General_Name;
		private ControlTextBox text_Name;
		private RightAlignedLabel label_General_Email;
		private ControlWithTextButton text_Email;
		private ControlChooseAccountAvatar controlChooseAccountAvatar;
		private SeparatorBox group_Server_Offline;
		private TableLayoutPanelEx tableLayoutPanelEx1;
		private RightAlignedLabel labelLimitedTimeSync;
		private ComboBoxWithDataGrid comboBoxLimitedTimeSync;
		private ControlCheckBox checkSharedAccountSynchronize;
		private TableLayoutPanelEx tableLayoutPanelEx2;
		private LabelEx labelEx2;
		private ComboBoxWithDataGrid comboBoxSharedAccountOfflineSync;
		private ControlCheckBox checkSyncRaw;
		private SeparatorBox group_Server_SpecialFolders;
		private TableLayoutPanelEx tableLayoutPanelEx4;
		private ControlCheckBox checkAutodetectFolderNames;
		private RightAlignedLabel labelSentName;
		private ControlTextBox textBoxSentName;
		private RightAlignedLabel labelDraftsName;
		private ControlTextBox textBoxDraftsName;
		private RightAlignedLabel labelTrashName;
		private ControlTextBox textBoxTrashName;
		private RightAlignedLabel labelJunkNames;
		private ControlTextBox textBoxJunkName;
		private RightAlignedLabel labelArchiveName;
		private ControlTextBox textBoxArchiveName;
		private TableLayoutPanelEx tableLayoutPanelAccount;
		private ControlCheckBox checkEnableHybridMode;

		/// <summary>
		/// Only builds the designer controls, leaving folder and homeFolder null.
		/// </summary>
		private FormFolderProperties()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the General tab from the folder and prunes the tab set. The remaining tabs are
		/// initialised here, except Sharing, whose columns are built in OnLoad and whose data loads
		/// on first entry.
		/// </summary>
		private FormFolderProperties(Folder folder, FolderType folderType)
			: base()
		{
			// initialize instance variables
			principals = new BindableList<PrincipalReference>();
			accessControlEntries = new List<AccessControlEntry>();
			privilegeEntries = new BindableList<PrivilegeEntry>();
			quotaInformation = Array.Empty<QuotaInformation>();

			// this call is required by the Windows Form Designer.
			InitializeComponent();

			// store the current folder as local variable
			this.folder = folder;

			homeFolder = RenriVel.Accounts.AccountUtils.GetSubstituteFolder(folder, folderType);
			
			// fill the text boxes with data
			this.textName.Text = folder.DisplayName;

			// For an account root, the location is the binding configuration UID (when there is
			// one) plus the folder name, each followed by a slash. A root named Work under UID u1
			// shows "u1/Work/".
			if ((folder.Type & FolderType.Root) != 0)
			{
				var bindingConfiguration = folder.Account.Configuration as IBindableAccountConfiguration;
				string bindingAccountUID = bindingConfiguration?.BindingConfigurationUID != null
					? $"{bindingConfiguration.BindingConfigurationUID}/"
					: string.Empty;

				this.textLocation.Text = $"{bindingAccountUID}{folder.Name}/";
			}
			else
			{
				// Walks the chain of IMAP binding accounts. Each pass overwrites the prefix, so
				// the name of the last IMAP account in the chain is the one prepended to the
				// display path.
				if (folder.Account is IBindableAccount bindableAccount && bindableAccount.BindingAccount is ImapAccount imapAccount)
				{
					string namespacePathPrefix = string.Empty;
					for (ImapAccount act = imapAccount; act != null; act = act.BindingAccount as ImapAccount)
					{
						namespacePathPrefix = act.Configuration.AccountName + "/";
					}

					this.textLocation.Text = namespacePathPrefix + folder.DisplayPath;
				}
				else
				{
					this.textLocation.Text = folder.DisplayPath;
				}
			}

			// The server path is shown only for physical, non-root folders of synchronizable
			// accounts; other folders hide both the label and the text box.
			if (folder.IsPhysical && ((folder.Type & FolderType.Root) == 0) && folder.Account is ISynchronizableAccount)
			{
				if (folder.Account is WebCalAccount)
				{
					// WebCal folders show their stored unique id instead of a path; a missing id
					// gives an empty box.
					textServerPath.Text = folder.dataObject.UniqueId?.ToString() ?? string.Empty;
				}
				else
				{
					if (folder.Account is ImapAccount imapAccount && imapAccount.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration multiArchiveConfiguration)
					{
						// Puts the namespace prefix of the archive configuration in front of the
						// relative path, which is computed as in the branch below.
						textServerPath.Text = string.Concat(multiArchiveConfiguration.Namespace?.Prefix, folder.Path.Substring((folder.AccountFolder?.Path?.Length + 1) ?? 0));
					}
					else
					{
						// Strips the account folder's path and one separator: with account path
						// "acct" and folder path "acct/Inbox/Sub", Substring(5) yields
						// "Inbox/Sub". With no account folder or path, the offset falls back to 0
						// and the whole path is shown.
						textServerPath.Text = folder.Path.Substring((folder.AccountFolder?.Path?.Length + 1) ?? 0);
					}
				}
			}
			else
			{
				this.textServerPath.Visible = labelServerPath.Visible = false;
			}

			// Collects one label per type flag in a fixed order, so a folder with both Mail and
			// Event shows "Mail, Event".
			List<string> types = new List<string>(5);

			if ((folder.Type & FolderType.Root) != 0)
			{
				types.Add("Account Root");
			}

			if ((folder.Type & FolderType.Mail) != 0)
			{
				types.Add("Mail");
			}

			if ((folder.Type & FolderType.Contact) != 0)
			{
				types.Add("Contact");
			}

			if ((folder.Type & FolderType.Event) != 0)
			{
				types.Add("Event");
			}

			if ((folder.Type & FolderType.Task) != 0)
			{
				types.Add("Task");
			}

			if ((folder.Type & FolderType.Note) != 0)
			{
				types.Add("Note");
			}

			this.textType.Text = string.Join(", ", types);

			// The trash folder can't be set to another color.
			bool isTrash = folder.SpecialType == SpecialFolderType.Trash;
			// Color is offered only for event folders other than the trash; ShowDialog writes the
			// color back only for event folders.
			if ((folder.Type & FolderType.Event) == 0 || isTrash)
			{
				// Hide color-related controls
				labelColor.Visible = false;
				colorPresetSelector1.Visible = false;
			}
			else
			{
				colorPresetSelector1.SelectedColor = UIUtils.GetFolderColor(folder, false);
			}

			// Only show Default Reminder controls when the folder is an event or task folder and not the trash folder
			if ((folder.Type & (FolderType.Event | FolderType.Task)) == 0 || isTrash)
			{
				cbProcessReminders.Visible = false;
				separatorReminders.Visible = false;
				labelDefaultReminder.Visible = false;
				labelDefaultMeetingDuration.Visible = false;
				labelDefaultTaskDuration.Visible = false;
				comboBoxReminderAdvance1.Visible = false;
				comboBoxTaskReminderAdvance.Visible = false;
				comboBoxDefaultMeetingDuration.Visible = false;
				comboBoxDefaultTaskDuration.Visible = false;
			}
			else
			{
				separatorColor.Visible = true;

				// The checkbox is the inverse of ExcludeFromReminders. Read-only folders still
				// show the values but disable editing them.
				cbProcessReminders.Checked = !folder.ExcludeFromReminders;
				cbProcessReminders.Enabled = comboBoxReminderAdvance1.Enabled = comboBoxTaskReminderAdvance.Enabled = comboBoxDefaultMeetingDuration.Enabled = !folder.IsReadOnly;

				// Event folders keep the meeting reminder and meeting duration controls; task
				// folders keep only the task reminder control. A folder carrying both flags takes
				// the event branch.
				if ((folder.Type & FolderType.Event) != 0)
				{
					// Accounts that report reminders as unsupported for events hide the default
					// reminder pair, although the value is still loaded into the hidden combo.
					if (folder.Account is ISchedulingAccount schedulingAccount &&
						schedulingAccount.UnsupportedEventFields.HasFlag(RenriVel.Schedule.Event.UnsupportedFields.Reminder))
					{
						// Hide "Default reminder" controls
						labelDefaultReminder.Visible = false;
						comboBoxReminderAdvance1.Visible = false;
					}

					comboBoxReminderAdvance1.SelectedAdvance = folder.DefaultReminderAdvance;

					// Hide "Default task Duration"
					comboBoxDefaultTaskDuration.Visible = false;
					labelDefaultTaskDuration.Visible = false;

					comboBoxDefaultMeetingDuration.SelectedAdvance = folder.DefaultMeetingLength;

					// Hide "New Task Reminder"
					comboBoxTaskReminderAdvance.Visible = false;
				}
				else
				{
					// Same check for task reminders. The separator is hidden too, because no
					// reminder row remains.
					if (folder.Account is ISchedulingAccount schedulingAccount &&
						schedulingAccount.UnsupportedTaskFields.HasFlag(RenriVel.Schedule.Task.UnsupportedFields.Reminder))
					{
						// Hide "Default reminder" controls
						labelDefaultReminder.Visible = false;
						comboBoxTaskReminderAdvance.Visible = false;
						separatorReminders.Visible = false;
					}

					comboBoxTaskReminderAdvance.SelectedAdvance = folder.DefaultTaskReminderAdvance;

					// Hide "Default task Duration"
					comboBoxDefaultTaskDuration.Visible = false;
					labelDefaultTaskDuration.Visible = false;

					// Hide "Default meeting Duration"
					comboBoxDefaultMeetingDuration.Visible = false;
					labelDefaultMeetingDuration.Visible = false;

					comboBoxDefaultTaskDuration.SelectedAdvance = folder.DefaultMeetingLength;

					// Hide "New Meeting Reminder"
					comboBoxReminderAdvance1.Visible = false;
				}
			}

			// Each Show-in checkbox is visible only for the matching folder types and starts as
			// the inverse of the folder's matching Exclude flag; ShowDialog writes the inverse
			// back under the same type tests.
			if ((folder.Type & (FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task)) == 0)
			{
				// Hide the "Show in To Do checkbox"
				cbShowInToDo.Visible = false;
			}
			else
			{
				cbShowInToDo.Checked = !folder.ExcludeFromToDo;
			}

			if ((folder.Type & FolderType.Task) == 0 || isTrash)
			{
				// Hide the "Show in calendar task advance"
				cbShowInCalendarTasks.Visible = false;
			}
			else
			{
				cbShowInCalendarTasks.Checked = !folder.ExcludeFromCalendarTasks;
			}

			if ((folder.Type & FolderType.Mail) == 0)
			{
				// Hide the "Show in history checkbox"
				cbShowInHistory.Visible = false;
			}
			else
			{
				cbShowInHistory.Checked = !folder.ExcludeFromHistory;
			}

			if ((folder.Type & FolderType.Contact) == 0 || isTrash)
			{
				//Hide the "Show in all contacts checkbox"
				cbShowInAllContacts.Visible = false;
			}
			else
			{
				cbShowInAllContacts.Checked = !folder.ExcludeFromAllContacts;
			}

			// Hide the Items count for Account Root Folders, Mail Folders
			if (((folder.Type & FolderType.Mail) != 0 || (folder.Type & FolderType.Root) != 0))
			{
				labelItems.Visible = labelItemsCount.Visible = false;
			}
			else
			{
				int count = 0;

				if ((folder.Type & FolderType.Event) != 0) count += folder.EventItems.Count;
				if ((folder.Type & FolderType.Task) != 0) count += folder.TaskItems.Count;
				if ((folder.Type & FolderType.Contact) != 0) count += folder.ContactItems.Count;
				if ((folder.Type & FolderType.Note) != 0) count += folder.NoteItems.Count;

				this.labelItemsCount.Text = count.ToString();
			}

			// Hide the Messages count
			if ((folder.Type & FolderType.Mail) == 0)
			{
				this.labelUnreadCount.Visible = this.labelMessagesCount.Visible = false;
				this.labelMessages.Visible = this.labelUnreadMessages.Visible = false;
			}
			else
			{
				this.labelMessagesCount.Text = folder.MailItems.Count.ToString();

				// The unread count comes from a filtered view holding only the mail items without
				// the Read flag.
				this.labelUnreadCount.Text = folder.CreateFilteredFolder(new NotQuery(new ItemFlagsQuery(ItemFlags.Read)), false).MailItems.Count.ToString();
			}

			// Delegation appears only on account roots, and bindable roots whose binding account
			// is not a mail account lose it. Exchange roots keep it with editing enabled, while
			// personal MS Graph accounts and CalDAV accounts without delegation support lose it.
			if (((folder.Type & FolderType.Root) == 0) || (folder.Account is IBindableAccount bindableRootAccount && bindableRootAccount.BindingAccount is not MailAccount))
			{
				tabSwitcher.Controls.Remove(tabDelegation);
			}
			else
			{
				if (folder.Account is ExchangeAccount)
				{
					button_DelegationEdit.Enabled = true;
				}
				else
				{
					if (folder.Account is MSGraphAccount msGraphAccount)
					{
						if (msGraphAccount.MSGraphConfiguration.IsPersonalAccount)
						{
							tabSwitcher.Controls.Remove(tabDelegation);
						}
					}
					else
					{
						if (!(folder.Account is CalDavAccount && ((CalDavAccount)folder.Account).SupportsDelegation))
						{
							tabSwitcher.Controls.Remove(tabDelegation);
						}
					}
				}
			}

			// Hide the ACL page
			if (folder.HasAcl)
			{
				//change the title - things shareable is not only for mail folders
				if (homeFolder.CanShare && homeFolder.Account is CalDavAccount)
				{
					// Sharable CalDAV folders get a sharing-specific tab title.
					tabSharing.Text = Resources.UI.Schedule_base.ShareTabFolderProperties;
				}
				//otherwise, mailfolder -> "sharing" remains
			}
			else
			{
				// Without an ACL the Sharing tab is removed; Dispose then disposes it, because it
				// no longer belongs to the tab switcher.
				this.tabSwitcher.Controls.Remove(this.tabSharing);
			}
			
			// Folders of delegated or shared accounts get the Account tab instead of
			// Synchronization, Quota and Repair.
			if (ShowDelgatedAccountTab(folder))
			{
				this.InitializeSharedAccountUI();
				this.tabSwitcher.Controls.Remove(this.tabSynchronization);
				this.tabSwitcher.Controls.Remove(this.tabQuota);
				this.tabSwitcher.Controls.Remove(this.tabRepair);
			}
			else
			{
				this.tabSwitcher.Controls.Remove(this.tabAccount);

				if (folder.HasOfflineOptions)
				{
					this.InitializeOfflineUI();
				}
				else
				{
					this.tabSwitcher.Controls.Remove(this.tabSynchronization);
				}

				if (folder.HasQuota)
				{
					this.InitializeQuotaUI();
				}
				else
				{
					this.tabSwitcher.Controls.Remove(this.tabQuota);
				}

				// Repair stays when either the repair or the reclassify action applies;
				// InitializeRepairUI then shows just the matching pair.
				if (!ShowRepairButton && !ShowReclassifyButton)
				{
					tabSwitcher.Controls.Remove(tabRepair);
				}
				else
				{
					InitializeRepairUI();
				}
			}
			
			// Ghost folders close the form at once. Because the form was never shown, Close
			// disposes it, and ShowDialog checks IsDisposed and returns without showing it.
			if(folder.IsGhost)
			{
				Close();
			}
		}

		/// <summary>
		/// Entry point for the dialog; tabToActivate, when not null, selects the tab to open. All
		/// saving happens after an OK result, so Cancel discards every edit, including ACL changes
		/// buffered in the form.
		/// </summary>
		public static void ShowDialog(IWin32Window owner, Folder folder, FolderType folderType, string tabToActivate)
		{
			using FormFolderProperties form = new FormFolderProperties(folder, folderType);

			// Covers a form closed in its constructor for a ghost folder.
			if (form.IsDisposed)
			{
				return;
			}

			if (tabToActivate != null)
			{
				form.tabSwitcher.ActivatePanel(tabToActivate);
			}

			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				if ((folder.Type & FolderType.Event) != 0)
				{
					// The color goes through the common helper, which may warn the user before
					// changing it.
					Schedule.CommonOperations.SetFolderColorWithWarning(folder, form.colorPresetSelector1.SelectedColor);
				}

				if ((folder.Type & (FolderType.Event | FolderType.Task)) != 0)
				{
					folder.ExcludeFromReminders = !form.cbProcessReminders.Checked;

					// Writing default reminder values can throw OperationException. It is reported
					// as a warning, and the remaining settings are still saved.
					try
					{
						if ((folder.Type & FolderType.Event) != 0)
						{
							folder.DefaultReminderAdvance = form.comboBoxReminderAdvance1.SelectedAdvance;
							folder.DefaultMeetingLength = form.comboBoxDefaultMeetingDuration.SelectedAdvance;
						}
						else
						{
							folder.DefaultTaskReminderAdvance = form.comboBoxTaskReminderAdvance.SelectedAdvance;
						}
					}
					catch (OperationException)
					{
						MessageBox.Show(owner, Resources.UI_base.WarningFolderReadOnly, Resources.UI_base.FolderWasntSynchronized, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}

				if ((folder.Type & (FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task)) != 0)
				{
					folder.ExcludeFromToDo = !form.cbShowInToDo.Checked;
				}

				if ((folder.Type & FolderType.Task) != 0)
				{
					folder.ExcludeFromCalendarTasks = !form.cbShowInCalendarTasks.Checked;
				}

				if ((folder.Type & FolderType.Mail) != 0)
				{
					folder.ExcludeFromHistory = !form.cbShowInHistory.Checked;
				}

				if ((folder.Type & FolderType.Contact) != 0)
				{
					folder.ExcludeFromAllContacts = !form.cbShowInAllContacts.Checked;
				}

				// Saves the ACL, then the offline mode, then the shared-account settings; each
				// method checks on its own whether it has anything to do.
				form.SaveAcls();
				form.SaveOffline();
				form.SaveSharedAccount();
			}
		}

		/// <summary>
		/// Returns true only for folders with no special type whose account is bindable to an
		/// account that is neither a mail account nor the account manager, excluding the archive
		/// IMAP configuration. Such folders get the Account tab.
		/// </summary>
		public static bool ShowDelgatedAccountTab(Folder folder)
		{
			if (folder.SpecialType == SpecialFolderType.Undefined)
			{
				IAccountWithFolder account = folder.Account;
				if (account is IBindableAccount bindingAccount
					&& bindingAccount.BindingAccount is { } bindingAccount2
					&& bindingAccount2 is not MailAccount
					&& bindingAccount2 is not AccountManager
					&& account.Configuration is not IceWarpArchiveImapAccountConfiguration /* <- For some reason IceWarp Archive accounts are BindableAccounts, which is useless for this check...*/)
				{
					return true;
				}
			}
			return false;
		}

		private void controlChooseAccountAvatar_AvatarChanged(object sender, System.EventArgs e)
		{
			this.avatarChanged = true;
		}


		/// <summary>
		/// Repair applies to physical, non-root folders of synchronizable accounts, and also to
		/// unsynchronized IMAP folders that name an associated category.
		/// </summary>
		private bool ShowRepairButton
		{
			get
			{
				if (folder is null)
				{
					return false;
				}

				// For categories (IMAP accounts), the repair button must be shown even if the folder is unsynchronized.
				if (!folder.IsPhysical && folder.Account is ImapAccount && !string.IsNullOrWhiteSpace(folder.AssociatedCategoryName))
				{
					return true;
				}

				if (!(folder.Account is ISynchronizableAccount) || !folder.IsPhysical || folder.Type == FolderType.Root)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Reclassify needs the classification feature and a mail folder that is not the root. The
		/// account must also be a synchronizable mail account, or the folder must be physical with
		/// a binding mail account that uses a separate folder tree.
		/// </summary>
		private bool ShowReclassifyButton
		{
			get
			{
				if (!BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification))
				{
					return false;
				}

				if (folder is null)
				{
					return false;
				}

				if (!folder.Type.HasFlag(FolderType.Mail))
				{
					return false;
				}

				if (folder.Type == FolderType.Root)
				{
					return false;
				}

				if (folder.Account is ISynchronizableMailAccount)
				{
					return true;
				}

				if (folder.IsPhysical && RenriVel.Accounts.AccountUtils.GetBindingAccount(folder.Account) is MailAccount mailAccount && mailAccount.MailConfiguration is { } mailConfiguration && mailConfiguration.UseSeparateFolderTree)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// When removed in the constructor, the Sharing, Quota and Synchronization panels no
			// longer belong to the tab switcher and would not be disposed with it, so they are
			// disposed here.
			if (disposing)
			{
				if (components != null) components.Dispose();

				if (!tabSwitcher.Controls.Contains(tabSharing)) tabSharing.Dispose();
				if (!tabSwitcher.Controls.Contains(tabQuota)) tabQuota.Dispose();
				if (!tabSwitcher.Controls.Contains(tabSynchronization)) tabSynchronization.Dispose();
			}

			// For changes in UI
			if (folder != null)
			{
				// Detaches the handlers attached in InitializeSharedAccountUI. Removing a delegate
				// that was never attached has no effect, so this runs for every folder.
				folder.Account.Configuration.PropertyChanged -= Configuration_PropertyChanged;
				if (folder.Account is ImapAccount imapAccount)
				{
					imapAccount.SpecialFolderPathChanged -= Account_SpecialFolderPathChanged;
				}

				if (folder.Account is SynchronizableMailAccount)
				{
					Folder accountFolder = folder.AccountFolder;
					if (accountFolder != null)
					{
						accountFolder.PropertyChanged -= AccountFolder_PropertyChanged;
					}
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// ACL columns are built only when the folder has an ACL. The height fit runs after
		/// base.OnLoad, so the panel sizes reflect the finished layout.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (folder.HasAcl)
			{
				InitializeAclUI();
			}

			// Force word wrapping on the repair label:
			repairLabel.Size = repairLabel.GetPreferredSize(new Size(tabGeneral.ClientSize.Width, 0));

			// The title becomes the folder name, a dash, and the title from resources.
			this.Text = string.Format("{0} - {1}", folder.DisplayName, Text);

			base.OnLoad(e);
			
			//the set the buttons equal width after all the layout
			BorderlessForm.EqualizeButtonWidths(new ControlButton[]{this.button_DelegationShow, this.button_DelegationEdit});

			// Auto-Size the Dialog to Snugly Fit the largest panel without scroll bars visible.
			int maxClientRequiredHeight = 0;
			// For each panel, takes the larger of its own height and the summed heights of its
			// children, not counting scroll bars. The form then grows by the gap between that
			// maximum and the general tab's client height: with form height 500, client height 400
			// and a largest need of 450, the new height is 550.
			foreach (Control panel in this.tabSwitcher.Panels)
			{
				maxClientRequiredHeight = Math.Max(
					maxClientRequiredHeight,
					Math.Max(panel.Height, panel.Controls.OfType<Control>()
						.Where(c => c is not ControlScrollBar)
						.Sum(c => c.Height)));
			}
			this.Height = this.Height - tabGeneral.ClientSize.Height + maxClientRequiredHeight;
		}

		/// <summary>
		/// Cancelling both sources makes any pending load callback skip its UI update, since each
		/// callback checks IsCancellationRequested first.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			aclCancellationTokenSource?.Cancel();
			quotaCancellationTokenSource?.Cancel();
			base.OnFormClosing(e);
		}

		#region ACL

		/// <summary>
		/// Builds the privilege grid's Privilege, Allow and Deny columns and the principal grid's
		/// name column; LoadAclUI fills them later. The checkbox setters go through PrivilegeEntry,
		/// which keeps Allow and Deny exclusive.
		/// </summary>
		private void InitializeAclUI()
		{
			// Ensure that the header is wide enough.
			DataGridColumn privilegeColumn = new DataGridColumn("privilege", Resources.UI.Forms.Privilege, TextRenderer.MeasureText(Resources.UI.Forms.Privilege, datagridPrivileges.Font).Width + 8 + 4);
			// The measured header width plus 12 pixels of padding sets the column width, so a 60
			// pixel header gives 72.
			privilegeColumn.SetBinding((PrivilegeEntry item) => item.Description, null);
			datagridPrivileges.Columns.Add(privilegeColumn);
			DataGridColumn allowColumn = new DataGridColumn("allow", Resources.UI.Forms.Allow, 100);
			allowColumn.SetBindingCheckBox((PrivilegeEntry item) => item.Allow, null, (item, value) => item.Allow = Equals(value, true));
			allowColumn.UseFixedWidth = true;
			allowColumn.ContentHorizontalAlign = HorizontalAlignment.Center;
			allowColumn.ContentVerticalAlign = VerticalAlignment.Center;
			allowColumn.EditMode = EditModeType.Editable;
			datagridPrivileges.Columns.Add(allowColumn);

			// Ensure that the header is wide enough.
			denyColumn = new DataGridColumn("deny", Resources.UI.Forms.Deny, TextRenderer.MeasureText(Resources.UI.Forms.Deny, datagridPrivileges.Font).Width + 8 + 4);
			denyColumn.SetBindingCheckBox((PrivilegeEntry item) => item.Deny, null, (item, value) => item.Deny = Equals(value, true));
			denyColumn.UseFixedWidth = true;
			denyColumn.ContentHorizontalAlign = HorizontalAlignment.Center;
			denyColumn.ContentVerticalAlign = VerticalAlignment.Center;
			denyColumn.EditMode = EditModeType.Editable;
			datagridPrivileges.Columns.Add(denyColumn);

			DataGridColumn principalColumn = new DataGridColumn("principal", Resources.UI.Forms.GroupOrUserNames, 100);
			principalColumn.SetBinding((PrincipalReference item) => item.DisplayName, null);
			datagridPrincipals.Columns.Add(principalColumn);
			
			principalComparer = new PrincipalComparer();
		}

		/// <summary>
		/// Saves the edits of the principal being left before loading the new one; in the reverse
		/// order, the grid would be overwritten before it was saved.
		/// </summary>
		private void datagridPrincipals_FocusedIndexChanged(object? sender, DataGridFocusedIndexChangedEventArgs e)
		{
			SavePrivilegesFromUI();

			currentPrincipal = (PrincipalReference)datagridPrincipals.FocusedItem!;
			LoadPrivilegesToUI(currentPrincipal);
		}

		/// <summary>
		/// Ignored when the restrictions are read-only. Any edit flags the current principal as
		/// changed and switches the preset combo to its last item, the Custom entry, because the
		/// grid no longer matches a preset.
		/// </summary>
		private void datagridPrivileges_CellClicked(object? sender, DataGridCellClickedEventArgs e)
		{
			PrivilegeEntry privilegeEntry = (PrivilegeEntry)e.BoundObject.EnsureNotNull();

			if (restrictions.ReadOnly)
			{
				return;
			}

			this.aceChanged = true;

			this.comboBoxPrivilegeSet.SelectedIndex = comboBoxPrivilegeSet.Items.Count - 1;

			// Spreads the clicked state. An allowed or denied aggregated privilege marks each
			// privilege it aggregates the same way, and the privileges that aggregate it lose the
			// opposite state. If both Allow and Deny are clear, nothing is spread.
			if (privilegeEntry.Allow || privilegeEntry.Deny)
			{
				if (privilegeEntry.Privilege.IsAggregated)
				{
					foreach (Privilege aggregatedPrivilege in privilegeEntry.Privilege.AllAggregatedPrivileges)
					{
						foreach (PrivilegeEntry privilegeEntry2 in privilegeEntries)
						{
							if (privilegeEntry2.Privilege.Equals(aggregatedPrivilege))
							{
								if (privilegeEntry.Allow)
								{
									privilegeEntry2.Allow = true;
									break;
								}
								else
								{
									privilegeEntry2.Deny = true;
									break;
								}
							}
						}
					}
				}

				foreach (Privilege aggregatingPrivilege in privilegeMap.GetAggregatingPrivileges(privilegeEntry.Privilege, false))
				{
					foreach (PrivilegeEntry privilegeEntry2 in privilegeEntries)
					{
						if (privilegeEntry2.Privilege.Equals(aggregatingPrivilege))
						{
							if (privilegeEntry.Allow)
							{
								privilegeEntry2.Deny = false;
								break;
							}
							else
							{
								privilegeEntry2.Allow = false;
								break;
							}
						}
					}
				}
			}

			datagridPrivileges.Invalidate();
		}

		/// <summary>
		/// Applies a preset only while the grid is editable, the selection is not the final Custom
		/// item, and the combo is enabled. LoadPrivilegesToUI disables the combo while it selects
		/// the matching preset, which keeps this handler from rewriting the grid during a load.
		/// </summary>
		private void comboBoxPrivilegeSet_SelectedIndexChanged(object? sender, EventArgs e)
		{
			if (datagridPrivileges.EditableMode == ControlDataGrid.EditableModeType.All &&
				comboBoxPrivilegeSet.SelectedIndex != comboBoxPrivilegeSet.Items.Count - 1 &&
				comboBoxPrivilegeSet.Enabled)
			{
				aceChanged = true;

				PrivilegeSet selectedPrivilegeSet = ((UIPrivilegeSet)comboBoxPrivilegeSet.SelectedItem!).PrivilegeSet;

				// Clears every entry first, then allows exactly the preset's privileges; nothing
				// is denied.
				foreach (PrivilegeEntry privilegeEntry in privilegeEntries)
				{
					privilegeEntry.Allow = privilegeEntry.Deny = false;
				}

				foreach (Privilege privilege in selectedPrivilegeSet)
				{
					foreach (PrivilegeEntry privilegeEntry in privilegeEntries)
					{
						if (privilegeEntry.Privilege.Equals(privilege))
						{
							privilegeEntry.Allow = true;
						}
					}
				}
				datagridPrivileges.Invalidate();
			}
		}

		/// <summary>
		/// Yields the privilege itself when it is concrete, then every concrete privilege it
		/// aggregates. Abstract privileges are left out, because the grid holds only concrete ones.
		/// </summary>
		private IEnumerable<Privilege> GetUIPrivileges(Privilege privilege)
		{
			if (!privilege.IsAbstract)
			{
				yield return privilege;
			}

			if (privilege.IsAggregated)
			{
				foreach (Privilege subPrivilege in privilege.AllAggregatedPrivileges)
				{
					if (!subPrivilege.IsAbstract)
					{
						yield return subPrivilege;
					}
				}
			}
		}

		/// <summary>
		/// Binary search over the sorted principal list. Returns the existing index when an equal
		/// principal is present; otherwise inserts at the search position and returns its bitwise
		/// complement, which is negative. With [A, C] and adding B: mid 0 finds A before B so min
		/// becomes 1, mid 1 finds C after B so max becomes 0, B is inserted at 1 and the result is
		/// ~1, which is -2.
		/// </summary>
		private int AddPrincipal(PrincipalReference principal)
		{
			int min = 0;
			int max = principals.Count - 1;

			while (min <= max)
			{
				int mid = min + ((max - min) >> 1);
				// Equality is decided by PrincipalComparer, where two principals of the same
				// non-URI type compare as 0, so only the first of them is inserted.
				int comparison = principalComparer.Compare(principals[mid], principal);
				if (comparison == 0)
				{
					return mid;
				}
				if (comparison < 0)
				{
					min = mid + 1;
				}
				else
				{
					max = mid - 1;
				}
			}

			principals.Insert(min, principal);
			return ~min;
		}

		/// <summary>
		/// Rebuilds all ACL state from a freshly loaded map and ACL: principals, entries, the
		/// concrete privilege rows and the preset list. aclChanged is reset because the buffer now
		/// matches the server.
		/// </summary>
		private void LoadAclUI(PrivilegeMap map, AccessControlList acl, Restrictions restrictions)
		{
			aclChanged = false;
			privilegeMap = map;
			this.restrictions = restrictions;

			principals = new BindableList<PrincipalReference>();
			accessControlEntries = new List<AccessControlEntry>();

			foreach (AccessControlEntry entry in acl)
			{
				accessControlEntries.Add(entry);

				AddPrincipal(entry.Principal);
			}

			datagridPrincipals.SetDataSource(principals);

			privilegeEntries = new BindableList<PrivilegeEntry>();

			foreach (Privilege privilege in map.AllPrivileges)
			{
				if (!privilege.IsAbstract)
				{
					privilegeEntries.Add(new PrivilegeEntry(privilege));
				}
			}

			datagridPrivileges.SetDataSource(privilegeEntries);

			comboBoxPrivilegeSet.Items.Clear();

			// Presets come first from abstract aggregated privileges outside the DAV: namespace,
			// then DAV read, then write. Custom is always added last, which is what the handlers
			// mean by the last index.
			foreach (Privilege p in map.AllPrivileges.Where(p => p.IsAggregated && p.IsAbstract))
			{
				if (p.NamespaceUri != "DAV:")
				{
					comboBoxPrivilegeSet.Items.Add(new UIPrivilegeSet(p.GetDescription(CultureInfo.CurrentUICulture), p.AllAggregatedPrivileges));
				}
			}

			Privilege readPrivilege;
			Privilege readAclPrivilege;
			Privilege writePrivilege;
			Privilege writeAclPrivilege;

			// The read preset is every concrete privilege under DAV read, minus those under
			// read-acl. The write preset is write plus the read preset, minus those under
			// write-acl. If read is missing, neither preset is added.
			if (privilegeMap.TryGetPrivilegeByName("DAV:", "read", out readPrivilege))
			{
				PrivilegeSet readSet = new PrivilegeSet(GetUIPrivileges(readPrivilege));

				if (privilegeMap.TryGetPrivilegeByName("DAV:", "read-acl", out readAclPrivilege))
				{
					readSet.ExceptWith(new PrivilegeSet(GetUIPrivileges(readAclPrivilege)));
				}

				comboBoxPrivilegeSet.Items.Add(new UIPrivilegeSet(readPrivilege.GetDescription(CultureInfo.CurrentUICulture), readSet));

				if (privilegeMap.TryGetPrivilegeByName("DAV:", "write", out writePrivilege))
				{
					PrivilegeSet writeSet = new PrivilegeSet(GetUIPrivileges(writePrivilege));
					writeSet.UnionWith(readSet);

					if (privilegeMap.TryGetPrivilegeByName("DAV:", "write-acl", out writeAclPrivilege))
					{
						writeSet.ExceptWith(new PrivilegeSet(GetUIPrivileges(writeAclPrivilege)));
					}

					comboBoxPrivilegeSet.Items.Add(new UIPrivilegeSet(writePrivilege.GetDescription(CultureInfo.CurrentUICulture), writeSet));
				}
			}

			comboBoxPrivilegeSet.Items.Add(Resources.UI.Forms.Custom);

			// remove before editing to avoid memory leak of GDI handles because of the datagridview
			this.datagridPrivileges.Columns.Remove(denyColumn);

			// add deny column
			if (!restrictions.GrantOnly)
			{
				// The Deny column is shown only when the restrictions allow deny entries.
				datagridPrivileges.Columns.Add(denyColumn);
			}

			this.buttonPrincipalAdd.Enabled = !restrictions.ReadOnly;
			this.buttonPrincipalRemove.Enabled = !restrictions.ReadOnly;

			// Selecting the first principal raises FocusedIndexChanged, which loads its
			// privileges; with no entries, the grid is left non-editable.
			if (accessControlEntries.Count > 0)
			{
				datagridPrincipals.SelectFirst();
			}
			else
			{
				this.datagridPrivileges.EditableMode = ControlDataGrid.EditableModeType.Nothing;
			}
		}

		/// <summary>
		/// Resets every row, then marks Allow for each privilege listed in a Grant entry of the
		/// principal; Deny entries are not read into the grid. A protected entry makes the
		/// principal read-only regardless of the restrictions.
		/// </summary>
		private void LoadPrivilegesToUI(PrincipalReference principal)
		{
			bool readOnly = restrictions.ReadOnly;
			PrivilegeSet privilemegeSet = new PrivilegeSet();

			foreach (PrivilegeEntry privilegeEntry in privilegeEntries)
			{
				privilegeEntry.Allow = false;
				privilegeEntry.Deny = false;
			}

			foreach (AccessControlEntry entry in accessControlEntries)
			{
				if (entry.Principal.Equals(principal))
				{
					if (entry.IsProtected)
					{
						readOnly = true;
					}

					foreach (PrivilegeEntry privilegeEntry in privilegeEntries)
					{
						foreach (Privilege privilege in entry.AllPrivileges)
						{
							if (privilege.Equals(privilegeEntry.Privilege) && entry.Type == AccessControlType.Grant)
							{
								privilegeEntry.Allow = true;
								privilemegeSet.Add(privilege);
							}
						}
					}
				}
			}

			// Disabled while selecting so the preset handler does not apply the selection. A
			// preset replaces the default Custom selection only when its set exactly equals the
			// granted privileges.
			this.comboBoxPrivilegeSet.Enabled = false;

			comboBoxPrivilegeSet.SelectedIndex = comboBoxPrivilegeSet.Items.Count - 1;

			foreach (UIPrivilegeSet t in comboBoxPrivilegeSet.Items.OfType<UIPrivilegeSet>())
			{
				if (t.PrivilegeSet.SetEquals(privilemegeSet))
				{
					comboBoxPrivilegeSet.SelectedItem = t;
					break;
				}
			}

			// Reset after loading, because the loading itself changed flags in the grid.
			aceChanged = false;

			buttonPrincipalRemove.Enabled = !readOnly;
			comboBoxPrivilegeSet.Enabled = !readOnly;

			datagridPrivileges.EditableMode = (readOnly) ? ControlDataGrid.EditableModeType.Nothing : ControlDataGrid.EditableModeType.All;
			datagridPrivileges.Invalidate();
		}

		/// <summary>
		/// Writes the grid back only when there is a current principal, the grid is editable, and
		/// there were actual edits. Allowed rows become one Grant entry and denied rows one Deny
		/// entry right after it, placed at the position of the principal's last removed entry.
		/// </summary>
		private void SavePrivilegesFromUI()
		{
			if (currentPrincipal is not null &&
				datagridPrivileges.EditableMode == ControlDataGrid.EditableModeType.All &&
				aceChanged)
			{
				List<Privilege> grantPrivileges = new List<Privilege>();
				List<Privilege> denyPrivileges = new List<Privilege>();

				foreach (PrivilegeEntry privilegeEntry in this.privilegeEntries)
				{
					if (privilegeEntry.Allow)
					{
						grantPrivileges.Add(privilegeEntry.Privilege);
					}
					else if (privilegeEntry.Deny)
					{
						denyPrivileges.Add(privilegeEntry.Privilege);
					}
				}

				// The index tracks the list after removals. For [X, P, Y, P], the first P is
				// removed at 1, then the second at 2 of [X, Y, P], so the new entries go in at 2.
				// If the principal had no entries, they go to the front.
				int index = 0;

				for (int i = 0; i < accessControlEntries.Count;)
				{
					if (accessControlEntries[i].Principal.Equals(currentPrincipal))
					{
						accessControlEntries.RemoveAt(i);
						index = i; // we want the position of the last removed entry
					}
					else
					{
						++i;
					}
				}

				// A Grant entry is always written, even when no privileges are allowed.
				AccessControlEntry accessControlEntry = new AccessControlEntry(currentPrincipal, AccessControlType.Grant, grantPrivileges, false, null);
				accessControlEntries.Insert(index, accessControlEntry);

				if (denyPrivileges.Count > 0)
				{
					accessControlEntry = new AccessControlEntry(currentPrincipal, AccessControlType.Deny, denyPrivileges, false, null);
					accessControlEntries.Insert(index + 1, accessControlEntry);
				}

				aclChanged = true;
			}
		}


		/// <summary>
		/// Starts the ACL load on first entry only, with the buttons disabled and the spinner shown
		/// until the data arrives.
		/// </summary>
		private void tabSharing_Enter(object sender, EventArgs e)
		{
			if (aclCancellationTokenSource == null)
			{
				this.aclCancellationTokenSource = new CancellationTokenSource();

				SynchronizationContext context = SynchronizationContext.Current;

				this.controlWaitingAcl.Visible = true;
				this.buttonPrincipalAdd.Enabled = false;
				this.buttonPrincipalRemove.Enabled = false;

				// Sharable CalDAV folders use GetShareAclAsync and other folders GetAclAsync; both
				// report through a callback that is posted to the UI context captured above.
				var sharedAction = (homeFolder.CanShare && homeFolder.Account is CalDavAccount) ? (Action<CancellationToken, Action<CompletionEventArgs, PrivilegeMap, Restrictions, AccessControlList>>)homeFolder.GetShareAclAsync : homeFolder.GetAclAsync;
				sharedAction(aclCancellationTokenSource.Token, (eventArgs, map, restrictions, acl) => context.Post(_ =>
				{
					// Skips the update once closing has cancelled the request. On failure the
					// error is shown, the General tab is reactivated and the source cleared so the
					// next entry retries. The spinner is hidden in every case.
					if (!aclCancellationTokenSource.IsCancellationRequested)
					{
						if (eventArgs.CompletionStatus == CompletionStatus.RanToCompletion)
						{
							originalACL = acl;

							LoadAclUI(map, acl, restrictions);
						}
						else if (eventArgs.CompletionStatus == CompletionStatus.Faulted)
						{
							MessageBox.Show(this, eventArgs.Exception?.Message ?? Resources.UI.Forms.UnknownError, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

							tabSwitcher.ActivatePanel(tabGeneral);
							aclCancellationTokenSource = null;
						}
					}
					controlWaitingAcl.Visible = false;
				}, null));
			}
		}

		/// <summary>
		/// Does nothing unless an ACL was loaded. The current principal's pending grid edits are
		/// flushed first so they count toward aclChanged.
		/// </summary>
		private void SaveAcls()
		{
			if (privilegeMap is object)
			{
				SavePrivilegesFromUI();
				
				if (aclChanged)
				{
					var context = SynchronizationContext.Current;

					// Sharable CalDAV folders are updated with one Share call per entry instead of
					// replacing the ACL. Each call's errors are posted to the UI and shown over
					// the main form, because this dialog may already be closed.
					if (homeFolder.CanShare && homeFolder.Account is CalDavAccount )
					{
						foreach (AccessControlEntry entry in accessControlEntries)
						{
							homeFolder.Share(entry, string.Empty, CancellationToken.None, eventArgs =>
							{
								context.Post(_ =>
								{
									if(eventArgs.CompletionStatus == CompletionStatus.Faulted)
									{
										MessageBox.Show(UIUtils.FindMainForm(), eventArgs.Exception?.Message ?? Resources.UI.Forms.UnknownError, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}, null);
							});
						}
						
						//let's get those unique principals that were in original AccessControlList, but are not in accessControlEntries
						if(originalACL is not null)
						{
							// Principals present in the original ACL but missing from the buffer,
							// compared by reference, receive a Grant entry of the two no-access
							// privileges, which revokes their share.
							foreach (AccessControlEntry entry in originalACL)
							{
								if (accessControlEntries.Any(e => ReferenceEquals(e.Principal, entry.Principal)) == false)
								{
									var deleteEntry = new AccessControlEntry(entry.Principal, AccessControlType.Grant, new Privilege[]
									{
										new Privilege("DAV:", "no-access", new PrivilegeDescription("en", "No access"), false),
										new Privilege("http://calendarserver.org/ns/", "no-access", new PrivilegeDescription("en", "No access"), false)
									}, false, null);
									
									homeFolder.Share(deleteEntry, string.Empty, CancellationToken.None, eventArgs =>
									{
										context.Post(_ =>
										{
											if(eventArgs.CompletionStatus == CompletionStatus.Faulted)
											{
												MessageBox.Show(UIUtils.FindMainForm(), eventArgs.Exception?.Message ?? Resources.UI.Forms.UnknownError, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
											}
										}, null);
									});
								}
							}
						}
					}
					else
					{
						//this is also safe call when ACL is empty
						homeFolder.SetAclAsync(new AccessControlList(accessControlEntries), CancellationToken.None, eventArgs =>
						{
							context.Post(_ =>
							{
								if(eventArgs.CompletionStatus == CompletionStatus.Faulted)
								{
									MessageBox.Show(UIUtils.FindMainForm(), eventArgs.Exception?.Message ?? Resources.UI.Forms.UnknownError, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}, null);
						});
					}
				}
			}
		}

		/// <summary>
		/// Adds principals chosen by the user. CalDAV servers with calendar-server sharing but
		/// without principal property search get an e-mail prompt; the parsed address becomes a
		/// mailto principal named after its display name, or after the address when the name is
		/// empty. Other accounts use the principal picker.
		/// </summary>
		private void buttonPrincipalAdd_Click(object? sender, EventArgs e)
		{
			List<PrincipalReference> principalsToAdd = new List<PrincipalReference>();

			if (homeFolder.Account is CalDavAccount cda &&
				cda.CalDavConfiguration.DavOptions.HasFlag(DavOptions.CalendarServerSharing) &&
				!cda.CalDavConfiguration.DavOptions.HasFlag(DavOptions.CalendarServerPrincipalPropertySearch))
			{
				using FormInputBox inputBox = new FormInputBox(Resources.UI.Forms.ShareFolderEnterEmailAddressTitle, Resources.UI.Forms.ShareFolderEnterEmailAddressDescription, string.Empty, false);
				if (inputBox.ShowDialog(this) == DialogResult.OK && MailAddress.TryCreateFromDisplay(inputBox.Result, out MailAddress result))
				{
					Principal principal = new Principal($"mailto:{result.Address}", string.IsNullOrEmpty(result.Name) ? result.Address : result.Name);
					principalsToAdd.Add(new PrincipalReference(principal));
				}
			}
			else
			{
				using FormSelectPrincipal formSelectPrincipal = new FormSelectPrincipal(homeFolder);
				if (formSelectPrincipal.ShowDialog() == DialogResult.OK)
				{
					principalsToAdd.AddRange(formSelectPrincipal.SelectedPrincipals);
				}
			}

			foreach (PrincipalReference principal in principalsToAdd)
			{
				int result = AddPrincipal(principal);

				// The complement decodes the result of AddPrincipal, so -2 becomes index 1.
				// Focusing the row loads that principal's privileges through FocusedIndexChanged.
				int index = result < 0 ? ~result : result;

				datagridPrincipals.FocusedIndex = index;
				datagridPrincipals.SelectedRows.Clear();
				var row = datagridPrincipals.FocusedRow!; // FocusedIndex is valid
				datagridPrincipals.SelectedRows.Add(row);

				// Only a newly inserted principal gets the first preset; an existing one keeps its
				// privileges.
				if (result < 0)
				{
					comboBoxPrivilegeSet.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Removes every entry of the focused principal and its row; the change reaches the server
		/// only when it is saved on OK.
		/// </summary>
		private void buttonPrincipalRemove_Click(object? sender, EventArgs e)
		{
			PrincipalReference principal = (PrincipalReference)datagridPrincipals.FocusedItem!;

			for (int i = 0; i < accessControlEntries.Count;)
			{
				if (accessControlEntries[i].Principal.Equals(principal))
				{
					accessControlEntries.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}

			principals.Remove(principal);

			aclChanged = true;
		}

		#endregion

		#region Quota

		/// <summary>
		/// Empty; the quota content is built by LoadQuotaUI once data arrives.
		/// </summary>
		public void InitializeQuotaUI()
		{
		}

		/// <summary>
		/// Fills the quota table. Row 0 is a 3 pixel spacer. Each quota root adds a header row, and
		/// each storage or item quota adds a name and usage row followed by a progress bar row;
		/// other quota kinds are skipped. With no data, or when the first root lists no quotas, a
		/// single no-quota label fills the table.
		/// </summary>
		private void LoadQuotaUI()
		{
			tableLayoutQuota.SuspendLayout();

			tableLayoutQuota.GrowStyle = TableLayoutPanelGrowStyle.AddRows;

			tableLayoutQuota.RowStyles[0] = new RowStyle(SizeType.Absolute, 3f);

			if (quotaInformation.Length > 0 && quotaInformation[0].ResourceQuotas.Length > 0)
			{
				int row = 1;

				foreach (QuotaInformation info in quotaInformation)
				{
					// Add quota root headers

					Label quotaRootLabel = new Label();
					Label quotaRootValue = new Label();

					quotaRootLabel.Text = Resources.UI.Quota.QuotaRoot;
					quotaRootLabel.AutoSize = true;

					// An empty quota root name is shown as the account folder's path.
					if (string.IsNullOrEmpty(info.QuotaRoot))
					{
						quotaRootValue.Text = homeFolder.AccountFolder.DisplayPath;
					}
					else
					{	
						quotaRootValue.Text = info.QuotaRoot;
					}

					quotaRootValue.Dock = DockStyle.Fill;

					tableLayoutQuota.Controls.Add(quotaRootLabel, 0, row);
					tableLayoutQuota.Controls.Add(quotaRootValue, 1, row);

					tableLayoutQuota.RowStyles.Add(new RowStyle(SizeType.AutoSize));

					row++;

					foreach (ResourceQuota quota in info.ResourceQuotas)
					{
						string name;
						string usage;

						if (quota is StorageQuota storageQuota)
						{
							name = quota is AnnotationStorageQuota ? Resources.UI.Quota.AnnotationStorage : Resources.UI.Quota.StorageUsage;
							// Storage sizes are formatted with SizeToString; item quotas show raw
							// counts.
							usage = string.Format(Resources.UI.Quota.XofYused, RenriVel.Utils.BaseTextHelpers.SizeToString((long)storageQuota.Usage), RenriVel.Utils.BaseTextHelpers.SizeToString((long)storageQuota.Limit));
						}
						else if (quota is ItemQuota itemQuota)
						{
							name = (quota is MessagesQuota ? Resources.UI.Quota.MessagesUsage : quota is FoldersQuota ? Resources.UI.Quota.FoldersUsage : Resources.UI.Quota.ItemsUsage);
							usage = string.Format(Resources.UI.Quota.XofYused, itemQuota.Usage, itemQuota.Limit);
						}
						else
						{
							continue;
						}

						Label quotaNameLabel = new Label();
						Label quotaValueLabel = new Label();
						ProgressBar quotaProgressBar = new ProgressBar();

						quotaNameLabel.Text = name;
						quotaNameLabel.AutoSize = true;

						quotaValueLabel.Text = usage;
						quotaValueLabel.Dock = DockStyle.Fill;

						quotaProgressBar.Maximum = 100;

						// The bar shows usage as a percentage of the limit, so 30 of 120 gives 25.
						// A zero limit, or usage above the limit, shows 0.
						if (quota.Usage <= quota.Limit && quota.Limit != 0)
						{
							quotaProgressBar.Value = (int)(quota.Usage * 100 / quota.Limit);
						}
						else
						{
							quotaProgressBar.Value = 0;
						}

						quotaProgressBar.Margin = new Padding(6, 2, 2, 2);
						quotaProgressBar.Dock = DockStyle.Fill;

						tableLayoutQuota.Controls.Add(quotaNameLabel, 0, row);
						tableLayoutQuota.Controls.Add(quotaValueLabel, 1, row);

						tableLayoutQuota.RowStyles.Add(new RowStyle(SizeType.AutoSize));
						row++;

						tableLayoutQuota.Controls.Add(quotaProgressBar, 1, row);

						tableLayoutQuota.RowStyles.Add(new RowStyle(SizeType.AutoSize));
						row++;
					}
				}

				// RowCount matches the rows added after the spacer row.
				tableLayoutQuota.RowCount = row;
			}
			else
			{
				Label label = new Label();

				label.Dock = DockStyle.Fill;
				label.Text = Resources.UI.Quota.NoQuota;
				label.AutoSize = true;

				tableLayoutQuota.Controls.Add(label, 0, 1);

				tableLayoutQuota.RowStyles.Add(new RowStyle(SizeType.AutoSize));

				tableLayoutQuota.ColumnCount = 1;
				tableLayoutQuota.RowCount = 2;
			}

			// The dynamically created labels and bars get the current theme.
			ThemeSetter.SetThemeForControl(tableLayoutQuota);

			tableLayoutQuota.ResumeLayout();
		}

		/// <summary>
		/// Quota data is requested the first time the Quota panel is activated, and again after a
		/// failed request has cleared the token source. The callback follows the same posting,
		/// cancellation and error rules as the ACL load.
		/// </summary>
		private void TabSwitcher_AfterPanelActivated(object? sender, PanelEventArgs e)
		{
			if (e.Panel == this.tabQuota && this.quotaCancellationTokenSource == null)
			{
				this.quotaCancellationTokenSource = new CancellationTokenSource();

				SynchronizationContext context = SynchronizationContext.Current;

				this.controlWaitingQuota.Visible = true;

				homeFolder.GetQuotaInformationAsync(quotaCancellationTokenSource.Token, (eventArgs, quotaInformation) => context.Post(_ =>
				{
					if (!quotaCancellationTokenSource.IsCancellationRequested)
					{
						if (eventArgs.CompletionStatus == CompletionStatus.RanToCompletion)
						{
							this.quotaInformation = quotaInformation;

							LoadQuotaUI();
						}
						else if (eventArgs.CompletionStatus == CompletionStatus.Faulted)
						{
							MessageBox.Show(this, eventArgs.Exception?.Message ?? Resources.UI.Forms.UnknownError, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

							tabSwitcher.ActivatePanel(tabGeneral);
							quotaCancellationTokenSource = null;
						}
					}

					this.controlWaitingQuota.Visible = false;
				}, null));
			}
		}

		#endregion

		#region Synchronization

		/// <summary>
		/// Maps the home folder's mode to the checkbox and combo index: Headers 0, Body 1,
		/// BodyAndAttachments 2. Any other mode unchecks the box and leaves the combo at Body but
		/// disabled.
		/// </summary>
		private void InitializeOfflineUI()
		{
			switch (homeFolder.OfflineSynchronizationMode)
			{
				case OfflineSynchronizationMode.Headers:
					{
						checkSynchronize.Checked = true;
						comboBoxOfflineSync.SelectedIndex = 0;
						comboBoxOfflineSync.Enabled = true;
						break;
					}

				case OfflineSynchronizationMode.Body:
					{
						checkSynchronize.Checked = true;
						comboBoxOfflineSync.SelectedIndex = 1;
						comboBoxOfflineSync.Enabled = true;
						break;
					}

				case OfflineSynchronizationMode.BodyAndAttachments:
					{
						checkSynchronize.Checked = true;
						comboBoxOfflineSync.SelectedIndex = 2;
						comboBoxOfflineSync.Enabled = true;
						break;
					}

				default:
					{
						checkSynchronize.Checked = false;
						comboBoxOfflineSync.SelectedIndex = 1;
						comboBoxOfflineSync.Enabled = false;
						break;
					}

			}

			// Except for the Inbox that cannot be switched off
			if (homeFolder.Account is ExchangeAccount && (homeFolder.Type & FolderType.Root) == 0 && homeFolder.SpecialType != SpecialFolderType.Inbox)
			{
				// For Exchange non-root folders other than the Inbox, the checkbox is forced on
				// and locked.
				checkSynchronize.Checked = true;
				checkSynchronize.Enabled = false;
			}
		}

		/// <summary>
		/// Converts the checkbox and combo back into a mode using the same index mapping; an
		/// unknown index throws InvalidOperationException. Nothing is written or synchronized when
		/// the mode is unchanged.
		/// </summary>
		private void SaveOffline()
		{
			if (homeFolder.HasOfflineOptions)
			{
				OfflineSynchronizationMode mode;

				if (checkSynchronize.Checked)
				{
					mode = comboBoxOfflineSync.SelectedIndex switch
					{
						0 => OfflineSynchronizationMode.Headers,
						1 => OfflineSynchronizationMode.Body,
						2 => OfflineSynchronizationMode.BodyAndAttachments,
						_ => throw new InvalidOperationException(),// We do not know this mode
					};
				}
				else
				{
					mode = OfflineSynchronizationMode.None;
				}

				// Exchange non-root folders other than the Inbox save Body as None.
				if (homeFolder.Account is ExchangeAccount && (homeFolder.Type & FolderType.Root) == 0 && homeFolder.SpecialType != SpecialFolderType.Inbox && mode == OfflineSynchronizationMode.Body)
				{
					mode = OfflineSynchronizationMode.None;
				}

				if (homeFolder.OfflineSynchronizationMode != mode)
				{
					homeFolder.OfflineSynchronizationMode = mode;

					// Root folders that stay synchronized switch to folder-and-subfolder scope
					// and, for accounts without their own folder, trigger a forced foreground
					// account synchronization. Every other change uses folder scope and
					// synchronizes the home folder.
					if ((homeFolder.Type & FolderType.Root) != 0 && checkSynchronize.Checked)
					{
						var account = folder.Account as ISynchronizableAccount;
						homeFolder.OfflineSynchronizationScope = OfflineSynchronizationScope.FolderAndSubfolders;
						
						//not a mistake, let's let synchronization start for all folders
						if(account is ISynchronizableAccountWithoutFolder synchronizableAccountWithoutFolder)
						{
							synchronizableAccountWithoutFolder.Synchronize(SynchronizationPriority.ForegroundForced);
						}
					}
					else
					{
						homeFolder.OfflineSynchronizationScope = OfflineSynchronizationScope.Folder;
						homeFolder.Synchronize(true, false);
					}
				}
			}
		}

		/// <summary>
		/// The shared-account combo is editable only while synchronization is on and raw sync is
		/// off.
		/// </summary>
		private void checkSharedAccountSynchronize_CheckedChanged(object sender, EventArgs e)
		{
			this.comboBoxSharedAccountOfflineSync.Enabled = this.checkSharedAccountSynchronize.Checked && !this.checkSyncRaw.Checked;
		}

		/// <summary>
		/// Keeps the combo disabled while synchronization is off.
		/// </summary>
		private void checkSynchronize_CheckedChanged(object? sender, EventArgs e)
		{
			this.comboBoxOfflineSync.Enabled = this.checkSynchronize.Checked;
		}

		#endregion

		#region AccountEditor

		/// <summary>
		/// Fills the Account tab for a delegated or shared account and attaches the change handlers
		/// that Dispose removes. The e-mail comes from the first source that parses: the delegated
		/// namespace prefix, then the first mailto user address, then the Exchange delegator
		/// mailbox.
		/// </summary>
		private void InitializeSharedAccountUI()
		{
			IAccountWithFolder account = folder.Account;

			this.text_IdentityName.Text = account.Configuration.AccountName;
			this.text_Name.Visible = false;
			this.label_General_Name.Visible = false;
			this.text_Email.Enabled = false;
			this.text_Email.ButtonVisible = false;

			MailAddress? emailAddress = null;

			if (account.Configuration is IceWarpDelegatedImapAccountConfiguration delegatedConfiguration && delegatedConfiguration.Namespace is not null)
			{
				// Strips leading tildes and trailing delimiters from the prefix, so "~name/" with
				// delimiter "/" becomes "name" before parsing.
				MailAddress.TryCreateFromDisplay(delegatedConfiguration.Namespace.Prefix.TrimStart('~').TrimEnd(delegatedConfiguration.Namespace.Delimiter), out emailAddress);
			}

			if (emailAddress is null && account is ISchedulingAccount schedulingAccount)
			{
				Uri? mailtoAddress = schedulingAccount.UserAddresses.FirstOrDefault(uri => uri.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase));
				if (mailtoAddress is not null)
				{
					// Substring(7) drops the seven-character "mailto:" scheme.
					MailAddress.TryCreateFromDisplay(mailtoAddress.OriginalString.Substring(7), out emailAddress);
				}

				if (!string.IsNullOrWhiteSpace(schedulingAccount.UserDisplayName))
				{
					this.text_Name.Visible = true;
					this.text_Name.Text = schedulingAccount.UserDisplayName;
					this.label_General_Name.Visible = true;
				}
			}

			if (emailAddress is null && account.Configuration is ExchangeAccountConfiguration exchangeConfiguration && exchangeConfiguration.DelegatorMailbox is string delegatorMailbox)
			{
				MailAddress.TryCreateFromDisplay(delegatorMailbox, out emailAddress);
			}

			// Without a parsed address, the avatar lookup falls back to the binding mail account's
			// address and the e-mail box stays empty.
			if (emailAddress is not null)
			{
				controlChooseAccountAvatar.AvatarLookupEmail = emailAddress.Address;
				text_Email.Text = emailAddress.Address;
			}
			else if (RenriVel.Accounts.AccountUtils.GetBindingAccount<MailAccount>(account) is MailAccount bindingMailAccount)
			{
				controlChooseAccountAvatar.AvatarLookupEmail = bindingMailAccount.MailConfiguration.EmailAddress.Address;
			}

			if (account.Configuration is IAccountConfigurationWithAvatar)
			{
				controlChooseAccountAvatar.LoadImageFromAccount(account);
			}
			else
			{
				controlChooseAccountAvatar.Visible = false;
			}

			// Offline options appear only for synchronizable mail accounts.
			this.group_Server_Offline.Visible = account is SynchronizableMailAccount;
			UpdateOfflineSynchronizationModeUI();

			if (account is ImapAccount imapAccount)
			{
				this.checkSyncRaw.Visible = true;
				// Raw sync is checked when it is configured or when the server type forces it; in
				// the forced case the box cannot be changed.
				this.checkSyncRaw.Enabled = !imapAccount.IMAPConfiguration.ServerType.ForceRawSync();
				this.checkSyncRaw.Checked = imapAccount.IMAPConfiguration.SyncMessagesRaw || imapAccount.IMAPConfiguration.ServerType.ForceRawSync();
				this.checkEnableHybridMode.Visible = true;
				this.checkEnableHybridMode.Checked = !imapAccount.IMAPConfiguration.DisableHybridMode;

				// Special-folder names are editable only for IMAP subaccount configurations, and
				// with autodetection on, the boxes are disabled.
				if (account.Configuration is ImapSubaccountConfiguration imapSubaccountConfiguration)
				{
					this.checkAutodetectFolderNames.Checked = imapSubaccountConfiguration.AutodetectFolderNames;
					if (imapSubaccountConfiguration.AutodetectFolderNames)
					{
						this.textBoxArchiveName.Enabled = false;
						this.textBoxDraftsName.Enabled = false;
						this.textBoxJunkName.Enabled = false;
						this.textBoxSentName.Enabled = false;
						this.textBoxTrashName.Enabled = false;
					}

					SharedImapAccountUpdateFoldersUI();
				}
				else
				{
					this.checkSyncRaw.Visible = false;
					this.group_Server_SpecialFolders.Visible = false;
				}

				imapAccount.SpecialFolderPathChanged += Account_SpecialFolderPathChanged;
			}
			else
			{
				this.checkSyncRaw.Visible = false;
				this.checkEnableHybridMode.Visible = false;
				this.group_Server_SpecialFolders.Visible = false;
			}

			if (account is SynchronizableMailAccount synchronizableMailAccount)
			{
				// The helper binds the limited-time combo to the account and later reports whether
				// its value changed.
				limitedSyncHelper = new LimitedSyncOptionsUIHelper(synchronizableMailAccount, comboBoxLimitedTimeSync);

				Folder accountFolder = folder.AccountFolder;
				if (accountFolder != null)
				{
					accountFolder.PropertyChanged += AccountFolder_PropertyChanged;
				}
			}

			account.Configuration.PropertyChanged += Configuration_PropertyChanged;
		}

		/// <summary>
		/// Saves only when the Account tab is shown. The avatar is written first and on its own.
		/// The remaining settings are applied only when SharedAccountModified_RestartNeeded reports
		/// a change, inside an offline window so the account restarts with them.
		/// </summary>
		private void SaveSharedAccount()
		{
			if (!tabSwitcher.Controls.Contains(tabAccount))
			{
				return;
			}

			IAccountWithFolder account = folder.Account;

			if (avatarChanged && account.Configuration is IAccountConfigurationWithAvatar configurationWithAvatar)
			{
				controlChooseAccountAvatar.SaveImageToAccountConfiguration(configurationWithAvatar);
			}

			if (!SharedAccountModified_RestartNeeded)
			{
				return;
			}

			bool wentOffline = false;
			// An account that is online is taken offline with the Repair reason and marked for
			// going back online.
			if (account.GetOnlineState(out OfflineReason offlineReason))
			{
				account.GoOffline(OfflineReason.Repair);
				wentOffline = true;
			}

			if (limitedSyncHelper != null)
			{
				limitedSyncHelper.UpdateLimitedTimeSyncConfiguration(account.Configuration, folder.AccountFolder);

				Folder accountFolder = folder.AccountFolder;
				if (accountFolder != null)
				{
					(accountFolder.OfflineSynchronizationMode, accountFolder.OfflineSynchronizationScope) = GetSelectedOfflineMode();
				}
			}

			if (account is ImapAccount imapAccount)
			{
				if (checkSyncRaw.Enabled && imapAccount.IMAPConfiguration.SyncMessagesRaw != checkSyncRaw.Checked)
				{
					imapAccount.IMAPConfiguration.SyncMessagesRaw = checkSyncRaw.Checked;
				}

				imapAccount.IMAPConfiguration.DisableHybridMode = !checkEnableHybridMode.Checked;

				if (account.Configuration is ImapSubaccountConfiguration imapSubaccountConfiguration)
				{
					imapSubaccountConfiguration.AutodetectFolderNames = checkAutodetectFolderNames.Checked;

					if (!checkAutodetectFolderNames.Checked)
					{
						// Each special folder is set from its box, but only when autodetection is
						// off.
						imapAccount.ChangeSpecialFolder(SpecialFolderType.Sent, textBoxSentName.Text);
						imapAccount.ChangeSpecialFolder(SpecialFolderType.Draft, textBoxDraftsName.Text);
						imapAccount.ChangeSpecialFolder(SpecialFolderType.Trash, textBoxTrashName.Text);
						imapAccount.ChangeSpecialFolder(SpecialFolderType.Spam, textBoxJunkName.Text);
						imapAccount.ChangeSpecialFolder(SpecialFolderType.Archive, textBoxArchiveName.Text);
					}
				}
			}

			// Goes back online when this method took the account offline, or when it was offline
			// because of network availability or a broken connection. Synchronizable mail accounts
			// then synchronize in the foreground.
			if (wentOffline || offlineReason == OfflineReason.NetworkAvailability || offlineReason == OfflineReason.BrokenConnection)
			{
				account.GoOnline();

				if (account is SynchronizableMailAccount synchronizableMailAccount)
				{
					synchronizableMailAccount.Synchronize(SynchronizationPriority.Foreground);
				}
			}
		}

		/// <summary>
		/// Compares each Account tab control with the stored configuration and returns true at the
		/// first difference. The checks cover the limited sync value, offline mode and scope, raw
		/// sync (only while its box is enabled), hybrid mode, autodetection and, with autodetection
		/// off, each special folder path.
		/// </summary>
		private bool SharedAccountModified_RestartNeeded
		{
			get
			{
				if (!tabSwitcher.Controls.Contains(tabAccount))
				{
					return false;
				}

				IAccountWithFolder account = folder.Account;

				if (limitedSyncHelper != null)
				{
					if (limitedSyncHelper.LimitedSyncValueChanged)
					{
						return true;
					}

					Folder accountFolder = folder.AccountFolder;
					if (accountFolder != null)
					{
						var (selectedMode, selectedScope) = GetSelectedOfflineMode();
						if (accountFolder.OfflineSynchronizationMode != selectedMode || accountFolder.OfflineSynchronizationScope != selectedScope)
						{
							return true;
						}
					}
				}

				if (account is ImapAccount imapAccount)
				{
					if (checkSyncRaw.Enabled && imapAccount.IMAPConfiguration.SyncMessagesRaw != checkSyncRaw.Checked)
					{
						return true;
					}

					if (imapAccount.IMAPConfiguration.DisableHybridMode != !checkEnableHybridMode.Checked)
					{
						return true;
					}

					if (account.Configuration is ImapSubaccountConfiguration imapSubaccountConfiguration)
					{
						if (imapSubaccountConfiguration.AutodetectFolderNames != checkAutodetectFolderNames.Checked)
						{
							return true;
						}

						if (!checkAutodetectFolderNames.Checked)
						{
							if (imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Sent, imapSubaccountConfiguration.UseImapOutbox, out _) != textBoxSentName.Text ||
								imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Draft, imapSubaccountConfiguration.UseImapOutbox, out _) != textBoxDraftsName.Text ||
								imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Trash, imapSubaccountConfiguration.UseImapOutbox, out _) != textBoxTrashName.Text ||
								imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Spam, imapSubaccountConfiguration.UseImapOutbox, out _) != textBoxJunkName.Text ||
								imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Archive, imapSubaccountConfiguration.UseImapOutbox, out _) != textBoxArchiveName.Text)
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Maps the shared-account controls to a mode and scope. Checked with index 0, 1 or 2 gives
		/// Headers, Body or BodyAndAttachments over the folder and its subfolders; any other state
		/// gives None for the folder only.
		/// </summary>
		private (OfflineSynchronizationMode, OfflineSynchronizationScope) GetSelectedOfflineMode()
		{
			bool synchronize = checkSharedAccountSynchronize.Checked;
			int selectedIndex = comboBoxSharedAccountOfflineSync.SelectedIndex;

			if (synchronize)
			{
				switch (selectedIndex)
				{
					case 0:
						return (OfflineSynchronizationMode.Headers, OfflineSynchronizationScope.FolderAndSubfolders);
					case 1:
						return (OfflineSynchronizationMode.Body, OfflineSynchronizationScope.FolderAndSubfolders);
					case 2:
						return (OfflineSynchronizationMode.BodyAndAttachments, OfflineSynchronizationScope.FolderAndSubfolders);
				}
			}

			return (OfflineSynchronizationMode.None, OfflineSynchronizationScope.Folder);
		}

		/// <summary>
		/// Mirrors the account folder's mode into the shared-account controls, using the same index
		/// mapping as GetSelectedOfflineMode. Returns early for accounts that are not
		/// synchronizable mail accounts, or when there is no account folder.
		/// </summary>
		private void UpdateOfflineSynchronizationModeUI()
		{
			if (folder.Account is not SynchronizableMailAccount synchronizableMailAccount)
			{
				return;
			}

			Folder accountFolder = folder.AccountFolder;
			if (accountFolder == null)
			{
				return;
			}

			switch (accountFolder.OfflineSynchronizationMode)
			{
				case OfflineSynchronizationMode.Headers:
					checkSharedAccountSynchronize.Checked = true;
					comboBoxSharedAccountOfflineSync.SelectedIndex = 0;
					comboBoxSharedAccountOfflineSync.Enabled = true;
					break;

				case OfflineSynchronizationMode.Body:
					checkSharedAccountSynchronize.Checked = true;
					comboBoxSharedAccountOfflineSync.SelectedIndex = 1;
					comboBoxSharedAccountOfflineSync.Enabled = true;
					break;

				case OfflineSynchronizationMode.BodyAndAttachments:
					checkSharedAccountSynchronize.Checked = true;
					comboBoxSharedAccountOfflineSync.SelectedIndex = 2;
					comboBoxSharedAccountOfflineSync.Enabled = true;
					break;

				default:
					checkSharedAccountSynchronize.Checked = false;
					comboBoxSharedAccountOfflineSync.SelectedIndex = 1;
					comboBoxSharedAccountOfflineSync.Enabled = false;
					break;
			}

			// When raw sync is configured, the combo is forced to its last entry and locked, and
			// the previous index is kept for restoring.
			if (synchronizableMailAccount is ImapAccount imapAccount && imapAccount.IMAPConfiguration is { } imapConfiguration && imapConfiguration.SyncMessagesRaw)
			{
				this.originalComboBoxOfflineSyncIndex = this.comboBoxSharedAccountOfflineSync.SelectedIndex;
				this.comboBoxSharedAccountOfflineSync.SelectedIndex = 2;
				this.comboBoxSharedAccountOfflineSync.Enabled = false;
			}
		}

		/// <summary>
		/// Queues the reaction to configuration changes through SafeBeginInvoke; empty property
		/// names are ignored. Server type and raw sync changes refresh the offline controls, and
		/// outbox changes reload the special-folder boxes.
		/// </summary>
		private void Configuration_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(e.PropertyName))
			{
				return;
			}

			this.SafeBeginInvoke(new Action(() =>
			{
				if (e.PropertyName == nameof(ImapAccountConfiguration.ServerType))
				{
					UpdateOfflineSynchronizationModeUI();
				}
				else if (e.PropertyName == nameof(ImapSubaccountConfiguration.UseImapOutbox))
				{
					SharedImapAccountUpdateFoldersUI();
				}
				else if (e.PropertyName == nameof(ImapAccountConfiguration.SyncMessagesRaw))
				{
					UpdateOfflineSynchronizationModeUI();
					if (folder.Account is not ImapAccount imapAccount)
					{
						return;
					}

					// The raw sync box is refreshed by the same rule as in
					// InitializeSharedAccountUI.
					checkSyncRaw.Enabled = !imapAccount.IMAPConfiguration.ServerType.ForceRawSync();
					checkSyncRaw.Checked = imapAccount.IMAPConfiguration.SyncMessagesRaw || imapAccount.IMAPConfiguration.ServerType.ForceRawSync();
				}
			}));
		}

		/// <summary>
		/// Refreshes only the box for the special folder type that changed, reading the current
		/// IMAP path; a null path gives an empty box.
		/// </summary>
		private void Account_SpecialFolderPathChanged(IAccountWithFolder account, SpecialFolderType type, string oldPath, string newPath)
		{
			this.SafeBeginInvoke(new Action(() =>
			{
				if (folder.Account is ImapAccount imapAccount && imapAccount.Configuration is ImapSubaccountConfiguration imapSubaccountConfiguration)
				{
					switch (type)
					{
						case SpecialFolderType.Sent:
							this.textBoxSentName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Sent, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
							break;

						case SpecialFolderType.Draft:
							this.textBoxDraftsName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Draft, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
							break;

						case SpecialFolderType.Trash:
							this.textBoxTrashName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Trash, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
							break;

						case SpecialFolderType.Spam:
							this.textBoxJunkName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Spam, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
							break;
						
						case SpecialFolderType.Archive:
							this.textBoxArchiveName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Archive, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
							break;
					}
				}
			}));
		}

		/// <summary>
		/// Only a change to the account folder's offlineSynchronizationMode property refreshes the
		/// controls.
		/// </summary>
		private void AccountFolder_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(e.PropertyName))
			{
				return;
			}

			this.SafeBeginInvoke(new Action(() =>
			{
				if (e.PropertyName == "offlineSynchronizationMode")
				{
					UpdateOfflineSynchronizationModeUI();
				}
			}));
		}

		/// <summary>
		/// Special-folder boxes are editable only while autodetection is off.
		/// </summary>
		private void checkAutodetectFolderNames_CheckedChanged(object? sender, EventArgs e)
		{
			bool state = this.checkAutodetectFolderNames.Checked == false;
			this.textBoxArchiveName.Enabled = this.textBoxTrashName.Enabled = this.textBoxSentName.Enabled = this.textBoxJunkName.Enabled = this.textBoxDraftsName.Enabled = state;
		}

		/// <summary>
		/// Checking raw sync saves the current index and forces the last entry. Unchecking restores
		/// the saved index and enables the combo only when synchronization is on.
		/// </summary>
		private void checkSyncRaw_CheckedChanged(object? sender, EventArgs e)
		{
			if (this.checkSyncRaw.Checked)
			{
				this.originalComboBoxOfflineSyncIndex = this.comboBoxSharedAccountOfflineSync.SelectedIndex;
				this.comboBoxSharedAccountOfflineSync.SelectedIndex = 2;
				this.comboBoxSharedAccountOfflineSync.Enabled = false;
			}
			else
			{
				this.comboBoxSharedAccountOfflineSync.SelectedIndex = this.originalComboBoxOfflineSyncIndex;
				this.comboBoxSharedAccountOfflineSync.Enabled = this.checkSharedAccountSynchronize.Checked;
			}
		}

		/// <summary>
		/// Shows the repair and reclassify pairs according to their properties. When at most one
		/// pair is visible, both minimum sizes are reset to zero.
		/// </summary>
		private void InitializeRepairUI()
		{
			if (ShowRepairButton)
			{
				repairLabel.Visible = true;
				repairButton.Visible = true;
			}
			else
			{
				repairLabel.Visible = false;
				repairButton.Visible = false;
			}

			if (ShowReclassifyButton)
			{
				reclassifyLabel.Visible = true;
				reclassifyButton.Visible = true;
			}
			else
			{
				reclassifyLabel.Visible = false;
				reclassifyButton.Visible = false;
			}

			if (!ShowRepairButton || !ShowReclassifyButton)
			{
				repairButton.MinimumSize = new Size(default);
				reclassifyButton.MinimumSize = new Size(default);
			}
		}

		/// <summary>
		/// Has two repair paths. Unsynchronized IMAP category folders have their mail items
		/// repaired through the IMAP account as a long operation. Any other folder has its local
		/// data removed and then refetched from the server.
		/// </summary>
		private void repairButton_Click(object? sender, EventArgs e)
		{
			if (folder.IsPhysical == false && folder.Account is ImapAccount imap && string.IsNullOrWhiteSpace(folder.AssociatedCategoryName) == false)
			{
				// Returns the exception instead of throwing, so the result of the long operation
				// can be checked for failure.
				async Task<Exception?> RepairAsync()
				{
					try
					{
						// RepairAsync yields a task whose result is another task, hence the double
						// await.
						await await imap.RepairAsync(folder.MailItems).ConfigureAwait(false);
						return null;
					}
					catch (Exception ex)
					{
						return ex;
					}
				}

				var ex = RenriVel.Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Forms.RepairingMailOperationCaption, Task.Run(() => RepairAsync()));
				if(ex is not null)
				{
					this.SafeBeginInvoke(new Action(() =>
					{
						MessageBox.Show(this, ex.Message, MessageBoxIcon.Error);
					}));	
				}
			}
			else
			{
				// The reset runs while offline. Local items are deleted, and sync markers and
				// version ids are cleared and saved. The account goes back online only if it was
				// online and the whole application is online, and then the home folder is
				// synchronized.
				Exception? repairException = null;
				var account = homeFolder.Account;
				var wasOnline = account.IsOnline;
				RenriVel.Program.LongOperationService.InitOperation(Resources.UI.Forms.DeletingFolderContentsOperationCaption, () =>
				{
					try
					{
						account.GoOffline(OfflineReason.Repair);

						RenriVel.Accounts.AccountUtils.RemoveFolderData(folder.ItemRepositories, new FolderIdQuery(folder.Oid));

						if (account is ImapAccount)
						{
							// This property is synchronized with the database, BUT writing it manually here serves to delete data in the database.
							// Required because setting 'versionId' below would lead to incomplete refetch (and recreation of items in the database) 
							// since all ImapSynchronizer would do is update the flags.
							homeFolder.dataObject.Properties.Remove("uidValidity");
							// Forget references to the server, so that mails are actually refetched instead of just updating flags ...
							homeFolder.dataObject.Properties.Remove("uidNext");
							homeFolder.dataObject.Properties.Remove("lowestSyncedUid");

							homeFolder.dataObject.Properties.Remove("appendLimit");
						}

						homeFolder.dataObject.VersionId = null;     // Important to trigger a refetch
						homeFolder.dataObject.ContentVersionId = null;

						// Persists the cleared version ids and the property removals on the folder
						// record.
						folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new[] { "versionId", "contentVersionId", "properties" });

						if (folder.IsPhysical)
						{
							// It is not certain whether the target date recalculation below suffices, so let's be cautious and reset
							folder.LimitedSyncTargetDateUtc = null;
						}

						// Only (try to) go back online if we were online and the application as a whole is online.
						if (wasOnline && RenriVel.Program.AccountManager.IsOnline) account.GoOnline();

						homeFolder.Synchronize(true, false);
					}
					catch (TaskCanceledException) when (wasOnline && !account.IsOnline)
					{
					}
					catch (Exception ex)
					{
						// Other failures are kept and shown after the operation ends. A
						// TaskCanceledException is ignored when the account was online and is now
						// offline.
						repairException = ex;
					}
				});

				if (repairException != null)
				{
					MessageBox.Show(this, repairException.Message, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Runs reclassification in a progress dialog. First, for each conversation in the folder,
		/// newest first, all its mails across folders are marked with Missing classification,
		/// grouped by folder, and saved. Then each group is classified by its folder's mail
		/// collection while progress is reported.
		/// </summary>
		private void reclassifyButton_Click(object? sender, EventArgs e)
		{
			using formProgress formProgress = new formProgress("Classifying categories", (owner, progressReporter, cancellationToken) =>
				Task.Run(async () =>
				{
					var allItemFolder = folder.Account.FolderCache.AllItemFolder;
					Dictionary<Folder, List<MailItem>> mailsPerFolder = new();

					int classifications = 0;
					var processedMails = new List<IMailRepositoryItem>();
					foreach (var conversation in folder.ConversationItems.OrderBy(new OrderModifier(RenriVel.Storage.Mail.Query.ConversationSort.ReceivedDate.WithDirection(SortField.SortOrder.Descending))))
					{
						if(cancellationToken.IsCancellationRequested)
						{
							return;
						}

						processedMails.Clear();
						// Mails are gathered from the all-items folder by conversation id, oldest
						// first, so mails of the same conversation in other folders are included.
						foreach (var mail in allItemFolder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId), false).MailItems.OrderBy(new OrderModifier(RenriVel.Storage.Mail.Query.MailSort.ReceivedDate.WithDirection(SortField.SortOrder.Ascending))))
						{
							if(cancellationToken.IsCancellationRequested)
							{
								return;
							}

							if (!mailsPerFolder.TryGetValue(mail.Folder, out var mailsOfFolder))
							{
								mailsPerFolder[mail.Folder] = mailsOfFolder = new List<MailItem>();
							}
							mailsOfFolder.Add(mail);

							classifications++;

							mail.DataObject.Classification = MailClassification.Missing;
							processedMails.Add(mail.DataObject);
						}
						
						// Only the classification field is saved, with one repository call per
						// conversation.
						folder.ItemRepositories.MailRepository.Modify(processedMails, "classification");
					}

					// The total is the count of marked mails; ClassifyAsync reports processed
					// counts through this object.
					var progress = new ClassifyProgress(classifications, progressReporter);
					try
					{
						foreach (var (classifiedFolder, mailsOfFolder) in mailsPerFolder)
						{
							// Before each folder, the current percentage and the folder path are
							// reported.
							progressReporter.ReportProgress(progress.percentage, classifiedFolder.DisplayPathWithoutRoot);
							await classifiedFolder.MailItems.ClassifyAsync(mailsOfFolder, progress, cancellationToken);
						}
					}
					catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
					{
					}
					catch (Exception ex)
					{
						this.SafeBeginInvoke(new Action(() =>
						{
							MessageBox.Show(owner, ex.Message, MessageBoxIcon.Error);
						}));
					}
					finally
					{
						// Completion is reported in every case, including cancel and error.
						progressReporter.ReportCompleted();
					}
				}), true);

			formProgress.ShowDialog(this);
		}

		/// <summary>
		/// Loads each special-folder box from the IMAP path for its type. Non-IMAP accounts and
		/// configurations that are not IMAP subaccounts leave the boxes untouched.
		/// </summary>
		private void SharedImapAccountUpdateFoldersUI()
		{
			if(folder.Account is not ImapAccount imapAccount)
			{
				return;
			}
			
			if(imapAccount.Configuration is not ImapSubaccountConfiguration imapSubaccountConfiguration)
			{
				return;
			}

			this.textBoxSentName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Sent, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
			this.textBoxDraftsName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Draft, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
			this.textBoxTrashName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Trash, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
			this.textBoxJunkName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Spam, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
			this.textBoxArchiveName.Text = imapAccount.GetSpecialFolderImapPath(SpecialFolderType.Archive, imapSubaccountConfiguration.UseImapOutbox, out _) ?? string.Empty;
		}
		#endregion

		#region Delegation

		/// <summary>
		/// Opens the protocol-specific delegation dialog in view mode; other account types do
		/// nothing.
		/// </summary>
		private void button_DelegationShow_Click(object? sender, EventArgs e)
		{
			if (folder.Account is CalDavAccount calDavAccount)
			{
				using RenriVel.Protocols.CalDav.FormDelegation formDelegation = new RenriVel.Protocols.CalDav.FormDelegation(calDavAccount);
				formDelegation.ShowDialog(this);
			}
			else if (folder.Account is ExchangeAccount exchangeAccount)
			{
				using RenriVel.Protocols.Exchange.FormDelegation formDelegation = new RenriVel.Protocols.Exchange.FormDelegation(exchangeAccount, false);
				formDelegation.ShowDialog(this);
			}
			else if (folder.Account is MSGraphAccount msGraphAccount)
			{
				using RenriVel.Protocols.MSGraph.FormDelegation formDelegation = new RenriVel.Protocols.MSGraph.FormDelegation(msGraphAccount, false);
				formDelegation.ShowDialog(this);
			}
		}

		/// <summary>
		/// Only Exchange accounts open the delegation dialog with editing enabled.
		/// </summary>
		private void button_DelegationEdit_Click(object? sender, EventArgs e)
		{
			if (folder.Account is ExchangeAccount exchangeAccount)
			{
				using RenriVel.Protocols.Exchange.FormDelegation formDelegation = new RenriVel.Protocols.Exchange.FormDelegation(exchangeAccount, true);
				formDelegation.ShowDialog(this);
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates every control, places it in its table or panel, applies the localized resources,
		/// and wires the event handlers used above. The privilege-set items added here are replaced
		/// in LoadAclUI.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFolderProperties));
			this.tablePanel_General = new TableLayoutPanelEx();
			this.labelName = new RightAlignedLabel();
			this.textName = new ControlTextBox();
			this.labelLocation = new RightAlignedLabel();
			this.textLocation = new ControlTextBox();
			this.labelServerPath = new RightAlignedLabel();
			this.textServerPath = new ControlTextBox();
			this.labelType = new RightAlignedLabel();
			this.textType = new ControlTextBox();
			this.labelMessages = new RightAlignedLabel();
			this.labelMessagesCount = new LabelEx();
			this.labelUnreadMessages = new RightAlignedLabel();
			this.labelUnreadCount = new LabelEx();
			this.labelItems = new RightAlignedLabel();
			this.labelItemsCount = new LabelEx();
			this.separatorColor = new Panel();
			this.labelColor = new RightAlignedLabel();
			this.colorPresetSelector1 = new ColorPresetSelector();
			this.labelDefaultReminder = new RightAlignedLabel();
			this.flowLayoutPanelDefaultReminder = new FlowLayoutPanel();
			this.comboBoxReminderAdvance1 = new ComboBoxReminderAdvance();
			this.comboBoxTaskReminderAdvance = new ComboBoxTaskReminderAdvance();
			this.labelDefaultMeetingDuration = new RightAlignedLabel();
			this.comboBoxDefaultMeetingDuration = new ComboBoxReminderAdvance();
			this.labelDefaultTaskDuration = new RightAlignedLabel();
			this.comboBoxDefaultTaskDuration = new ComboBoxReminderAdvance();
			this.separatorReminders = new Panel();
			this.cbProcessReminders = new ControlCheckBox();
			this.cbShowInHistory = new ControlCheckBox();
			this.cbShowInToDo = new ControlCheckBox();
			this.cbShowInCalendarTasks = new ControlCheckBox();
			this.cbShowInAllContacts = new ControlCheckBox();
			this.tableLayoutPanel4 = new TableLayoutPanelEx();
			this.label_AccountsICanAccess = new RightAlignedLabel();
			this.button_DelegationShow = new ControlButton();
			this.label_ChangeDelegation = new RightAlignedLabel();
			this.button_DelegationEdit = new ControlButton();
			this.controlWaitingAcl = new ControlWaiting();
			this.tableLayoutPanel3 = new TableLayoutPanelEx();
			this.datagridPrincipals = new ControlDataGrid();
			this.flowLayoutPanel1 = new FlowLayoutPanelEx();
			this.buttonPrincipalRemove = new ControlButton();
			this.buttonPrincipalAdd = new ControlButton();
			this.tableLayoutPanel2 = new TableLayoutPanelEx();
			this.labelPrivilegeSet = new RightAlignedLabel();
			this.comboBoxPrivilegeSet = new ComboBoxWithDataGrid();
			this.datagridPrivileges = new ControlDataGrid();
			this.controlWaitingQuota = new ControlWaiting();
			this.tableLayoutQuota = new TableLayoutPanelEx();
			this.tableLayoutSynchronization = new TableLayoutPanelEx();
			this.checkSynchronize = new ControlCheckBox();
			this.tableLayoutPanelEx3 = new TableLayoutPanelEx();
			this.labelEx1 = new LabelEx();
			this.comboBoxOfflineSync = new ComboBoxWithDataGrid();
			this.tableLayoutPanel1 = new TableLayoutPanelEx();
			this.repairLabel = new LabelEx();
			this.repairButton = new ControlButton();
			this.reclassifyLabel = new LabelEx();
			this.reclassifyButton = new ControlButton();
			this.buttonOk = new ControlButton();
			this.buttonCancel = new ControlButton();
			this.flowLayoutPanelButtons = new OkSaveCancelFlowLayoutPanel();
			this.tabSwitcher = new ControlPanelTabSwitcher();
			this.tabGeneral = new SwitchPanel();
			this.tabAccount = new SwitchPanel();
			this.tableLayoutPanelAccount = new TableLayoutPanelEx();
			this.table_IdentityName = new TableLayoutPanelEx();
			this.label_General_AccountName = new RightAlignedLabel();
			this.text_IdentityName = new ControlTextBox();
			this.label_General_Name = new RightAlignedLabel();
			this.text_Name = new ControlTextBox();
			this.label_General_Email = new RightAlignedLabel();
			this.text_Email = new ControlWithTextButton();
			this.controlChooseAccountAvatar = new ControlChooseAccountAvatar();
			this.group_Server_Offline = new SeparatorBox();
			this.tableLayoutPanelEx1 = new TableLayoutPanelEx();
			this.labelLimitedTimeSync = new RightAlignedLabel();
			this.comboBoxLimitedTimeSync = new ComboBoxWithDataGrid();
			this.checkSharedAccountSynchronize = new ControlCheckBox();
			this.tableLayoutPanelEx2 = new TableLayoutPanelEx();
			this.labelEx2 = new LabelEx();
			this.comboBoxSharedAccountOfflineSync = new ComboBoxWithDataGrid();
			this.checkSyncRaw = new ControlCheckBox();
			this.group_Server_SpecialFolders = new SeparatorBox();
			this.tableLayoutPanelEx4 = new TableLayoutPanelEx();
			this.checkAutodetectFolderNames = new ControlCheckBox();
			this.labelSentName = new RightAlignedLabel();
			this.textBoxSentName = new ControlTextBox();
			this.labelDraftsName = new RightAlignedLabel();
			this.textBoxDraftsName = new ControlTextBox();
			this.labelTrashName = new RightAlignedLabel();
			this.textBoxTrashName = new ControlTextBox();
			this.labelJunkNames = new RightAlignedLabel();
			this.textBoxJunkName = new ControlTextBox();
			this.labelArchiveName = new RightAlignedLabel();
			this.textBoxArchiveName = new ControlTextBox();
			this.tabDelegation = new SwitchPanel();
			this.tabSharing = new SwitchPanel();
			this.tabQuota = new SwitchPanel();
			this.tabSynchronization = new SwitchPanel();
			this.tabRepair = new SwitchPanel();
			this.checkEnableHybridMode = new ControlCheckBox();
			this.tablePanel_General.SuspendLayout();
			this.flowLayoutPanelDefaultReminder.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutSynchronization.SuspendLayout();
			this.tableLayoutPanelEx3.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanelButtons.SuspendLayout();
			this.tabSwitcher.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.tabAccount.SuspendLayout();
			this.tableLayoutPanelAccount.SuspendLayout();
			this.table_IdentityName.SuspendLayout();
			this.group_Server_Offline.SuspendLayout();
			this.tableLayoutPanelEx1.SuspendLayout();
			this.tableLayoutPanelEx2.SuspendLayout();
			this.group_Server_SpecialFolders.SuspendLayout();
			this.tableLayoutPanelEx4.SuspendLayout();
			this.tabDelegation.SuspendLayout();
			this.tabSharing.SuspendLayout();
			this.tabQuota.SuspendLayout();
			this.tabSynchronization.SuspendLayout();
			this.tabRepair.SuspendLayout();
			((ISupportInitialize)this).BeginInit();
			this.SuspendLayout();
			// 
			// tablePanel_General
			// 
			resources.ApplyResources(this.tablePanel_General, "tablePanel_General");
			this.tablePanel_General.Controls.Add(this.labelName, 0, 0);
			this.tablePanel_General.Controls.Add(this.textName, 1, 0);
			this.tablePanel_General.Controls.Add(this.labelLocation, 0, 1);
			this.tablePanel_General.Controls.Add(this.textLocation, 1, 1);
			this.tablePanel_General.Controls.Add(this.labelServerPath, 0, 2);
			this.tablePanel_General.Controls.Add(this.textServerPath, 1, 2);
			this.tablePanel_General.Controls.Add(this.labelType, 0, 3);
			this.tablePanel_General.Controls.Add(this.textType, 1, 3);
			this.tablePanel_General.Controls.Add(this.labelMessages, 0, 4);
			this.tablePanel_General.Controls.Add(this.labelMessagesCount, 1, 4);
			this.tablePanel_General.Controls.Add(this.labelUnreadMessages, 0, 5);
			this.tablePanel_General.Controls.Add(this.labelUnreadCount, 1, 5);
			this.tablePanel_General.Controls.Add(this.labelItems, 0, 6);
			this.tablePanel_General.Controls.Add(this.labelItemsCount, 1, 6);
			this.tablePanel_General.Controls.Add(this.separatorColor, 0, 7);
			this.tablePanel_General.Controls.Add(this.labelColor, 0, 8);
			this.tablePanel_General.Controls.Add(this.colorPresetSelector1, 1, 8);
			this.tablePanel_General.Controls.Add(this.labelDefaultReminder, 0, 9);
			this.tablePanel_General.Controls.Add(this.flowLayoutPanelDefaultReminder, 1, 9);
			this.tablePanel_General.Controls.Add(this.labelDefaultMeetingDuration, 0, 10);
			this.tablePanel_General.Controls.Add(this.comboBoxDefaultMeetingDuration, 1, 10);
			this.tablePanel_General.Controls.Add(this.labelDefaultTaskDuration, 0, 11);
			this.tablePanel_General.Controls.Add(this.comboBoxDefaultTaskDuration, 1, 11);
			this.tablePanel_General.Controls.Add(this.separatorReminders, 0, 12);
			this.tablePanel_General.Controls.Add(this.cbProcessReminders, 0, 13);
			this.tablePanel_General.Controls.Add(this.cbShowInHistory, 0, 14);
			this.tablePanel_General.Controls.Add(this.cbShowInToDo, 0, 15);
			this.tablePanel_General.Controls.Add(this.cbShowInCalendarTasks, 0, 16);
			this.tablePanel_General.Controls.Add(this.cbShowInAllContacts, 0, 17);
			this.tablePanel_General.Name = "tablePanel_General";
			// 
			// labelName
			// 
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Name = "labelName";
			// 
			// textName
			// 
			resources.ApplyResources(this.textName, "textName");
			this.textName.Name = "textName";
			this.textName.ReadOnly = true;
			// 
			// labelLocation
			// 
			resources.ApplyResources(this.labelLocation, "labelLocation");
			this.labelLocation.Name = "labelLocation";
			// 
			// textLocation
			// 
			resources.ApplyResources(this.textLocation, "textLocation");
			this.textLocation.Name = "textLocation";
			this.textLocation.ReadOnly = true;
			// 
			// labelServerPath
			// 
			resources.ApplyResources(this.labelServerPath, "labelServerPath");
			this.labelServerPath.Name = "labelServerPath";
			// 
			// textServerPath
			// 
			resources.ApplyResources(this.textServerPath, "textServerPath");
			this.textServerPath.Name = "textServerPath";
			this.textServerPath.ReadOnly = true;
			// 
			// labelType
			// 
			resources.ApplyResources(this.labelType, "labelType");
			this.labelType.Name = "labelType";
			// 
			// textType
			// 
			resources.ApplyResources(this.textType, "textType");
			this.textType.Name = "textType";
			this.textType.ReadOnly = true;
			// 
			// labelMessages
			// 
			resources.ApplyResources(this.labelMessages, "labelMessages");
			this.labelMessages.Name = "labelMessages";
			// 
			// labelMessagesCount
			// 
			resources.ApplyResources(this.labelMessagesCount, "labelMessagesCount");
			this.labelMessagesCount.Name = "labelMessagesCount";
			// 
			// labelUnreadMessages
			// 
			resources.ApplyResources(this.labelUnreadMessages, "labelUnreadMessages");
			this.labelUnreadMessages.Name = "labelUnreadMessages";
			// 
			// labelUnreadCount
			// 
			resources.ApplyResources(this.labelUnreadCount, "labelUnreadCount");
			this.labelUnreadCount.Name = "labelUnreadCount";
			// 
			// labelItems
			// 
			resources.ApplyResources(this.labelItems, "labelItems");
			this.labelItems.Name = "labelItems";
			// 
			// labelItemsCount
			// 
			resources.ApplyResources(this.labelItemsCount, "labelItemsCount");
			this.labelItemsCount.Name = "labelItemsCount";
			// 
			// separatorColor
			// 
			this.separatorColor.BackColor = SystemColors.ControlDark;
			this.tablePanel_General.SetColumnSpan(this.separatorColor, 2);
			resources.ApplyResources(this.separatorColor, "separatorColor");
			this.separatorColor.Name = "separatorColor";
			// 
			// labelColor
			// 
			resources.ApplyResources(this.labelColor, "labelColor");
			this.labelColor.Name = "labelColor";
			// 
			// colorPresetSelector1
			// 
			resources.ApplyResources(this.colorPresetSelector1, "colorPresetSelector1");
			this.colorPresetSelector1.Name = "colorPresetSelector1";
			// 
			// labelDefaultReminder
			// 
			resources.ApplyResources(this.labelDefaultReminder, "labelDefaultReminder");
			this.labelDefaultReminder.Name = "labelDefaultReminder";
			// 
			// flowLayoutPanelDefaultReminder
			// 
			resources.ApplyResources(this.flowLayoutPanelDefaultReminder, "flowLayoutPanelDefaultReminder");
			this.flowLayoutPanelDefaultReminder.Controls.Add(this.comboBoxReminderAdvance1);
			this.flowLayoutPanelDefaultReminder.Controls.Add(this.comboBoxTaskReminderAdvance);
			this.flowLayoutPanelDefaultReminder.Name = "flowLayoutPanelDefaultReminder";
			// 
			// comboBoxReminderAdvance1
			// 
			resources.ApplyResources(this.comboBoxReminderAdvance1, "comboBoxReminderAdvance1");
			this.comboBoxReminderAdvance1.Name = "comboBoxReminderAdvance1";
			this.comboBoxReminderAdvance1.ShowAtStartup = true;
			this.comboBoxReminderAdvance1.ShowNoAdvance = true;
			this.comboBoxReminderAdvance1.TextEllipsis = false;
			// 
			// comboBoxTaskReminderAdvance
			// 
			resources.ApplyResources(this.comboBoxTaskReminderAdvance, "comboBoxTaskReminderAdvance");
			this.comboBoxTaskReminderAdvance.Name = "comboBoxTaskReminderAdvance";
			this.comboBoxTaskReminderAdvance.TextEllipsis = false;
			// 
			// labelDefaultMeetingDuration
			// 
			resources.ApplyResources(this.labelDefaultMeetingDuration, "labelDefaultMeetingDuration");
			this.labelDefaultMeetingDuration.Name = "labelDefaultMeetingDuration";
			// 
			// comboBoxDefaultMeetingDuration
			// 
			resources.ApplyResources(this.comboBoxDefaultMeetingDuration, "comboBoxDefaultMeetingDuration");
			this.comboBoxDefaultMeetingDuration.Name = "comboBoxDefaultMeetingDuration";
			this.comboBoxDefaultMeetingDuration.ShowAtStartup = false;
			this.comboBoxDefaultMeetingDuration.ShowNoAdvance = false;
			this.comboBoxDefaultMeetingDuration.TextEllipsis = false;
			// 
			// labelDefaultTaskDuration
			// 
			resources.ApplyResources(this.labelDefaultTaskDuration, "labelDefaultTaskDuration");
			this.labelDefaultTaskDuration.Name = "labelDefaultTaskDuration";
			// 
			// comboBoxDefaultTaskDuration
			// 
			resources.ApplyResources(this.comboBoxDefaultTaskDuration, "comboBoxDefaultTaskDuration");
			this.comboBoxDefaultTaskDuration.Name = "comboBoxDefaultTaskDuration";
			this.comboBoxDefaultTaskDuration.ShowAtStartup = false;
			this.comboBoxDefaultTaskDuration.ShowNoAdvance = false;
			this.comboBoxDefaultTaskDuration.TextEllipsis = false;
			// 
			// separatorReminders
			// 
			this.separatorReminders.BackColor = SystemColors.ControlDark;
			this.tablePanel_General.SetColumnSpan(this.separatorReminders, 2);
			resources.ApplyResources(this.separatorReminders, "separatorReminders");
			this.separatorReminders.Name = "separatorReminders";
			// 
			// cbProcessReminders
			// 
			this.tablePanel_General.SetColumnSpan(this.cbProcessReminders, 2);
			resources.ApplyResources(this.cbProcessReminders, "cbProcessReminders");
			this.cbProcessReminders.Name = "cbProcessReminders";
			// 
			// cbShowInHistory
			// 
			this.tablePanel_General.SetColumnSpan(this.cbShowInHistory, 2);
			resources.ApplyResources(this.cbShowInHistory, "cbShowInHistory");
			this.cbShowInHistory.Name = "cbShowInHistory";
			// 
			// cbShowInToDo
			// 
			this.tablePanel_General.SetColumnSpan(this.cbShowInToDo, 2);
			resources.ApplyResources(this.cbShowInToDo, "cbShowInToDo");
			this.cbShowInToDo.Name = "cbShowInToDo";
			// 
			// cbShowInCalendarTasks
			// 
			this.tablePanel_General.SetColumnSpan(this.cbShowInCalendarTasks, 2);
			resources.ApplyResources(this.cbShowInCalendarTasks, "cbShowInCalendarTasks");
			this.cbShowInCalendarTasks.Name = "cbShowInCalendarTasks";
			// 
			// cbShowInAllContacts
			// 
			this.tablePanel_General.SetColumnSpan(this.cbShowInAllContacts, 2);
			resources.ApplyResources(this.cbShowInAllContacts, "cbShowInAllContacts");
			this.cbShowInAllContacts.Name = "cbShowInAllContacts";
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.label_AccountsICanAccess, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.button_DelegationShow, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.label_ChangeDelegation, 0, 1);
			this.tableLayoutPanel4.Controls.Add(this.button_DelegationEdit, 1, 1);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// label_AccountsICanAccess
			// 
			resources.ApplyResources(this.label_AccountsICanAccess, "label_AccountsICanAccess");
			this.label_AccountsICanAccess.Name = "label_AccountsICanAccess";
			// 
			// button_DelegationShow
			// 
			resources.ApplyResources(this.button_DelegationShow, "button_DelegationShow");
			this.button_DelegationShow.Name = "button_DelegationShow";
			this.button_DelegationShow.Click += new EventHandler(this.button_DelegationShow_Click);
			// 
			// label_ChangeDelegation
			// 
			resources.ApplyResources(this.label_ChangeDelegation, "label_ChangeDelegation");
			this.label_ChangeDelegation.Name = "label_ChangeDelegation";
			// 
			// button_DelegationEdit
			// 
			resources.ApplyResources(this.button_DelegationEdit, "button_DelegationEdit");
			this.button_DelegationEdit.Name = "button_DelegationEdit";
			this.button_DelegationEdit.Click += new EventHandler(this.button_DelegationEdit_Click);
			// 
			// controlWaitingAcl
			// 
			resources.ApplyResources(this.controlWaitingAcl, "controlWaitingAcl");
			this.controlWaitingAcl.BackColor = Color.Transparent;
			this.controlWaitingAcl.Name = "controlWaitingAcl";
			this.controlWaitingAcl.ShowInAutomationContentView = false;
			this.controlWaitingAcl.TabStop = false;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.datagridPrincipals, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.datagridPrivileges, 0, 3);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// datagridPrincipals
			// 
			this.datagridPrincipals.AutomaticallyResizeColumnsToFit = true;
			this.datagridPrincipals.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.datagridPrincipals, "datagridPrincipals");
			this.datagridPrincipals.FullRowSelect = true;
			this.datagridPrincipals.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
			this.datagridPrincipals.Name = "datagridPrincipals";
			this.datagridPrincipals.SelectedItemHighLightColor = Color.Empty;
			this.datagridPrincipals.FocusedIndexChanged += new EventHandler<DataGridFocusedIndexChangedEventArgs>(this.datagridPrincipals_FocusedIndexChanged);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.buttonPrincipalRemove);
			this.flowLayoutPanel1.Controls.Add(this.buttonPrincipalAdd);
			this.flowLayoutPanel1.Controls.Add(this.controlWaitingAcl);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// buttonPrincipalRemove
			// 
			resources.ApplyResources(this.buttonPrincipalRemove, "buttonPrincipalRemove");
			this.buttonPrincipalRemove.Name = "buttonPrincipalRemove";
			this.buttonPrincipalRemove.Click += new EventHandler(this.buttonPrincipalRemove_Click);
			// 
			// buttonPrincipalAdd
			// 
			resources.ApplyResources(this.buttonPrincipalAdd, "buttonPrincipalAdd");
			this.buttonPrincipalAdd.Name = "buttonPrincipalAdd";
			this.buttonPrincipalAdd.Click += new EventHandler(this.buttonPrincipalAdd_Click);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.labelPrivilegeSet, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxPrivilegeSet, 1, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// labelPrivilegeSet
			// 
			resources.ApplyResources(this.labelPrivilegeSet, "labelPrivilegeSet");
			this.labelPrivilegeSet.Name = "labelPrivilegeSet";
			// 
			// comboBoxPrivilegeSet
			// 
			resources.ApplyResources(this.comboBoxPrivilegeSet, "comboBoxPrivilegeSet");
			this.comboBoxPrivilegeSet.Items.Add(resources.GetString("comboBoxPrivilegeSet.Items"));
			this.comboBoxPrivilegeSet.Items.Add(resources.GetString("comboBoxPrivilegeSet.Items1"));
			this.comboBoxPrivilegeSet.Items.Add(resources.GetString("comboBoxPrivilegeSet.Items2"));
			this.comboBoxPrivilegeSet.Name = "comboBoxPrivilegeSet";
			this.comboBoxPrivilegeSet.TextEllipsis = false;
			this.comboBoxPrivilegeSet.SelectedIndexChanged += new EventHandler<System.EventArgs>(this.comboBoxPrivilegeSet_SelectedIndexChanged);
			// 
			// datagridPrivileges
			// 
			resources.ApplyResources(this.datagridPrivileges, "datagridPrivileges");
			this.datagridPrivileges.AutomaticallyResizeColumnsToFit = true;
			this.datagridPrivileges.BorderStyle = BorderStyle.FixedSingle;
			this.datagridPrivileges.FullRowSelect = true;
			this.datagridPrivileges.Name = "datagridPrivileges";
			this.datagridPrivileges.SelectedItemHighLightColor = Color.Empty;
			this.datagridPrivileges.CellClicked += new EventHandler<DataGridCellClickedEventArgs>(this.datagridPrivileges_CellClicked);
			// 
			// controlWaitingQuota
			// 
			resources.ApplyResources(this.controlWaitingQuota, "controlWaitingQuota");
			this.controlWaitingQuota.BackColor = Color.Transparent;
			this.controlWaitingQuota.Name = "controlWaitingQuota";
			this.controlWaitingQuota.ShowInAutomationContentView = false;
			this.controlWaitingQuota.TabStop = false;
			// 
			// tableLayoutQuota
			// 
			resources.ApplyResources(this.tableLayoutQuota, "tableLayoutQuota");
			this.tableLayoutQuota.Name = "tableLayoutQuota";
			// 
			// tableLayoutSynchronization
			// 
			resources.ApplyResources(this.tableLayoutSynchronization, "tableLayoutSynchronization");
			this.tableLayoutSynchronization.Controls.Add(this.checkSynchronize, 0, 0);
			this.tableLayoutSynchronization.Controls.Add(this.tableLayoutPanelEx3, 0, 1);
			this.tableLayoutSynchronization.Name = "tableLayoutSynchronization";
			// 
			// checkSynchronize
			// 
			resources.ApplyResources(this.checkSynchronize, "checkSynchronize");
			this.checkSynchronize.Name = "checkSynchronize";
			this.checkSynchronize.CheckedChanged += new EventHandler(this.checkSynchronize_CheckedChanged);
			// 
			// tableLayoutPanelEx3
			// 
			resources.ApplyResources(this.tableLayoutPanelEx3, "tableLayoutPanelEx3");
			this.tableLayoutSynchronization.SetColumnSpan(this.tableLayoutPanelEx3, 2);
			this.tableLayoutPanelEx3.Controls.Add(this.labelEx1, 0, 0);
			this.tableLayoutPanelEx3.Controls.Add(this.comboBoxOfflineSync, 1, 0);
			this.tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
			// 
			// labelEx1
			// 
			resources.ApplyResources(this.labelEx1, "labelEx1");
			this.labelEx1.Name = "labelEx1";
			// 
			// comboBoxOfflineSync
			// 
			resources.ApplyResources(this.comboBoxOfflineSync, "comboBoxOfflineSync");
			this.comboBoxOfflineSync.Items.Add(resources.GetString("comboBoxOfflineSync.Items"));
			this.comboBoxOfflineSync.Items.Add(resources.GetString("comboBoxOfflineSync.Items1"));
			this.comboBoxOfflineSync.Items.Add(resources.GetString("comboBoxOfflineSync.Items2"));
			this.comboBoxOfflineSync.Name = "comboBoxOfflineSync";
			this.comboBoxOfflineSync.SelectedIndex = 1;
			this.comboBoxOfflineSync.TextEllipsis = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.repairLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.repairButton, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.reclassifyLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.reclassifyButton, 0, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// repairLabel
			// 
			resources.ApplyResources(this.repairLabel, "repairLabel");
			this.repairLabel.Name = "repairLabel";
			// 
			// repairButton
			// 
			resources.ApplyResources(this.repairButton, "repairButton");
			this.repairButton.Name = "repairButton";
			this.repairButton.Click += new EventHandler(this.repairButton_Click);
			// 
			// reclassifyLabel
			// 
			resources.ApplyResources(this.reclassifyLabel, "reclassifyLabel");
			this.reclassifyLabel.Name = "reclassifyLabel";
			// 
			// reclassifyButton
			// 
			resources.ApplyResources(this.reclassifyButton, "reclassifyButton");
			this.reclassifyButton.Name = "reclassifyButton";
			this.reclassifyButton.Click += new EventHandler(this.reclassifyButton_Click);
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// flowLayoutPanelButtons
			// 
			resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
			this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
			this.flowLayoutPanelButtons.Controls.Add(this.buttonOk);
			this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
			// 
			// tabSwitcher
			// 
			resources.ApplyResources(this.tabSwitcher, "tabSwitcher");
			this.tabSwitcher.Name = "tabSwitcher";
			this.tabSwitcher.Controls.Add(this.tabGeneral);
			this.tabSwitcher.Controls.Add(this.tabAccount);
			this.tabSwitcher.Controls.Add(this.tabDelegation);
			this.tabSwitcher.Controls.Add(this.tabSharing);
			this.tabSwitcher.Controls.Add(this.tabQuota);
			this.tabSwitcher.Controls.Add(this.tabSynchronization);
			this.tabSwitcher.Controls.Add(this.tabRepair);
			this.tabSwitcher.TabDisplayStyle = TabDisplayStyle.Text;
			this.tabSwitcher.TabSize = new Size(0, 0);
			this.tabSwitcher.AfterPanelActivated += new EventHandler<PanelEventArgs>(this.TabSwitcher_AfterPanelActivated);
			// 
			// tabGeneral
			// 
			resources.ApplyResources(this.tabGeneral, "tabGeneral");
			this.tabGeneral.Controls.Add(this.tablePanel_General);
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.TabStop = true;
			// 
			// tabAccount
			// 
			this.tabAccount.Controls.Add(this.tableLayoutPanelAccount);
			resources.ApplyResources(this.tabAccount, "tabAccount");
			this.tabAccount.Name = "tabAccount";
			this.tabAccount.TabStop = true;
			// 
			// tableLayoutPanelAccount
			// 
			resources.ApplyResources(this.tableLayoutPanelAccount, "tableLayoutPanelAccount");
			this.tableLayoutPanelAccount.Controls.Add(this.table_IdentityName, 0, 0);
			this.tableLayoutPanelAccount.Controls.Add(this.group_Server_Offline, 0, 1);
			this.tableLayoutPanelAccount.Controls.Add(this.group_Server_SpecialFolders, 0, 2);
			this.tableLayoutPanelAccount.Name = "tableLayoutPanelAccount";
			// 
			// table_IdentityName
			// 
			resources.ApplyResources(this.table_IdentityName, "table_IdentityName");
			this.table_IdentityName.Controls.Add(this.label_General_AccountName, 0, 0);
			this.table_IdentityName.Controls.Add(this.text_IdentityName, 1, 0);
			this.table_IdentityName.Controls.Add(this.label_General_Name, 0, 1);
			this.table_IdentityName.Controls.Add(this.text_Name, 1, 1);
			this.table_IdentityName.Controls.Add(this.label_General_Email, 0, 2);
			this.table_IdentityName.Controls.Add(this.text_Email, 1, 2);
			this.table_IdentityName.Controls.Add(this.controlChooseAccountAvatar, 2, 0);
			this.table_IdentityName.Name = "table_IdentityName";
			// 
			// label_General_AccountName
			// 
			resources.ApplyResources(this.label_General_AccountName, "label_General_AccountName");
			this.label_General_AccountName.Name = "label_General_AccountName";
			// 
			// text_IdentityName
			// 
			resources.ApplyResources(this.text_IdentityName, "text_IdentityName");
			this.text_IdentityName.Name = "text_IdentityName";
			// 
			// label_General_Name
			// 
			resources.ApplyResources(this.label_General_Name, "label_General_Name");
			this.label_General_Name.Name = "label_General_Name";
			// 
			// text_Name
			// 
			resources.ApplyResources(this.text_Name, "text_Name");
			this.text_Name.Name = "text_Name";
			// 
			// label_General_Email
			// 
			resources.ApplyResources(this.label_General_Email, "label_General_Email");
			this.label_General_Email.Name = "label_General_Email";
			// 
			// text_Email
			// 
			resources.ApplyResources(this.text_Email, "text_Email");
			this.text_Email.BackColor = SystemColors.ControlLightLight;
			this.text_Email.Name = "text_Email";
			this.text_Email.PlaceholderColor = Color.Empty;
			// 
			// controlChooseAccountAvatar
			// 
			resources.ApplyResources(this.controlChooseAccountAvatar, "controlChooseAccountAvatar");
			this.controlChooseAccountAvatar.AvatarLookupEmail = null;
			this.controlChooseAccountAvatar.Name = "controlChooseAccountAvatar";
			this.table_IdentityName.SetRowSpan(this.controlChooseAccountAvatar, 3);
			this.controlChooseAccountAvatar.AvatarChanged += new EventHandler(this.controlChooseAccountAvatar_AvatarChanged);
			// 
			// group_Server_Offline
			// 
			resources.ApplyResources(this.group_Server_Offline, "group_Server_Offline");
			this.group_Server_Offline.BoxStyle = SeparatorBox.Style.Header;
			this.group_Server_Offline.Controls.Add(this.tableLayoutPanelEx1);
			this.group_Server_Offline.Name = "group_Server_Offline";
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Controls.Add(this.labelLimitedTimeSync, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.comboBoxLimitedTimeSync, 1, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.checkSharedAccountSynchronize, 0, 1);
			this.tableLayoutPanelEx1.Controls.Add(this.tableLayoutPanelEx2, 0, 2);
			this.tableLayoutPanelEx1.Controls.Add(this.checkEnableHybridMode, 0, 3);
			this.tableLayoutPanelEx1.Controls.Add(this.checkSyncRaw, 0, 4);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// labelLimitedTimeSync
			// 
			resources.ApplyResources(this.labelLimitedTimeSync, "labelLimitedTimeSync");
			this.labelLimitedTimeSync.Name = "labelLimitedTimeSync";
			// 
			// comboBoxLimitedTimeSync
			// 
			resources.ApplyResources(this.comboBoxLimitedTimeSync, "comboBoxLimitedTimeSync");
			this.comboBoxLimitedTimeSync.Items.Add(resources.GetString("comboBoxLimitedTimeSync.Items"));
			this.comboBoxLimitedTimeSync.Name = "comboBoxLimitedTimeSync";
			this.comboBoxLimitedTimeSync.SelectedIndex = 0;
			this.comboBoxLimitedTimeSync.TextEllipsis = false;
			// 
			// checkSharedAccountSynchronize
			// 
			this.tableLayoutPanelEx1.SetColumnSpan(this.checkSharedAccountSynchronize, 2);
			resources.ApplyResources(this.checkSharedAccountSynchronize, "checkSharedAccountSynchronize");
			this.checkSharedAccountSynchronize.Name = "checkSharedAccountSynchronize";
			this.checkSharedAccountSynchronize.CheckedChanged += new EventHandler(this.checkSharedAccountSynchronize_CheckedChanged);
			// 
			// tableLayoutPanelEx2
			// 
			resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
			this.tableLayoutPanelEx1.SetColumnSpan(this.tableLayoutPanelEx2, 2);
			this.tableLayoutPanelEx2.Controls.Add(this.labelEx2, 0, 0);
			this.tableLayoutPanelEx2.Controls.Add(this.comboBoxSharedAccountOfflineSync, 1, 0);
			this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
			// 
			// labelEx2
			// 
			resources.ApplyResources(this.labelEx2, "labelEx2");
			this.labelEx2.Name = "labelEx2";
			// 
			// comboBoxSharedAccountOfflineSync
			// 
			resources.ApplyResources(this.comboBoxSharedAccountOfflineSync, "comboBoxSharedAccountOfflineSync");
			this.comboBoxSharedAccountOfflineSync.Items.Add(resources.GetString("comboBoxSharedAccountOfflineSync.Items"));
			this.comboBoxSharedAccountOfflineSync.Items.Add(resources.GetString("comboBoxSharedAccountOfflineSync.Items1"));
			this.comboBoxSharedAccountOfflineSync.Items.Add(resources.GetString("comboBoxSharedAccountOfflineSync.Items2"));
			this.comboBoxSharedAccountOfflineSync.Name = "comboBoxSharedAccountOfflineSync";
			this.comboBoxSharedAccountOfflineSync.SelectedIndex = 1;
			this.comboBoxSharedAccountOfflineSync.TextEllipsis = false;
			// 
			// checkSyncRaw
			// 
			this.tableLayoutPanelEx1.SetColumnSpan(this.checkSyncRaw, 2);
			resources.ApplyResources(this.checkSyncRaw, "checkSyncRaw");
			this.checkSyncRaw.Name = "checkSyncRaw";
			this.checkSyncRaw.CheckedChanged += new EventHandler(this.checkSyncRaw_CheckedChanged);
			// 
			// group_Server_SpecialFolders
			// 
			resources.ApplyResources(this.group_Server_SpecialFolders, "group_Server_SpecialFolders");
			this.group_Server_SpecialFolders.BoxStyle = SeparatorBox.Style.Header;
			this.group_Server_SpecialFolders.Controls.Add(this.tableLayoutPanelEx4);
			this.group_Server_SpecialFolders.Name = "group_Server_SpecialFolders";
			// 
			// tableLayoutPanelEx4
			// 
			resources.ApplyResources(this.tableLayoutPanelEx4, "tableLayoutPanelEx4");
			this.tableLayoutPanelEx4.Controls.Add(this.checkAutodetectFolderNames, 0, 0);
			this.tableLayoutPanelEx4.Controls.Add(this.labelSentName, 0, 1);
			this.tableLayoutPanelEx4.Controls.Add(this.textBoxSentName, 1, 1);
			this.tableLayoutPanelEx4.Controls.Add(this.labelDraftsName, 0, 2);
			this.tableLayoutPanelEx4.Controls.Add(this.textBoxDraftsName, 1, 2);
			this.tableLayoutPanelEx4.Controls.Add(this.labelTrashName, 0, 3);
			this.tableLayoutPanelEx4.Controls.Add(this.textBoxTrashName, 1, 3);
			this.tableLayoutPanelEx4.Controls.Add(this.labelJunkNames, 0, 4);
			this.tableLayoutPanelEx4.Controls.Add(this.textBoxJunkName, 1, 4);
			this.tableLayoutPanelEx4.Controls.Add(this.labelArchiveName, 0, 5);
			this.tableLayoutPanelEx4.Controls.Add(this.textBoxArchiveName, 1, 5);
			this.tableLayoutPanelEx4.Name = "tableLayoutPanelEx4";
			// 
			// checkAutodetectFolderNames
			// 
			this.tableLayoutPanelEx4.SetColumnSpan(this.checkAutodetectFolderNames, 2);
			resources.ApplyResources(this.checkAutodetectFolderNames, "checkAutodetectFolderNames");
			this.checkAutodetectFolderNames.Name = "checkAutodetectFolderNames";
			this.checkAutodetectFolderNames.CheckedChanged += new EventHandler(this.checkAutodetectFolderNames_CheckedChanged);
			// 
			// labelSentName
			// 
			resources.ApplyResources(this.labelSentName, "labelSentName");
			this.labelSentName.Name = "labelSentName";
			// 
			// textBoxSentName
			// 
			resources.ApplyResources(this.textBoxSentName, "textBoxSentName");
			this.textBoxSentName.Name = "textBoxSentName";
			// 
			// labelDraftsName
			// 
			resources.ApplyResources(this.labelDraftsName, "labelDraftsName");
			this.labelDraftsName.Name = "labelDraftsName";
			// 
			// textBoxDraftsName
			// 
			resources.ApplyResources(this.textBoxDraftsName, "textBoxDraftsName");
			this.textBoxDraftsName.Name = "textBoxDraftsName";
			// 
			// labelTrashName
			// 
			resources.ApplyResources(this.labelTrashName, "labelTrashName");
			this.labelTrashName.Name = "labelTrashName";
			// 
			// textBoxTrashName
			// 
			resources.ApplyResources(this.textBoxTrashName, "textBoxTrashName");
			this.textBoxTrashName.Name = "textBoxTrashName";
			// 
			// labelJunkNames
			// 
			resources.ApplyResources(this.labelJunkNames, "labelJunkNames");
			this.labelJunkNames.Name = "labelJunkNames";
			// 
			// textBoxJunkName
			// 
			resources.ApplyResources(this.textBoxJunkName, "textBoxJunkName");
			this.textBoxJunkName.Name = "textBoxJunkName";
			// 
			// labelArchiveName
			// 
			resources.ApplyResources(this.labelArchiveName, "labelArchiveName");
			this.labelArchiveName.Name = "labelArchiveName";
			// 
			// textBoxArchiveName
			// 
			resources.ApplyResources(this.textBoxArchiveName, "textBoxArchiveName");
			this.textBoxArchiveName.Name = "textBoxArchiveName";
			// 
			// tabDelegation
			// 
			this.tabDelegation.Controls.Add(this.tableLayoutPanel4);
			resources.ApplyResources(this.tabDelegation, "tabDelegation");
			this.tabDelegation.Name = "tabDelegation";
			this.tabDelegation.TabStop = true;
			// 
			// tabSharing
			// 
			this.tabSharing.Controls.Add(this.tableLayoutPanel3);
			resources.ApplyResources(this.tabSharing, "tabSharing");
			this.tabSharing.Name = "tabSharing";
			this.tabSharing.TabStop = true;
			this.tabSharing.Enter += new EventHandler(this.tabSharing_Enter);
			// 
			// tabQuota
			// 
			this.tabQuota.Controls.Add(this.tableLayoutQuota);
			this.tabQuota.Controls.Add(this.controlWaitingQuota);
			resources.ApplyResources(this.tabQuota, "tabQuota");
			this.tabQuota.Name = "tabQuota";
			this.tabQuota.TabStop = true;
			// 
			// tabSynchronization
			// 
			this.tabSynchronization.Controls.Add(this.tableLayoutSynchronization);
			resources.ApplyResources(this.tabSynchronization, "tabSynchronization");
			this.tabSynchronization.Name = "tabSynchronization";
			this.tabSynchronization.TabStop = true;
			// 
			// tabRepair
			// 
			resources.ApplyResources(this.tabRepair, "tabRepair");
			this.tabRepair.Controls.Add(this.tableLayoutPanel1);
			this.tabRepair.Name = "tabRepair";
			this.tabRepair.TabStop = true;
			// 
			// checkEnableHybridMode
			// 
			this.tableLayoutPanelEx1.SetColumnSpan(this.checkEnableHybridMode, 2);
			resources.ApplyResources(this.checkEnableHybridMode, "checkEnableHybridMode");
			this.checkEnableHybridMode.Name = "checkEnableHybridMode";
			// 
			// FormFolderProperties
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.tabSwitcher);
			this.Controls.Add(this.flowLayoutPanelButtons);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFolderProperties";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tablePanel_General.ResumeLayout(false);
			this.tablePanel_General.PerformLayout();
			this.flowLayoutPanelDefaultReminder.ResumeLayout(false);
			this.flowLayoutPanelDefaultReminder.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutSynchronization.ResumeLayout(false);
			this.tableLayoutSynchronization.PerformLayout();
			this.tableLayoutPanelEx3.ResumeLayout(false);
			this.tableLayoutPanelEx3.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanelButtons.ResumeLayout(false);
			this.flowLayoutPanelButtons.PerformLayout();
			this.tabSwitcher.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabGeneral.PerformLayout();
			this.tabAccount.ResumeLayout(false);
			this.tabAccount.PerformLayout();
			this.tableLayoutPanelAccount.ResumeLayout(false);
			this.tableLayoutPanelAccount.PerformLayout();
			this.table_IdentityName.ResumeLayout(false);
			this.table_IdentityName.PerformLayout();
			this.group_Server_Offline.ResumeLayout(false);
			this.group_Server_Offline.PerformLayout();
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			this.tableLayoutPanelEx2.ResumeLayout(false);
			this.tableLayoutPanelEx2.PerformLayout();
			this.group_Server_SpecialFolders.ResumeLayout(false);
			this.group_Server_SpecialFolders.PerformLayout();
			this.tableLayoutPanelEx4.ResumeLayout(false);
			this.tableLayoutPanelEx4.PerformLayout();
			this.tabDelegation.ResumeLayout(false);
			this.tabDelegation.PerformLayout();
			this.tabSharing.ResumeLayout(false);
			this.tabQuota.ResumeLayout(false);
			this.tabQuota.PerformLayout();
			this.tabSynchronization.ResumeLayout(false);
			this.tabSynchronization.PerformLayout();
			this.tabRepair.ResumeLayout(false);
			this.tabRepair.PerformLayout();
			((ISupportInitialize)this).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Nested types

		/// <summary>
		/// One row of the privilege grid. Allow and Deny exclude each other: setting either to true
		/// clears the other, while setting one to false leaves the other as it is.
		/// </summary>
		private class PrivilegeEntry
		{
			private readonly Privilege privilege;
			private bool allow;
			private bool deny;

			public PrivilegeEntry(Privilege p)
			{
				privilege = p;
			}

			public Privilege Privilege
			{
				get { return privilege; }
			}

			/// <summary>
			/// The description follows the current UI culture at each read.
			/// </summary>
			public string Description
			{
				get { return privilege.GetDescription(CultureInfo.CurrentUICulture); }
			}

			public bool Allow
			{
				get { return allow; }
				set
				{
					allow = value;
					if (value)
					{
						deny = false;
					}
				}
			}

			public bool Deny
			{
				get { return deny; }
				set
				{
					deny = value;
					if (value)
					{
						allow = false;
					}
				}
			}
		}

		/// <summary>
		/// A preset in the privilege-set combo. ToString returns the name, which is the text the
		/// combo shows.
		/// </summary>
		private class UIPrivilegeSet
		{
			private readonly string name;
			private readonly PrivilegeSet privilegeSet;

			public UIPrivilegeSet(string name, PrivilegeSet privilegeSet)
			{
				this.name = name;
				this.privilegeSet = privilegeSet;
			}

			public string Name
			{
				get { return name; }
			}

			public PrivilegeSet PrivilegeSet
			{
				get { return privilegeSet; }
			}

			public override string ToString()
			{
				return name;
			}
		}

		/// <summary>
		/// Orders principals for the principal list: null first, URI principals before other types,
		/// other types by their enum value, and URI principals by display name. Two non-URI
		/// principals of the same type compare as equal.
		/// </summary>
		public class PrincipalComparer : IComparer<PrincipalReference>
		{
			public int Compare(PrincipalReference x, PrincipalReference y)
			{
				if (x is null && y is null)
				{
					return 0;
				}

				if (x is null)
				{
					return -1;
				}

				if (y is null)
				{
					return 1;
				}

				if (x.Type != y.Type)
				{
					if (x.Type == PrincipalReferenceType.Uri)
					{
						return -1;
					}

					if (y.Type == PrincipalReferenceType.Uri)
					{
						return 1;
					}

					// The difference of the enum values gives the order, so type 2 against type 3
					// returns -1.
					return (int)x.Type - (int)y.Type;
				}

				if (x.Type == PrincipalReferenceType.Uri)
				{
					return x.DisplayName.CompareTo(y.DisplayName);
				}

				return 0;
			}
		}

		/// <summary>
		/// Turns the counts reported during classification into a percentage for the progress
		/// dialog.
		/// </summary>
		private class ClassifyProgress : IProgress<int>
		{
			private readonly int totalCount;
			private readonly IProgressReporter reporter;
			private long processedCount;
			public int percentage;

			public ClassifyProgress(int totalCount, IProgressReporter reporter)
			{
				this.totalCount = totalCount;
				this.reporter = reporter;
			}

			/// <summary>
			/// Adds the increment, capped at the total, and reports whole percents: with a total of
			/// 200, reports of 100 and then 50 give 150 processed and 75 percent. The
			/// classification loop also reads the percentage field before each folder.
			/// </summary>
			public void Report(int value)
			{
				processedCount = Math.Min(totalCount, processedCount + value);
				percentage = (int)(100L * processedCount / totalCount);
				reporter.ReportProgress(percentage);
			}
		}

		#endregion
	}
}
