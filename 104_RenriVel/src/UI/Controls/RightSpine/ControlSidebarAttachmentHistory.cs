/*
 * Shows the attachment history for the sidebar's current contact or mail address. It wraps a
 * ControlAttachmentHistory grid and adds a hidden search toolbar and an options menu. OnLoad
 * copies the stored settings into the menu check marks and then into the grid. Each menu click
 * writes its setting back and updates the grid, so settings, menu and grid stay in step. A details
 * manager turns the grid row under focus into its Attachment and picks a detail form for it.
 * Static folder and server-settings events, hooked in OnLoad and unhooked in Dispose, make the
 * list reload or re-sort when those values change elsewhere.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Forms;
using RenriVel.UI.History;
using RenriVel.UI.Mail;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static RenriVel.UI.Controls.TextBox.ControlSearchTextBox;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.RightSpine
{
    /// <summary>
    /// Sidebar tab that owns the attachment grid and passes the bound contact or address, the
    /// filters and the sort order down to it.
    /// </summary>
    public class ControlSidebarAttachmentHistory : ControlSidebarTab, ISidebarDatagridContainer
    {
        public override ContextMenuStrip ContextMenuOptions
        {
            get { return contextMenuOptions; }
        }

        /// <summary>
        /// Created in OnLoad only outside design mode, so every use of it is null-checked.
        /// </summary>
        private SidebarDetailsFormManager attachmentDetailsManager;
        /// <summary>
        /// When false, a new contact or address is not loaded into the grid, but clearing the bound
        /// object still clears the grid.
        /// </summary>
        private bool loadHistoryOnContactChange;
        /// <summary>
        /// Set while the folder dialog rewrites ExcludeFromHistory flags, so that the folder-change
        /// handler does not reload once for each folder.
        /// </summary>
        private bool choosingFolders;

        private IContainer components;
        private System.Windows.Forms.Timer timerAttachmentDetailsShow;
        private ControlToolbar controlToolbar;
        private ControlSearchTextBox controlSidebarSearch;
        private ContextMenuStripEx contextMenuOptions;
        private ToolStripMenuItemEx menuItem_Options_IncomingAttachments;
        private ToolStripMenuItemEx menuItem_Options_OutgoingAttachments;
        private ToolStripMenuItemEx menuItem_Options_SortOrder;
        private ToolStripMenuItemEx menuItem_Options_SortOrder_Ascending;
        private ToolStripMenuItemEx menuItem_Options_SortOrder_Descending;
        private ToolStripMenuItemEx menuItem_Options_ShowGroups;
        private ToolStripSeparator menuItem_Options_Separator2;
        private ToolStripSeparator menuItem_Options_Separator3;
        private ToolStripMenuItemEx menuItem_Options_ChooseFolders;
        private ToolStripMenuItemEx menuItem_Options_ShowWholeDomain;
        private ToolStripMenuItemEx menuItem_Options_ShowOnlyMyConversations;
        private ToolStripSeparator menuItem_Options_Separator4;
        private ToolStripMenuItemEx menuItem_Options_Search;
        private ToolStripSeparator menuItem_Options_Separator1;
        private RenriVel.UI.Controls.ControlAttachmentHistory controlAttachmentHistory;

        /// <summary>
        /// Kept out of the designer and its serialization; callers set it in code to switch
        /// automatic loading on or off.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool LoadHistoryOnContactChange
        {
            get { return loadHistoryOnContactChange; }
            set { loadHistoryOnContactChange = value; }
        }

        public override bool ReadOnly
        {
            get { return base.ReadOnly; }
            // Detail popups are active only while the tab is editable, so the manager is switched
            // to the opposite of ReadOnly. The manager can still be null here if ReadOnly is set
            // before OnLoad has run.
            set
            {
                if (attachmentDetailsManager != null)
                    attachmentDetailsManager.Active = !value;
                controlAttachmentHistory.ReadOnly = value;
                base.ReadOnly = value;
            }
        }

        [Browsable(false)]
        public virtual Common.UI.Controls.ControlDataGrid.ControlDataGrid DataGrid
        {
            get { return controlAttachmentHistory.DataGrid; }
        }

        /// <summary>
        /// Always returns false and changes nothing in the grid's style.
        /// </summary>
        public bool SetDataGridStyle()
        {
            return false;
        }

        public ControlSidebarAttachmentHistory()
        {
            InitializeComponent();
            // Row text in the grid may wrap to at most two lines.
            DataGrid.MultilineMaxNumberOfLines = 2;
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Settings, event hooks and the details manager are set up only at run time, not
            // inside the designer.
            if (!UIUtils.DesignMode)
            {
                // Only the exact stored value "Ascending" gives ascending order; any other string
                // falls back to descending.
                controlAttachmentHistory.SortOrder = (Program.Settings.GetAttachmentHistorySortOrder("Descending") == "Ascending") ? SortOrder.Ascending : SortOrder.Descending;
                menuItem_Options_IncomingAttachments.Checked = Program.Settings.SidebarAttachmentHistoryShowIncoming;
                menuItem_Options_OutgoingAttachments.Checked = Program.Settings.SidebarAttachmentHistoryShowOutgoing;
                menuItem_Options_ShowOnlyMyConversations.Checked = Program.Settings.SidebarAttachmentHistoryShowOnlyMyConversations;
                menuItem_Options_ShowWholeDomain.Checked = Program.Settings.SidebarAttachmentHistoryShowWholeDomain;

                // Options that the server forbids editing are greyed out. The incoming and
                // outgoing toggles have no such check.
                menuItem_Options_ShowOnlyMyConversations.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarAttachmentHistoryShowOnlyMyConversations");
                menuItem_Options_ShowWholeDomain.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarAttachmentHistoryShowWholeDomain");
                menuItem_Options_SortOrder_Ascending.Enabled = menuItem_Options_SortOrder_Descending.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("AttachmentHistorySortOrder");

                DataGrid.UseGroups = Program.Settings.AttachmentHistoryUseGroups;

                // Letters and digits typed into the grid open the search box; this handler is
                // removed again in Dispose.
                DataGrid.KeyPress += DataGrid_KeyPress;

                // The menu check marks were just loaded from settings, so they are passed on to
                // the grid as its starting filter state.
                controlAttachmentHistory.ShowIncoming = menuItem_Options_IncomingAttachments.Checked;
                controlAttachmentHistory.ShowOutgoing = menuItem_Options_OutgoingAttachments.Checked;
                controlAttachmentHistory.ShowOnlyMyConversations = menuItem_Options_ShowOnlyMyConversations.Checked;
                controlAttachmentHistory.ShowWholeDomain = menuItem_Options_ShowWholeDomain.Checked;

                attachmentDetailsManager = new SidebarDetailsFormManager(DataGrid, this);
                // PDF attachments are matched by a predicate and get their own detail form; other
                // Attachment values are matched by type.
                attachmentDetailsManager.AddFormHandler(typeof(ControlSidebarPdfAttachmentDetail), o => ControlBalloonPdfAttachmentDetail.IsPdf(o));
                attachmentDetailsManager.AddFormHandler(typeof(ControlSidebarAttachmentDetails), typeof(Attachment));
                // These two handlers convert grid rows to attachments and swap the form type for
                // mail attachments before a detail form is shown.
                attachmentDetailsManager.SettingValue += attachmentDetailsManager_SettingValue;
                attachmentDetailsManager.SettingFormType += attachmentDetailsManager_SettingFormType;
                attachmentDetailsManager.Active = !ReadOnly;

                // Both events are static, so they hold a reference to this control until Dispose
                // unsubscribes them.
                Folder.AnyFolderPropertyChanged += Folder_AnyFolderPropertyChanged;

                ServerSettings.Instance.ServerSettingsImported += ServerSettings_Imported;
            }
        }

        private void ServerSettings_Imported()
        {
            // The import can be raised off the UI thread, so the handler reruns itself through
            // SafeInvoke and returns.
            if (InvokeRequired)
            {
                this.SafeInvoke(ServerSettings_Imported);
                return;
            }

            // The order is changed only when the stored value differs from the grid's current
            // order. For example, with "Descending" stored and the grid ascending, the first test
            // fails and the second one sets Descending.
            if (string.Equals(Program.Settings.GetAttachmentHistorySortOrder("Ascending"), "Ascending") &&
                controlAttachmentHistory.SortOrder != SortOrder.Ascending)
            {
                controlAttachmentHistory.SortOrder = SortOrder.Ascending;
            }
            else if (string.Equals(Program.Settings.GetAttachmentHistorySortOrder("Descending"), "Descending") &&
                controlAttachmentHistory.SortOrder != SortOrder.Descending)
            {
                controlAttachmentHistory.SortOrder = SortOrder.Descending;
            }

            DataGrid.UseGroups = Program.Settings.AttachmentHistoryUseGroups;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing a handler that was never added is a no-op in C#, so this also works if
                // OnLoad never ran or ran in design mode.
                DataGrid.KeyPress -= DataGrid_KeyPress;

                Folder.AnyFolderPropertyChanged -= Folder_AnyFolderPropertyChanged;

                ServerSettings.Instance.ServerSettingsImported -= ServerSettings_Imported;

                if (attachmentDetailsManager != null)
                {
                    attachmentDetailsManager.SettingValue -= attachmentDetailsManager_SettingValue;
                    attachmentDetailsManager.SettingFormType -= attachmentDetailsManager_SettingFormType;
                    attachmentDetailsManager.Dispose();
                }
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A contact takes precedence over a mail address. When neither is bound, the grid is
        /// cleared no matter what loadHistoryOnContactChange says.
        /// </summary>
        protected override void BoundObjectChanged()
        {
            if (Contact != null)
            {
                if (loadHistoryOnContactChange)
                    ShowAttachmentHistory(Contact);
            }
            else if (MailAddress != null)
            {
                if (loadHistoryOnContactChange)
                    ShowAttachmentHistory(MailAddress);
            }
            else if (Contact == null && MailAddress == null)
            {
                ShowAttachmentHistory((ContactItem)null);
            }
        }

        public void RefreshGroups()
        {
            DataGrid.RefreshGroupMemberships();
        }

        /// <summary>
        /// Reloads from whatever is currently bound, and only when automatic loading is on. Used
        /// after folder exclusions change.
        /// </summary>
        public void ShowAttachmentHistory()
        {
            if (loadHistoryOnContactChange)
            {
                if (Contact != null)
                    ShowAttachmentHistory(Contact);
                else if (MailAddress != null)
                    ShowAttachmentHistory(MailAddress);
            }
        }

        public void ShowAttachmentHistory(ContactItem contact)
        {
            controlAttachmentHistory.SetOwner(contact);
        }

        public void ShowAttachmentHistory(MailAddress mailaddress)
        {
            controlAttachmentHistory.SetOwner(mailaddress);
        }

        /// <summary>
        /// Only changes to ExcludeFromHistory matter. The reload is posted with SafeBeginInvoke
        /// rather than run inside the folder's property-change call.
        /// </summary>
        private void Folder_AnyFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!choosingFolders)
            {
                if (e.PropertyName == "ExcludeFromHistory")
                {
                    this.SafeBeginInvoke(() => ShowAttachmentHistory());
                }
            }
        }

        /// <summary>
        /// Grid rows are AttachmentHistoryItem wrappers, so the value is replaced by the wrapped
        /// Attachment. Anything else, or an item without an attachment, cancels the detail form.
        /// </summary>
        private void attachmentDetailsManager_SettingValue(object sender, BalloonFormValueEventArgs e)
        {
            AttachmentHistoryItem attachmentHistoryItem = e.Value as AttachmentHistoryItem;
            if (attachmentHistoryItem != null && attachmentHistoryItem.Attachment != null)
            {
                e.NewValue = attachmentHistoryItem.Attachment;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Attachments of type Email or OutlookMessage are shown with the mail detail form. Every
        /// other value keeps the form chosen by the handlers added in OnLoad.
        /// </summary>
        private void attachmentDetailsManager_SettingFormType(object sender, BalloonFormTypeEventArgs e)
        {
            Attachment attachment = e.Value as Attachment;
            if (attachment != null)
            {
                var fileType = CommonOperations.GetAttachmentType(attachment);
                if (fileType == UIUtils.FileItemType.Email ||
                    fileType == UIUtils.FileItemType.OutlookMessage)
                {
                    e.NewType = typeof(ControlBalloonMailDetail);
                }
            }
        }

        /// <summary>
        /// Scrolling moves rows under the pointer, so the details manager is told to update.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            attachmentDetailsManager?.Update();
        }

        private void contextMenuOptions_Opening(object sender, CancelEventArgs e)
        {
            // The check mark is read from the grid each time the menu opens, because an imported
            // server setting can change UseGroups.
            menuItem_Options_ShowGroups.Checked = DataGrid.UseGroups;
        }

        private void chooseFoldersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog lists mail folders. Folders that are not excluded from history, not of
            // type None, and neither an account root nor the outbox start out selected.
            using (formSelectFolder dialog = new formSelectFolder(null, FolderType.Mail, true, true))
            {
                List<Folder> includedFolders = new List<Folder>();
                foreach (Folder folder in dialog.Folders)
                {
                    if (!folder.ExcludeFromHistory && folder.Type != FolderType.None && folder.SpecialType != SpecialFolderType.AccountRoot && folder.SpecialType != SpecialFolderType.Outbox)
                        includedFolders.Add(folder);
                }
                dialog.SelectedFolders = includedFolders;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.choosingFolders = true;
                    // After OK, selected folders are included and previously included folders that
                    // were unselected become excluded. Folders outside the preselection keep their
                    // flag unless the user selected them. Example: A and B included, C excluded,
                    // user picks B and C: B and C become included and A becomes excluded.
                    List<Folder> selected = new List<Folder>(dialog.SelectedFolders);
                    foreach (Folder folder in selected)
                    {
                        folder.ExcludeFromHistory = false;
                    }
                    foreach (Folder folder in includedFolders)
                    {
                        if (!selected.Contains(folder))
                            folder.ExcludeFromHistory = true;
                    }
                    // A single reload after all flags are set; choosingFolders blocked the
                    // per-folder reloads up to this point.
                    this.ShowAttachmentHistory();
                    this.choosingFolders = false;
                }
            }
        }

        private void menuItem_Options_SortOrder_DropDownOpening(object sender, EventArgs e)
        {
            // The sub-menu check marks come from the stored setting, not from the grid, and
            // exactly one of the two is checked.
            menuItem_Options_SortOrder_Ascending.Checked = (Program.Settings.GetAttachmentHistorySortOrder("Descending") == "Ascending");
            menuItem_Options_SortOrder_Descending.Checked = !menuItem_Options_SortOrder_Ascending.Checked;
        }

        private void menuItem_Options_SortOrder_Ascending_Click(object sender, EventArgs e)
        {
            Program.Settings.SetAttachmentHistorySortOrder("Ascending");
            controlAttachmentHistory.SortOrder = SortOrder.Ascending;
        }

        private void menuItem_Options_SortOrder_Descending_Click(object sender, EventArgs e)
        {
            Program.Settings.SetAttachmentHistorySortOrder("Descending");
            controlAttachmentHistory.SortOrder = SortOrder.Descending;
        }

        private void menuItem_Options_ShowGroups_Click(object sender, EventArgs e)
        {
            // CheckOnClick toggles Checked before Click fires, so the item already holds the new
            // state. The same holds for the four toggle handlers below.
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            DataGrid.UseGroups = menuItem.Checked;
            Program.Settings.AttachmentHistoryUseGroups = DataGrid.UseGroups;
        }

        private void incomingAttachmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SidebarAttachmentHistoryShowIncoming = menuItem_Options_IncomingAttachments.Checked;
            controlAttachmentHistory.ShowIncoming = menuItem_Options_IncomingAttachments.Checked;
        }

        private void outgoingAttachmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SidebarAttachmentHistoryShowOutgoing = menuItem_Options_OutgoingAttachments.Checked;
            controlAttachmentHistory.ShowOutgoing = menuItem_Options_OutgoingAttachments.Checked;
        }

        private void showOnlyMyConversationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SidebarAttachmentHistoryShowOnlyMyConversations = menuItem_Options_ShowOnlyMyConversations.Checked;
            controlAttachmentHistory.ShowOnlyMyConversations = menuItem_Options_ShowOnlyMyConversations.Checked;
        }

        private void showWholeDomainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SidebarAttachmentHistoryShowWholeDomain = menuItem_Options_ShowWholeDomain.Checked;
            controlAttachmentHistory.ShowWholeDomain = menuItem_Options_ShowWholeDomain.Checked;
        }

        private void showSearch()
        {
            controlToolbar.Visible = true;
            controlSidebarSearch.Focus();
        }

        private void hideSearch()
        {
            controlToolbar.Visible = false;
            // A hidden grid cannot take focus, so focusing is put off until the grid's next
            // VisibleChanged. The one-shot handler then removes itself.
            if (DataGrid.Visible)
            {
                DataGrid.Focus();
            }
            else
            {
                EventHandler visibleChanged = null;
                visibleChanged = (sender, e) =>
                {
                    DataGrid.Focus();
                    DataGrid.VisibleChanged -= visibleChanged;
                };

                DataGrid.VisibleChanged += visibleChanged;
            }
        }

        private void menuItem_Options_Search_Click(object sender, EventArgs e)
        {
            // The search box only helps if the sidebar is open, so the code walks up the parent
            // chain to the enclosing ControlSidebarBox and expands it when it is collapsed.
            showSearch();

            Control control = this.Parent;
            while (!(control is ControlSidebarBox))
                control = control.EnsureNotNull().Parent;
            if (control is ControlSidebarBox)
            {
                ControlSidebarBox controlSidebar = (ControlSidebarBox)control;
                if (!controlSidebar.Expanded)
                    controlSidebar.Expand();
            }
        }

        private void controlSidebarSearch_Leave(object sender, EventArgs e)
        {
            // Leaving the box while it is empty hides the toolbar again. Leaving it with text in
            // it keeps the filter and the toolbar visible.
            if (controlSidebarSearch.Text == "")
            {
                hideSearch();
            }
        }

        private void controlSidebarSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape drops both the text and the filtered state before hiding, so the
            // FilterChanged logic would pass an empty filter.
            if (e.KeyCode == Keys.Escape)
            {
                controlSidebarSearch.Text = "";
                controlSidebarSearch.IsFiltered = false;
                this.hideSearch();
            }
        }

        private void controlSidebarSearch_FilterChanged(object sender, EventArgs e)
        {
            // The text reaches the grid only while the box reports itself filtered; otherwise an
            // empty string clears the grid filter.
            controlAttachmentHistory.TextFilter = controlSidebarSearch.IsFiltered ? controlSidebarSearch.Text : "";
        }

        private void controlSidebarSearch_FilterClear(object sender, FilterClearEventArgs e)
        {
            // Only a clear done with the mouse also hides the toolbar; other clear reasons leave
            // it open.
            if (e.FilterClearReason == FilterReason.ByMouse)
            {
                hideSearch();
            }

            controlAttachmentHistory.TextFilter = controlSidebarSearch.IsFiltered ? controlSidebarSearch.Text : "";
        }

        private void DataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The typed character replaces any earlier search text and counts as an active filter,
            // so the grid is filtered from the first keystroke. The caret is moved to the end so
            // that typing continues after it.
            if (char.IsLetterOrDigit(e.KeyChar))
            {
                this.showSearch();
                this.controlSidebarSearch.Text = e.KeyChar.ToString();
                controlSidebarSearch.IsFiltered = true;
                controlSidebarSearch.ScrollToEnd(true);
            }
        }

        /// <summary>
        /// Builds the toolbar, the search box, the options menu and the grid while layout is
        /// suspended, and applies localized resources to each of them. Event wiring for the search
        /// box and menu items happens here, not in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSidebarAttachmentHistory));
            timerAttachmentDetailsShow = new System.Windows.Forms.Timer(components);
            controlToolbar = new ControlToolbar();
            controlSidebarSearch = new ControlSearchTextBox();
            contextMenuOptions = new ContextMenuStripEx(components);
            menuItem_Options_Search = new ToolStripMenuItemEx();
            menuItem_Options_Separator1 = new ToolStripSeparator();
            menuItem_Options_SortOrder = new ToolStripMenuItemEx();
            menuItem_Options_SortOrder_Ascending = new ToolStripMenuItemEx();
            menuItem_Options_SortOrder_Descending = new ToolStripMenuItemEx();
            menuItem_Options_ShowGroups = new ToolStripMenuItemEx();
            menuItem_Options_Separator2 = new ToolStripSeparator();
            menuItem_Options_IncomingAttachments = new ToolStripMenuItemEx();
            menuItem_Options_OutgoingAttachments = new ToolStripMenuItemEx();
            menuItem_Options_Separator3 = new ToolStripSeparator();
            menuItem_Options_ShowOnlyMyConversations = new ToolStripMenuItemEx();
            menuItem_Options_ShowWholeDomain = new ToolStripMenuItemEx();
            menuItem_Options_Separator4 = new ToolStripSeparator();
            menuItem_Options_ChooseFolders = new ToolStripMenuItemEx();
            controlAttachmentHistory = new RenriVel.UI.Controls.ControlAttachmentHistory();
            controlToolbar.SuspendLayout();
            contextMenuOptions.SuspendLayout();
            SuspendLayout();
            //
            // timerAttachmentDetailsShow
            //
            timerAttachmentDetailsShow.Interval = 500;
            //
            // controlToolbar
            //
            resources.ApplyResources(controlToolbar, "controlToolbar");
            controlToolbar.Controls.Add(controlSidebarSearch);
            controlToolbar.DrawTopLine = false;
            controlToolbar.Name = "controlToolbar";
            controlToolbar.SearchTextBox = controlSidebarSearch;
            //
            // controlSidebarSearch
            //
            controlSidebarSearch.AllowSuggestions = false;
            controlSidebarSearch.AutoSearch = true;
            controlSidebarSearch.AutoselectSuggestion = false;
            controlSidebarSearch.AllowRoundedCorners = false;
            controlSidebarSearch.BorderStyle = BorderStyle.None;
            resources.ApplyResources(controlSidebarSearch, "controlSidebarSearch");
            controlSidebarSearch.DontShowContextMenuIfMouseOutOfPadding = true;
            controlSidebarSearch.Name = "controlSidebarSearch";
            controlSidebarSearch.SearchedItemType = ItemType.None;
            controlSidebarSearch.FilterChanged += controlSidebarSearch_FilterChanged;
            controlSidebarSearch.FilterClear += controlSidebarSearch_FilterClear;
            controlSidebarSearch.KeyDown += controlSidebarSearch_KeyDown;
            controlSidebarSearch.Leave += controlSidebarSearch_Leave;
            //
            // contextMenuOptions
            //
            contextMenuOptions.Items.AddRange(new ToolStripItem[] {
                menuItem_Options_Search,
                menuItem_Options_Separator1,
                menuItem_Options_SortOrder,
                menuItem_Options_ShowGroups,
                menuItem_Options_Separator2,
                menuItem_Options_IncomingAttachments,
                menuItem_Options_OutgoingAttachments,
                menuItem_Options_Separator3,
                menuItem_Options_ShowOnlyMyConversations,
                menuItem_Options_ShowWholeDomain,
                menuItem_Options_Separator4,
                menuItem_Options_ChooseFolders});
            contextMenuOptions.Name = "contextMenuFilter";
            resources.ApplyResources(contextMenuOptions, "contextMenuOptions");
            contextMenuOptions.Opening += contextMenuOptions_Opening;
            //
            // menuItem_Options_Search
            //
            menuItem_Options_Search.Name = "menuItem_Options_Search";
            resources.ApplyResources(menuItem_Options_Search, "menuItem_Options_Search");
            menuItem_Options_Search.Click += menuItem_Options_Search_Click;
            //
            // menuItem_Options_Separator1
            //
            menuItem_Options_Separator1.Name = "menuItem_Options_Separator1";
            resources.ApplyResources(menuItem_Options_Separator1, "menuItem_Options_Separator1");
            //
            // menuItem_Options_SortOrder
            //
            menuItem_Options_SortOrder.DropDownItems.AddRange(new ToolStripItem[] {
                menuItem_Options_SortOrder_Ascending,
                menuItem_Options_SortOrder_Descending});
            menuItem_Options_SortOrder.Name = "menuItem_Options_SortOrder";
            resources.ApplyResources(menuItem_Options_SortOrder, "menuItem_Options_SortOrder");
            menuItem_Options_SortOrder.DropDownOpening += menuItem_Options_SortOrder_DropDownOpening;
            //
            // menuItem_Options_SortOrder_Ascending
            //
            menuItem_Options_SortOrder_Ascending.Name = "menuItem_Options_SortOrder_Ascending";
            resources.ApplyResources(menuItem_Options_SortOrder_Ascending, "menuItem_Options_SortOrder_Ascending");
            menuItem_Options_SortOrder_Ascending.Click += menuItem_Options_SortOrder_Ascending_Click;
            //
            // menuItem_Options_SortOrder_Descending
            //
            menuItem_Options_SortOrder_Descending.Name = "menuItem_Options_SortOrder_Descending";
            resources.ApplyResources(menuItem_Options_SortOrder_Descending, "menuItem_Options_SortOrder_Descending");
            menuItem_Options_SortOrder_Descending.Click += menuItem_Options_SortOrder_Descending_Click;
            //
            // menuItem_Options_ShowGroups
            //
            menuItem_Options_ShowGroups.CheckOnClick = true;
            menuItem_Options_ShowGroups.Name = "menuItem_Options_ShowGroups";
            resources.ApplyResources(menuItem_Options_ShowGroups, "menuItem_Options_ShowGroups");
            menuItem_Options_ShowGroups.Click += menuItem_Options_ShowGroups_Click;
            //
            // menuItem_Options_Separator2
            //
            menuItem_Options_Separator2.Name = "menuItem_Options_Separator2";
            resources.ApplyResources(menuItem_Options_Separator2, "menuItem_Options_Separator2");
            //
            // menuItem_Options_IncomingAttachments
            //
            menuItem_Options_IncomingAttachments.CheckOnClick = true;
            menuItem_Options_IncomingAttachments.Name = "menuItem_Options_IncomingAttachments";
            resources.ApplyResources(menuItem_Options_IncomingAttachments, "menuItem_Options_IncomingAttachments");
            menuItem_Options_IncomingAttachments.Click += incomingAttachmentsToolStripMenuItem_Click;
            //
            // menuItem_Options_OutgoingAttachments
            //
            menuItem_Options_OutgoingAttachments.CheckOnClick = true;
            menuItem_Options_OutgoingAttachments.Name = "menuItem_Options_OutgoingAttachments";
            resources.ApplyResources(menuItem_Options_OutgoingAttachments, "menuItem_Options_OutgoingAttachments");
            menuItem_Options_OutgoingAttachments.Click += outgoingAttachmentsToolStripMenuItem_Click;
            //
            // menuItem_Options_Separator3
            //
            menuItem_Options_Separator3.Name = "menuItem_Options_Separator3";
            resources.ApplyResources(menuItem_Options_Separator3, "menuItem_Options_Separator3");
            //
            // menuItem_Options_ShowOnlyMyConversations
            //
            menuItem_Options_ShowOnlyMyConversations.CheckOnClick = true;
            menuItem_Options_ShowOnlyMyConversations.Name = "menuItem_Options_ShowOnlyMyConversations";
            resources.ApplyResources(menuItem_Options_ShowOnlyMyConversations, "menuItem_Options_ShowOnlyMyConversations");
            menuItem_Options_ShowOnlyMyConversations.Click += showOnlyMyConversationsToolStripMenuItem_Click;
            //
            // menuItem_Options_ShowWholeDomain
            //
            menuItem_Options_ShowWholeDomain.CheckOnClick = true;
            menuItem_Options_ShowWholeDomain.Name = "menuItem_Options_ShowWholeDomain";
            resources.ApplyResources(menuItem_Options_ShowWholeDomain, "menuItem_Options_ShowWholeDomain");
            menuItem_Options_ShowWholeDomain.Click += showWholeDomainToolStripMenuItem_Click;
            //
            // menuItem_Options_Separator4
            //
            menuItem_Options_Separator4.Name = "menuItem_Options_Separator4";
            resources.ApplyResources(menuItem_Options_Separator4, "menuItem_Options_Separator4");
            //
            // menuItem_Options_ChooseFolders
            //
            menuItem_Options_ChooseFolders.Name = "menuItem_Options_ChooseFolders";
            resources.ApplyResources(menuItem_Options_ChooseFolders, "menuItem_Options_ChooseFolders");
            menuItem_Options_ChooseFolders.Click += chooseFoldersToolStripMenuItem_Click;
            //
            // controlAttachmentHistory
            //
            resources.ApplyResources(controlAttachmentHistory, "controlAttachmentHistory");
            controlAttachmentHistory.Name = "controlAttachmentHistory";
            //
            // ControlSidebarAttachmentHistory
            //
            Controls.Add(controlAttachmentHistory);
            Controls.Add(controlToolbar);
            Name = "ControlSidebarAttachmentHistory";
            resources.ApplyResources(this, "$this");
            controlToolbar.ResumeLayout(false);
            controlToolbar.PerformLayout();
            contextMenuOptions.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
