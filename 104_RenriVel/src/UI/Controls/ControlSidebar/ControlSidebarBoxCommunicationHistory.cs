/*
 * Shows the communication history of one contact or mail address inside a sidebar box. A
 * CommunicationHistory component gathers the items and raises ListEmpty, ListUpdated and
 * ListComplete. The handlers for these events queue their work onto the control with
 * SafeBeginInvoke, bind the item list to controlDataGrid, and switch between the grid and
 * controlWaiting. The toolbar toggle buttons and the filter text box are combined by filter() into
 * a type filter and a text filter on that component, and the button states are stored in
 * Program.Settings. Context menu, keyboard and drag handlers act only on Email and RSSItem rows:
 * open, save, delete, move or copy, reply, forward, print, and header or source view. The grid
 * switches between a compact two-line row layout and a one-line layout depending on width and
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Mail;
using RenriVel.UI.Mail;
using RenriVel.UI.History;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.SidebarForms;
using RenriVel.UI.DataObjects;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using HtmlEdit = Microsoft.ConsultingServices.HtmlEditor;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.RightSpine;

namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// Sidebar box for communication history
	/// </summary>
	public class ControlSidebarBoxCommunicationHistory : ControlSidebarBox
	{
		#region design

		/// <summary>
		/// Owns the two context menus and communicationHistory, because both are created with this
		/// container; Dispose releases them through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Shown in place of the grid while the history list is empty or still loading; the history
		/// event handlers always set its Visible opposite to controlDataGrid.Visible.
		/// </summary>
		private ControlWaiting controlWaiting;
		/// <summary>
		/// Every row is bound to a CommunicationHistoryItem; the handlers cast FocusedItem,
		/// SelectedItems and BoundObject to that type without checking.
		/// </summary>
		private ControlDataGrid controlDataGrid;
		/// <summary>
		/// Filter text box that stays hidden until the header filter icon is selected or a letter
		/// or digit is typed in the grid; its FilterText becomes communicationHistory.TextFilter in
		/// filter().
		/// </summary>
		private ControlFilter controlFilter;
		/// <summary>
		/// Context menu for history item list
		/// </summary>
		private ContextMenuStrip menuStripContext;
		/// <summary>
		/// Open mail
		/// </summary>
		private ToolStripMenuItem menuItem_Context_Open;
		/// <summary>
		/// Save as menu item for mail list
		/// </summary>
		private ToolStripMenuItem menuItem_Context_SaveAs;
		/// <summary>
		/// Print menu item for mail list
		/// </summary>
		private ToolStripMenuItem menuItem_Context_Print;
		private ToolStripSeparator menuItem_Context_Separator1;
		/// <summary>
		/// Reply for mail with selected sender
		/// </summary>
		private ToolStripMenuItem menuItem_Context_Reply;
		private ToolStripMenuItem menuItem_Context_Forward;
		private ToolStripSeparator menuItem_Context_Separator2;
		private ToolStripMenuItem menuItem_Context_MoveToFolder;
		private ToolStripMenuItem menuItem_Context_CopyToFolder;
		private ToolStripMenuItem menuItem_Context_Delete;
		private ToolStripSeparator menuItem_Context_Separator5;
		private ToolStripMenuItem menuItem_Context_ShowMailHeader;
		private ToolStripMenuItem menuItem_Context_ShowMailSource;
		private ToolStripSeparator menuItem_Context_Separator4;
		/// <summary>
		/// Each of the five look buttons is a check toggle; its IsChecked state is restored from
		/// settings in the constructor, saved again on every click, and turned into a filter-out
		/// flag in filter().
		/// </summary>
		private ToolStripLookButton toolStripLookButtonShowOutgoing;
		private ToolStripLookButton toolStripLookButtonShowIncoming;
		private ToolStripLookButton toolStripLookButtonShowSkype;
		private ToolStripLookButton toolStripLookButtonShowMails;
		private ToolStripLookButton toolStripLookButtonShowIM;
		private ToolStripSeparator menuItem_Context_Separator3;
		/// <summary>
		/// The select all item in the list
		/// </summary>
		private ToolStripMenuItem menuItem_Context_SelectAll;
        /// <summary>
        /// Source of the rows; it loads history for a contact or address and reports progress
        /// through its three list events.
        /// </summary>
        private CommunicationHistory communicationHistory;
        private ControlToolbar controlToolbar;
        private PictureBox pictureBox1;
        private ToolStripMenuItem menuItem_Context_SortOrder;
        private ToolStripMenuItem menuItem_Context_SortOrder_Ascending;
        private ToolStripMenuItem menuItem_Context_SortOrder_Descending;
        private ToolStripSeparator menuItem_Context_Separator6;
        /// <summary>
        /// Assigned as the grid's NoDataContextMenuStrip, so it opens when there is no data; it
        /// carries only the sort order submenu, whose items share the click handlers of the main
        /// menu.
        /// </summary>
        private ContextMenuStrip menuStripContextNoSelectedItem;
        private ToolStripMenuItem menuItem_ContextNoSelectedItem_SortOrder;
        private ToolStripMenuItem menuItem_ContextNoSelectedItem_SortOrder_Ascending;
        private ToolStripMenuItem menuItem_ContextNoSelectedItem_SortOrder_Descending;
        /// <summary>
        /// Child of the Forward submenu; its click goes to menuItem_Context_Forward_Click, which
        /// picks an attachment or an appended forward from the selection size.
        /// </summary>
        private ToolStripMenuItem menuItem_Context_Forward1;
        private ToolStripMenuItem menuItem_Context_ForwardAsAttachment;
        private ToolStripMenuItem menuItem_Context_ForwardAsOriginal;

        /// <summary>
        /// Builds the child controls, applies the localized resources and wires every event handler
        /// used below. communicationHistory starts with Ascending order, an empty text filter and
        /// no type filter, but the constructor overwrites these from settings right after this
        /// call. The grid's OddItemBackColor set here is also replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxCommunicationHistory));
            this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.controlDataGrid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.menuStripContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItem_Context_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Print = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Reply = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Forward = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Forward1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_ForwardAsAttachment = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_ForwardAsOriginal = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_MoveToFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_CopyToFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SortOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_SortOrder_Ascending = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_SortOrder_Descending = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_ShowMailHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_ShowMailSource = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStripContextNoSelectedItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItem_ContextNoSelectedItem_SortOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_ContextNoSelectedItem_SortOrder_Ascending = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_ContextNoSelectedItem_SortOrder_Descending = new System.Windows.Forms.ToolStripMenuItem();
            this.controlFilter = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlFilter();
            this.toolStripLookButtonShowSkype = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonShowMails = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonShowIM = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonShowOutgoing = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonShowIncoming = new RenriVel.UI.Controls.ToolStripLookButton();
            this.communicationHistory = new RenriVel.UI.History.CommunicationHistory(this.components);
            this.controlToolbar = new RenriVel.UI.Controls.ControlToolbar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.menuStripContext.SuspendLayout();
            this.menuStripContextNoSelectedItem.SuspendLayout();
            this.controlToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // controlWaiting
            // 
            this.controlWaiting.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.controlWaiting, "controlWaiting");
            this.controlWaiting.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
            this.controlWaiting.Name = "controlWaiting";
            // 
            // controlDataGrid
            // 
            this.controlDataGrid.AllowDrop = true;
            this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            this.controlDataGrid.BackColor = System.Drawing.SystemColors.Window;
            this.controlDataGrid.CacheVisibleItems = true;
            this.controlDataGrid.CellSpacing = new System.Windows.Forms.Padding(4, 1, 4, 1);
            this.controlDataGrid.ColumnHeaderSpacing = new System.Windows.Forms.Padding(4, 1, 4, 1);
            this.controlDataGrid.ContextMenuStrip = this.menuStripContext;
            this.controlDataGrid.DisabledItemBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.controlDataGrid.DisabledItemBackColor1 = System.Drawing.SystemColors.ActiveCaption;
            this.controlDataGrid.DisabledItemBackColor2 = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
            this.controlDataGrid.DragDropScrollEnabled = false;
            this.controlDataGrid.FocusRectangleColor = System.Drawing.Color.Blue;
            this.controlDataGrid.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
            this.controlDataGrid.GroupBackColor = System.Drawing.SystemColors.ControlLight;
            this.controlDataGrid.GroupBinding = null;
            this.controlDataGrid.GroupHeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.controlDataGrid.GroupHeaderHeight = 21;
            this.controlDataGrid.GroupHeaderSpacing = new System.Windows.Forms.Padding(7, 8, 4, 2);
            this.controlDataGrid.MultiLine = true;
            this.controlDataGrid.MultilineMaxNumberOfLines = 1;
            this.controlDataGrid.MultiSelect = true;
            this.controlDataGrid.Name = "controlDataGrid";
            this.controlDataGrid.NoDataContextMenuStrip = this.menuStripContextNoSelectedItem;
            this.controlDataGrid.OddItemBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.controlDataGrid.RowHeight = 21;
            this.controlDataGrid.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.controlDataGrid.ScrollDownWithNewItems = true;
            this.controlDataGrid.SelectedItemBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.controlDataGrid.SelectedItemBackColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.controlDataGrid.SelectedItemBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.controlDataGrid.ShowColumnHeader = false;
            this.controlDataGrid.ShowGridInMultilineMode = true;
            this.controlDataGrid.TopItemIndex = 0;
            this.controlDataGrid.UseOddItemBackColor = true;
            this.controlDataGrid.UseSorting = true;
            this.controlDataGrid.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellDoubleClicked);
            this.controlDataGrid.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.controlDataGrid_ItemDrag);
            this.controlDataGrid.RefreshMultilineContentPosition += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs>(this.controlDataGrid_RefreshMultilineContentPosition);
            this.controlDataGrid.Load += new System.EventHandler(this.controlDataGrid_Load);
            this.controlDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlDataGrid_KeyDown);
            this.controlDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.controlDataGrid_KeyPress);
            this.controlDataGrid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.controlDataGrid_PreviewKeyDown);
            // 
            // menuStripContext
            // 
            this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Open,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Print,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Reply,
            this.menuItem_Context_Forward,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_SelectAll,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator5,
            this.menuItem_Context_SortOrder,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_ShowMailHeader,
            this.menuItem_Context_ShowMailSource});
            this.menuStripContext.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContext, "menuStripContext");
            this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
            // 
            // menuItem_Context_Open
            // 
            this.menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
            this.menuItem_Context_Open.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
            // 
            // menuItem_Context_SaveAs
            // 
            this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
            resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
            this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
            // 
            // menuItem_Context_Print
            // 
            this.menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
            this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
            // 
            // menuItem_Context_Separator1
            // 
            this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
            // 
            // menuItem_Context_Reply
            // 
            this.menuItem_Context_Reply.Name = "menuItem_Context_Reply";
            resources.ApplyResources(this.menuItem_Context_Reply, "menuItem_Context_Reply");
            this.menuItem_Context_Reply.Click += new System.EventHandler(this.menuItem_Context_Reply_Click);
            // 
            // menuItem_Context_Forward
            // 
            this.menuItem_Context_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Forward1,
            this.menuItem_Context_ForwardAsAttachment,
            this.menuItem_Context_ForwardAsOriginal});
            this.menuItem_Context_Forward.Name = "menuItem_Context_Forward";
            resources.ApplyResources(this.menuItem_Context_Forward, "menuItem_Context_Forward");
            // 
            // menuItem_Context_Forward1
            // 
            this.menuItem_Context_Forward1.Name = "menuItem_Context_Forward1";
            resources.ApplyResources(this.menuItem_Context_Forward1, "menuItem_Context_Forward1");
            this.menuItem_Context_Forward1.Click += new System.EventHandler(this.menuItem_Context_Forward_Click);
            // 
            // menuItem_Context_ForwardAsAttachment
            // 
            this.menuItem_Context_ForwardAsAttachment.Name = "menuItem_Context_ForwardAsAttachment";
            resources.ApplyResources(this.menuItem_Context_ForwardAsAttachment, "menuItem_Context_ForwardAsAttachment");
            this.menuItem_Context_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_Context_ForwardAsAttachment_Click);
            // 
            // menuItem_Context_ForwardAsOriginal
            // 
            this.menuItem_Context_ForwardAsOriginal.Name = "menuItem_Context_ForwardAsOriginal";
            resources.ApplyResources(this.menuItem_Context_ForwardAsOriginal, "menuItem_Context_ForwardAsOriginal");
            this.menuItem_Context_ForwardAsOriginal.Click += new System.EventHandler(this.menuItem_Context_ForwardAsOriginal_Click);
            // 
            // menuItem_Context_Separator2
            // 
            this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_SelectAll
            // 
            this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
            resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
            this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
            // 
            // menuItem_Context_Separator3
            // 
            this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
            // 
            // menuItem_Context_MoveToFolder
            // 
            this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
            resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
            this.menuItem_Context_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
            // 
            // menuItem_Context_CopyToFolder
            // 
            this.menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
            resources.ApplyResources(this.menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
            this.menuItem_Context_CopyToFolder.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
            // 
            // menuItem_Context_Separator4
            // 
            this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
            // 
            // menuItem_Context_Delete
            // 
            this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
            this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
            // 
            // menuItem_Context_Separator5
            // 
            this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
            resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
            // 
            // menuItem_Context_SortOrder
            // 
            this.menuItem_Context_SortOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_SortOrder_Ascending,
            this.menuItem_Context_SortOrder_Descending});
            this.menuItem_Context_SortOrder.Name = "menuItem_Context_SortOrder";
            resources.ApplyResources(this.menuItem_Context_SortOrder, "menuItem_Context_SortOrder");
            this.menuItem_Context_SortOrder.DropDownOpening += new System.EventHandler(this.menuItem_Context_SortOrder_DropDownOpening);
            // 
            // menuItem_Context_SortOrder_Ascending
            // 
            this.menuItem_Context_SortOrder_Ascending.Name = "menuItem_Context_SortOrder_Ascending";
            resources.ApplyResources(this.menuItem_Context_SortOrder_Ascending, "menuItem_Context_SortOrder_Ascending");
            this.menuItem_Context_SortOrder_Ascending.Click += new System.EventHandler(this.menuItem_Context_SortOrder_Ascending_Click);
            // 
            // menuItem_Context_SortOrder_Descending
            // 
            this.menuItem_Context_SortOrder_Descending.Name = "menuItem_Context_SortOrder_Descending";
            resources.ApplyResources(this.menuItem_Context_SortOrder_Descending, "menuItem_Context_SortOrder_Descending");
            this.menuItem_Context_SortOrder_Descending.Click += new System.EventHandler(this.menuItem_Context_SortOrder_Descending_Click);
            // 
            // menuItem_Context_Separator6
            // 
            this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
            // 
            // menuItem_Context_ShowMailHeader
            // 
            this.menuItem_Context_ShowMailHeader.Name = "menuItem_Context_ShowMailHeader";
            resources.ApplyResources(this.menuItem_Context_ShowMailHeader, "menuItem_Context_ShowMailHeader");
            this.menuItem_Context_ShowMailHeader.Click += new System.EventHandler(this.menuItem_Context_ShowMailHeader_Click);
            // 
            // menuItem_Context_ShowMailSource
            // 
            this.menuItem_Context_ShowMailSource.Name = "menuItem_Context_ShowMailSource";
            resources.ApplyResources(this.menuItem_Context_ShowMailSource, "menuItem_Context_ShowMailSource");
            this.menuItem_Context_ShowMailSource.Click += new System.EventHandler(this.menuItem_Context_ShowMailSource_Click);
            // 
            // menuStripContextNoSelectedItem
            // 
            this.menuStripContextNoSelectedItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ContextNoSelectedItem_SortOrder});
            this.menuStripContextNoSelectedItem.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
            // 
            // menuItem_ContextNoSelectedItem_SortOrder
            // 
            this.menuItem_ContextNoSelectedItem_SortOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ContextNoSelectedItem_SortOrder_Ascending,
            this.menuItem_ContextNoSelectedItem_SortOrder_Descending});
            this.menuItem_ContextNoSelectedItem_SortOrder.Name = "menuItem_ContextNoSelectedItem_SortOrder";
            resources.ApplyResources(this.menuItem_ContextNoSelectedItem_SortOrder, "menuItem_ContextNoSelectedItem_SortOrder");
            this.menuItem_ContextNoSelectedItem_SortOrder.DropDownOpening += new System.EventHandler(this.menuItem_ContextNoSelectedItem_SortOrder_Ascending_DropDownOpening);
            // 
            // menuItem_ContextNoSelectedItem_SortOrder_Ascending
            // 
            this.menuItem_ContextNoSelectedItem_SortOrder_Ascending.Name = "menuItem_ContextNoSelectedItem_SortOrder_Ascending";
            resources.ApplyResources(this.menuItem_ContextNoSelectedItem_SortOrder_Ascending, "menuItem_ContextNoSelectedItem_SortOrder_Ascending");
            this.menuItem_ContextNoSelectedItem_SortOrder_Ascending.Click += new System.EventHandler(this.menuItem_Context_SortOrder_Ascending_Click);
            // 
            // menuItem_ContextNoSelectedItem_SortOrder_Descending
            // 
            this.menuItem_ContextNoSelectedItem_SortOrder_Descending.Name = "menuItem_ContextNoSelectedItem_SortOrder_Descending";
            resources.ApplyResources(this.menuItem_ContextNoSelectedItem_SortOrder_Descending, "menuItem_ContextNoSelectedItem_SortOrder_Descending");
            this.menuItem_ContextNoSelectedItem_SortOrder_Descending.Click += new System.EventHandler(this.menuItem_Context_SortOrder_Descending_Click);
            // 
            // controlFilter
            // 
            resources.ApplyResources(this.controlFilter, "controlFilter");
            this.controlFilter.FilterText = "";
            this.controlFilter.Name = "controlFilter";
            this.controlFilter.FilterTextChanged += new System.EventHandler(this.controlFilter_FilterTextChanged);
            this.controlFilter.CloseNeeded += new System.EventHandler(this.controlFilter_CloseNeeded);
            // 
            // toolStripLookButtonShowSkype
            // 
            this.toolStripLookButtonShowSkype.AutoSizing = false;
            this.toolStripLookButtonShowSkype.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonShowSkype.BorderColor = System.Drawing.SystemColors.Highlight;
            this.toolStripLookButtonShowSkype.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonShowSkype.CheckOnClick = true;
            this.toolStripLookButtonShowSkype.DropDownContextMenu = null;
            this.toolStripLookButtonShowSkype.Image = global::RenriVel.Properties.Resources.skype_icon;
            this.toolStripLookButtonShowSkype.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonShowSkype.ImageSize = new System.Drawing.Size(12, 12);
            resources.ApplyResources(this.toolStripLookButtonShowSkype, "toolStripLookButtonShowSkype");
            this.toolStripLookButtonShowSkype.Name = "toolStripLookButtonShowSkype";
            this.toolStripLookButtonShowSkype.PressedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowSkype.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowSkype.Style = RenriVel.UI.Controls.ToolStripLookButton.DisplayStyle.Image;
            this.toolStripLookButtonShowSkype.UseSystemColors = false;
            this.toolStripLookButtonShowSkype.ButtonClicked += new System.EventHandler(this.toolStripLookButtonShowSkype_ButtonClicked);
            // 
            // toolStripLookButtonShowMails
            // 
            this.toolStripLookButtonShowMails.AutoSizing = false;
            this.toolStripLookButtonShowMails.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonShowMails.BorderColor = System.Drawing.SystemColors.Highlight;
            this.toolStripLookButtonShowMails.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonShowMails.CheckOnClick = true;
            this.toolStripLookButtonShowMails.DropDownContextMenu = null;
            this.toolStripLookButtonShowMails.Image = global::RenriVel.Properties.Resources.read_mail_small;
            this.toolStripLookButtonShowMails.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonShowMails.ImageSize = new System.Drawing.Size(12, 12);
            resources.ApplyResources(this.toolStripLookButtonShowMails, "toolStripLookButtonShowMails");
            this.toolStripLookButtonShowMails.Name = "toolStripLookButtonShowMails";
            this.toolStripLookButtonShowMails.PressedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowMails.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowMails.Style = RenriVel.UI.Controls.ToolStripLookButton.DisplayStyle.Image;
            this.toolStripLookButtonShowMails.UseSystemColors = false;
            this.toolStripLookButtonShowMails.ButtonClicked += new System.EventHandler(this.toolStripLookButtonShowMails_ButtonClicked);
            // 
            // toolStripLookButtonShowIM
            // 
            this.toolStripLookButtonShowIM.AutoSizing = false;
            this.toolStripLookButtonShowIM.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonShowIM.BorderColor = System.Drawing.SystemColors.Highlight;
            this.toolStripLookButtonShowIM.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonShowIM.CheckOnClick = true;
            this.toolStripLookButtonShowIM.DropDownContextMenu = null;
            this.toolStripLookButtonShowIM.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLookButtonShowIM.Image")));
            this.toolStripLookButtonShowIM.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonShowIM.ImageSize = new System.Drawing.Size(12, 12);
            resources.ApplyResources(this.toolStripLookButtonShowIM, "toolStripLookButtonShowIM");
            this.toolStripLookButtonShowIM.Name = "toolStripLookButtonShowIM";
            this.toolStripLookButtonShowIM.PressedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowIM.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowIM.Style = RenriVel.UI.Controls.ToolStripLookButton.DisplayStyle.Image;
            this.toolStripLookButtonShowIM.UseSystemColors = false;
            this.toolStripLookButtonShowIM.ButtonClicked += new System.EventHandler(this.toolStripLookButtonShowIM_ButtonClicked);
            // 
            // toolStripLookButtonShowOutgoing
            // 
            this.toolStripLookButtonShowOutgoing.AutoSizing = false;
            this.toolStripLookButtonShowOutgoing.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonShowOutgoing.BorderColor = System.Drawing.SystemColors.Highlight;
            this.toolStripLookButtonShowOutgoing.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonShowOutgoing.CheckOnClick = true;
            this.toolStripLookButtonShowOutgoing.DropDownContextMenu = null;
            this.toolStripLookButtonShowOutgoing.Image = global::RenriVel.Properties.Resources.arrow_outgoing;
            this.toolStripLookButtonShowOutgoing.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonShowOutgoing.ImageSize = new System.Drawing.Size(12, 12);
            resources.ApplyResources(this.toolStripLookButtonShowOutgoing, "toolStripLookButtonShowOutgoing");
            this.toolStripLookButtonShowOutgoing.Name = "toolStripLookButtonShowOutgoing";
            this.toolStripLookButtonShowOutgoing.PressedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowOutgoing.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowOutgoing.Style = RenriVel.UI.Controls.ToolStripLookButton.DisplayStyle.Image;
            this.toolStripLookButtonShowOutgoing.UseSystemColors = false;
            this.toolStripLookButtonShowOutgoing.ButtonClicked += new System.EventHandler(this.toolStripLookButtonShowOutgoing_ButtonClicked);
            // 
            // toolStripLookButtonShowIncoming
            // 
            this.toolStripLookButtonShowIncoming.AutoSizing = false;
            this.toolStripLookButtonShowIncoming.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonShowIncoming.BorderColor = System.Drawing.SystemColors.Highlight;
            this.toolStripLookButtonShowIncoming.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonShowIncoming.CheckOnClick = true;
            this.toolStripLookButtonShowIncoming.DropDownContextMenu = null;
            this.toolStripLookButtonShowIncoming.Image = global::RenriVel.Properties.Resources.arrow_incoming;
            this.toolStripLookButtonShowIncoming.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonShowIncoming.ImageSize = new System.Drawing.Size(12, 12);
            resources.ApplyResources(this.toolStripLookButtonShowIncoming, "toolStripLookButtonShowIncoming");
            this.toolStripLookButtonShowIncoming.Name = "toolStripLookButtonShowIncoming";
            this.toolStripLookButtonShowIncoming.PressedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowIncoming.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.toolStripLookButtonShowIncoming.Style = RenriVel.UI.Controls.ToolStripLookButton.DisplayStyle.Image;
            this.toolStripLookButtonShowIncoming.UseSystemColors = false;
            this.toolStripLookButtonShowIncoming.ButtonClicked += new System.EventHandler(this.toolStripLookButtonShowIncoming_ButtonClicked);
            // 
            // communicationHistory
            // 
            this.communicationHistory.Owner = null;
            this.communicationHistory.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.communicationHistory.TextFilter = "";
            this.communicationHistory.TypeFilter = RenriVel.UI.History.CommunicationHistoryFilterOut.Nothing;
            this.communicationHistory.ListEmpty += new System.EventHandler(this.communicationHistory_ListEmpty);
            this.communicationHistory.ListUpdated += new System.EventHandler(this.communicationHistory_ListUpdated);
            this.communicationHistory.ListComplete += new System.EventHandler(this.communicationHistory_ListComplete);
            // 
            // controlToolbar
            // 
            this.controlToolbar.Controls.Add(this.pictureBox1);
            this.controlToolbar.Controls.Add(this.toolStripLookButtonShowMails);
            this.controlToolbar.Controls.Add(this.toolStripLookButtonShowSkype);
            this.controlToolbar.Controls.Add(this.toolStripLookButtonShowIncoming);
            this.controlToolbar.Controls.Add(this.toolStripLookButtonShowOutgoing);
            this.controlToolbar.Controls.Add(this.toolStripLookButtonShowIM);
            resources.ApplyResources(this.controlToolbar, "controlToolbar");
            this.controlToolbar.DrawTopLine = false;
            this.controlToolbar.Name = "controlToolbar";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // ControlSidebarBoxCommunicationHistory
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.controlDataGrid);
            this.Controls.Add(this.controlFilter);
            this.Controls.Add(this.controlWaiting);
            this.Controls.Add(this.controlToolbar);
            resources.ApplyResources(this, "$this");
            this.Name = "ControlSidebarBoxCommunicationHistory";
            this.Resize += new System.EventHandler(this.ControlSidebarBoxCommunicationHistory_Resize);
            this.menuStripContext.ResumeLayout(false);
            this.menuStripContextNoSelectedItem.ResumeLayout(false);
            this.controlToolbar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region properties & fields
        /// <summary>
        /// Resize rectangle
        /// </summary>
        public override Rectangle ResizeRectangle
        {
            // Built fresh on each read from the grid's current Location and Size, so it always
            // matches where the grid sits inside this control at that moment.
            get
            {
                return new Rectangle(this.controlDataGrid.Location, this.controlDataGrid.Size);
            }
        }

        /// <summary>
        /// Checks the width rule before the "always" setting, so the "always" setting is only
        /// consulted when the width rule is off. With the defaults (230, true, true), a width of
        /// 200 gives true and a width of 300 gives false, even though
        /// AlwaysUseCompactLayoutInSidebar is true.
        /// </summary>
        private bool useCompactLayout
        {
            // Recomputed on every read because Width changes on resize; setMultiline and the
            // multiline position handler both call it.
            get
            {
                if (useCompactLayoutForSmallWidth)
                {
                    return this.Width < compactLayoutMaxWidth;
                }
                else if (alwaysUseCompactLayout)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Width below which the compact layout is used when the width rule is on; read once here
        /// and read again in ReloadSettings.
        /// </summary>
        private int compactLayoutMaxWidth = Program.Settings.GetValue("SidebarCompactLayoutWidth", 230);
        /// <summary>
        /// When true, the width alone decides the layout and alwaysUseCompactLayout has no effect.
        /// </summary>
        private bool useCompactLayoutForSmallWidth = Program.Settings.GetValue("UseCompactLayoutInSidebarForSmallWidth", true);
        /// <summary>
        /// Takes effect only when useCompactLayoutForSmallWidth is false.
        /// </summary>
        private bool alwaysUseCompactLayout = Program.Settings.GetValue("AlwaysUseCompactLayoutInSidebar", true);

        /// <summary>
        /// Held only while the filter text changes; it serializes calls to filter() made from that
        /// handler.
        /// </summary>
        private object listLocker;
        /// <summary>
        /// Header icon whose selected state drives controlFilter visibility; its tooltip is reset
        /// on culture change.
        /// </summary>
        protected SidebarBoxHeaderIconInfo filterIcon;
        /// <summary>
        /// The list instance last given to the grid; ListUpdated compares it by reference to skip
        /// rebinding when communicationHistory.Items still returns the same list.
        /// </summary>
        private Collections.BindableList<CommunicationHistoryItem> listItems;
        /// <summary>
        /// Manages the details forms shown for grid rows; it gets the grid and this control, is
        /// disposed first in Dispose, and is told to update after mouse wheel scrolling.
        /// </summary>
        private SidebarDetailsFormManager<FormSidebarCommunicationHistoryDetails, CommunicationHistoryItem> communicationDetailsManager;

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ControlSidebarBoxCommunicationHistory()
        {
            // Tell designer about already initialized component.
            InitializeComponent();

            // Any stored value other than "Ascending", including an unexpected string, maps to
            // Descending.
            this.communicationHistory.SortOrder = Program.Settings.GetValue("CommunicationHistorySortOrder", "Ascending") == "Ascending" ? SortOrder.Ascending : SortOrder.Descending;

            // Each button defaults to checked, so a fresh setup filters nothing out.
            toolStripLookButtonShowIncoming.IsChecked = Program.Settings.GetValue("SidebarCommunicationHistoryShowIncoming", true);
            toolStripLookButtonShowOutgoing.IsChecked = Program.Settings.GetValue("SidebarCommunicationHistoryShowOutgoing", true);
            toolStripLookButtonShowIM.IsChecked = Program.Settings.GetValue("SidebarCommunicationHistoryShowIM", true);
            toolStripLookButtonShowSkype.IsChecked = Program.Settings.GetValue("SidebarCommunicationHistoryShowSkype", true);
            toolStripLookButtonShowMails.IsChecked = Program.Settings.GetValue("SidebarCommunicationHistoryShowMails", true);

            // Created before filter() and before any filter text event, since the filter text
            // handler locks on it.
            this.listLocker = new object();
            // The click callback filterIconClick receives this info object and reads its
            // IsSelected state.
            this.filterIcon = new SidebarBoxHeaderIconInfo(Resources.UI.Controls.ControlSidebar_base.Filter, Properties.Resources.zoom_icon, Properties.Resources.zoom_icon, new HeaderIconClickAction(filterIconClick));
            this.icons.Add(this.filterIcon);

            // Defines the columns before any data arrives; the multiline handler expects exactly
            // these four columns in this order.
            this.defineGridViewColumns();

            this.communicationDetailsManager = new SidebarDetailsFormManager<FormSidebarCommunicationHistoryDetails, CommunicationHistoryItem>(this.controlDataGrid, this);
            // On hide, the handler raises a mouse leave when the pointer is already outside this
            // control.
            this.communicationDetailsManager.DetailsVisibleChanging += new EventHandler<SidebarDetailsVisibleChangeEventArgs>(communicationDetailsManager_ContactDetailsVisibleChanging);
            // The handler cancels the details form for rows whose type has no details view.
            this.communicationDetailsManager.SettingValue += new EventHandler<SettingDetailsFormValueEventArgs<CommunicationHistoryItem>>(communicationDetailsManager_SettingValue);

            // Replaces the fixed designer color with a blend of the current system Window and
            // ControlLight colors, so it follows the system theme.
            this.controlDataGrid.OddItemBackColor = ColorMixer.Mix(SystemColors.Window, SystemColors.ControlLight, 0.75F);

            // Pushes the restored button states and the empty filter text into
            // communicationHistory before any history is requested.
            this.filter();
        }
        #endregion

        #region methods

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Runs whether disposing is true or false, and before components are released.
            this.communicationDetailsManager.Dispose();

            // Disposing components also disposes communicationHistory and both context menus,
            // because they were created with this container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Set theme for control
        /// </summary>
        /// <param name="control"></param>
        protected override void setThemeForControl(Control control)
        {
            // The base class applies the theme first; the line layout is then applied again so it
            // stays right after theming.
            base.setThemeForControl(control);

            // Reapplies the one-line or two-line grid settings for the current width and settings.
            this.setMultiline();
        }

        /// <summary>
        /// The given limit is ignored; the result comes entirely from the grid's own state.
        /// </summary>
        public override ResizeInfo GetResizeInfo(ResizeInfo maxPixelsToResize)
        {
            return ResizeInfo.FromDatagrid(this.controlDataGrid);
        }

        public override void PerformResize(ResizeInfo info)
        {
            // The sign is flipped before scrolling: a resize of 30 pixels at the top becomes
            // ScrollContent(-30).
            this.controlDataGrid.ScrollContent(-info.TopPixelsResized);
        }

        public override void ReloadSettings()
        {
            // The base settings reload first; then the layout fields of this box are read again
            // with the same keys and defaults as their initializers.
            base.ReloadSettings();

            // Reload Settings
            this.compactLayoutMaxWidth = Program.Settings.GetValue("SidebarCompactLayoutWidth", 230);
            this.useCompactLayoutForSmallWidth = Program.Settings.GetValue("UseCompactLayoutInSidebarForSmallWidth", true);
            this.alwaysUseCompactLayout = Program.Settings.GetValue("AlwaysUseCompactLayoutInSidebar", true);
            // Applies a changed width threshold or layout switch at once, without waiting for a
            // resize.
            this.setMultiline();
        }
        #endregion

        #region parent's methods

        /// <summary>
        /// Raises the CultureChanged event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCultureChanged(EventArgs e)
        {
            // The base class handles the culture change; the filter tooltip is set again
            // afterwards because it was built from the resource string at construction.
            base.OnCultureChanged(e);

            this.filterIcon.ToolTipText = Resources.UI.Controls.ControlSidebar_base.Filter;
        }
        #endregion

        #region private
        /// <summary>
        /// Defines four columns in the order direction, icon, message, date; the multiline handler
        /// refers to them by index 0 to 3. The direction and icon columns use a fixed width of 25
        /// and render images, while message and date show bound text.
        /// </summary>
        private void defineGridViewColumns()
        {
            DataGridColumn column = new DataGridColumn("Direction", 20);
            column.UseFixedWidth = true;
            column.FixedWidth = 25;
            // Maps the Direction value to an arrow image; only Incoming and Outgoing have an
            // entry.
            var imageSet = new Dictionary<object, Bitmap>();
            imageSet.Add(HistoryItemDirection.Incoming, Properties.Resources.arrow_incoming);
            imageSet.Add(HistoryItemDirection.Outgoing, Properties.Resources.arrow_outgoing);
            column.SetBindingImage("Direction", imageSet);
            this.controlDataGrid.Columns.Add(column);

            column = new DataGridColumn("Icon", 20);
            column.SetBindingImage("Icon");
            column.UseFixedWidth = true;
            column.FixedWidth = 25;
            this.controlDataGrid.Columns.Add(column);

            column = new DataGridColumn("Message", 150);
            column.Binding = "Message";
            this.controlDataGrid.Columns.Add(column);

            column = new DataGridColumn("date", 70);
            column.Binding = "Date";
            this.controlDataGrid.Columns.Add(column);

            // Starts in the two-line state; setMultiline only switches from exactly 1 or exactly 2
            // lines, so this value decides which switch can happen first.
            this.controlDataGrid.MultilineMaxNumberOfLines = 2;
            this.controlDataGrid.MultilineVerticalMargin = 0;
        }

        /// <summary>
        /// Makes the filter box visibility follow the icon's selected state, and gives it focus
        /// when shown so typing goes straight into it.
        /// </summary>
        private void filterIconClick(SidebarBoxHeaderIconInfo info)
        {
            this.controlFilter.Visible = info.IsSelected;

            if (this.controlFilter.Visible)
            {
                this.controlFilter.Focus();
            }
        }

        private void controlFilter_CloseNeeded(object sender, EventArgs e)
        {
            // Hides the box and deselects the icon; Invalidate repaints so the icon's changed
            // state shows in the header.
            this.controlFilter.Visible = false;
            this.filterIcon.IsSelected = false;
            this.Invalidate();
        }

        /// <summary>
        /// Typing a letter or digit in the grid opens the filter with that character as the whole
        /// text, replacing any text already there; pressing "k" sets FilterText to "k". Other
        /// characters are ignored here.
        /// </summary>
        private void controlDataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsLetterOrDigit(e.KeyChar))
            {
                this.controlFilter.FilterText = e.KeyChar.ToString();
                this.filterIcon.IsSelected = true;
                filterIconClick(this.filterIcon);
                this.Invalidate();
            }
        }

        #endregion

        #region updating methods
        /// <summary>
        /// Show communication history for contact
        /// </summary>
        /// <param name="contact">The contact whose history is to be shown</param>
        public void ShowCommunicationHistory(ContactItem contact)
        {
            // Only starts the lookup; the rows reach the grid later through ListEmpty, ListUpdated
            // and ListComplete.
            this.communicationHistory.GetHistoryFor(contact);
        }

        /// <summary>
        /// Show communication history for mailaddress
        /// </summary>
        /// <param name="mailaddress">The mailaddress whose history is to be shown</param>
        public void ShowCommunicationHistory(MailAddress mailaddress)
        {
            // Same as the contact overload, but the lookup is keyed by a single mail address.
            this.communicationHistory.GetHistoryFor(mailaddress);
        }

        public void RefreshCommunicationHistory()
        {
            // Reloads the current history; delete, move and copy call this so changed mails show
            // up again in the list.
            this.communicationHistory.Refresh();
        }

        /// <summary>
        /// Queued onto the control with SafeBeginInvoke, so the grid is changed on the control's
        /// thread. Shows the waiting control instead of the grid and clears the grid.
        /// </summary>
        private void communicationHistory_ListEmpty(object sender, EventArgs e)
        {
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
            {
                this.controlDataGrid.Visible = false;
                this.controlWaiting.Visible = true;

                this.controlDataGrid.BeginUpdate();

                // The data source is only replaced when it still holds items, so an already empty
                // grid is not rebound; listItems is left unchanged.
                if (this.controlDataGrid.DataSource != null && this.controlDataGrid.DataSource.Count > 0)
                {
                    this.controlDataGrid.SetDataSource(new Collections.BindableList<CommunicationHistoryItem>());
                }

                this.controlDataGrid.EndUpdate();
            }));
        }

        /// <summary>
        /// Queued onto the control with SafeBeginInvoke. Binds the current history list only if it
        /// is a different instance from the last bound list, and keeps the focus on the same item
        /// across the rebind. The visibility swap runs on every update, even when no rebind
        /// happened.
        /// </summary>
        private void communicationHistory_ListUpdated(object sender, EventArgs e)
        {
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
            {
                lock (this.controlDataGrid)
                {
                    var list = this.communicationHistory.Items;

                    if (this.listItems != list)
                    {
                        this.controlDataGrid.BeginUpdate();

                        // Show list
                        object focusedItem = this.controlDataGrid.FocusedItem;

                        this.controlDataGrid.SetDataSource(list);
                        this.listItems = list;

                        this.controlDataGrid.FocusedItem = focusedItem;

                        this.controlDataGrid.EndUpdate();

                        // Scrolls to the last item after a rebind; with 12 items this calls
                        // EnsureVisible(11). An empty list skips this step.
                        if (list.Count > 0)
                        {
                            this.controlDataGrid.EnsureVisible(list.Count - 1);
                        }
                    }
                }

                this.controlDataGrid.Visible = true;
                this.controlWaiting.Visible = false;
            }));
        }

        /// <summary>
        /// Queued onto the control with SafeBeginInvoke. When loading ends, the grid is shown and
        /// scrolled to the end that matches the stored sort order: the last row when ascending, the
        /// first row when descending. It reads the setting rather than
        /// communicationHistory.SortOrder; the constructor and the sort handlers always set both
        /// together.
        /// </summary>
        private void communicationHistory_ListComplete(object sender, EventArgs e)
        {
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
            {
                this.controlDataGrid.Visible = true;
                this.controlWaiting.Visible = false;

                if (Program.Settings.GetValue("CommunicationHistorySortOrder", "Ascending") == "Ascending")
                {
                    if (controlDataGrid.RowCount > 0)
                    {
                        this.controlDataGrid.EnsureVisibleRow(this.controlDataGrid.RowCount - 1);
                    }
                }
                else
                {
                    if (controlDataGrid.RowCount > 0)
                    {
                        this.controlDataGrid.EnsureVisibleRow(0);
                    }
                }
            }));
        }

        /// <summary>
        /// Builds the type filter as a flag set: each unchecked button adds its flag. With all
        /// buttons checked the result is Nothing; with Incoming and IM unchecked it is Incoming |
        /// IM. The mails button maps to Email and the toolStripLookButtonShowSkype button maps to
        /// Call.
        /// </summary>
        protected void filter()
        {
            var filter = CommunicationHistoryFilterOut.Nothing;

            if (!this.toolStripLookButtonShowIncoming.IsChecked)
            {
                filter = filter | CommunicationHistoryFilterOut.Incoming;
            }

            if (!this.toolStripLookButtonShowOutgoing.IsChecked)
            {
                filter = filter | CommunicationHistoryFilterOut.Outgoing;
            }

            if (!this.toolStripLookButtonShowMails.IsChecked)
            {
                filter = filter | CommunicationHistoryFilterOut.Email;
            }

            if (!this.toolStripLookButtonShowSkype.IsChecked)
            {
                filter = filter | CommunicationHistoryFilterOut.Call;
            }

            if (!this.toolStripLookButtonShowIM.IsChecked)
            {
                filter = filter | CommunicationHistoryFilterOut.IM;
            }

            // The type filter is assigned before the text filter; both are applied by
            // communicationHistory.
            communicationHistory.TypeFilter = filter;
            communicationHistory.TextFilter = this.controlFilter.FilterText;
        }

        /// <summary>
        /// Shows the contact's history when a contact is given, and otherwise the history of the
        /// event's mail address.
        /// </summary>
        protected override void SidebarContactChanged(ContactChangedEventArgs e)
        {
            if (e.Contact != null)
            {
                this.ShowCommunicationHistory(e.Contact);
            }
            else
            {
                this.ShowCommunicationHistory(e.MailAddress);
            }
        }
        #endregion

        #region Double clicked event

        /// <summary>
        /// Opens a mail window only when the wrapped object is an IMail; double-clicks on other
        /// kinds of history items do nothing.
        /// </summary>
        private void controlDataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            CommunicationHistoryItem item = (CommunicationHistoryItem)e.BoundObject;
            object o = item.Object;

            if (o is IMail)
            {
                RenriVel.UI.Forms.formMail.ShowMailForm((IMail)o);
            }
        }

        #endregion

        #region Refresh MultiLine Details

        /// <summary>
        /// Places the four columns inside a row, only when exactly four columns exist. In compact
        /// mode the date column gets 1 as its first argument while the others get 0, which matches
        /// the two-line grid that setMultiline sets up. In the full layout all four get 0, which
        /// matches the one-line grid, and the date takes slot 2 before the message at slot 3, in
        /// gray and right-aligned.
        /// </summary>
        private void controlDataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
        {
            if (this.controlDataGrid.Columns.Count == 4)
            {
                DataGridColumn c1 = this.controlDataGrid.Columns[0];
                DataGridColumn c2 = this.controlDataGrid.Columns[1];
                DataGridColumn c3 = this.controlDataGrid.Columns[2];
                DataGridColumn c4 = this.controlDataGrid.Columns[3];

                // Reads the width-dependent flag at the time the grid asks, so the positions
                // follow the current width.
                if (this.useCompactLayout)
                {
                    c1.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 20, new Padding(6, 1, 5, 0), true, SystemColors.ControlText, TextFormatFlags.Right);
                    c2.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 20, new Padding(3, 1, 3, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
                    c3.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(0, 3, 0, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
                    c4.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0, new Padding(23, 0, 0, 0), true, SystemColors.ControlDark, TextFormatFlags.Default);
                }
                else
                {
                    c1.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 20, new Padding(6, 3, 5, 0), true, SystemColors.ControlText, TextFormatFlags.Right);
                    c2.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 20, new Padding(3, 3, 3, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
                    c4.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(3, 5, 0, 0), true, SystemColors.ControlDark, TextFormatFlags.Right);
                    c3.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 3, 0, new Padding(0, 5, 0, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
                }
            }
        }

        #endregion

        #region DataGridView item changing methods

        /// <summary>
        /// Refilters under listLocker, so filter() calls made from this handler run one at a time.
        /// </summary>
        private void controlFilter_FilterTextChanged(object sender, EventArgs e)
        {
            lock (this.listLocker)
            {
                this.filter();
            }
        }
        #endregion

        #region Context menu methods

        /// <summary>
        /// If the focused row is part of the selection, every selected row is opened; otherwise
        /// only the focused row is opened. Nothing happens without a focused row.
        /// </summary>
        private void menuItem_Context_Open_Click(object sender, EventArgs e)
        {
            if (this.controlDataGrid.FocusedItem != null)
            {
                if (this.controlDataGrid.IsFocusedItemSelected)
                {
                    foreach (CommunicationHistoryItem item in this.controlDataGrid.SelectedItems)
                    {
                        showMailForm(item);
                    }
                }
                else
                {
                    var item = (CommunicationHistoryItem)this.controlDataGrid.FocusedItem;
                    showMailForm(item);
                }
            }
        }

        /// <summary>
        /// Only Email and RSSItem rows are opened, both cast to MailItem; other types are skipped
        /// quietly.
        /// </summary>
        private void showMailForm(CommunicationHistoryItem item)
        {
            if (item.Type == CommunicationHistoryItemType.Email || item.Type == CommunicationHistoryItemType.RSSItem)
            {
                CommonOperations.Open(this.ParentForm, null, (MailItem)item.Object);
            }
        }

        /// <summary>
        /// A single selection, or a focused row outside the selection, saves the focused item as
        /// one IMail. A larger selection saves only its Email and RSSItem objects, and the save
        /// call is skipped when none are found.
        /// </summary>
        private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
        {
            if (this.controlDataGrid.FocusedItem != null)
            {
                if (this.controlDataGrid.SelectedItemsCount == 1 || !this.controlDataGrid.IsFocusedItemSelected)
                {
                    var mail = this.controlDataGrid.FocusedItem as IMail;
                    if (mail != null)
                    {
                        CommonOperations.SaveAs(mail);
                    }
                }
                else if (this.controlDataGrid.SelectedItemsCount > 1)
                {
                    List<IMail> temp = new List<IMail>();
                    foreach (CommunicationHistoryItem item in this.controlDataGrid.SelectedItems)
                    {
                        if (item.Type == CommunicationHistoryItemType.Email || item.Type == CommunicationHistoryItemType.RSSItem)
                        {
                            temp.Add((IMail)item.Object);
                        }
                    }

                    if (temp.Count > 0)
                    {
                        CommonOperations.SaveAs(temp);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected rows when the focused row is part of the selection, and otherwise
        /// only the focused row; only Email and RSSItem mails are affected. With permanently set to
        /// true, mails are removed from Folder.AllItems directly. Otherwise they are moved to trash
        /// inside a FormLongOperation. An inner MailExceptions.OperationException is shown as a
        /// message, any other wrapped exception is rethrown, and mail exceptions are shown as
        /// messages.
        /// </summary>
        public void Delete(bool permanently)
        {
            try
            {
                if (this.controlDataGrid.FocusedItem != null)
                {
                    if (this.controlDataGrid.IsFocusedItemSelected)
                    {
                        // Mouse to wait
                        Cursor.Current = Cursors.WaitCursor;

                        // Ask questions first
                        List<MailItem> templist = new List<MailItem>();

                        foreach (CommunicationHistoryItem item in this.controlDataGrid.SelectedItems)
                        {
                            if (item.Type == CommunicationHistoryItemType.Email || item.Type == CommunicationHistoryItemType.RSSItem)
                            {
                                templist.Add((MailItem)item.Object);
                            }
                        }

                        // Asks the user before anything changes; a refusal ends the method without
                        // deleting or refreshing.
                        if (!UIUtils.AllowDeleteMails(templist))
                        {
                            return;
                        }

                        if (permanently)
                        {
                            Folder.AllItems.MailItems.RemoveRange(templist);
                        }
                        else
                        {
                            // The move to trash runs through FormLongOperation with the "moving
                            // items" caption; the list is captured by the delegate.
                            RenriVel.UI.Forms.FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.MovingItems, delegate { Folder.AllItems.MailItems.MoveToTrashRange(templist); });
                        }

                        Cursor.Current = Cursors.Arrow;
                    }
                    else
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        // The focused row must be a mail type and its object a MailItem; otherwise
                        // nothing is deleted, but the list is still refreshed.
                        if (((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem)
                        {
                            var mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

                            if (mail != null)
                            {
                                if (permanently)
                                {
                                    Folder.AllItems.MailItems.Remove(mail);
                                }
                                else
                                {
                                    RenriVel.UI.Forms.FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, delegate { Folder.AllItems.MailItems.MoveToTrash(mail); });
                                }
                            }
                        }

                        Cursor.Current = Cursors.Arrow;
                    }

                    // Runs after either branch so deleted or trashed mails disappear from the
                    // history.
                    RefreshCommunicationHistory();
                }
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // Got message from operation exception
                MailExceptions.OperationException exFromInner = ex.InnerException as MailExceptions.OperationException;

                if (exFromInner != null)
                {
                    MessageBox.Show(exFromInner.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    // A bare throw keeps the original stack trace of the wrapping exception.
                    throw;
                }
            }
            catch (MailExceptions.Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void menuItem_Context_Delete_Click(object sender, EventArgs e)
        {
            // The menu always moves mails to trash; a permanent delete is only reachable through
            // Shift+Delete in KeyDown.
            this.Delete(false);
        }

        /// <summary>
        /// Move to folder
        /// </summary>
        public void MoveToFolder()
        {
            // Passing null makes MoveOrCopyToFolder ask the user for a target folder.
            this.MoveOrCopyToFolder(null, true);
        }

        /// <summary>
        /// Copy to folder
        /// </summary>
        public void CopyToFolder()
        {
            this.MoveOrCopyToFolder(null, false);
        }

        /// <summary>
        /// Do copy or move based on flag
        /// </summary>
        /// <param name="move"></param>
        private void MoveOrCopyToFolder(Folder targetFolder, bool move)
        {
            // Gathers the affected mails the same way Delete does: the whole selection when the
            // focused row is selected, otherwise the focused row alone. It then asks for a folder
            // if none was given and runs the move or copy as a long operation. The history is
            // refreshed even when the folder dialog is cancelled.
            if (this.controlDataGrid.FocusedItem != null)
            {
                // The mails are always moved or copied through Folder.AllItems as the source
                // collection, whichever folder they belong to.
                Folder SourceFolder = Folder.AllItems;
                List<MailItem> templist = new List<MailItem>();

                if (this.controlDataGrid.IsFocusedItemSelected)
                {
                    foreach (CommunicationHistoryItem item in this.controlDataGrid.SelectedItems)
                    {
                        if (item.Type == CommunicationHistoryItemType.Email || item.Type == CommunicationHistoryItemType.RSSItem)
                        {
                            templist.Add((MailItem)item.Object);
                        }
                    }
                }
                else
                {
                    if (((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem)
                    {
                        templist.Add((MailItem)((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object);
                    }
                }

                // Stops before the folder dialog when no mail rows are involved, so the user is
                // not asked for a folder for nothing.
                if (templist.Count == 0)
                {
                    return;
                }

                // Ask folder if not defined
                if (targetFolder == null)
                {
                    using (formSelectFolder frm = new formSelectFolder(null, FolderType.Mail, false, false))
                    {
                        // Cancel, or OK with no selected folder, leaves targetFolder null, and the
                        // operation below is skipped.
                        if (frm.ShowDialog(this.TopLevelControl) == DialogResult.OK && frm.SelectedFolder != null)
                        {
                            targetFolder = frm.SelectedFolder;
                        }
                    }
                }

                if (targetFolder != null)
                {
                    try
                    {
                        // Do move or copy
                        if (move)
                        {
                            // Moving and copying use different captions; the delegate runs inside
                            // FormLongOperation.
                            FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, delegate { SourceFolder.MailItems.MoveRange(templist, targetFolder); });
                        }
                        else
                        {
                            FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, delegate { SourceFolder.MailItems.CopyRange(templist, targetFolder); });
                        }
                    }
                    catch (System.Reflection.TargetInvocationException ex)
                    {
                        // Got message from operation exception
                        MailExceptions.OperationException exFromInner = ex.InnerException as MailExceptions.OperationException;

                        if (exFromInner != null)
                        {
                            // Same unwrapping as in Delete, but shown with the Hand icon; any
                            // other wrapped exception is rethrown.
                            MessageBox.Show(exFromInner.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // Refresh history
                this.RefreshCommunicationHistory();
            }
        }

        public void Reply()
        {
            // Acts only on the focused row, and only for Email or RSSItem rows whose object is a
            // MailItem.
            if ((this.controlDataGrid.FocusedItem != null) && (((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem))
            {
                MailItem mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

                if (mail != null)
                {
                    try
                    {
                        // The false argument asks for a reply to the sender only; ReplyAll passes
                        // true.
                        formSendMail frm = formSendMail.CreateReply(mail, false);
                        frm.Show();
                    }
                    catch (InvalidOperationException)
                    {
                        // Not good, we can't create reply for this mail.
                    }
                }
            }
        }

        /// <summary>
        /// Same checks as Reply, but passes true to CreateReply so the reply goes to all
        /// recipients.
        /// </summary>
        public void ReplyAll()
        {
            if ((this.controlDataGrid.FocusedItem != null) && (((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem))
            {
                MailItem mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

                if (mail != null)
                {
                    try
                    {
                        formSendMail frm = formSendMail.CreateReply(mail, true);
                        frm.Show();
                    }
                    catch (InvalidOperationException)
                    {
                        // Not good, we can't create reply all for this mail.
                    }
                }
            }
        }

        /// <summary>
        /// More than one selected row gives a forward with the mails as attachments; one or none
        /// gives an appended forward of the focused row. With three selected rows, one of which is
        /// a call, the attachment forward carries two mails.
        /// </summary>
        public void Forward()
        {
            if (this.controlDataGrid.SelectedItemsCount > 1)
            {
                this.ForwardSelectedAsAttachment();
            }
            else
            {
                this.ForwardCurrentAppended();
            }
        }

        public void ForwardCurrentAppended()
        {
            // Expects a focused row: FocusedItem is cast and read without a null check.
            if (((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem)
            {
                MailItem mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

                if (mail != null)
                {
                    try
                    {
                        formSendMail frm = formSendMail.CreateForwardAppended(mail);
                        frm.Show();
                    }
                    catch (InvalidOperationException)
                    {
                        // Not good, we can't create forward for this mail.
                    }
                }
            }
        }

        public void ForwardSelectedAsAttachment()
        {
            // Collects only Email and RSSItem objects from the selection; no send form opens when
            // none are found.
            if (this.controlDataGrid.SelectedItemsCount >= 1)
            {
                List<MailItem> templist = new List<MailItem>();

                foreach (CommunicationHistoryItem item in this.controlDataGrid.SelectedItems)
                {
                    if (item.Type == CommunicationHistoryItemType.Email || item.Type == CommunicationHistoryItemType.RSSItem)
                    {
                        templist.Add((MailItem)item.Object);
                    }
                }

                if (templist.Count > 0)
                {
                    try
                    {
                        // Any InvalidOperationException from building the form is swallowed, as in
                        // the other forward methods.
                        formSendMail frm = formSendMail.CreateForwardAsAttachment(templist);
                        frm.Show();
                    }
                    catch (InvalidOperationException)
                    {
                        // Not good, we can't create forward for this mail.
                    }
                }
            }
        }

        public void ForwardCurrentAsOriginal()
        {
            // Expects a focused row like ForwardCurrentAppended; the mail is forwarded unchanged
            // as the original.
            if (((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem)
            {
                MailItem mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

                if (mail != null)
                {
                    try
                    {
                        formSendMail frm = RenriVel.UI.Forms.formSendMail.CreateForwardAsOriginal(mail);
                        frm.Show();
                    }
                    catch (InvalidOperationException)
                    {
                        // Not good, we can't create forward as original for this mail.
                    }
                }
            }
        }

        private void menuItem_Context_Print_Click(object sender, EventArgs e)
        {
            // Returns unless there is a focused row of type Email or RSSItem.
            if (!((this.controlDataGrid.FocusedItem != null) &&
                ((((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem))))
            {
                return;
            }

            MailItem mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

            if (mail != null)
            {
                // An HTML editor control is created here only so its ActiveXInstance can be passed
                // to MailPrinter.Print together with the mail envelope.
                HtmlEdit.HtmlEditorControl htmlbox = new HtmlEdit.HtmlEditorControl();
                {
                    MailPrinter.Print(htmlbox.ActiveXInstance, mail.Envelope, true);
                }
            }
        }

        private void menuItem_Context_Reply_Click(object sender, EventArgs e)
        {
            this.Reply();
        }

        private void menuItem_Context_Forward_Click(object sender, EventArgs e)
        {
            this.Forward();
        }
        private void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e)
        {
            this.ForwardSelectedAsAttachment();
        }
        private void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e)
        {
            this.ForwardCurrentAsOriginal();
        }

        private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
        {
            this.MoveToFolder();
        }

        private void menuItem_Context_ShowMailHeader_Click(object sender, EventArgs e)
        {
            // The same focused mail check as Print; the header view opens without a parent form.
            if (!((this.controlDataGrid.FocusedItem != null) &&
                ((((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem))))
            {
                return;
            }

            MailItem mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

            if (mail != null)
            {
                formSource.CreateMailHeaderView(mail).Show();
            }
        }

        private void menuItem_Context_ShowMailSource_Click(object sender, EventArgs e)
        {
            // The same check again; opens the raw source view of the focused mail.
            if (!((this.controlDataGrid.FocusedItem != null) &&
                ((((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Type == CommunicationHistoryItemType.RSSItem))))
            {
                return;
            }

            MailItem mail = ((CommunicationHistoryItem)this.controlDataGrid.FocusedItem).Object as MailItem;

            if (mail != null)
            {
                formSource.CreateMailSourceView(mail).Show();
            }
        }

        private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
        {
            this.CopyToFolder();
        }
        #endregion

        #region Move Items by Mouse Drag in listview

        /// <summary>
        /// Starts a drag with the selected Email and RSSItem mails wrapped in a MailDataObject.
        /// Other row types are left out, and no drag starts when no mails remain.
        /// DragDropEffects.All lets the drop target choose move or copy.
        /// </summary>
        private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
        {
            // Create new data object
            List<MailItem> temp = new List<MailItem>();

            foreach (CommunicationHistoryItem item in this.controlDataGrid.SelectedItems)
            {
                if (item.Type == CommunicationHistoryItemType.Email || item.Type == CommunicationHistoryItemType.RSSItem)
                {
                    temp.Add((MailItem)item.Object);
                }
            }

            if (temp.Count > 0)
            {
                MailDataObject data = RenriVel.UI.DataObjects.MailDataObject.Create(temp);
                this.DoDragDrop(data, DragDropEffects.All);
            }
        }

        #endregion

        #region settings

        private void communicationDetailsManager_SettingValue(object sender, SettingDetailsFormValueEventArgs<CommunicationHistoryItem> e)
        {
            // Because && binds tighter than ||, this cancels when the value is null or when its
            // type is none of Email, RSSItem, IM or Call.
            if (e.Value == null || e.Value.Type != CommunicationHistoryItemType.Email && e.Value.Type != CommunicationHistoryItemType.RSSItem &&
                e.Value.Type != CommunicationHistoryItemType.IM && e.Value.Type != CommunicationHistoryItemType.Call)
            {
                e.Cancel = true;
            }
        }

        private void communicationDetailsManager_ContactDetailsVisibleChanging(object sender, SidebarDetailsVisibleChangeEventArgs e)
        {
            // When the details form hides and the pointer is already outside this control, a mouse
            // leave is raised by hand, since none would arrive otherwise.
            if (e.Change == SidebarDetailsVisibleChangeEventArgs.DetailsVisibleChange.DetailsHide)
            {
                if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
                {
                    this.OnMouseLeave(EventArgs.Empty);
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // After a wheel scroll, the details manager is updated so it can react to the rows
            // that moved under the pointer.
            this.communicationDetailsManager.Update();
        }

        #endregion

        private void menuStripContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Detect if history item is under the cursor and if it is a regular
            // communication history item. Otherwise, do not show the context menu.
            object item = this.controlDataGrid.GetItem(this.controlDataGrid.PointToClient(Control.MousePosition));
            // The menu is suppressed only when the row under the pointer is a non-mail item; with
            // no row under the pointer the menu still opens.
            if (item != null && ((CommunicationHistoryItem)item).Type != CommunicationHistoryItemType.Email && ((CommunicationHistoryItem)item).Type != CommunicationHistoryItemType.RSSItem)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Saves the new checked state before refiltering, so the next construction restores the
        /// same view; the other four toggle handlers follow the same pattern with their own keys.
        /// </summary>
        private void toolStripLookButtonShowIncoming_ButtonClicked(object sender, EventArgs e)
        {
            Program.Settings.SetValue("SidebarCommunicationHistoryShowIncoming", this.toolStripLookButtonShowIncoming.IsChecked);

            this.filter();
        }

        private void toolStripLookButtonShowOutgoing_ButtonClicked(object sender, EventArgs e)
        {
            // Same pattern for the outgoing toggle.
            Program.Settings.SetValue("SidebarCommunicationHistoryShowOutgoing", this.toolStripLookButtonShowOutgoing.IsChecked);

            this.filter();
        }

        private void toolStripLookButtonShowIM_ButtonClicked(object sender, EventArgs e)
        {
            // Same pattern for the IM toggle, which maps to the IM flag.
            Program.Settings.SetValue("SidebarCommunicationHistoryShowIM", this.toolStripLookButtonShowIM.IsChecked);

            this.filter();
        }

        private void toolStripLookButtonShowSkype_ButtonClicked(object sender, EventArgs e)
        {
            // Same pattern for the toolStripLookButtonShowSkype toggle, which maps to the Call
            // flag.
            Program.Settings.SetValue("SidebarCommunicationHistoryShowSkype", this.toolStripLookButtonShowSkype.IsChecked);

            this.filter();
        }

        private void toolStripLookButtonShowMails_ButtonClicked(object sender, EventArgs e)
        {
            // Same pattern for the mails toggle, which maps to the Email flag.
            Program.Settings.SetValue("SidebarCommunicationHistoryShowMails", this.toolStripLookButtonShowMails.IsChecked);

            this.filter();
        }

        /// <summary>
        /// Handles the grid's keys. Enter opens the focused mail. Delete moves mails to trash, and
        /// Shift+Delete removes them permanently. Ctrl+A selects all rows. Ctrl+C or Ctrl+Insert
        /// copies the selected mails to the clipboard, and Ctrl+X passes true to the same call.
        /// Only Email and RSSItem rows are included.
        /// </summary>
        private void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (this.controlDataGrid.FocusedItem != null)
                {
                    var item = (CommunicationHistoryItem)this.controlDataGrid.FocusedItem;

                    if (item.Type == CommunicationHistoryItemType.Email || item.Type == CommunicationHistoryItemType.RSSItem)
                    {
                        RenriVel.UI.Forms.formMail.ShowMailForm((IMail)item.Object);
                        return;
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // e.Shift becomes the permanently flag: Delete alone trashes, Shift+Delete removes
                // for good.
                this.Delete(e.Shift);
                return;
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                this.controlDataGrid.SelectAll();
                return;
            }
            else if ((e.KeyCode == Keys.C && e.Control) || (e.KeyCode == Keys.Insert && e.Control))
            {
                var list = new List<MailItem>();

                foreach (object item in this.controlDataGrid.SelectedItems)
                {
                    if (((CommunicationHistoryItem)item).Type == RenriVel.UI.History.CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)item).Type == CommunicationHistoryItemType.RSSItem)
                    {
                        list.Add((MailItem)((CommunicationHistoryItem)item).Object);
                    }
                }

                RenriVel.UI.Mail.CommonOperations.CopyToClipboard(list, false);
                return;
            }
            else if ((e.KeyCode == Keys.X && e.Control))
            {
                var list = new List<MailItem>();

                foreach (object item in this.controlDataGrid.SelectedItems)
                {
                    if (((CommunicationHistoryItem)item).Type == RenriVel.UI.History.CommunicationHistoryItemType.Email || ((CommunicationHistoryItem)item).Type == CommunicationHistoryItemType.RSSItem)
                    {
                        list.Add((MailItem)((CommunicationHistoryItem)item).Object);
                    }
                }

                // The same clipboard call as copy, with true as the second argument.
                RenriVel.UI.Mail.CommonOperations.CopyToClipboard(list, true);
                return;
            }
        }

        /// <summary>
        /// Navigation keys are left to normal key processing by not marking them as input keys.
        /// Keys equal to a shortcut of a top-level context menu item are also left alone, so the
        /// shortcut can fire. Every other key is marked as input so it reaches the grid's KeyDown
        /// and KeyPress handlers. Submenu items such as the forward variants are not checked.
        /// </summary>
        private void controlDataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Handling the Left, Right, Up, Down, PageDown, PageUp, Home & End keys 
            if ((e.KeyCode == Keys.Left) ||
                (e.KeyCode == Keys.Right) ||
                (e.KeyCode == Keys.Up) ||
                (e.KeyCode == Keys.Down) ||
                (e.KeyCode == Keys.PageDown) ||
                (e.KeyCode == Keys.PageUp) ||
                (e.KeyCode == Keys.Home) ||
                (e.KeyCode == Keys.End))
            {
                // Marks these keys as not being input keys, so they keep their usual dialog key
                // processing.
                e.IsInputKey = false;
            }
            else
            {
                // Complex check for menustrip shortcuts
                foreach (ToolStripItem item in this.menuStripContext.Items)
                {
                    if ((item is ToolStripMenuItem) && ((ToolStripMenuItem)item).ShortcutKeys == e.KeyData)
                    {
                        e.IsInputKey = false;
                        return;
                    }
                }

                // Do not miss any key events
                e.IsInputKey = true;
            }
        }

        private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
        {
            // Has the same effect as Ctrl+A in KeyDown.
            this.controlDataGrid.SelectAll();
        }

        private void controlDataGrid_Load(object sender, EventArgs e)
        {
        }

        private void ControlSidebarBoxCommunicationHistory_Resize(object sender, EventArgs e)
        {
            // The compact decision depends on Width, so every resize rechecks the line layout.
            this.setMultiline();
        }

        /// <summary>
        /// Switches the grid only when the current line count is the opposite of the wanted one, so
        /// repeated calls in the same mode change nothing. For example, with the width rule on, a
        /// threshold of 230 and a box widened to 300 while at 2 lines, it sets margin 3, one line,
        /// and the row height datagridRowHeight. Narrowing the box again restores margin 0, two
        /// lines, and datagridMultilineLineHeight.
        /// </summary>
        private void setMultiline()
        {
            if (this.useCompactLayout)
            {
                if (this.controlDataGrid.MultilineMaxNumberOfLines == 1)
                {
                    this.controlDataGrid.MultilineVerticalMargin = 0;
                    this.controlDataGrid.MultilineMaxNumberOfLines = 2;
                    this.controlDataGrid.MultilineLineHeight = datagridMultilineLineHeight;
                }
            }
            else
            {
                if (this.controlDataGrid.MultilineMaxNumberOfLines == 2)
                {
                    this.controlDataGrid.MultilineVerticalMargin = 3;
                    this.controlDataGrid.MultilineMaxNumberOfLines = 1;
                    this.controlDataGrid.MultilineLineHeight = datagridRowHeight;
                }
            }
        }

        private void menuItem_Context_SortOrder_DropDownOpening(object sender, EventArgs e)
        {
            // The check marks reflect the stored setting, not communicationHistory.SortOrder; both
            // are written together by the click handlers.
            this.menuItem_Context_SortOrder_Ascending.Checked = Program.Settings.GetValue("CommunicationHistorySortOrder", "Ascending") == "Ascending" ? true : false;
            this.menuItem_Context_SortOrder_Descending.Checked = !this.menuItem_Context_SortOrder_Ascending.Checked;
        }

        private void menuItem_Context_SortOrder_Ascending_Click(object sender, EventArgs e)
        {
            // Stores the order and applies it to the history at once; the no-selection menu's
            // Ascending item also uses this handler.
            Program.Settings.SetValue("CommunicationHistorySortOrder", "Ascending");
            this.communicationHistory.SortOrder = SortOrder.Ascending;
        }

        private void menuItem_Context_SortOrder_Descending_Click(object sender, EventArgs e)
        {
            // Mirror of the ascending handler; also used by the no-selection menu's Descending
            // item.
            Program.Settings.SetValue("CommunicationHistorySortOrder", "Descending");
            this.communicationHistory.SortOrder = SortOrder.Descending;
        }

        private void menuItem_ContextNoSelectedItem_SortOrder_Ascending_DropDownOpening(object sender, EventArgs e)
        {
            // Same check logic as the main menu's sort submenu, but for the menu shown when there
            // is no data.
            this.menuItem_ContextNoSelectedItem_SortOrder_Ascending.Checked = Program.Settings.GetValue("CommunicationHistorySortOrder", "Ascending") == "Ascending" ? true : false;
            this.menuItem_ContextNoSelectedItem_SortOrder_Descending.Checked = Program.Settings.GetValue("CommunicationHistorySortOrder", "Ascending") == "Ascending" ? false : true;
        }
    }
}
