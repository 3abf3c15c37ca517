namespace RenriVel.UI.Controls
{
    public partial class controlConversations
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlConversations));
            menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(components);
            menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_ReplyToAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Forward1 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_ForwardAsAttachment = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_ForwardAsOriginal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_Flag = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MarkAsRead = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MarkAsUnread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            menuItem_Context_Snooze = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Snooze_LaterToday = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Snooze_Tomorrow = new System.Windows.Forms.ToolStripMenuItem();
            menuItem_Context_Snooze_LaterThisWeek = new System.Windows.Forms.ToolStripMenuItem();
            menuItem_Context_Snooze_ThisWeekend = new System.Windows.Forms.ToolStripMenuItem();
            menuItem_Context_Snooze_NextWeek = new System.Windows.Forms.ToolStripMenuItem();
            menuItem_Context_Snooze_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_Snooze_PickDateAndTime = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Snooze_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_Snooze_Unsnooze = new System.Windows.Forms.ToolStripMenuItem();
            menuItem_Context_WatchForReply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenReplied = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_WatchForReply_StopWatching = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk_MoveAndBlacklistEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk_MoveAndBlacklistDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToInbox_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToInbox_MoveAndRemoveEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToInbox_MoveAndRemoveDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_MoveToArchive = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator_BlackList = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_BlackListSender = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_BlackListSenderDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_CreateMeetingFromMessage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_CreateTaskFromMessage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_DownloadSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator9 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_CreateRuleSender = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_SenderAsSpam = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Separator10 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_Context_Export = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Export_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_Context_Export_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuStripNoDataLocationContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(components);
            menuItem_NoDataLocationContext_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuStripContextGroupHeader = new RenriVel.Common.UI.Controls.ContextMenuStripEx(components);
            menuItem_GroupHeader_CollapseAllGroups = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_ExpandAllGroups = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_OpenItems = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_ReplyAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Forward_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Forward_ForwardAsAttachment = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Forward_ForwardAsOriginal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_Flag = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MarkAsRead = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MarkAsUnread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            menuItem_GroupHeader_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator5 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToJunk_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToInbox_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_MoveToArchive = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator_BlackList = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_BlackListSender = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_BlackListSenderDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_DownloadSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator9 = new System.Windows.Forms.ToolStripSeparator();
            menuItem_GroupHeader_ExportList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_ExportList_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            menuItem_GroupHeader_ExportList_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            conversationPopup = new RenriVel.UI.Controls.ControlAnimatedPopUp();
            menuStripContext.SuspendLayout();
            menuStripNoDataLocationContext.SuspendLayout();
            menuStripContextGroupHeader.SuspendLayout();
            SuspendLayout();
            // 
            // contextMenuMessages
            // 
            menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Open, menuItem_Context_Separator1, menuItem_Context_Reply, menuItem_Context_ReplyToAll, menuItem_Context_Forward, menuItem_Context_Separator2, menuItem_Context_Flag, menuItem_Context_MarkAsRead, menuItem_Context_MarkAsUnread, menuItem_Context_Tag, menuItem_Context_Snooze, menuItem_Context_WatchForReply, menuItem_Context_Separator3, menuItem_Context_SaveAs, menuItem_Context_Delete, menuItem_Context_Separator4, menuItem_Context_CopyToFolder, menuItem_Context_MoveToFolder, menuItem_Context_MoveToJunk, menuItem_Context_MoveToInbox, menuItem_Context_MoveToArchive, menuItem_Context_Separator_BlackList, menuItem_Context_BlackListSender, menuItem_Context_BlackListSenderDomain, menuItem_Context_Separator6, menuItem_Context_Print, menuItem_Context_Separator7, menuItem_Context_CreateMeetingFromMessage, menuItem_Context_CreateTaskFromMessage, menuItem_Context_Separator8, menuItem_Context_DownloadSelected, menuItem_Context_Separator9, menuItem_Context_CreateRuleSender, menuItem_Context_SenderAsSpam, menuItem_Context_Separator10, menuItem_Context_Export });
            menuStripContext.Name = "contextMenuMessages";
            resources.ApplyResources(menuStripContext, "menuStripContext");
            menuStripContext.Opening += contextMenuMessages_Opening;
            // 
            // menuItem_Context_Open
            // 
            menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(menuItem_Context_Open, "menuItem_Context_Open");
            menuItem_Context_Open.Click += menuOpen_Click;
            // 
            // menuItem_Context_Separator1
            // 
            menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(menuItem_Context_Separator1, "menuItem_Context_Separator1");
            // 
            // menuItem_Context_Reply
            // 
            menuItem_Context_Reply.Name = "menuItem_Context_Reply";
            resources.ApplyResources(menuItem_Context_Reply, "menuItem_Context_Reply");
            menuItem_Context_Reply.Click += menuReply_Click;
            // 
            // menuItem_Context_ReplyToAll
            // 
            menuItem_Context_ReplyToAll.Name = "menuItem_Context_ReplyToAll";
            resources.ApplyResources(menuItem_Context_ReplyToAll, "menuItem_Context_ReplyToAll");
            menuItem_Context_ReplyToAll.Click += menuItem_Context_ReplyToAll_Click;
            // 
            // menuItem_Context_Forward
            // 
            menuItem_Context_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Forward1, menuItem_Context_ForwardAsAttachment, menuItem_Context_ForwardAsOriginal });
            menuItem_Context_Forward.Name = "menuItem_Context_Forward";
            resources.ApplyResources(menuItem_Context_Forward, "menuItem_Context_Forward");
            menuItem_Context_Forward.Click += menuForward_Click;
            // 
            // menuItem_Context_Forward1
            // 
            menuItem_Context_Forward1.Name = "menuItem_Context_Forward1";
            resources.ApplyResources(menuItem_Context_Forward1, "menuItem_Context_Forward1");
            menuItem_Context_Forward1.Click += menuForward_Forward_Click;
            // 
            // menuItem_Context_ForwardAsAttachment
            // 
            menuItem_Context_ForwardAsAttachment.Name = "menuItem_Context_ForwardAsAttachment";
            resources.ApplyResources(menuItem_Context_ForwardAsAttachment, "menuItem_Context_ForwardAsAttachment");
            menuItem_Context_ForwardAsAttachment.Click += menuItem_Context_ForwardAsAttachment_Click;
            // 
            // menuItem_Context_ForwardAsOriginal
            // 
            menuItem_Context_ForwardAsOriginal.Name = "menuItem_Context_ForwardAsOriginal";
            resources.ApplyResources(menuItem_Context_ForwardAsOriginal, "menuItem_Context_ForwardAsOriginal");
            menuItem_Context_ForwardAsOriginal.Click += menuItem_Context_ForwardAsOriginal_Click;
            // 
            // menuItem_Context_Separator2
            // 
            menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_Flag
            // 
            menuItem_Context_Flag.Name = "menuItem_Context_Flag";
            resources.ApplyResources(menuItem_Context_Flag, "menuItem_Context_Flag");
            menuItem_Context_Flag.Click += menuFlag_Click;
            // 
            // menuItem_Context_MarkAsRead
            // 
            menuItem_Context_MarkAsRead.Name = "menuItem_Context_MarkAsRead";
            resources.ApplyResources(menuItem_Context_MarkAsRead, "menuItem_Context_MarkAsRead");
            menuItem_Context_MarkAsRead.Click += menuMarkAsRead_Click;
            // 
            // menuItem_Context_MarkAsUnread
            // 
            menuItem_Context_MarkAsUnread.Name = "menuItem_Context_MarkAsUnread";
            resources.ApplyResources(menuItem_Context_MarkAsUnread, "menuItem_Context_MarkAsUnread");
            menuItem_Context_MarkAsUnread.Click += menuMarkAsUnread_Click;
            // 
            // menuItem_Context_Tag
            // 
            menuItem_Context_Tag.Name = "menuItem_Context_Tag";
            resources.ApplyResources(menuItem_Context_Tag, "menuItem_Context_Tag");
            menuItem_Context_Tag.UseActiveItems = false;
            // 
            // menuItem_Context_Snooze
            // 
            menuItem_Context_Snooze.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Snooze_LaterToday, menuItem_Context_Snooze_Tomorrow, menuItem_Context_Snooze_LaterThisWeek, menuItem_Context_Snooze_ThisWeekend, menuItem_Context_Snooze_NextWeek, menuItem_Context_Snooze_Separator1, menuItem_Context_Snooze_PickDateAndTime, menuItem_Context_Snooze_Separator2, menuItem_Context_Snooze_Unsnooze });
            menuItem_Context_Snooze.Name = "menuItem_Context_Snooze";
            resources.ApplyResources(menuItem_Context_Snooze, "menuItem_Context_Snooze");
            menuItem_Context_Snooze.DropDownOpening += menuItem_Context_Snooze_DropDownOpening;
            // 
            // menuItem_Context_Snooze_LaterToday
            // 
            menuItem_Context_Snooze_LaterToday.Name = "menuItem_Context_Snooze_LaterToday";
            resources.ApplyResources(menuItem_Context_Snooze_LaterToday, "menuItem_Context_Snooze_LaterToday");
            menuItem_Context_Snooze_LaterToday.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_Tomorrow
            // 
            menuItem_Context_Snooze_Tomorrow.Name = "menuItem_Context_Snooze_Tomorrow";
            resources.ApplyResources(menuItem_Context_Snooze_Tomorrow, "menuItem_Context_Snooze_Tomorrow");
            menuItem_Context_Snooze_Tomorrow.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_LaterThisWeek
            // 
            menuItem_Context_Snooze_LaterThisWeek.Name = "menuItem_Context_Snooze_LaterThisWeek";
            resources.ApplyResources(menuItem_Context_Snooze_LaterThisWeek, "menuItem_Context_Snooze_LaterThisWeek");
            menuItem_Context_Snooze_LaterThisWeek.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_ThisWeekend
            // 
            menuItem_Context_Snooze_ThisWeekend.Name = "menuItem_Context_Snooze_ThisWeekend";
            resources.ApplyResources(menuItem_Context_Snooze_ThisWeekend, "menuItem_Context_Snooze_ThisWeekend");
            menuItem_Context_Snooze_ThisWeekend.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_NextWeek
            // 
            menuItem_Context_Snooze_NextWeek.Name = "menuItem_Context_Snooze_NextWeek";
            resources.ApplyResources(menuItem_Context_Snooze_NextWeek, "menuItem_Context_Snooze_NextWeek");
            menuItem_Context_Snooze_NextWeek.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_Separator1
            // 
            menuItem_Context_Snooze_Separator1.Name = "menuItem_Context_Snooze_Separator1";
            resources.ApplyResources(menuItem_Context_Snooze_Separator1, "menuItem_Context_Snooze_Separator1");
            // 
            // menuItem_Context_Snooze_PickDateAndTime
            // 
            menuItem_Context_Snooze_PickDateAndTime.Name = "menuItem_Context_Snooze_PickDateAndTime";
            resources.ApplyResources(menuItem_Context_Snooze_PickDateAndTime, "menuItem_Context_Snooze_PickDateAndTime");
            menuItem_Context_Snooze_PickDateAndTime.Click += menuItem_Context_Snooze_PickDateAndTime_Click;
            // 
            // menuItem_Context_Snooze_Separator2
            // 
            menuItem_Context_Snooze_Separator2.Name = "menuItem_Context_Snooze_Separator2";
            resources.ApplyResources(menuItem_Context_Snooze_Separator2, "menuItem_Context_Snooze_Separator2");
            // 
            // menuItem_Context_Snooze_Unsnooze
            // 
            menuItem_Context_Snooze_Unsnooze.Name = "menuItem_Context_Snooze_Unsnooze";
            resources.ApplyResources(menuItem_Context_Snooze_Unsnooze, "menuItem_Context_Snooze_Unsnooze");
            menuItem_Context_Snooze_Unsnooze.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_WatchForReply
            // 
            menuItem_Context_WatchForReply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_WatchForReply_NotifyWhenReplied, menuItem_Context_WatchForReply_NotifyWhenNotReplied, menuItem_Context_WatchForReply_Separator1, menuItem_Context_WatchForReply_StopWatching });
            menuItem_Context_WatchForReply.Name = "menuItem_Context_WatchForReply";
            resources.ApplyResources(menuItem_Context_WatchForReply, "menuItem_Context_WatchForReply");
            menuItem_Context_WatchForReply.DropDownOpening += menuItem_Context_WatchForReply_DropDownOpening;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenReplied
            // 
            menuItem_Context_WatchForReply_NotifyWhenReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenReplied";
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenReplied, "menuItem_Context_WatchForReply_NotifyWhenReplied");
            menuItem_Context_WatchForReply_NotifyWhenReplied.Click += menuItem_Context_WatchForReply_Click;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek, menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting, menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting, menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification, menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification });
            menuItem_Context_WatchForReply_NotifyWhenNotReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied";
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied, "menuItem_Context_WatchForReply_NotifyWhenNotReplied");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownOpening += menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes";
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In30Minutes;
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour";
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In1Hour;
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours";
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Hours;
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday";
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday;
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow";
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.Tomorrow;
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days";
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Days;
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek";
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.InAWeek;
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting";
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting");
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting
            // 
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting";
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification";
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Tag = Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.None;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification";
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification");
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Click += menuItem_Context_WatchForNotRepliedSetTime;
            // 
            // menuItem_Context_WatchForReply_Separator1
            // 
            menuItem_Context_WatchForReply_Separator1.Name = "menuItem_Context_WatchForReply_Separator1";
            resources.ApplyResources(menuItem_Context_WatchForReply_Separator1, "menuItem_Context_WatchForReply_Separator1");
            // 
            // menuItem_Context_WatchForReply_StopWatching
            // 
            menuItem_Context_WatchForReply_StopWatching.Name = "menuItem_Context_WatchForReply_StopWatching";
            resources.ApplyResources(menuItem_Context_WatchForReply_StopWatching, "menuItem_Context_WatchForReply_StopWatching");
            menuItem_Context_WatchForReply_StopWatching.Click += menuItem_Context_WatchForReply_StopWatching_Click;
            // 
            // menuItem_Context_Separator3
            // 
            menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(menuItem_Context_Separator3, "menuItem_Context_Separator3");
            // 
            // menuItem_Context_SaveAs
            // 
            menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
            resources.ApplyResources(menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
            menuItem_Context_SaveAs.Click += menuItem_Context_SaveAs_Click;
            // 
            // menuItem_Context_Delete
            // 
            menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(menuItem_Context_Delete, "menuItem_Context_Delete");
            menuItem_Context_Delete.Click += menuDelete_Click;
            // 
            // menuItem_Context_Separator4
            // 
            menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(menuItem_Context_Separator4, "menuItem_Context_Separator4");
            // 
            // menuItem_Context_CopyToFolder
            // 
            menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
            resources.ApplyResources(menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
            menuItem_Context_CopyToFolder.Click += menuCopy_Click;
            // 
            // menuItem_Context_MoveToFolder
            // 
            menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
            resources.ApplyResources(menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
            menuItem_Context_MoveToFolder.Click += menuMove_Click;
            // 
            // menuItem_Context_MoveToJunk
            // 
            menuItem_Context_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_MoveToJunk_MoveToJunk, menuItem_Context_MoveToJunk_MoveAndBlacklistEmail, menuItem_Context_MoveToJunk_MoveAndBlacklistDomain });
            menuItem_Context_MoveToJunk.Name = "menuItem_Context_MoveToJunk";
            resources.ApplyResources(menuItem_Context_MoveToJunk, "menuItem_Context_MoveToJunk");
            menuItem_Context_MoveToJunk.Click += menuItem_Context_MoveToJunk_Click;
            // 
            // menuItem_Context_MoveToJunk_MoveToJunk
            // 
            menuItem_Context_MoveToJunk_MoveToJunk.Name = "menuItem_Context_MoveToJunk_MoveToJunk";
            resources.ApplyResources(menuItem_Context_MoveToJunk_MoveToJunk, "menuItem_Context_MoveToJunk_MoveToJunk");
            menuItem_Context_MoveToJunk_MoveToJunk.Click += menuItem_Context_MoveToJunk_MoveToJunk_Click;
            // 
            // menuItem_Context_MoveToJunk_MoveAndBlacklistEmail
            // 
            menuItem_Context_MoveToJunk_MoveAndBlacklistEmail.Name = "menuItem_Context_MoveToJunk_MoveAndBlacklistEmail";
            resources.ApplyResources(menuItem_Context_MoveToJunk_MoveAndBlacklistEmail, "menuItem_Context_MoveToJunk_MoveAndBlacklistEmail");
            menuItem_Context_MoveToJunk_MoveAndBlacklistEmail.Click += menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click;
            // 
            // menuItem_Context_MoveToJunk_MoveAndBlacklistDomain
            // 
            menuItem_Context_MoveToJunk_MoveAndBlacklistDomain.Name = "menuItem_Context_MoveToJunk_MoveAndBlacklistDomain";
            resources.ApplyResources(menuItem_Context_MoveToJunk_MoveAndBlacklistDomain, "menuItem_Context_MoveToJunk_MoveAndBlacklistDomain");
            menuItem_Context_MoveToJunk_MoveAndBlacklistDomain.Click += menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click;
            // 
            // menuItem_Context_MoveToInbox
            // 
            menuItem_Context_MoveToInbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_MoveToInbox_MoveToInbox, menuItem_Context_MoveToInbox_MoveAndRemoveEmail, menuItem_Context_MoveToInbox_MoveAndRemoveDomain });
            menuItem_Context_MoveToInbox.Name = "menuItem_Context_MoveToInbox";
            resources.ApplyResources(menuItem_Context_MoveToInbox, "menuItem_Context_MoveToInbox");
            menuItem_Context_MoveToInbox.Click += menuItem_Context_MoveToInbox_Click;
            // 
            // menuItem_Context_MoveToInbox_MoveToInbox
            // 
            menuItem_Context_MoveToInbox_MoveToInbox.Name = "menuItem_Context_MoveToInbox_MoveToInbox";
            resources.ApplyResources(menuItem_Context_MoveToInbox_MoveToInbox, "menuItem_Context_MoveToInbox_MoveToInbox");
            menuItem_Context_MoveToInbox_MoveToInbox.Click += menuItem_Context_MoveToInbox_MoveToInbox_Click;
            // 
            // menuItem_Context_MoveToInbox_MoveAndRemoveEmail
            // 
            menuItem_Context_MoveToInbox_MoveAndRemoveEmail.Name = "menuItem_Context_MoveToInbox_MoveAndRemoveEmail";
            resources.ApplyResources(menuItem_Context_MoveToInbox_MoveAndRemoveEmail, "menuItem_Context_MoveToInbox_MoveAndRemoveEmail");
            menuItem_Context_MoveToInbox_MoveAndRemoveEmail.Click += menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click;
            // 
            // menuItem_Context_MoveToInbox_MoveAndRemoveDomain
            // 
            menuItem_Context_MoveToInbox_MoveAndRemoveDomain.Name = "menuItem_Context_MoveToInbox_MoveAndRemoveDomain";
            resources.ApplyResources(menuItem_Context_MoveToInbox_MoveAndRemoveDomain, "menuItem_Context_MoveToInbox_MoveAndRemoveDomain");
            menuItem_Context_MoveToInbox_MoveAndRemoveDomain.Click += menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click;
            // 
            // menuItem_Context_MoveToArchive
            // 
            menuItem_Context_MoveToArchive.Name = "menuItem_Context_MoveToArchive";
            resources.ApplyResources(menuItem_Context_MoveToArchive, "menuItem_Context_MoveToArchive");
            menuItem_Context_MoveToArchive.Click += menuItem_Context_MoveToArchive_Click;
            // 
            // menuItem_Context_Separator_BlackList
            // 
            menuItem_Context_Separator_BlackList.Name = "menuItem_Context_Separator_BlackList";
            resources.ApplyResources(menuItem_Context_Separator_BlackList, "menuItem_Context_Separator_BlackList");
            // 
            // menuItem_Context_BlackListSender
            // 
            menuItem_Context_BlackListSender.Name = "menuItem_Context_BlackListSender";
            resources.ApplyResources(menuItem_Context_BlackListSender, "menuItem_Context_BlackListSender");
            menuItem_Context_BlackListSender.Click += menuItem_Context_BlackListSender_Click;
            // 
            // menuItem_Context_BlackListSenderDomain
            // 
            menuItem_Context_BlackListSenderDomain.Name = "menuItem_Context_BlackListSenderDomain";
            resources.ApplyResources(menuItem_Context_BlackListSenderDomain, "menuItem_Context_BlackListSenderDomain");
            menuItem_Context_BlackListSenderDomain.Click += menuItem_Context_BlacListSenderDomain_Click;
            // 
            // menuItem_Context_Separator6
            // 
            menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            resources.ApplyResources(menuItem_Context_Separator6, "menuItem_Context_Separator6");
            // 
            // menuItem_Context_Print
            // 
            menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(menuItem_Context_Print, "menuItem_Context_Print");
            menuItem_Context_Print.Click += menuPrint_Click;
            // 
            // menuItem_Context_Separator7
            // 
            menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
            resources.ApplyResources(menuItem_Context_Separator7, "menuItem_Context_Separator7");
            // 
            // menuItem_Context_CreateMeetingFromMessage
            // 
            menuItem_Context_CreateMeetingFromMessage.Name = "menuItem_Context_CreateMeetingFromMessage";
            resources.ApplyResources(menuItem_Context_CreateMeetingFromMessage, "menuItem_Context_CreateMeetingFromMessage");
            menuItem_Context_CreateMeetingFromMessage.Click += menuItem_Context_CreateMeetingFromMessage_Click;
            // 
            // menuItem_Context_CreateTaskFromMessage
            // 
            menuItem_Context_CreateTaskFromMessage.Name = "menuItem_Context_CreateTaskFromMessage";
            resources.ApplyResources(menuItem_Context_CreateTaskFromMessage, "menuItem_Context_CreateTaskFromMessage");
            menuItem_Context_CreateTaskFromMessage.Click += menuItem_Context_CreateTaskFromMessage_Click;
            // 
            // menuItem_Context_Separator8
            // 
            menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
            resources.ApplyResources(menuItem_Context_Separator8, "menuItem_Context_Separator8");
            // 
            // menuItem_Context_DownloadSelected
            // 
            menuItem_Context_DownloadSelected.Name = "menuItem_Context_DownloadSelected";
            resources.ApplyResources(menuItem_Context_DownloadSelected, "menuItem_Context_DownloadSelected");
            menuItem_Context_DownloadSelected.Click += menuItem_Context_DownloadSelected_Click;
            // 
            // menuItem_Context_Separator9
            // 
            menuItem_Context_Separator9.Name = "menuItem_Context_Separator9";
            resources.ApplyResources(menuItem_Context_Separator9, "menuItem_Context_Separator9");
            // 
            // menuItem_Context_CreateRuleSender
            // 
            menuItem_Context_CreateRuleSender.Name = "menuItem_Context_CreateRuleSender";
            resources.ApplyResources(menuItem_Context_CreateRuleSender, "menuItem_Context_CreateRuleSender");
            menuItem_Context_CreateRuleSender.Click += menuItem_Context_CreateRuleSender_Click;
            // 
            // menuItem_Context_SenderAsSpam
            // 
            menuItem_Context_SenderAsSpam.Name = "menuItem_Context_SenderAsSpam";
            resources.ApplyResources(menuItem_Context_SenderAsSpam, "menuItem_Context_SenderAsSpam");
            menuItem_Context_SenderAsSpam.Click += menuItem_Context_SenderAsSpam_Click;
            // 
            // menuItem_Context_Separator10
            // 
            menuItem_Context_Separator10.Name = "menuItem_Context_Separator10";
            resources.ApplyResources(menuItem_Context_Separator10, "menuItem_Context_Separator10");
            // 
            // menuItem_Context_Export
            // 
            menuItem_Context_Export.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            menuItem_Context_Export.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Export_ExportToCSV, menuItem_Context_Export_ExportToHTML });
            menuItem_Context_Export.Name = "menuItem_Context_Export";
            resources.ApplyResources(menuItem_Context_Export, "menuItem_Context_Export");
            // 
            // menuItem_Context_Export_ExportToCSV
            // 
            menuItem_Context_Export_ExportToCSV.Name = "menuItem_Context_Export_ExportToCSV";
            resources.ApplyResources(menuItem_Context_Export_ExportToCSV, "menuItem_Context_Export_ExportToCSV");
            menuItem_Context_Export_ExportToCSV.Click += menuItem_Context_Export_ExportToCSV_Click;
            // 
            // menuItem_Context_Export_ExportToHTML
            // 
            menuItem_Context_Export_ExportToHTML.Name = "menuItem_Context_Export_ExportToHTML";
            resources.ApplyResources(menuItem_Context_Export_ExportToHTML, "menuItem_Context_Export_ExportToHTML");
            menuItem_Context_Export_ExportToHTML.Click += menuItem_Context_Export_ExportToHTML_Click;
            // 
            // menuStripNoDataLocationContext
            // 
            menuStripNoDataLocationContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_NoDataLocationContext_Open });
            menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
            resources.ApplyResources(menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
            menuStripNoDataLocationContext.Opening += menuStripNoDataLocationContext_Opening_1;
            // 
            // menuItem_NoDataLocationContext_Open
            // 
            menuItem_NoDataLocationContext_Open.Name = "menuItem_NoDataLocationContext_Open";
            resources.ApplyResources(menuItem_NoDataLocationContext_Open, "menuItem_NoDataLocationContext_Open");
            menuItem_NoDataLocationContext_Open.Click += newToolStripMenuItem_Click;
            // 
            // menuStripContextGroupHeader
            // 
            menuStripContextGroupHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_GroupHeader_CollapseAllGroups, menuItem_GroupHeader_ExpandAllGroups, menuItem_GroupHeader_Separator1, menuItem_GroupHeader_OpenItems, menuItem_GroupHeader_Separator2, menuItem_GroupHeader_Reply, menuItem_GroupHeader_ReplyAll, menuItem_GroupHeader_Forward, menuItem_GroupHeader_Separator3, menuItem_GroupHeader_Flag, menuItem_GroupHeader_MarkAsRead, menuItem_GroupHeader_MarkAsUnread, menuItem_GroupHeader_Tag, menuItem_GroupHeader_Separator4, menuItem_GroupHeader_SaveAs, menuItem_GroupHeader_Delete, menuItem_GroupHeader_Separator5, menuItem_GroupHeader_MoveToJunk, menuItem_GroupHeader_MoveToInbox, menuItem_GroupHeader_MoveToArchive, menuItem_GroupHeader_Separator_BlackList, menuItem_GroupHeader_BlackListSender, menuItem_GroupHeader_BlackListSenderDomain, menuItem_GroupHeader_Separator6, menuItem_GroupHeader_MoveToFolder, menuItem_GroupHeader_CopyToFolder, menuItem_GroupHeader_Separator7, menuItem_GroupHeader_Print, menuItem_GroupHeader_Separator8, menuItem_GroupHeader_DownloadSelected, menuItem_GroupHeader_Separator9, menuItem_GroupHeader_ExportList });
            menuStripContextGroupHeader.Name = "contextMenuMessages";
            resources.ApplyResources(menuStripContextGroupHeader, "menuStripContextGroupHeader");
            menuStripContextGroupHeader.Opening += contextMenuMessages_Opening;
            // 
            // menuItem_GroupHeader_CollapseAllGroups
            // 
            menuItem_GroupHeader_CollapseAllGroups.Name = "menuItem_GroupHeader_CollapseAllGroups";
            resources.ApplyResources(menuItem_GroupHeader_CollapseAllGroups, "menuItem_GroupHeader_CollapseAllGroups");
            menuItem_GroupHeader_CollapseAllGroups.Click += toolStripGroupMenuItemCollapseAll_Click;
            // 
            // menuItem_GroupHeader_ExpandAllGroups
            // 
            menuItem_GroupHeader_ExpandAllGroups.Name = "menuItem_GroupHeader_ExpandAllGroups";
            resources.ApplyResources(menuItem_GroupHeader_ExpandAllGroups, "menuItem_GroupHeader_ExpandAllGroups");
            menuItem_GroupHeader_ExpandAllGroups.Click += toolStripGroupMenuItemExpandAll_Click;
            // 
            // menuItem_GroupHeader_Separator1
            // 
            menuItem_GroupHeader_Separator1.Name = "menuItem_GroupHeader_Separator1";
            resources.ApplyResources(menuItem_GroupHeader_Separator1, "menuItem_GroupHeader_Separator1");
            // 
            // menuItem_GroupHeader_OpenItems
            // 
            menuItem_GroupHeader_OpenItems.Name = "menuItem_GroupHeader_OpenItems";
            resources.ApplyResources(menuItem_GroupHeader_OpenItems, "menuItem_GroupHeader_OpenItems");
            menuItem_GroupHeader_OpenItems.Click += menuOpen_Click;
            // 
            // menuItem_GroupHeader_Separator2
            // 
            menuItem_GroupHeader_Separator2.Name = "menuItem_GroupHeader_Separator2";
            resources.ApplyResources(menuItem_GroupHeader_Separator2, "menuItem_GroupHeader_Separator2");
            // 
            // menuItem_GroupHeader_Reply
            // 
            menuItem_GroupHeader_Reply.Name = "menuItem_GroupHeader_Reply";
            resources.ApplyResources(menuItem_GroupHeader_Reply, "menuItem_GroupHeader_Reply");
            menuItem_GroupHeader_Reply.Click += menuReply_Click;
            // 
            // menuItem_GroupHeader_ReplyAll
            // 
            menuItem_GroupHeader_ReplyAll.Name = "menuItem_GroupHeader_ReplyAll";
            resources.ApplyResources(menuItem_GroupHeader_ReplyAll, "menuItem_GroupHeader_ReplyAll");
            menuItem_GroupHeader_ReplyAll.Click += menuItem_Context_ReplyToAll_Click;
            // 
            // menuItem_GroupHeader_Forward
            // 
            menuItem_GroupHeader_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_GroupHeader_Forward_Forward, menuItem_GroupHeader_Forward_ForwardAsAttachment, menuItem_GroupHeader_Forward_ForwardAsOriginal });
            menuItem_GroupHeader_Forward.Name = "menuItem_GroupHeader_Forward";
            resources.ApplyResources(menuItem_GroupHeader_Forward, "menuItem_GroupHeader_Forward");
            menuItem_GroupHeader_Forward.Click += menuForward_Click;
            // 
            // menuItem_GroupHeader_Forward_Forward
            // 
            menuItem_GroupHeader_Forward_Forward.Name = "menuItem_GroupHeader_Forward_Forward";
            resources.ApplyResources(menuItem_GroupHeader_Forward_Forward, "menuItem_GroupHeader_Forward_Forward");
            menuItem_GroupHeader_Forward_Forward.Click += menuForward_Forward_Click;
            // 
            // menuItem_GroupHeader_Forward_ForwardAsAttachment
            // 
            menuItem_GroupHeader_Forward_ForwardAsAttachment.Name = "menuItem_GroupHeader_Forward_ForwardAsAttachment";
            resources.ApplyResources(menuItem_GroupHeader_Forward_ForwardAsAttachment, "menuItem_GroupHeader_Forward_ForwardAsAttachment");
            menuItem_GroupHeader_Forward_ForwardAsAttachment.Click += menuItem_Context_ForwardAsAttachment_Click;
            // 
            // menuItem_GroupHeader_Forward_ForwardAsOriginal
            // 
            menuItem_GroupHeader_Forward_ForwardAsOriginal.Name = "menuItem_GroupHeader_Forward_ForwardAsOriginal";
            resources.ApplyResources(menuItem_GroupHeader_Forward_ForwardAsOriginal, "menuItem_GroupHeader_Forward_ForwardAsOriginal");
            menuItem_GroupHeader_Forward_ForwardAsOriginal.Click += menuItem_Context_ForwardAsOriginal_Click;
            // 
            // menuItem_GroupHeader_Separator3
            // 
            menuItem_GroupHeader_Separator3.Name = "menuItem_GroupHeader_Separator3";
            resources.ApplyResources(menuItem_GroupHeader_Separator3, "menuItem_GroupHeader_Separator3");
            // 
            // menuItem_GroupHeader_Flag
            // 
            menuItem_GroupHeader_Flag.Name = "menuItem_GroupHeader_Flag";
            resources.ApplyResources(menuItem_GroupHeader_Flag, "menuItem_GroupHeader_Flag");
            menuItem_GroupHeader_Flag.Click += menuFlag_Click;
            // 
            // menuItem_GroupHeader_MarkAsRead
            // 
            menuItem_GroupHeader_MarkAsRead.Name = "menuItem_GroupHeader_MarkAsRead";
            resources.ApplyResources(menuItem_GroupHeader_MarkAsRead, "menuItem_GroupHeader_MarkAsRead");
            menuItem_GroupHeader_MarkAsRead.Click += menuMarkAsRead_Click;
            // 
            // menuItem_GroupHeader_MarkAsUnread
            // 
            menuItem_GroupHeader_MarkAsUnread.Name = "menuItem_GroupHeader_MarkAsUnread";
            resources.ApplyResources(menuItem_GroupHeader_MarkAsUnread, "menuItem_GroupHeader_MarkAsUnread");
            menuItem_GroupHeader_MarkAsUnread.Click += menuMarkAsUnread_Click;
            // 
            // menuItem_GroupHeader_Tag
            // 
            menuItem_GroupHeader_Tag.Name = "menuItem_GroupHeader_Tag";
            resources.ApplyResources(menuItem_GroupHeader_Tag, "menuItem_GroupHeader_Tag");
            menuItem_GroupHeader_Tag.UseActiveItems = false;
            // 
            // menuItem_GroupHeader_Separator4
            // 
            menuItem_GroupHeader_Separator4.Name = "menuItem_GroupHeader_Separator4";
            resources.ApplyResources(menuItem_GroupHeader_Separator4, "menuItem_GroupHeader_Separator4");
            // 
            // menuItem_GroupHeader_SaveAs
            // 
            menuItem_GroupHeader_SaveAs.Name = "menuItem_GroupHeader_SaveAs";
            resources.ApplyResources(menuItem_GroupHeader_SaveAs, "menuItem_GroupHeader_SaveAs");
            menuItem_GroupHeader_SaveAs.Click += menuItem_Context_SaveAs_Click;
            // 
            // menuItem_GroupHeader_Delete
            // 
            menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
            resources.ApplyResources(menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
            menuItem_GroupHeader_Delete.Click += menuDelete_Click;
            // 
            // menuItem_GroupHeader_Separator5
            // 
            menuItem_GroupHeader_Separator5.Name = "menuItem_GroupHeader_Separator5";
            resources.ApplyResources(menuItem_GroupHeader_Separator5, "menuItem_GroupHeader_Separator5");
            // 
            // menuItem_GroupHeader_MoveToJunk
            // 
            menuItem_GroupHeader_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_GroupHeader_MoveToJunk_MoveToJunk, menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail, menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain });
            menuItem_GroupHeader_MoveToJunk.Name = "menuItem_GroupHeader_MoveToJunk";
            resources.ApplyResources(menuItem_GroupHeader_MoveToJunk, "menuItem_GroupHeader_MoveToJunk");
            menuItem_GroupHeader_MoveToJunk.Click += menuItem_Context_MoveToJunk_Click;
            // 
            // menuItem_GroupHeader_MoveToJunk_MoveToJunk
            // 
            menuItem_GroupHeader_MoveToJunk_MoveToJunk.Name = "menuItem_GroupHeader_MoveToJunk_MoveToJunk";
            resources.ApplyResources(menuItem_GroupHeader_MoveToJunk_MoveToJunk, "menuItem_GroupHeader_MoveToJunk_MoveToJunk");
            menuItem_GroupHeader_MoveToJunk_MoveToJunk.Click += menuItem_Context_MoveToJunk_MoveToJunk_Click;
            // 
            // menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail
            // 
            menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail.Name = "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail";
            resources.ApplyResources(menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail, "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail");
            menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail.Click += menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click;
            // 
            // menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain
            // 
            menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain.Name = "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain";
            resources.ApplyResources(menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain, "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain");
            menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain.Click += menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click;
            // 
            // menuItem_GroupHeader_MoveToInbox
            // 
            menuItem_GroupHeader_MoveToInbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_GroupHeader_MoveToInbox_MoveToInbox, menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail, menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain });
            menuItem_GroupHeader_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox";
            resources.ApplyResources(menuItem_GroupHeader_MoveToInbox, "menuItem_GroupHeader_MoveToInbox");
            menuItem_GroupHeader_MoveToInbox.Click += menuItem_Context_MoveToInbox_Click;
            // 
            // menuItem_GroupHeader_MoveToInbox_MoveToInbox
            // 
            menuItem_GroupHeader_MoveToInbox_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox_MoveToInbox";
            resources.ApplyResources(menuItem_GroupHeader_MoveToInbox_MoveToInbox, "menuItem_GroupHeader_MoveToInbox_MoveToInbox");
            menuItem_GroupHeader_MoveToInbox_MoveToInbox.Click += menuItem_Context_MoveToInbox_MoveToInbox_Click;
            // 
            // menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail
            // 
            menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail.Name = "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail";
            resources.ApplyResources(menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail, "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail");
            menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail.Click += menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click;
            // 
            // menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain
            // 
            menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain.Name = "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain";
            resources.ApplyResources(menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain, "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain");
            menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain.Click += menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click;
            // 
            // menuItem_GroupHeader_MoveToArchive
            // 
            menuItem_GroupHeader_MoveToArchive.Name = "menuItem_GroupHeader_MoveToArchive";
            resources.ApplyResources(menuItem_GroupHeader_MoveToArchive, "menuItem_GroupHeader_MoveToArchive");
            menuItem_GroupHeader_MoveToArchive.Click += menuItem_Context_MoveToArchive_Click;
            // 
            // menuItem_GroupHeader_Separator_BlackList
            // 
            menuItem_GroupHeader_Separator_BlackList.Name = "menuItem_GroupHeader_Separator_BlackList";
            resources.ApplyResources(menuItem_GroupHeader_Separator_BlackList, "menuItem_GroupHeader_Separator_BlackList");
            // 
            // menuItem_GroupHeader_BlackListSender
            // 
            menuItem_GroupHeader_BlackListSender.Name = "menuItem_GroupHeader_BlackListSender";
            resources.ApplyResources(menuItem_GroupHeader_BlackListSender, "menuItem_GroupHeader_BlackListSender");
            menuItem_GroupHeader_BlackListSender.Click += menuItem_GroupHeader_BlackListSender_Click;
            // 
            // menuItem_GroupHeader_BlackListSenderDomain
            // 
            menuItem_GroupHeader_BlackListSenderDomain.Name = "menuItem_GroupHeader_BlackListSenderDomain";
            resources.ApplyResources(menuItem_GroupHeader_BlackListSenderDomain, "menuItem_GroupHeader_BlackListSenderDomain");
            menuItem_GroupHeader_BlackListSenderDomain.Click += menuItem_GroupHeader_BlackListSenderDomain_Click;
            // 
            // menuItem_GroupHeader_Separator6
            // 
            menuItem_GroupHeader_Separator6.Name = "menuItem_GroupHeader_Separator6";
            resources.ApplyResources(menuItem_GroupHeader_Separator6, "menuItem_GroupHeader_Separator6");
            // 
            // menuItem_GroupHeader_MoveToFolder
            // 
            menuItem_GroupHeader_MoveToFolder.Name = "menuItem_GroupHeader_MoveToFolder";
            resources.ApplyResources(menuItem_GroupHeader_MoveToFolder, "menuItem_GroupHeader_MoveToFolder");
            menuItem_GroupHeader_MoveToFolder.Click += menuMove_Click;
            // 
            // menuItem_GroupHeader_CopyToFolder
            // 
            menuItem_GroupHeader_CopyToFolder.Name = "menuItem_GroupHeader_CopyToFolder";
            resources.ApplyResources(menuItem_GroupHeader_CopyToFolder, "menuItem_GroupHeader_CopyToFolder");
            menuItem_GroupHeader_CopyToFolder.Click += menuCopy_Click;
            // 
            // menuItem_GroupHeader_Separator7
            // 
            menuItem_GroupHeader_Separator7.Name = "menuItem_GroupHeader_Separator7";
            resources.ApplyResources(menuItem_GroupHeader_Separator7, "menuItem_GroupHeader_Separator7");
            // 
            // menuItem_GroupHeader_Print
            // 
            menuItem_GroupHeader_Print.Name = "menuItem_GroupHeader_Print";
            resources.ApplyResources(menuItem_GroupHeader_Print, "menuItem_GroupHeader_Print");
            menuItem_GroupHeader_Print.Click += menuPrint_Click;
            // 
            // menuItem_GroupHeader_Separator8
            // 
            menuItem_GroupHeader_Separator8.Name = "menuItem_GroupHeader_Separator8";
            resources.ApplyResources(menuItem_GroupHeader_Separator8, "menuItem_GroupHeader_Separator8");
            // 
            // menuItem_GroupHeader_DownloadSelected
            // 
            menuItem_GroupHeader_DownloadSelected.Name = "menuItem_GroupHeader_DownloadSelected";
            resources.ApplyResources(menuItem_GroupHeader_DownloadSelected, "menuItem_GroupHeader_DownloadSelected");
            menuItem_GroupHeader_DownloadSelected.Click += toolStripGroupMenuItemDownloadSelected_Click;
            // 
            // menuItem_GroupHeader_Separator9
            // 
            menuItem_GroupHeader_Separator9.Name = "menuItem_GroupHeader_Separator9";
            resources.ApplyResources(menuItem_GroupHeader_Separator9, "menuItem_GroupHeader_Separator9");
            // 
            // menuItem_GroupHeader_ExportList
            // 
            menuItem_GroupHeader_ExportList.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            menuItem_GroupHeader_ExportList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_GroupHeader_ExportList_ExportToCSV, menuItem_GroupHeader_ExportList_ExportToHTML });
            menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
            resources.ApplyResources(menuItem_GroupHeader_ExportList, "menuItem_GroupHeader_ExportList");
            // 
            // menuItem_GroupHeader_ExportList_ExportToCSV
            // 
            menuItem_GroupHeader_ExportList_ExportToCSV.BackColor = System.Drawing.SystemColors.Control;
            menuItem_GroupHeader_ExportList_ExportToCSV.Name = "menuItem_GroupHeader_ExportList_ExportToCSV";
            resources.ApplyResources(menuItem_GroupHeader_ExportList_ExportToCSV, "menuItem_GroupHeader_ExportList_ExportToCSV");
            menuItem_GroupHeader_ExportList_ExportToCSV.Click += toolStripGroupMenuItemExportToCSV_Click;
            // 
            // menuItem_GroupHeader_ExportList_ExportToHTML
            // 
            menuItem_GroupHeader_ExportList_ExportToHTML.Name = "menuItem_GroupHeader_ExportList_ExportToHTML";
            resources.ApplyResources(menuItem_GroupHeader_ExportList_ExportToHTML, "menuItem_GroupHeader_ExportList_ExportToHTML");
            menuItem_GroupHeader_ExportList_ExportToHTML.Click += toolStripGroupMenuItemExportToHTML_Click;
            // 
            // conversationPopup
            // 
            resources.ApplyResources(conversationPopup, "conversationPopup");
            conversationPopup.Name = "conversationPopup";
            // 
            // controlConversations
            // 
            AllowDrop = true;
            ContextMenuStrip = menuStripContext;
            Controls.Add(conversationPopup);
            resources.ApplyResources(this, "$this");
            GroupHeaderContextMenuStrip = menuStripContextGroupHeader;
            Name = "controlConversations";
            NoDataContextMenuStrip = menuStripNoDataLocationContext;
            DragDrop += controlMessages_DragDrop;
            Controls.SetChildIndex(conversationPopup, 0);
            menuStripContext.ResumeLayout(false);
            menuStripNoDataLocationContext.ResumeLayout(false);
            menuStripContextGroupHeader.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
