using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.ImageList;
using RenriVel.Protocols.Smtp;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Schedule;
using RenriVel.Streams;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Controls.ToolStripControls;
using RenriVel.UI.Forms;
using RenriVel.UI.Tasks;

namespace RenriVel.UI.Controls.ControlSidebar
{
    partial class ControlSidebarBoxToDo
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxToDo));
            this.contextMenuOptions = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Options_Search = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Options_ShowGroups = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Options_ShowFlaggedMails = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_ShowUpcomingBirthdays = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_ShowUpcomingEvents = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_ShowTasks = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Options_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Options_ChooseFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
            this.menuItem_Context_ExpandAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Accepted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Declined = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Tentative = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Completed = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_InProgress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Forward1 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ForwardAsAttachment = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ForwardAsOriginal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_MarkAsCompleted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Categorize = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_ShowMailHeader = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowMailSource = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContextNoSelectedItem = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
            this.menuItem_Context_NoSelectedItem_NewTask = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_NoSelectedItem_SelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.controlDataGrid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.controlSidebarSearch = new ControlSidebarSearchTextBox();
            this.controlToolbar = new RenriVel.UI.Controls.RightSpine.ControlToolbar();
            this.controlTextQuickAdd = new RenriVel.UI.Controls.ControlSidebar.ControlToDoQuickAdd();
            this.panelBorder = new RenriVel.UI.Controls.BorderPanel();
            this.panelPadding = new System.Windows.Forms.Panel();
            this.contextMenuOptions.SuspendLayout();
            this.menuStripContext.SuspendLayout();
            this.menuStripContextNoSelectedItem.SuspendLayout();
            this.controlToolbar.SuspendLayout();
            this.panelBorder.SuspendLayout();
            this.panelPadding.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuOptions
            // 
            this.contextMenuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Options_Search,
            this.menuItem_Options_Separator1,
            this.menuItem_Options_ShowGroups,
            this.menuItem_Options_Separator2,
            this.menuItem_Options_ShowFlaggedMails,
            this.menuItem_Options_ShowUpcomingBirthdays,
            this.menuItem_Options_ShowUpcomingEvents,
            this.menuItem_Options_ShowTasks,
            this.menuItem_Options_Separator3,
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
            // menuItem_Options_ShowFlaggedMails
            // 
            this.menuItem_Options_ShowFlaggedMails.CheckOnClick = true;
            this.menuItem_Options_ShowFlaggedMails.Name = "menuItem_Options_ShowFlaggedMails";
            resources.ApplyResources(this.menuItem_Options_ShowFlaggedMails, "menuItem_Options_ShowFlaggedMails");
            this.menuItem_Options_ShowFlaggedMails.Click += new System.EventHandler(this.showFlaggedMailsToolStripMenuItem_Click);
            // 
            // menuItem_Options_ShowUpcomingBirthdays
            // 
            this.menuItem_Options_ShowUpcomingBirthdays.CheckOnClick = true;
            this.menuItem_Options_ShowUpcomingBirthdays.Name = "menuItem_Options_ShowUpcomingBirthdays";
            resources.ApplyResources(this.menuItem_Options_ShowUpcomingBirthdays, "menuItem_Options_ShowUpcomingBirthdays");
            this.menuItem_Options_ShowUpcomingBirthdays.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.showUpcomingBirthdaysToolStripMenuItem_DropDownItemClicked);
            this.menuItem_Options_ShowUpcomingBirthdays.Click += new System.EventHandler(this.showUpcomingBirthdaysToolStripMenuItem_Click);
            // 
            // menuItem_Options_ShowUpcomingEvents
            // 
            this.menuItem_Options_ShowUpcomingEvents.CheckOnClick = true;
            this.menuItem_Options_ShowUpcomingEvents.Name = "menuItem_Options_ShowUpcomingEvents";
            resources.ApplyResources(this.menuItem_Options_ShowUpcomingEvents, "menuItem_Options_ShowUpcomingEvents");
            this.menuItem_Options_ShowUpcomingEvents.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.showUpcomingEventsToolStripMenuItem_DropDownItemClicked);
            this.menuItem_Options_ShowUpcomingEvents.Click += new System.EventHandler(this.showUpcomingEventsToolStripMenuItem_Click);
            // 
            // menuItem_Options_ShowTasks
            // 
            this.menuItem_Options_ShowTasks.CheckOnClick = true;
            this.menuItem_Options_ShowTasks.Name = "menuItem_Options_ShowTasks";
            resources.ApplyResources(this.menuItem_Options_ShowTasks, "menuItem_Options_ShowTasks");
            this.menuItem_Options_ShowTasks.Click += new System.EventHandler(this.showTasksToolStripMenuItem_Click);
            // 
            // menuItem_Options_Separator3
            // 
            this.menuItem_Options_Separator3.Name = "menuItem_Options_Separator3";
            resources.ApplyResources(this.menuItem_Options_Separator3, "menuItem_Options_Separator3");
            // 
            // menuItem_Options_ChooseFolders
            // 
            this.menuItem_Options_ChooseFolders.Name = "menuItem_Options_ChooseFolders";
            resources.ApplyResources(this.menuItem_Options_ChooseFolders, "menuItem_Options_ChooseFolders");
            this.menuItem_Options_ChooseFolders.Click += new System.EventHandler(this.chooseFoldersToolStripMenuItem_Click);
            // 
            // menuStripContext
            // 
            this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ExpandAll,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Open,
            this.menuItem_Context_SelectAll,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_Accepted,
            this.menuItem_Context_Declined,
            this.menuItem_Context_Tentative,
            this.menuItem_Context_Completed,
            this.menuItem_Context_InProgress,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_Reply,
            this.menuItem_Context_ReplyAll,
            this.menuItem_Context_Forward,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_MarkAsCompleted,
            this.menuItem_Context_Categorize,
            this.menuItem_Context_Separator5,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_Separator7,
            this.menuItem_Context_Print,
            this.menuItem_Context_Separator8,
            this.menuItem_Context_ShowMailHeader,
            this.menuItem_Context_ShowMailSource});
            this.menuStripContext.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContext, "menuStripContext");
            this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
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
            // menuItem_Context_SelectAll
            // 
            this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
            resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
            this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
            // 
            // menuItem_Context_Separator2
            // 
            this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_Accepted
            // 
            this.menuItem_Context_Accepted.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Task_16, ImageListSize.Size16x16);
            this.menuItem_Context_Accepted.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Task_20, ImageListSize.Size20x20);
            this.menuItem_Context_Accepted.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Task_24, ImageListSize.Size24x24);
            this.menuItem_Context_Accepted.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Task_32, ImageListSize.Size32x32);
            this.menuItem_Context_Accepted.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Task_48, ImageListSize.Size48x48);
            this.menuItem_Context_Accepted.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Task_64, ImageListSize.Size64x64);
            this.menuItem_Context_Accepted.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Task_128, ImageListSize.Size128x128);
            this.menuItem_Context_Accepted.Name = "menuItem_Context_Accepted";
            resources.ApplyResources(this.menuItem_Context_Accepted, "menuItem_Context_Accepted");
            this.menuItem_Context_Accepted.Click += new System.EventHandler(this.menuItem_Context_Accepted_Click);
            // 
            // menuItem_Context_Declined
            // 
            this.menuItem_Context_Declined.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Cross_16, ImageListSize.Size16x16);
            this.menuItem_Context_Declined.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Cross_20, ImageListSize.Size20x20);
            this.menuItem_Context_Declined.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Cross_24, ImageListSize.Size24x24);
            this.menuItem_Context_Declined.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Cross_32, ImageListSize.Size32x32);
            this.menuItem_Context_Declined.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Cross_48, ImageListSize.Size48x48);
            this.menuItem_Context_Declined.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Cross_64, ImageListSize.Size64x64);
            this.menuItem_Context_Declined.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Cross_128, ImageListSize.Size128x128);
            this.menuItem_Context_Declined.Name = "menuItem_Context_Declined";
            resources.ApplyResources(this.menuItem_Context_Declined, "menuItem_Context_Declined");
            this.menuItem_Context_Declined.Click += new System.EventHandler(this.menuItem_Context_Declined_Click);
            // 
            // menuItem_Context_Tentative
            // 
            this.menuItem_Context_Tentative.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Tentative_16, ImageListSize.Size16x16);
            this.menuItem_Context_Tentative.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Tentative_20, ImageListSize.Size20x20);
            this.menuItem_Context_Tentative.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Tentative_24, ImageListSize.Size24x24);
            this.menuItem_Context_Tentative.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Tentative_32, ImageListSize.Size32x32);
            this.menuItem_Context_Tentative.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Tentative_48, ImageListSize.Size48x48);
            this.menuItem_Context_Tentative.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Tentative_64, ImageListSize.Size64x64);
            this.menuItem_Context_Tentative.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Tentative_128, ImageListSize.Size128x128);
            this.menuItem_Context_Tentative.Name = "menuItem_Context_Tentative";
            resources.ApplyResources(this.menuItem_Context_Tentative, "menuItem_Context_Tentative");
            this.menuItem_Context_Tentative.Click += new System.EventHandler(this.menuItem_Context_Tentative_Click);
            // 
            // menuItem_Context_Completed
            // 
            this.menuItem_Context_Completed.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Completed_16, ImageListSize.Size16x16);
            this.menuItem_Context_Completed.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Completed_20, ImageListSize.Size20x20);
            this.menuItem_Context_Completed.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Completed_24, ImageListSize.Size24x24);
            this.menuItem_Context_Completed.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Completed_32, ImageListSize.Size32x32);
            this.menuItem_Context_Completed.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Completed_48, ImageListSize.Size48x48);
            this.menuItem_Context_Completed.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Completed_64, ImageListSize.Size64x64);
            this.menuItem_Context_Completed.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Completed_128, ImageListSize.Size128x128);
            this.menuItem_Context_Completed.Name = "menuItem_Context_Completed";
            resources.ApplyResources(this.menuItem_Context_Completed, "menuItem_Context_Completed");
            this.menuItem_Context_Completed.Click += new System.EventHandler(this.menuItem_Context_Completed_Click);
            // 
            // menuItem_Context_InProgress
            // 
            this.menuItem_Context_InProgress.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Inprogress_16, ImageListSize.Size16x16);
            this.menuItem_Context_InProgress.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Inprogress_20, ImageListSize.Size20x20);
            this.menuItem_Context_InProgress.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Inprogress_24, ImageListSize.Size24x24);
            this.menuItem_Context_InProgress.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Inprogress_32, ImageListSize.Size32x32);
            this.menuItem_Context_InProgress.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Inprogress_48, ImageListSize.Size48x48);
            this.menuItem_Context_InProgress.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Inprogress_64, ImageListSize.Size64x64);
            this.menuItem_Context_InProgress.ImageList.AddImage(global::RenriVel.Resources.MultiResImages.Inprogress_128, ImageListSize.Size128x128);
            this.menuItem_Context_InProgress.Name = "menuItem_Context_InProgress";
            resources.ApplyResources(this.menuItem_Context_InProgress, "menuItem_Context_InProgress");
            this.menuItem_Context_InProgress.Click += new System.EventHandler(this.menuItem_Context_InProgress_Click);
            // 
            // menuItem_Context_Separator3
            // 
            this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
            // 
            // menuItem_Context_Reply
            // 
            this.menuItem_Context_Reply.Name = "menuItem_Context_Reply";
            resources.ApplyResources(this.menuItem_Context_Reply, "menuItem_Context_Reply");
            this.menuItem_Context_Reply.Click += new System.EventHandler(this.menuItem_Context_Reply_Click);
            // 
            // menuItem_Context_ReplyAll
            // 
            this.menuItem_Context_ReplyAll.Name = "menuItem_Context_ReplyAll";
            resources.ApplyResources(this.menuItem_Context_ReplyAll, "menuItem_Context_ReplyAll");
            this.menuItem_Context_ReplyAll.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_Click);
            // 
            // menuItem_Context_Forward
            // 
            this.menuItem_Context_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Forward1,
            this.menuItem_Context_ForwardAsAttachment,
            this.menuItem_Context_ForwardAsOriginal});
            this.menuItem_Context_Forward.Name = "menuItem_Context_Forward";
            resources.ApplyResources(this.menuItem_Context_Forward, "menuItem_Context_Forward");
            this.menuItem_Context_Forward.Click += new System.EventHandler(this.menuItem_Context_Forward_Click);
            // 
            // menuItem_Context_Forward1
            // 
            this.menuItem_Context_Forward1.Name = "menuItem_Context_Forward1";
            resources.ApplyResources(this.menuItem_Context_Forward1, "menuItem_Context_Forward1");
            this.menuItem_Context_Forward1.Click += new System.EventHandler(this.menuItem_Context_ForwardAppended_Click);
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
            // menuItem_Context_Separator4
            // 
            this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
            // 
            // menuItem_Context_MarkAsCompleted
            // 
            this.menuItem_Context_MarkAsCompleted.Name = "menuItem_Context_MarkAsCompleted";
            resources.ApplyResources(this.menuItem_Context_MarkAsCompleted, "menuItem_Context_MarkAsCompleted");
            this.menuItem_Context_MarkAsCompleted.Click += new System.EventHandler(this.menuItem_Context_MarkAsCompleted_Click);
            // 
            // menuItem_Context_Categorize
            // 
            this.menuItem_Context_Categorize.Name = "menuItem_Context_Categorize";
            resources.ApplyResources(this.menuItem_Context_Categorize, "menuItem_Context_Categorize");
            this.menuItem_Context_Categorize.UseActiveItems = false;
            // 
            // menuItem_Context_Separator5
            // 
            this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
            resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
            // 
            // menuItem_Context_SaveAs
            // 
            this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
            resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
            this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
            // 
            // menuItem_Context_Delete
            // 
            this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
            this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
            // 
            // menuItem_Context_Separator6
            // 
            this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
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
            // menuItem_Context_Separator7
            // 
            this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
            resources.ApplyResources(this.menuItem_Context_Separator7, "menuItem_Context_Separator7");
            // 
            // menuItem_Context_Print
            // 
            this.menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
            this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
            // 
            // menuItem_Context_Separator8
            // 
            this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
            resources.ApplyResources(this.menuItem_Context_Separator8, "menuItem_Context_Separator8");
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
            this.menuItem_Context_NoSelectedItem_NewTask,
            this.menuItem_Context_NoSelectedItem_SelectAll});
            this.menuStripContextNoSelectedItem.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
            // 
            // menuItem_Context_NoSelectedItem_NewTask
            // 
            this.menuItem_Context_NoSelectedItem_NewTask.Name = "menuItem_Context_NoSelectedItem_NewTask";
            resources.ApplyResources(this.menuItem_Context_NoSelectedItem_NewTask, "menuItem_Context_NoSelectedItem_NewTask");
            this.menuItem_Context_NoSelectedItem_NewTask.Click += new System.EventHandler(this.menuItem_ContextNoSelectedItem_NewTask_Click);
            // 
            // menuItem_Context_NoSelectedItem_SelectAll
            // 
            this.menuItem_Context_NoSelectedItem_SelectAll.Name = "menuItem_Context_NoSelectedItem_SelectAll";
            resources.ApplyResources(this.menuItem_Context_NoSelectedItem_SelectAll, "menuItem_Context_NoSelectedItem_SelectAll");
            this.menuItem_Context_NoSelectedItem_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
            // 
            // controlDataGrid
            // 
            this.controlDataGrid.AllowDrop = true;
            this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            this.controlDataGrid.ContentTooltipMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            this.controlDataGrid.ContextMenuStrip = this.menuStripContext;
            resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
            this.controlDataGrid.EditableMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.Nothing;
            this.controlDataGrid.FullRowSelect = true;
            this.controlDataGrid.GroupHeaderContextMenuStrip = this.menuStripContext;
            this.controlDataGrid.HideSelection = true;
            this.controlDataGrid.MultilineVerticalMargin = 0;
            this.controlDataGrid.MultiSelect = true;
            this.controlDataGrid.Name = "controlDataGrid";
            this.controlDataGrid.NoDataContextMenuStrip = this.menuStripContextNoSelectedItem;
            this.controlDataGrid.ScrollDownWithNewItems = true;
            this.controlDataGrid.ShowColumnHeader = false;
            this.controlDataGrid.UseGroups = true;
            this.controlDataGrid.UseOddItemBackColor = true;
            this.controlDataGrid.DrawCell += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DrawDataGridCellEventArgs>(this.controlDataGrid_DrawCell);
            this.controlDataGrid.ProcessCommandKeys += new System.EventHandler<System.Windows.Forms.KeyEventArgs>(this.controlDataGrid_ProcessCommandKeys);
            this.controlDataGrid.FocusedIndexChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridFocusedIndexChangedEventArgs>(this.controlDataGrid_FocusedIndexChanged);
            this.controlDataGrid.CellClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellClicked);
            this.controlDataGrid.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellDoubleClicked);
            this.controlDataGrid.CellNeedText += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedText);
            this.controlDataGrid.CellNeedImage += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedImage);
            this.controlDataGrid.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.controlDataGrid_ItemDrag);
            this.controlDataGrid.CellNeedForegroundColor += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs>(this.controlDataGrid_CellNeedForegroundColor);
            this.controlDataGrid.HoveredRowChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridHoveredRowChangedEventArgs>(this.controlDataGrid_HoveredRowChanged);
            this.controlDataGrid.CellNeedEditMode += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedEditModeEventArgs>(this.controlDataGrid_CellNeedEditMode);
            this.controlDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlDataGrid_KeyDown);
            this.controlDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.controlDataGrid_KeyPress);
            // 
            // controlSidebarSearch
            // 
            this.controlSidebarSearch.AllowSuggestions = false;
            this.controlSidebarSearch.AutoselectSuggestion = false;
            this.controlSidebarSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.controlSidebarSearch, "controlSidebarSearch");
            this.controlSidebarSearch.DontShowContextMenuIfMouseOutOfPadding = true;
            this.controlSidebarSearch.MaxEntries = 0;
            this.controlSidebarSearch.Name = "controlSidebarSearch";
            this.controlSidebarSearch.SearchedItemType = RenriVel.Storage.Application.ItemType.Mail;
            this.controlSidebarSearch.FilterChanged += new System.EventHandler(this.controlSidebarSearch_FilterChanged);
            this.controlSidebarSearch.FilterClear += new System.EventHandler<ControlSearchTextBox.FilterClearEventArgs>(this.controlSidebarSearch_FilterClear);
            this.controlSidebarSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlSidebarSearch_KeyDown);
            this.controlSidebarSearch.Leave += new System.EventHandler(this.controlSidebarSearch_Leave);
            // 
            // controlToolbar
            // 
            resources.ApplyResources(this.controlToolbar, "controlToolbar");
            this.controlToolbar.Controls.Add(this.controlSidebarSearch);
            this.controlToolbar.DrawTopLine = false;
            this.controlToolbar.Name = "controlToolbar";
            this.controlToolbar.SearchTextBox = this.controlSidebarSearch;
            // 
            // controlTextQuickAdd
            // 
            this.controlTextQuickAdd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.controlTextQuickAdd, "controlTextQuickAdd");
            this.controlTextQuickAdd.DrawBorder = false;
            this.controlTextQuickAdd.Name = "controlTextQuickAdd";
            this.controlTextQuickAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlTextQuickAdd_KeyDown);
            // 
            // panelBorder
            // 
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.Controls.Add(this.controlTextQuickAdd);
            this.panelBorder.Name = "panelBorder";
            // 
            // panelPadding
            // 
            resources.ApplyResources(this.panelPadding, "panelPadding");
            this.panelPadding.Controls.Add(this.panelBorder);
            this.panelPadding.Name = "panelPadding";
            // 
            // ControlSidebarBoxToDo
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuSettings = this.contextMenuOptions;
            this.Controls.Add(this.controlDataGrid);
            this.Controls.Add(this.controlToolbar);
            this.Controls.Add(this.panelPadding);
            this.Name = "ControlSidebarBoxToDo";
            this.contextMenuOptions.ResumeLayout(false);
            this.menuStripContext.ResumeLayout(false);
            this.menuStripContextNoSelectedItem.ResumeLayout(false);
            this.controlToolbar.ResumeLayout(false);
            this.controlToolbar.PerformLayout();
            this.panelBorder.ResumeLayout(false);
            this.panelBorder.PerformLayout();
            this.panelPadding.ResumeLayout(false);
            this.panelPadding.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
