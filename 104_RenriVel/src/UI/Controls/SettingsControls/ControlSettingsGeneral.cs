/*
 * Settings page for general options: what opens at startup, tray behaviour, running at login, the
 * splash screen, trash and spam cleanup on exit, periodic mail checks, the activity window and the
 * default mail client. LoadSettings copies values from Program.Settings, CommonSettings,
 * RegistrySettings, GUIStatus and Integration into the controls, and SaveSettingsInternal writes
 * them back. CheckSettings runs between the two and may offer to unhide the folder chosen as the
 * start section. The startup folder text box carries its value in Tag, either a Folder object or a
 * string path. LoadSettings, the browse dialog and the save step all agree on that, and the save
 * step tells the two apart by type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.SettingsControls
{
	/// <summary>
	/// Settings page built on ControlSettingsBase, which calls the Load, Save, Check and Reload
	/// overrides below. Layout comes from InitializeComponent; items and localized texts are filled
	/// in at run time.
	/// </summary>
	public class ControlSettingsGeneral : ControlSettingsBase
	{
		// Should not show message box for showing folders again when changing settings a second time.
		internal static bool FolderVisibilityMessageBoxShown;

		/// <summary>
		/// Null when nothing is selected; callers then fall back to Inbox with ??.
		/// </summary>
		public AfterStartItem SelectedAfterStart => combo_General_AfterStart.SelectedItem as AfterStartItem;

		public ControlSettingsGeneral()
		{
			this.InitializeComponent();

			// Item lists and texts read application resources and state, so they are built only at
			// run time, not in the designer.
			if (!UIUtils.DesignMode)
			{
				this.setComboBoxItems();
				this.setDefaultAppTexts();
			}

			// The default-app hint only applies on Windows; setDefaultAppTexts also returns early
			// elsewhere, so the label is never filled there.
			label_General_ApplicationIsHandler.Visible = OperatingSystem.IsWindows();
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Removes padding from the proposed size, never going below zero, and measures the
			// inner table. For example, proposed 400x300 with 10 px padding on each side asks the
			// table about 380x280.
			var args = new Size(Math.Max(0, proposedSize.Width - Padding.Horizontal), Math.Max(0, proposedSize.Height - Padding.Vertical));
			// Adds the padding back: a table wanting 380x500 gives 400x520.
			var s = tableLayoutPanel20.GetPreferredSize(args) + Padding.Size;
			// Never returns less than MinimumSize in either dimension.
			return new Size(Math.Max(s.Width, MinimumSize.Width), Math.Max(s.Height, MinimumSize.Height));
		}

		public override void LoadSettings()
		{
			// Each load starts with the hidden-folder question not yet asked.
			FolderVisibilityMessageBoxShown = false;

			// Matches the stored section against the combo items; if none matches, the selection
			// becomes null and later code treats it as Inbox.
			var gotostart = combo_General_AfterStart.Items.OfType<AfterStartItem>().FirstOrDefault(i => i.StartupSection == CommonSettings.GoOnStartup);
			combo_General_AfterStart.SelectedItem = gotostart;

			var section = this.SelectedAfterStart;
			string startupId = Program.Settings.GetStartupFolder(string.Empty);
			if (section?.StartupSection == CommonSettings.StartupSection.SpecificFolder)
			{
				// An unresolvable stored id falls back to the Inbox of the default local account.
				// If that is also null, Tag stays null and the text shows the localized Inbox
				// name, so saving leaves the stored folder untouched.
				Folder specificFolder = Program.AccountManager.GetFolder(startupId) ?? Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.Inbox, false);

				text_General_AfterStartFolder.Tag = specificFolder;
				text_General_AfterStartFolder.Text = specificFolder != null ? specificFolder.DisplayPath : LocalizedNames.Inbox;
			}
			else if (section?.StartupSection == CommonSettings.StartupSection.Favorites || section?.StartupSection == CommonSettings.StartupSection.Tags)
			{
				// Favorites and Tags are stored as virtual paths, resolved through the main
				// window's mail folder control. The result is null when the main form cannot be
				// found.
				var realFolders = UIUtils.FindMainForm()?.GetActiveControlFolders(formMain.DisplayItemType.Mail);
				var virtualFolder = realFolders?.GetFolderFromVirtualPath(startupId ?? String.Empty);
				if (virtualFolder != null)
				{
					text_General_AfterStartFolder.Tag = virtualFolder;
					// Tags show their category name when one exists, otherwise the folder's
					// display path.
					text_General_AfterStartFolder.Text = virtualFolder is Folder vFolder ? vFolder.AssociatedCategoryName ?? vFolder.DisplayPath : LocalizedNames.Inbox;
				}
				else
				{
					// Assume startupId is a virtual folder path
					text_General_AfterStartFolder.Tag = startupId;
					text_General_AfterStartFolder.Text = startupId ?? string.Empty;
				}
			}
			else
			{
				// All other sections, SearchFolders included, keep the raw stored id as a string
				// Tag, which SaveSettingsInternal writes back unchanged.
				text_General_AfterStartFolder.Tag = startupId;
				text_General_AfterStartFolder.Text = startupId ?? string.Empty;
			}

			check_General_MinimizeToTray.Checked = Program.Settings.MinimizeToTray;
			check_General_CloseToTray.Checked = Program.Settings.CloseToTray;
			try
			{
				// Querying login registration can throw IntegrationException; the message is shown
				// as a warning and the checkbox keeps its previous state.
				check_General_RunOnStartup.Checked = Integration.IsRegisteredRunAtStartup();
			}
			catch (IntegrationException ex)
			{
				RenriVel.Common.UI.MessageBox.Show(this.ParentForm, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// When the program was started with a no-splash request, the box is disabled and
			// unchecked. The save step then skips the registry write, so the stored preference
			// survives.
			check_General_ShowSplashScreen.Enabled = !Program.Startup.NoSplashRequested;
			check_General_ShowSplashScreen.Checked = !Program.Startup.NoSplashRequested && !RegistrySettings.GetValue("NoSplashScreen", false);
			check_General_CheckMessages.Checked = Program.Settings.CheckForNewMessages;
			check_General_SendAndReceiveAtStartup.Checked = Program.Settings.ReceivePOP3OnStartup;
			check_General_EmptyTrashOnExit.Checked = Program.Settings.EmptyTrashOnExit;
			check_General_DeleteSpamOnExit.Checked = Program.Settings.DeleteSpamOnExit;
			// A negative stored age shows the default of 30 days instead.
			if (Program.Settings.DeleteSpamOnExitOlderThanDays >= 0)
			{
				// Raises Maximum to the stored value first, because NumericUpDown rejects a Value
				// outside its range. A stored 1200 gives Maximum 1200, while 45 keeps Maximum at
				// 999.
				numeric_General_SpamAge.Maximum = Math.Max(999, Program.Settings.DeleteSpamOnExitOlderThanDays);
				numeric_General_SpamAge.Value = Program.Settings.DeleteSpamOnExitOlderThanDays;
			}
			else
			{
				numeric_General_SpamAge.Value = 30;
			}

			// Chained assignment: the spam checkbox and the age field are both locked or unlocked
			// by the server's edit rule for the age setting.
			numeric_General_SpamAge.Enabled = check_General_DeleteSpamOnExit.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.DeleteSpamOnExitOlderThanDays));
			numeric_General_CheckInterval.Value = Program.Settings.CheckForNewMessagesFrequency;
			check_General_ShowWindowOnSendAndReceive.Checked = Program.Settings.ShowOperationsOnSendAndReceive;
			check_General_ShowWindowWhenErrorOccurs.Checked = Program.Settings.ShowWindowWhenErrorOccurs;
			// This option lives on GUIStatus, not in Program.Settings.
			check_General_HideWindowAfterSendAndReceive.Checked = GUIStatus.Instance.HideOperations;
		}

		public override void SaveSettingsInternal()
		{
			// With no selection, the start section is saved as Inbox.
			var selected = this.SelectedAfterStart?.StartupSection ?? CommonSettings.StartupSection.Inbox;
			CommonSettings.GoOnStartup = selected;

			// Only the four folder-bearing sections write a startup folder, and only when Tag
			// holds something; other sections leave the stored folder as it was.
			if (selected is CommonSettings.StartupSection.SpecificFolder or CommonSettings.StartupSection.Favorites or CommonSettings.StartupSection.SearchFolders or CommonSettings.StartupSection.Tags && text_General_AfterStartFolder.Tag != null)
			{
				// A string Tag is a virtual path or raw id, saved as is; any other Tag is a
				// Folder, and its Path is saved.
				if (text_General_AfterStartFolder.Tag is string vPath)
				{
					Program.Settings.SetStartupFolder(vPath);
				}
				else
				{
					Program.Settings.SetStartupFolder(((Folder)text_General_AfterStartFolder.Tag).Path);
				}
			}

			Program.Settings.MinimizeToTray = check_General_MinimizeToTray.Checked;
			Program.Settings.CloseToTray = check_General_CloseToTray.Checked;
			try
			{
				// Registration takes effect immediately. A failure is reported as a warning and
				// the remaining settings are still saved.
				if (check_General_RunOnStartup.Checked)
				{
					Integration.RegisterRunAtStartup();
				}
				else
				{
					Integration.UnregisterRunAtStartup();
				}
			}
			catch (IntegrationException ex)
			{
				RenriVel.Common.UI.MessageBox.Show(this.ParentForm, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			Program.Settings.CheckForNewMessages = check_General_CheckMessages.Checked;
			Program.Settings.ReceivePOP3OnStartup = check_General_SendAndReceiveAtStartup.Checked;
			Program.Settings.EmptyTrashOnExit = check_General_EmptyTrashOnExit.Checked;

			// Skipped while the box is disabled by a no-splash start. When checked, null is
			// written; when unchecked, true is written. LoadSettings reads the key with a default
			// of false.
			if (check_General_ShowSplashScreen.Enabled)
			{
				if (check_General_ShowSplashScreen.Checked)
				{
					RegistrySettings.SetValue<bool?>("NoSplashScreen", null);
				}
				else
				{
					RegistrySettings.SetValue("NoSplashScreen", true);
				}
			}

			Program.Settings.DeleteSpamOnExit = check_General_DeleteSpamOnExit.Checked;
			// The field's increment is 1, so the cast to int loses nothing in normal use.
			Program.Settings.DeleteSpamOnExitOlderThanDays = (int)numeric_General_SpamAge.Value;

			Program.Settings.CheckForNewMessagesFrequency = Convert.ToInt32(numeric_General_CheckInterval.Value);
			// Minutes become milliseconds for the account manager: 5 minutes gives 5 * 60 * 1000 =
			// 300000 ms. Unchecking the check box sets null, which turns periodic checks off.
			Program.AccountManager.CheckForNewMessagesFrequency = !Program.Settings.CheckForNewMessages ? null : TimeSpan.FromMilliseconds((long)(Program.Settings.CheckForNewMessagesFrequency * 60 * 1000));
			Program.Settings.ShowOperationsOnSendAndReceive = check_General_ShowWindowOnSendAndReceive.Checked;
			Program.Settings.ShowWindowWhenErrorOccurs = check_General_ShowWindowWhenErrorOccurs.Checked;
			GUIStatus.Instance.HideOperations = check_General_HideWindowAfterSendAndReceive.Checked;
		}

		/// <summary>
		/// Rebuilds the combo items and default-app texts, and setComboBoxItems keeps the current
		/// selection index.
		/// </summary>
		public override void Reload()
		{
			this.setComboBoxItems();
			this.setDefaultAppTexts();
		}

		public override bool CheckSettings()
		{
			// Decides whether the chosen start section is visible in the folder pane. The global
			// Inbox and Unread folders need both their own flag and favorites to be shown;
			// sections not listed are always allowed.
			var section = this.SelectedAfterStart?.StartupSection ?? CommonSettings.StartupSection.Inbox;
			var allowed = section switch
			{
				CommonSettings.StartupSection.GlobalInbox => Program.Settings.GetShowGlobalFolder(SpecialFolderType.Inbox.ToString(), true) && CommonSettings.ShowFavoriteFolders,
				CommonSettings.StartupSection.GlobalUnread => Program.Settings.GetShowGlobalFolder(SpecialFolderType.Unread.ToString(), true) && CommonSettings.ShowFavoriteFolders,
				CommonSettings.StartupSection.Favorites => CommonSettings.ShowFavoriteFolders,
				CommonSettings.StartupSection.SearchFolders => CommonSettings.ShowSearchFolders,
				CommonSettings.StartupSection.Tags => CommonSettings.ShowCategoryFolders,
				CommonSettings.StartupSection.Inboxes => CommonSettings.ShowInboxesFolder,
				_ => true
			};

			if (!allowed)
			{
				FolderVisibilityMessageBoxShown = true;
				// The question uses the combo's current text as the folder name. Answering No
				// keeps the hidden setting, and either answer still returns the base check result.
				if (RenriVel.Common.UI.MessageBox.Show(this, string.Format(Resources.UI_base.FolderIsCurrentlyHidden, this.combo_General_AfterStart.Text), Resources.UI_base.FolderHiddenTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					showHiddenFolder();
				}
			}

			return base.CheckSettings();

			// Task.Yield moves the visibility changes to after CheckSettings has returned, so the
			// flags change only once the current check has finished.
			async void showHiddenFolder()
			{
				await Task.Yield();

				switch (section)
				{
					case CommonSettings.StartupSection.GlobalInbox:
						Program.Settings.SetShowGlobalFolder(SpecialFolderType.Inbox.ToString(), true);
						CommonSettings.ShowFavoriteFolders = true;
						break;
					case CommonSettings.StartupSection.GlobalUnread:
						Program.Settings.SetShowGlobalFolder(SpecialFolderType.Unread.ToString(), true);
						CommonSettings.ShowFavoriteFolders = true;
						break;
					case CommonSettings.StartupSection.Favorites:
						CommonSettings.ShowFavoriteFolders = true;
						break;
					case CommonSettings.StartupSection.SearchFolders:
						CommonSettings.ShowSearchFolders = true;
						break;
					case CommonSettings.StartupSection.Tags:
						CommonSettings.ShowCategoryFolders = true;
						break;
					case CommonSettings.StartupSection.Inboxes:
						CommonSettings.ShowInboxesFolder = true;
						break;
				}
			}
		}

		/// <summary>
		/// Maps setting names to the controls they govern; the base class uses this to decide which
		/// controls may be edited. The check box and the interval field appear under both the check
		/// and frequency keys, so either rule affects both.
		/// </summary>
		protected override Dictionary<string, Control[]> GetAllowedControls()
		{
			var res = new Dictionary<string, Control[]>();
			res.Add(nameof(Program.Settings.CloseToTray), new[] { check_General_CloseToTray });
			res.Add(nameof(Program.Settings.EmptyTrashOnExit), new[] { check_General_EmptyTrashOnExit });
			res.Add(nameof(CommonSettings.GoOnStartup), new[] { combo_General_AfterStart });
			res.Add(nameof(Program.Settings.MinimizeToTray), new[] { check_General_MinimizeToTray });
			res.Add("StartupFolder", new Control[] { text_General_AfterStartFolder, button_General_AfterStartFolderBrowse });
			res.Add("HideOperationsOnSendAndReceive", new[] { check_General_HideWindowAfterSendAndReceive });
			res.Add(nameof(Program.Settings.ShowOperationsOnSendAndReceive), new[] { check_General_ShowWindowOnSendAndReceive });
			res.Add(nameof(Program.Settings.ShowWindowWhenErrorOccurs), new[] { check_General_ShowWindowWhenErrorOccurs });
			res.Add(nameof(Program.Settings.CheckForNewMessages), new Control[] { check_General_CheckMessages, numeric_General_CheckInterval });
			res.Add(nameof(Program.Settings.CheckForNewMessagesFrequency), new Control[] { check_General_CheckMessages, numeric_General_CheckInterval });
			res.Add("SendAndReceiveOnStartup", new[] { check_General_SendAndReceiveAtStartup });
			return res;
		}

		/// <summary>
		/// Each item pairs a fixed Id with a localized text and a section. Ids follow no particular
		/// display order; Chat uses 15 yet comes before LastFolder's 9. AfterStartItem equality
		/// relies on these Ids.
		/// </summary>
		private void setComboBoxItems()
		{
			// Saved before clearing so that Reload can restore the same position.
			int selectedIdx = combo_General_AfterStart.SelectedIndex;

			combo_General_AfterStart.Items.Clear();
			combo_General_AfterStart.Items.Add(new AfterStartItem(0, LocalizedNames.Inbox, CommonSettings.StartupSection.Inbox));
			combo_General_AfterStart.Items.Add(new AfterStartItem(1, LocalizedNames.AllInboxes, CommonSettings.StartupSection.GlobalInbox));
			combo_General_AfterStart.Items.Add(new AfterStartItem(2, Resources.UI.Forms.GlobalUnread, CommonSettings.StartupSection.GlobalUnread));
			combo_General_AfterStart.Items.Add(new AfterStartItem(3, Resources.UI.Forms.Calendar, CommonSettings.StartupSection.Calendar));
			combo_General_AfterStart.Items.Add(new AfterStartItem(4, Resources.UI.Forms.Contacts, CommonSettings.StartupSection.Contacts));
			combo_General_AfterStart.Items.Add(new AfterStartItem(5, Resources.UI.Forms.Tasks, CommonSettings.StartupSection.Tasks));
			combo_General_AfterStart.Items.Add(new AfterStartItem(6, Resources.UI.Forms.Notes, CommonSettings.StartupSection.Notes));
			combo_General_AfterStart.Items.Add(new AfterStartItem(7, Resources.UI_base.Attachments, CommonSettings.StartupSection.Attachments));
			combo_General_AfterStart.Items.Add(new AfterStartItem(8, Resources.UI.Forms.Widgets, CommonSettings.StartupSection.Widgets));
			combo_General_AfterStart.Items.Add(new AfterStartItem(15, Resources.UI.Forms.Chat, CommonSettings.StartupSection.Chat));
			combo_General_AfterStart.Items.Add(new AfterStartItem(9, Resources.UI.Forms.LastSelectedFolder, CommonSettings.StartupSection.LastFolder));
			combo_General_AfterStart.Items.Add(new AfterStartItem(10, Resources.UI.Forms.SpecificFolder, CommonSettings.StartupSection.SpecificFolder));
			combo_General_AfterStart.Items.Add(new AfterStartItem(11, Resources.UI.Forms.SpecificFolderFavorites, CommonSettings.StartupSection.Favorites));
			combo_General_AfterStart.Items.Add(new AfterStartItem(12, Resources.UI.Forms.SpecificFolderSearchFolders, CommonSettings.StartupSection.SearchFolders));
			combo_General_AfterStart.Items.Add(new AfterStartItem(13, Resources.UI.Forms.SpecificFolderTags, CommonSettings.StartupSection.Tags));
			combo_General_AfterStart.Items.Add(new AfterStartItem(14, Resources.UI.Controls_base.Inboxes, CommonSettings.StartupSection.Inboxes));

			// Restores the old index when it is still in range; -1, meaning no selection, passes
			// this test and leaves nothing selected.
			if (selectedIdx < combo_General_AfterStart.Items.Count)
			{
				combo_General_AfterStart.SelectedIndex = selectedIdx;
			}
		}

		private void combo_General_AfterStart_SelectedIndexChanged(object sender, EventArgs e)
		{
			var section = this.SelectedAfterStart?.StartupSection ?? CommonSettings.StartupSection.Inbox;
			// The folder box and browse button appear only for sections that need a specific
			// folder, the same four the save step checks.
			var visible = section is CommonSettings.StartupSection.SpecificFolder or CommonSettings.StartupSection.Favorites or CommonSettings.StartupSection.SearchFolders or CommonSettings.StartupSection.Tags;

			if (visible)
			{
				text_General_AfterStartFolder.Visible = true;
				button_General_AfterStartFolderBrowse.Visible = true;
			}
			else
			{
				text_General_AfterStartFolder.Visible = false;
				button_General_AfterStartFolderBrowse.Visible = false;
			}
		}

		private void button_General_AfterStartFolderBrowse_Click(object sender, EventArgs e)
		{
			var section = this.SelectedAfterStart?.StartupSection ?? CommonSettings.StartupSection.Inbox;
			// Favorites, SearchFolders and Tags open the picker on their virtual folder lists; any
			// other section gets a plain folder picker.
			var askFolderType = section == CommonSettings.StartupSection.Favorites ? formSelectFolder.SpecialFoldersType.Favorites :
				section == CommonSettings.StartupSection.SearchFolders ? formSelectFolder.SpecialFoldersType.Search :
				section == CommonSettings.StartupSection.Tags ? formSelectFolder.SpecialFoldersType.Tags :
				formSelectFolder.SpecialFoldersType.None;

			// Account nodes are shown only for the plain folder picker.
			using var f = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions
			{
				FolderType = FolderType.Mail,
				DefaultTypeOnly = true,
				SpecialFoldersType = askFolderType,
				ShowAccountNodes = askFolderType == formSelectFolder.SpecialFoldersType.None
			});
			if (f.ShowDialog(this) == DialogResult.OK && f.SelectedFolder != null)
			{
				string id = f.SelectedFolderVirtualPath;

				// Not a virtual folder
				if (string.IsNullOrEmpty(id))
				{
					// A real folder is stored as a Folder object in Tag, so the save step writes
					// its Path.
					this.text_General_AfterStartFolder.Text = f.SelectedFolder.DisplayPath;
					this.text_General_AfterStartFolder.Tag = f.SelectedFolder;
					return;
				}

				// A virtual path is kept as a string in Tag. The visible text is then replaced by
				// the category name for Tags or the display name for Favorites, while
				// SearchFolders show the path itself.
				this.text_General_AfterStartFolder.Text = id;
				this.text_General_AfterStartFolder.Tag = id;

				if (section == CommonSettings.StartupSection.Tags)
				{
					this.text_General_AfterStartFolder.Text = f.SelectedFolder.AssociatedCategoryName;
				}
				else if (section == CommonSettings.StartupSection.Favorites)
				{
					this.text_General_AfterStartFolder.Text = f.SelectedFolder.DisplayName;
				}
			}
		}

		private void setDefaultAppTexts()
		{
			if (!OperatingSystem.IsWindows())
			{
				return;
			}

			// Spaces in the brand name become non-breaking spaces so the label never wraps in the
			// middle of the name.
			this.label_General_ApplicationIsHandler.Text = string.Format(Resources.UI.Forms.DefaultAppsWindowsInfo, BrandingUtils.BrandName.Replace(' ', '\u00A0'));
			this.button_General_MakeDefault.Text = Resources.UI.Forms.OpenDefaultApps;
		}

		private void buttonMakeDefault_Click(object sender, EventArgs e)
		{
			try
			{
				// Failures come back as IntegrationException and are shown as a warning, not
				// rethrown.
				Integration.SetAsDefaultClient();
			}
			catch (IntegrationException ex)
			{
				RenriVel.Common.UI.MessageBox.Show(this.ParentForm, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsGeneral));
			this.tableLayoutPanel20 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.group_General_General = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanel3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_General_AfterStart = new RenriVel.Common.UI.Controls.LabelEx();
			this.combo_General_AfterStart = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.text_General_AfterStartFolder = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_General_AfterStartFolderBrowse = new RenriVel.Common.UI.Controls.ControlButton();
			this.flowLayoutPanel23 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.check_General_MinimizeToTray = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_CloseToTray = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_RunOnStartup = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_ShowSplashScreen = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_EmptyTrashOnExit = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_DeleteSpamOnExit = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.numeric_General_SpamAge = new RenriVel.Common.UI.Controls.ControlNumericUpDown();
			this.label_General_Days = new RenriVel.Common.UI.Controls.LabelEx();
			this.group_General_SendReceive = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.flowLayoutPanel_General_CheckForNew = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.check_General_SendAndReceiveAtStartup = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_CheckMessages = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.numeric_General_CheckInterval = new RenriVel.Common.UI.Controls.ControlNumericUpDown();
			this.label_General_Minutes = new RenriVel.Common.UI.Controls.LabelEx();
			this.group_General_ActivityWindow = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.flowLayoutPanelEx1 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.check_General_ShowWindowOnSendAndReceive = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_HideWindowAfterSendAndReceive = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_General_ShowWindowWhenErrorOccurs = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.group_General_DefaultApp = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_General_ApplicationIsHandler = new RenriVel.Common.UI.Controls.LabelEx();
			this.button_General_MakeDefault = new RenriVel.Common.UI.Controls.ControlButton();
			this.tableLayoutPanel20.SuspendLayout();
			this.group_General_General.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.flowLayoutPanel23.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.numeric_General_SpamAge)).BeginInit();
			this.group_General_SendReceive.SuspendLayout();
			this.flowLayoutPanel_General_CheckForNew.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.numeric_General_CheckInterval)).BeginInit();
			this.group_General_ActivityWindow.SuspendLayout();
			this.flowLayoutPanelEx1.SuspendLayout();
			this.group_General_DefaultApp.SuspendLayout();
			this.tableLayoutPanelEx1.SuspendLayout();
			this.SuspendLayout();

			// 
			// tableLayoutPanel20
			// 
			resources.ApplyResources(this.tableLayoutPanel20, "tableLayoutPanel20");
			this.tableLayoutPanel20.Controls.Add(this.group_General_General, 0, 0);
			this.tableLayoutPanel20.Controls.Add(this.group_General_SendReceive, 0, 1);
			this.tableLayoutPanel20.Controls.Add(this.group_General_ActivityWindow, 0, 2);
			this.tableLayoutPanel20.Controls.Add(this.group_General_DefaultApp, 0, 3);
			this.tableLayoutPanel20.Name = "tableLayoutPanel20";
			// 
			// group_General_General
			// 
			resources.ApplyResources(this.group_General_General, "group_General_General");
			this.group_General_General.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Top;
			this.group_General_General.Controls.Add(this.tableLayoutPanel3);
			this.group_General_General.Controls.Add(this.flowLayoutPanel23);
			this.group_General_General.Name = "group_General_General";
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.label_General_AfterStart, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.combo_General_AfterStart, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.text_General_AfterStartFolder, 2, 0);
			this.tableLayoutPanel3.Controls.Add(this.button_General_AfterStartFolderBrowse, 3, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// label_General_AfterStart
			// 
			resources.ApplyResources(this.label_General_AfterStart, "label_General_AfterStart");
			this.label_General_AfterStart.Name = "label_General_AfterStart";
			// 
			// combo_General_AfterStart
			// 
			resources.ApplyResources(this.combo_General_AfterStart, "combo_General_AfterStart");
			this.combo_General_AfterStart.Name = "combo_General_AfterStart";
			this.combo_General_AfterStart.TextEllipsis = false;
			this.combo_General_AfterStart.SelectedIndexChanged += this.combo_General_AfterStart_SelectedIndexChanged;
			// 
			// text_General_AfterStartFolder
			// 
			resources.ApplyResources(this.text_General_AfterStartFolder, "text_General_AfterStartFolder");
			this.text_General_AfterStartFolder.Name = "text_General_AfterStartFolder";
			this.text_General_AfterStartFolder.ReadOnly = true;
			// 
			// button_General_AfterStartFolderBrowse
			// 
			resources.ApplyResources(this.button_General_AfterStartFolderBrowse, "button_General_AfterStartFolderBrowse");
			this.button_General_AfterStartFolderBrowse.Name = "button_General_AfterStartFolderBrowse";
			this.button_General_AfterStartFolderBrowse.Click += this.button_General_AfterStartFolderBrowse_Click;
			// 
			// flowLayoutPanel23
			// 
			resources.ApplyResources(this.flowLayoutPanel23, "flowLayoutPanel23");
			this.flowLayoutPanel23.Controls.Add(this.check_General_MinimizeToTray);
			this.flowLayoutPanel23.Controls.Add(this.check_General_CloseToTray);
			this.flowLayoutPanel23.Controls.Add(this.check_General_RunOnStartup);
			this.flowLayoutPanel23.Controls.Add(this.check_General_ShowSplashScreen);
			this.flowLayoutPanel23.Controls.Add(this.check_General_EmptyTrashOnExit);
			this.flowLayoutPanel23.Controls.Add(this.check_General_DeleteSpamOnExit);
			this.flowLayoutPanel23.Controls.Add(this.numeric_General_SpamAge);
			this.flowLayoutPanel23.Controls.Add(this.label_General_Days);
			this.flowLayoutPanel23.Name = "flowLayoutPanel23";
			this.flowLayoutPanel23.SetFlowBreak(this.check_General_MinimizeToTray, true);
			// 
			// check_General_MinimizeToTray
			// 
			resources.ApplyResources(this.check_General_MinimizeToTray, "check_General_MinimizeToTray");
			this.check_General_MinimizeToTray.Name = "check_General_MinimizeToTray";
			this.flowLayoutPanel23.SetFlowBreak(this.check_General_CloseToTray, true);
			// 
			// check_General_CloseToTray
			// 
			resources.ApplyResources(this.check_General_CloseToTray, "check_General_CloseToTray");
			this.check_General_CloseToTray.Name = "check_General_CloseToTray";
			this.flowLayoutPanel23.SetFlowBreak(this.check_General_RunOnStartup, true);
			// 
			// check_General_RunOnStartup
			// 
			resources.ApplyResources(this.check_General_RunOnStartup, "check_General_RunOnStartup");
			this.check_General_RunOnStartup.Name = "check_General_RunOnStartup";
			this.flowLayoutPanel23.SetFlowBreak(this.check_General_ShowSplashScreen, true);
			// 
			// check_General_ShowSplashScreen
			// 
			resources.ApplyResources(this.check_General_ShowSplashScreen, "check_General_ShowSplashScreen");
			this.check_General_ShowSplashScreen.Name = "check_General_ShowSplashScreen";
			this.flowLayoutPanel23.SetFlowBreak(this.check_General_EmptyTrashOnExit, true);
			// 
			// check_General_EmptyTrashOnExit
			// 
			resources.ApplyResources(this.check_General_EmptyTrashOnExit, "check_General_EmptyTrashOnExit");
			this.check_General_EmptyTrashOnExit.Name = "check_General_EmptyTrashOnExit";
			// 
			// check_General_DeleteSpamOnExit
			// 
			resources.ApplyResources(this.check_General_DeleteSpamOnExit, "check_General_DeleteSpamOnExit");
			this.check_General_DeleteSpamOnExit.Name = "check_General_DeleteSpamOnExit";
			// 
			// numeric_General_SpamAge
			// 
			resources.ApplyResources(this.numeric_General_SpamAge, "numeric_General_SpamAge");
			this.numeric_General_SpamAge.BackColor = System.Drawing.SystemColors.Control;
			this.numeric_General_SpamAge.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numeric_General_SpamAge.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numeric_General_SpamAge.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numeric_General_SpamAge.Name = "numeric_General_SpamAge";
			this.numeric_General_SpamAge.Value = new decimal(new int[] { 30, 0, 0, 0 });
			// 
			// label_General_Days
			// 
			resources.ApplyResources(this.label_General_Days, "label_General_Days");
			this.flowLayoutPanel23.SetFlowBreak(this.label_General_Days, true);
			this.label_General_Days.Name = "label_General_Days";
			// 
			// group_General_SendReceive
			// 
			resources.ApplyResources(this.group_General_SendReceive, "group_General_SendReceive");
			this.group_General_SendReceive.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Top;
			this.group_General_SendReceive.Controls.Add(this.flowLayoutPanel_General_CheckForNew);
			this.group_General_SendReceive.Name = "group_General_SendReceive";
			// 
			// flowLayoutPanel_General_CheckForNew
			// 
			resources.ApplyResources(this.flowLayoutPanel_General_CheckForNew, "flowLayoutPanel_General_CheckForNew");
			this.flowLayoutPanel_General_CheckForNew.Controls.Add(this.check_General_SendAndReceiveAtStartup);
			this.flowLayoutPanel_General_CheckForNew.Controls.Add(this.check_General_CheckMessages);
			this.flowLayoutPanel_General_CheckForNew.Controls.Add(this.numeric_General_CheckInterval);
			this.flowLayoutPanel_General_CheckForNew.Controls.Add(this.label_General_Minutes);
			this.flowLayoutPanel_General_CheckForNew.Name = "flowLayoutPanel_General_CheckForNew";
			this.flowLayoutPanel_General_CheckForNew.SetFlowBreak(this.check_General_SendAndReceiveAtStartup, true);
			// 
			// check_General_SendAndReceiveAtStartup
			// 
			resources.ApplyResources(this.check_General_SendAndReceiveAtStartup, "check_General_SendAndReceiveAtStartup");
			this.check_General_SendAndReceiveAtStartup.Name = "check_General_SendAndReceiveAtStartup";
			// 
			// check_General_CheckMessages
			// 
			resources.ApplyResources(this.check_General_CheckMessages, "check_General_CheckMessages");
			this.check_General_CheckMessages.Name = "check_General_CheckMessages";
			// 
			// numeric_General_CheckInterval
			// 
			resources.ApplyResources(this.numeric_General_CheckInterval, "numeric_General_CheckInterval");
			this.numeric_General_CheckInterval.BackColor = System.Drawing.SystemColors.Control;
			this.numeric_General_CheckInterval.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numeric_General_CheckInterval.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
			this.numeric_General_CheckInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numeric_General_CheckInterval.Name = "numeric_General_CheckInterval";
			this.numeric_General_CheckInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label_General_Minutes
			// 
			resources.ApplyResources(this.label_General_Minutes, "label_General_Minutes");
			this.label_General_Minutes.Name = "label_General_Minutes";
			// 
			// group_General_ActivityWindow
			// 
			resources.ApplyResources(this.group_General_ActivityWindow, "group_General_ActivityWindow");
			this.group_General_ActivityWindow.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Top;
			this.group_General_ActivityWindow.Controls.Add(this.flowLayoutPanelEx1);
			this.group_General_ActivityWindow.Name = "group_General_ActivityWindow";
			// 
			// flowLayoutPanelEx1
			// 
			resources.ApplyResources(this.flowLayoutPanelEx1, "flowLayoutPanelEx1");
			this.flowLayoutPanelEx1.Controls.Add(this.check_General_ShowWindowOnSendAndReceive);
			this.flowLayoutPanelEx1.Controls.Add(this.check_General_HideWindowAfterSendAndReceive);
			this.flowLayoutPanelEx1.Controls.Add(this.check_General_ShowWindowWhenErrorOccurs);
			this.flowLayoutPanelEx1.Name = "flowLayoutPanelEx1";
			this.flowLayoutPanelEx1.SetFlowBreak(this.check_General_ShowWindowOnSendAndReceive, true);
			// 
			// check_General_ShowWindowOnSendAndReceive
			// 
			resources.ApplyResources(this.check_General_ShowWindowOnSendAndReceive, "check_General_ShowWindowOnSendAndReceive");
			this.check_General_ShowWindowOnSendAndReceive.Name = "check_General_ShowWindowOnSendAndReceive";
			this.flowLayoutPanelEx1.SetFlowBreak(this.check_General_HideWindowAfterSendAndReceive, true);
			// 
			// check_General_HideWindowAfterSendAndReceive
			// 
			resources.ApplyResources(this.check_General_HideWindowAfterSendAndReceive, "check_General_HideWindowAfterSendAndReceive");
			this.check_General_HideWindowAfterSendAndReceive.Name = "check_General_HideWindowAfterSendAndReceive";
			// 
			// check_General_ShowWindowWhenErrorOccurs
			// 
			resources.ApplyResources(this.check_General_ShowWindowWhenErrorOccurs, "check_General_ShowWindowWhenErrorOccurs");
			this.check_General_ShowWindowWhenErrorOccurs.Name = "check_General_ShowWindowWhenErrorOccurs";
			// 
			// group_General_DefaultApp
			// 
			resources.ApplyResources(this.group_General_DefaultApp, "group_General_DefaultApp");
			this.group_General_DefaultApp.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Top;
			this.group_General_DefaultApp.Controls.Add(this.tableLayoutPanelEx1);
			this.group_General_DefaultApp.Name = "group_General_DefaultApp";
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Controls.Add(this.label_General_ApplicationIsHandler, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.button_General_MakeDefault, 0, 1);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// label_General_ApplicationIsHandler
			// 
			resources.ApplyResources(this.label_General_ApplicationIsHandler, "label_General_ApplicationIsHandler");
			this.label_General_ApplicationIsHandler.Name = "label_General_ApplicationIsHandler";
			// 
			// button_General_MakeDefault
			// 
			resources.ApplyResources(this.button_General_MakeDefault, "button_General_MakeDefault");
			this.button_General_MakeDefault.Name = "button_General_MakeDefault";
			this.button_General_MakeDefault.Click += this.buttonMakeDefault_Click;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanel20);
			this.Name = "ControlSettingsGeneral";
			this.tableLayoutPanel20.ResumeLayout(false);
			this.tableLayoutPanel20.PerformLayout();
			this.group_General_General.ResumeLayout(false);
			this.group_General_General.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.flowLayoutPanel23.ResumeLayout(false);
			this.flowLayoutPanel23.PerformLayout();
			((System.ComponentModel.ISupportInitialize) (this.numeric_General_SpamAge)).EndInit();
			this.group_General_SendReceive.ResumeLayout(false);
			this.group_General_SendReceive.PerformLayout();
			this.flowLayoutPanel_General_CheckForNew.ResumeLayout(false);
			this.flowLayoutPanel_General_CheckForNew.PerformLayout();
			((System.ComponentModel.ISupportInitialize) (this.numeric_General_CheckInterval)).EndInit();
			this.group_General_ActivityWindow.ResumeLayout(false);
			this.group_General_ActivityWindow.PerformLayout();
			this.flowLayoutPanelEx1.ResumeLayout(false);
			this.flowLayoutPanelEx1.PerformLayout();
			this.group_General_DefaultApp.ResumeLayout(false);
			this.group_General_DefaultApp.PerformLayout();
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel20;
		private RenriVel.Common.UI.Controls.SeparatorBox group_General_DefaultApp;
		private RenriVel.Common.UI.Controls.ControlButton button_General_MakeDefault;
		private RenriVel.Common.UI.Controls.LabelEx label_General_ApplicationIsHandler;
		private RenriVel.Common.UI.Controls.SeparatorBox group_General_SendReceive;
		private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_General_CheckForNew;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_CheckMessages;
		private RenriVel.Common.UI.Controls.ControlNumericUpDown numeric_General_CheckInterval;
		private RenriVel.Common.UI.Controls.LabelEx label_General_Minutes;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_SendAndReceiveAtStartup;
		private RenriVel.Common.UI.Controls.SeparatorBox group_General_General;
		private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel23;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_MinimizeToTray;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_CloseToTray;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_RunOnStartup;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_ShowSplashScreen;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_EmptyTrashOnExit;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel3;
		/// <summary>
		/// Its Tag holds either a Folder or a string path; SaveSettingsInternal reads it by type.
		/// </summary>
		private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_General_AfterStartFolder;
		private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_General_AfterStart;
		private RenriVel.Common.UI.Controls.LabelEx label_General_AfterStart;
		private RenriVel.Common.UI.Controls.ControlButton button_General_AfterStartFolderBrowse;
		private RenriVel.Common.UI.Controls.SeparatorBox group_General_ActivityWindow;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_ShowWindowWhenErrorOccurs;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_HideWindowAfterSendAndReceive;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_ShowWindowOnSendAndReceive;
		private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelEx1;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_DeleteSpamOnExit;
		private RenriVel.Common.UI.Controls.ControlNumericUpDown numeric_General_SpamAge;
		private RenriVel.Common.UI.Controls.LabelEx label_General_Days;

		/// <summary>
		/// Combo item for one start section. ToString supplies the text the combo shows.
		/// </summary>
		public class AfterStartItem
		{
			public AfterStartItem(int id, string text, CommonSettings.StartupSection startupSection)
			{
				this.Id = id;
				this.Text = text;
				this.StartupSection = startupSection;
			}

			public int Id { get; }
			public string Text { get; }
			public CommonSettings.StartupSection StartupSection { get; }

			public override string ToString()
			{
				return this.Text;
			}

			public override int GetHashCode()
			{
				// The Id is the hash code, so items rebuilt with the same Id hash alike.
				return this.Id;
			}

			public override bool Equals(object obj)
			{
				// Equality compares hash codes, that is Ids, so an item from a rebuilt list equals
				// an older instance with the same Id; null yields false.
				return obj?.GetHashCode() == this.GetHashCode();
			}
		}
	}
}
