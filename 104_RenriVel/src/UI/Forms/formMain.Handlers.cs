using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Reminders;
using RenriVel.Scheduler.Tasks;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI.Contacts;
using RenriVel.UI.Controls.MainViewControls;

namespace RenriVel.UI.Forms;

/// <summary>
/// The main window's menu handlers that the designer wires: view layout, sidebars and
/// conversations (stored in the settings, which the views follow), the actions passed on to the
/// active view, and the tools that open their windows.
/// </summary>
public partial class formMain
{
	#region View: sidebars

	private void menuItem_View_Sidebar_DropDownOpening(object sender, EventArgs e)
	{
		var state = Program.Settings.SidebarStateOptions;
		menuItem_View_Sidebar_Hidden.Checked = state == SidebarState.Hidden;
		menuItem_View_Sidebar_Minimized.Checked = state == SidebarState.Minimized;
		menuItem_View_Sidebar_RegularSized.Checked = state == SidebarState.Expanded;
	}

	private void menuItem_View_Sidebar_Hidden_Click(object sender, EventArgs e)
	{
		Program.Settings.SidebarStateOptions = SidebarState.Hidden;
		UpdateRightSidebarState();
	}

	private void menuItem_View_Sidebar_Minimized_Click(object sender, EventArgs e)
	{
		Program.Settings.SidebarStateOptions = SidebarState.Minimized;
		UpdateRightSidebarState();
	}

	private void menuItem_View_Sidebar_RegularSized_Click(object sender, EventArgs e)
	{
		Program.Settings.SidebarStateOptions = SidebarState.Expanded;
		UpdateRightSidebarState();
	}

	private void leftSpine1_MinimizedChanged(object sender, EventArgs e)
	{
		// A forced minimization (narrow window) is not the user's choice and is not stored.
		if (!LeftSidebarForceMinimized && settingSplitterPosition == 0)
			SaveSidebarStateAndSize();
	}

	private void rightSpine_MinimizedChanged(object sender, EventArgs e)
	{
		if (!RightSidebarForceMinimized && settingSplitterPosition == 0)
			SaveSidebarStateAndSize();
	}

	/// <summary>
	/// Stores both sidebars' state and expanded width; widths are kept in 96-DPI units, as
	/// UpdateLeftSidebarState reads them.
	/// </summary>
	private void SaveSidebarStateAndSize()
	{
		int dpi = CommonUIUtils.GetDeviceDpi(this);

		if (!LeftSidebarForceMinimized)
		{
			Program.Settings.LeftSpineMinimized = leftSpine1.Minimized;
			Program.Settings.SetLeftSpineWidth(leftSpine1.MaximizedWidth * 96 / dpi);
		}

		if (!RightSidebarForceMinimized && Program.Settings.SidebarStateOptions != SidebarState.Hidden)
		{
			Program.Settings.SidebarStateOptions = rightSpine.Minimized ? SidebarState.Minimized : SidebarState.Expanded;
			Program.Settings.SetSidebarWidth(rightSpine.MaximizedWidth * 96 / dpi);
		}
	}

	#endregion

	#region View: layout, conversations, tag bar

	private void MenuItem_View_Layout_DropDownOpening(object sender, EventArgs e)
	{
		var position = Program.Settings.MailPanelPositionOptions;
		menuItem_View_Layout_MessagesOff.Checked = position == MailPanelPosition.Hidden;
		menuItem_View_Layout_MessagesOnBottom.Checked = position == MailPanelPosition.Bottom;
		menuItem_View_Layout_MessagesOnRight.Checked = position == MailPanelPosition.Right;
	}

	private void menuItem_View_Layout_MessagesOff_Click(object sender, EventArgs e)
	{
		SetMailPanelPosition(MailPanelPosition.Hidden);
	}

	private void menuItem_View_Layout_MessagesOnBottom_Click(object sender, EventArgs e)
	{
		SetMailPanelPosition(MailPanelPosition.Bottom);
	}

	private void menuItem_View_Layout_MessagesOnRight_Click(object sender, EventArgs e)
	{
		SetMailPanelPosition(MailPanelPosition.Right);
	}

	private void SetMailPanelPosition(MailPanelPosition position)
	{
		Program.Settings.MailPanelPositionOptions = position;

		foreach (var control in displayItemViewToControl.Values.Select(v => v.Item2))
		{
			if (control is IMainViewControl mainViewControl)
				mainViewControl.RefreshView();
		}
	}

	private void menuItem_View_Conversations_DropDownOpening(object sender, EventArgs e)
	{
		var mode = Program.Settings.ConversationsModeOptions;
		menuItem_View_Conversations_Disable.Checked = mode == ConversationsModeOptions.Disable;
		menuItem_View_Conversations_InMessageDetailOnly.Checked = mode == ConversationsModeOptions.MessageDetail;
		menuItem_View_Conversations_ShowInAllViews.Checked = mode == ConversationsModeOptions.Everywhere;
		menuItem_View_Conversations_LatestOnTop.Checked = Program.Settings.ConversationsOrderLatestOnTop;
		menuItem_View_Conversations_LatestOnBottom.Checked = !Program.Settings.ConversationsOrderLatestOnTop;
		menuItem_View_Conversations_ShowMessagesFromOtherFolders.Checked = Program.Settings.ConversationsShowMessagesFromOtherFolders;
		menuItem_View_Conversations_AlwaysExpandSelectedConversation.Checked = Program.Settings.ConversationsAlwaysExpandSelectedConversation;
	}

