namespace RenriVel.UI.Controls.Folders
{
    using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.ToolStripMenuItems;

    public partial class controlFolders : ControlFoldersBase
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlFolders));
            this.menuContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_ShowInNewWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuITem_Context_ShowInNewSeparator = new System.Windows.Forms.ToolStripSeparator();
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
            this.menuItem_Context_ManageCategories = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Mail_ApplyRule = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_FolderSelectSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ExpandAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ExpandSubtree = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ExpandSelectSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SelectSubfolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_DeselectSubfolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SelectSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_DeselectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_GlobalFoldersSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_GlobalFoldersHide = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Display = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_GlobalFoldersDummyItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CategoriesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_ImportHolidays = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilitySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_VisibilityShow = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilityShowIfUnread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilityHide = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_VisibilityShowHide = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_EnableMoreFeature = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_FavoritesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_AddToFavorites = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_RemoveFromFavorites = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Event_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_FolderColor = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripColor();
            this.menuItem_Context_Share = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_PublicFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Delegation = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ManageAccount = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Properties = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SendToAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CreateNewDataFile = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MountDataFile = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_UnmountDataFile = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_AccountGroupSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_AddAccountGroup = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_RemoveAccountGroup = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_RemoveFromAccountGroup = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.timerDragDrop = new System.Windows.Forms.Timer(this.components);
            this.timerLabelEdit = new System.Windows.Forms.Timer(this.components);
            this.timerOperations = new System.Windows.Forms.Timer(this.components);
            this.menuContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.ContextMenuStrip = this.menuContext;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.NodeClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs>(this.treeView_NodeClicked);
            this.treeView.NodeCollapsed += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeEventArgs>(this.treeView_NodeCollapsed);
            this.treeView.DrawTreeNode += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.DrawTreeNodeEventArgs>(this.treeView_DrawTreeNode);
            this.treeView.LabelEdited += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewLabelEditEventArgs>(this.treeView_LabelEdited);
            this.treeView.ColorChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.TreeViewColorChangedEventArgs>(this.treeView_ColorChanged);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.DragLeave += new System.EventHandler(this.treeView_DragLeave);
            this.treeView.Enter += new System.EventHandler(this.treeView_Enter);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.treeView.MouseLeave += new System.EventHandler(this.treeView_MouseLeave);
            this.treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseMove);
            this.treeView.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.TreeView_MouseWheel);
            this.treeView.CustomTooltip += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTreeView.CustomTooltipEventArgs>(this.TreeView_NeedCustomTooltip);
            // 
            // menuContext
            // 
            this.menuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ShowInNewWindow,
            this.menuITem_Context_ShowInNewSeparator,
            this.menuItem_Context_NewItem,
            this.menuItem_Context_NewDistributionList,
            this.menuItem_Context_NewFolder,
            this.menuItem_Context_SendToAll,
            this.menuItem_Context_Rename,
            this.menuItem_Context_CopyFolder,
            this.menuItem_Context_MoveFolder,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Mail_EmptyDeleted,
            this.menuItem_Context_Mail_DeleteJunkMessages,
            this.menuItem_Context_Mail_MarkAllMessagesAsRead,
            this.menuItem_Context_ManageCategories,
            this.menuItem_Context_Mail_ApplyRule,
            this.menuItem_Context_FolderSelectSeparator,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_ExpandAll,
            this.menuItem_Context_ExpandSubtree,
            this.menuItem_Context_ExpandSelectSeparator,
            this.menuItem_Context_SelectAll,
            this.menuItem_Context_DeselectAll,
            this.menuItem_Context_SelectSeparator,
            this.menuItem_Context_SelectSubfolders,
            this.menuItem_Context_DeselectSubfolders,
            this.menuItem_Context_GlobalFoldersSeparator,
            this.menuItem_Context_GlobalFoldersHide,
            this.menuItem_Context_Display,
            this.menuItem_Context_CategoriesSeparator,
            this.menuItem_Context_ImportHolidays,
            this.menuItem_Context_VisibilitySeparator,
            this.menuItem_Context_VisibilityShow,
            this.menuItem_Context_VisibilityShowIfUnread,
            this.menuItem_Context_VisibilityHide,
            this.menuItem_Context_VisibilityShowHide,
            this.menuItem_Context_EnableMoreFeature,
            this.menuItem_Context_FavoritesSeparator,
            this.menuItem_Context_AddToFavorites,
            this.menuItem_Context_RemoveFromFavorites,
            this.menuItem_Context_AccountGroupSeparator,
            this.menuItem_Context_AddAccountGroup,
            this.menuItem_Context_RemoveAccountGroup,
            this.menuItem_Context_RemoveFromAccountGroup,
            this.menuItem_Context_Event_Separator1,
            this.menuItem_Context_FolderColor,
            this.menuItem_Context_Share,
            this.menuItem_Context_PublicFolders,
            this.menuItem_Context_Delegation,
            this.menuItem_Context_ManageAccount,
            this.menuItem_Context_CreateNewDataFile,
            this.menuItem_Context_MountDataFile,
            this.menuItem_Context_UnmountDataFile,
            this.menuItem_Context_Properties});
            this.menuContext.Name = "contextMenuStrip";
            resources.ApplyResources(this.menuContext, "menuContext");
            this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuContext_Opening);
            // 
            // menuItem_Context_ShowInNewWindow
            // 
            this.menuItem_Context_ShowInNewWindow.Name = "menuItem_Context_ShowInNewWindow";
            resources.ApplyResources(this.menuItem_Context_ShowInNewWindow, "menuItem_Context_ShowInNewWindow");
            this.menuItem_Context_ShowInNewWindow.Click += new System.EventHandler(this.menuItem_Context_ShowInNewWindow_Click);
            // 
            // menuITem_Context_ShowInNewSeparator
            // 
            this.menuITem_Context_ShowInNewSeparator.Name = "menuITem_Context_ShowInNewSeparator";
            resources.ApplyResources(this.menuITem_Context_ShowInNewSeparator, "menuITem_Context_ShowInNewSeparator");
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
            // menuItem_Context_ManageCategories
            // 
            this.menuItem_Context_ManageCategories.Name = "menuItem_Context_ManageCategories";
            resources.ApplyResources(this.menuItem_Context_ManageCategories, "menuItem_Context_ManageCategories");
            this.menuItem_Context_ManageCategories.Click += new System.EventHandler(this.menuItem_Context_ManageCategories_Click);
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
            // menuItem_Context_ExpandAll
            // 
            this.menuItem_Context_ExpandAll.Name = "menuItem_Context_ExpandAll";
            resources.ApplyResources(this.menuItem_Context_ExpandAll, "menuItem_Context_ExpandAll");
            this.menuItem_Context_ExpandAll.Click += new System.EventHandler(this.menuItem_Context_ExpandAll_Click);
            // 
            // menuItem_Context_ExpandSubtree
            // 
            this.menuItem_Context_ExpandSubtree.Name = "menuItem_Context_ExpandSubtree";
            resources.ApplyResources(this.menuItem_Context_ExpandSubtree, "menuItem_Context_ExpandSubtree");
            this.menuItem_Context_ExpandSubtree.Click += menuItem_Context_ExpandSubtree_Click;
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
            // menuItem_Context_SelectAll
            // 
            this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
            resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
            this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
            // 
            // menuItem_Context_DeselectAll
            // 
            this.menuItem_Context_DeselectAll.Name = "menuItem_Context_DeselectAll";
            resources.ApplyResources(this.menuItem_Context_DeselectAll, "menuItem_Context_DeselectAll");
            this.menuItem_Context_DeselectAll.Click += new System.EventHandler(this.menuItem_Context_DeselectAll_Click);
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
            this.menuItem_Context_GlobalFoldersHide.Click += new System.EventHandler(this.menuItem_Context_Hide_Click);
            // 
            // menuItem_Context_Display
            // 
            this.menuItem_Context_Display.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_GlobalFoldersDummyItem});
            this.menuItem_Context_Display.Name = "menuItem_Context_Display";
            resources.ApplyResources(this.menuItem_Context_Display, "menuItem_Context_Display");
            this.menuItem_Context_Display.DropDownOpening += new System.EventHandler(this.menuItem_Context_Display_DropDownOpening);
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
            // menuItem_Context_EnableMoreFeature
            // 
            this.menuItem_Context_EnableMoreFeature.Name = "menuItem_Context_EnableMoreFeature";
            resources.ApplyResources(this.menuItem_Context_EnableMoreFeature, "menuItem_Context_EnableMoreFeature");
            this.menuItem_Context_EnableMoreFeature.Click += new System.EventHandler(this.menuItem_Context_EnableMoreFeature_Click);
            // 
            // menuItem_Context_FavoritesSeparator
            // 
            this.menuItem_Context_FavoritesSeparator.Name = "menuItem_Context_FavoritesSeparator";
            resources.ApplyResources(this.menuItem_Context_FavoritesSeparator, "menuItem_Context_FavoritesSeparator");
            // 
            // menuItem_Context_AddToFavorites
            // 
            this.menuItem_Context_AddToFavorites.Name = "menuItem_Context_AddToFavorites";
            resources.ApplyResources(this.menuItem_Context_AddToFavorites, "menuItem_Context_AddToFavorites");
            this.menuItem_Context_AddToFavorites.Click += new System.EventHandler(this.menuItem_Context_AddToFavorites_Click);
            // 
            // menuItem_Context_RemoveFromFavorites
            // 
            this.menuItem_Context_RemoveFromFavorites.Name = "menuItem_Context_RemoveFromFavorites";
            resources.ApplyResources(this.menuItem_Context_RemoveFromFavorites, "menuItem_Context_RemoveFromFavorites");
            this.menuItem_Context_RemoveFromFavorites.Click += new System.EventHandler(this.menuItem_Context_RemoveFromFavorites_Click);
            // 
            // menuItem_Context_Event_Separator1
            // 
            this.menuItem_Context_Event_Separator1.Name = "menuItem_Context_Event_Separator1";
            resources.ApplyResources(this.menuItem_Context_Event_Separator1, "menuItem_Context_Event_Separator1");
            // 
            // menuItem_Context_FolderColor
            // 
            this.menuItem_Context_FolderColor.Color = System.Drawing.Color.Empty;
            this.menuItem_Context_FolderColor.Name = "menuItem_Context_FolderColor";
            resources.ApplyResources(this.menuItem_Context_FolderColor, "menuItem_Context_FolderColor");
            this.menuItem_Context_FolderColor.ColorChanged += new System.EventHandler<System.EventArgs>(this.menuItem_Context_FolderColor_ColorChanged);
            // 
            // menuItem_Context_Share
            // 
            this.menuItem_Context_Share.Name = "menuItem_Context_Share";
            resources.ApplyResources(this.menuItem_Context_Share, "menuItem_Context_Share");
            this.menuItem_Context_Share.Click += new System.EventHandler(this.menuItem_Context_Share_Click);
            // 
            // menuItem_Context_PublicFolders
            // 
            this.menuItem_Context_PublicFolders.Name = "menuItem_Context_PublicFolders";
            resources.ApplyResources(this.menuItem_Context_PublicFolders, "menuItem_Context_PublicFolders");
            this.menuItem_Context_PublicFolders.Click += new System.EventHandler(this.menuItem_Context_PublicFolders_Click);
            // 
            // menuItem_Context_Delegation
            // 
            this.menuItem_Context_Delegation.Name = "menuItem_Context_Delegation";
            resources.ApplyResources(this.menuItem_Context_Delegation, "menuItem_Context_Delegation");
            this.menuItem_Context_Delegation.Click += new System.EventHandler(this.menuItem_Context_Delegation_Click);
            // 
            // menuItem_Context_ManageAccount
            // 
            this.menuItem_Context_ManageAccount.Name = "menuItem_Context_ManageAccount";
            resources.ApplyResources(this.menuItem_Context_ManageAccount, "menuItem_Context_ManageAccount");
            this.menuItem_Context_ManageAccount.Click += new System.EventHandler(this.MenuItem_Context_ManageAccount_Click);
            // 
            // menuItem_Context_Properties
            // 
            this.menuItem_Context_Properties.Name = "menuItem_Context_Properties";
            resources.ApplyResources(this.menuItem_Context_Properties, "menuItem_Context_Properties");
            this.menuItem_Context_Properties.Click += new System.EventHandler(this.menuItem_Context_Properties_Click);
            // 
            // menuItem_Context_SendToAll
            // 
            this.menuItem_Context_SendToAll.Name = "menuItem_Context_SendToAll";
            resources.ApplyResources(this.menuItem_Context_SendToAll, "menuItem_Context_SendToAll");
            this.menuItem_Context_SendToAll.Click += new System.EventHandler(this.menuItem_Context_SendToAll_Click);
            // 
            // menuItem_Context_CreateNewDataFile
            // 
            this.menuItem_Context_CreateNewDataFile.Name = "menuItem_Context_CreateNewDataFile";
            resources.ApplyResources(this.menuItem_Context_CreateNewDataFile, "menuItem_Context_CreateNewDataFile");
            this.menuItem_Context_CreateNewDataFile.Click += new System.EventHandler(this.menuItem_Context_CreateNewDataFile_Click);
            // 
            // menuItem_Context_MountDataFile
            // 
            this.menuItem_Context_MountDataFile.Name = "menuItem_Context_MountDataFile";
            resources.ApplyResources(this.menuItem_Context_MountDataFile, "menuItem_Context_MountDataFile");
            this.menuItem_Context_MountDataFile.Click += new System.EventHandler(this.menuItem_Context_MountDataFile_Click);
            // 
            // menuItem_Context_UnmountDataFile
            // 
            this.menuItem_Context_UnmountDataFile.Name = "menuItem_Context_UnmountDataFile";
            resources.ApplyResources(this.menuItem_Context_UnmountDataFile, "menuItem_Context_UnmountDataFile");
            this.menuItem_Context_UnmountDataFile.Click += new System.EventHandler(this.menuItem_Context_UnmountDataFile_Click);
            // 
            // menuItem_Context_AccountGroupSeparator
            // 
            this.menuItem_Context_AccountGroupSeparator.Name = "menuItem_Context_AccountGroupSeparator";
            resources.ApplyResources(this.menuItem_Context_AccountGroupSeparator, "menuItem_Context_AccountGroupSeparator");
            // 
            // menuItem_Context_AddAccountGroup
            // 
            this.menuItem_Context_AddAccountGroup.Name = "menuItem_Context_AddAccountGroup";
            resources.ApplyResources(this.menuItem_Context_AddAccountGroup, "menuItem_Context_AddAccountGroup");
            this.menuItem_Context_AddAccountGroup.Click += new System.EventHandler(this.menuItem_Context_AddAccountGroup_Click);
            // 
            // menuItem_Context_RemoveAccountGroup
            // 
            this.menuItem_Context_RemoveAccountGroup.Name = "menuItem_Context_RemoveAccountGroup";
            resources.ApplyResources(this.menuItem_Context_RemoveAccountGroup, "menuItem_Context_RemoveAccountGroup");
            this.menuItem_Context_RemoveAccountGroup.Click += new System.EventHandler(this.menuItem_Context_RemoveAccountGroup_Click);
            // 
            // menuItem_Context_RemoveFromAccountGroup
            // 
            this.menuItem_Context_RemoveFromAccountGroup.Name = "menuItem_Context_RemoveFromAccountGroup";
            resources.ApplyResources(this.menuItem_Context_RemoveFromAccountGroup, "menuItem_Context_RemoveFromAccountGroup");
            this.menuItem_Context_RemoveFromAccountGroup.Click += new System.EventHandler(this.menuItem_Context_RemoveFromAccountGroup_Click);
            // 
            // timerDragDrop
            // 
            this.timerDragDrop.Interval = 1100;
            this.timerDragDrop.Tick += new System.EventHandler(this.timerDragDrop_Tick);
            // 
            // timerLabelEdit
            // 
            this.timerLabelEdit.Tick += new System.EventHandler(this.timerLabelEdit_Tick);
            // 
            // timerOperations
            // 
            this.timerOperations.Tick += new System.EventHandler(this.timerOperations_Tick);
            // 
            // controlFolders
            // 
            this.Name = "controlFolders";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.menuContext.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
