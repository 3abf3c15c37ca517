using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls
{
    partial class controlFolders
    {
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlFolders));
            this.menuContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
            this.menuItem_Context_NewItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_NewDistributionList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_NewFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Rename = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CopyFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Mail_EmptyDeleted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Mail_DeleteJunkMessages = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Mail_MarkAllMessagesAsRead = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Mail_ApplyRule = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_FolderSelectSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ExpandSubtree = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SelectSubfolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_DeselectSubfolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_GlobalFoldersSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_GlobalFoldersHide = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_GlobalFoldersDisplay = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_GlobalFoldersDummyItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CategoriesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_ManageCategories = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ImportHolidays = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilitySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_VisibilityShow = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilityShowIfUnread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilityHide = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilityShowHide = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Event_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_CalendarColor = new RenriVel.UI.Controls.ToolStripControls.ToolStripColor();
            this.menuItem_Context_Share = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_PublicFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Delegation = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Properties = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.timerDragDrop = new System.Windows.Forms.Timer(this.components);
            this.timerLabelEdit = new System.Windows.Forms.Timer(this.components);
            this.treeView = new RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView();
            this.timerOperations = new System.Windows.Forms.Timer(this.components);
            this.menuContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuContext
            // 
            this.menuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_NewItem,
            this.menuItem_Context_NewDistributionList,
            this.menuItem_Context_NewFolder,
            this.menuItem_Context_Rename,
            this.menuItem_Context_CopyFolder,
            this.menuItem_Context_MoveFolder,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Mail_EmptyDeleted,
            this.menuItem_Context_Mail_DeleteJunkMessages,
            this.menuItem_Context_Mail_MarkAllMessagesAsRead,
            this.menuItem_Context_Mail_ApplyRule,
            this.menuItem_Context_FolderSelectSeparator,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_ExpandSubtree,
            this.menuItem_Context_SelectSubfolders,
            this.menuItem_Context_DeselectSubfolders,
            this.menuItem_Context_GlobalFoldersSeparator,
            this.menuItem_Context_GlobalFoldersHide,
            this.menuItem_Context_GlobalFoldersDisplay,
            this.menuItem_Context_CategoriesSeparator,
            this.menuItem_Context_ManageCategories,
            this.menuItem_Context_ImportHolidays,
            this.menuItem_Context_VisibilitySeparator,
            this.menuItem_Context_VisibilityShow,
            this.menuItem_Context_VisibilityShowIfUnread,
            this.menuItem_Context_VisibilityHide,
            this.menuItem_Context_VisibilityShowHide,
            this.menuItem_Context_Event_Separator1,
            this.menuItem_Context_CalendarColor,
            this.menuItem_Context_Share,
            this.menuItem_Context_PublicFolders,
            this.menuItem_Context_Delegation,
            this.menuItem_Context_Properties});
            this.menuContext.Name = "contextMenuStrip";
            resources.ApplyResources(this.menuContext, "menuContext");
            this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuContext_Opening);
            // 
            // menuItem_Context_NewItem
            // 
            this.menuItem_Context_NewItem.Name = "menuItem_Context_NewItem";
            resources.ApplyResources(this.menuItem_Context_NewItem, "menuItem_Context_NewItem");
            this.menuItem_Context_NewItem.Click += new System.EventHandler(this.menuItem_Context_NewItem_Click);
            // 
            // menuItem_Context_NewDistributionList
            // 
            this.menuItem_Context_NewDistributionList.Name = "menuItem_Context_NewDistributionList";
            resources.ApplyResources(this.menuItem_Context_NewDistributionList, "menuItem_Context_NewDistributionList");
            this.menuItem_Context_NewDistributionList.Click += new System.EventHandler(this.menuItem_Context_NewDistributionList_Click);
            // 
            // menuItem_Context_NewFolder
            // 
            this.menuItem_Context_NewFolder.Name = "menuItem_Context_NewFolder";
            resources.ApplyResources(this.menuItem_Context_NewFolder, "menuItem_Context_NewFolder");
            this.menuItem_Context_NewFolder.Click += new System.EventHandler(this.menuNewFolder_Click);
            // 
            // menuItem_Context_Rename
            // 
            this.menuItem_Context_Rename.Name = "menuItem_Context_Rename";
            resources.ApplyResources(this.menuItem_Context_Rename, "menuItem_Context_Rename");
            this.menuItem_Context_Rename.Click += new System.EventHandler(this.menuRename_Click);
            // 
            // menuItem_Context_CopyFolder
            // 
            this.menuItem_Context_CopyFolder.Name = "menuItem_Context_CopyFolder";
            resources.ApplyResources(this.menuItem_Context_CopyFolder, "menuItem_Context_CopyFolder");
            this.menuItem_Context_CopyFolder.Click += new System.EventHandler(this.menuItem_Context_CopyFolder_Click);
            // 
            // menuItem_Context_MoveFolder
            // 
            this.menuItem_Context_MoveFolder.Name = "menuItem_Context_MoveFolder";
            resources.ApplyResources(this.menuItem_Context_MoveFolder, "menuItem_Context_MoveFolder");
            this.menuItem_Context_MoveFolder.Click += new System.EventHandler(this.menuItem_Context_MoveFolder_Click);
            // 
            // menuItem_Context_Delete
            // 
            this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
            this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // menuItem_Context_Mail_EmptyDeleted
            // 
            this.menuItem_Context_Mail_EmptyDeleted.Name = "menuItem_Context_Mail_EmptyDeleted";
            resources.ApplyResources(this.menuItem_Context_Mail_EmptyDeleted, "menuItem_Context_Mail_EmptyDeleted");
            this.menuItem_Context_Mail_EmptyDeleted.Click += new System.EventHandler(this.menuMailEmptyDeleted_Click);
            // 
            // menuItem_Context_Mail_DeleteJunkMessages
            // 
            this.menuItem_Context_Mail_DeleteJunkMessages.Name = "menuItem_Context_Mail_DeleteJunkMessages";
            resources.ApplyResources(this.menuItem_Context_Mail_DeleteJunkMessages, "menuItem_Context_Mail_DeleteJunkMessages");
            this.menuItem_Context_Mail_DeleteJunkMessages.Click += new System.EventHandler(this.menuItem_Context_Mail_DeleteJunkMessages_Click);
            // 
            // menuItem_Context_Mail_MarkAllMessagesAsRead
            // 
            this.menuItem_Context_Mail_MarkAllMessagesAsRead.Name = "menuItem_Context_Mail_MarkAllMessagesAsRead";
            resources.ApplyResources(this.menuItem_Context_Mail_MarkAllMessagesAsRead, "menuItem_Context_Mail_MarkAllMessagesAsRead");
            this.menuItem_Context_Mail_MarkAllMessagesAsRead.Click += new System.EventHandler(this.menuMailMarkAllMessagesAsReadToolStripMenuItem_Click);
            // 
            // menuItem_Context_Mail_ApplyRule
            // 
            this.menuItem_Context_Mail_ApplyRule.Name = "menuItem_Context_Mail_ApplyRule";
            resources.ApplyResources(this.menuItem_Context_Mail_ApplyRule, "menuItem_Context_Mail_ApplyRule");
            this.menuItem_Context_Mail_ApplyRule.Click += new System.EventHandler(this.menuMailApplyRule_Click);
            // 
            // menuItem_Context_FolderSelectSeparator
            // 
            this.menuItem_Context_FolderSelectSeparator.Name = "menuItem_Context_FolderSelectSeparator";
            resources.ApplyResources(this.menuItem_Context_FolderSelectSeparator, "menuItem_Context_FolderSelectSeparator");
            // 
            // menuItem_Context_CollapseAll
            // 
            this.menuItem_Context_CollapseAll.Name = "menuItem_Context_CollapseAll";
            resources.ApplyResources(this.menuItem_Context_CollapseAll, "menuItem_Context_CollapseAll");
            this.menuItem_Context_CollapseAll.Click += new System.EventHandler(this.menuItem_Context_CollapseAll_Click);
            // 
            // menuItem_Context_ExpandSubtree
            // 
            this.menuItem_Context_ExpandSubtree.Name = "menuItem_Context_ExpandSubtree";
            resources.ApplyResources(this.menuItem_Context_ExpandSubtree, "menuItem_Context_ExpandSubtree");
            this.menuItem_Context_ExpandSubtree.Click += new System.EventHandler(this.menuItem_Context_ExpandSubtree_Click);
            // 
            // menuItem_Context_SelectSubfolders
            // 
            this.menuItem_Context_SelectSubfolders.Name = "menuItem_Context_SelectSubfolders";
            resources.ApplyResources(this.menuItem_Context_SelectSubfolders, "menuItem_Context_SelectSubfolders");
            this.menuItem_Context_SelectSubfolders.Click += new System.EventHandler(this.menuItem_Context_SelectSubfolders_Click);
            // 
            // menuItem_Context_DeselectSubfolders
            // 
            this.menuItem_Context_DeselectSubfolders.Name = "menuItem_Context_DeselectSubfolders";
            resources.ApplyResources(this.menuItem_Context_DeselectSubfolders, "menuItem_Context_DeselectSubfolders");
            this.menuItem_Context_DeselectSubfolders.Click += new System.EventHandler(this.menuItem_Context_DeselectSubfolders_Click);
            // 
            // menuItem_Context_GlobalFoldersSeparator
            // 
            this.menuItem_Context_GlobalFoldersSeparator.Name = "menuItem_Context_GlobalFoldersSeparator";
            resources.ApplyResources(this.menuItem_Context_GlobalFoldersSeparator, "menuItem_Context_GlobalFoldersSeparator");
            // 
            // menuItem_Context_GlobalFoldersHide
            // 
            this.menuItem_Context_GlobalFoldersHide.Name = "menuItem_Context_GlobalFoldersHide";
            resources.ApplyResources(this.menuItem_Context_GlobalFoldersHide, "menuItem_Context_GlobalFoldersHide");
            this.menuItem_Context_GlobalFoldersHide.Click += new System.EventHandler(this.menuItem_Context_GlobalFoldersHide_Click);
            // 
            // menuItem_Context_GlobalFoldersDisplay
            // 
            this.menuItem_Context_GlobalFoldersDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_GlobalFoldersDummyItem});
            this.menuItem_Context_GlobalFoldersDisplay.Name = "menuItem_Context_GlobalFoldersDisplay";
            resources.ApplyResources(this.menuItem_Context_GlobalFoldersDisplay, "menuItem_Context_GlobalFoldersDisplay");
            this.menuItem_Context_GlobalFoldersDisplay.DropDownOpening += new System.EventHandler(this.menuItem_Context_GlobalFoldersDisplay_DropDownOpening);
            // 
            // menuItem_Context_GlobalFoldersDummyItem
            // 
            this.menuItem_Context_GlobalFoldersDummyItem.Name = "menuItem_Context_GlobalFoldersDummyItem";
            resources.ApplyResources(this.menuItem_Context_GlobalFoldersDummyItem, "menuItem_Context_GlobalFoldersDummyItem");
            // 
            // menuItem_Context_CategoriesSeparator
            // 
            this.menuItem_Context_CategoriesSeparator.Name = "menuItem_Context_CategoriesSeparator";
            resources.ApplyResources(this.menuItem_Context_CategoriesSeparator, "menuItem_Context_CategoriesSeparator");
            // 
            // menuItem_Context_ManageCategories
            // 
            this.menuItem_Context_ManageCategories.Name = "menuItem_Context_ManageCategories";
            resources.ApplyResources(this.menuItem_Context_ManageCategories, "menuItem_Context_ManageCategories");
            this.menuItem_Context_ManageCategories.Click += new System.EventHandler(this.menuItem_Context_ManageCategories_Click);
            // 
            // menuItem_Context_ImportHolidays
            // 
            this.menuItem_Context_ImportHolidays.Name = "menuItem_Context_ImportHolidays";
            resources.ApplyResources(this.menuItem_Context_ImportHolidays, "menuItem_Context_ImportHolidays");
            this.menuItem_Context_ImportHolidays.Click += new System.EventHandler(this.menuItem_Context_importHolidays_Click);
            // 
            // menuItem_Context_VisibilitySeparator
            // 
            this.menuItem_Context_VisibilitySeparator.Name = "menuItem_Context_VisibilitySeparator";
            resources.ApplyResources(this.menuItem_Context_VisibilitySeparator, "menuItem_Context_VisibilitySeparator");
            // 
            // menuItem_Context_VisibilityShow
            // 
            this.menuItem_Context_VisibilityShow.Name = "menuItem_Context_VisibilityShow";
            resources.ApplyResources(this.menuItem_Context_VisibilityShow, "menuItem_Context_VisibilityShow");
            this.menuItem_Context_VisibilityShow.Click += new System.EventHandler(this.menuItem_Context_Visibility_Click);
            // 
            // menuItem_Context_VisibilityShowIfUnread
            // 
            this.menuItem_Context_VisibilityShowIfUnread.Name = "menuItem_Context_VisibilityShowIfUnread";
            resources.ApplyResources(this.menuItem_Context_VisibilityShowIfUnread, "menuItem_Context_VisibilityShowIfUnread");
            this.menuItem_Context_VisibilityShowIfUnread.Click += new System.EventHandler(this.menuItem_Context_Visibility_Click);
            // 
            // menuItem_Context_VisibilityHide
            // 
            this.menuItem_Context_VisibilityHide.Name = "menuItem_Context_VisibilityHide";
            resources.ApplyResources(this.menuItem_Context_VisibilityHide, "menuItem_Context_VisibilityHide");
            this.menuItem_Context_VisibilityHide.Click += new System.EventHandler(this.menuItem_Context_Visibility_Click);
            // 
            // menuItem_Context_VisibilityShowHide
            // 
            this.menuItem_Context_VisibilityShowHide.Name = "menuItem_Context_VisibilityShowHide";
            resources.ApplyResources(this.menuItem_Context_VisibilityShowHide, "menuItem_Context_VisibilityShowHide");
            this.menuItem_Context_VisibilityShowHide.Click += new System.EventHandler(this.menuItem_Context_VisibilityShowHide_Click);
            // 
            // menuItem_Context_Event_Separator1
            // 
            this.menuItem_Context_Event_Separator1.Name = "menuItem_Context_Event_Separator1";
            resources.ApplyResources(this.menuItem_Context_Event_Separator1, "menuItem_Context_Event_Separator1");
            // 
            // menuItem_Context_CalendarColor
            // 
            this.menuItem_Context_CalendarColor.Color = System.Drawing.Color.Empty;
            this.menuItem_Context_CalendarColor.Name = "menuItem_Context_CalendarColor";
            resources.ApplyResources(this.menuItem_Context_CalendarColor, "menuItem_Context_CalendarColor");
            this.menuItem_Context_CalendarColor.ColorChanged += new System.EventHandler<System.EventArgs>(this.menuItem_Context_CalendarColor_ColorChanged);
            // 
            // menuItem_Context_Share
            // 
            this.menuItem_Context_Share.Name = "menuItem_Context_Share";
            resources.ApplyResources(this.menuItem_Context_Share, "menuItem_Context_Share");
            this.menuItem_Context_Share.Click += new System.EventHandler(this.menuItem_Context_Share_Click);
            // 
            // menuItem_Context_PublicFolders
            // 
            this.menuItem_Context_PublicFolders.Name = "menuItem_Context_PublicFoldersSubscriptions";
            resources.ApplyResources(this.menuItem_Context_PublicFolders, "menuItem_Context_PublicFolders");
            this.menuItem_Context_PublicFolders.Click += new System.EventHandler(this.menuItem_Context_PublicFolders_Click);
            // 
            // menuItem_Context_Delegation
            // 
            this.menuItem_Context_Delegation.Name = "menuItem_Context_Delegation";
            resources.ApplyResources(this.menuItem_Context_Delegation, "menuItem_Context_Delegation");
            this.menuItem_Context_Delegation.Click += new System.EventHandler(this.menuItem_Context_Delegation_Click);
            // 
            // menuItem_Context_Properties
            // 
            this.menuItem_Context_Properties.Name = "menuItem_Context_Properties";
            resources.ApplyResources(this.menuItem_Context_Properties, "menuItem_Context_Properties");
            this.menuItem_Context_Properties.Click += new System.EventHandler(this.menuItem_Context_Properties_Click);
            // 
            // timerDragDrop
            // 
            this.timerDragDrop.Interval = 1300;
            this.timerDragDrop.Tick += new System.EventHandler(this.timerDragDrop_Tick);
            // 
            // timerLabelEdit
            // 
            this.timerLabelEdit.Tick += new System.EventHandler(this.timerLabelEdit_Tick);
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.AllowHScroll = false;
            this.treeView.ContextMenuStrip = this.menuContext;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.LabelEdit = true;
            this.treeView.Name = "treeView";
            this.treeView.SelectedInactiveNodeForeColor = System.Drawing.Color.Empty;
            this.treeView.SelectedNodeForeColor = System.Drawing.Color.Empty;
            this.treeView.ShowNodeToolTips = true;
            this.treeView.UseRoundCorners = false;
            this.treeView.NodeClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs>(this.treeView_NodeClicked);
            this.treeView.NodeSelected += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewNodeSelectedEventArgs>(this.treeView_NodeSelected);
            this.treeView.NodeSelecting += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs>(this.treeView_NodeSelecting);
            this.treeView.DrawTreeNode += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.DrawTreeNodeEventArgs>(this.treeView_DrawTreeNode);
            this.treeView.NodeCheckedChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeEventArgs>(this.treeView_NodeCheckedChanged);
            this.treeView.NodeCheckedChanging += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs>(this.treeView_NodeCheckedChanging);
            this.treeView.NodeExpanding += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs>(this.treeView_NodeExpanding);
            this.treeView.NodeCollapsing += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs>(this.treeView_NodeCollapsing);
            this.treeView.LabelEditing += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewLabelEditEventArgs>(this.treeView_LabelEditing);
            this.treeView.LabelEdited += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewLabelEditEventArgs>(this.treeView_LabelEdited);
            this.treeView.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeEventArgs>(this.treeView_ItemDrag);
            this.treeView.ColorChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewColorChangedEventArgs>(this.treeView_ColorChanged);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.Enter += new System.EventHandler(this.treeView_Enter);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseMove);
            this.treeView.MouseLeave += new System.EventHandler(this.treeView_MouseLeave);
            // 
            // timerOperations
            // 
            this.timerOperations.Tick += new System.EventHandler(this.timerOperations_Tick);
            // 
            // controlFolders
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeView);
            this.Name = "controlFolders";
            this.menuContext.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView treeView;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuContext;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Rename;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delete;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewFolder;
        private System.Windows.Forms.Timer timerDragDrop;
        private System.Windows.Forms.Timer timerLabelEdit;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Properties;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CopyFolder;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_VisibilitySeparator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Share;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_MarkAllMessagesAsRead;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_ApplyRule;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityShow;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityHide;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Event_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_PublicFolders;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_DeleteJunkMessages;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delegation;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityShowIfUnread;
        private RenriVel.UI.Controls.ToolStripControls.ToolStripColor menuItem_Context_CalendarColor;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_EmptyDeleted;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_CategoriesSeparator;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_FolderSelectSeparator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CollapseAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ExpandSubtree;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SelectSubfolders;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_DeselectSubfolders;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_GlobalFoldersSeparator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_GlobalFoldersHide;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_GlobalFoldersDisplay;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_GlobalFoldersDummyItem;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ManageCategories;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityShowHide;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewDistributionList;
        private System.Windows.Forms.Timer timerOperations;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ImportHolidays;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewItem;
	}
}