	private void menuItem_View_Conversations_Disable_Click(object sender, EventArgs e)
	{
		SetUseConversations(ConversationsModeOptions.Disable, true);
	}

	private void menuItem_View_Conversations_InMessageDetailOnly_Click(object sender, EventArgs e)
	{
		SetUseConversations(ConversationsModeOptions.MessageDetail, true);
	}

	private void menuItem_View_Conversations_ShowInAllViews_Click(object sender, EventArgs e)
	{
		SetUseConversations(ConversationsModeOptions.Everywhere, true);
	}

	private void menuItem_View_Conversations_LatestOnTop_Click(object sender, EventArgs e)
	{
		Program.Settings.ConversationsOrderLatestOnTop = true;
	}

	private void menuItem_View_Conversations_LatestOnBottom_Click(object sender, EventArgs e)
	{
		Program.Settings.ConversationsOrderLatestOnTop = false;
	}

	private void menuItem_View_Conversations_ShowMessagesFromOtherFolders_Click(object sender, EventArgs e)
	{
		Program.Settings.ConversationsShowMessagesFromOtherFolders = !Program.Settings.ConversationsShowMessagesFromOtherFolders;
	}

	private void menuItem_View_Conversations_AlwaysExpandSelectedConversation_Click(object sender, EventArgs e)
	{
		Program.Settings.ConversationsAlwaysExpandSelectedConversation = !Program.Settings.ConversationsAlwaysExpandSelectedConversation;
	}

	private void menuItem_View_ShowDeclined_CheckedChanged(object sender, EventArgs e)
	{
		Program.Settings.ShowDeclinedEvents = menuItem_View_ShowDeclined.Checked;
	}

	/// <summary>
	/// The tag bar is kept per kind of item; the menu item sets the one of the active view.
	/// </summary>
	private void menuItem_View_ShowTagBar_CheckedChanged(object sender, EventArgs e)
	{
		bool show = menuItem_View_ShowTagBar.Checked;
		switch (activatedItemType)
		{
			case DisplayItemType.Mail:
				Program.Settings.ShowMailTagBar = show;
				break;
			case DisplayItemType.Contact:
				Program.Settings.ShowContactTagBar = show;
				break;
			case DisplayItemType.Task:
				Program.Settings.ShowTaskTagBar = show;
				break;
			case DisplayItemType.Note:
				Program.Settings.ShowNoteTagBar = show;
				break;
		}
	}

