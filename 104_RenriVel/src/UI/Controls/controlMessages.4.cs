/*
 * Builds the message list's three context menus, wires item handlers, and attaches the menus and a
 * drag-drop handler.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls {
	public partial class controlMessages : controlMessagesNonGenericParent {
		#region Designer

		/// <summary>
		/// Group-header items mostly reuse the per-message click handlers; timed not-replied items
		/// carry their option in Tag.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(controlMessages));
			this.menuStripContext = new ContextMenuStripEx(this.components);
			this.menuItem_Context_Open = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator1 = new ToolStripSeparator();
			this.menuItem_Context_Reply = new ToolStripMenuItemEx();
			this.menuItem_Context_ReplyAll = new ToolStripMenuItemEx();
			this.menuItem_Context_Forward = new ToolStripMenuItemEx();
			this.menuItem_Context_Forward1 = new ToolStripMenuItemEx();
			this.menuItem_Context_ForwardAsAttachment = new ToolStripMenuItemEx();
			this.menuItem_Context_ForwardAsOriginal = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator2 = new ToolStripSeparator();
			this.menuItem_Context_Flag = new ToolStripMenuItemEx();
			this.menuItem_Context_MarkAsRead = new ToolStripMenuItemEx();
			this.menuItem_Context_MarkAsUnread = new ToolStripMenuItemEx();
			this.menuItem_Context_Tag = new ToolStripCategorize();
			this.menuItem_Context_Snooze = new ToolStripMenuItemEx();
			this.menuItem_Context_Snooze_LaterToday = new ToolStripMenuItemEx();
			this.menuItem_Context_Snooze_Tomorrow = new ToolStripMenuItem();
			this.menuItem_Context_Snooze_LaterThisWeek = new ToolStripMenuItem();
			this.menuItem_Context_Snooze_ThisWeekend = new ToolStripMenuItem();
			this.menuItem_Context_Snooze_NextWeek = new ToolStripMenuItem();
			this.menuItem_Context_Snooze_Separator1 = new ToolStripSeparator();
			this.menuItem_Context_Snooze_PickDateAndTime = new ToolStripMenuItemEx();
			this.menuItem_Context_Snooze_Separator2 = new ToolStripSeparator();
			this.menuItem_Context_Snooze_Unsnooze = new ToolStripMenuItem();
			this.menuItem_Context_SendLater = new ToolStripMenuItemEx();
			this.menuItem_Context_SendLater_SendNow = new ToolStripMenuItemEx();
			this.menuItem_Context_SendLater_ChangeDateTime = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenReplied = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting = new ToolStripSeparator();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification = new ToolStripSeparator();
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification = new ToolStripMenuItemEx();
			this.menuItem_Context_WatchForReply_Separator1 = new ToolStripSeparator();
			this.menuItem_Context_WatchForReply_StopWatching = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator3 = new ToolStripSeparator();
			this.menuItem_Context_SaveAs = new ToolStripMenuItemEx();
			this.menuItem_Context_Delete = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator4 = new ToolStripSeparator();
			this.menuItem_Context_CopyToFolder = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToFolder = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToJunk = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToJunk_MoveToJunk = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToInbox = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToInbox_MoveToInbox = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain = new ToolStripMenuItemEx();
			this.menuItem_Context_MoveToArchive = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator_BlackList = new ToolStripSeparator();
			this.menuItem_Context_BlackListSender = new ToolStripMenuItemEx();
			this.menuItem_Context_BlackListSenderDomain = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator6 = new ToolStripSeparator();
			this.menuItem_Context_Print = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator7 = new ToolStripSeparator();
			this.menuItem_Context_CreateMeetingFromMessage = new ToolStripMenuItemEx();
			this.menuItem_Context_CreateTaskFromMessage = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator8 = new ToolStripSeparator();
			this.menuItem_Context_DownloadSelected = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator9 = new ToolStripSeparator();
			this.menuItem_Context_CreateRuleSender = new ToolStripMenuItemEx();
			this.menuItem_Context_SenderAsSpam = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator10 = new ToolStripSeparator();
			this.menuItem_Context_Export = new ToolStripMenuItemEx();
			this.menuItem_Context_Export_ExportToCSV = new ToolStripMenuItemEx();
			this.menuItem_Context_Export_ExportToHTML = new ToolStripMenuItemEx();
			this.menuItem_Context_Separator11 = new ToolStripSeparator();
			this.menuItem_Context_ShowMailHeader = new ToolStripMenuItemEx();
			this.menuItem_Context_ShowMailSource = new ToolStripMenuItemEx();
			this.menuStripNoDataLocationContext = new ContextMenuStripEx(this.components);
			this.menuItem_NoDataLocationContext_Open = new ToolStripMenuItemEx();
			this.menuStripContextGroupHeader = new ContextMenuStripEx(this.components);
			this.menuItem_GroupHeader_CollapseAll = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExpandAll = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator1 = new ToolStripSeparator();
			this.menuItem_GroupHeader_OpenItems = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator2 = new ToolStripSeparator();
			this.menuItem_GroupHeader_Reply = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ReplyAll = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Forward = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Forward_Forward = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Forward_ForwardAsAttachment = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Forward_ForwardAsOriginal = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator3 = new ToolStripSeparator();
			this.menuItem_GroupHeader_Flag = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MarkAsRead = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MarkAsUnread = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Tag = new ToolStripCategorize();
			this.menuItem_GroupHeader_Separator4 = new ToolStripSeparator();
			this.menuItem_GroupHeader_Save = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Delete = new ToolStripMenuItemEx();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.menuItem_GroupHeader_MoveToJunk = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToJunk_MoveToJunk = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToInbox = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToInbox_MoveToInbox = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_MoveToArchive = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator_BlackList = new ToolStripSeparator();
			this.menuItem_GroupHeader_BlackListSender = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_BlackListSenderDomain = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator5 = new ToolStripSeparator();
			this.menuItem_GroupHeader_MoveToFolder = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_CopyToFolder = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator6 = new ToolStripSeparator();
			this.menuItem_GroupHeader_Print = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator7 = new ToolStripSeparator();
			this.menuItem_GroupHeader_DownloadSelected = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator8 = new ToolStripSeparator();
			this.menuItem_GroupHeader_ExportList = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExportList_ExportToCSV = new ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExportList_ExportToHTML = new ToolStripMenuItemEx();
			this.mailPopup = new ControlAnimatedPopUp();
			this.menuStripContext.SuspendLayout();
			this.menuStripNoDataLocationContext.SuspendLayout();
			this.menuStripContextGroupHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripContext
			// 
			this.menuStripContext.Items.AddRange(new ToolStripItem[] {
				this.menuItem_Context_Open,
				this.menuItem_Context_Separator1,
				this.menuItem_Context_Reply,
				this.menuItem_Context_ReplyAll,
				this.menuItem_Context_Forward,
				this.menuItem_Context_Separator2,
				this.menuItem_Context_Flag,
				this.menuItem_Context_MarkAsRead,
				this.menuItem_Context_MarkAsUnread,
				this.menuItem_Context_Tag,
				this.menuItem_Context_Snooze,
				this.menuItem_Context_SendLater,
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
				this.menuItem_Context_Separator8,
				this.menuItem_Context_DownloadSelected,
				this.menuItem_Context_Separator9,
				this.menuItem_Context_CreateRuleSender,
				this.menuItem_Context_SenderAsSpam,
				this.menuItem_Context_Separator10,
				this.menuItem_Context_Export,
				this.menuItem_Context_Separator11,
				this.menuItem_Context_ShowMailHeader,
				this.menuItem_Context_ShowMailSource});
			this.menuStripContext.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContext, "menuStripContext");
			this.menuStripContext.Opening += this.contextMenuMessages_Opening;
			// 
			// menuItem_Context_Open
			// 
			this.menuItem_Context_Open.Name = "menuItem_Context_Open";
			resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
			this.menuItem_Context_Open.Click += this.menuOpen_Click;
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
			this.menuItem_Context_Reply.Click += this.menuReply_Click;
			// 
			// menuItem_Context_ReplyAll
			// 
			this.menuItem_Context_ReplyAll.Name = "menuItem_Context_ReplyAll";
			resources.ApplyResources(this.menuItem_Context_ReplyAll, "menuItem_Context_ReplyAll");
			this.menuItem_Context_ReplyAll.Click += this.menuItem_Context_ReplyToAll_Click;
			// 
			// menuItem_Context_Forward
			// 
			this.menuItem_Context_Forward.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_Context_Forward1,
				this.menuItem_Context_ForwardAsAttachment,
				this.menuItem_Context_ForwardAsOriginal});
			this.menuItem_Context_Forward.Name = "menuItem_Context_Forward";
			resources.ApplyResources(this.menuItem_Context_Forward, "menuItem_Context_Forward");
			this.menuItem_Context_Forward.Click += this.menuForward_Click;
			// 
			// menuItem_Context_Forward1
			// 
			this.menuItem_Context_Forward1.Name = "menuItem_Context_Forward1";
			resources.ApplyResources(this.menuItem_Context_Forward1, "menuItem_Context_Forward1");
			this.menuItem_Context_Forward1.Click += this.menuForward_Forward_Click;
			// 
			// menuItem_Context_ForwardAsAttachment
			// 
			this.menuItem_Context_ForwardAsAttachment.Name = "menuItem_Context_ForwardAsAttachment";
			resources.ApplyResources(this.menuItem_Context_ForwardAsAttachment, "menuItem_Context_ForwardAsAttachment");
			this.menuItem_Context_ForwardAsAttachment.Click += this.menuItem_Context_ForwardAsAttachment_Click;
			// 
			// menuItem_Context_ForwardAsOriginal
			// 
			this.menuItem_Context_ForwardAsOriginal.Name = "menuItem_Context_ForwardAsOriginal";
			resources.ApplyResources(this.menuItem_Context_ForwardAsOriginal, "menuItem_Context_ForwardAsOriginal");
			this.menuItem_Context_ForwardAsOriginal.Click += this.menuItem_Context_ForwardAsOriginal_Click;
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
			this.menuItem_Context_Flag.Click += this.menuFlag_Click;
			// 
			// menuItem_Context_MarkAsRead
			// 
			this.menuItem_Context_MarkAsRead.Name = "menuItem_Context_MarkAsRead";
			resources.ApplyResources(this.menuItem_Context_MarkAsRead, "menuItem_Context_MarkAsRead");
			this.menuItem_Context_MarkAsRead.Click += this.menuMarkAsRead_Click;
			// 
			// menuItem_Context_MarkAsUnread
			// 
			this.menuItem_Context_MarkAsUnread.Name = "menuItem_Context_MarkAsUnread";
			resources.ApplyResources(this.menuItem_Context_MarkAsUnread, "menuItem_Context_MarkAsUnread");
			this.menuItem_Context_MarkAsUnread.Click += this.menuMarkAsUnread_Click;
			// 
			// menuItem_Context_Tag
			// 
			this.menuItem_Context_Tag.Name = "menuItem_Context_Tag";
			resources.ApplyResources(this.menuItem_Context_Tag, "menuItem_Context_Tag");
			this.menuItem_Context_Tag.UseActiveItems = false;
			// 
			// menuItem_Context_Snooze
			// 
			this.menuItem_Context_Snooze.DropDownItems.AddRange(new ToolStripItem[] {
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
			this.menuItem_Context_Snooze.DropDownOpening += this.menuItem_Context_Snooze_DropDownOpening;
			// 
			// menuItem_Context_Snooze_LaterToday
			// 
			this.menuItem_Context_Snooze_LaterToday.Name = "menuItem_Context_Snooze_LaterToday";
			resources.ApplyResources(this.menuItem_Context_Snooze_LaterToday, "menuItem_Context_Snooze_LaterToday");
			this.menuItem_Context_Snooze_LaterToday.Click += this.menuItem_Context_Snooze_Option_Click;
			// 
			// menuItem_Context_Snooze_Tomorrow
			// 
			this.menuItem_Context_Snooze_Tomorrow.Name = "menuItem_Context_Snooze_Tomorrow";
			resources.ApplyResources(this.menuItem_Context_Snooze_Tomorrow, "menuItem_Context_Snooze_Tomorrow");
			this.menuItem_Context_Snooze_Tomorrow.Click += this.menuItem_Context_Snooze_Option_Click;
			// 
			// menuItem_Context_Snooze_LaterThisWeek
			// 
			this.menuItem_Context_Snooze_LaterThisWeek.Name = "menuItem_Context_Snooze_LaterThisWeek";
			resources.ApplyResources(this.menuItem_Context_Snooze_LaterThisWeek, "menuItem_Context_Snooze_LaterThisWeek");
			this.menuItem_Context_Snooze_LaterThisWeek.Click += this.menuItem_Context_Snooze_Option_Click;
			// 
			// menuItem_Context_Snooze_ThisWeekend
			// 
			this.menuItem_Context_Snooze_ThisWeekend.Name = "menuItem_Context_Snooze_ThisWeekend";
			resources.ApplyResources(this.menuItem_Context_Snooze_ThisWeekend, "menuItem_Context_Snooze_ThisWeekend");
			this.menuItem_Context_Snooze_ThisWeekend.Click += this.menuItem_Context_Snooze_Option_Click;
			// 
			// menuItem_Context_Snooze_NextWeek
			// 
			this.menuItem_Context_Snooze_NextWeek.Name = "menuItem_Context_Snooze_NextWeek";
			resources.ApplyResources(this.menuItem_Context_Snooze_NextWeek, "menuItem_Context_Snooze_NextWeek");
			this.menuItem_Context_Snooze_NextWeek.Click += this.menuItem_Context_Snooze_Option_Click;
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
			this.menuItem_Context_Snooze_PickDateAndTime.Click += this.menuItem_Context_Snooze_PickDateAndTime_Click;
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
			this.menuItem_Context_Snooze_Unsnooze.Click += this.menuItem_Context_Snooze_Option_Click;
			// 
			// menuItem_Context_SendLater
			// 
			this.menuItem_Context_SendLater.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_Context_SendLater_SendNow,
				this.menuItem_Context_SendLater_ChangeDateTime});
			this.menuItem_Context_SendLater.Name = "menuItem_Context_SendLater";
			resources.ApplyResources(this.menuItem_Context_SendLater, "menuItem_Context_SendLater");
			// 
			// menuItem_Context_SendLater_SendNow
			// 
			this.menuItem_Context_SendLater_SendNow.Name = "menuItem_Context_SendLater_SendNow";
			resources.ApplyResources(this.menuItem_Context_SendLater_SendNow, "menuItem_Context_SendLater_SendNow");
			this.menuItem_Context_SendLater_SendNow.Click += this.menuItem_Context_SendLater_SendNow_Click;
			// 
			// menuItem_Context_SendLater_ChangeDateTime
			// 
			this.menuItem_Context_SendLater_ChangeDateTime.Name = "menuItem_Context_SendLater_ChangeDateTime";
			resources.ApplyResources(this.menuItem_Context_SendLater_ChangeDateTime, "menuItem_Context_SendLater_ChangeDateTime");
			this.menuItem_Context_SendLater_ChangeDateTime.Click += this.menuItem_Context_SendLater_ChangeDateTime_Click;
			// 
			// menuItem_Context_WatchForReply
			// 
			this.menuItem_Context_WatchForReply.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_Context_WatchForReply_NotifyWhenReplied,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied,
				this.menuItem_Context_WatchForReply_Separator1,
				this.menuItem_Context_WatchForReply_StopWatching});
			this.menuItem_Context_WatchForReply.Name = "menuItem_Context_WatchForReply";
			resources.ApplyResources(this.menuItem_Context_WatchForReply, "menuItem_Context_WatchForReply");
			this.menuItem_Context_WatchForReply.DropDownOpening += this.menuItem_Context_WatchForReply_DropDownOpening;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenReplied
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenReplied";
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenReplied, "menuItem_Context_WatchForReply_NotifyWhenReplied");
			this.menuItem_Context_WatchForReply_NotifyWhenReplied.Click += this.menuItem_Context_WatchForReply_Click;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification,
				this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification});
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied";
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied, "menuItem_Context_WatchForReply_NotifyWhenNotReplied");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownOpening += this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes";
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Tag = MailNotificationNotifyWhenNotRepliedOptions.In30Minutes;
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour";
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Tag = MailNotificationNotifyWhenNotRepliedOptions.In1Hour;
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours";
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Tag = MailNotificationNotifyWhenNotRepliedOptions.In3Hours;
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday";
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Tag = MailNotificationNotifyWhenNotRepliedOptions.LaterToday;
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow";
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Tag = MailNotificationNotifyWhenNotRepliedOptions.Tomorrow;
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days";
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Tag = MailNotificationNotifyWhenNotRepliedOptions.In3Days;
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek";
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Tag = MailNotificationNotifyWhenNotRepliedOptions.InAWeek;
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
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
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Tag = MailNotificationNotifyWhenNotRepliedOptions.None;
			// 
			// menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification
			// 
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Name = "menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification";
			resources.ApplyResources(this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification, "menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification");
			this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Click += this.menuItem_Context_WatchForNotRepliedSetTime;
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
			this.menuItem_Context_WatchForReply_StopWatching.Click += this.menuItem_Context_WatchForReply_StopWatching_Click;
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
			this.menuItem_Context_SaveAs.Click += this.menuItem_Context_SaveAs_Click;
			// 
			// menuItem_Context_Delete
			// 
			this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
			resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
			this.menuItem_Context_Delete.Click += this.menuDelete_Click;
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
			this.menuItem_Context_CopyToFolder.Click += this.menuCopy_Click;
			// 
			// menuItem_Context_MoveToFolder
			// 
			this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
			resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
			this.menuItem_Context_MoveToFolder.Click += this.menuMove_Click;
			// 
			// menuItem_Context_MoveToJunk
			// 
			this.menuItem_Context_MoveToJunk.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_Context_MoveToJunk_MoveToJunk,
				this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail,
				this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain});
			this.menuItem_Context_MoveToJunk.Name = "menuItem_Context_MoveToJunk";
			resources.ApplyResources(this.menuItem_Context_MoveToJunk, "menuItem_Context_MoveToJunk");
			this.menuItem_Context_MoveToJunk.Click += this.menuItem_Context_MoveToJunk_Click;
			// 
			// menuItem_Context_MoveToJunk_MoveToJunk
			// 
			this.menuItem_Context_MoveToJunk_MoveToJunk.Name = "menuItem_Context_MoveToJunk_MoveToJunk";
			resources.ApplyResources(this.menuItem_Context_MoveToJunk_MoveToJunk, "menuItem_Context_MoveToJunk_MoveToJunk");
			this.menuItem_Context_MoveToJunk_MoveToJunk.Click += this.menuItem_Context_MoveToJunk_MoveToJunk_Click;
			// 
			// menuItem_Context_MoveToJunk_MoveAndBlacklistEmail
			// 
			this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail.Name = "menuItem_Context_MoveToJunk_MoveAndBlacklistEmail";
			resources.ApplyResources(this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail, "menuItem_Context_MoveToJunk_MoveAndBlacklistEmail");
			this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail.Click += this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click;
			// 
			// menuItem_Context_MoveToJunk_MoveAndBlacklistDomain
			// 
			this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain.Name = "menuItem_Context_MoveToJunk_MoveAndBlacklistDomain";
			resources.ApplyResources(this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain, "menuItem_Context_MoveToJunk_MoveAndBlacklistDomain");
			this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain.Click += this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click;
			// 
			// menuItem_Context_MoveToInbox
			// 
			this.menuItem_Context_MoveToInbox.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_Context_MoveToInbox_MoveToInbox,
				this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail,
				this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain});
			this.menuItem_Context_MoveToInbox.Name = "menuItem_Context_MoveToInbox";
			resources.ApplyResources(this.menuItem_Context_MoveToInbox, "menuItem_Context_MoveToInbox");
			this.menuItem_Context_MoveToInbox.Click += this.menuItem_Context_MoveToInbox_Click;
			// 
			// menuItem_Context_MoveToInbox_MoveToInbox
			// 
			this.menuItem_Context_MoveToInbox_MoveToInbox.Name = "menuItem_Context_MoveToInbox_MoveToInbox";
			resources.ApplyResources(this.menuItem_Context_MoveToInbox_MoveToInbox, "menuItem_Context_MoveToInbox_MoveToInbox");
			this.menuItem_Context_MoveToInbox_MoveToInbox.Click += this.menuItem_Context_MoveToInbox_MoveToInbox_Click;
			// 
			// menuItem_Context_MoveToInbox_MoveAndRemoveEmail
			// 
			this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail.Name = "menuItem_Context_MoveToInbox_MoveAndRemoveEmail";
			resources.ApplyResources(this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail, "menuItem_Context_MoveToInbox_MoveAndRemoveEmail");
			this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail.Click += this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click;
			// 
			// menuItem_Context_MoveToInbox_MoveAndRemoveDomain
			// 
			this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain.Name = "menuItem_Context_MoveToInbox_MoveAndRemoveDomain";
			resources.ApplyResources(this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain, "menuItem_Context_MoveToInbox_MoveAndRemoveDomain");
			this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain.Click += this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click;
			// 
			// menuItem_Context_MoveToArchive
			// 
			this.menuItem_Context_MoveToArchive.Name = "menuItem_Context_MoveToArchive";
			resources.ApplyResources(this.menuItem_Context_MoveToArchive, "menuItem_Context_MoveToArchive");
			this.menuItem_Context_MoveToArchive.Click += this.menuItem_Context_MoveToArchive_Click;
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
			this.menuItem_Context_BlackListSender.Click += this.menuItem_Context_BlackListSender_Click;
			// 
			// menuItem_Context_BlackListSenderDomain
			// 
			this.menuItem_Context_BlackListSenderDomain.Name = "menuItem_Context_BlackListSenderDomain";
			resources.ApplyResources(this.menuItem_Context_BlackListSenderDomain, "menuItem_Context_BlackListSenderDomain");
			this.menuItem_Context_BlackListSenderDomain.Click += this.menuItem_Context_BlackListSenderDomain_Click;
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
			this.menuItem_Context_Print.Click += this.menuPrint_Click;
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
			this.menuItem_Context_CreateMeetingFromMessage.Click += this.menuItem_Context_CreateMeetingFromMessage_Click;
			// 
			// menuItem_Context_CreateTaskFromMessage
			// 
			this.menuItem_Context_CreateTaskFromMessage.Name = "menuItem_Context_CreateTaskFromMessage";
			resources.ApplyResources(this.menuItem_Context_CreateTaskFromMessage, "menuItem_Context_CreateTaskFromMessage");
			this.menuItem_Context_CreateTaskFromMessage.Click += this.menuItem_Context_CreateTaskFromMessage_Click;
			// 
			// menuItem_Context_Separator8
			// 
			this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
			resources.ApplyResources(this.menuItem_Context_Separator8, "menuItem_Context_Separator8");
			// 
			// menuItem_Context_DownloadSelected
			// 
			this.menuItem_Context_DownloadSelected.Name = "menuItem_Context_DownloadSelected";
			resources.ApplyResources(this.menuItem_Context_DownloadSelected, "menuItem_Context_DownloadSelected");
			this.menuItem_Context_DownloadSelected.Click += this.menuItem_Context_DownloadSelected_Click;
			// 
			// menuItem_Context_Separator9
			// 
			this.menuItem_Context_Separator9.Name = "menuItem_Context_Separator9";
			resources.ApplyResources(this.menuItem_Context_Separator9, "menuItem_Context_Separator9");
			// 
			// menuItem_Context_CreateRuleSender
			// 
			this.menuItem_Context_CreateRuleSender.Name = "menuItem_Context_CreateRuleSender";
			resources.ApplyResources(this.menuItem_Context_CreateRuleSender, "menuItem_Context_CreateRuleSender");
			this.menuItem_Context_CreateRuleSender.Click += this.menuItem_Context_CreateRuleSender_Click;
			// 
			// menuItem_Context_SenderAsSpam
			// 
			this.menuItem_Context_SenderAsSpam.Name = "menuItem_Context_SenderAsSpam";
			resources.ApplyResources(this.menuItem_Context_SenderAsSpam, "menuItem_Context_SenderAsSpam");
			this.menuItem_Context_SenderAsSpam.Click += this.menuItem_Context_SenderAsSpam_Click;
			// 
			// menuItem_Context_Separator10
			// 
			this.menuItem_Context_Separator10.Name = "menuItem_Context_Separator10";
			resources.ApplyResources(this.menuItem_Context_Separator10, "menuItem_Context_Separator10");
			// 
			// menuItem_Context_Export
			// 
			this.menuItem_Context_Export.AccessibleRole = AccessibleRole.Default;
			this.menuItem_Context_Export.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_Context_Export_ExportToCSV,
				this.menuItem_Context_Export_ExportToHTML});
			this.menuItem_Context_Export.Name = "menuItem_Context_Export";
			resources.ApplyResources(this.menuItem_Context_Export, "menuItem_Context_Export");
			// 
			// menuItem_Context_Export_ExportToCSV
			// 
			this.menuItem_Context_Export_ExportToCSV.Name = "menuItem_Context_Export_ExportToCSV";
			resources.ApplyResources(this.menuItem_Context_Export_ExportToCSV, "menuItem_Context_Export_ExportToCSV");
			this.menuItem_Context_Export_ExportToCSV.Click += this.menuItem_Context_Export_ExportToCSV_Click;
			// 
			// menuItem_Context_Export_ExportToHTML
			// 
			this.menuItem_Context_Export_ExportToHTML.Name = "menuItem_Context_Export_ExportToHTML";
			resources.ApplyResources(this.menuItem_Context_Export_ExportToHTML, "menuItem_Context_Export_ExportToHTML");
			this.menuItem_Context_Export_ExportToHTML.Click += this.menuItem_Context_Export_ExportToHTML_Click;
			// 
			// menuItem_Context_Separator11
			// 
			this.menuItem_Context_Separator11.Name = "menuItem_Context_Separator11";
			resources.ApplyResources(this.menuItem_Context_Separator11, "menuItem_Context_Separator11");
			// 
			// menuItem_Context_ShowMailHeader
			// 
			this.menuItem_Context_ShowMailHeader.Name = "menuItem_Context_ShowMailHeader";
			resources.ApplyResources(this.menuItem_Context_ShowMailHeader, "menuItem_Context_ShowMailHeader");
			this.menuItem_Context_ShowMailHeader.Click += this.menuShowHeader_Click;
			// 
			// menuItem_Context_ShowMailSource
			// 
			this.menuItem_Context_ShowMailSource.Name = "menuItem_Context_ShowMailSource";
			resources.ApplyResources(this.menuItem_Context_ShowMailSource, "menuItem_Context_ShowMailSource");
			this.menuItem_Context_ShowMailSource.Click += this.menuShowSource_Click;
			// 
			// menuStripNoDataLocationContext
			// 
			this.menuStripNoDataLocationContext.Items.AddRange(new ToolStripItem[] {
				this.menuItem_NoDataLocationContext_Open});
			this.menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
			resources.ApplyResources(this.menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
			this.menuStripNoDataLocationContext.Opening += this.menuStripNoDataLocationContext_Opening;
			// 
			// menuItem_NoDataLocationContext_Open
			// 
			this.menuItem_NoDataLocationContext_Open.Name = "menuItem_NoDataLocationContext_Open";
			resources.ApplyResources(this.menuItem_NoDataLocationContext_Open, "menuItem_NoDataLocationContext_Open");
			this.menuItem_NoDataLocationContext_Open.Click += this.newToolStripMenuItem_Click;
			// 
			// menuStripContextGroupHeader
			// 
			this.menuStripContextGroupHeader.Items.AddRange(new ToolStripItem[] {
				this.menuItem_GroupHeader_CollapseAll,
				this.menuItem_GroupHeader_ExpandAll,
				this.menuItem_GroupHeader_Separator1,
				this.menuItem_GroupHeader_OpenItems,
				this.menuItem_GroupHeader_Separator2,
				this.menuItem_GroupHeader_Reply,
				this.menuItem_GroupHeader_ReplyAll,
				this.menuItem_GroupHeader_Forward,
				this.menuItem_GroupHeader_Separator3,
				this.menuItem_GroupHeader_Flag,
				this.menuItem_GroupHeader_MarkAsRead,
				this.menuItem_GroupHeader_MarkAsUnread,
				this.menuItem_GroupHeader_Tag,
				this.menuItem_GroupHeader_Separator4,
				this.menuItem_GroupHeader_Save,
				this.menuItem_GroupHeader_Delete,
				this.toolStripSeparator1,
				this.menuItem_GroupHeader_MoveToJunk,
				this.menuItem_GroupHeader_MoveToInbox,
				this.menuItem_GroupHeader_MoveToArchive,
				this.menuItem_GroupHeader_Separator_BlackList,
				this.menuItem_GroupHeader_BlackListSender,
				this.menuItem_GroupHeader_BlackListSenderDomain,
				this.menuItem_GroupHeader_Separator5,
				this.menuItem_GroupHeader_MoveToFolder,
				this.menuItem_GroupHeader_CopyToFolder,
				this.menuItem_GroupHeader_Separator6,
				this.menuItem_GroupHeader_Print,
				this.menuItem_GroupHeader_Separator7,
				this.menuItem_GroupHeader_DownloadSelected,
				this.menuItem_GroupHeader_Separator8,
				this.menuItem_GroupHeader_ExportList});
			this.menuStripContextGroupHeader.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContextGroupHeader, "menuStripContextGroupHeader");
			this.menuStripContextGroupHeader.Opening += this.contextMenuMessages_Opening;
			// 
			// menuItem_GroupHeader_CollapseAll
			// 
			this.menuItem_GroupHeader_CollapseAll.Name = "menuItem_GroupHeader_CollapseAll";
			resources.ApplyResources(this.menuItem_GroupHeader_CollapseAll, "menuItem_GroupHeader_CollapseAll");
			this.menuItem_GroupHeader_CollapseAll.Click += this.toolStripGroupMenuItemCollapseAll_Click;
			// 
			// menuItem_GroupHeader_ExpandAll
			// 
			this.menuItem_GroupHeader_ExpandAll.Name = "menuItem_GroupHeader_ExpandAll";
			resources.ApplyResources(this.menuItem_GroupHeader_ExpandAll, "menuItem_GroupHeader_ExpandAll");
			this.menuItem_GroupHeader_ExpandAll.Click += this.toolStripGroupMenuItemExpandAll_Click;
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
			this.menuItem_GroupHeader_OpenItems.Click += this.menuOpen_Click;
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
			this.menuItem_GroupHeader_Reply.Click += this.menuReply_Click;
			// 
			// menuItem_GroupHeader_ReplyAll
			// 
			this.menuItem_GroupHeader_ReplyAll.Name = "menuItem_GroupHeader_ReplyAll";
			resources.ApplyResources(this.menuItem_GroupHeader_ReplyAll, "menuItem_GroupHeader_ReplyAll");
			this.menuItem_GroupHeader_ReplyAll.Click += this.menuItem_Context_ReplyToAll_Click;
			// 
			// menuItem_GroupHeader_Forward
			// 
			this.menuItem_GroupHeader_Forward.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_GroupHeader_Forward_Forward,
				this.menuItem_GroupHeader_Forward_ForwardAsAttachment,
				this.menuItem_GroupHeader_Forward_ForwardAsOriginal});
			this.menuItem_GroupHeader_Forward.Name = "menuItem_GroupHeader_Forward";
			resources.ApplyResources(this.menuItem_GroupHeader_Forward, "menuItem_GroupHeader_Forward");
			this.menuItem_GroupHeader_Forward.Click += this.menuForward_Click;
			// 
			// menuItem_GroupHeader_Forward_Forward
			// 
			this.menuItem_GroupHeader_Forward_Forward.Name = "menuItem_GroupHeader_Forward_Forward";
			resources.ApplyResources(this.menuItem_GroupHeader_Forward_Forward, "menuItem_GroupHeader_Forward_Forward");
			this.menuItem_GroupHeader_Forward_Forward.Click += this.menuForward_Forward_Click;
			// 
			// menuItem_GroupHeader_Forward_ForwardAsAttachment
			// 
			this.menuItem_GroupHeader_Forward_ForwardAsAttachment.Name = "menuItem_GroupHeader_Forward_ForwardAsAttachment";
			resources.ApplyResources(this.menuItem_GroupHeader_Forward_ForwardAsAttachment, "menuItem_GroupHeader_Forward_ForwardAsAttachment");
			this.menuItem_GroupHeader_Forward_ForwardAsAttachment.Click += this.menuItem_Context_ForwardAsAttachment_Click;
			// 
			// menuItem_GroupHeader_Forward_ForwardAsOriginal
			// 
			this.menuItem_GroupHeader_Forward_ForwardAsOriginal.Name = "menuItem_GroupHeader_Forward_ForwardAsOriginal";
			resources.ApplyResources(this.menuItem_GroupHeader_Forward_ForwardAsOriginal, "menuItem_GroupHeader_Forward_ForwardAsOriginal");
			this.menuItem_GroupHeader_Forward_ForwardAsOriginal.Click += this.menuItem_Context_ForwardAsOriginal_Click;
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
			this.menuItem_GroupHeader_Flag.Click += this.menuFlag_Click;
			// 
			// menuItem_GroupHeader_MarkAsRead
			// 
			this.menuItem_GroupHeader_MarkAsRead.Name = "menuItem_GroupHeader_MarkAsRead";
			resources.ApplyResources(this.menuItem_GroupHeader_MarkAsRead, "menuItem_GroupHeader_MarkAsRead");
			this.menuItem_GroupHeader_MarkAsRead.Click += this.menuMarkAsRead_Click;
			// 
			// menuItem_GroupHeader_MarkAsUnread
			// 
			this.menuItem_GroupHeader_MarkAsUnread.Name = "menuItem_GroupHeader_MarkAsUnread";
			resources.ApplyResources(this.menuItem_GroupHeader_MarkAsUnread, "menuItem_GroupHeader_MarkAsUnread");
			this.menuItem_GroupHeader_MarkAsUnread.Click += this.menuMarkAsUnread_Click;
			// 
			// menuItem_GroupHeader_Tag
			// 
			this.menuItem_GroupHeader_Tag.Name = "menuItem_GroupHeader_Tag";
			resources.ApplyResources(this.menuItem_GroupHeader_Tag, "menuItem_GroupHeader_Tag");
			this.menuItem_GroupHeader_Tag.UseActiveItems = false;
			// 
			// menuItem_GroupHeader_Separator4
			// 
			this.menuItem_GroupHeader_Separator4.Name = "menuItem_GroupHeader_Separator4";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator4, "menuItem_GroupHeader_Separator4");
			// 
			// menuItem_GroupHeader_Save
			// 
			this.menuItem_GroupHeader_Save.Name = "menuItem_GroupHeader_Save";
			resources.ApplyResources(this.menuItem_GroupHeader_Save, "menuItem_GroupHeader_Save");
			this.menuItem_GroupHeader_Save.Click += this.menuItem_Context_SaveAs_Click;
			// 
			// menuItem_GroupHeader_Delete
			// 
			this.menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
			resources.ApplyResources(this.menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
			this.menuItem_GroupHeader_Delete.Click += this.menuDelete_Click;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// menuItem_GroupHeader_MoveToJunk
			// 
			this.menuItem_GroupHeader_MoveToJunk.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_GroupHeader_MoveToJunk_MoveToJunk,
				this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail,
				this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain});
			this.menuItem_GroupHeader_MoveToJunk.Name = "menuItem_GroupHeader_MoveToJunk";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk, "menuItem_GroupHeader_MoveToJunk");
			this.menuItem_GroupHeader_MoveToJunk.Click += this.menuItem_Context_MoveToJunk_Click;
			// 
			// menuItem_GroupHeader_MoveToJunk_MoveToJunk
			// 
			this.menuItem_GroupHeader_MoveToJunk_MoveToJunk.Name = "menuItem_GroupHeader_MoveToJunk_MoveToJunk";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk_MoveToJunk, "menuItem_GroupHeader_MoveToJunk_MoveToJunk");
			this.menuItem_GroupHeader_MoveToJunk_MoveToJunk.Click += this.menuItem_Context_MoveToJunk_MoveToJunk_Click;
			// 
			// menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail
			// 
			this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail.Name = "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail, "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail");
			this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail.Click += this.menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click;
			// 
			// menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain
			// 
			this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain.Name = "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain, "menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain");
			this.menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain.Click += this.menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click;
			// 
			// menuItem_GroupHeader_MoveToInbox
			// 
			this.menuItem_GroupHeader_MoveToInbox.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_GroupHeader_MoveToInbox_MoveToInbox,
				this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail,
				this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain});
			this.menuItem_GroupHeader_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox, "menuItem_GroupHeader_MoveToInbox");
			this.menuItem_GroupHeader_MoveToInbox.Click += this.menuItem_Context_MoveToInbox_Click;
			// 
			// menuItem_GroupHeader_MoveToInbox_MoveToInbox
			// 
			this.menuItem_GroupHeader_MoveToInbox_MoveToInbox.Name = "menuItem_GroupHeader_MoveToInbox_MoveToInbox";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox_MoveToInbox, "menuItem_GroupHeader_MoveToInbox_MoveToInbox");
			this.menuItem_GroupHeader_MoveToInbox_MoveToInbox.Click += this.menuItem_Context_MoveToInbox_Click;
			// 
			// menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail
			// 
			this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail.Name = "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail, "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail");
			this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail.Click += this.menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click;
			// 
			// menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain
			// 
			this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain.Name = "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain, "menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain");
			this.menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain.Click += this.menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click;
			// 
			// menuItem_GroupHeader_MoveToArchive
			// 
			this.menuItem_GroupHeader_MoveToArchive.Name = "menuItem_GroupHeader_MoveToArchive";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToArchive, "menuItem_GroupHeader_MoveToArchive");
			this.menuItem_GroupHeader_MoveToArchive.Click += this.menuItem_Context_MoveToArchive_Click;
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
			this.menuItem_GroupHeader_BlackListSender.Click += this.menuItem_GroupHeader_BlackListSender_Click;
			// 
			// menuItem_GroupHeader_BlackListSenderDomain
			// 
			this.menuItem_GroupHeader_BlackListSenderDomain.Name = "menuItem_GroupHeader_BlackListSenderDomain";
			resources.ApplyResources(this.menuItem_GroupHeader_BlackListSenderDomain, "menuItem_GroupHeader_BlackListSenderDomain");
			this.menuItem_GroupHeader_BlackListSenderDomain.Click += this.menuItem_GroupHeader_BlackListSenderDomain_Click;
			// 
			// menuItem_GroupHeader_Separator5
			// 
			this.menuItem_GroupHeader_Separator5.Name = "menuItem_GroupHeader_Separator5";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator5, "menuItem_GroupHeader_Separator5");
			// 
			// menuItem_GroupHeader_MoveToFolder
			// 
			this.menuItem_GroupHeader_MoveToFolder.Name = "menuItem_GroupHeader_MoveToFolder";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToFolder, "menuItem_GroupHeader_MoveToFolder");
			this.menuItem_GroupHeader_MoveToFolder.Click += this.menuMove_Click;
			// 
			// menuItem_GroupHeader_CopyToFolder
			// 
			this.menuItem_GroupHeader_CopyToFolder.Name = "menuItem_GroupHeader_CopyToFolder";
			resources.ApplyResources(this.menuItem_GroupHeader_CopyToFolder, "menuItem_GroupHeader_CopyToFolder");
			this.menuItem_GroupHeader_CopyToFolder.Click += this.menuCopy_Click;
			// 
			// menuItem_GroupHeader_Separator6
			// 
			this.menuItem_GroupHeader_Separator6.Name = "menuItem_GroupHeader_Separator6";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator6, "menuItem_GroupHeader_Separator6");
			// 
			// menuItem_GroupHeader_Print
			// 
			this.menuItem_GroupHeader_Print.Name = "menuItem_GroupHeader_Print";
			resources.ApplyResources(this.menuItem_GroupHeader_Print, "menuItem_GroupHeader_Print");
			this.menuItem_GroupHeader_Print.Click += this.menuPrint_Click;
			// 
			// menuItem_GroupHeader_Separator7
			// 
			this.menuItem_GroupHeader_Separator7.Name = "menuItem_GroupHeader_Separator7";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator7, "menuItem_GroupHeader_Separator7");
			// 
			// menuItem_GroupHeader_DownloadSelected
			// 
			this.menuItem_GroupHeader_DownloadSelected.Name = "menuItem_GroupHeader_DownloadSelected";
			resources.ApplyResources(this.menuItem_GroupHeader_DownloadSelected, "menuItem_GroupHeader_DownloadSelected");
			this.menuItem_GroupHeader_DownloadSelected.Click += this.menuItem_Context_DownloadSelected_Click;
			// 
			// menuItem_GroupHeader_Separator8
			// 
			this.menuItem_GroupHeader_Separator8.Name = "menuItem_GroupHeader_Separator8";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator8, "menuItem_GroupHeader_Separator8");
			// 
			// menuItem_GroupHeader_ExportList
			// 
			this.menuItem_GroupHeader_ExportList.AccessibleRole = AccessibleRole.Default;
			this.menuItem_GroupHeader_ExportList.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuItem_GroupHeader_ExportList_ExportToCSV,
				this.menuItem_GroupHeader_ExportList_ExportToHTML});
			this.menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList, "menuItem_GroupHeader_ExportList");
			// 
			// menuItem_GroupHeader_ExportList_ExportToCSV
			// 
			this.menuItem_GroupHeader_ExportList_ExportToCSV.BackColor = SystemColors.Control;
			this.menuItem_GroupHeader_ExportList_ExportToCSV.Name = "menuItem_GroupHeader_ExportList_ExportToCSV";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToCSV, "menuItem_GroupHeader_ExportList_ExportToCSV");
			this.menuItem_GroupHeader_ExportList_ExportToCSV.Click += this.toolStripGroupMenuItemExportToCSV_Click;
			// 
			// menuItem_GroupHeader_ExportList_ExportToHTML
			// 
			this.menuItem_GroupHeader_ExportList_ExportToHTML.Name = "menuItem_GroupHeader_ExportList_ExportToHTML";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToHTML, "menuItem_GroupHeader_ExportList_ExportToHTML");
			this.menuItem_GroupHeader_ExportList_ExportToHTML.Click += this.toolStripGroupMenuItemExportToHTML_Click;
			// 
			// mailPopup
			// 
			resources.ApplyResources(this.mailPopup, "mailPopup");
			this.mailPopup.Name = "mailPopup";
			// 
			// controlMessages
			// 
			this.AllowDrop = true;
			this.ContextMenuStrip = this.menuStripContext;
			this.Controls.Add(this.mailPopup);
			resources.ApplyResources(this, "$this");
			this.GroupHeaderContextMenuStrip = this.menuStripContextGroupHeader;
			this.Name = "controlMessages";
			this.NoDataContextMenuStrip = this.menuStripNoDataLocationContext;
			this.DragDrop += this.controlMessages_DragDrop;
			this.Controls.SetChildIndex(this.mailPopup, 0);
			this.menuStripContext.ResumeLayout(false);
			this.menuStripNoDataLocationContext.ResumeLayout(false);
			this.menuStripContextGroupHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
