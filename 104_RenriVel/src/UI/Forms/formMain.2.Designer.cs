namespace RenriVel.UI.Forms

{
    public partial class formMain

    {
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
            this.toolStrip_Center.Items.Add(this.stripButton_Save);
            this.toolStrip_Center.Items.Add(this.stripButton_Reply);
            this.toolStrip_Center.Items.Add(this.stripButton_ReplyAll);
            this.toolStrip_Center.Items.Add(this.stripButton_ReplyWithAI);
            this.toolStrip_Center.Items.Add(this.stripButton_ReplyAllWithAI);
            this.toolStrip_Center.Items.Add(this.stripButton_Forward);
            this.toolStrip_Center.Items.Add(this.stripButton_ForwardAsAttachment);
            this.toolStrip_Center.Items.Add(this.stripButton_ForwardAsOriginal);
            this.toolStrip_Center.Items.Add(this.stripButton_Resend);
            this.toolStrip_Center.Items.Add(this.stripButton_Mark);
            this.toolStrip_Center.Items.Add(this.stripButton_FollowUp);
            this.toolStrip_Center.Items.Add(this.stripButton_Pin);
            this.toolStrip_Center.Items.Add(this.stripButton_MarkAsRead);
            this.toolStrip_Center.Items.Add(this.stripButton_MarkAsUnread);
            this.toolStrip_Center.Items.Add(this.stripButton_MoveToJunk);
            this.toolStrip_Center.Items.Add(this.stripButton_MoveToInbox);
            this.toolStrip_Center.Items.Add(this.stripButton_Archive);
            this.toolStrip_Center.Items.Add(this.stripButton_Day);
            this.toolStrip_Center.Items.Add(this.stripButton_WorkWeek);
            this.toolStrip_Center.Items.Add(this.stripButton_Week);
            this.toolStrip_Center.Items.Add(this.stripButton_UpcomingDays);
            this.toolStrip_Center.Items.Add(this.stripButton_Month);
            this.toolStrip_Center.Items.Add(this.stripButton_Agenda);
            this.toolStrip_Center.Items.Add(this.stripButton_HidePast);
            this.toolStrip_Center.Items.Add(this.stripButton_People);
            this.toolStrip_Center.Items.Add(this.stripButton_BusinessCards);
            this.toolStrip_Center.Items.Add(this.stripButton_List);
            this.toolStrip_Center.Items.Add(this.stripButton_PhoneList);
            this.toolStrip_Center.Items.Add(this.stripButton_ByCompany);
            this.toolStrip_Center.Items.Add(this.stripButton_ByLocation);
            this.toolStrip_Center.Items.Add(this.stripButton_CustomView);
            this.toolStrip_Center.Items.Add(this.stripButton_CreateTaskFromMessage);
            this.toolStrip_Center.Items.Add(this.stripButton_CreateEventFromMessage);
            this.toolStrip_Center.Items.Add(this.stripButton_CopyToFolder);
            this.toolStrip_Center.Items.Add(this.stripButton_MoveToFolder);
            this.toolStrip_Center.Items.Add(this.stripButton_Print);
            this.toolStrip_Center.Items.Add(this.stripButton_Tag);
            this.toolStrip_Center.Items.Add(this.stripButton_AttachmentsList);
            this.toolStrip_Center.Items.Add(this.stripButton_AttachmentsCards);
            this.toolStrip_Center.Items.Add(this.stripButton_SaveAs);
            this.toolStrip_Center.Items.Add(this.stripButton_TaskDetail);
            this.toolStrip_Center.Items.Add(this.stripButton_TaskList);
            this.toolStrip_Center.Items.Add(this.stripButton_MarkAsCompleted);
            this.toolStrip_Center.Items.Add(this.stripButton_AttachmentsForward);
            this.toolStrip_Center.Items.Add(this.stripButton_OpenParentItem);
            this.toolStrip_Center.Items.Add(this.stripButton_Snooze);
            this.toolStrip_Center.Items.Add(this.stripButton_EditNote);
            this.toolStrip_Center.Items.Add(this.stripButton_WatchForReply);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatChangeStatus);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatThreadReply);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatAddReaction);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatShareMessage);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatSaveMessage);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatRemindMeMessage);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatInviteMemberMessage);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatAddContacts);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatShowProfile);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatAuthorizationRequests);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatFileTransfers);
            this.toolStrip_Center.Items.Add(this.stripButton_ChatContactPairing);
            this.toolStrip_Center.Items.Add(this.stripButton_Edit);
            this.toolStrip_Center.Items.Add(this.stripButton_QuickActions);
            this.toolStrip_Center.Items.Add(this.stripButton_Delete);
            this.toolStrip_Center.Items.Add(this.stripButton_DeleteChatMessage);
            this.toolStrip_Center.Items.Add(this.stripButton_SummarizeMessage);
            this.toolStrip_Center.ItemsMargin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.toolStrip_Center.ItemClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemEventArgs>(this.controlToolStrip_Main_ItemClicked);
            resources.ApplyResources(this.panel_Content, "panel_Content");
            this.toolStrip_Center.Controls.Add(this.stripButton_Refresh);
            this.toolStrip_Center.Controls.Add(this.stripButton_Operations);
            this.toolStrip_Center.Controls.Add(this.stripButton_Offline);
            this.stripButton_Refresh.AlignmentKey = "left";
            this.toolStrip_Center.Items.Add(this.stripButton_Refresh);
            this.stripButton_Operations.AlignmentKey = "left";
            this.toolStrip_Center.Items.Add(this.stripButton_Operations);
            this.stripButton_Offline.AlignmentKey = "left";
            this.toolStrip_Center.Items.Add(this.stripButton_Offline);
            this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_Offline, 0);
            this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_Operations, 0);
            this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_Refresh, 0);
            this.leftSpine1.BoxesOrderSettingsKey = "leftSpine_BoxOrder";
            resources.ApplyResources(this.leftSpine1, "leftSpine1");
            this.leftSpine1.ExpandOnBoxActivate = false;
            this.leftSpine1.LastExpandedBoxSettingsKey = null;
            this.leftSpine1.Name = "leftSpine1";
            this.leftSpine1.MinimizedChanged += new System.EventHandler(this.leftSpine1_MinimizedChanged);
            this.leftSpine1.BoxExpanded += new System.EventHandler(this.leftSpine1_BoxExpanded);
            this.leftSpine1.BoxCreated += new System.EventHandler(this.leftSpine1_BoxCreated);
            this.leftSpine1.BoxRemoving += new System.EventHandler(this.leftSpine1_BoxRemoving);
            this.leftSpine1.BoxActivated += new System.EventHandler(this.leftSpine1_BoxActivated);
            this.controlPanelSwitcher1.Controls.Add(this.panelNoItems);
            resources.ApplyResources(this.controlPanelSwitcher1, "controlPanelSwitcher1");
            this.controlPanelSwitcher1.Name = "controlPanelSwitcher1";
            this.controlPanelSwitcher1.ShowInAutomationControlView = false;
            this.panelNoItems.AllowTouch = false;
            this.panelNoItems.Controls.Add(this.labelNoItems);
            resources.ApplyResources(this.panelNoItems, "panelNoItems");
            this.panelNoItems.Name = "panelNoItems";
            this.labelNoItems.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelNoItems, "labelNoItems");
            this.labelNoItems.Name = "labelNoItems";
            resources.ApplyResources(this.controlSearchHeader, "controlSearchHeader");
            this.controlSearchHeader.Name = "controlSearchHeader";
            this.controlSearchHeader.SearchedItemType = RenriVel.Storage.Application.ItemType.Mail;
            this.controlSearchHeader.ShowInAutomationControlView = false;
            this.controlSearchHeader.FilterChanged += new System.EventHandler(this.controlSearchHeader_FilterChanged);
            this.controlSearchHeader.FilterClear += new System.EventHandler(this.controlSearchHeader_FilterClear);
            this.controlSearchHeader.CreateFilteredFolderNeeded += new System.EventHandler<RenriVel.UI.Controls.ControlSearchHeader.CreateFilteredFolderArgs>(this.controlSearchHeader_CreateFilteredFolderNeeded);
            this.controlSearchHeader.UseServerSearchChanged += new System.EventHandler(this.controlSearchHeader_UseServerSearchChanged);
            this.controlSearchHeader.SearchFocusChanged += new System.EventHandler(this.controlSearchHeader_SearchFocusChanged);
            this.rightSpine.BoxesOrderSettingsKey = "rightSpine_BoxOrder";
            resources.ApplyResources(this.rightSpine, "rightSpine");
            this.rightSpine.LastExpandedBoxSettingsKey = "rightSpine_ExpandedBox";
            this.rightSpine.Name = "rightSpine";
            this.rightSpine.SidebarAlignment = System.Windows.Forms.LeftRightAlignment.Right;
            this.rightSpine.StoreLastExpandedBox = true;
            this.rightSpine.MinimizedChanged += new System.EventHandler(this.rightSpine_MinimizedChanged);
            this.rightSpine.BoxCreated += new System.EventHandler(this.rightSpine_BoxCreated);
            this.realPosition1.Parent = this;
            this.realPosition1.SaveWindowState = true;
            this.realPosition1.SettingsPath = "formMain";
            this.timerMidnight.Tick += new System.EventHandler(this.timerMidnight_Tick);
            resources.ApplyResources(this.splitterLeft, "splitterLeft");
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.TabStop = false;
            this.splitterLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterLeft_SplitterMoved);
            this.splitterLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.splitterLeft_Paint);
            this.splitterLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitter_MouseDown);
            this.panelMain.Controls.Add(this.controlPanelSwitcher1);
            this.panelMain.Controls.Add(this.controlInformationBar3);
            this.panelMain.Controls.Add(this.controlInformationBar2);
            this.panelMain.Controls.Add(this.controlInformationBar);
            this.panelMain.Controls.Add(this.splitterLeft);
            this.panelMain.Controls.Add(this.splitterRight);
            this.panelMain.Controls.Add(this.rightSpine);
            this.panelMain.Controls.Add(this.leftSpine1);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            this.panelMain.ShowInAutomationControlView = false;
            resources.ApplyResources(this.controlInformationBar3, "controlInformationBar3");
            this.controlInformationBar3.Name = "controlInformationBar3";
            resources.ApplyResources(this.controlInformationBar2, "controlInformationBar2");
            this.controlInformationBar2.Name = "controlInformationBar2";
            this.controlInformationBar2.ActionNeeded += new System.EventHandler<RenriVel.UI.Controls.ControlInformationBar.ActionResultEventArgs>(this.controlInformationBar2_ActionNeeded);
            resources.ApplyResources(this.controlInformationBar, "controlInformationBar");
            this.controlInformationBar.Name = "controlInformationBar";
            this.controlInformationBar.ActionNeeded += new System.EventHandler<RenriVel.UI.Controls.ControlInformationBar.ActionResultEventArgs>(this.controlInformationBar_ActionNeeded);
            resources.ApplyResources(this.splitterRight, "splitterRight");
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.TabStop = false;
            this.splitterRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterRight_SplitterMoved);
            this.splitterRight.Paint += new System.Windows.Forms.PaintEventHandler(this.splitterRight_Paint);
            this.splitterRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitter_MouseDown);
            this.timerUpdateRequest.Interval = 86400000;
            this.timerUpdateRequest.Tick += new System.EventHandler(this.timerUpdateRequest_Tick);
            this.toolStripButton_Menu.DropDownArrowVisible = false;
            this.toolStripButton_Menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Print,
            this.menuItem_Backup,
            this.menuSeparator1,
            this.menuItem_CheckForUpdates,
            this.menuSeparator2,
            this.menuItem_Operations,
            this.menuItem_Rules,
            this.menuItem_QuickActions,
            this.menuItem_Tags,
            this.menuItem_Reminders,
            this.menuSeparator3,
            this.menuItem_Settings,
            this.menuItem_Accounts,
            this.menuItem_DataAccounts,
            this.menuItem_Profiles,
            this.menuSeparator4,
            this.menuItem_File,
            this.menuItem_Edit,
            this.menuItem_View,
            this.menuItem_Actions,
            this.menuItem_Go,
            this.menuItem_Tools,
            this.menuItem_Help,
            this.menuSeparator5,
            this.menuItem_Exit});
            resources.ApplyResources(this.toolStripButton_Menu, "toolStripButton_Menu");
            this.toolStripButton_Menu.Name = "toolStripButton_Menu";
            this.toolStripButton_Menu.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.toolStripButton_Menu.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.toolStripButton_Menu_DropDownOpening);
            this.menuItem_Print.Name = "menuItem_Print";
            resources.ApplyResources(this.menuItem_Print, "menuItem_Print");
            this.menuItem_Print.Click += new System.EventHandler(this.menuItem_Print_Click);
            this.menuItem_Backup.Name = "menuItem_Backup";
            resources.ApplyResources(this.menuItem_Backup, "menuItem_Backup");
            this.menuItem_Backup.Click += new System.EventHandler(this.menuItem_Backup_Click);
            this.menuSeparator1.Name = "menuSeparator1";
            resources.ApplyResources(this.menuSeparator1, "menuSeparator1");
            this.menuSeparator1.Tag = "mac:hidden=true";
            this.menuItem_CheckForUpdates.Name = "menuItem_CheckForUpdates";
            resources.ApplyResources(this.menuItem_CheckForUpdates, "menuItem_CheckForUpdates");
            this.menuItem_CheckForUpdates.Click += new System.EventHandler(this.menuItem_CheckForUpdates_Click);
            this.menuSeparator2.Name = "menuSeparator2";
            resources.ApplyResources(this.menuSeparator2, "menuSeparator2");
            this.menuSeparator2.Tag = "mac:hidden=true";
            this.menuItem_Operations.Name = "menuItem_Operations";
            resources.ApplyResources(this.menuItem_Operations, "menuItem_Operations");
            this.menuItem_Operations.Click += new System.EventHandler(this.menuItem_Operations_Click);
            this.menuItem_Rules.Name = "menuItem_Rules";
            resources.ApplyResources(this.menuItem_Rules, "menuItem_Rules");
            this.menuItem_Rules.Click += new System.EventHandler(this.menuItem_Rules_Click);
            this.menuItem_QuickActions.Name = "menuItem_QuickActions";
            resources.ApplyResources(this.menuItem_QuickActions, "menuItem_QuickActions");
            this.menuItem_QuickActions.Click += new System.EventHandler(this.menuItem_QuickActions_Click);
            this.menuItem_Tags.Name = "menuItem_Tags";
            resources.ApplyResources(this.menuItem_Tags, "menuItem_Tags");
            this.menuItem_Tags.Click += new System.EventHandler(this.menuItem_Tags_Click);
            this.menuItem_Reminders.Name = "menuItem_Reminders";
            resources.ApplyResources(this.menuItem_Reminders, "menuItem_Reminders");
            this.menuItem_Reminders.Click += new System.EventHandler(this.menuItem_Reminders_Click);
            this.menuSeparator3.Name = "menuSeparator3";
            resources.ApplyResources(this.menuSeparator3, "menuSeparator3");
            this.menuSeparator3.Tag = "mac:hidden=true";
            this.menuItem_Settings.Name = "menuItem_Settings";
            resources.ApplyResources(this.menuItem_Settings, "menuItem_Settings");
            this.menuItem_Settings.Click += new System.EventHandler(this.menuItem_Settings_Click);
            this.menuItem_Accounts.Name = "menuItem_Accounts";
            resources.ApplyResources(this.menuItem_Accounts, "menuItem_Accounts");
            this.menuItem_Accounts.Click += new System.EventHandler(this.menuItem_Account_Click);
            this.menuItem_DataAccounts.Name = "menuItem_DataAccounts";
            resources.ApplyResources(this.menuItem_DataAccounts, "menuItem_DataAccounts");
            this.menuItem_DataAccounts.Click += new System.EventHandler(this.menuItem_DataAccount_Click);
            this.menuItem_Profiles.Name = "menuItem_Profiles";
            resources.ApplyResources(this.menuItem_Profiles, "menuItem_Profiles");
            this.menuSeparator4.Name = "menuSeparator4";
            resources.ApplyResources(this.menuSeparator4, "menuSeparator4");
            this.menuSeparator4.Tag = "mac:hidden=true";
            this.menuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_File_Open,
            this.menuItem_File_SaveAs,
            this.menuItem_File_SaveAttachments,
            this.menuItem_File_Close,
            this.menuItem_File_Splitter,
            this.menuItem_File_Import,
            this.menuItem_File_Export,
            this.menuItem_File_Splitter2,
            this.menuItem_File_Print,
            this.toolStripSeparator1,
            this.menuItem_File_Backup,
            this.menuItem_File_Restore,
            this.menuItem_File_Splitter4,
            this.menuItem_File_WorkOffline,
            this.menuItem_File_Splitter3,
            this.menuItem_File_Exit});
            this.menuItem_File.Name = "menuItem_File";
            resources.ApplyResources(this.menuItem_File, "menuItem_File");
            this.menuItem_File.DropDownClosed += new System.EventHandler(this.menuItem_File_DropDownClosed);
            this.menuItem_File.DropDownOpening += new System.EventHandler(this.menuItem_File_DropDownOpening);
            this.menuItem_File_Open.Name = "menuItem_File_Open";
            resources.ApplyResources(this.menuItem_File_Open, "menuItem_File_Open");
            this.menuItem_File_Open.Click += new System.EventHandler(this.menuItem_File_Open_Click);
            this.menuItem_File_SaveAs.Name = "menuItem_File_SaveAs";
            resources.ApplyResources(this.menuItem_File_SaveAs, "menuItem_File_SaveAs");
            this.menuItem_File_SaveAs.Click += new System.EventHandler(this.menuItem_File_SaveAs_Click);
            this.menuItem_File_SaveAttachments.Name = "menuItem_File_SaveAttachments";
            resources.ApplyResources(this.menuItem_File_SaveAttachments, "menuItem_File_SaveAttachments");
            this.menuItem_File_SaveAttachments.Click += new System.EventHandler(this.menuItem_File_SaveAttachments_Click);
            this.menuItem_File_Close.Name = "menuItem_File_Close";
            resources.ApplyResources(this.menuItem_File_Close, "menuItem_File_Close");
            this.menuItem_File_Close.Click += new System.EventHandler(this.menuItem_File_Close_Click);
            this.menuItem_File_Splitter.Name = "menuItem_File_Splitter";
            resources.ApplyResources(this.menuItem_File_Splitter, "menuItem_File_Splitter");
            this.menuItem_File_Import.Name = "menuItem_File_Import";
            resources.ApplyResources(this.menuItem_File_Import, "menuItem_File_Import");
            this.menuItem_File_Import.Click += new System.EventHandler(this.menuItem_File_Import_Click);
            this.menuItem_File_Export.Name = "menuItem_File_Export";
            resources.ApplyResources(this.menuItem_File_Export, "menuItem_File_Export");
            this.menuItem_File_Export.Click += new System.EventHandler(this.menuItem_File_Export_Click);
            this.menuItem_File_Splitter2.Name = "menuItem_File_Splitter2";
            resources.ApplyResources(this.menuItem_File_Splitter2, "menuItem_File_Splitter2");
            this.menuItem_File_Print.Name = "menuItem_File_Print";
            resources.ApplyResources(this.menuItem_File_Print, "menuItem_File_Print");
            this.menuItem_File_Print.Click += new System.EventHandler(this.menuItem_File_Print_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Tag = "hidden=true";
            this.menuItem_File_Backup.Name = "menuItem_File_Backup";
            resources.ApplyResources(this.menuItem_File_Backup, "menuItem_File_Backup");
            this.menuItem_File_Backup.Click += new System.EventHandler(this.menuItem_File_Backup_Click);
            this.menuItem_File_Restore.Name = "menuItem_File_Restore";
            resources.ApplyResources(this.menuItem_File_Restore, "menuItem_File_Restore");
            this.menuItem_File_Restore.Click += new System.EventHandler(this.menuItem_File_Restore_Click);
            this.menuItem_File_Splitter4.Name = "menuItem_File_Splitter4";
            resources.ApplyResources(this.menuItem_File_Splitter4, "menuItem_File_Splitter4");
            this.menuItem_File_WorkOffline.Name = "menuItem_File_WorkOffline";
            resources.ApplyResources(this.menuItem_File_WorkOffline, "menuItem_File_WorkOffline");
            this.menuItem_File_WorkOffline.Click += new System.EventHandler(this.menuItem_File_WorkOffline_Click);
            this.menuItem_File_Splitter3.Name = "menuItem_File_Splitter3";
            resources.ApplyResources(this.menuItem_File_Splitter3, "menuItem_File_Splitter3");
            this.menuItem_File_Splitter3.Tag = "hidden=true";
            this.menuItem_File_Exit.Name = "menuItem_File_Exit";
            resources.ApplyResources(this.menuItem_File_Exit, "menuItem_File_Exit");
            this.menuItem_File_Exit.Click += new System.EventHandler(this.menuItem_File_Exit_Click);
            this.menuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Edit_Undo,
            this.menuItem_Edit_Redo,
            this.toolStripSeparator3,
            this.menuItem_Edit_Cut,
            this.menuItem_Edit_Copy,
            this.menuItem_Edit_Paste,
            this.toolStripSeparator4,
            this.menuItem_Edit_SelectAll,
            this.menuItem_Edit_Splitter,
            this.menuItem_Edit_Find,
            this.menuItem_Edit_FindInBody,
            this.menuItem_Edit_SplitterAfterFindInBody,
            this.menuItem_Edit_EmptyAllTrash});
            this.menuItem_Edit.Name = "menuItem_Edit";
            this.menuItem_Edit.Tag = "mail,event,task,contact,note,attachment";
            resources.ApplyResources(this.menuItem_Edit, "menuItem_Edit");
            this.menuItem_Edit.DropDownClosed += new System.EventHandler(this.menuItem_Edit_DropDownClosed);
            this.menuItem_Edit.DropDownOpening += new System.EventHandler(this.menuItem_Edit_DropDownOpening);
            this.menuItem_Edit_Undo.Name = "menuItem_Edit_Undo";
            resources.ApplyResources(this.menuItem_Edit_Undo, "menuItem_Edit_Undo");
            this.menuItem_Edit_Undo.Tag = "mail,event,task,contact,note";
            this.menuItem_Edit_Undo.Click += new System.EventHandler(this.menuItem_Edit_Undo_Click);
            this.menuItem_Edit_Redo.Name = "menuItem_Edit_Redo";
            resources.ApplyResources(this.menuItem_Edit_Redo, "menuItem_Edit_Redo");
            this.menuItem_Edit_Redo.Tag = "mail,event,task,contact,note";
            this.menuItem_Edit_Redo.Click += new System.EventHandler(this.menuItem_Edit_Redo_Click);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Tag = "mail,event,task,contact,note";
            this.menuItem_Edit_Cut.Name = "menuItem_Edit_Cut";
            resources.ApplyResources(this.menuItem_Edit_Cut, "menuItem_Edit_Cut");
            this.menuItem_Edit_Cut.Tag = "cfg:mail,event,task,contact,note;mac:sel=cut";
            this.menuItem_Edit_Cut.Click += new System.EventHandler(this.menuItem_Edit_Cut_Click);
            this.menuItem_Edit_Copy.Name = "menuItem_Edit_Copy";
            resources.ApplyResources(this.menuItem_Edit_Copy, "menuItem_Edit_Copy");
            this.menuItem_Edit_Copy.Tag = "cfg:mail,event,task,contact,note,attachment;mac:sel=copy";
            this.menuItem_Edit_Copy.Click += new System.EventHandler(this.menuItem_Edit_Copy_Click);
            this.menuItem_Edit_Paste.Name = "menuItem_Edit_Paste";
            resources.ApplyResources(this.menuItem_Edit_Paste, "menuItem_Edit_Paste");
            this.menuItem_Edit_Paste.Tag = "cfg:mail,event,task,contact,note;mac:sel=paste";
            this.menuItem_Edit_Paste.Click += new System.EventHandler(this.menuItem_Edit_Paste_Click);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Tag = "mail,event,task,contact,note";
            this.menuItem_Edit_SelectAll.Name = "menuItem_Edit_SelectAll";
            resources.ApplyResources(this.menuItem_Edit_SelectAll, "menuItem_Edit_SelectAll");
            this.menuItem_Edit_SelectAll.Tag = "cfg:mail,event,task,contact,note,attachment;mac:sel=selectAll";
            this.menuItem_Edit_SelectAll.Click += new System.EventHandler(this.menuItem_Edit_SelectAll_Click);
            this.menuItem_Edit_Splitter.Name = "menuItem_Edit_Splitter";
            resources.ApplyResources(this.menuItem_Edit_Splitter, "menuItem_Edit_Splitter");
            this.menuItem_Edit_Splitter.Tag = "mail,event,task,contact,attachment";
            this.menuItem_Edit_Find.Name = "menuItem_Edit_Find";
            resources.ApplyResources(this.menuItem_Edit_Find, "menuItem_Edit_Find");
            this.menuItem_Edit_Find.Tag = "mail,event,task,contact,attachment,note";
            this.menuItem_Edit_Find.Click += new System.EventHandler(this.menuItem_Edit_Find_Click);
            this.menuItem_Edit_FindInBody.Name = "menuItem_Edit_FindInBody";
            resources.ApplyResources(this.menuItem_Edit_FindInBody, "menuItem_Edit_FindInBody");
            this.menuItem_Edit_FindInBody.Tag = "mail";
            this.menuItem_Edit_FindInBody.Click += new System.EventHandler(this.menuItem_Edit_FindInBody_Click);
            this.menuItem_Edit_SplitterAfterFindInBody.Name = "menuItem_Edit_SplitterAfterFindInBody";
            resources.ApplyResources(this.menuItem_Edit_SplitterAfterFindInBody, "menuItem_Edit_SplitterAfterFindInBody");
            this.menuItem_Edit_SplitterAfterFindInBody.Tag = "mail";
            this.menuItem_Edit_EmptyAllTrash.Name = "menuItem_Edit_EmptyAllTrash";
            this.menuItem_Edit_EmptyAllTrash.Tag = "mail";
            resources.ApplyResources(this.menuItem_Edit_EmptyAllTrash, "menuItem_Edit_EmptyAllTrash");
            this.menuItem_Edit_EmptyAllTrash.Click += new System.EventHandler(this.menuItem_Edit_EmptyAllTrash_Click);
            this.menuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_View_Columns,
            this.menuItem_View_Layout,
            this.menuItem_View_Sidebar,
            this.menuItem_View_Conversations,
            this.menuItem_View_SplitterTags,
            this.menuItem_View_ShowTagBar,
            this.menuItem_View_ShowDeclined,
            this.menuItem_Actions_ChatShowOnlineUsersOnly});
            this.menuItem_View.Name = "menuItem_View";
            resources.ApplyResources(this.menuItem_View, "menuItem_View");
            this.menuItem_View.DropDownOpening += new System.EventHandler(this.menuItem_View_DropDownOpening);
            this.menuItem_View_Columns.Name = "menuItem_View_Columns";
            this.menuItem_View_Columns.Tag = "mail,event,task,contact,attachment,note";
            resources.ApplyResources(this.menuItem_View_Columns, "menuItem_View_Columns");
            this.menuItem_View_Columns.Click += new System.EventHandler(this.menuItem_View_Columns_Click);
            this.menuItem_View_Layout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_View_Layout_MessagesOnBottom,
            this.menuItem_View_Layout_MessagesOnRight,
            this.menuItem_View_Layout_MessagesOff});
            this.menuItem_View_Layout.Name = "menuItem_View_Layout";
            this.menuItem_View_Layout.Tag = "mail";
            resources.ApplyResources(this.menuItem_View_Layout, "menuItem_View_Layout");
            this.menuItem_View_Layout.DropDownOpening += new System.EventHandler(this.MenuItem_View_Layout_DropDownOpening);
            this.menuItem_View_Layout_MessagesOnBottom.Checked = true;
            this.menuItem_View_Layout_MessagesOnBottom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuItem_View_Layout_MessagesOnBottom.Name = "menuItem_View_Layout_MessagesOnBottom";
            resources.ApplyResources(this.menuItem_View_Layout_MessagesOnBottom, "menuItem_View_Layout_MessagesOnBottom");
            this.menuItem_View_Layout_MessagesOnBottom.Click += new System.EventHandler(this.menuItem_View_Layout_MessagesOnBottom_Click);
            this.menuItem_View_Layout_MessagesOnRight.Name = "menuItem_View_Layout_MessagesOnRight";
            resources.ApplyResources(this.menuItem_View_Layout_MessagesOnRight, "menuItem_View_Layout_MessagesOnRight");
            this.menuItem_View_Layout_MessagesOnRight.Click += new System.EventHandler(this.menuItem_View_Layout_MessagesOnRight_Click);
            this.menuItem_View_Layout_MessagesOff.Name = "menuItem_View_Layout_MessagesOff";
            resources.ApplyResources(this.menuItem_View_Layout_MessagesOff, "menuItem_View_Layout_MessagesOff");
            this.menuItem_View_Layout_MessagesOff.Click += new System.EventHandler(this.menuItem_View_Layout_MessagesOff_Click);
            this.menuItem_View_Sidebar.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_View_Sidebar_RegularSized,
            this.menuItem_View_Sidebar_Minimized,
            this.menuItem_View_Sidebar_Hidden});
            this.menuItem_View_Sidebar.Name = "menuItem_View_Sidebar";
            resources.ApplyResources(this.menuItem_View_Sidebar, "menuItem_View_Sidebar");
            this.menuItem_View_Sidebar.DropDownOpening += new System.EventHandler(this.menuItem_View_Sidebar_DropDownOpening);
            this.menuItem_View_Sidebar_RegularSized.Checked = true;
            this.menuItem_View_Sidebar_RegularSized.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuItem_View_Sidebar_RegularSized.Name = "menuItem_View_Sidebar_RegularSized";
            resources.ApplyResources(this.menuItem_View_Sidebar_RegularSized, "menuItem_View_Sidebar_RegularSized");
            this.menuItem_View_Sidebar_RegularSized.Click += new System.EventHandler(this.menuItem_View_Sidebar_RegularSized_Click);
            this.menuItem_View_Sidebar_Minimized.Name = "menuItem_View_Sidebar_Minimized";
            resources.ApplyResources(this.menuItem_View_Sidebar_Minimized, "menuItem_View_Sidebar_Minimized");
            this.menuItem_View_Sidebar_Minimized.Click += new System.EventHandler(this.menuItem_View_Sidebar_Minimized_Click);
            this.menuItem_View_Sidebar_Hidden.Name = "menuItem_View_Sidebar_Hidden";
            resources.ApplyResources(this.menuItem_View_Sidebar_Hidden, "menuItem_View_Sidebar_Hidden");
            this.menuItem_View_Sidebar_Hidden.Click += new System.EventHandler(this.menuItem_View_Sidebar_Hidden_Click);
            this.menuItem_View_Conversations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_View_Conversations_ShowInAllViews,
            this.menuItem_View_Conversations_InMessageDetailOnly,
            this.menuItem_View_Conversations_Disable,
            this.menuItem_View_Conversations_Separator,
            this.menuItem_View_Conversations_LatestOnBottom,
            this.menuItem_View_Conversations_LatestOnTop,
            this.menuItem_View_Conversations_Separator_Latest,
            this.menuItem_View_Conversations_ShowMessagesFromOtherFolders,
            this.menuItem_View_Conversations_AlwaysExpandSelectedConversation});
            this.menuItem_View_Conversations.Name = "menuItem_View_Conversations";
            this.menuItem_View_Conversations.Tag = "mail";
            resources.ApplyResources(this.menuItem_View_Conversations, "menuItem_View_Conversations");
            this.menuItem_View_Conversations.DropDownOpening += new System.EventHandler(this.menuItem_View_Conversations_DropDownOpening);
            this.menuItem_View_Conversations_ShowInAllViews.Name = "menuItem_View_Conversations_ShowInAllViews";
            resources.ApplyResources(this.menuItem_View_Conversations_ShowInAllViews, "menuItem_View_Conversations_ShowInAllViews");
            this.menuItem_View_Conversations_ShowInAllViews.Click += new System.EventHandler(this.menuItem_View_Conversations_ShowInAllViews_Click);
            this.menuItem_View_Conversations_InMessageDetailOnly.Name = "menuItem_View_Conversations_InMessageDetailOnly";
            resources.ApplyResources(this.menuItem_View_Conversations_InMessageDetailOnly, "menuItem_View_Conversations_InMessageDetailOnly");
            this.menuItem_View_Conversations_InMessageDetailOnly.Click += new System.EventHandler(this.menuItem_View_Conversations_InMessageDetailOnly_Click);
            this.menuItem_View_Conversations_Disable.Name = "menuItem_View_Conversations_Disable";
            resources.ApplyResources(this.menuItem_View_Conversations_Disable, "menuItem_View_Conversations_Disable");
            this.menuItem_View_Conversations_Disable.Click += new System.EventHandler(this.menuItem_View_Conversations_Disable_Click);
            this.menuItem_View_Conversations_LatestOnBottom.Name = "menuItem_View_Conversations_LatestOnBottom";
            resources.ApplyResources(this.menuItem_View_Conversations_LatestOnBottom, "menuItem_View_Conversations_LatestOnBottom");
            this.menuItem_View_Conversations_LatestOnBottom.Click += new System.EventHandler(this.menuItem_View_Conversations_LatestOnBottom_Click);
            this.menuItem_View_Conversations_LatestOnTop.Name = "menuItem_View_Conversations_LatestOnTop";
            resources.ApplyResources(this.menuItem_View_Conversations_LatestOnTop, "menuItem_View_Conversations_LatestOnTop");
            this.menuItem_View_Conversations_LatestOnTop.Click += new System.EventHandler(this.menuItem_View_Conversations_LatestOnTop_Click);
            this.menuItem_View_Conversations_ShowMessagesFromOtherFolders.Name = "menuItem_View_Conversations_ShowMessagesFromOtherFolders";
            resources.ApplyResources(this.menuItem_View_Conversations_ShowMessagesFromOtherFolders, "menuItem_View_Conversations_ShowMessagesFromOtherFolders");
            this.menuItem_View_Conversations_ShowMessagesFromOtherFolders.Click += new System.EventHandler(this.menuItem_View_Conversations_ShowMessagesFromOtherFolders_Click);
            this.menuItem_View_Conversations_AlwaysExpandSelectedConversation.Name = "menuItem_View_Conversations_AlwaysExpandSelectedConversation";
            resources.ApplyResources(this.menuItem_View_Conversations_AlwaysExpandSelectedConversation, "menuItem_View_Conversations_AlwaysExpandSelectedConversation");
            this.menuItem_View_Conversations_AlwaysExpandSelectedConversation.Click += new System.EventHandler(this.menuItem_View_Conversations_AlwaysExpandSelectedConversation_Click);
            this.menuItem_View_SplitterTags.Name = "menuItem_View_SplitterTags";
            resources.ApplyResources(this.menuItem_View_SplitterTags, "menuItem_View_SplitterTags");
            this.menuItem_View_SplitterTags.Tag = "mail;note;contact";
            this.menuItem_View_ShowTagBar.CheckOnClick = true;
            this.menuItem_View_ShowTagBar.Name = "menuItem_View_ShowTagBar";
            this.menuItem_View_ShowTagBar.Tag = "mail;note;contact;task";
            resources.ApplyResources(this.menuItem_View_ShowTagBar, "menuItem_View_ShowTagBar");
            this.menuItem_View_ShowTagBar.CheckedChanged += new System.EventHandler(this.menuItem_View_ShowTagBar_CheckedChanged);
            this.menuItem_View_ShowDeclined.CheckOnClick = true;
            this.menuItem_View_ShowDeclined.Name = "menuItem_View_ShowDeclined";
            this.menuItem_View_ShowDeclined.Tag = "event";
            resources.ApplyResources(this.menuItem_View_ShowDeclined, "menuItem_View_ShowDeclined");
            this.menuItem_View_ShowDeclined.CheckedChanged += new System.EventHandler(this.menuItem_View_ShowDeclined_CheckedChanged);
            this.menuItem_Actions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Actions_Reply,
            this.menuItem_Actions_ReplyAll,
            this.menuItem_Actions_Forward,
            this.menuItem_Actions_Resend,
            this.menuItem_Actions_Separator2,
            this.menuItem_Actions_FollowUp,
            this.menuItem_Actions_Pin,
            this.menuItem_Actions_Tag,
            this.toolStripSeparator8,
            this.menuItem_Actions_MarkAsRead,
            this.menuItem_Actions_MarkAsUnread,
            this.menuItem_Actions_ToggleRead,
            this.menuItem_Actions_MarkAllAsRead,
            this.menuItem_Actions_Snooze,
            this.menuItem_Actions_WatchForReply,
            this.menuItem_Actions_MarkCompleted,
            this.toolStripSeparator12,
            this.menuItem_Actions_MoveToArchive,
            this.menuItem_Actions_MoveToJunk,
            this.menuItem_Actions_MoveToInbox,
            this.menuItem_Edit_Splitter2,
            this.menuItem_Actions_CopyToFolder,
            this.menuItem_Actions_MoveToFolder,
            this.menuItem_Actions_QuickMove,
            this.menuItem_Actions_QuickCopy,
            this.menuItem_Actions_QuickTag,
            this.menuItem_Actions_RemoveAllTags,
            this.menuItem_Actions_QuickAction,
            this.toolStripSeparator13,
            this.menuItem_Actions_DownloadSelected,
            this.toolStripSeparator11,
            this.menuItem_Actions_Meeting,
            this.menuItem_Actions_Task,
            this.menuItem_Actions_Rule,
            this.menuItem_Actions_EditNote,
            this.toolStripSeparator6,
            this.menuItem_Actions_Format,
            this.toolStripSeparator7,
            this.menuItem_Actions_ChatAddContactToRoster,
            this.menuItem_Actions_ChatAuthorizationRequests,
            this.menuItem_Actions_ChatFileTransfers,
            this.menuItem_Actions_ChatContactPairingAssistant,
            this.menuItem_Actions_Delete});
            this.menuItem_Actions.Name = "menuItem_Actions";
            this.menuItem_Actions.Tag = "mail,event,task,contact,note,chat";
            resources.ApplyResources(this.menuItem_Actions, "menuItem_Actions");
            this.menuItem_Actions.DropDownClosed += new System.EventHandler(this.menuItem_Actions_DropDownClosed);
            this.menuItem_Actions.DropDownOpening += new System.EventHandler(this.menuItem_Actions_DropDownOpening);
            this.menuItem_Actions_Reply.Name = "menuItem_Actions_Reply";
            resources.ApplyResources(this.menuItem_Actions_Reply, "menuItem_Actions_Reply");
            this.menuItem_Actions_Reply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Actions_Reply_ReplyWithAI,
            this.menuItem_Actions_Reply_ReplyWithQuickText});
            this.menuItem_Actions_Reply.Tag = "mail";
            this.menuItem_Actions_Reply.Click += new System.EventHandler(this.menuItem_Actions_Reply_Click);
            this.menuItem_Actions_Reply_ReplyWithAI.Name = "menuItem_Actions_Reply_ReplyWithAI";
            resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI, "menuItem_Actions_Reply_ReplyWithAI");
            this.menuItem_Actions_Reply_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Actions_Reply_ReplyWithAI_Reply,
            this.menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt,
            this.menuItem_Actions_Reply_ReplyWithAI_ThankYou,
            this.menuItem_Actions_Reply_ReplyWithAI_NotInterested,
            this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore,
            this.menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse});
            this.menuItem_Actions_Reply_ReplyWithAI.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
            this.menuItem_Actions_Reply_ReplyWithAI.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
            this.menuItem_Actions_Reply_ReplyWithAI_Reply.Name = "menuItem_Actions_Reply_ReplyWithAI_Reply";
            resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_Reply, "menuItem_Actions_Reply_ReplyWithAI_Reply");
            this.menuItem_Actions_Reply_ReplyWithAI_Reply.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
            this.menuItem_Actions_Reply_ReplyWithAI_Reply.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
            this.menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt";
            resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt, "menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt");
        }
    }
}