	private void menuItem_View_Columns_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ShowColumnsConfigForm);
	}

	#endregion

	#region Actions passed on to the active view

	private void menuItem_Actions_MarkAllAsRead_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.MarkAllAsRead);
	}

	private void menuItem_Actions_ForwardAppended_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ForwardAppended, null);
	}

	private void menuItem_ForwardAppended_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ForwardAppended, null);
	}

	private void menuItem_Actions_DownloadSelected_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.DownloadSelected);
	}

	private void menuItem_File_SaveAttachments_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SaveAttachments);
	}

	private void menuItem_Edit_SelectAll_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SelectAll);
	}

	private void menuItem_Edit_FindInBody_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Search);
	}

	private void menuItem_Actions_ChatAddContactToRoster_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.AddChatContact);
	}

	private void menuItem_Actions_ChatAuthorizationRequests_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ChatAuthorizationRequests);
	}

	private void menuItem_Actions_ChatFileTransfers_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ChatFileTransfers);
	}

	private void menuItem_Actions_ChatContactPairingAssistant_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ChatContactPairing);
	}

	private void moveToInbox_Move_Click(object sender, EventArgs e)
	{
		menuItem_Inbox_MoveToInbox_Click(sender, e);
	}

	private void menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail_Click(object sender, EventArgs e)
	{
		menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail_Click(sender, e);
	}

	private void menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain_Click(object sender, EventArgs e)
	{
		menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain_Click(sender, e);
	}

	private void moveToSpam_ButtonClick(object sender, EventArgs e)
	{
		menuItem_Junk_MoveToJunk_Click(sender, e);
	}

	private void moveToSpam_Move_Click(object sender, EventArgs e)
	{
		menuItem_Junk_MoveToJunk_Click(sender, e);
	}

	private void menuItem_Actions_Reply_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Reply, null);
	}

	private void menuItem_Actions_ReplyAll_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ReplyAll, null);
	}

	private void menuItem_Actions_Forward_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Forward, null);
	}

	private void menuItem_Actions_ForwardAsAttachment_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ForwardAsAttachment, null);
	}

	private void menuItem_Actions_ForwardAsOriginal_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.ForwardOriginal, null);
	}

	private void menuItem_Actions_Resend_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Resend, null);
	}

	private void menuItem_Actions_FollowUp_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.FollowUp);
	}

	private void menuItem_Actions_Pin_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Pin);
	}

	private void menuItem_Actions_MarkAsRead_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.MarkAsRead, null);
	}

	private void menuItem_Actions_MarkAsUnread_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.MarkAsUnread, null);
	}

	private void menuItem_Actions_MoveToArchive_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.MoveToArchive);
	}

	private void menuItem_Actions_MoveToInbox_Click(object sender, EventArgs e)
	{
		menuItem_Inbox_MoveToInbox_Click(sender, e);
	}

	private void menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail_Click(object sender, EventArgs e)
	{
		menuItem_Junk_MoveToJunkAndBlacklistEmail_Click(sender, e);
	}

	private void menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain_Click(object sender, EventArgs e)
	{
		menuItem_Junk_MoveToJunkAndBlacklistDomain_Click(sender, e);
	}

	private void menuItem_Actions_QuickAction_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.QuickAction);
	}

	private void menuItem_Actions_EditNote_Click(object sender, EventArgs e)
	{
		stripButton_EditNote_Click(sender, e);
	}

	private void menuItem_Actions_Task_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.CreateTaskFromMessage);
	}

	private void menuItem_Actions_Meeting_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.CreateEventFromMessage);
	}

	private void menuItem_Edit_Cut_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Cut);
	}

	private void menuItem_Edit_Copy_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Copy);
	}

	private void menuItem_Edit_Paste_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Paste);
	}

	private void menuItem_Edit_Delete_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Delete);
	}

	private void menuItem_Edit_MoveToFolder_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.MoveToFolder);
	}

	private void menuItem_Edit_CopyToFolder_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.CopyToFolder);
	}

	private void menuItem_Edit_Find_Click(object sender, EventArgs e)
	{
		if (CanFocusSearchHeader)
			FocusSearchHeader();
	}

	private void menuItem_Edit_Undo_Click(object sender, EventArgs e)
	{
		UndoManager.UndoManager.Instance.Undo();
	}

	private void menuItem_Edit_Redo_Click(object sender, EventArgs e)
	{
		UndoManager.UndoManager.Instance.Redo();
	}

	private void UndoManager_UndoRedoStateChanged(object sender, EventArgs e)
	{
		menuItem_Edit_Undo.Enabled = UndoManager.UndoManager.Instance.CanUndo;
		menuItem_Edit_Redo.Enabled = UndoManager.UndoManager.Instance.CanRedo;
	}

	private void menuItem_File_Open_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Open);
	}

	private void menuItem_File_SaveAs_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SaveAs);
	}

	private void menuItem_File_Print_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.Print);
	}

	private void stripButton_Refresh_Click(object sender, EventArgs e)
	{
		menuItem_SendAndReceiveAll_Click(sender, e);
	}

	#endregion

	#region New items

	private void menuItem_New_Mail_Click(object sender, EventArgs e)
	{
		formSendMail.CreateNew(string.Empty, GetCurrentlySelectedMailAccount()).Show();
	}

	private void menuItem_New_Event_Click(object sender, EventArgs e)
	{
		UIUtils.ShowNewEvent(this, false);
	}

	private void menuItem_File_New_Task_Click(object sender, EventArgs e)
	{
		formTask.ShowTaskForm(GetCurrentlySelectedFolderOfType(FolderType.Task) ?? UIUtils.GetDefaultFolderTaskCreate(), DateTime.Now);
	}

	private void menuItem_New_Contact_Click(object sender, EventArgs e)
	{
		UIUtils.ShowNewContact(this, GetCurrentlySelectedFolderOfType(FolderType.Contact));
	}

	private void menuItem_New_DistributionList_Click(object sender, EventArgs e)
	{
		CommonOperations.ShowNewDistributionList(this, GetCurrentlySelectedFolderOfType(FolderType.Contact) ?? UIUtils.GetDefaultFolderContact());
	}

	#endregion

	#region Tools

	private void menuItem_Tools_Accounts_Click(object sender, EventArgs e)
	{
		ShowAccounts();
	}

	private void menuItem_Tools_DataAccounts_Click(object sender, EventArgs e)
	{
		formDataAccounts.ShowAccountProperties(null);
	}

	private void menuItem_Tools_Preferences_Click(object sender, EventArgs e)
	{
		UISettingsManager.ShowSettings();
	}

	private void menuItem_Tools_CommandPalette_Click(object sender, EventArgs e)
	{
		openCommandPalette();
	}

	private void menuItem_Tools_Categories_Click(object sender, EventArgs e)
	{
		using (FormCategories form = new FormCategories())
		{
			form.ShowDialog(this);
		}
	}

	private void menuItem_Tools_Contacts_Click(object sender, EventArgs e)
	{
		SetActivatedItemType(DisplayItemType.Contact);
	}

	private void menuItem_Tools_Operations_Click(object sender, EventArgs e)
	{
		GUIStatus.Instance.ShowOperations();
	}

	private void menuItem_Tools_Reminders_Click(object sender, EventArgs e)
	{
		DesktopReminderManager.ShowForm();
	}

	private void menuItem_Tools_QuickActions_Click(object sender, EventArgs e)
	{
		formQuickActionManager.ShowQuickActions();
	}

	private void menuItem_Tools_MailForwarder_Click(object sender, EventArgs e)
	{
		using (var form = new FormMailForwarder())
		{
			form.ShowDialog(this);
		}
	}

	private void menuItem_Tools_AutomaticReplies_Click(object sender, EventArgs e)
	{
		using (var form = new FormAutomaticReplies())
		{
			form.ShowDialog(this);
		}
	}

	/// <summary>
	/// Looks for duplicates among the items of the active view, in its selected folder.
	/// </summary>
	private void menuItem_Tools_Deduplicator_Click(object sender, EventArgs e)
	{
		if (!displayItemTypeToItemType.TryGetValue(activatedItemType, out var itemType) ||
			!itemTypeToFolderType.TryGetValue(itemType, out var folderType))
			return;

		using (var wizard = new wizardDeduplicator(itemType, GetCurrentlySelectedFolderOfType(folderType)))
		{
			wizard.ShowDialog(this);
		}
	}

	/// <summary>
	/// Asks for the address of an internet calendar and subscribes to it.
	/// </summary>
	private void menuItem_Tools_Subscribe_Click(object sender, EventArgs e)
	{
		string url = FormEditNote.GetText(this, string.Empty, Resources.UI.Forms.SubscribeTitle);
		if (string.IsNullOrWhiteSpace(url))
			return;

		try
		{
			RenriVel.Accounts.InternetCalendars.Subscribe(Program.AccountManager, url.Trim());
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString(), Resources.UI.Forms.SubscribeTitle);
		}
	}

	#endregion

	#region File

	private void menuItem_File_Exit_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void menuItem_File_Close_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void exitToolStripMenuItem_Click(object sender, EventArgs e)
	{
		menuItem_File_Exit_Click(sender, e);
	}

	/// <summary>
	/// Starts a backup now, unless one is running.
	/// </summary>
	private void menuItem_File_Backup_Click(object sender, EventArgs e)
	{
		if (!Program.Scheduler.IsTaskTypeRunning<BackupTask>())
		{
			Program.Scheduler.ScheduleTask(new BackupTask(DateTime.MinValue, Program.BackupManager));
		}
	}

	private void menuItem_File_Import_Click(object sender, EventArgs e)
	{
		using (var wizard = new wizardImport())
		{
			wizard.ShowDialog(this);
		}
	}

	private void menuItem_File_Export_Click(object sender, EventArgs e)
	{
		using (var wizard = new wizardExport())
		{
			wizard.ShowDialog(this);
		}
	}

	/// <summary>
	/// Goes offline when online; otherwise goes online the way the offline button does.
	/// </summary>
	private void menuItem_File_WorkOffline_Click(object sender, EventArgs e)
	{
		if (Program.AccountManager.UserOnline)
		{
			Program.Settings.Online = false;
			Program.AccountManager.UserOnline = false;
		}
		else
		{
			stripButton_Offline_Click(sender, e);
		}
	}

	#endregion

	#region Help

	private void menuItem_Help_About_Click(object sender, EventArgs e)
	{
		formAbout.Present(this);
	}

	private void menuItem_Help_Content_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.WebHelpUrl));
	}

	private void menuItem_Help_Faq_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.FaqUrl));
	}

	private void menuItem_Help_GetSupport_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.SupportUrl));
	}

	private void menuItem_Help_PrivacyPolicy_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.PrivacyPolicyUrl));
	}

	private void menuItem_Help_TermsOfUse_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.TermsOfUseUrl));
	}

	private void menuItem_Help_ShareWithFriends_Click(object sender, EventArgs e)
	{
		FormShareWithFriends.ShowForm();
	}

	private void menuItem_Help_OpenLogDirectory_Click(object sender, EventArgs e)
	{
		System.Diagnostics.Process.Start(RenriVel.Utils.DesktopTracing.GetLogDirectory());
	}

	/// <summary>
	/// Shows the licence window of the licence source in use.
	/// </summary>
	private void menuItem_Help_License_Click(object sender, EventArgs e)
	{
		switch (Program.LicensingManager.Source)
		{
			case RenriVel.Licensing.ZaltavexLicenseSource source:
				source.ShowLicenseForm();
				break;
			case RenriVel.Licensing.DramezaLicenseSource source:
				source.ShowLicenseForm();
				break;
			case RenriVel.Licensing.MicrosoftStore.MicrosoftStoreLicenseSource source:
				source.ShowLicenseForm();
				break;
			case RenriVel.Licensing.OXLicenseSource source:
				source.ShowLicenseForm();
				break;
		}
	}

	#endregion

	#region Toolbar (IToolStripEditable)

	public RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip ToolStrip => toolStrip_Center;

	/// <summary>
	/// Lets the user edit the toolbar of the active view (each view keeps its own items).
	/// </summary>
	public void EditToolbar(IWin32Window owner)
	{
		ToolStripItemsLoader loader = activatedItemType switch
		{
			DisplayItemType.Mail => toolStripItemsLoader_Mail,
			DisplayItemType.Event => toolStripItemsLoader_Event,
			DisplayItemType.Task => toolStripItemsLoader_Task,
			DisplayItemType.Contact => toolStripItemsLoader_Contact,
			DisplayItemType.Note => toolStripItemsLoader_Note,
			DisplayItemType.IndexedAttachment => toolStripItemsLoader_Attachments,
			DisplayItemType.Chat => toolStripItemsLoader_Chat,
			_ => null
		};
		if (loader == null)
			return;

		using (var form = new FormEditToolStripItems(loader) { UseGroups = false })
		{
			form.ShowDialog(owner);
		}
	}

	#endregion

	#region Command palette

	// The palette's commands (RenriVel.UI.CommandPalette.Commands) run the same actions as the menu.

	internal void PerformViewCommand(FormMainCommand command, object value = null) => activeViewControl?.PerformCommand(command, value);

	internal void NewMail() => menuItem_New_Mail_Click(this, EventArgs.Empty);

	internal void NewEvent() => menuItem_New_Event_Click(this, EventArgs.Empty);

	internal void NewTask() => menuItem_File_New_Task_Click(this, EventArgs.Empty);

	internal void NewContact() => menuItem_New_Contact_Click(this, EventArgs.Empty);

	internal void NewDistributionList() => menuItem_New_DistributionList_Click(this, EventArgs.Empty);

	internal void OpenAccounts() => menuItem_Tools_Accounts_Click(this, EventArgs.Empty);

	internal void OpenPreferences() => menuItem_Tools_Preferences_Click(this, EventArgs.Empty);

	internal void OpenContacts() => menuItem_Tools_Contacts_Click(this, EventArgs.Empty);

	internal void OpenQuickActions() => menuItem_Tools_QuickActions_Click(this, EventArgs.Empty);

	internal void OpenReminders() => menuItem_Tools_Reminders_Click(this, EventArgs.Empty);

	/// <summary>A new note: the notes view is shown and starts one in its list.</summary>
	internal void NewNote()
	{
		SetActivatedItemType(DisplayItemType.Note);
		(activeViewControl as ControlMainViewNote)?.NoteList.CreateNewNote();
	}

	private void menuItem_New_Note_Click(object sender, EventArgs e)
	{
		NewNote();
	}

	/// <summary>
	/// A new event on the calendar view's new-event date and folder, or now in the selected calendar
	/// when another view is shown.
	/// </summary>
	internal void NewEvent(bool allDay, formEvent.OnlineMeetingMode onlineMeetingMode)
	{
		var calendar = (activeViewControl as ControlMainViewEvent)?.CreateCalendarViewCommandContext();
		formEvent.ShowEventForm(this, calendar?.Folder ?? GetCurrentlySelectedFolderOfType(FolderType.Event),
			calendar?.NewEventDate ?? DateTime.Now, allDay, onlineMeetingMode);
	}

	/// <summary>Adds the categories to, or removes them from, the items selected in the active view.</summary>
	internal void CategorizeSelection(RenriVel.Categories.CategoryItem[] categories, bool tag)
	{
		var control = getCategorizableControl();
		if (control is null)
			return;

		if (tag)
			control.GroupCategorize(control.SelectedCategoriesItems, categories);
		else
			control.GroupUncategorize(control.SelectedCategoriesItems, categories);
	}

	#endregion

	#region Menu states

	// While a menu is open its items show whether the active view can run them now; once it closes
	// they are enabled again, so their shortcut keys reach the view, which decides itself.

	private void SetMenuItemStatesFromView(params (ToolStripItem Item, FormMainCommand Command)[] items)
	{
		foreach (var (item, command) in items)
		{
			var state = activeViewControl?.QueryCommandState(command);
			item.Enabled = state?.Enabled ?? false;
		}
	}

	private static void EnableMenuItems(ToolStripMenuItem menu)
	{
		foreach (ToolStripItem item in menu.DropDownItems)
			item.Enabled = true;
	}

	private void menuItem_Edit_DropDownOpening(object sender, EventArgs e)
	{
		SetMenuItemStatesFromView(
			(menuItem_Edit_Cut, FormMainCommand.Cut),
			(menuItem_Edit_Copy, FormMainCommand.Copy),
			(menuItem_Edit_Paste, FormMainCommand.Paste),
			(menuItem_Edit_SelectAll, FormMainCommand.SelectAll),
			(menuItem_Edit_FindInBody, FormMainCommand.SearchDialog));
	}

	private void menuItem_Edit_DropDownClosed(object sender, EventArgs e)
	{
		EnableMenuItems(menuItem_Edit);
	}

	private void menuItem_File_DropDownOpening(object sender, EventArgs e)
	{
		SetMenuItemStatesFromView(
			(menuItem_File_Open, FormMainCommand.Open),
			(menuItem_File_SaveAs, FormMainCommand.SaveAs),
			(menuItem_File_SaveAttachments, FormMainCommand.SaveAttachments),
			(menuItem_File_Print, FormMainCommand.Print));
	}

	private void menuItem_File_DropDownClosed(object sender, EventArgs e)
	{
		EnableMenuItems(menuItem_File);
	}

	private void menuItem_Actions_DropDownClosed(object sender, EventArgs e)
	{
		EnableMenuItems(menuItem_Actions);
	}

	/// <summary>Empties the trash of every account, after one question, as the folder tree's menu does.</summary>
	private void menuItem_Edit_EmptyAllTrash_Click(object sender, EventArgs e)
	{
		if (leftSpine1.TryGetMailFolders(out var mailFolders))
			mailFolders.EmptyDeletedFolder();
	}

	private void menuItem_Actions_ChatShowOnlineUsersOnly_Click(object sender, EventArgs e)
	{
		RenriVel.IM.IMManager.Instance.ChatShowOnlineUsersOnly = !RenriVel.IM.IMManager.Instance.ChatShowOnlineUsersOnly;
	}

	/// <summary>Transfers the settings to another device by a QR code.</summary>
	private void menuItem_Tools_QRExport_Click(object sender, EventArgs e)
	{
		using (var dialog = new FormSettingsQRExport())
		{
			dialog.ShowDialog(this);
		}
	}

	private void menuItem_New_OnlineMeeting_Click(object sender, EventArgs e)
	{
		NewEvent(false, formEvent.OnlineMeetingMode.Online);
	}

	private void menuItem_Help_BuyPRO_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(BrandingUtils.AppendUserQueryParamsToUrl(BrandingUtils.UpsellUrl));
	}

	#endregion

	#region Search header

	/// <summary>
	/// Whether a search of the search header filters the active view.
	/// </summary>
	internal bool IsFiltered => controlSearchHeader.IsFiltered;

	private void controlSearchHeader_FilterChanged(object sender, EventArgs e)
	{
		RefreshFilter();
	}

	private void controlSearchHeader_FilterClear(object sender, EventArgs e)
	{
		ResetFilter();
	}

	/// <summary>
	/// Where the focus is decides what the edit commands act on.
	/// </summary>
	private void controlSearchHeader_SearchFocusChanged(object sender, EventArgs e)
	{
		updateButtonsEnabledState();
	}

	private void controlSearchHeader_UseServerSearchChanged(object sender, EventArgs e)
	{
		RefreshFilter();
	}

	/// <summary>
	/// True while a filter is being applied, so the folder change the filter itself causes in
	/// the view does not start it again.
	/// </summary>
	private bool refreshingFilter;

	/// <summary>
	/// The search fields of the settings (for instance "SubjectSenderBody") as the condition
	/// keys a search without a key searches; null (all text) outside mail.
	/// </summary>
	internal string GetDefaultCondition()
	{
		if (controlSearchHeader.SearchedItemType != ItemType.Mail)
			return null;

		var keys = System.Text.RegularExpressions.Regex.Matches(Program.Settings.SearchFields ?? string.Empty, "[A-Z][a-z]*")
			.Cast<System.Text.RegularExpressions.Match>()
			.Select(m => m.Value switch { "Subject" => "subject", "Sender" => "from", "Body" => "body", _ => null })
			.Where(k => k != null)
			.ToArray();
		return keys.Length == 0 ? null : string.Join(",", keys);
	}

	/// <summary>
	/// Filters the active view by the search header's text: the view's folder (the one filtered
	/// last while the same view stays searched) is narrowed by the query and shown as the search
	/// result. An empty text ends the filter.
	/// </summary>
	internal void RefreshFilter()
	{
		string text = controlSearchHeader.MainSearchTextBox.Text?.Trim();
		if (string.IsNullOrEmpty(text))
		{
			ResetFilter();
			return;
		}

		if (activeViewControl is not IItemsViewControl itemsView || refreshingFilter)
			return;

		IViewProvider source = (searchedViewControl == activeViewControl ? lastFilteredFolder : null) ?? activeViewControl.ViewProvider;
		if (source == null)
			return;

		RenriVel.Storage.Query.QueryCondition condition;
		try
		{
			condition = RenriVel.Storage.Query.TextConversion.QueryTextConverter.StringToQuery(text, controlSearchHeader.SearchedItemType, GetDefaultCondition())?.Condition;
		}
		catch (RenriVel.Storage.Query.TextConversion.QueryTextConverter.QueryConversionException)
		{
			// A text that is not a valid query leaves the view as it is.
			return;
		}

		if (condition == null)
			return;

		refreshingFilter = true;
		try
		{
			filterQuery = condition;
			lastFilteredFolder = source;
			searchedViewControl = activeViewControl;
			activeFilterFolder = source is RenriVel.Storage.Filter.IFilterableViewProvider filterable ? filterable.CreateFilteredViewProvider(condition) : source;

			itemsView.SetSearch(text, activeFilterFolder, currentlySelectedFolder, source as Folder ?? currentlySelectedFolder);
			afterSearchActivated?.Invoke();
			afterSearchActivated = null;
		}
		finally
		{
			refreshingFilter = false;
		}

		updateButtonsEnabledState();

		if (Program.Settings.SearchUseServerSearch && controlSearchHeader.SearchedItemType == ItemType.Mail && source is Folder folder)
		{
			// A copy of the folder filtered by the view's tabs or filter is searched on the server
			// as the folder it filters (the server knows only that one).
			while (folder.FilterParent != null)
				folder = folder.FilterParent;

			if (folder.MailItems.ItemSynchronizer is RenriVel.Storage.Synchronization.IMailSearchSynchronizer serverSearch)
				_ = SearchOnServerAsync(serverSearch, folder, condition, text);
		}
	}

	/// <summary>The most matches a server search brings into the view.</summary>
	private const int ServerSearchLimit = 200;

	/// <summary>
	/// With the server search on, the server's matches in the searched folder join the filter when
	/// they come (while the search is still the same): the filter then holds the local matches and
	/// the server's.
	/// </summary>
	private async System.Threading.Tasks.Task SearchOnServerAsync(RenriVel.Storage.Synchronization.IMailSearchSynchronizer serverSearch, Folder folder,
		RenriVel.Storage.Query.QueryCondition condition, string text)
	{
		var found = await serverSearch.SearchForIdsAsync(new[] { folder }, condition, ServerSearchLimit, true, System.Threading.CancellationToken.None);
		if (found.Count == 0 || !ReferenceEquals(filterQuery, condition) || activeViewControl is not IItemsViewControl itemsView || IsDisposed)
			return;

		filterQuery = RenriVel.Storage.Query.BooleanQuery.MatchAny(new[] { condition }.Concat(found).ToArray());
		activeFilterFolder = folder is RenriVel.Storage.Filter.IFilterableViewProvider filterable ? filterable.CreateFilteredViewProvider(filterQuery) : folder;
		itemsView.SetSearch(text, activeFilterFolder, currentlySelectedFolder, folder);
		updateButtonsEnabledState();
	}

	/// <summary>
	/// The link of the mail classification question bar: filters the mail view to the selected
	/// folder's mail that still waits to be classified, as RefreshFilter filters by a query.
	/// </summary>
	internal void UnClassifiedMail_Click(object sender, EventArgs e)
	{
		if (activeViewControl is not IItemsViewControl itemsView || currentlySelectedFolder == null)
			return;

		var condition = new RenriVel.Mail.Classification.Query.MailClassificationQuery(RenriVel.Mail.Classification.MailClassification.Missing);
		filterQuery = condition;
		lastFilteredFolder = currentlySelectedFolder;
		searchedViewControl = activeViewControl;
		activeFilterFolder = currentlySelectedFolder is RenriVel.Storage.Filter.IFilterableViewProvider filterable ? filterable.CreateFilteredViewProvider(condition) : currentlySelectedFolder;
		itemsView.SetSearch(string.Empty, activeFilterFolder, currentlySelectedFolder, currentlySelectedFolder);
		updateButtonsEnabledState();
	}

	/// <summary>
	/// Brands with ApplicationFeatures.InjectWelcomeMail greet a new profile: a welcome message is
	/// imported into the local inbox while that inbox holds no mail.
	/// </summary>
	private void InjectWelcomeMail()
	{
		Folder inbox = Program.AccountManager.DefaultLocalAccount?.GetSpecialFolder(SpecialFolderType.Inbox);
		if (inbox == null || inbox.MailItems.Count > 0)
			return;

		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "welcome.eml");
		System.IO.File.WriteAllText(file, string.Format(
			"From: {0} <welcome@localhost>\r\nSubject: Welcome to {0}\r\nDate: {1}\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nWelcome to {0}. Add your mail accounts from the File menu to start.\r\n",
			BrandingUtils.ShortBrandName, DateTime.UtcNow.ToString("r")));
		try
		{
			RenriVel.UI.DataObjects.MailDataObject.Import(inbox, [file]);
		}
		finally
		{
			System.IO.File.Delete(file);
		}
	}

	/// <summary>Starts the background classification of the folder's unclassified mail (shown in the operations queue).</summary>
	internal System.Threading.Tasks.Task addMailMessageClassificationProcessingRequestAsync(Folder folder)
		=> RenriVel.Accounts.AccountUtils.GetBindingAccount<RenriVel.Accounts.Mail.MailAccount>(folder.Account)?.ClassifyMailsAsync(folder) ?? System.Threading.Tasks.Task.CompletedTask;

	/// <summary>
	/// Ends the filter: the searched view shows its folder again and the search text is cleared.
	/// </summary>
	internal void ResetFilter()
	{
		var searched = searchedViewControl as IItemsViewControl;

		filterQuery = null;
		activeFilterFolder = null;
		lastFilteredFolder = null;
		searchedViewControl = null;

		searched?.ResetSearch();

		if (!string.IsNullOrEmpty(controlSearchHeader.MainSearchTextBox.Text))
			controlSearchHeader.MainSearchTextBox.Text = string.Empty;

		updateButtonsEnabledState();
	}

	/// <summary>
	/// Another folder chosen while the view is filtered is searched with the same text; so is the
	/// chosen folder when the view shows it again unfiltered (the tree's selection sets the view's
	/// folder after the search ran for it).
	/// </summary>
	private void UpdateSearchOnFolderChange(IViewProvider provider)
	{
		if (refreshingFilter || provider == null || searchedViewControl == null || searchedViewControl != activeViewControl)
			return;

		if (ReferenceEquals(provider, activeFilterFolder))
			return;

		lastFilteredFolder = provider;
		RefreshFilter();
	}

	/// <summary>
	/// The search box asks for the folder the search runs in (for its suggestions and account
	/// scope): the folder being filtered, else the active view's.
	/// </summary>
	private void controlSearchHeader_ViewProviderNeeded(object sender, ViewProviderEventArgs e)
	{
		e.ViewProvider = lastFilteredFolder ?? activeViewControl?.ViewProvider;
	}

	#endregion

	#region More menu handlers

	/// <summary>
	/// A new sidebar box of invitations starts with the current count.
	/// </summary>
	private void rightSpine_BoxCreated(object sender, EventArgs e)
	{
		if (sender is Controls.RightSpine.ControlSidebarBoxInvitations box && invitations != null)
			box.InvitationCount = invitations.InvitationCount;
	}

	/// <summary>
	/// Restores the data from a backup: the backup tool replaces the data and starts the program
	/// again, so the program ends first.
	/// </summary>
	private void menuItem_File_Restore_Click(object sender, EventArgs e)
	{
		if (MessageBox.Show(this, Resources.UI.Forms.RestoreConfirmation, Resources.UI.Forms.RestoreConfirmationTitle,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			return;

		Program.BackupManager.ExecuteRestore();
		UIUtils.SafeExit();
	}

	private void menuItem_View_DropDownOpening(object sender, EventArgs e)
	{
		SetMenuItemStatesFromView((menuItem_View_Columns, FormMainCommand.ShowColumnsConfigForm));
	}

	/// <summary>
	/// A question in plain words becomes a search in the active view, so it is offered where the
	/// view has a search box.
	/// </summary>
	private void menuItem_Tools_DropDownOpening(object sender, EventArgs e)
	{
		menuItem_Tools_NaturalLanguageQuery.Enabled = activeViewControl?.ShowSearchBox ?? false;
	}

	private void menuItem_Tools_Rules_Click(object sender, EventArgs e)
	{
		formRuleManager.ShowRules(null, false);
	}

	private void menuItem_Tools_ThemeEditor_Click(object sender, EventArgs e)
	{
		UIUtils.StartThemeEditor(this, null);
	}

	private void menuItem_New_ChatMessage_Click(object sender, EventArgs e)
	{
		UIUtils.ShowNewChatMessage(this);
	}

	private void menuItem_New_ChatChannel_Click(object sender, EventArgs e)
	{
		UIUtils.ShowNewChannel(this, null, null, false);
	}

	/// <summary>
	/// The Microsoft Store subscription items are shown only with the store's licence.
	/// </summary>
	private void menuItem_Help_DropDownOpening(object sender, EventArgs e)
	{
		if (Program.LicensingManager?.Source is RenriVel.Licensing.MicrosoftStore.MicrosoftStoreLicenseSource storeLicenseSource
			&& OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393, 0))
		{
			UpdateMicrosoftStoreLicenseMenuItems(storeLicenseSource);
		}
		else
		{
			menuItem_Help_MSBuySubscription.Visible = false;
			menuItem_Help_MSChangeSubscription.Visible = false;
		}
	}

	private void menuItem_Help_MSBuySubscription_Click(object sender, EventArgs e)
	{
		(Program.LicensingManager?.Source as RenriVel.Licensing.MicrosoftStore.MicrosoftStoreLicenseSource)?.PurchaseSubscription();
	}

	/// <summary>
	/// Store subscriptions are managed in the Microsoft account.
	/// </summary>
	private void menuItem_Help_MSChangeSubscription_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl("https://account.microsoft.com/services");
	}

	private void menuItem_Help_Blog_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.BlogUrl));
	}

	private void menuItem_Help_OpenForum_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.ForumUrl));
	}

	private void menuItem_Help_VideoTutorials_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.VideoTutorialsUrl));
	}

	private void menuItem_Help_SendFeedback_Click(object sender, EventArgs e)
	{
		UIUtils.OpenUrl(BrandingUtils.AppendUserQueryParamsToUrl(BrandingUtils.FeedbackUrl));
	}

	private void menuItem_Help_Profile_Click(object sender, EventArgs e)
	{
		using (var form = new FormProfileManager())
		{
			if (form.ShowDialog(this) == DialogResult.OK)
				ProfileManager.LaunchProfile(this, form.SelectedProfile, string.Empty);
		}
	}

	/// <summary>
	/// Writes a memory dump of the program into the log folder, for the support to look at.
	/// </summary>
	private void menuItem_Help_DumpHeap_Click(object sender, EventArgs e)
	{
		if (MessageBox.Show(this, Resources.UI.Forms.MemoryDumpDescription, Resources.UI.Forms.MemoryDumpTitle,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
			return;

		string path = System.IO.Path.Combine(RenriVel.Utils.DesktopTracing.GetLogDirectory(),
			$"{BrandingUtils.ShortBrandName.Replace(" ", string.Empty)}_{DateTime.Now:yyyyMMdd_HHmmss}.dmp");
		bool written = false;
		try
		{
			using var process = System.Diagnostics.Process.GetCurrentProcess();
			using var file = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
			written = MiniDumpWriteDump(process.Handle, (uint)process.Id, file.SafeFileHandle.DangerousGetHandle(), MiniDumpWithFullMemory,
				IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
		}
		catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException || ex is System.IO.IOException || ex is UnauthorizedAccessException)
		{
			written = false;
		}

		if (written)
		{
			MessageBox.Show(this, string.Format(Resources.UI.Forms.MemoryDumpContent, path), Resources.UI.Forms.MemoryDumpTitle,
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		else
		{
			MessageBox.Show(this, Resources.UI.Forms.MemoryDumpFailedDescription, Resources.UI.Forms.MemoryDumpFailedTitle,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	private const uint MiniDumpWithFullMemory = 0x2;

	[System.Runtime.InteropServices.DllImport("dbghelp.dll", SetLastError = true)]
	private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, IntPtr hFile, uint dumpType,
		IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

	#endregion

	/// <summary>
	/// Turns a question in plain words into a search in the active view.
	/// </summary>
	private void menuItem_Tools_NaturalLanguageQuery_Click(object sender, EventArgs e)
	{
		var searchItemType = activatedItemType switch
		{
			DisplayItemType.Event => RenriVel.Protocols.AI.zaltaVikService.SearchItemType.Event,
			DisplayItemType.Task => RenriVel.Protocols.AI.zaltaVikService.SearchItemType.Task,
			DisplayItemType.Contact => RenriVel.Protocols.AI.zaltaVikService.SearchItemType.Contact,
			DisplayItemType.Note => RenriVel.Protocols.AI.zaltaVikService.SearchItemType.Note,
			DisplayItemType.IndexedAttachment => RenriVel.Protocols.AI.zaltaVikService.SearchItemType.IndexedAttachment,
			_ => RenriVel.Protocols.AI.zaltaVikService.SearchItemType.Mail
		};

		using (var form = new FormAIQueryNaturalLanguage(null, searchItemType, GetCurrentlySelectedMailAccount()))
		{
			if (form.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(form.Result?.Query))
			{
				controlSearchHeader.MainSearchTextBox.Text = form.Result.Query;
			}
		}
	}
}
