using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls.Mail;

partial class controlMessages
{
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
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlMessages));
		menuStripContext = new Common.UI.Controls.ContextMenuStripEx(components);
		menuItem_Context_Open = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_Reply = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_Reply = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_Reply = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_ThankYou = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_TellMeMore = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_NotInterested = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_NotInterested_Never = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Reply_ReplyWithQuickText = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyAll = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_Reply = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_ThankYou = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ReplyAll_ReplyWithQuickText = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Forward = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Forward1 = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ForwardAsAttachment = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ForwardAsOriginal = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Resend = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_Flag = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Pin = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MarkAsRead = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MarkAsUnread = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Tag = new UI.Controls.ToolStripMenuItems.ToolStripCategorize();
		menuItem_Context_Classification = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Snooze = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Snooze_LaterToday = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Snooze_Tomorrow = new System.Windows.Forms.ToolStripMenuItem();
		menuItem_Context_Snooze_LaterThisWeek = new System.Windows.Forms.ToolStripMenuItem();
		menuItem_Context_Snooze_ThisWeekend = new System.Windows.Forms.ToolStripMenuItem();
		menuItem_Context_Snooze_NextWeek = new System.Windows.Forms.ToolStripMenuItem();
		menuItem_Context_Snooze_Separator1 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_Snooze_PickDateAndTime = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Snooze_Separator2 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_Snooze_Unsnooze = new System.Windows.Forms.ToolStripMenuItem();
		menuItem_Context_SendLater = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_SendLater_SendNow = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_SendLater_ChangeDateTime = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenReplied = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime = new System.Windows.Forms.ToolStripMenuItem();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_WatchForReply_Separator1 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_WatchForReply_StopWatching = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_SaveAs = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Delete = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_CopyToFolder = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToFolder = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToJunk = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToJunk_MoveToJunk = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToJunk_MoveAndBlacklistEmail = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToJunk_MoveAndBlacklistDomain = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToInbox = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToInbox_MoveToInbox = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToInbox_MoveAndRemoveEmail = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToInbox_MoveAndRemoveDomain = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_MoveToArchive = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator_BlackList = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_BlackListSender = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_BlackListSenderDomain = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_Print = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_CreateMeetingFromMessage = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_CreateTaskFromMessage = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_CreateRuleFromMessage = new Rules.RuleFromMessageToolStripItem();
		menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_DownloadSelected = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator9 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_CreateRuleSender = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator10 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_Export = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Export_ExportToCSV = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Export_ExportToHTML = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Separator11 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Context_EditNote = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_Properties = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ShowMailHeader = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Context_ShowMailSource = new Common.UI.Controls.ToolStripMenuItemEx();
		menuStripNoDataLocationContext = new Common.UI.Controls.ContextMenuStripEx(components);
		menuItem_NoDataLocationContext_Open = new Common.UI.Controls.ToolStripMenuItemEx();
		menuStripContextGroupHeader = new Common.UI.Controls.ContextMenuStripEx(components);
		menuItem_GroupHeader_CollapseAll = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_ExpandAll = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator1 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_OpenItems = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator2 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_Reply = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_ReplyAll = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Forward = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Forward_Forward = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Forward_ForwardAsAttachment = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Forward_ForwardAsOriginal = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Forward_Resend = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator3 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_Flag = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MarkAsRead = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MarkAsUnread = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Tag = new UI.Controls.ToolStripMenuItems.ToolStripCategorize();
		menuItem_GroupHeader_Classification = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator4 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_Save = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Delete = new Common.UI.Controls.ToolStripMenuItemEx();
		toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_MoveToJunk = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToJunk_MoveToJunk = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToInbox = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToInbox_MoveToInbox = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_MoveToArchive = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator_BlackList = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_BlackListSender = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_BlackListSenderDomain = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator5 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_MoveToFolder = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_CopyToFolder = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator6 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_Print = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator7 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_DownloadSelected = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_Separator8 = new System.Windows.Forms.ToolStripSeparator();
		menuItem_GroupHeader_ExportList = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_ExportList_ExportToCSV = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_GroupHeader_ExportList_ExportToHTML = new Common.UI.Controls.ToolStripMenuItemEx();
		mailPopup = new ControlAnimatedPopUp();
		menuStripFilterContext = new Common.UI.Controls.ContextMenuStripEx(components);
		menuItem_Filter_FilterBy = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_SeparatorTop = new System.Windows.Forms.ToolStripSeparator();
		menuItem_Filter_Flagged = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_Unread = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_WithAttachments = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_Encrypted = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_Signed = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_TrackingPixel = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_Invitations = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_WithNote = new Common.UI.Controls.ToolStripMenuItemEx();
		menuItem_Filter_Tag = new UI.Controls.ToolStripMenuItems.ToolStripSelectCategory();
		menuStripContext.SuspendLayout();
		menuStripNoDataLocationContext.SuspendLayout();
		menuStripContextGroupHeader.SuspendLayout();
		menuStripFilterContext.SuspendLayout();
		SuspendLayout();
		// 
		// controlDataGrid
		// 
		resources.ApplyResources(controlDataGrid, "controlDataGrid");
		controlDataGrid.FilterContextMenuStrip = menuStripFilterContext;
		controlDataGrid.GroupHeaderContextMenuStrip = menuStripContextGroupHeader;
		controlDataGrid.NoDataContextMenuStrip = menuStripNoDataLocationContext;
		// 
		// menuStripContext
		// 
		menuStripContext.Items.AddRange([menuItem_Context_Open, menuItem_Context_Separator1, menuItem_Context_Reply, menuItem_Context_ReplyAll, menuItem_Context_Forward, menuItem_Context_Resend, menuItem_Context_Separator2, menuItem_Context_Flag, menuItem_Context_Pin, menuItem_Context_MarkAsRead, menuItem_Context_MarkAsUnread, menuItem_Context_Tag, menuItem_Context_Classification, menuItem_Context_Snooze, menuItem_Context_SendLater, menuItem_Context_WatchForReply, menuItem_Context_Separator3, menuItem_Context_SaveAs, menuItem_Context_Delete, menuItem_Context_Separator4, menuItem_Context_CopyToFolder, menuItem_Context_MoveToFolder, menuItem_Context_MoveToJunk, menuItem_Context_MoveToInbox, menuItem_Context_MoveToArchive, menuItem_Context_Separator_BlackList, menuItem_Context_BlackListSender, menuItem_Context_BlackListSenderDomain, menuItem_Context_Separator6, menuItem_Context_Print, menuItem_Context_Separator7, menuItem_Context_CreateMeetingFromMessage, menuItem_Context_CreateTaskFromMessage, menuItem_Context_CreateRuleFromMessage, menuItem_Context_EditNote, menuItem_Context_Separator8, menuItem_Context_DownloadSelected, menuItem_Context_Separator9, menuItem_Context_CreateRuleSender, menuItem_Context_Separator10, menuItem_Context_Export, menuItem_Context_Separator11, menuItem_Context_Properties, menuItem_Context_ShowMailHeader, menuItem_Context_ShowMailSource]);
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
		menuItem_Context_Reply.DropDownItems.AddRange([menuItem_Context_Reply_Reply, menuItem_Context_Reply_ReplyWithAI, menuItem_Context_Reply_ReplyWithQuickText]);
		resources.ApplyResources(menuItem_Context_Reply, "menuItem_Context_Reply");
		menuItem_Context_Reply.Click += menuReply_Click;
		// 
		// menuItem_Context_Reply_Reply
		// 
		menuItem_Context_Reply_Reply.Name = "menuItem_Context_Reply_Reply";
		resources.ApplyResources(menuItem_Context_Reply_Reply, "menuItem_Context_Reply_Reply");
		menuItem_Context_Reply_Reply.Click += menuReply_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI
		// 
		menuItem_Context_Reply_ReplyWithAI.Name = "menuItem_Context_Reply_ReplyWithAI";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI, "menuItem_Context_Reply_ReplyWithAI");
		menuItem_Context_Reply_ReplyWithAI.DropDownItems.AddRange([menuItem_Context_Reply_ReplyWithAI_Reply, menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt, menuItem_Context_Reply_ReplyWithAI_ThankYou, menuItem_Context_Reply_ReplyWithAI_NotInterested, menuItem_Context_Reply_ReplyWithAI_TellMeMore, menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse]);
		menuItem_Context_Reply_ReplyWithAI.Tag = Protocols.AI.ReplyWithAI.Reply;
		menuItem_Context_Reply_ReplyWithAI.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_Reply
		// 
		menuItem_Context_Reply_ReplyWithAI_Reply.Name = "menuItem_Context_Reply_ReplyWithAI_Reply";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_Reply, "menuItem_Context_Reply_ReplyWithAI_Reply");
		menuItem_Context_Reply_ReplyWithAI_Reply.Tag = Protocols.AI.ReplyWithAI.Reply;
		menuItem_Context_Reply_ReplyWithAI_Reply.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt
		// 
		menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt, "menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt");
		menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt.Click += menuItem_Context_Reply_ReplyWithPrompt_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_ThankYou
		// 
		menuItem_Context_Reply_ReplyWithAI_ThankYou.Name = "menuItem_Context_Reply_ReplyWithAI_ThankYou";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_ThankYou, "menuItem_Context_Reply_ReplyWithAI_ThankYou");
		menuItem_Context_Reply_ReplyWithAI_ThankYou.Tag = Protocols.AI.ReplyWithAI.ThankYou;
		menuItem_Context_Reply_ReplyWithAI_ThankYou.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_TellMeMore
		// 
		menuItem_Context_Reply_ReplyWithAI_TellMeMore.Name = "menuItem_Context_Reply_ReplyWithAI_TellMeMore";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_TellMeMore, "menuItem_Context_Reply_ReplyWithAI_TellMeMore");
		menuItem_Context_Reply_ReplyWithAI_TellMeMore.DropDownItems.AddRange([menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested, menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure]);
		menuItem_Context_Reply_ReplyWithAI_TellMeMore.Tag = Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		menuItem_Context_Reply_ReplyWithAI_TellMeMore.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested
		// 
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested, "menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested");
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested.Tag = Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure
		// 
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure, "menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure");
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure.Tag = Protocols.AI.ReplyWithAI.TellMeMoreNotSure;
		menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_NotInterested
		// 
		menuItem_Context_Reply_ReplyWithAI_NotInterested.Name = "menuItem_Context_Reply_ReplyWithAI_NotInterested";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_NotInterested, "menuItem_Context_Reply_ReplyWithAI_NotInterested");
		menuItem_Context_Reply_ReplyWithAI_NotInterested.DropDownItems.AddRange([menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime, menuItem_Context_Reply_ReplyWithAI_NotInterested_Never]);
		menuItem_Context_Reply_ReplyWithAI_NotInterested.Tag = Protocols.AI.ReplyWithAI.NotInterestedNever;
		menuItem_Context_Reply_ReplyWithAI_NotInterested.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime
		// 
		menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime");
		menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Tag = Protocols.AI.ReplyWithAI.NotInterestedMaybeNextTime;
		menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_NotInterested_Never
		// 
		menuItem_Context_Reply_ReplyWithAI_NotInterested_Never.Name = "menuItem_Context_Reply_ReplyWithAI_NotInterested_Never";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_NotInterested_Never, "menuItem_Context_Reply_ReplyWithAI_NotInterested_Never");
		menuItem_Context_Reply_ReplyWithAI_NotInterested_Never.Tag = Protocols.AI.ReplyWithAI.NotInterestedNever;
		menuItem_Context_Reply_ReplyWithAI_NotInterested_Never.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse
		// 
		menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse");
		menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse.Tag = Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse;
		menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse.Click += menuItem_Context_Reply_ReplyWithAI_Click;
		// 
		// menuItem_Context_Reply_ReplyWithQuickText
		// 
		menuItem_Context_Reply_ReplyWithQuickText.Name = "menuItem_Context_Reply_ReplyWithQuickText";
		resources.ApplyResources(menuItem_Context_Reply_ReplyWithQuickText, "menuItem_Context_Reply_ReplyWithQuickText");
		menuItem_Context_Reply_ReplyWithQuickText.DropDownItems.AddRange([new System.Windows.Forms.ToolStripMenuItem("-")]);
		menuItem_Context_Reply_ReplyWithQuickText.DropDownOpening += ReplyWithQuickTextsOpening;
		// 
		// menuItem_Context_ReplyAll
		// 
		menuItem_Context_ReplyAll.Name = "menuItem_Context_ReplyAll";
		menuItem_Context_ReplyAll.DropDownItems.AddRange([menuItem_Context_ReplyAll_ReplyAll, menuItem_Context_ReplyAll_ReplyWithAI, menuItem_Context_ReplyAll_ReplyWithQuickText]);
		resources.ApplyResources(menuItem_Context_ReplyAll, "menuItem_Context_ReplyAll");
		menuItem_Context_ReplyAll.Click += menuItem_Context_ReplyToAll_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyAll
		// 
		menuItem_Context_ReplyAll_ReplyAll.Name = "menuItem_Context_ReplyAll_ReplyAll";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyAll, "menuItem_Context_ReplyAll_ReplyAll");
		menuItem_Context_ReplyAll_ReplyAll.Click += menuItem_Context_ReplyToAll_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI
		// 
		menuItem_Context_ReplyAll_ReplyWithAI.Name = "menuItem_Context_ReplyAll_ReplyWithAI";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI, "menuItem_Context_ReplyAll_ReplyWithAI");
		menuItem_Context_ReplyAll_ReplyWithAI.DropDownItems.AddRange([menuItem_Context_ReplyAll_ReplyWithAI_Reply, menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt, menuItem_Context_ReplyAll_ReplyWithAI_ThankYou, menuItem_Context_ReplyAll_ReplyWithAI_NotInterested, menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore, menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse]);
		menuItem_Context_ReplyAll_ReplyWithAI.Tag = Protocols.AI.ReplyWithAI.Reply;
		menuItem_Context_ReplyAll_ReplyWithAI.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_Reply
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_Reply.Name = "menuItem_Context_ReplyAll_ReplyWithAI_Reply";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_Reply, "menuItem_Context_ReplyAll_ReplyWithAI_Reply");
		menuItem_Context_ReplyAll_ReplyWithAI_Reply.Tag = Protocols.AI.ReplyWithAI.Reply;
		menuItem_Context_ReplyAll_ReplyWithAI_Reply.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt, "menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt");
		menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt.Click += menuItem_Context_ReplyAll_ReplyWithPrompt_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_ThankYou
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_ThankYou.Name = "menuItem_Context_ReplyAll_ReplyWithAI_ThankYou";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_ThankYou, "menuItem_Context_ReplyAll_ReplyWithAI_ThankYou");
		menuItem_Context_ReplyAll_ReplyWithAI_ThankYou.Tag = Protocols.AI.ReplyWithAI.ThankYou;
		menuItem_Context_ReplyAll_ReplyWithAI_ThankYou.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.Name = "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore, "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore");
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.DropDownItems.AddRange([menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested, menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure]);
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.Tag = Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested, "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested");
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested.Tag = Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure, "menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure");
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Tag = Protocols.AI.ReplyWithAI.TellMeMoreNotSure;
		menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_NotInterested
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.Name = "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_NotInterested, "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested");
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.DropDownItems.AddRange([menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime, menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never]);
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.Tag = Protocols.AI.ReplyWithAI.NotInterestedNever;
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime");
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Tag = Protocols.AI.ReplyWithAI.NotInterestedMaybeNextTime;
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never.Name = "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never, "menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never");
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never.Tag = Protocols.AI.ReplyWithAI.NotInterestedNever;
		menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse
		// 
		menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse");
		menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Tag = Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse;
		menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Click += menuItem_Context_ReplyAll_ReplyWithAI_Click;
		// 
		// menuItem_Context_ReplyAll_ReplyWithQuickText
		// 
		menuItem_Context_ReplyAll_ReplyWithQuickText.Name = "menuItem_Context_ReplyAll_ReplyWithQuickText";
		resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithQuickText, "menuItem_Context_ReplyAll_ReplyWithQuickText");
		menuItem_Context_ReplyAll_ReplyWithQuickText.DropDownItems.AddRange([new System.Windows.Forms.ToolStripMenuItem("-")]);
		menuItem_Context_ReplyAll_ReplyWithQuickText.DropDownOpening += ReplyAllWithQuickTextsOpening;
		// 
		// menuItem_Context_Forward
		// 
		menuItem_Context_Forward.DropDownItems.AddRange([menuItem_Context_Forward1, menuItem_Context_ForwardAsAttachment, menuItem_Context_ForwardAsOriginal]);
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
		// menuItem_Context_Resend
		// 
		menuItem_Context_Resend.Name = "menuItem_Context_Resend";
		resources.ApplyResources(menuItem_Context_Resend, "menuItem_Context_Resend");
		menuItem_Context_Resend.Click += menuItem_Context_Resend_Click;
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
		// menuItem_Context_Pin
		// 
		menuItem_Context_Pin.Name = "menuItem_Context_Pin";
		resources.ApplyResources(menuItem_Context_Pin, "menuItem_Context_Pin");
		menuItem_Context_Pin.Click += menuPin_Click;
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
		menuItem_Context_Tag.ParentItemType = Storage.Application.ItemType.Mail;
		menuItem_Context_Tag.ShowCategoryTreeOnFirstUse = true;
		resources.ApplyResources(menuItem_Context_Tag, "menuItem_Context_Tag");
		menuItem_Context_Tag.UseActiveItems = false;
		// 
		// menuItem_Context_Classification
		// 
		menuItem_Context_Classification.Name = "menuItem_Context_Classification";
		resources.ApplyResources(menuItem_Context_Classification, "menuItem_Context_Classification");
		menuItem_Context_Classification.DropDownOpening += menuItem_Context_Classification_DropDownOpening;
		menuItem_Context_Classification.DropDownItemClicked += menuItem_Context_Classification_DropDownItemClicked;
		// 
		// menuItem_Context_Snooze
		// 
		menuItem_Context_Snooze.Name = "menuItem_Context_Snooze";
		menuItem_Context_Snooze.DropDownItems.AddRange([menuItem_Context_Snooze_LaterToday, menuItem_Context_Snooze_Tomorrow, menuItem_Context_Snooze_LaterThisWeek, menuItem_Context_Snooze_ThisWeekend, menuItem_Context_Snooze_NextWeek, menuItem_Context_Snooze_Separator1, menuItem_Context_Snooze_PickDateAndTime, menuItem_Context_Snooze_Separator2, menuItem_Context_Snooze_Unsnooze]);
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
		// menuItem_Context_SendLater
		// 
		menuItem_Context_SendLater.Name = "menuItem_Context_SendLater";
		menuItem_Context_SendLater.DropDownItems.AddRange([menuItem_Context_SendLater_SendNow, menuItem_Context_SendLater_ChangeDateTime]);
		resources.ApplyResources(menuItem_Context_SendLater, "menuItem_Context_SendLater");
		// 
		// menuItem_Context_SendLater_SendNow
		// 
		menuItem_Context_SendLater_SendNow.Name = "menuItem_Context_SendLater_SendNow";
		resources.ApplyResources(menuItem_Context_SendLater_SendNow, "menuItem_Context_SendLater_SendNow");
		menuItem_Context_SendLater_SendNow.Click += menuItem_Context_SendLater_SendNow_Click;
		// 
		// menuItem_Context_SendLater_ChangeDateTime
		// 
		menuItem_Context_SendLater_ChangeDateTime.Name = "menuItem_Context_SendLater_ChangeDateTime";
		resources.ApplyResources(menuItem_Context_SendLater_ChangeDateTime, "menuItem_Context_SendLater_ChangeDateTime");
		menuItem_Context_SendLater_ChangeDateTime.Click += menuItem_Context_SendLater_ChangeDateTime_Click;
		// 
		// menuItem_Context_WatchForReply
		// 
		menuItem_Context_WatchForReply.DropDownItems.AddRange([menuItem_Context_WatchForReply_NotifyWhenReplied, menuItem_Context_WatchForReply_NotifyWhenNotReplied, menuItem_Context_WatchForReply_Separator1, menuItem_Context_WatchForReply_StopWatching]);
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
		menuItem_Context_WatchForReply_NotifyWhenNotReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied";
		menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownItems.AddRange([menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek, menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting, menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting, menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification, menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification]);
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
		// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime
		// 
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime";
		resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime");
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Click += menuItem_Context_WatchForNotRepliedSetTime;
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
		menuItem_Context_MoveToJunk.Name = "menuItem_Context_MoveToJunk";
		menuItem_Context_MoveToJunk.DropDownItems.AddRange([menuItem_Context_MoveToJunk_MoveToJunk, menuItem_Context_MoveToJunk_MoveAndBlacklistEmail, menuItem_Context_MoveToJunk_MoveAndBlacklistDomain]);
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
		menuItem_Context_MoveToInbox.Name = "menuItem_Context_MoveToInbox";
		menuItem_Context_MoveToInbox.DropDownItems.AddRange([menuItem_Context_MoveToInbox_MoveToInbox, menuItem_Context_MoveToInbox_MoveAndRemoveEmail, menuItem_Context_MoveToInbox_MoveAndRemoveDomain]);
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
		menuItem_Context_BlackListSenderDomain.Click += menuItem_Context_BlackListSenderDomain_Click;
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
		// menuItem_Context_CreateRuleFromMessage
		// 
		menuItem_Context_CreateRuleFromMessage.Name = "menuItem_Context_CreateRuleFromMessage";
		resources.ApplyResources(menuItem_Context_CreateRuleFromMessage, "menuItem_Context_CreateRuleFromMessage");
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
		// menuItem_Context_Separator10
		// 
		menuItem_Context_Separator10.Name = "menuItem_Context_Separator10";
		resources.ApplyResources(menuItem_Context_Separator10, "menuItem_Context_Separator10");
		// 
		// menuItem_Context_Export
		// 
		menuItem_Context_Export.Name = "menuItem_Context_Export";
		menuItem_Context_Export.DropDownItems.AddRange([menuItem_Context_Export_ExportToCSV, menuItem_Context_Export_ExportToHTML]);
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
		// menuItem_Context_Separator11
		// 
		menuItem_Context_Separator11.Name = "menuItem_Context_Separator11";
		resources.ApplyResources(menuItem_Context_Separator11, "menuItem_Context_Separator11");
		// 
		// menuItem_Context_EditNote
		// 
		menuItem_Context_EditNote.Name = "menuItem_Context_EditNote";
		resources.ApplyResources(menuItem_Context_EditNote, "menuItem_Context_EditNote");
		menuItem_Context_EditNote.Click += menuItem_Context_EditNote_Click;
		// 
		// menuItem_Context_Properties
		// 
		menuItem_Context_Properties.Name = "menuItem_Context_Properties";
		resources.ApplyResources(menuItem_Context_Properties, "menuItem_Context_Properties");
		menuItem_Context_Properties.Click += menuItem_Context_Properties_Click;
		// 
		// menuItem_Context_ShowMailHeader
		// 
		menuItem_Context_ShowMailHeader.Name = "menuItem_Context_ShowMailHeader";
		resources.ApplyResources(menuItem_Context_ShowMailHeader, "menuItem_Context_ShowMailHeader");
		menuItem_Context_ShowMailHeader.Click += menuShowHeader_Click;
		// 
		// menuItem_Context_ShowMailSource
		// 
		menuItem_Context_ShowMailSource.Name = "menuItem_Context_ShowMailSource";
		resources.ApplyResources(menuItem_Context_ShowMailSource, "menuItem_Context_ShowMailSource");
		menuItem_Context_ShowMailSource.Click += menuShowSource_Click;
		// 
		// menuStripNoDataLocationContext
		// 
		menuStripNoDataLocationContext.Items.AddRange([menuItem_NoDataLocationContext_Open]);
		menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
		resources.ApplyResources(menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
		// 
		// menuItem_NoDataLocationContext_Open
		// 
		menuItem_NoDataLocationContext_Open.Name = "menuItem_NoDataLocationContext_Open";
		resources.ApplyResources(menuItem_NoDataLocationContext_Open, "menuItem_NoDataLocationContext_Open");
		menuItem_NoDataLocationContext_Open.Click += newToolStripMenuItem_Click;
		// 
		// menuStripContextGroupHeader
		// 
		menuStripContextGroupHeader.Items.AddRange([menuItem_GroupHeader_CollapseAll, menuItem_GroupHeader_ExpandAll, menuItem_GroupHeader_Separator1, menuItem_GroupHeader_OpenItems, menuItem_GroupHeader_Separator2, menuItem_GroupHeader_Reply, menuItem_GroupHeader_ReplyAll, menuItem_GroupHeader_Forward, menuItem_GroupHeader_Forward_Resend, menuItem_GroupHeader_Separator3, menuItem_GroupHeader_Flag, menuItem_GroupHeader_MarkAsRead, menuItem_GroupHeader_MarkAsUnread, menuItem_GroupHeader_Tag, menuItem_GroupHeader_Classification, menuItem_GroupHeader_Separator4, menuItem_GroupHeader_Save, menuItem_GroupHeader_Delete, toolStripSeparator1, menuItem_GroupHeader_MoveToJunk, menuItem_GroupHeader_MoveToInbox, menuItem_GroupHeader_MoveToArchive, menuItem_GroupHeader_Separator_BlackList, menuItem_GroupHeader_BlackListSender, menuItem_GroupHeader_BlackListSenderDomain, menuItem_GroupHeader_Separator5, menuItem_GroupHeader_CopyToFolder, menuItem_GroupHeader_MoveToFolder, menuItem_GroupHeader_Separator6, menuItem_GroupHeader_Print, menuItem_GroupHeader_Separator7, menuItem_GroupHeader_DownloadSelected, menuItem_GroupHeader_Separator8, menuItem_GroupHeader_ExportList]);
		menuStripContextGroupHeader.Name = "contextMenuMessages";
		resources.ApplyResources(menuStripContextGroupHeader, "menuStripContextGroupHeader");
		menuStripContextGroupHeader.Opening += contextMenuMessages_Opening;
		// 
		// menuItem_GroupHeader_CollapseAll
		// 
		menuItem_GroupHeader_CollapseAll.Name = "menuItem_GroupHeader_CollapseAll";
		resources.ApplyResources(menuItem_GroupHeader_CollapseAll, "menuItem_GroupHeader_CollapseAll");
		menuItem_GroupHeader_CollapseAll.Click += toolStripGroupMenuItemCollapseAll_Click;
		// 
		// menuItem_GroupHeader_ExpandAll
		// 
		menuItem_GroupHeader_ExpandAll.Name = "menuItem_GroupHeader_ExpandAll";
		resources.ApplyResources(menuItem_GroupHeader_ExpandAll, "menuItem_GroupHeader_ExpandAll");
		menuItem_GroupHeader_ExpandAll.Click += toolStripGroupMenuItemExpandAll_Click;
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
		menuItem_GroupHeader_Forward.DropDownItems.AddRange([menuItem_GroupHeader_Forward_Forward, menuItem_GroupHeader_Forward_ForwardAsAttachment, menuItem_GroupHeader_Forward_ForwardAsOriginal]);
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
		// menuItem_GroupHeader_Forward_Resend
		// 
		menuItem_GroupHeader_Forward_Resend.Name = "menuItem_GroupHeader_Forward_Resend";
		resources.ApplyResources(menuItem_GroupHeader_Forward_Resend, "menuItem_GroupHeader_Forward_Resend");
		menuItem_GroupHeader_Forward_Resend.Click += menuItem_Context_Resend_Click;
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
		menuItem_GroupHeader_Tag.ParentItemType = Storage.Application.ItemType.Mail;
		menuItem_GroupHeader_Tag.ShowCategoryTreeOnFirstUse = true;
		resources.ApplyResources(menuItem_GroupHeader_Tag, "menuItem_GroupHeader_Tag");
		menuItem_GroupHeader_Tag.UseActiveItems = false;
		// 
		// menuItem_GroupHeader_Classification
		// 
		menuItem_GroupHeader_Classification.Name = "menuItem_GroupHeader_Classification";
		resources.ApplyResources(menuItem_GroupHeader_Classification, "menuItem_GroupHeader_Classification");
		menuItem_GroupHeader_Classification.DropDownOpening += menuItem_Context_Classification_DropDownOpening;
		menuItem_GroupHeader_Classification.DropDownItemClicked += menuItem_Context_Classification_DropDownItemClicked;
		// 
		// menuItem_GroupHeader_Separator4
		// 
		menuItem_GroupHeader_Separator4.Name = "menuItem_GroupHeader_Separator4";
		resources.ApplyResources(menuItem_GroupHeader_Separator4, "menuItem_GroupHeader_Separator4");
		// 
		// menuItem_GroupHeader_Save
		// 
		menuItem_GroupHeader_Save.Name = "menuItem_GroupHeader_Save";
		resources.ApplyResources(menuItem_GroupHeader_Save, "menuItem_GroupHeader_Save");
		menuItem_GroupHeader_Save.Click += menuItem_Context_SaveAs_Click;
		// 
		// menuItem_GroupHeader_Delete
		// 
		menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
		resources.ApplyResources(menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
		menuItem_GroupHeader_Delete.Click += menuDelete_Click;
		// 
		// toolStripSeparator1
		// 
		toolStripSeparator1.Name = "toolStripSeparator1";
		resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
		// 
		// menuItem_GroupHeader_MoveToJunk
		// 
		menuItem_GroupHeader_MoveToJunk.Name = "menuItem_GroupHeader_MoveToJunk";
		menuItem_GroupHeader_MoveToJunk.DropDownItems.AddRange([menuItem_GroupHeader_MoveToJunk_MoveToJunk, menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail, menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain]);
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
		menuItem_GroupHeader_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox";
		menuItem_GroupHeader_MoveToInbox.DropDownItems.AddRange([menuItem_GroupHeader_MoveToInbox_MoveToInbox, menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail, menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain]);
		resources.ApplyResources(menuItem_GroupHeader_MoveToInbox, "menuItem_GroupHeader_MoveToInbox");
		menuItem_GroupHeader_MoveToInbox.Click += menuItem_Context_MoveToInbox_Click;
		// 
		// menuItem_GroupHeader_MoveToInbox_MoveToInbox
		// 
		menuItem_GroupHeader_MoveToInbox_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox_MoveToInbox";
		resources.ApplyResources(menuItem_GroupHeader_MoveToInbox_MoveToInbox, "menuItem_GroupHeader_MoveToInbox_MoveToInbox");
		menuItem_GroupHeader_MoveToInbox_MoveToInbox.Click += menuItem_Context_MoveToInbox_Click;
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
		// menuItem_GroupHeader_Separator5
		// 
		menuItem_GroupHeader_Separator5.Name = "menuItem_GroupHeader_Separator5";
		resources.ApplyResources(menuItem_GroupHeader_Separator5, "menuItem_GroupHeader_Separator5");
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
		// menuItem_GroupHeader_Separator6
		// 
		menuItem_GroupHeader_Separator6.Name = "menuItem_GroupHeader_Separator6";
		resources.ApplyResources(menuItem_GroupHeader_Separator6, "menuItem_GroupHeader_Separator6");
		// 
		// menuItem_GroupHeader_Print
		// 
		menuItem_GroupHeader_Print.Name = "menuItem_GroupHeader_Print";
		resources.ApplyResources(menuItem_GroupHeader_Print, "menuItem_GroupHeader_Print");
		menuItem_GroupHeader_Print.Click += menuPrint_Click;
		// 
		// menuItem_GroupHeader_Separator7
		// 
		menuItem_GroupHeader_Separator7.Name = "menuItem_GroupHeader_Separator7";
		resources.ApplyResources(menuItem_GroupHeader_Separator7, "menuItem_GroupHeader_Separator7");
		// 
		// menuItem_GroupHeader_DownloadSelected
		// 
		menuItem_GroupHeader_DownloadSelected.Name = "menuItem_GroupHeader_DownloadSelected";
		resources.ApplyResources(menuItem_GroupHeader_DownloadSelected, "menuItem_GroupHeader_DownloadSelected");
		menuItem_GroupHeader_DownloadSelected.Click += menuItem_Context_DownloadSelected_Click;
		// 
		// menuItem_GroupHeader_Separator8
		// 
		menuItem_GroupHeader_Separator8.Name = "menuItem_GroupHeader_Separator8";
		resources.ApplyResources(menuItem_GroupHeader_Separator8, "menuItem_GroupHeader_Separator8");
		// 
		// menuItem_GroupHeader_ExportList
		// 
		menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
		menuItem_GroupHeader_ExportList.DropDownItems.AddRange([menuItem_GroupHeader_ExportList_ExportToCSV, menuItem_GroupHeader_ExportList_ExportToHTML]);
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
		// mailPopup
		// 
		resources.ApplyResources(mailPopup, "mailPopup");
		mailPopup.Name = "mailPopup";
		// 
		// menuStripFilterContext
		// 
		menuStripFilterContext.Items.AddRange([menuItem_Filter_FilterBy, menuItem_Filter_SeparatorTop, menuItem_Filter_Flagged, menuItem_Filter_Unread, menuItem_Filter_WithAttachments, menuItem_Filter_Encrypted, menuItem_Filter_Signed, menuItem_Filter_TrackingPixel, menuItem_Filter_Invitations, menuItem_Filter_WithNote, menuItem_Filter_Tag]);
		menuStripFilterContext.Name = "menuStripFilterContext";
		resources.ApplyResources(menuStripFilterContext, "menuStripFilterContext");
		menuStripFilterContext.Opening += menuStripFilterContext_Opening;
		// 
		// menuItem_Filter_FilterBy
		// 
		resources.ApplyResources(menuItem_Filter_FilterBy, "menuItem_Filter_FilterBy");
		menuItem_Filter_FilterBy.Name = "menuItem_Filter_FilterBy";
		// 
		// menuItem_Filter_SeparatorTop
		// 
		menuItem_Filter_SeparatorTop.Name = "menuItem_Filter_SeparatorTop";
		resources.ApplyResources(menuItem_Filter_SeparatorTop, "menuItem_Filter_SeparatorTop");
		// 
		// menuItem_Filter_Flagged
		// 
		menuItem_Filter_Flagged.Name = "menuItem_Filter_Flagged";
		resources.ApplyResources(menuItem_Filter_Flagged, "menuItem_Filter_Flagged");
		menuItem_Filter_Flagged.Click += menuItem_Filter_Flagged_Click;
		// 
		// menuItem_Filter_Unread
		// 
		menuItem_Filter_Unread.Name = "menuItem_Filter_Unread";
		resources.ApplyResources(menuItem_Filter_Unread, "menuItem_Filter_Unread");
		menuItem_Filter_Unread.Click += menuItem_Filter_Unread_Click;
		// 
		// menuItem_Filter_WithAttachments
		// 
		menuItem_Filter_WithAttachments.Name = "menuItem_Filter_WithAttachments";
		resources.ApplyResources(menuItem_Filter_WithAttachments, "menuItem_Filter_WithAttachments");
		menuItem_Filter_WithAttachments.Click += menuItem_Filter_WithAttachments_Click;
		// 
		// menuItem_Filter_Encrypted
		// 
		menuItem_Filter_Encrypted.Name = "menuItem_Filter_Encrypted";
		resources.ApplyResources(menuItem_Filter_Encrypted, "menuItem_Filter_Encrypted");
		menuItem_Filter_Encrypted.Click += menuItem_Filter_Encrypted_Click;
		// 
		// menuItem_Filter_Signed
		// 
		menuItem_Filter_Signed.Name = "menuItem_Filter_Signed";
		resources.ApplyResources(menuItem_Filter_Signed, "menuItem_Filter_Signed");
		menuItem_Filter_Signed.Click += menuItem_Filter_Signed_Click;
		// 
		// menuItem_Filter_TrackingPixel
		// 
		menuItem_Filter_TrackingPixel.Name = "menuItem_Filter_TrackingPixel";
		resources.ApplyResources(menuItem_Filter_TrackingPixel, "menuItem_Filter_TrackingPixel");
		menuItem_Filter_TrackingPixel.Click += menuItem_Filter_TrackingPixel_Click;
		// 
		// menuItem_Filter_Invitations
		// 
		menuItem_Filter_Invitations.Name = "menuItem_Filter_Invitations";
		resources.ApplyResources(menuItem_Filter_Invitations, "menuItem_Filter_Invitations");
		menuItem_Filter_Invitations.Click += menuItem_Filter_Invitations_Click;
		// 
		// menuItem_Filter_WithNote
		// 
		menuItem_Filter_WithNote.Name = "menuItem_Filter_WithNote";
		resources.ApplyResources(menuItem_Filter_WithNote, "menuItem_Filter_WithNote");
		menuItem_Filter_WithNote.Click += menuItem_Filter_WithNote_Click;
		// 
		// menuItem_Filter_Tag
		// 
		menuItem_Filter_Tag.Name = "menuItem_Filter_Tag";
		menuItem_Filter_Tag.ParentItemType = Storage.Application.ItemType.None;
		menuItem_Filter_Tag.ShowCategoryTreeOnFirstUse = false;
		resources.ApplyResources(menuItem_Filter_Tag, "menuItem_Filter_Tag");
		menuItem_Filter_Tag.CategoryNamesChanged += menuItem_Filter_TagOption_CategoriesChanged;
		menuItem_Filter_Tag.Click += menuItem_Filter_Tag_Click;
		// 
		// controlMessages
		// 
		AllowDrop = true;
		ContextMenuStrip = menuStripContext;
		Controls.Add(mailPopup);
		resources.ApplyResources(this, "$this");
		FilterContextMenuStrip = menuStripFilterContext;
		GroupHeaderContextMenuStrip = menuStripContextGroupHeader;
		Name = "controlMessages";
		NoDataContextMenuStrip = menuStripNoDataLocationContext;
		DragDrop += controlMessages_DragDrop;
		Controls.SetChildIndex(controlDataGrid, 0);
		Controls.SetChildIndex(controlWaiting1, 0);
		Controls.SetChildIndex(mailPopup, 0);
		menuStripContext.ResumeLayout(false);
		menuStripNoDataLocationContext.ResumeLayout(false);
		menuStripContextGroupHeader.ResumeLayout(false);
		menuStripFilterContext.ResumeLayout(false);
		ResumeLayout(false);
	}

	#endregion
}
