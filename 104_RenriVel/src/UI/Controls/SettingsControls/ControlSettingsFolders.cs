/*
 * Binds the folder-related options of a settings page to the shared settings stores. LoadSettings
 * copies values from CommonSettings and Program.Settings into the check boxes and the colour
 * combo. SaveSettingsInternal writes them back the same way and then refreshes the favourite
 * folders of every mail main form. CheckSettings runs before saving and can veto it when the
 * startup folder would end up hidden. One master check box enables or disables the twelve
 * per-folder favourite check boxes. The local-folders box also pushes its state to
 * ControlSettingsClassification as soon as it is toggled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
	/// <summary>
	/// Settings page whose controls are built in InitializeComponent and read or written by the
	/// base-class overrides below.
	/// </summary>
	public class ControlSettingsFolders : ControlSettingsBase
	{
		public ControlSettingsFolders()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Fills every control from stored settings; the Favorites sub-box state is synced at the
		/// end, after the master box has its value.
		/// </summary>
		public override void LoadSettings()
		{
			this.check_ShowFolders_Inboxes.Checked = CommonSettings.ShowInboxesFolder;
			this.check_ShowFolders_Favorites.Checked = CommonSettings.ShowFavoriteFolders;
			this.check_ShowFolders_SearchFolders.Checked = CommonSettings.ShowSearchFolders;
			this.check_ShowFolders_TagsMail.Checked = CommonSettings.ShowCategoryFolders;
			this.check_ShowFolders_TagsNotes.Checked = CommonSettings.ShowNotesCategoryFolders;
			this.check_ShowFolders_LocalFolders.Checked = CommonSettings.ShowLocalFolders;
			// The check box shows the inverse of AlwaysShowAllFolders, so checked means the
			// setting is false; SaveSettingsInternal inverts it back.
			this.check_Preferences_AlwaysShowAllFolders.Checked = !CommonSettings.AlwaysShowAllFolders;
			// The second argument is the default used by GetShowGlobalFolder; only All Inboxes,
			// Unread and Flagged default to shown.
			this.check_ShowFolders_Favorites_AllInboxes.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Inbox.ToString(), true);
			this.check_ShowFolders_Favorites_Outbox.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Outbox.ToString(), false);
			this.check_ShowFolders_Favorites_Sent.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Sent.ToString(), false);
			this.check_ShowFolders_Favorites_Trash.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Trash.ToString(), false);
			this.check_ShowFolders_Favorites_Drafts.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Draft.ToString(), false);
			this.check_ShowFolders_Favorites_JunkEmail.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Spam.ToString(), false);
			this.check_ShowFolders_Favorites_Archive.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Archive.ToString(), false);
			this.check_ShowFolders_Favorites_Unread.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Unread.ToString(), true);
			this.check_ShowFolders_Favorites_Flagged.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Flagged.ToString(), true);
			this.check_ShowFolders_Favorites_Unreplied.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.ReplyNotification.ToString(), false);
			this.check_ShowFolders_Favorites_Snoozed.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Snoozed.ToString(), false);
			this.check_ShowFolders_Favorites_Pinned.Checked = RenriVel.Program.Settings.GetShowGlobalFolder(SpecialFolderType.Pinned.ToString(), false);
			// The enum value is used directly as the combo index, so the enum order must match the
			// four items added in InitializeComponent.
			this.combo_Folders_Color.SelectedIndex = (int)RenriVel.Program.Settings.UseFolderColorForSelectedOption;
			// Setting Checked raises CheckedChanged only when the value changes. Calling the
			// handler directly makes the sub-boxes' Enabled state match the master box even when
			// its value stayed the same.
			this.check_ShowFolders_Favorites_CheckedChanged(this, new EventArgs());
			// The colour group is hidden unless the branding feature set includes FolderColors;
			// the combo is still loaded and saved either way.
			this.group_Folders_Colors.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.FolderColors);
			this.checkBox_Tooltips_ShowTooltips.Checked = RenriVel.Program.Settings.AllowTootipsWithItemCounts;
		}

		/// <summary>
		/// Writes each control back to its setting in the same pairing as LoadSettings, including
		/// the AlwaysShowAllFolders inversion.
		/// </summary>
		public override void SaveSettingsInternal()
		{
			CommonSettings.ShowInboxesFolder = this.check_ShowFolders_Inboxes.Checked;
			CommonSettings.ShowFavoriteFolders = this.check_ShowFolders_Favorites.Checked;
			CommonSettings.ShowSearchFolders = this.check_ShowFolders_SearchFolders.Checked;
			CommonSettings.ShowCategoryFolders = this.check_ShowFolders_TagsMail.Checked;
			CommonSettings.ShowNotesCategoryFolders = this.check_ShowFolders_TagsNotes.Checked;
			CommonSettings.ShowLocalFolders = this.check_ShowFolders_LocalFolders.Checked;
			CommonSettings.AlwaysShowAllFolders = !this.check_Preferences_AlwaysShowAllFolders.Checked;
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Inbox.ToString(), this.check_ShowFolders_Favorites_AllInboxes.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Outbox.ToString(), this.check_ShowFolders_Favorites_Outbox.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Sent.ToString(), this.check_ShowFolders_Favorites_Sent.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Trash.ToString(), this.check_ShowFolders_Favorites_Trash.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Draft.ToString(), this.check_ShowFolders_Favorites_Drafts.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Spam.ToString(), this.check_ShowFolders_Favorites_JunkEmail.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Archive.ToString(), this.check_ShowFolders_Favorites_Archive.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Unread.ToString(), this.check_ShowFolders_Favorites_Unread.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Flagged.ToString(), this.check_ShowFolders_Favorites_Flagged.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.ReplyNotification.ToString(), this.check_ShowFolders_Favorites_Unreplied.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Snoozed.ToString(), this.check_ShowFolders_Favorites_Snoozed.Checked);
			RenriVel.Program.Settings.SetShowGlobalFolder(SpecialFolderType.Pinned.ToString(), this.check_ShowFolders_Favorites_Pinned.Checked);
			// Combo index 0..3 is cast straight back to UseFolderColorFor, mirroring the load
			// step.
			RenriVel.Program.Settings.UseFolderColorForSelectedOption = (UseFolderColorFor)this.combo_Folders_Color.SelectedIndex;
			// Runs after all SetShowGlobalFolder calls so each mail main form rebuilds its
			// favourites from the values just stored. The tooltip option is written after this
			// refresh.
			foreach (formMain formMain in UIUtils.FindMainForms(ItemType.Mail))
			{
				formMain.RefreshFavoriteFolders();
			}
			RenriVel.Program.Settings.AllowTootipsWithItemCounts = this.checkBox_Tooltips_ShowTooltips.Checked;
		}

		/// <summary>
		/// Groups this page's controls under string setting keys. The "Folders_ShowFolders" key
		/// covers all twelve per-folder favourite boxes, and "ShowCategoryFolders" covers both the
		/// mail and notes tag boxes.
		/// </summary>
		protected override Dictionary<string, Control[]> GetAllowedControls()
		{
			return new Dictionary<string, Control[]>
			{
				{
					"Folders_ShowFolders",
					new Control[]
					{
						this.check_ShowFolders_Favorites_AllInboxes,
						this.check_ShowFolders_Favorites_Outbox,
						this.check_ShowFolders_Favorites_Sent,
						this.check_ShowFolders_Favorites_Trash,
						this.check_ShowFolders_Favorites_Drafts,
						this.check_ShowFolders_Favorites_JunkEmail,
						this.check_ShowFolders_Favorites_Archive,
						this.check_ShowFolders_Favorites_Unread,
						this.check_ShowFolders_Favorites_Flagged,
						this.check_ShowFolders_Favorites_Unreplied,
						this.check_ShowFolders_Favorites_Snoozed,
						this.check_ShowFolders_Favorites_Pinned
					}
				},
				{
					"ShowInboxesFolder",
					new Control[]
					{
						this.check_ShowFolders_Inboxes
					}
				},
				{
					"ShowGlobalFolders",
					new Control[]
					{
						this.check_ShowFolders_Favorites
					}
				},
				{
					"ShowSearchFolders",
					new Control[]
					{
						this.check_ShowFolders_SearchFolders
					}
				},
				{
					"ShowCategoryFolders",
					new Control[]
					{
						this.check_ShowFolders_TagsMail,
						this.check_ShowFolders_TagsNotes
					}
				},
				{
					"ShowLocalFolders",
					new Control[]
					{
						this.check_ShowFolders_LocalFolders
					}
				},
				{
					"UseFolderColorForSelectedOption",
					new Control[]
					{
						this.combo_Folders_Color
					}
				},
				{
					"AlwaysShowAllFolders",
					new Control[]
					{
						this.check_Preferences_AlwaysShowAllFolders
					}
				},
				{
					"AllowTootipsWithItemCounts",
					new Control[]
					{
						this.checkBox_Tooltips_ShowTooltips
					}
				}
			};
		}

		/// <summary>
		/// Returns false to block saving when the user refuses to hide the startup folder. Only
		/// GoOnStartup values 1 and 2 are checked. Example: GoOnStartup = 1 with the master
		/// Favorites box unchecked gives hidden = true. If the message has not been shown,
		/// answering No re-checks All Inboxes and Favorites and returns false. Answering Yes falls
		/// through to base.CheckSettings.
		/// </summary>
		public override bool CheckSettings()
		{
			bool flag = RenriVel.Program.Settings.GoOnStartup == 1 || RenriVel.Program.Settings.GoOnStartup == 2;
			if (flag)
			{
				bool isAllInboxes = RenriVel.Program.Settings.GoOnStartup == 1;
				// Value 1 selects the All Inboxes box and value 2 the Outbox box, whose text is
				// also inserted into the message.
				ControlCheckBox startupFolderCheck = isAllInboxes ? this.check_ShowFolders_Favorites_AllInboxes : this.check_ShowFolders_Favorites_Outbox;
				// The startup folder counts as hidden if either the master Favorites box or its
				// own box is unchecked.
				bool hidden = !this.check_ShowFolders_Favorites.Checked || !startupFolderCheck.Checked;
				// ControlSettingsGeneral.FolderVisibilityMessageBoxShown is only read here, so
				// whether the prompt repeats depends on code elsewhere.
				if (hidden && !ControlSettingsGeneral.FolderVisibilityMessageBoxShown)
				{
					DialogResult dialogResult = RenriVel.Common.UI.MessageBox.Show(this, string.Format(RenriVel.Resources.UI.Forms.CannotHideFolderText, startupFolderCheck.Text), RenriVel.Resources.UI.Forms.CannotHideFolder, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dialogResult == DialogResult.No)
					{
						startupFolderCheck.Checked = true;
						this.check_ShowFolders_Favorites.Checked = true;
						return false;
					}
				}
			}
			return base.CheckSettings();
		}

		/// <summary>
		/// Wired to the master Favorites box. The twelve per-folder boxes are enabled only while it
		/// is checked; their Checked values are left as they are.
		/// </summary>
		private void check_ShowFolders_Favorites_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = this.check_ShowFolders_Favorites.Checked;
			this.check_ShowFolders_Favorites_Pinned.Enabled = enabled;
			this.check_ShowFolders_Favorites_Snoozed.Enabled = enabled;
			this.check_ShowFolders_Favorites_Unreplied.Enabled = enabled;
			this.check_ShowFolders_Favorites_Flagged.Enabled = enabled;
			this.check_ShowFolders_Favorites_Unread.Enabled = enabled;
			this.check_ShowFolders_Favorites_Archive.Enabled = enabled;
			this.check_ShowFolders_Favorites_JunkEmail.Enabled = enabled;
			this.check_ShowFolders_Favorites_Drafts.Enabled = enabled;
			this.check_ShowFolders_Favorites_Trash.Enabled = enabled;
			this.check_ShowFolders_Favorites_Sent.Enabled = enabled;
			this.check_ShowFolders_Favorites_Outbox.Enabled = enabled;
			this.check_ShowFolders_Favorites_AllInboxes.Enabled = enabled;
		}

		/// <summary>
		/// Updates the static ControlSettingsClassification.ShowLocalFolders on every toggle,
		/// before any save, so that page sees the pending value.
		/// </summary>
		private void check_ShowFolders_LocalFolders_CheckedChanged(object sender, EventArgs e)
		{
			ControlSettingsClassification.ShowLocalFolders = this.check_ShowFolders_LocalFolders.Checked;
		}

		/// <summary>
		/// Disposes the designer component container when called from Dispose, then lets the base
		/// class release the controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			bool flag = disposing && this.components != null;
			if (flag)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the control tree. tableLayoutPanel20 holds four groups in rows 0–3: show-folders,
		/// preferences, colours and tooltips. The show-folders flow panel gets a flow break after
		/// each check box, so each sits on its own line. Text and layout come from the resource
		/// file via ApplyResources. The combo receives four resource strings whose indices match
		/// UseFolderColorFor. Only the Favorites and LocalFolders boxes get CheckedChanged
		/// handlers.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSettingsFolders));
			this.tableLayoutPanel20 = new TableLayoutPanelEx();
			this.group_Folders_ShowFolders = new SeparatorBox();
			this.flowLayoutPanel23 = new FlowLayoutPanelEx();
			this.check_ShowFolders_Inboxes = new ControlCheckBox();
			this.check_ShowFolders_Favorites = new ControlCheckBox();
			this.check_ShowFolders_Favorites_AllInboxes = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Outbox = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Sent = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Trash = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Drafts = new ControlCheckBox();
			this.check_ShowFolders_Favorites_JunkEmail = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Archive = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Unread = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Flagged = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Unreplied = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Snoozed = new ControlCheckBox();
			this.check_ShowFolders_Favorites_Pinned = new ControlCheckBox();
			this.check_ShowFolders_SearchFolders = new ControlCheckBox();
			this.check_ShowFolders_TagsMail = new ControlCheckBox();
			this.group_Folders_Preferences = new SeparatorBox();
			this.table_Preferences = new TableLayoutPanelEx();
			this.check_Preferences_AlwaysShowAllFolders = new ControlCheckBox();
			this.group_Folders_Colors = new SeparatorBox();
			this.table_Backup = new TableLayoutPanelEx();
			this.label_Folders_UseFolderColor = new LabelEx();
			this.combo_Folders_Color = new ComboBoxWithDataGrid();
			this.group_Folders_Tooltips = new SeparatorBox();
			this.table_Tooltips = new TableLayoutPanelEx();
			this.checkBox_Tooltips_ShowTooltips = new ControlCheckBox();
			this.separatorBox1 = new SeparatorBox();
			this.tableLayoutPanelEx1 = new TableLayoutPanelEx();
			this.labelEx1 = new LabelEx();
			this.check_ShowFolders_TagsNotes = new ControlCheckBox();
			this.check_ShowFolders_LocalFolders = new ControlCheckBox();
			this.tableLayoutPanel20.SuspendLayout();
			this.group_Folders_ShowFolders.SuspendLayout();
			this.flowLayoutPanel23.SuspendLayout();
			this.group_Folders_Preferences.SuspendLayout();
			this.table_Preferences.SuspendLayout();
			this.group_Folders_Colors.SuspendLayout();
			this.table_Backup.SuspendLayout();
			this.group_Folders_Tooltips.SuspendLayout();
			this.table_Tooltips.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.tableLayoutPanel20, "tableLayoutPanel20");
			this.tableLayoutPanel20.Controls.Add(this.group_Folders_ShowFolders, 0, 0);
			this.tableLayoutPanel20.Controls.Add(this.group_Folders_Preferences, 0, 1);
			this.tableLayoutPanel20.Controls.Add(this.group_Folders_Colors, 0, 2);
			this.tableLayoutPanel20.Controls.Add(this.group_Folders_Tooltips, 0, 3);
			this.tableLayoutPanel20.Name = "tableLayoutPanel20";
			resources.ApplyResources(this.group_Folders_ShowFolders, "group_Folders_ShowFolders");
			this.group_Folders_ShowFolders.BoxStyle = SeparatorBox.Style.DialogGroup;
			this.group_Folders_ShowFolders.Controls.Add(this.flowLayoutPanel23);
			this.group_Folders_ShowFolders.Name = "group_Folders_ShowFolders";
			resources.ApplyResources(this.flowLayoutPanel23, "flowLayoutPanel23");
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Inboxes);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_AllInboxes);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Outbox);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Sent);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Trash);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Drafts);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_JunkEmail);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Archive);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Unread);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Flagged);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Unreplied);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Snoozed);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_Favorites_Pinned);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_SearchFolders);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_TagsMail);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_TagsNotes);
			this.flowLayoutPanel23.Controls.Add(this.check_ShowFolders_LocalFolders);
			this.flowLayoutPanel23.Name = "flowLayoutPanel23";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Inboxes, true);
			resources.ApplyResources(this.check_ShowFolders_Inboxes, "check_ShowFolders_Inboxes");
			this.check_ShowFolders_Inboxes.Name = "check_ShowFolders_Inboxes";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites, "check_ShowFolders_Favorites");
			this.check_ShowFolders_Favorites.Name = "check_ShowFolders_Favorites";
			this.check_ShowFolders_Favorites.CheckedChanged += this.check_ShowFolders_Favorites_CheckedChanged;
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_AllInboxes, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_AllInboxes, "check_ShowFolders_Favorites_AllInboxes");
			this.check_ShowFolders_Favorites_AllInboxes.Name = "check_ShowFolders_Favorites_AllInboxes";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Outbox, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Outbox, "check_ShowFolders_Favorites_Outbox");
			this.check_ShowFolders_Favorites_Outbox.Name = "check_ShowFolders_Favorites_Outbox";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Sent, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Sent, "check_ShowFolders_Favorites_Sent");
			this.check_ShowFolders_Favorites_Sent.Name = "check_ShowFolders_Favorites_Sent";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Trash, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Trash, "check_ShowFolders_Favorites_Trash");
			this.check_ShowFolders_Favorites_Trash.Name = "check_ShowFolders_Favorites_Trash";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Drafts, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Drafts, "check_ShowFolders_Favorites_Drafts");
			this.check_ShowFolders_Favorites_Drafts.Name = "check_ShowFolders_Favorites_Drafts";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_JunkEmail, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_JunkEmail, "check_ShowFolders_Favorites_JunkEmail");
			this.check_ShowFolders_Favorites_JunkEmail.Name = "check_ShowFolders_Favorites_JunkEmail";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Archive, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Archive, "check_ShowFolders_Favorites_Archive");
			this.check_ShowFolders_Favorites_Archive.Name = "check_ShowFolders_Favorites_Archive";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Unread, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Unread, "check_ShowFolders_Favorites_Unread");
			this.check_ShowFolders_Favorites_Unread.Name = "check_ShowFolders_Favorites_Unread";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Flagged, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Flagged, "check_ShowFolders_Favorites_Flagged");
			this.check_ShowFolders_Favorites_Flagged.Name = "check_ShowFolders_Favorites_Flagged";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Unreplied, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Unreplied, "check_ShowFolders_Favorites_Unreplied");
			this.check_ShowFolders_Favorites_Unreplied.Name = "check_ShowFolders_Favorites_Unreplied";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Snoozed, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Snoozed, "check_ShowFolders_Favorites_Snoozed");
			this.check_ShowFolders_Favorites_Snoozed.Name = "check_ShowFolders_Favorites_Snoozed";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_Favorites_Pinned, true);
			resources.ApplyResources(this.check_ShowFolders_Favorites_Pinned, "check_ShowFolders_Favorites_Pinned");
			this.check_ShowFolders_Favorites_Pinned.Name = "check_ShowFolders_Favorites_Pinned";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_SearchFolders, true);
			resources.ApplyResources(this.check_ShowFolders_SearchFolders, "check_ShowFolders_SearchFolders");
			this.check_ShowFolders_SearchFolders.Name = "check_ShowFolders_SearchFolders";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_TagsMail, true);
			resources.ApplyResources(this.check_ShowFolders_TagsMail, "check_ShowFolders_TagsMail");
			this.check_ShowFolders_TagsMail.Name = "check_ShowFolders_TagsMail";
			resources.ApplyResources(this.group_Folders_Preferences, "group_Folders_Preferences");
			this.group_Folders_Preferences.BoxStyle = SeparatorBox.Style.DialogGroup;
			this.group_Folders_Preferences.Controls.Add(this.table_Preferences);
			this.group_Folders_Preferences.Name = "group_Folders_Preferences";
			resources.ApplyResources(this.table_Preferences, "table_Preferences");
			this.table_Preferences.Controls.Add(this.check_Preferences_AlwaysShowAllFolders, 0, 0);
			this.table_Preferences.Name = "table_Preferences";
			resources.ApplyResources(this.check_Preferences_AlwaysShowAllFolders, "check_Preferences_AlwaysShowAllFolders");
			this.check_Preferences_AlwaysShowAllFolders.Name = "check_Preferences_AlwaysShowAllFolders";
			resources.ApplyResources(this.group_Folders_Colors, "group_Folders_Colors");
			this.group_Folders_Colors.BoxStyle = SeparatorBox.Style.DialogGroup;
			this.group_Folders_Colors.Controls.Add(this.table_Backup);
			this.group_Folders_Colors.Name = "group_Folders_Colors";
			resources.ApplyResources(this.table_Backup, "table_Backup");
			this.table_Backup.Controls.Add(this.label_Folders_UseFolderColor, 0, 0);
			this.table_Backup.Controls.Add(this.combo_Folders_Color, 1, 0);
			this.table_Backup.Name = "table_Backup";
			resources.ApplyResources(this.label_Folders_UseFolderColor, "label_Folders_UseFolderColor");
			this.label_Folders_UseFolderColor.Name = "label_Folders_UseFolderColor";
			resources.ApplyResources(this.combo_Folders_Color, "combo_Folders_Color");
			this.combo_Folders_Color.Items.Add(resources.GetString("combo_Folders_Color.Items"));
			this.combo_Folders_Color.Items.Add(resources.GetString("combo_Folders_Color.Items1"));
			this.combo_Folders_Color.Items.Add(resources.GetString("combo_Folders_Color.Items2"));
			this.combo_Folders_Color.Items.Add(resources.GetString("combo_Folders_Color.Items3"));
			this.combo_Folders_Color.Name = "combo_Folders_Color";
			this.combo_Folders_Color.TextEllipsis = false;
			resources.ApplyResources(this.group_Folders_Tooltips, "group_Folders_Tooltips");
			this.group_Folders_Tooltips.BoxStyle = SeparatorBox.Style.DialogGroup;
			this.group_Folders_Tooltips.Controls.Add(this.table_Tooltips);
			this.group_Folders_Tooltips.Name = "group_Folders_Tooltips";
			resources.ApplyResources(this.table_Tooltips, "table_Tooltips");
			this.table_Tooltips.Controls.Add(this.checkBox_Tooltips_ShowTooltips, 0, 0);
			this.table_Tooltips.Name = "table_Tooltips";
			resources.ApplyResources(this.checkBox_Tooltips_ShowTooltips, "checkBox_Tooltips_ShowTooltips");
			this.checkBox_Tooltips_ShowTooltips.Name = "checkBox_Tooltips_ShowTooltips";
			resources.ApplyResources(this.separatorBox1, "separatorBox1");
			this.separatorBox1.BoxStyle = SeparatorBox.Style.DialogGroup;
			this.separatorBox1.Name = "separatorBox1";
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			resources.ApplyResources(this.labelEx1, "labelEx1");
			this.labelEx1.Name = "labelEx1";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_TagsNotes, true);
			resources.ApplyResources(this.check_ShowFolders_TagsNotes, "check_ShowFolders_TagsNotes");
			this.check_ShowFolders_TagsNotes.Name = "check_ShowFolders_TagsNotes";
			this.flowLayoutPanel23.SetFlowBreak(this.check_ShowFolders_LocalFolders, true);
			resources.ApplyResources(this.check_ShowFolders_LocalFolders, "check_ShowFolders_LocalFolders");
			this.check_ShowFolders_LocalFolders.Name = "check_ShowFolders_LocalFolders";
			this.check_ShowFolders_LocalFolders.CheckedChanged += this.check_ShowFolders_LocalFolders_CheckedChanged;
			base.Controls.Add(this.tableLayoutPanel20);
			base.Name = "ControlSettingsFolders";
			resources.ApplyResources(this, "$this");
			this.tableLayoutPanel20.ResumeLayout(false);
			this.tableLayoutPanel20.PerformLayout();
			this.group_Folders_ShowFolders.ResumeLayout(false);
			this.group_Folders_ShowFolders.PerformLayout();
			this.flowLayoutPanel23.ResumeLayout(false);
			this.flowLayoutPanel23.PerformLayout();
			this.group_Folders_Preferences.ResumeLayout(false);
			this.group_Folders_Preferences.PerformLayout();
			this.table_Preferences.ResumeLayout(false);
			this.table_Preferences.PerformLayout();
			this.group_Folders_Colors.ResumeLayout(false);
			this.group_Folders_Colors.PerformLayout();
			this.table_Backup.ResumeLayout(false);
			this.table_Backup.PerformLayout();
			this.group_Folders_Tooltips.ResumeLayout(false);
			this.group_Folders_Tooltips.PerformLayout();
			this.table_Tooltips.ResumeLayout(false);
			this.table_Tooltips.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Designer component container; it is only used by Dispose.
		/// </summary>
		private IContainer components;

		private TableLayoutPanelEx tableLayoutPanel20;

		private SeparatorBox group_Folders_Colors;

		private SeparatorBox group_Folders_ShowFolders;

		private FlowLayoutPanelEx flowLayoutPanel23;

		private TableLayoutPanelEx table_Backup;

		private LabelEx label_Folders_UseFolderColor;

		/// <summary>
		/// Its selected index is stored as a UseFolderColorFor value.
		/// </summary>
		private ComboBoxWithDataGrid combo_Folders_Color;

		private ControlCheckBox check_ShowFolders_Inboxes;

		/// <summary>
		/// Master Favorites box that gates the twelve sub-boxes and is checked in CheckSettings.
		/// </summary>
		private ControlCheckBox check_ShowFolders_Favorites;

		/// <summary>
		/// Candidate startup folder when GoOnStartup is 1.
		/// </summary>
		private ControlCheckBox check_ShowFolders_Favorites_AllInboxes;

		/// <summary>
		/// Candidate startup folder when GoOnStartup is 2.
		/// </summary>
		private ControlCheckBox check_ShowFolders_Favorites_Outbox;

		private ControlCheckBox check_ShowFolders_Favorites_Sent;

		private ControlCheckBox check_ShowFolders_Favorites_Trash;

		private ControlCheckBox check_ShowFolders_Favorites_Drafts;

		private ControlCheckBox check_ShowFolders_Favorites_JunkEmail;

		private ControlCheckBox check_ShowFolders_Favorites_Archive;

		private ControlCheckBox check_ShowFolders_Favorites_Unread;

		private ControlCheckBox check_ShowFolders_Favorites_Flagged;

		private ControlCheckBox check_ShowFolders_Favorites_Unreplied;

		private ControlCheckBox check_ShowFolders_Favorites_Snoozed;

		private ControlCheckBox check_ShowFolders_Favorites_Pinned;

		private ControlCheckBox check_ShowFolders_SearchFolders;

		private ControlCheckBox check_ShowFolders_TagsMail;

		private SeparatorBox group_Folders_Preferences;

		private TableLayoutPanelEx table_Preferences;

		/// <summary>
		/// Displays the inverse of CommonSettings.AlwaysShowAllFolders.
		/// </summary>
		private ControlCheckBox check_Preferences_AlwaysShowAllFolders;

		private SeparatorBox group_Folders_Tooltips;

		private TableLayoutPanelEx table_Tooltips;

		private SeparatorBox separatorBox1;

		private TableLayoutPanelEx tableLayoutPanelEx1;

		private LabelEx labelEx1;

		private ControlCheckBox checkBox_Tooltips_ShowTooltips;

		private ControlCheckBox check_ShowFolders_TagsNotes;

		/// <summary>
		/// Its handler writes through to ControlSettingsClassification immediately, not only on
		/// save.
		/// </summary>
		private ControlCheckBox check_ShowFolders_LocalFolders;
	}
}
