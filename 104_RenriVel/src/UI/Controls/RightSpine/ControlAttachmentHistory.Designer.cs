namespace RenriVel.UI.Controls.RightSpine
{
    partial class ControlAttachmentHistory
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAttachmentHistory));
            this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.controlDataGrid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.menuItem_Context_Separator4 = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_ExpandAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Save = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_OpenMessage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContextNoSelectedItem = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_ContextNoSelected_SelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.timerAttachmentDetailsShow = new System.Windows.Forms.Timer(this.components);
            this.attachmentHistory = new RenriVel.UI.History.AttachmentHistory(this.components);
            this.controlToolbar = new RenriVel.UI.Controls.RightSpine.ControlToolbar();
            this.controlSidebarSearch = new RenriVel.UI.Controls.ControlSidebar.ControlSidebarSearchTextBox();
            this.contextMenuOptions = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Options_Search = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Options_SortOrder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_SortOrder_Ascending = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_SortOrder_Descending = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_ShowGroups = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Options_IncomingAttachments = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_OutgoingAttachments = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Options_ShowOnlyMyConversations = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_ShowWholeDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Options_ChooseFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator4.SuspendLayout();
            this.menuStripContextNoSelectedItem.SuspendLayout();
            this.controlToolbar.SuspendLayout();
            this.contextMenuOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlWaiting
            // 
            resources.ApplyResources(this.controlWaiting, "controlWaiting");
            this.controlWaiting.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
            this.controlWaiting.Name = "controlWaiting";
            this.controlWaiting.ShowInAutomationContentView = false;
            this.controlWaiting.TabStop = false;
            // 
            // controlDataGrid
            // 
            this.controlDataGrid.AllowDrop = true;
            this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            this.controlDataGrid.ContentTooltipMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.MultiLine;
            this.controlDataGrid.ContextMenuStrip = this.menuItem_Context_Separator4;
            resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
            this.controlDataGrid.FullRowSelect = true;
            this.controlDataGrid.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
            this.controlDataGrid.GroupHeaderContextMenuStrip = this.menuItem_Context_Separator4;
            this.controlDataGrid.HideSelection = true;
            this.controlDataGrid.MultiLine = true;
            this.controlDataGrid.MultilineMaxNumberOfLines = 1;
            this.controlDataGrid.MultiSelect = true;
            this.controlDataGrid.Name = "controlDataGrid";
            this.controlDataGrid.NoDataContextMenuStrip = this.menuStripContextNoSelectedItem;
            this.controlDataGrid.ScrollDownWithNewItems = true;
            this.controlDataGrid.ShowColumnHeader = false;
            this.controlDataGrid.ShowGridInMultilineMode = false;
            this.controlDataGrid.UseGroups = true;
            this.controlDataGrid.UseOddItemBackColor = true;
            this.controlDataGrid.UseSorting = true;
            this.controlDataGrid.UseVirtualModeForAccessibility = true;
            this.controlDataGrid.ProcessCommandKeys += new System.EventHandler<System.Windows.Forms.KeyEventArgs>(this.controlDataGrid_ProcessCommandKeys);
            this.controlDataGrid.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellDoubleClicked);
            this.controlDataGrid.CellNeedText += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedText);
            this.controlDataGrid.CellNeedImage += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedImage);
            this.controlDataGrid.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.controlDataGrid_ItemDrag);
            this.controlDataGrid.RefreshMultilineContentPosition += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs>(this.controlDataGrid_RefreshMultilineContentPosition);
            this.controlDataGrid.CellNeedForegroundColor += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs>(this.controlDataGrid_CellNeedForegroundColor);
            this.controlDataGrid.CellNeedFont += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedFontEventArgs>(this.controlDataGrid_CellNeedFont);
            this.controlDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlDataGrid_KeyDown);
            this.controlDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.controlDataGrid_KeyPress);
            // 
            // menuItem_Context_Separator4
            // 
            this.menuItem_Context_Separator4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ExpandAll,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Open,
            this.menuItem_Context_Save,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_OpenMessage,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_SelectAll});
            this.menuItem_Context_Separator4.Name = "contextMenuStrip";
            resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
            this.menuItem_Context_Separator4.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // menuItem_Context_ExpandAll
            // 
            this.menuItem_Context_ExpandAll.Name = "menuItem_Context_ExpandAll";
            resources.ApplyResources(this.menuItem_Context_ExpandAll, "menuItem_Context_ExpandAll");
            this.menuItem_Context_ExpandAll.Click += new System.EventHandler(this.menuItem_Context_ExpandAll_Click);
            // 
            // menuItem_Context_CollapseAll
            // 
            this.menuItem_Context_CollapseAll.Name = "menuItem_Context_CollapseAll";
            resources.ApplyResources(this.menuItem_Context_CollapseAll, "menuItem_Context_CollapseAll");
            this.menuItem_Context_CollapseAll.Click += new System.EventHandler(this.menuItem_Context_CollapseAll_Click);
            // 
            // menuItem_Context_Separator1
            // 
            this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
            // 
            // menuItem_Context_Open
            // 
            this.menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
            this.menuItem_Context_Open.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
            // 
            // menuItem_Context_Save
            // 
            this.menuItem_Context_Save.Name = "menuItem_Context_Save";
            resources.ApplyResources(this.menuItem_Context_Save, "menuItem_Context_Save");
            this.menuItem_Context_Save.Click += new System.EventHandler(this.menuItem_Context_Save_Click);
            // 
            // menuItem_Context_Separator2
            // 
            this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_OpenMessage
            // 
            this.menuItem_Context_OpenMessage.Name = "menuItem_Context_OpenMessage";
            resources.ApplyResources(this.menuItem_Context_OpenMessage, "menuItem_Context_OpenMessage");
            this.menuItem_Context_OpenMessage.Click += new System.EventHandler(this.menuItem_Context_OpenMessage_Click);
            // 
            // menuItem_Context_Separator3
            // 
            this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
            // 
            // menuItem_Context_SelectAll
            // 
            this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
            resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
            this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
            // 
            // menuStripContextNoSelectedItem
            // 
            this.menuStripContextNoSelectedItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ContextNoSelected_SelectAll});
            this.menuStripContextNoSelectedItem.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
            // 
            // menuItem_ContextNoSelected_SelectAll
            // 
            this.menuItem_ContextNoSelected_SelectAll.Name = "menuItem_ContextNoSelected_SelectAll";
            resources.ApplyResources(this.menuItem_ContextNoSelected_SelectAll, "menuItem_ContextNoSelected_SelectAll");
            this.menuItem_ContextNoSelected_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
            // 
            // timerAttachmentDetailsShow
            // 
            this.timerAttachmentDetailsShow.Interval = 500;
            // 
            // attachmentHistory
            // 
            this.attachmentHistory.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.attachmentHistory.SortType = RenriVel.UI.History.AttachmentHistorySortType.Date;
            this.attachmentHistory.TypeFilter = RenriVel.UI.History.AttachmentHistoryFilterFlags.Nothing;
            this.attachmentHistory.ListEmpty += new System.EventHandler(this.attachmentHistory_ListEmpty);
            this.attachmentHistory.ListUpdated += new System.EventHandler(this.attachmentHistory_ListUpdated);
            this.attachmentHistory.ListComplete += new System.EventHandler(this.attachmentHistory_ListComplete);
            this.attachmentHistory.BeforeCollectionUpdate += new System.EventHandler(this.attachmentHistory_BeforeCollectionUpdate_1);
            this.attachmentHistory.AfterCollectionUpdate += new System.EventHandler(this.attachmentHistory_AfterCollectionUpdate_1);
            // 
            // controlToolbar
            // 
            resources.ApplyResources(this.controlToolbar, "controlToolbar");
            this.controlToolbar.Controls.Add(this.controlSidebarSearch);
            this.controlToolbar.DrawTopLine = false;
            this.controlToolbar.Name = "controlToolbar";
            this.controlToolbar.SearchTextBox = this.controlSidebarSearch;
            // 
            // controlSidebarSearch
            // 
            this.controlSidebarSearch.AllowSuggestions = false;
            this.controlSidebarSearch.AutoSearch = true;
            this.controlSidebarSearch.AutoselectSuggestion = false;
            this.controlSidebarSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.controlSidebarSearch, "controlSidebarSearch");
            this.controlSidebarSearch.DontShowContextMenuIfMouseOutOfPadding = true;
            this.controlSidebarSearch.Name = "controlSidebarSearch";
            this.controlSidebarSearch.SearchedItemType = RenriVel.Storage.Application.ItemType.Mail;
            this.controlSidebarSearch.FilterChanged += new System.EventHandler(this.controlSidebarSearch_FilterChanged);
            this.controlSidebarSearch.FilterClear += new System.EventHandler<RenriVel.UI.Controls.TextBox.ControlSearchTextBox.FilterClearEventArgs>(this.controlSidebarSearch_FilterClear);
            this.controlSidebarSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlSidebarSearch_KeyDown);
            this.controlSidebarSearch.Leave += new System.EventHandler(this.controlSidebarSearch_Leave);
            // 
            // contextMenuOptions
            // 
            this.contextMenuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Options_Search,
            this.menuItem_Options_Separator1,
            this.menuItem_Options_SortOrder,
            this.menuItem_Options_ShowGroups,
            this.menuItem_Options_Separator2,
            this.menuItem_Options_IncomingAttachments,
            this.menuItem_Options_OutgoingAttachments,
            this.menuItem_Options_Separator3,
            this.menuItem_Options_ShowOnlyMyConversations,
            this.menuItem_Options_ShowWholeDomain,
            this.menuItem_Options_Separator4,
            this.menuItem_Options_ChooseFolders});
            this.contextMenuOptions.Name = "contextMenuFilter";
            resources.ApplyResources(this.contextMenuOptions, "contextMenuOptions");
            this.contextMenuOptions.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuOptions_Opening);
            // 
            // menuItem_Options_Search
            // 
            this.menuItem_Options_Search.Name = "menuItem_Options_Search";
            resources.ApplyResources(this.menuItem_Options_Search, "menuItem_Options_Search");
            this.menuItem_Options_Search.Click += new System.EventHandler(this.menuItem_Options_Search_Click);
            // 
            // menuItem_Options_Separator1
            // 
            this.menuItem_Options_Separator1.Name = "menuItem_Options_Separator1";
            resources.ApplyResources(this.menuItem_Options_Separator1, "menuItem_Options_Separator1");
            // 
            // menuItem_Options_SortOrder
            // 
            this.menuItem_Options_SortOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Options_SortOrder_Ascending,
            this.menuItem_Options_SortOrder_Descending});
            this.menuItem_Options_SortOrder.Name = "menuItem_Options_SortOrder";
            resources.ApplyResources(this.menuItem_Options_SortOrder, "menuItem_Options_SortOrder");
            this.menuItem_Options_SortOrder.DropDownOpening += new System.EventHandler(this.menuItem_Options_SortOrder_DropDownOpening);
            // 
            // menuItem_Options_SortOrder_Ascending
            // 
            this.menuItem_Options_SortOrder_Ascending.Name = "menuItem_Options_SortOrder_Ascending";
            resources.ApplyResources(this.menuItem_Options_SortOrder_Ascending, "menuItem_Options_SortOrder_Ascending");
            this.menuItem_Options_SortOrder_Ascending.Click += new System.EventHandler(this.menuItem_Options_SortOrder_Ascending_Click);
            // 
            // menuItem_Options_SortOrder_Descending
            // 
            this.menuItem_Options_SortOrder_Descending.Name = "menuItem_Options_SortOrder_Descending";
            resources.ApplyResources(this.menuItem_Options_SortOrder_Descending, "menuItem_Options_SortOrder_Descending");
            this.menuItem_Options_SortOrder_Descending.Click += new System.EventHandler(this.menuItem_Options_SortOrder_Descending_Click);
            // 
            // menuItem_Options_ShowGroups
            // 
            this.menuItem_Options_ShowGroups.CheckOnClick = true;
            this.menuItem_Options_ShowGroups.Name = "menuItem_Options_ShowGroups";
            resources.ApplyResources(this.menuItem_Options_ShowGroups, "menuItem_Options_ShowGroups");
            this.menuItem_Options_ShowGroups.Click += new System.EventHandler(this.menuItem_Options_ShowGroups_Click);
            // 
            // menuItem_Options_Separator2
            // 
            this.menuItem_Options_Separator2.Name = "menuItem_Options_Separator2";
            resources.ApplyResources(this.menuItem_Options_Separator2, "menuItem_Options_Separator2");
            // 
            // menuItem_Options_IncomingAttachments
            // 
            this.menuItem_Options_IncomingAttachments.CheckOnClick = true;
            this.menuItem_Options_IncomingAttachments.Name = "menuItem_Options_IncomingAttachments";
            resources.ApplyResources(this.menuItem_Options_IncomingAttachments, "menuItem_Options_IncomingAttachments");
            this.menuItem_Options_IncomingAttachments.Click += new System.EventHandler(this.incomingAttachmentsToolStripMenuItem_Click);
            // 
            // menuItem_Options_OutgoingAttachments
            // 
            this.menuItem_Options_OutgoingAttachments.CheckOnClick = true;
            this.menuItem_Options_OutgoingAttachments.Name = "menuItem_Options_OutgoingAttachments";
            resources.ApplyResources(this.menuItem_Options_OutgoingAttachments, "menuItem_Options_OutgoingAttachments");
            this.menuItem_Options_OutgoingAttachments.Click += new System.EventHandler(this.outgoingAttachmentsToolStripMenuItem_Click);
            // 
            // menuItem_Options_Separator3
            // 
            this.menuItem_Options_Separator3.Name = "menuItem_Options_Separator3";
            resources.ApplyResources(this.menuItem_Options_Separator3, "menuItem_Options_Separator3");
            // 
            // menuItem_Options_ShowOnlyMyConversations
            // 
            this.menuItem_Options_ShowOnlyMyConversations.CheckOnClick = true;
            this.menuItem_Options_ShowOnlyMyConversations.Name = "menuItem_Options_ShowOnlyMyConversations";
            resources.ApplyResources(this.menuItem_Options_ShowOnlyMyConversations, "menuItem_Options_ShowOnlyMyConversations");
            this.menuItem_Options_ShowOnlyMyConversations.Click += new System.EventHandler(this.showOnlyMyConversationsToolStripMenuItem_Click);
            // 
            // menuItem_Options_ShowWholeDomain
            // 
            this.menuItem_Options_ShowWholeDomain.CheckOnClick = true;
            this.menuItem_Options_ShowWholeDomain.Name = "menuItem_Options_ShowWholeDomain";
            resources.ApplyResources(this.menuItem_Options_ShowWholeDomain, "menuItem_Options_ShowWholeDomain");
            this.menuItem_Options_ShowWholeDomain.Click += new System.EventHandler(this.showWholeDomainToolStripMenuItem_Click);
            // 
            // menuItem_Options_Separator4
            // 
            this.menuItem_Options_Separator4.Name = "menuItem_Options_Separator4";
            resources.ApplyResources(this.menuItem_Options_Separator4, "menuItem_Options_Separator4");
            // 
            // menuItem_Options_ChooseFolders
            // 
            this.menuItem_Options_ChooseFolders.Name = "menuItem_Options_ChooseFolders";
            resources.ApplyResources(this.menuItem_Options_ChooseFolders, "menuItem_Options_ChooseFolders");
            this.menuItem_Options_ChooseFolders.Click += new System.EventHandler(this.chooseFoldersToolStripMenuItem_Click);
            // 
            // ControlAttachmentHistory
            // 
            this.Controls.Add(this.controlWaiting);
            this.Controls.Add(this.controlDataGrid);
            this.Controls.Add(this.controlToolbar);
            this.Name = "ControlAttachmentHistory";
            resources.ApplyResources(this, "$this");
            this.menuItem_Context_Separator4.ResumeLayout(false);
            this.menuStripContextNoSelectedItem.ResumeLayout(false);
            this.controlToolbar.ResumeLayout(false);
            this.controlToolbar.PerformLayout();
            this.contextMenuOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        #endregion

        private RenriVel.Common.UI.Controls.ControlWaiting controlWaiting;
        private System.Windows.Forms.Timer timerAttachmentDetailsShow;
        private RenriVel.UI.History.AttachmentHistory attachmentHistory;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContextNoSelectedItem;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SelectAll;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Save;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Open;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuItem_Context_Separator4;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_OpenMessage;
        private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGrid;
        private RenriVel.UI.Controls.RightSpine.ControlToolbar controlToolbar;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ContextNoSelected_SelectAll;
        private RenriVel.UI.Controls.ControlSidebar.ControlSidebarSearchTextBox controlSidebarSearch;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx contextMenuOptions;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_IncomingAttachments;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_OutgoingAttachments;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_SortOrder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_SortOrder_Ascending;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_SortOrder_Descending;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_ShowGroups;
        private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator2;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CollapseAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ExpandAll;
        private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_ChooseFolders;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_ShowWholeDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_ShowOnlyMyConversations;
        private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Options_Search;
        private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator1;
    }
}
