namespace RenriVel.UI.Controls.Mail
{
    public partial class controlConversations
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlConversations));
            this.menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_ThankYou = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_Never = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reply_ReplyWithQuickText = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyToAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_ThankYou = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll_ReplyWithQuickText = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Forward1 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ForwardAsAttachment = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ForwardAsOriginal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Resend = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Flag = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Pin = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MarkAsRead = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MarkAsUnread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            this.menuItem_Context_Classification = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Snooze = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Snooze_LaterToday = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Snooze_Tomorrow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Snooze_LaterThisWeek = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Snooze_ThisWeekend = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Snooze_NextWeek = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Snooze_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Snooze_PickDateAndTime = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Snooze_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Snooze_Unsnooze = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_WatchForReply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenReplied = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_WatchForReply_StopWatching = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToJunk_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToInbox_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MoveToArchive = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator_BlackList = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_BlackListSender = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_BlackListSenderDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_CreateMeetingFromMessage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CreateTaskFromMessage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CreateRuleFromMessage = new RenriVel.UI.Rules.RuleFromMessageToolStripItem();
            this.menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_EditNote = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_DownloadSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator9 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Separator10 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Export = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Export_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Export_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripNoDataLocationContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_NoDataLocationContext_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContextGroupHeader = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_GroupHeader_CollapseAllGroups = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_ExpandAllGroups = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_OpenItems = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_ReplyAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Forward_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Forward_ForwardAsAttachment = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Forward_ForwardAsOriginal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Forward_Resend = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_Flag = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MarkAsRead = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MarkAsUnread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            this.menuItem_GroupHeader_Classification = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToJunk_MoveToJunk = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToInbox_MoveToInbox = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_MoveToArchive = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator_BlackList = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_BlackListSender = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_BlackListSenderDomain = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_DownloadSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator9 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_ExportList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_ExportList_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_ExportList_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.conversationPopup = new ControlAnimatedPopUp();
            this.menuStripFilterContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Filter_FilterBy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_SeparatorTop = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Filter_Flagged = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_Unread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_WithAttachments = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_Encrypted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_Signed = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_TrackingPixel = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_Invitations = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_WithNote = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Filter_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory();
            this.menuItem_Context_Separator11 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Properties = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowMailHeader = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowMailSource = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContext.SuspendLayout();
            this.menuStripNoDataLocationContext.SuspendLayout();
            this.menuStripContextGroupHeader.SuspendLayout();
            this.menuStripFilterContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlDataGrid
            // 
            resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
            this.controlDataGrid.FilterContextMenuStrip = this.menuStripFilterContext;
            this.controlDataGrid.GroupHeaderContextMenuStrip = this.menuStripContextGroupHeader;
            this.controlDataGrid.NoDataContextMenuStrip = this.menuStripNoDataLocationContext;
            this.controlDataGrid.SubItemsContextMenuStrip = this.menuStripContext;
            // 
            // menuStripContext
            // 
            this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Open,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Reply,
            this.menuItem_Context_ReplyToAll,
            this.menuItem_Context_Forward,
            this.menuItem_Context_Resend,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_Flag,
            this.menuItem_Context_Pin,
            this.menuItem_Context_MarkAsRead,
            this.menuItem_Context_MarkAsUnread,
            this.menuItem_Context_Tag,
            this.menuItem_Context_Classification,
            this.menuItem_Context_Snooze,
            this.menuItem_Context_WatchForReply,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_MoveToJunk,
            this.menuItem_Context_MoveToInbox,
            this.menuItem_Context_MoveToArchive,
            this.menuItem_Context_Separator_BlackList,
            this.menuItem_Context_BlackListSender,
            this.menuItem_Context_BlackListSenderDomain,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_Print,
            this.menuItem_Context_Separator7,
            this.menuItem_Context_CreateMeetingFromMessage,
            this.menuItem_Context_CreateTaskFromMessage,
            this.menuItem_Context_CreateRuleFromMessage,
            this.menuItem_Context_EditNote,
            this.menuItem_Context_Separator8,
            this.menuItem_Context_DownloadSelected,
            this.menuItem_Context_Separator9,
            this.menuItem_Context_Separator10,
            this.menuItem_Context_Export,
            this.menuItem_Context_Separator11,
            this.menuItem_Context_Properties,
            this.menuItem_Context_ShowMailHeader,
            this.menuItem_Context_ShowMailSource});
            this.menuStripContext.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContext, "menuStripContext");
            this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuMessages_Opening);
            // 
            // menuItem_Context_Open
            // 
            this.menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
            this.menuItem_Context_Open.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuItem_Context_Separator1
            // 
            this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
            // 
            // menuItem_Context_Reply
            // 
            this.menuItem_Context_Reply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Reply_Reply,
            this.menuItem_Context_Reply_ReplyWithAI,
            this.menuItem_Context_Reply_ReplyWithQuickText});
            this.menuItem_Context_Reply.Name = "menuItem_Context_Reply";
            resources.ApplyResources(this.menuItem_Context_Reply, "menuItem_Context_Reply");
            this.menuItem_Context_Reply.Click += new System.EventHandler(this.menuReply_Click);
            // 
            // menuItem_Context_Reply_Reply
            // 
            this.menuItem_Context_Reply_Reply.Name = "menuItem_Context_Reply_Reply";
            resources.ApplyResources(this.menuItem_Context_Reply_Reply, "menuItem_Context_Reply_Reply");
            this.menuItem_Context_Reply_Reply.Click += new System.EventHandler(this.menuReply_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI
            // 
            this.menuItem_Context_Reply_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Reply_ReplyWithAI_Reply,
            this.menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt,
            this.menuItem_Context_Reply_ReplyWithAI_ThankYou,
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested,
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore,
            this.menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse});
            this.menuItem_Context_Reply_ReplyWithAI.Name = "menuItem_Context_Reply_ReplyWithAI";
            this.menuItem_Context_Reply_ReplyWithAI.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI, "menuItem_Context_Reply_ReplyWithAI");
            this.menuItem_Context_Reply_ReplyWithAI.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_Reply
            // 
            this.menuItem_Context_Reply_ReplyWithAI_Reply.Name = "menuItem_Context_Reply_ReplyWithAI_Reply";
            this.menuItem_Context_Reply_ReplyWithAI_Reply.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_Reply, "menuItem_Context_Reply_ReplyWithAI_Reply");
            this.menuItem_Context_Reply_ReplyWithAI_Reply.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt
            // 
            this.menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt";
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt, "menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt");
            this.menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithPrompt_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_ThankYou
            // 
            this.menuItem_Context_Reply_ReplyWithAI_ThankYou.Name = "menuItem_Context_Reply_ReplyWithAI_ThankYou";
            this.menuItem_Context_Reply_ReplyWithAI_ThankYou.Tag = RenriVel.Protocols.AI.ReplyWithAI.ThankYou;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_ThankYou, "menuItem_Context_Reply_ReplyWithAI_ThankYou");
            this.menuItem_Context_Reply_ReplyWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_TellMeMore
            // 
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested,
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure});
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore.Name = "menuItem_Context_Reply_ReplyWithAI_TellMeMore";
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_TellMeMore, "menuItem_Context_Reply_ReplyWithAI_TellMeMore");
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested
            // 
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested";
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested, "menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested");
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure
            // 
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure";
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreNotSure;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure, "menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure");
            this.menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_NotInterested
            // 
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime,
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_Never});
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested.Name = "menuItem_Context_Reply_ReplyWithAI_NotInterested";
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_NotInterested, "menuItem_Context_Reply_ReplyWithAI_NotInterested");
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime
            // 
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime";
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedMaybeNextTime;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime");
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_NotInterested_Never
            // 
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_Never.Name = "menuItem_Context_Reply_ReplyWithAI_NotInterested_Never";
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_Never.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_NotInterested_Never, "menuItem_Context_Reply_ReplyWithAI_NotInterested_Never");
            this.menuItem_Context_Reply_ReplyWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse
            // 
            this.menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse";
            this.menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse.Tag = RenriVel.Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse;
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse");
            this.menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_Context_Reply_ReplyWithAI_Click);
            // 
            // menuItem_Context_Reply_ReplyWithQuickText
            // 
            this.menuItem_Context_Reply_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            new System.Windows.Forms.ToolStripMenuItem("-")});
            this.menuItem_Context_Reply_ReplyWithQuickText.Name = "menuItem_Context_Reply_ReplyWithQuickText";
            resources.ApplyResources(this.menuItem_Context_Reply_ReplyWithQuickText, "menuItem_Context_Reply_ReplyWithQuickText");
            this.menuItem_Context_Reply_ReplyWithQuickText.DropDownOpening += new System.EventHandler(this.ReplyWithQuickTextsOpening);
            // 
            // menuItem_Context_ReplyToAll
            // 
            this.menuItem_Context_ReplyToAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ReplyAll_ReplyAll,
            this.menuItem_Context_ReplyAll_ReplyWithAI,
            this.menuItem_Context_ReplyAll_ReplyWithQuickText});
            this.menuItem_Context_ReplyToAll.Name = "menuItem_Context_ReplyToAll";
            resources.ApplyResources(this.menuItem_Context_ReplyToAll, "menuItem_Context_ReplyToAll");
            this.menuItem_Context_ReplyToAll.Click += new System.EventHandler(this.menuItem_Context_ReplyToAll_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyAll
            // 
            this.menuItem_Context_ReplyAll_ReplyAll.Name = "menuItem_Context_ReplyAll_ReplyAll";
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyAll, "menuItem_Context_ReplyAll_ReplyAll");
            this.menuItem_Context_ReplyAll_ReplyAll.Click += new System.EventHandler(this.menuItem_Context_ReplyToAll_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ReplyAll_ReplyWithAI_Reply,
            this.menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt,
            this.menuItem_Context_ReplyAll_ReplyWithAI_ThankYou,
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested,
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore,
            this.menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse});
            this.menuItem_Context_ReplyAll_ReplyWithAI.Name = "menuItem_Context_ReplyAll_ReplyWithAI";
            this.menuItem_Context_ReplyAll_ReplyWithAI.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI, "menuItem_Context_ReplyAll_ReplyWithAI");
            this.menuItem_Context_ReplyAll_ReplyWithAI.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_Reply
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_Reply.Name = "menuItem_Context_ReplyAll_ReplyWithAI_Reply";
            this.menuItem_Context_ReplyAll_ReplyWithAI_Reply.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_Reply, "menuItem_Context_ReplyAll_ReplyWithAI_Reply");
            this.menuItem_Context_ReplyAll_ReplyWithAI_Reply.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt";
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt, "menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt");
            this.menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithPrompt_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_ThankYou
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_ThankYou.Name = "menuItem_Context_ReplyAll_ReplyWithAI_ThankYou";
            this.menuItem_Context_ReplyAll_ReplyWithAI_ThankYou.Tag = RenriVel.Protocols.AI.ReplyWithAI.ThankYou;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_ThankYou, "menuItem_Context_ReplyAll_ReplyWithAI_ThankYou");
            this.menuItem_Context_ReplyAll_ReplyWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested,
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure});
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.Name = "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore";
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore, "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore");
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested";
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested, "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested");
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure";
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreNotSure;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure, "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure");
            this.menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_NotInterested
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime,
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never});
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.Name = "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested";
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested, "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested");
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime";
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedMaybeNextTime;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime");
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never.Name = "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never";
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never, "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never");
            this.menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse
            // 
            this.menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse";
            this.menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Tag = RenriVel.Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse;
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse");
            this.menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_ReplyWithAI_Click);
            // 
            // menuItem_Context_ReplyAll_ReplyWithQuickText
            // 
            this.menuItem_Context_ReplyAll_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            new System.Windows.Forms.ToolStripMenuItem("-")});
            this.menuItem_Context_ReplyAll_ReplyWithQuickText.Name = "menuItem_Context_ReplyAll_ReplyWithQuickText";
            resources.ApplyResources(this.menuItem_Context_ReplyAll_ReplyWithQuickText, "menuItem_Context_ReplyAll_ReplyWithQuickText");
            this.menuItem_Context_ReplyAll_ReplyWithQuickText.DropDownOpening += new System.EventHandler(this.ReplyAllWithQuickTextsOpening);
            // 
            // menuItem_Context_Forward
            // 
            this.menuItem_Context_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Forward1,
            this.menuItem_Context_ForwardAsAttachment,
            this.menuItem_Context_ForwardAsOriginal});
            this.menuItem_Context_Forward.Name = "menuItem_Context_Forward";
            resources.ApplyResources(this.menuItem_Context_Forward, "menuItem_Context_Forward");
            this.menuItem_Context_Forward.Click += new System.EventHandler(this.menuForward_Click);
            // 
            // menuItem_Context_Forward1
            // 
            this.menuItem_Context_Forward1.Name = "menuItem_Context_Forward1";
            resources.ApplyResources(this.menuItem_Context_Forward1, "menuItem_Context_Forward1");
            this.menuItem_Context_Forward1.Click += new System.EventHandler(this.menuForward_Forward_Click);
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
            // menuItem_Context_Resend
            // 
            this.menuItem_Context_Resend.Name = "menuItem_Context_Resend";
            resources.ApplyResources(this.menuItem_Context_Resend, "menuItem_Context_Resend");
            this.menuItem_Context_Resend.Click += new System.EventHandler(this.menuItem_Context_Resend_Click);
            // 
            // menuItem_Context_Separator2
            // 
            this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_Flag
            // 
            this.menuItem_Context_Flag.Name = "menuItem_Context_Flag";
            resources.ApplyResources(this.menuItem_Context_Flag, "menuItem_Context_Flag");
            this.menuItem_Context_Flag.Click += new System.EventHandler(this.menuFlag_Click);
            // 
            // menuItem_Context_Pin
            // 
            this.menuItem_Context_Pin.Name = "menuItem_Context_Pin";
            resources.ApplyResources(this.menuItem_Context_Pin, "menuItem_Context_Pin");
            this.menuItem_Context_Pin.Click += new System.EventHandler(this.menuPin_Click);
            // 
            // menuItem_Context_MarkAsRead
            // 
            this.menuItem_Context_MarkAsRead.Name = "menuItem_Context_MarkAsRead";
            resources.ApplyResources(this.menuItem_Context_MarkAsRead, "menuItem_Context_MarkAsRead");
            this.menuItem_Context_MarkAsRead.Click += new System.EventHandler(this.menuMarkAsRead_Click);
            // 
            // menuItem_Context_MarkAsUnread
            // 
            this.menuItem_Context_MarkAsUnread.Name = "menuItem_Context_MarkAsUnread";
            resources.ApplyResources(this.menuItem_Context_MarkAsUnread, "menuItem_Context_MarkAsUnread");
            this.menuItem_Context_MarkAsUnread.Click += new System.EventHandler(this.menuMarkAsUnread_Click);
            // 
            // menuItem_Context_Tag
            // 
            this.menuItem_Context_Tag.Name = "menuItem_Context_Tag";
            this.menuItem_Context_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.Mail;
            this.menuItem_Context_Tag.ShowCategoryTreeOnFirstUse = true;
            resources.ApplyResources(this.menuItem_Context_Tag, "menuItem_Context_Tag");
            this.menuItem_Context_Tag.UseActiveItems = false;
            // 
            // menuItem_Context_Classification
            // 
            this.menuItem_Context_Classification.Name = "menuItem_Context_Classification";
            resources.ApplyResources(this.menuItem_Context_Classification, "menuItem_Context_Classification");
            this.menuItem_Context_Classification.DropDownOpening += new System.EventHandler(this.menuItem_Context_Classification_DropDownOpening);
            this.menuItem_Context_Classification.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuItem_Context_Classification_DropDownItemClicked);
            // 
            // menuItem_Context_Snooze
            // 
            this.menuItem_Context_Snooze.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Snooze_LaterToday,
            this.menuItem_Context_Snooze_Tomorrow,
            this.menuItem_Context_Snooze_LaterThisWeek,
            this.menuItem_Context_Snooze_ThisWeekend,
            this.menuItem_Context_Snooze_NextWeek,
            this.menuItem_Context_Snooze_Separator1,
            this.menuItem_Context_Snooze_PickDateAndTime,
            this.menuItem_Context_Snooze_Separator2,
            this.menuItem_Context_Snooze_Unsnooze});
            this.menuItem_Context_Snooze.Name = "menuItem_Context_Snooze";
            resources.ApplyResources(this.menuItem_Context_Snooze, "menuItem_Context_Snooze");
            this.menuItem_Context_Snooze.DropDownOpening += new System.EventHandler(this.menuItem_Context_Snooze_DropDownOpening);
            // 
            // menuItem_Context_Snooze_LaterToday
            // 
            this.menuItem_Context_Snooze_LaterToday.Name = "menuItem_Context_Snooze_LaterToday";
            resources.ApplyResources(this.menuItem_Context_Snooze_LaterToday, "menuItem_Context_Snooze_LaterToday");
            this.menuItem_Context_Snooze_LaterToday.Click += new System.EventHandler(this.menuItem_Context_Snooze_Option_Click);
            // 
            // menuItem_Context_Snooze_Tomorrow
            // 
            this.menuItem_Context_Snooze_Tomorrow.Name = "menuItem_Context_Snooze_Tomorrow";
            resources.ApplyResources(this.menuItem_Context_Snooze_Tomorrow, "menuItem_Context_Snooze_Tomorrow");
            this.menuItem_Context_Snooze_Tomorrow.Click += new System.EventHandler(this.menuItem_Context_Snooze_Option_Click);
            // 
            // menuItem_Context_Snooze_LaterThisWeek
            // 
            this.menuItem_Context_Snooze_LaterThisWeek.Name = "menuItem_Context_Snooze_LaterThisWeek";
            resources.ApplyResources(this.menuItem_Context_Snooze_LaterThisWeek, "menuItem_Context_Snooze_LaterThisWeek");
            this.menuItem_Context_Snooze_LaterThisWeek.Click += new System.EventHandler(this.menuItem_Context_Snooze_Option_Click);
            // 
            // menuItem_Context_Snooze_ThisWeekend
            // 
            this.menuItem_Context_Snooze_ThisWeekend.Name = "menuItem_Context_Snooze_ThisWeekend";
            resources.ApplyResources(this.menuItem_Context_Snooze_ThisWeekend, "menuItem_Context_Snooze_ThisWeekend");
            this.menuItem_Context_Snooze_ThisWeekend.Click += new System.EventHandler(this.menuItem_Context_Snooze_Option_Click);
            // 
            // menuItem_Context_Snooze_NextWeek
            // 
            this.menuItem_Context_Snooze_NextWeek.Name = "menuItem_Context_Snooze_NextWeek";
            resources.ApplyResources(this.menuItem_Context_Snooze_NextWeek, "menuItem_Context_Snooze_NextWeek");
            this.menuItem_Context_Snooze_NextWeek.Click += new System.EventHandler(this.menuItem_Context_Snooze_Option_Click);
            // 
            // menuItem_Context_Snooze_Separator1
            // 
            this.menuItem_Context_Snooze_Separator1.Name = "menuItem_Context_Snooze_Separator1";
            resources.ApplyResources(this.menuItem_Context_Snooze_Separator1, "menuItem_Context_Snooze_Separator1");
            // 
            // menuItem_Context_Snooze_PickDateAndTime
            // 
            this.menuItem_Context_Snooze_PickDateAndTime.Name = "menuItem_Context_Snooze_PickDateAndTime";
            resources.ApplyResources(this.menuItem_Context_Snooze_PickDateAndTime, "menuItem_Context_Snooze_PickDateAndTime");
            this.menuItem_Context_Snooze_PickDateAndTime.Click += new System.EventHandler(this.menuItem_Context_Snooze_PickDateAndTime_Click);
            // 
            // menuItem_Context_Snooze_Separator2
            // 
            this.menuItem_Context_Snooze_Separator2.Name = "menuItem_Context_Snooze_Separator2";
            resources.ApplyResources(this.menuItem_Context_Snooze_Separator2, "menuItem_Context_Snooze_Separator2");
            // 
            // menuItem_Context_Snooze_Unsnooze
            // 
            this.menuItem_Context_Snooze_Unsnooze.Name = "menuItem_Context_Snooze_Unsnooze";
            resources.ApplyResources(this.menuItem_Context_Snooze_Unsnooze, "menuItem_Context_Snooze_Unsnooze");
            this.menuItem_Context_Snooze_Unsnooze.Click += new System.EventHandler(this.menuItem_Context_Snooze_Option_Click);
            // 
            // menuItem_Context_WatchForReply
            // 
            this.menuItem_Context_WatchForReply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_WatchForReply_NotifyWhenReplied,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied,
            this.menuItem_Context_WatchForReply_Separator1,
            this.menuItem_Context_WatchForReply_StopWatching});
            this.menuItem_Context_WatchForReply.Name = "menuItem_Context_WatchForReply";
            resources.ApplyResources(this.menuItem_Context_WatchForReply, "menuItem_Context_WatchForReply");
            this.menuItem_Context_WatchForReply.DropDownOpening += new System.EventHandler(this.menuItem_Context_WatchForReply_DropDownOpening);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenReplied
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenReplied";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenReplied, "menuItem_Context_WatchForReply_NotifyWhenReplied");
            this.menuItem_Context_WatchForReply_NotifyWhenReplied.Click += new System.EventHandler(this.menuItem_Context_WatchForReply_Click);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification,
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification});
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied, "menuItem_Context_WatchForReply_NotifyWhenNotReplied");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownOpening += new System.EventHandler(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes";
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In30Minutes;
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour";
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In1Hour;
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours";
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Hours;
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday";
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday;
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow";
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.Tomorrow;
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days";
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Days;
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek";
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.InAWeek;
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting");
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting
            // 
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting";
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.None;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification
            // 
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification");
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Click += new System.EventHandler(this.menuItem_Context_WatchForNotRepliedSetTime);
            // 
            // menuItem_Context_WatchForReply_Separator1
            // 
            this.menuItem_Context_WatchForReply_Separator1.Name = "menuItem_Context_WatchForReply_Separator1";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_Separator1, "menuItem_Context_WatchForReply_Separator1");
            // 
            // menuItem_Context_WatchForReply_StopWatching
            // 
            this.menuItem_Context_WatchForReply_StopWatching.Name = "menuItem_Context_WatchForReply_StopWatching";
            resources.ApplyResources(this.menuItem_Context_WatchForReply_StopWatching, "menuItem_Context_WatchForReply_StopWatching");
            this.menuItem_Context_WatchForReply_StopWatching.Click += new System.EventHandler(this.menuItem_Context_WatchForReply_StopWatching_Click);
            // 
            // menuItem_Context_Separator3
            // 
            this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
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
            this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // menuItem_Context_Separator4
            // 
            this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
            // 
            // menuItem_Context_CopyToFolder
            // 
            this.menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
            resources.ApplyResources(this.menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
            this.menuItem_Context_CopyToFolder.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // menuItem_Context_MoveToFolder
            // 
            this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
            resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
            this.menuItem_Context_MoveToFolder.Click += new System.EventHandler(this.menuMove_Click);
            // 
            // menuItem_Context_MoveToJunk
            // 
            this.menuItem_Context_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_MoveToJunk_MoveToJunk,
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail,
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain});
            this.menuItem_Context_MoveToJunk.Name = "menuItem_Context_MoveToJunk";
            resources.ApplyResources(this.menuItem_Context_MoveToJunk, "menuItem_Context_MoveToJunk");
            this.menuItem_Context_MoveToJunk.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_Click);
            // 
            // menuItem_Context_MoveToJunk_MoveToJunk
            // 
            this.menuItem_Context_MoveToJunk_MoveToJunk.Name = "menuItem_Context_MoveToJunk_MoveToJunk";
            resources.ApplyResources(this.menuItem_Context_MoveToJunk_MoveToJunk, "menuItem_Context_MoveToJunk_MoveToJunk");
            this.menuItem_Context_MoveToJunk_MoveToJunk.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_MoveToJunk_Click);
            // 
            // menuItem_Context_MoveToJunk_MoveAndBlacklistEmail
            // 
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail.Name = "menuItem_Context_MoveToJunk_MoveAndBlacklistEmail";
            resources.ApplyResources(this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail, "menuItem_Context_MoveToJunk_MoveAndBlacklistEmail");
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click);
            // 
            // menuItem_Context_MoveToJunk_MoveAndBlacklistDomain
            // 
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain.Name = "menuItem_Context_MoveToJunk_MoveAndBlacklistDomain";
            resources.ApplyResources(this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain, "menuItem_Context_MoveToJunk_MoveAndBlacklistDomain");
            this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click);
            // 
            // menuItem_Context_MoveToInbox
            // 
            this.menuItem_Context_MoveToInbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_MoveToInbox_MoveToInbox,
            this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail,
            this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain});
            this.menuItem_Context_MoveToInbox.Name = "menuItem_Context_MoveToInbox";
            resources.ApplyResources(this.menuItem_Context_MoveToInbox, "menuItem_Context_MoveToInbox");
            this.menuItem_Context_MoveToInbox.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_Click);
            // 
            // menuItem_Context_MoveToInbox_MoveToInbox
            // 
            this.menuItem_Context_MoveToInbox_MoveToInbox.Name = "menuItem_Context_MoveToInbox_MoveToInbox";
            resources.ApplyResources(this.menuItem_Context_MoveToInbox_MoveToInbox, "menuItem_Context_MoveToInbox_MoveToInbox");
            this.menuItem_Context_MoveToInbox_MoveToInbox.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_MoveToInbox_Click);
            // 
            // menuItem_Context_MoveToInbox_MoveAndRemoveEmail
            // 
            this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail.Name = "menuItem_Context_MoveToInbox_MoveAndRemoveEmail";
            resources.ApplyResources(this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail, "menuItem_Context_MoveToInbox_MoveAndRemoveEmail");
            this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click);
            // 
            // menuItem_Context_MoveToInbox_MoveAndRemoveDomain
            // 
            this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain.Name = "menuItem_Context_MoveToInbox_MoveAndRemoveDomain";
            resources.ApplyResources(this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain, "menuItem_Context_MoveToInbox_MoveAndRemoveDomain");
            this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click);
            // 
            // menuItem_Context_MoveToArchive
            // 
            this.menuItem_Context_MoveToArchive.Name = "menuItem_Context_MoveToArchive";
            resources.ApplyResources(this.menuItem_Context_MoveToArchive, "menuItem_Context_MoveToArchive");
            this.menuItem_Context_MoveToArchive.Click += new System.EventHandler(this.menuItem_Context_MoveToArchive_Click);
            // 
            // menuItem_Context_Separator_BlackList
            // 
            this.menuItem_Context_Separator_BlackList.Name = "menuItem_Context_Separator_BlackList";
            resources.ApplyResources(this.menuItem_Context_Separator_BlackList, "menuItem_Context_Separator_BlackList");
            // 
            // menuItem_Context_BlackListSender
            // 
            this.menuItem_Context_BlackListSender.Name = "menuItem_Context_BlackListSender";
            resources.ApplyResources(this.menuItem_Context_BlackListSender, "menuItem_Context_BlackListSender");
            this.menuItem_Context_BlackListSender.Click += new System.EventHandler(this.menuItem_Context_BlackListSender_Click);
            // 
            // menuItem_Context_BlackListSenderDomain
            // 
            this.menuItem_Context_BlackListSenderDomain.Name = "menuItem_Context_BlackListSenderDomain";
            resources.ApplyResources(this.menuItem_Context_BlackListSenderDomain, "menuItem_Context_BlackListSenderDomain");
            this.menuItem_Context_BlackListSenderDomain.Click += new System.EventHandler(this.menuItem_Context_BlacListSenderDomain_Click);
            // 
            // menuItem_Context_Separator6
            // 
            this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
            // 
            // menuItem_Context_Print
            // 
            this.menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
            this.menuItem_Context_Print.Click += new System.EventHandler(this.menuPrint_Click);
            // 
            // menuItem_Context_Separator7
            // 
            this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
            resources.ApplyResources(this.menuItem_Context_Separator7, "menuItem_Context_Separator7");
            // 
            // menuItem_Context_CreateMeetingFromMessage
            // 
            this.menuItem_Context_CreateMeetingFromMessage.Name = "menuItem_Context_CreateMeetingFromMessage";
            resources.ApplyResources(this.menuItem_Context_CreateMeetingFromMessage, "menuItem_Context_CreateMeetingFromMessage");
            this.menuItem_Context_CreateMeetingFromMessage.Click += new System.EventHandler(this.menuItem_Context_CreateMeetingFromMessage_Click);
            // 
            // menuItem_Context_CreateTaskFromMessage
            // 
            this.menuItem_Context_CreateTaskFromMessage.Name = "menuItem_Context_CreateTaskFromMessage";
            resources.ApplyResources(this.menuItem_Context_CreateTaskFromMessage, "menuItem_Context_CreateTaskFromMessage");
            this.menuItem_Context_CreateTaskFromMessage.Click += new System.EventHandler(this.menuItem_Context_CreateTaskFromMessage_Click);
            // 
            // menuItem_Context_CreateRuleFromMessage
            // 
            this.menuItem_Context_CreateRuleFromMessage.Name = "menuItem_Context_CreateRuleFromMessage";
            resources.ApplyResources(this.menuItem_Context_CreateRuleFromMessage, "menuItem_Context_CreateRuleFromMessage");
            // 
            // menuItem_Context_Separator8
            // 
            this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
            resources.ApplyResources(this.menuItem_Context_Separator8, "menuItem_Context_Separator8");
            // 
            // menuItem_Context_EditNote
            // 
            this.menuItem_Context_EditNote.Name = "menuItem_Context_EditNote";
            resources.ApplyResources(this.menuItem_Context_EditNote, "menuItem_Context_EditNote");
            this.menuItem_Context_EditNote.Click += new System.EventHandler(this.menuItem_Context_EditNote_Click);
            // 
            // menuItem_Context_DownloadSelected
            // 
            this.menuItem_Context_DownloadSelected.Name = "menuItem_Context_DownloadSelected";
            resources.ApplyResources(this.menuItem_Context_DownloadSelected, "menuItem_Context_DownloadSelected");
            this.menuItem_Context_DownloadSelected.Click += new System.EventHandler(this.menuItem_Context_DownloadSelected_Click);
            // 
            // menuItem_Context_Separator9
            // 
            this.menuItem_Context_Separator9.Name = "menuItem_Context_Separator9";
            resources.ApplyResources(this.menuItem_Context_Separator9, "menuItem_Context_Separator9");
            // 
            // menuItem_Context_Separator10
            // 
            this.menuItem_Context_Separator10.Name = "menuItem_Context_Separator10";
            resources.ApplyResources(this.menuItem_Context_Separator10, "menuItem_Context_Separator10");
            // 
            // menuItem_Context_Export
            // 
            this.menuItem_Context_Export.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Export_ExportToCSV,
            this.menuItem_Context_Export_ExportToHTML});
            this.menuItem_Context_Export.Name = "menuItem_Context_Export";
            resources.ApplyResources(this.menuItem_Context_Export, "menuItem_Context_Export");
            // 
            // menuItem_Context_Export_ExportToCSV
            // 
            this.menuItem_Context_Export_ExportToCSV.Name = "menuItem_Context_Export_ExportToCSV";
            resources.ApplyResources(this.menuItem_Context_Export_ExportToCSV, "menuItem_Context_Export_ExportToCSV");
            this.menuItem_Context_Export_ExportToCSV.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToCSV_Click);
            // 
            // menuItem_Context_Export_ExportToHTML
            // 
            this.menuItem_Context_Export_ExportToHTML.Name = "menuItem_Context_Export_ExportToHTML";
            resources.ApplyResources(this.menuItem_Context_Export_ExportToHTML, "menuItem_Context_Export_ExportToHTML");
            this.menuItem_Context_Export_ExportToHTML.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToHTML_Click);
            // 
            // menuItem_Context_Separator11
            // 
            this.menuItem_Context_Separator11.Name = "menuItem_Context_Separator11";
            resources.ApplyResources(this.menuItem_Context_Separator11, "menuItem_Context_Separator11");
            // 
            // menuItem_Context_Properties
            // 
            this.menuItem_Context_Properties.Name = "menuItem_Context_Properties";
            resources.ApplyResources(this.menuItem_Context_Properties, "menuItem_Context_Properties");
            this.menuItem_Context_Properties.Click += new System.EventHandler(this.menuItem_Context_Properties_Click);
            // 
            // menuItem_Context_ShowMailHeader
            // 
            this.menuItem_Context_ShowMailHeader.Name = "menuItem_Context_ShowMailHeader";
            resources.ApplyResources(this.menuItem_Context_ShowMailHeader, "menuItem_Context_ShowMailHeader");
            this.menuItem_Context_ShowMailHeader.Click += new System.EventHandler(this.menuItem_Context_ShowHeader_Click);
            // 
            // menuItem_Context_ShowMailSource
            // 
            this.menuItem_Context_ShowMailSource.Name = "menuItem_Context_ShowMailSource";
            resources.ApplyResources(this.menuItem_Context_ShowMailSource, "menuItem_Context_ShowMailSource");
            this.menuItem_Context_ShowMailSource.Click += new System.EventHandler(this.menuItem_Context_ShowSource_Click);
            // 
            // menuStripNoDataLocationContext
            // 
            this.menuStripNoDataLocationContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_NoDataLocationContext_Open});
            this.menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
            resources.ApplyResources(this.menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
            // 
            // menuItem_NoDataLocationContext_Open
            // 
            this.menuItem_NoDataLocationContext_Open.Name = "menuItem_NoDataLocationContext_Open";
            resources.ApplyResources(this.menuItem_NoDataLocationContext_Open, "menuItem_NoDataLocationContext_Open");
            this.menuItem_NoDataLocationContext_Open.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // menuStripContextGroupHeader
            // 
            this.menuStripContextGroupHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_CollapseAllGroups,
            this.menuItem_GroupHeader_ExpandAllGroups,
            this.menuItem_GroupHeader_Separator1,
            this.menuItem_GroupHeader_OpenItems,
            this.menuItem_GroupHeader_Separator2,
            this.menuItem_GroupHeader_Reply,
            this.menuItem_GroupHeader_ReplyAll,
            this.menuItem_GroupHeader_Forward,
            this.menuItem_GroupHeader_Forward_Resend,
            this.menuItem_GroupHeader_Separator3,
            this.menuItem_GroupHeader_Flag,
            this.menuItem_GroupHeader_MarkAsRead,
            this.menuItem_GroupHeader_MarkAsUnread,
            this.menuItem_GroupHeader_Tag,
            this.menuItem_GroupHeader_Classification,
            this.menuItem_GroupHeader_Separator4,
            this.menuItem_GroupHeader_SaveAs,
            this.menuItem_GroupHeader_Delete,
            this.menuItem_GroupHeader_Separator5,
            this.menuItem_GroupHeader_MoveToJunk,
            this.menuItem_GroupHeader_MoveToInbox,
            this.menuItem_GroupHeader_MoveToArchive,
            this.menuItem_GroupHeader_Separator_BlackList,
            this.menuItem_GroupHeader_BlackListSender,
            this.menuItem_GroupHeader_BlackListSenderDomain,
            this.menuItem_GroupHeader_Separator6,
            this.menuItem_GroupHeader_CopyToFolder,
            this.menuItem_GroupHeader_MoveToFolder,
            this.menuItem_GroupHeader_Separator7,
            this.menuItem_GroupHeader_Print,
            this.menuItem_GroupHeader_Separator8,
            this.menuItem_GroupHeader_DownloadSelected,
            this.menuItem_GroupHeader_Separator9,
            this.menuItem_GroupHeader_ExportList});
            this.menuStripContextGroupHeader.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContextGroupHeader, "menuStripContextGroupHeader");
            this.menuStripContextGroupHeader.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuMessages_Opening);
            // 
            // menuItem_GroupHeader_CollapseAllGroups
            // 
            this.menuItem_GroupHeader_CollapseAllGroups.Name = "menuItem_GroupHeader_CollapseAllGroups";
            resources.ApplyResources(this.menuItem_GroupHeader_CollapseAllGroups, "menuItem_GroupHeader_CollapseAllGroups");
            this.menuItem_GroupHeader_CollapseAllGroups.Click += new System.EventHandler(this.toolStripGroupMenuItemCollapseAll_Click);
            // 
            // menuItem_GroupHeader_ExpandAllGroups
            // 
            this.menuItem_GroupHeader_ExpandAllGroups.Name = "menuItem_GroupHeader_ExpandAllGroups";
            resources.ApplyResources(this.menuItem_GroupHeader_ExpandAllGroups, "menuItem_GroupHeader_ExpandAllGroups");
            this.menuItem_GroupHeader_ExpandAllGroups.Click += new System.EventHandler(this.toolStripGroupMenuItemExpandAll_Click);
            // 
            // menuItem_GroupHeader_Separator1
            // 
            this.menuItem_GroupHeader_Separator1.Name = "menuItem_GroupHeader_Separator1";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator1, "menuItem_GroupHeader_Separator1");
            // 
            // menuItem_GroupHeader_OpenItems
            // 
            this.menuItem_GroupHeader_OpenItems.Name = "menuItem_GroupHeader_OpenItems";
            resources.ApplyResources(this.menuItem_GroupHeader_OpenItems, "menuItem_GroupHeader_OpenItems");
            this.menuItem_GroupHeader_OpenItems.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuItem_GroupHeader_Separator2
            // 
            this.menuItem_GroupHeader_Separator2.Name = "menuItem_GroupHeader_Separator2";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator2, "menuItem_GroupHeader_Separator2");
            // 
            // menuItem_GroupHeader_Reply
            // 
            this.menuItem_GroupHeader_Reply.Name = "menuItem_GroupHeader_Reply";
            resources.ApplyResources(this.menuItem_GroupHeader_Reply, "menuItem_GroupHeader_Reply");
            this.menuItem_GroupHeader_Reply.Click += new System.EventHandler(this.menuReply_Click);
            // 
            // menuItem_GroupHeader_ReplyAll
            // 
            this.menuItem_GroupHeader_ReplyAll.Name = "menuItem_GroupHeader_ReplyAll";
            resources.ApplyResources(this.menuItem_GroupHeader_ReplyAll, "menuItem_GroupHeader_ReplyAll");
            this.menuItem_GroupHeader_ReplyAll.Click += new System.EventHandler(this.menuItem_Context_ReplyToAll_Click);
            // 
            // menuItem_GroupHeader_Forward
            // 
            this.menuItem_GroupHeader_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_Forward_Forward,
            this.menuItem_GroupHeader_Forward_ForwardAsAttachment,
            this.menuItem_GroupHeader_Forward_ForwardAsOriginal});
            this.menuItem_GroupHeader_Forward.Name = "menuItem_GroupHeader_Forward";
            resources.ApplyResources(this.menuItem_GroupHeader_Forward, "menuItem_GroupHeader_Forward");
            this.menuItem_GroupHeader_Forward.Click += new System.EventHandler(this.menuForward_Click);
            // 
            // menuItem_GroupHeader_Forward_Forward
            // 
            this.menuItem_GroupHeader_Forward_Forward.Name = "menuItem_GroupHeader_Forward_Forward";
            resources.ApplyResources(this.menuItem_GroupHeader_Forward_Forward, "menuItem_GroupHeader_Forward_Forward");
            this.menuItem_GroupHeader_Forward_Forward.Click += new System.EventHandler(this.menuForward_Forward_Click);
            // 
            // menuItem_GroupHeader_Forward_ForwardAsAttachment
            // 
            this.menuItem_GroupHeader_Forward_ForwardAsAttachment.Name = "menuItem_GroupHeader_Forward_ForwardAsAttachment";
            resources.ApplyResources(this.menuItem_GroupHeader_Forward_ForwardAsAttachment, "menuItem_GroupHeader_Forward_ForwardAsAttachment");
            this.menuItem_GroupHeader_Forward_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_Context_ForwardAsAttachment_Click);
            // 
            // menuItem_GroupHeader_Forward_ForwardAsOriginal
            // 
            this.menuItem_GroupHeader_Forward_ForwardAsOriginal.Name = "menuItem_GroupHeader_Forward_ForwardAsOriginal";
            resources.ApplyResources(this.menuItem_GroupHeader_Forward_ForwardAsOriginal, "menuItem_GroupHeader_Forward_ForwardAsOriginal");
            this.menuItem_GroupHeader_Forward_ForwardAsOriginal.Click += new System.EventHandler(this.menuItem_Context_ForwardAsOriginal_Click);
            // 
            // menuItem_GroupHeader_Forward_Resend
            // 
            this.menuItem_GroupHeader_Forward_Resend.Name = "menuItem_GroupHeader_Forward_Resend";
            resources.ApplyResources(this.menuItem_GroupHeader_Forward_Resend, "menuItem_GroupHeader_Forward_Resend");
            this.menuItem_GroupHeader_Forward_Resend.Click += new System.EventHandler(this.menuItem_Context_Resend_Click);
            // 
            // menuItem_GroupHeader_Separator3
            // 
            this.menuItem_GroupHeader_Separator3.Name = "menuItem_GroupHeader_Separator3";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator3, "menuItem_GroupHeader_Separator3");
            // 
            // menuItem_GroupHeader_Flag
            // 
            this.menuItem_GroupHeader_Flag.Name = "menuItem_GroupHeader_Flag";
            resources.ApplyResources(this.menuItem_GroupHeader_Flag, "menuItem_GroupHeader_Flag");
            this.menuItem_GroupHeader_Flag.Click += new System.EventHandler(this.menuFlag_Click);
            // 
            // menuItem_GroupHeader_MarkAsRead
            // 
            this.menuItem_GroupHeader_MarkAsRead.Name = "menuItem_GroupHeader_MarkAsRead";
            resources.ApplyResources(this.menuItem_GroupHeader_MarkAsRead, "menuItem_GroupHeader_MarkAsRead");
            this.menuItem_GroupHeader_MarkAsRead.Click += new System.EventHandler(this.menuMarkAsRead_Click);
            // 
            // menuItem_GroupHeader_MarkAsUnread
            // 
            this.menuItem_GroupHeader_MarkAsUnread.Name = "menuItem_GroupHeader_MarkAsUnread";
            resources.ApplyResources(this.menuItem_GroupHeader_MarkAsUnread, "menuItem_GroupHeader_MarkAsUnread");
            this.menuItem_GroupHeader_MarkAsUnread.Click += new System.EventHandler(this.menuMarkAsUnread_Click);
            // 
            // menuItem_GroupHeader_Tag
            // 
            this.menuItem_GroupHeader_Tag.Name = "menuItem_GroupHeader_Tag";
            this.menuItem_GroupHeader_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.Mail;
            this.menuItem_GroupHeader_Tag.ShowCategoryTreeOnFirstUse = true;
            resources.ApplyResources(this.menuItem_GroupHeader_Tag, "menuItem_GroupHeader_Tag");
            this.menuItem_GroupHeader_Tag.UseActiveItems = false;
            // 
            // menuItem_GroupHeader_Classification
            // 
            this.menuItem_GroupHeader_Classification.Name = "menuItem_GroupHeader_Classification";
            resources.ApplyResources(this.menuItem_GroupHeader_Classification, "menuItem_GroupHeader_Classification");
            this.menuItem_GroupHeader_Classification.DropDownOpening += new System.EventHandler(this.menuItem_Context_Classification_DropDownOpening);
            this.menuItem_GroupHeader_Classification.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuItem_Context_Classification_DropDownItemClicked);
            // 
            // menuItem_GroupHeader_Separator4
            // 
            this.menuItem_GroupHeader_Separator4.Name = "menuItem_GroupHeader_Separator4";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator4, "menuItem_GroupHeader_Separator4");
            // 
            // menuItem_GroupHeader_SaveAs
            // 
            this.menuItem_GroupHeader_SaveAs.Name = "menuItem_GroupHeader_SaveAs";
            resources.ApplyResources(this.menuItem_GroupHeader_SaveAs, "menuItem_GroupHeader_SaveAs");
            this.menuItem_GroupHeader_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
            // 
            // menuItem_GroupHeader_Delete
            // 
            this.menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
            resources.ApplyResources(this.menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
            this.menuItem_GroupHeader_Delete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // menuItem_GroupHeader_Separator5
            // 
            this.menuItem_GroupHeader_Separator5.Name = "menuItem_GroupHeader_Separator5";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator5, "menuItem_GroupHeader_Separator5");
            // 
            // menuItem_GroupHeader_MoveToJunk
            // 
            this.menuItem_GroupHeader_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_MoveToJunk_MoveToJunk,
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail,
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain});
            this.menuItem_GroupHeader_MoveToJunk.Name = "menuItem_GroupHeader_MoveToJunk";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk, "menuItem_GroupHeader_MoveToJunk");
            this.menuItem_GroupHeader_MoveToJunk.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_Click);
            // 
            // menuItem_GroupHeader_MoveToJunk_MoveToJunk
            // 
            this.menuItem_GroupHeader_MoveToJunk_MoveToJunk.Name = "menuItem_GroupHeader_MoveToJunk_MoveToJunk";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk_MoveToJunk, "menuItem_GroupHeader_MoveToJunk_MoveToJunk");
            this.menuItem_GroupHeader_MoveToJunk_MoveToJunk.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_MoveToJunk_Click);
            // 
            // menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail
            // 
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail.Name = "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail, "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail");
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click);
            // 
            // menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain
            // 
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain.Name = "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain, "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain");
            this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain.Click += new System.EventHandler(this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click);
            // 
            // menuItem_GroupHeader_MoveToInbox
            // 
            this.menuItem_GroupHeader_MoveToInbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_MoveToInbox_MoveToInbox,
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail,
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain});
            this.menuItem_GroupHeader_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox, "menuItem_GroupHeader_MoveToInbox");
            this.menuItem_GroupHeader_MoveToInbox.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_Click);
            // 
            // menuItem_GroupHeader_MoveToInbox_MoveToInbox
            // 
            this.menuItem_GroupHeader_MoveToInbox_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox_MoveToInbox";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox_MoveToInbox, "menuItem_GroupHeader_MoveToInbox_MoveToInbox");
            this.menuItem_GroupHeader_MoveToInbox_MoveToInbox.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_MoveToInbox_Click);
            // 
            // menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail
            // 
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail.Name = "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail, "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail");
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click);
            // 
            // menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain
            // 
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain.Name = "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain, "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain");
            this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain.Click += new System.EventHandler(this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click);
            // 
            // menuItem_GroupHeader_MoveToArchive
            // 
            this.menuItem_GroupHeader_MoveToArchive.Name = "menuItem_GroupHeader_MoveToArchive";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToArchive, "menuItem_GroupHeader_MoveToArchive");
            this.menuItem_GroupHeader_MoveToArchive.Click += new System.EventHandler(this.menuItem_Context_MoveToArchive_Click);
            // 
            // menuItem_GroupHeader_Separator_BlackList
            // 
            this.menuItem_GroupHeader_Separator_BlackList.Name = "menuItem_GroupHeader_Separator_BlackList";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator_BlackList, "menuItem_GroupHeader_Separator_BlackList");
            // 
            // menuItem_GroupHeader_BlackListSender
            // 
            this.menuItem_GroupHeader_BlackListSender.Name = "menuItem_GroupHeader_BlackListSender";
            resources.ApplyResources(this.menuItem_GroupHeader_BlackListSender, "menuItem_GroupHeader_BlackListSender");
            this.menuItem_GroupHeader_BlackListSender.Click += new System.EventHandler(this.menuItem_GroupHeader_BlackListSender_Click);
            // 
            // menuItem_GroupHeader_BlackListSenderDomain
            // 
            this.menuItem_GroupHeader_BlackListSenderDomain.Name = "menuItem_GroupHeader_BlackListSenderDomain";
            resources.ApplyResources(this.menuItem_GroupHeader_BlackListSenderDomain, "menuItem_GroupHeader_BlackListSenderDomain");
            this.menuItem_GroupHeader_BlackListSenderDomain.Click += new System.EventHandler(this.menuItem_GroupHeader_BlackListSenderDomain_Click);
            // 
            // menuItem_GroupHeader_Separator6
            // 
            this.menuItem_GroupHeader_Separator6.Name = "menuItem_GroupHeader_Separator6";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator6, "menuItem_GroupHeader_Separator6");
            // 
            // menuItem_GroupHeader_MoveToFolder
            // 
            this.menuItem_GroupHeader_MoveToFolder.Name = "menuItem_GroupHeader_MoveToFolder";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToFolder, "menuItem_GroupHeader_MoveToFolder");
            this.menuItem_GroupHeader_MoveToFolder.Click += new System.EventHandler(this.menuMove_Click);
            // 
            // menuItem_GroupHeader_CopyToFolder
            // 
            this.menuItem_GroupHeader_CopyToFolder.Name = "menuItem_GroupHeader_CopyToFolder";
            resources.ApplyResources(this.menuItem_GroupHeader_CopyToFolder, "menuItem_GroupHeader_CopyToFolder");
            this.menuItem_GroupHeader_CopyToFolder.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // menuItem_GroupHeader_Separator7
            // 
            this.menuItem_GroupHeader_Separator7.Name = "menuItem_GroupHeader_Separator7";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator7, "menuItem_GroupHeader_Separator7");
            // 
            // menuItem_GroupHeader_Print
            // 
            this.menuItem_GroupHeader_Print.Name = "menuItem_GroupHeader_Print";
            resources.ApplyResources(this.menuItem_GroupHeader_Print, "menuItem_GroupHeader_Print");
            this.menuItem_GroupHeader_Print.Click += new System.EventHandler(this.menuPrint_Click);
            // 
            // menuItem_GroupHeader_Separator8
            // 
            this.menuItem_GroupHeader_Separator8.Name = "menuItem_GroupHeader_Separator8";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator8, "menuItem_GroupHeader_Separator8");
            // 
            // menuItem_GroupHeader_DownloadSelected
            // 
            this.menuItem_GroupHeader_DownloadSelected.Name = "menuItem_GroupHeader_DownloadSelected";
            resources.ApplyResources(this.menuItem_GroupHeader_DownloadSelected, "menuItem_GroupHeader_DownloadSelected");
            this.menuItem_GroupHeader_DownloadSelected.Click += new System.EventHandler(this.toolStripGroupMenuItemDownloadSelected_Click);
            // 
            // menuItem_GroupHeader_Separator9
            // 
            this.menuItem_GroupHeader_Separator9.Name = "menuItem_GroupHeader_Separator9";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator9, "menuItem_GroupHeader_Separator9");
            // 
            // menuItem_GroupHeader_ExportList
            // 
            this.menuItem_GroupHeader_ExportList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_ExportList_ExportToCSV,
            this.menuItem_GroupHeader_ExportList_ExportToHTML});
            this.menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
            resources.ApplyResources(this.menuItem_GroupHeader_ExportList, "menuItem_GroupHeader_ExportList");
            // 
            // menuItem_GroupHeader_ExportList_ExportToCSV
            // 
            this.menuItem_GroupHeader_ExportList_ExportToCSV.BackColor = System.Drawing.SystemColors.Control;
            this.menuItem_GroupHeader_ExportList_ExportToCSV.Name = "menuItem_GroupHeader_ExportList_ExportToCSV";
            resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToCSV, "menuItem_GroupHeader_ExportList_ExportToCSV");
            this.menuItem_GroupHeader_ExportList_ExportToCSV.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToCSV_Click);
            // 
            // menuItem_GroupHeader_ExportList_ExportToHTML
            // 
            this.menuItem_GroupHeader_ExportList_ExportToHTML.Name = "menuItem_GroupHeader_ExportList_ExportToHTML";
            resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToHTML, "menuItem_GroupHeader_ExportList_ExportToHTML");
            this.menuItem_GroupHeader_ExportList_ExportToHTML.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToHTML_Click);
            // 
            // conversationPopup
            // 
            resources.ApplyResources(this.conversationPopup, "conversationPopup");
            this.conversationPopup.Name = "conversationPopup";
            // 
            // menuStripFilterContext
            // 
            this.menuStripFilterContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Filter_FilterBy,
            this.menuItem_Filter_SeparatorTop,
            this.menuItem_Filter_Flagged,
            this.menuItem_Filter_Unread,
            this.menuItem_Filter_WithAttachments,
            this.menuItem_Filter_Encrypted,
            this.menuItem_Filter_Signed,
            this.menuItem_Filter_TrackingPixel,
            this.menuItem_Filter_Invitations,
            this.menuItem_Filter_WithNote,
            this.menuItem_Filter_Tag});
            this.menuStripFilterContext.Name = "menuStripFilterContext";
            resources.ApplyResources(this.menuStripFilterContext, "menuStripFilterContext");
            this.menuStripFilterContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripFilterContext_Opening);
            // 
            // menuItem_Filter_FilterBy
            // 
            resources.ApplyResources(this.menuItem_Filter_FilterBy, "menuItem_Filter_FilterBy");
            this.menuItem_Filter_FilterBy.Name = "menuItem_Filter_FilterBy";
            // 
            // menuItem_Filter_SeparatorTop
            // 
            this.menuItem_Filter_SeparatorTop.Name = "menuItem_Filter_SeparatorTop";
            resources.ApplyResources(this.menuItem_Filter_SeparatorTop, "menuItem_Filter_SeparatorTop");
            // 
            // menuItem_Filter_Flagged
            // 
            this.menuItem_Filter_Flagged.Name = "menuItem_Filter_Flagged";
            resources.ApplyResources(this.menuItem_Filter_Flagged, "menuItem_Filter_Flagged");
            this.menuItem_Filter_Flagged.Click += new System.EventHandler(this.menuItem_Filter_Flagged_Click);
            // 
            // menuItem_Filter_Unread
            // 
            this.menuItem_Filter_Unread.Name = "menuItem_Filter_Unread";
            resources.ApplyResources(this.menuItem_Filter_Unread, "menuItem_Filter_Unread");
            this.menuItem_Filter_Unread.Click += new System.EventHandler(this.menuItem_Filter_Unread_Click);
            // 
            // menuItem_Filter_WithAttachments
            // 
            this.menuItem_Filter_WithAttachments.Name = "menuItem_Filter_WithAttachments";
            resources.ApplyResources(this.menuItem_Filter_WithAttachments, "menuItem_Filter_WithAttachments");
            this.menuItem_Filter_WithAttachments.Click += new System.EventHandler(this.menuItem_Filter_WithAttachments_Click);
            // 
            // menuItem_Filter_Encrypted
            // 
            this.menuItem_Filter_Encrypted.Name = "menuItem_Filter_Encrypted";
            resources.ApplyResources(this.menuItem_Filter_Encrypted, "menuItem_Filter_Encrypted");
            this.menuItem_Filter_Encrypted.Click += new System.EventHandler(this.menuItem_Filter_Encrypted_Click);
            // 
            // menuItem_Filter_Signed
            // 
            this.menuItem_Filter_Signed.Name = "menuItem_Filter_Signed";
            resources.ApplyResources(this.menuItem_Filter_Signed, "menuItem_Filter_Signed");
            this.menuItem_Filter_Signed.Click += new System.EventHandler(this.menuItem_Filter_Signed_Click);
            // 
            // menuItem_Filter_TrackingPixel
            // 
            this.menuItem_Filter_TrackingPixel.Name = "menuItem_Filter_TrackingPixel";
            resources.ApplyResources(this.menuItem_Filter_TrackingPixel, "menuItem_Filter_TrackingPixel");
            this.menuItem_Filter_TrackingPixel.Click += new System.EventHandler(this.menuItem_Filter_TrackingPixel_Click);
            // 
            // menuItem_Filter_Invitations
            // 
            this.menuItem_Filter_Invitations.Name = "menuItem_Filter_Invitations";
            resources.ApplyResources(this.menuItem_Filter_Invitations, "menuItem_Filter_Invitations");
            this.menuItem_Filter_Invitations.Click += new System.EventHandler(this.menuItem_Filter_Invitations_Click);
            // 
            // menuItem_Filter_WithNote
            // 
            this.menuItem_Filter_WithNote.Name = "menuItem_Filter_WithNote";
            resources.ApplyResources(this.menuItem_Filter_WithNote, "menuItem_Filter_WithNote");
            this.menuItem_Filter_WithNote.Click += new System.EventHandler(this.menuItem_Filter_WithNote_Click);
            // 
            // menuItem_Filter_Tag
            // 
            this.menuItem_Filter_Tag.Name = "menuItem_Filter_Tag";
            this.menuItem_Filter_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.Mail;
            this.menuItem_Filter_Tag.ShowCategoryTreeOnFirstUse = false;
            resources.ApplyResources(this.menuItem_Filter_Tag, "menuItem_Filter_Tag");
            this.menuItem_Filter_Tag.CategoryNamesChanged += new System.EventHandler(this.menuItem_Filter_TagOption_CategoriesChanged);
            this.menuItem_Filter_Tag.Click += new System.EventHandler(this.menuItem_Filter_Tag_Click);
            // 
            // controlConversations
            // 
            this.AllowDrop = true;
            this.ContextMenuStrip = this.menuStripContext;
            this.Controls.Add(this.conversationPopup);
            resources.ApplyResources(this, "$this");
            this.FilterContextMenuStrip = this.menuStripFilterContext;
            this.GroupHeaderContextMenuStrip = this.menuStripContextGroupHeader;
            this.Name = "controlConversations";
            this.NoDataContextMenuStrip = this.menuStripNoDataLocationContext;
            this.SubItemsContextMenuStrip = this.menuStripContext;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.controlMessages_DragDrop);
            this.Controls.SetChildIndex(this.controlDataGrid, 0);
            this.Controls.SetChildIndex(this.controlWaiting1, 0);
            this.Controls.SetChildIndex(this.conversationPopup, 0);
            this.menuStripContext.ResumeLayout(false);
            this.menuStripNoDataLocationContext.ResumeLayout(false);
            this.menuStripContextGroupHeader.ResumeLayout(false);
            this.menuStripFilterContext.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
