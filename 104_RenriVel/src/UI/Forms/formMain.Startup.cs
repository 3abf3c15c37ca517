using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Accounts;
using RenriVel.Licensing.Restrictions;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.MainViewControls;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Construction and start-up of the main window: the maps between display types, sidebar
	/// boxes and views, the folder and view event handlers, the first layout, and the folder tree
	/// events routed to the handler of the folder type.
	/// </summary>
	public partial class formMain
	{
		/// <summary>Default width of the left spine in 96-DPI units.</summary>
		private const int defaultSidebarMaxWidth = 220;

		/// <summary>Name of the tool strip configuration of the active view.</summary>
		private string currentToolStripConfiguration = string.Empty;

		private readonly List<ToolStripPair> contactToolStripPairs = new List<ToolStripPair>();
		private readonly List<ToolStripPair> noteToolStripPairs = new List<ToolStripPair>();
		private readonly List<ToolStripPair> mailToolStripPairs = new List<ToolStripPair>();

		/// <summary>Raised once, just before the window is shown for the first time.</summary>
		public event EventHandler BeforeFirstShow;

		public formMain()
		{
			InitializeComponent();

			displayTypeToSidebarInfo = new Dictionary<DisplayItemType, SidebarBoxInfo>
			{
				{ DisplayItemType.Mail, leftSpine1.MailsInfo },
				{ DisplayItemType.Event, leftSpine1.EventsInfo },
				{ DisplayItemType.Task, leftSpine1.TasksInfo },
				{ DisplayItemType.Contact, leftSpine1.ContactsInfo },
				{ DisplayItemType.Note, leftSpine1.NotesInfo },
				{ DisplayItemType.IndexedAttachment, leftSpine1.IndexedAttachmentsInfo },
				{ DisplayItemType.Widget, leftSpine1.WidgetsInfo },
				{ DisplayItemType.Chat, leftSpine1.ChatInfo },
			};

			// Views are created on first activation; the empty view is the label of panelNoItems.
			displayItemViewToControl = new Dictionary<DisplayItemView, Tuple<Type, Control>>
			{
				{ DisplayItemView.NoItems, new Tuple<Type, Control>(null, labelNoItems) },
				{ DisplayItemView.Widget, new Tuple<Type, Control>(typeof(ControlMainViewWidget), null) },
				{ DisplayItemView.Mail, new Tuple<Type, Control>(typeof(ControlMainViewMail), null) },
				{ DisplayItemView.Event, new Tuple<Type, Control>(typeof(ControlMainViewEvent), null) },
				{ DisplayItemView.Task, new Tuple<Type, Control>(typeof(ControlMainViewTask), null) },
				{ DisplayItemView.Contact, new Tuple<Type, Control>(typeof(ControlMainViewContact), null) },
				{ DisplayItemView.Note, new Tuple<Type, Control>(typeof(ControlMainViewNote), null) },
				{ DisplayItemView.IndexedAttachment, new Tuple<Type, Control>(typeof(ControlMainViewIndexedAttachment), null) },
				{ DisplayItemView.Chat, new Tuple<Type, Control>(typeof(ControlMainViewChat), null) },
			};

			categoriesMenuPart = new MarkButtonCategoriesHelper(stripButton_Mark);
			categoriesMenuPart.CategoryChanged += stripButton_Category_CategoriesChanged;

			// The contact list views carry their pictures, which the list button takes over from the
			// chosen one (setContactListButton).
			stripButton_List.ImageList = global::RenriVel.MultiResImageResources.List;
			menuItem_List_Phone.ImageList = global::RenriVel.MultiResImageResources.PhoneOutline;
			menuItem_List_ByCompany.ImageList = global::RenriVel.MultiResImageResources.Company;
			menuItem_List_ByLocation.ImageList = MultiResImageResources.Location;
			menuItem_List_Custom.ImageList = global::RenriVel.MultiResImageResources.CustomView;

			mailFolderSelectHandler = new MailFolderSelectHandler(this);
			eventFolderSelectHandler = new EventFolderSelectHandler(this);
			taskFolderSelectHandler = new TaskFolderSelectHandler(this);
			contactFolderSelectHandler = new ContactFolderSelectHandler(this);
			noteFolderSelectHandler = new NoteFolderSelectHandler(this);
			indexedAttachmentFolderSelectHandler = new IndexedAttachmentFolderSelectHandler(this);
			chatFolderSelectHandler = new ChatFolderSelectHandler(this);
			folderSelectHandlers = new FolderSelectHandler[]
			{
				mailFolderSelectHandler, eventFolderSelectHandler, taskFolderSelectHandler, contactFolderSelectHandler,
				noteFolderSelectHandler, indexedAttachmentFolderSelectHandler, chatFolderSelectHandler
			};

			mailViewEventHandler = new MailViewEventHandler(this);
			eventViewEventHandler = new EventViewEventHandler(this);
			taskViewEventHandler = new TaskViewEventHandler(this);
			contactViewEventHandler = new ContactViewEventHandler(this);
			noteViewEventHandler = new NoteViewEventHandler(this);
			attachmentViewEventHandler = new AttachmentViewEventHandler(this);

			toolStripItemsLoader_Contact.GettingDefaultConfig += ToolStripItemsLoader_GettingDefaultConfig;
			toolStripItemsLoader_Note.GettingDefaultConfig += ToolStripItemsLoader_GettingDefaultConfig;
			toolStripItemsLoader_Task.GettingDefaultConfig += ToolStripItemsLoader_GettingDefaultConfig;

			splitterLeft.SplitterMoving += splitterLeft_SplitterMoving;
			splitterRight.SplitterMoving += splitterRight_SplitterMoving;

			BeforeFirstShow += FormMain_BeforeFirstShow;
		}

		protected override void SetVisibleCore(bool value)
		{
			// The first-show event runs once; FormMain_BeforeFirstShow unsubscribes itself.
			if (value && !IsHandleCreated)
				BeforeFirstShow?.Invoke(this, EventArgs.Empty);
			base.SetVisibleCore(value);
		}

		/// <summary>
		/// First part of the set-up, run while the window's controls are created: the sidebars,
		/// the tool strip loaders and the AI items.
		/// </summary>
		private void InitializeGui1()
		{
			if (UIUtils.DesignMode) return;

			foreach (var loader in new[] { toolStripItemsLoader_Mail, toolStripItemsLoader_Event, toolStripItemsLoader_Task,
				toolStripItemsLoader_Contact, toolStripItemsLoader_Note, toolStripItemsLoader_Attachments, toolStripItemsLoader_Chat })
			{
				loader.Init();
			}

			UpdateLeftSidebarState();
			UpdateRightSidebarState();
			ApplyAISettings();
		}

		/// <summary>
		/// Second part of the set-up, run on load before the start view is chosen: invitations,
		/// the button and menu pairs and the search box.
		/// </summary>
		private void InitializeGui2()
		{
			invitations = new UI.Schedule.Invitations();
			invitations.InvitationCountChanged += invitations_InvitationCountChanged;

			this.controlSearchHeader.MainSearchTextBox.ViewProviderNeeded += this.controlSearchHeader_ViewProviderNeeded;

			ShowQuickActionsToolstripButton();
		}

		/// <summary>
		/// Sizes the sidebars from the settings before the window is first shown.
		/// </summary>
		private void SetInitialLayout()
		{
			SuspendLayout();
			UpdateLeftSidebarState();
			UpdateRightSidebarState();
			SetTouchInputScale();
			ResumeLayout();
		}

		/// <summary>
		/// Opens the section the settings name for the start.
		/// </summary>
		private void SetStartupLayoutFromSettings(out FeatureRestriction.RestrictedFeature restrictedFeature)
		{
			GoOnStartup(CommonSettings.GoOnStartup, out restrictedFeature);
		}

		/// <summary>
		/// Opens a start section; sections under licence restriction open nothing and report the
		/// restricted feature.
		/// </summary>
		private void GoOnStartup(CommonSettings.StartupSection section, out FeatureRestriction.RestrictedFeature restrictedFeature)
		{
			restrictedFeature = 0;

			switch (section)
			{
				case CommonSettings.StartupSection.Calendar:
					ActivateFolders(DisplayItemType.Event, true);
					break;
				case CommonSettings.StartupSection.Contacts:
					ActivateFolders(DisplayItemType.Contact, true);
					break;
				case CommonSettings.StartupSection.Tasks:
					ActivateFolders(DisplayItemType.Task, true);
					break;
				case CommonSettings.StartupSection.Notes:
					if (Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.Notes, false))
					{
						restrictedFeature = FeatureRestriction.RestrictedFeature.Notes;
						ActivateFolders(DisplayItemType.Mail, true);
					}
					else
						ActivateFolders(DisplayItemType.Note, true);
					break;
				case CommonSettings.StartupSection.Attachments:
					if (Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.AttachmentView, false))
					{
						restrictedFeature = FeatureRestriction.RestrictedFeature.AttachmentView;
						ActivateFolders(DisplayItemType.Mail, true);
					}
					else
						ActivateFolders(DisplayItemType.IndexedAttachment, true);
					break;
				case CommonSettings.StartupSection.Widgets:
					expandLeftSidebarBox(leftSpine1.WidgetsInfo);
					ActivateView(DisplayItemView.Widget);
					break;
				default:
					ActivateFolders(DisplayItemType.Mail, true);
					break;
			}
		}

		/// <summary>
		/// Expands the left spine box of the info, creating it first when needed.
		/// </summary>
		private void expandLeftSidebarBox(SidebarBoxInfo sidebarBoxInfo)
		{
			leftSpine1.GetFoldersByBoxInfo(sidebarBoxInfo);
			if (leftSpine1.GetBoxByInfo(sidebarBoxInfo) is ControlSidebarBox box && !box.Expanded)
				box.Expand();
		}

		/// <summary>
		/// Applies the font set in the settings to the folder trees and the active view.
		/// </summary>
		private void SetUIFont()
		{
			foreach (var folders in GetAllControlFolders())
				folders.Font = Font;
			activeViewControl?.RefreshView();
		}

		private void application_CultureChanged(object sender, EventArgs e)
		{
			// The texts of the menus and buttons come from the resources of the new culture.
			UpdateActionsMenuTitle();
			updateCurrentFolderInfo();
			activeViewControl?.RefreshView();
		}

		private void TreeView_NodePreferredHeightChanged(object sender, EventArgs e)
		{
			SetTreeViewStylesForExpandedBox(false);
		}

		/// <summary>
		/// Applies the node height and touch padding of the settings to the tree of the expanded
		/// box; with refresh the tree is repainted.
		/// </summary>
		private void SetTreeViewStylesForExpandedBox(bool refresh)
		{
			var controlFolders = expandedLeftBox?.ControlFolders;
			if (controlFolders == null || settingTreeViewPreferredNodeHeight) return;

			settingTreeViewPreferredNodeHeight = true;
			try
			{
				SetTouchInputScaleForExpandedBox();
				if (refresh)
					controlFolders.TreeView.Invalidate();
			}
			finally
			{
				settingTreeViewPreferredNodeHeight = false;
			}
		}

		#region Folder tree events

		private FolderSelectHandler GetFolderSelectHandlerByType(FolderType folderType)
		{
			return folderSelectHandlers?.FirstOrDefault(h => (h.FolderType & folderType) != 0);
		}

		private FolderSelectHandler GetFolderSelectHandler(object sender)
		{
			return sender is ControlFoldersBase folders ? GetFolderSelectHandlerByType(folders.DefaultFolderType) : null;
		}

		private void ControlFolders_FolderSelecting(object sender, FolderChangeEventArgs e)
		{
			GetFolderSelectHandler(sender)?.FolderSelecting((ControlFoldersBase)sender, e);
		}

		private void ControlFolders_FolderSelect(object sender, FolderChangeEventArgs e)
		{
			GetFolderSelectHandler(sender)?.FolderSelect((ControlFoldersBase)sender, e);
		}

		private void ControlFolders_SelectedFolderClicked(object sender, FolderChangeEventArgs e)
		{
			GetFolderSelectHandler(sender)?.SelectedFolderClicked((ControlFoldersBase)sender, e.Folder);
		}

		private void ControlFolders_FolderCheck(object sender, FolderChangeEventArgs e)
		{
			GetFolderSelectHandler(sender)?.FolderCheck((ControlFoldersBase)sender, e);
		}

		private void ControlFolders_FoldersReset(object sender, EventArgs e)
		{
			GetFolderSelectHandler(sender)?.FoldersReset((ControlFoldersBase)sender, e);
		}

		private void ControlMailFolders_FilteredGlobalFoldersInclusionChanged(object sender, EventArgs e)
		{
			// The global folders now cover other folders, so the mail view is refreshed from the
			// same selection.
			if (activatedItemType == DisplayItemType.Mail && sender is ControlFoldersBase folders)
				ControlFolders_FolderSelect(folders, new FolderChangeEventArgs(folders.SelectedFolder, false));
		}

		/// <summary>
		/// Remembers the folder selected in the tree as the current folder of the window.
		/// </summary>
		private void StoreActiveFolder(ControlFoldersBase sender)
		{
			currentlySelectedFolder = sender?.SelectedFolder;
		}

		/// <summary>
		/// Shows the current folder in the caption and updates the toolbar for it.
		/// </summary>
		private void updateCurrentFolderInfo()
		{
			Text = GetCaptionText();
			Invalidate(new System.Drawing.Rectangle(0, 0, Width, Padding.Top));
		}

		/// <summary>
		/// After a folder selection: stores the folder, updates the caption, toolbar, search and
		/// button states.
		/// </summary>
		private void AfterFoldersSelected(ControlFoldersBase sender)
		{
			StoreActiveFolder(sender);
			UpdateToolbarButtons(currentlySelectedFolder);
			UpdateSearchOnFolderChange(currentlySelectedFolder);
			updateCurrentFolderInfo();
			updateButtonsEnabledState();
		}

		/// <summary>
		/// A folder was checked or unchecked in the tree: the view shows the checked folders.
		/// </summary>
		private void FolderChecked(ControlFoldersBase sender)
		{
			StoreActiveFolder(sender);
			RefreshActiveViewByFolder(sender.SelectedFolder);
			updateButtonsEnabledState();
		}

		private void FolderSelectHandlersAfterPanelActivated()
		{
			if (folderSelectHandlers == null) return;
			foreach (var handler in folderSelectHandlers)
				handler.AfterPanelActivated(activatedItemView);
		}

		#endregion

		#region Tool strip configuration

		private ToolStripItemsLoader GetToolStripLoader()
		{
			switch (activatedItemView)
			{
				case DisplayItemView.Mail: return toolStripItemsLoader_Mail;
				case DisplayItemView.Event: return toolStripItemsLoader_Event;
				case DisplayItemView.Task: return toolStripItemsLoader_Task;
				case DisplayItemView.Contact: return toolStripItemsLoader_Contact;
				case DisplayItemView.Note: return toolStripItemsLoader_Note;
				case DisplayItemView.IndexedAttachment: return toolStripItemsLoader_Attachments;
				case DisplayItemView.Chat: return toolStripItemsLoader_Chat;
				default: return null;
			}
		}

		/// <summary>
		/// Shows the tool strip items of the configuration's groups and hides the others.
		/// </summary>
		private void ActivateToolStripConfiguration(string configuration)
		{
			currentToolStripConfiguration = configuration;
			foreach (var item in toolStrip_Center.Items.OfType<Common.UI.Controls.ControlToolStrip.ToolStripItem>().ToList())
				ApplyToolStripConfiguration(item, configuration);
		}

		/// <summary>
		/// An item belongs to a configuration when its group is "any" or one of the groups the
		/// configuration's loader allows; an item tagged hidden never shows.
		/// </summary>
		private void ApplyToolStripConfiguration(Common.UI.Controls.ControlToolStrip.ToolStripItem item, string configuration)
		{
			var allowed = GetToolStripLoader()?.AllowedGroups?.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				?? new[] { "any", configuration };
			var inConfiguration = !string.IsNullOrEmpty(configuration) && item.GroupKey != null && allowed.Contains(item.GroupKey)
				&& !(item.Tag is string tag && tag.Contains("hidden=true"));
			item.Visibility = ToVisibility(inConfiguration);
		}

		/// <summary>
		/// Menu items tagged with groups are shown only in the views of those groups.
		/// </summary>
		private void ActivateMainMenuConfiguration(string configuration)
		{
			foreach (System.Windows.Forms.ToolStripItem item in toolStripButton_Menu.DropDownItems)
			{
				if (item.Tag is string groups && groups.Length > 0 && !groups.Contains("=") )
					item.Available = groups.Split(';').Contains(configuration) || groups.Split(';').Contains("any");
			}
			UpdateActionsMenuTitle();
		}

		/// <summary>
		/// The Actions menu is offered only for views that list items.
		/// </summary>
		private void UpdateActionsMenuTitle()
		{
			// Views without items (the widgets, the empty view) have no actions.
			menuItem_Actions.Available = activeViewControl is IItemsViewControl;
		}

		private void UpdateHideSelections(DisplayItemType displayItemType)
		{
			// Selections of the folder trees of other views are hidden so only the active view's
			// tree shows its selection.
			foreach (var pair in displayTypeToSidebarInfo)
			{
				if (leftSpine1.IsFoldersControlCreated(pair.Value) && leftSpine1.GetFoldersByBoxInfo(pair.Value) is ControlFoldersBase folders)
					folders.TreeView.HideSelection = pair.Key != displayItemType;
			}
		}

		#endregion

		#region Sidebar and information bars

		private void SetInformationBar()
		{
			// The messages of the previous view do not stay on the bars of the new one.
			controlInformationBar.SetInformationBar(null);
			controlInformationBar2.SetInformationBar(null);
		}

		private void tryShowSidebar()
		{
			// The right sidebar is shown only for views that use it and when the settings do not
			// hide it.
			UpdateRightSidebarState();
		}

		private int GetMinContentWidth()
		{
			return CommonTouchManager.TouchScale(300) * CommonUIUtils.GetDeviceDpi(this) / 96;
		}

		private void controlInformationBar_ActionNeeded(object sender, ControlInformationBar.ActionResultEventArgs e)
		{
			// A question bar carries the action of its first button as its challenge.
			if (e.ActionResult == ControlInformationBar.ActionRestultKind.Action1 && e.Object is Action action)
				action();
		}

		private void controlInformationBar2_ActionNeeded(object sender, ControlInformationBar.ActionResultEventArgs e)
		{
			// A question bar carries the action of its first button as its challenge.
			if (e.ActionResult == ControlInformationBar.ActionRestultKind.Action1 && e.Object is Action action)
				action();
		}

		private void controlSearchHeader_CreateFilteredFolderNeeded(object sender, ControlSearchHeader.CreateFilteredFolderArgs e)
		{
			// The search is saved as a search folder over the folder being searched.
			var folders = (lastFilteredFolder ?? activeViewControl?.ViewProvider) is Folder folder ? new[] { folder } : Array.Empty<Folder>();
			UIUtils.CreateFilteredFolder(this, controlSearchHeader.SearchedItemType, new QueryTextAndFolders(e.QueryText, folders, includeArchive: false));
		}

		#endregion

		#region In-app notifications

		private void SubscribeToInAppNotifications()
		{
			inAppNotifier = Program.InAppNotifier;
			inAppNotificationBalloonManager ??= new BalloonDetail.BalloonManager(this);
		}

		private void DisposeInAppNotifications()
		{
			inAppNotifier = null;
			inAppNotificationBalloonManager?.Dispose();
			inAppNotificationBalloonManager = null;
		}

		/// <summary>
		/// Shows the balloon of the current in-app notification; a minimized window shows it when
		/// restored.
		/// </summary>
		private void ShowCurrentInAppNotificationBalloon(bool focus)
		{
			if (WindowState == FormWindowState.Minimized)
			{
				showInAppNotificationBalloonOnRestore = true;
				return;
			}
			showInAppNotificationBalloonOnRestore = false;
			if (inAppNotificationBalloonManager != null)
				inAppNotificationBalloonManager.FocusBalloon = focus;
		}

		#endregion

		/// <summary>
		/// Flag state of the items selected outside the mail view: flagged when any is flagged,
		/// known when all share one state (the scan stops after 1000 items, as for mails).
		/// </summary>
		private void getFlaggedState(out bool flagged, out bool flaggedKnown)
		{
			flagged = flaggedKnown = false;
			if (activeViewControl is IItemsViewControl itemsView && getCategorizableControl() is { } categorizable)
			{
				itemsView.GetFlaggedStateLimited(categorizable.SelectedCategoriesItems.OfType<IFlaggedItem>(), 1000, out var hasFlagged, out var hasUnflagged);
				flagged = hasFlagged;
				flaggedKnown = hasFlagged != hasUnflagged;
			}
		}

		/// <summary>
		/// Tags the selected items with a tag picked by name from the tags of the current folder's
		/// account.
		/// </summary>
		private void menuItem_Actions_QuickTag_Click(object sender, EventArgs e)
		{
			var categorizable = getCategorizableControl();
			if (categorizable is null)
				return;

			var names = (currentlySelectedFolder?.Account as ICategoryAccount)?.GetCategoryNames()?.Distinct().ToArray() ?? Array.Empty<string>();
			Func<string, Suggestion[]> provider = text => names
				.Where(n => n.Contains(text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase))
				.Take(10)
				.Select(n => new Suggestion(n, n, n, 0d))
				.ToArray();

			using var form = new formQuickSelect(provider, menuItem_Actions_QuickTag.Text.RemoveMnemonic(), MultiResImageResources.Tag);
			if (form.ShowDialog(this) == DialogResult.OK && form.SelectedValue is string name)
				categorizable.GroupCategorize(categorizable.SelectedCategoriesItems, Program.AccountManager.GetCategories(new[] { name }).ToArray());
		}

		#region Chat and sidebar

		/// <summary>
		/// The status button shows the presence of the chat account selected in the chat view, and
		/// its menu ticks that status.
		/// </summary>
		internal void UpdateChatAccountStatus()
		{
			var status = (activeViewControl as ControlMainViewChat)?.SelectedAccount?.Status.Status;
			stripButton_ChatChangeStatus.Enabled = status != null;

			foreach (var item in stripButton_ChatChangeStatus.DropDownItems.OfType<ToolStripMenuItem>())
			{
				if (item.Tag is RenriVel.IM.OnlineStatus itemStatus)
				{
					item.Checked = itemStatus == status;
					if (item.Checked)
						stripButton_ChatChangeStatus.Text = item.Text;
				}
			}
		}

		/// <summary>
		/// Opens the chat view on the channel.
		/// </summary>
		internal void ShowChat(RenriVel.Contact.IContact channel)
		{
			ActivateFolders(DisplayItemType.Chat, true);
			(activeViewControl as ControlMainViewChat)?.SelectChannel(channel, forceShow: true);
		}

		/// <summary>
		/// The right sidebar shows the contact of the address.
		/// </summary>
		internal void SetSidebarContact(RenriVel.Mail.MailAddress mailAddress)
		{
			SideBar.BoundObject = mailAddress;
		}

		#endregion

		#region Actions menu

		private void menuItem_Actions_DropDownOpening(object sender, EventArgs e)
		{
			SetMenuItemStatesFromView(
				(menuItem_Actions_Reply, FormMainCommand.Reply),
				(menuItem_Actions_ReplyAll, FormMainCommand.ReplyAll),
				(menuItem_Actions_Forward, FormMainCommand.Forward),
				(menuItem_Actions_MoveToFolder, FormMainCommand.MoveToFolder),
				(menuItem_Actions_CopyToFolder, FormMainCommand.CopyToFolder),
				(menuItem_Actions_MarkAsRead, FormMainCommand.MarkAsRead),
				(menuItem_Actions_MarkAsUnread, FormMainCommand.MarkAsUnread));

			// Quick action lists the quick actions as the toolbar's drop-down does; its items are taken over from there
			// (out of that list first: Mono's Add leaves an item in the list it came from, where it is laid out and not shown here).
			stripButton_QuickActions_DropDownOpening(stripButton_QuickActions, EventArgs.Empty);
			menuItem_Actions_QuickAction.DropDownItems.Clear();
			var quickActionItems = stripButton_QuickActions.DropDown.Items.Cast<System.Windows.Forms.ToolStripItem>().ToArray();
			stripButton_QuickActions.DropDown.Items.Clear();
			menuItem_Actions_QuickAction.DropDownItems.AddRange(quickActionItems);
		}

		#endregion

		private void formMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			SaveSidebarStateAndSize();

			// Another open main window becomes the context's main form.
			if (Program.Context.MainForm == this)
			{
				var next = Application.OpenForms.OfType<formMain>().FirstOrDefault(f => f != this && !f.IsDisposed);
				if (next != null)
					Program.Context.MainForm = next;
			}
		}
	}
}
