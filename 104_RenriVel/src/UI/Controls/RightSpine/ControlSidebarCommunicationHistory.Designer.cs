using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.History;
using RenriVel.UI.Rules;

namespace RenriVel.UI.Controls.RightSpine
{
    public partial class ControlSidebarCommunicationHistory
    {
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new(typeof(ControlSidebarCommunicationHistory));
            menuStripContextNoSelectedItem = new ContextMenuStripEx(components);
            menuItem_ContextNoSelected_SelectAll = new ToolStripMenuItemEx();
            menuItem_Context_ShowMailSource = new ToolStripMenuItemEx();
            menuItem_Context_ShowMailHeader = new ToolStripMenuItemEx();
            menuItem_Context_Separator7 = new ToolStripSeparator();
            menuItem_Context_Separator8 = new ToolStripSeparator();
            controlToolbar = new ControlToolbar();
            controlSidebarSearch = new ControlSearchTextBox();
            contextMenuOptions = new ContextMenuStripEx(components);
            menuItem_Options_Search = new ToolStripMenuItemEx();
            menuItem_Options_Separator1 = new ToolStripSeparator();
            menuItem_Options_SortOrder = new ToolStripMenuItemEx();
            menuItem_Options_SortOrder_Ascending = new ToolStripMenuItemEx();
            menuItem_Options_SortOrder_Descending = new ToolStripMenuItemEx();
            menuItem_Options_ShowGroups = new ToolStripMenuItemEx();
            menuItem_Options_Separator2 = new ToolStripSeparator();
            menuItem_Options_ShowIncoming = new ToolStripMenuItemEx();
            menuItem_Options_ShowOutgoing = new ToolStripMenuItemEx();
            toolStripSeparator1 = new ToolStripSeparator();
            menuItem_Options_ShowMails = new ToolStripMenuItemEx();
            menuItem_Options_ShowIM = new ToolStripMenuItemEx();
            menuItem_Options_Separator3 = new ToolStripSeparator();
            menuItem_Options_IncludeOtherSenders = new
                ToolStripMenuItemEx();
            menuItem_Options_IncludeEntireDomain = new
                ToolStripMenuItemEx();
            menuItem_Options_Separator4 = new ToolStripSeparator();
            menuItem_Options_ChooseFolders = new ToolStripMenuItemEx();
            controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
            menuItem_Context_Separator2 = new ToolStripSeparator();
            menuItem_Context_Reply = new ToolStripMenuItemEx();
            menuItem_Context_Reply_Reply = new ToolStripMenuItemEx();
            menuItem_Context_Print = new ToolStripMenuItemEx();
            menuItem_Context_CreateMeetingFromMessage = new ToolStripMenuItemEx();
            menuItem_Context_CreateTaskFromMessage = new ToolStripMenuItemEx();
            menuItem_Context_CreateRuleFromMessage = new
                RuleFromMessageToolStripItem();
            menuItem_Context_Forward = new ToolStripMenuItemEx();
            menuItem_Context_Forward1 = new ToolStripMenuItemEx();
            menuItem_Context_ForwardAsAttachment = new ToolStripMenuItemEx();
            menuItem_Context_ForwardAsOriginal = new ToolStripMenuItemEx();
            menuItem_Context_Resend = new ToolStripMenuItemEx();
            controlDataGrid = new ControlDataGrid();
            menuStripContext = new ContextMenuStripEx(components);
            menuItem_Context_ExpandAll = new ToolStripMenuItemEx();
            menuItem_Context_CollapseAll = new ToolStripMenuItemEx();
            menuItem_Context_Separator1 = new ToolStripSeparator();
            menuItem_Context_Open = new ToolStripMenuItemEx();
            menuItem_Context_SelectAll = new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI = new
                ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_Reply =
                new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt = new
                ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_ThankYou =
                new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_TellMeMore =
                new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested =
                new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure =
                new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_NotInterested = new
                ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime =
                new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_NotInterested_Never = new
                ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse =
                new ToolStripMenuItemEx();
            menuItem_Context_Reply_ReplyWithQuickText = new
                ToolStripMenuItemEx();
            menuItem_Context_ReplyAll = new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyAll = new
                ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI = new
                ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_Reply =
                new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt = new
                ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_ThankYou =
                new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore =
                new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested =
                new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure =
                new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_NotInterested = new
                ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime =
                new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never = new
                ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse =
                new ToolStripMenuItemEx();
            menuItem_Context_ReplyAll_ReplyWithQuickText = new
                ToolStripMenuItemEx();
            menuItem_Context_Separator3 = new ToolStripSeparator();
            menuItem_Context_Flag = new ToolStripMenuItemEx();
            menuItem_Context_Pin = new ToolStripMenuItemEx();
            menuItem_Context_MarkAsRead = new ToolStripMenuItemEx();
            menuItem_Context_MarkAsUnread = new ToolStripMenuItemEx();
            menuItem_Context_Tag = new
                RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            menuItem_Context_Classification = new
                ToolStripMenuItemEx();
            menuItem_Context_Snooze = new ToolStripMenuItemEx();
            menuItem_Context_Snooze_LaterToday = new
                ToolStripMenuItemEx();
            menuItem_Context_Snooze_Tomorrow = new ToolStripMenuItemEx();
            menuItem_Context_Snooze_LaterThisWeek = new
                ToolStripMenuItemEx();
            menuItem_Context_Snooze_ThisWeekend = new
                ToolStripMenuItemEx();
            menuItem_Context_Snooze_NextWeek = new ToolStripMenuItemEx();
            menuItem_Context_Snooze_Separator1 = new ToolStripSeparator();
            menuItem_Context_Snooze_PickDateAndTime = new
                ToolStripMenuItemEx();
            menuItem_Context_Snooze_Separator2 = new ToolStripSeparator();
            menuItem_Context_Snooze_Unsnooze = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenReplied = new
                ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied = new
                ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime
                = new ToolStripMenuItem();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting
                = new ToolStripSeparator();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification
                = new ToolStripSeparator();
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification
                = new ToolStripMenuItemEx();
            menuItem_Context_WatchForReply_Separator1
                = new ToolStripSeparator();
            menuItem_Context_WatchForReply_StopWatching
                = new ToolStripMenuItemEx();
            menuItem_Context_Separator4 = new ToolStripSeparator();
            menuItem_Context_SaveAs = new ToolStripMenuItemEx();
            menuItem_Context_Delete = new ToolStripMenuItemEx();
            menuItem_Context_Separator5 = new ToolStripSeparator();
            menuItem_Context_CopyToFolder = new ToolStripMenuItemEx();
            menuItem_Context_MoveToFolder = new ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk = new ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk_MoveToJunk = new
                ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk_MoveAndBlacklistEmail = new
                ToolStripMenuItemEx();
            menuItem_Context_MoveToJunk_MoveAndBlacklistDomain = new
                ToolStripMenuItemEx();
            menuItem_Context_MoveToArchive = new ToolStripMenuItemEx();
            menuItem_Context_Separator6 = new ToolStripSeparator();
            menuItem_Context_EditNote = new ToolStripMenuItemEx();
            communicationHistory = new CommunicationHistory(components);
            menuStripContextNoSelectedItem.SuspendLayout();
            controlToolbar.SuspendLayout();
            contextMenuOptions.SuspendLayout();
            menuStripContext.SuspendLayout();
            SuspendLayout();
            // 
            // menuStripContextNoSelectedItem
            // 
            menuStripContextNoSelectedItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_ContextNoSelected_SelectAll });
            menuStripContextNoSelectedItem.Name = "contextMenuMessages";
            resources.ApplyResources(menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
            menuStripContextNoSelectedItem.Opening += menuStripContextNoSelectedItem_Opening;
            // 
            // menuItem_ContextNoSelected_SelectAll
            // 
            menuItem_ContextNoSelected_SelectAll.Name = "menuItem_ContextNoSelected_SelectAll";
            resources.ApplyResources(menuItem_ContextNoSelected_SelectAll, "menuItem_ContextNoSelected_SelectAll");
            menuItem_ContextNoSelected_SelectAll.Click += menuItem_Context_SelectAll_Click;
            // 
            // menuItem_Context_ShowMailSource
            // 
            menuItem_Context_ShowMailSource.Name = "menuItem_Context_ShowMailSource";
            resources.ApplyResources(menuItem_Context_ShowMailSource, "menuItem_Context_ShowMailSource");
            menuItem_Context_ShowMailSource.Click += menuItem_Context_ShowMailSource_Click;
            // 
            // menuItem_Context_ShowMailHeader
            // 
            menuItem_Context_ShowMailHeader.Name = "menuItem_Context_ShowMailHeader";
            resources.ApplyResources(menuItem_Context_ShowMailHeader, "menuItem_Context_ShowMailHeader");
            menuItem_Context_ShowMailHeader.Click += menuItem_Context_ShowMailHeader_Click;
            // 
            // menuItem_Context_Separator7
            // 
            menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
            resources.ApplyResources(menuItem_Context_Separator7, "menuItem_Context_Separator7");
            // 
            // menuItem_Context_Separator8
            // 
            menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
            resources.ApplyResources(menuItem_Context_Separator8, "menuItem_Context_Separator8");
            // 
            // controlToolbar
            // 
            resources.ApplyResources(controlToolbar, "controlToolbar");
            controlToolbar.Controls.Add(controlSidebarSearch);
            controlToolbar.DrawTopLine = false;
            controlToolbar.Name = "controlToolbar";
            controlToolbar.SearchTextBox = controlSidebarSearch;
            // 
            // controlSidebarSearch
            // 
            controlSidebarSearch.AllowRoundedCorners = false;
            controlSidebarSearch.AllowSuggestions = false;
            controlSidebarSearch.AutoSearch = true;
            controlSidebarSearch.AutoselectSuggestion = false;
            controlSidebarSearch.BorderStyle = BorderStyle.None;
            resources.ApplyResources(controlSidebarSearch, "controlSidebarSearch");
            controlSidebarSearch.DontShowContextMenuIfMouseOutOfPadding = true;
            controlSidebarSearch.Name = "controlSidebarSearch";
            controlSidebarSearch.SearchedItemType = Storage.Application.ItemType.None;
            controlSidebarSearch.FilterChanged += controlSidebarSearch_FilterChanged;
            controlSidebarSearch.FilterClear += controlSidebarSearch_FilterClear;
            controlSidebarSearch.KeyDown += controlSidebarSearch_KeyDown;
            controlSidebarSearch.Leave += controlSidebarSearch_Leave;
            // 
            // contextMenuOptions
            // 
            contextMenuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Options_Search, menuItem_Options_Separator1, menuItem_Options_SortOrder, menuItem_Options_ShowGroups, menuItem_Options_Separator2, menuItem_Options_ShowIncoming, menuItem_Options_ShowOutgoing, toolStripSeparator1, menuItem_Options_ShowMails, menuItem_Options_ShowIM, menuItem_Options_Separator3, menuItem_Options_IncludeOtherSenders, menuItem_Options_IncludeEntireDomain, menuItem_Options_Separator4, menuItem_Options_ChooseFolders });
            contextMenuOptions.Name = "contextMenuFilter";
            resources.ApplyResources(contextMenuOptions, "contextMenuOptions");
            contextMenuOptions.Opening += contextMenuOptions_Opening;
            // 
            // menuItem_Options_Search
            // 
            menuItem_Options_Search.Name = "menuItem_Options_Search";
            resources.ApplyResources(menuItem_Options_Search, "menuItem_Options_Search");
            menuItem_Options_Search.Click += menuItem_Options_Search_Click;
            // 
            // menuItem_Options_Separator1
            // 
            menuItem_Options_Separator1.Name = "menuItem_Options_Separator1";
            resources.ApplyResources(menuItem_Options_Separator1, "menuItem_Options_Separator1");
            // 
            // menuItem_Options_SortOrder
            // 
            menuItem_Options_SortOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Options_SortOrder_Ascending, menuItem_Options_SortOrder_Descending });
            menuItem_Options_SortOrder.Name = "menuItem_Options_SortOrder";
            resources.ApplyResources(menuItem_Options_SortOrder, "menuItem_Options_SortOrder");
            menuItem_Options_SortOrder.DropDownOpening += menuItem_Options_SortOrder_DropDownOpening;
            // 
            // menuItem_Options_SortOrder_Ascending
            // 
            menuItem_Options_SortOrder_Ascending.Name = "menuItem_Options_SortOrder_Ascending";
            resources.ApplyResources(menuItem_Options_SortOrder_Ascending, "menuItem_Options_SortOrder_Ascending");
            menuItem_Options_SortOrder_Ascending.Click += menuItem_Options_SortOrder_Ascending_Click;
            // 
            // menuItem_Options_SortOrder_Descending
            // 
            menuItem_Options_SortOrder_Descending.Name = "menuItem_Options_SortOrder_Descending";
            resources.ApplyResources(menuItem_Options_SortOrder_Descending, "menuItem_Options_SortOrder_Descending");
            menuItem_Options_SortOrder_Descending.Click += menuItem_Options_SortOrder_Descending_Click;
            // 
            // menuItem_Options_ShowGroups
            // 
            menuItem_Options_ShowGroups.CheckOnClick = true;
            menuItem_Options_ShowGroups.Name = "menuItem_Options_ShowGroups";
            resources.ApplyResources(menuItem_Options_ShowGroups, "menuItem_Options_ShowGroups");
            menuItem_Options_ShowGroups.Click += menuItem_Options_ShowGroups_Click;
            // 
            // menuItem_Options_Separator2
            // 
            menuItem_Options_Separator2.Name = "menuItem_Options_Separator2";
            resources.ApplyResources(menuItem_Options_Separator2, "menuItem_Options_Separator2");
            // 
            // menuItem_Options_ShowIncoming
            // 
            menuItem_Options_ShowIncoming.CheckOnClick = true;
            menuItem_Options_ShowIncoming.Name = "menuItem_Options_ShowIncoming";
            resources.ApplyResources(menuItem_Options_ShowIncoming, "menuItem_Options_ShowIncoming");
            menuItem_Options_ShowIncoming.Click += showIncomingToolStripMenuItem_Click;
            // 
            // menuItem_Options_ShowOutgoing
            // 
            menuItem_Options_ShowOutgoing.CheckOnClick = true;
            menuItem_Options_ShowOutgoing.Name = "menuItem_Options_ShowOutgoing";
            resources.ApplyResources(menuItem_Options_ShowOutgoing, "menuItem_Options_ShowOutgoing");
            menuItem_Options_ShowOutgoing.Click += showOutgoingToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuItem_Options_ShowMails
            // 
            menuItem_Options_ShowMails.CheckOnClick = true;
            menuItem_Options_ShowMails.Name = "menuItem_Options_ShowMails";
            resources.ApplyResources(menuItem_Options_ShowMails, "menuItem_Options_ShowMails");
            menuItem_Options_ShowMails.Click += showMailsToolStripMenuItem_Click;
            // 
            // menuItem_Options_ShowIM
            // 
            menuItem_Options_ShowIM.CheckOnClick = true;
            menuItem_Options_ShowIM.Name = "menuItem_Options_ShowIM";
            resources.ApplyResources(menuItem_Options_ShowIM, "menuItem_Options_ShowIM");
            menuItem_Options_ShowIM.Click += showIMToolStripMenuItem_Click;
            // 
            // menuItem_Options_Separator3
            // 
            menuItem_Options_Separator3.Name = "menuItem_Options_Separator3";
            resources.ApplyResources(menuItem_Options_Separator3, "menuItem_Options_Separator3");
            // 
            // menuItem_Options_IncludeOtherSenders
            // 
            menuItem_Options_IncludeOtherSenders.CheckOnClick = true;
            menuItem_Options_IncludeOtherSenders.Name = "menuItem_Options_IncludeOtherSenders";
            resources.ApplyResources(menuItem_Options_IncludeOtherSenders, "menuItem_Options_IncludeOtherSenders");
            menuItem_Options_IncludeOtherSenders.Click += showOnlyMyConversationsToolStripMenuItem_Click;
            // 
            // menuItem_Options_IncludeEntireDomain
            // 
            menuItem_Options_IncludeEntireDomain.CheckOnClick = true;
            menuItem_Options_IncludeEntireDomain.Name = "menuItem_Options_IncludeEntireDomain";
            resources.ApplyResources(menuItem_Options_IncludeEntireDomain, "menuItem_Options_IncludeEntireDomain");
            menuItem_Options_IncludeEntireDomain.Click += showWholeDomainToolStripMenuItem_Click;
            // 
            // menuItem_Options_Separator4
            // 
            menuItem_Options_Separator4.Name = "menuItem_Options_Separator4";
            resources.ApplyResources(menuItem_Options_Separator4, "menuItem_Options_Separator4");
            // 
            // menuItem_Options_ChooseFolders
            // 
            menuItem_Options_ChooseFolders.Name = "menuItem_Options_ChooseFolders";
            resources.ApplyResources(menuItem_Options_ChooseFolders, "menuItem_Options_ChooseFolders");
            menuItem_Options_ChooseFolders.Click += chooseFoldersToolStripMenuItem_Click;
            // 
            // controlWaiting
            // 
            resources.ApplyResources(controlWaiting, "controlWaiting");
            controlWaiting.Name = "controlWaiting";
            controlWaiting.ShowInAutomationContentView = false;
            controlWaiting.TabStop = false;
            // 
            // menuItem_Context_Separator2
            // 
            menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_Reply
            // 
            menuItem_Context_Reply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Reply_Reply, menuItem_Context_Reply_ReplyWithAI, menuItem_Context_Reply_ReplyWithQuickText });
            menuItem_Context_Reply.Name = "menuItem_Context_Reply";
            resources.ApplyResources(menuItem_Context_Reply, "menuItem_Context_Reply");
            menuItem_Context_Reply.Click += menuItem_Context_Reply_Click;
            // 
            // menuItem_Context_Reply_Reply
            // 
            menuItem_Context_Reply_Reply.Name = "menuItem_Context_Reply_Reply";
            resources.ApplyResources(menuItem_Context_Reply_Reply, "menuItem_Context_Reply_Reply");
            menuItem_Context_Reply_Reply.Click += menuItem_Context_Reply_Click;
            // 
            // menuItem_Context_Reply_ReplyWithAI
            // 
            menuItem_Context_Reply_ReplyWithAI.Name = "menuItem_Context_Reply_ReplyWithAI";
            resources.ApplyResources(menuItem_Context_Reply_ReplyWithAI, "menuItem_Context_Reply_ReplyWithAI");
            menuItem_Context_Reply_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                menuItem_Context_Reply_ReplyWithAI_Reply,
                menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt,
                menuItem_Context_Reply_ReplyWithAI_ThankYou,
                menuItem_Context_Reply_ReplyWithAI_NotInterested,
                menuItem_Context_Reply_ReplyWithAI_TellMeMore,
                menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse
            });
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
            menuItem_Context_Reply_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested, menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure });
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
            menuItem_Context_Reply_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime, menuItem_Context_Reply_ReplyWithAI_NotInterested_Never });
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
            menuItem_Context_Reply_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { new ToolStripMenuItem("-") });
            menuItem_Context_Reply_ReplyWithQuickText.DropDownOpening += ReplyWithQuickTextsOpening;
            // 
            // menuItem_Context_Print
            // 
            menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(menuItem_Context_Print, "menuItem_Context_Print");
            menuItem_Context_Print.Click += menuItem_Context_Print_Click;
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
            menuItem_Context_CreateRuleFromMessage.Account = null;
            menuItem_Context_CreateRuleFromMessage.Mail = null;
            menuItem_Context_CreateRuleFromMessage.Name = "menuItem_Context_CreateRuleFromMessage";
            menuItem_Context_CreateRuleFromMessage.ParentForm = null;
            resources.ApplyResources(menuItem_Context_CreateRuleFromMessage, "menuItem_Context_CreateRuleFromMessage");
            // 
            // menuItem_Context_Forward
            // 
            menuItem_Context_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Forward1, menuItem_Context_ForwardAsAttachment, menuItem_Context_ForwardAsOriginal });
            menuItem_Context_Forward.Name = "menuItem_Context_Forward";
            resources.ApplyResources(menuItem_Context_Forward, "menuItem_Context_Forward");
            menuItem_Context_Forward.Click += menuItem_Context_Forward_Click;
            // 
            // menuItem_Context_Forward1
            // 
            menuItem_Context_Forward1.Name = "menuItem_Context_Forward1";
            resources.ApplyResources(menuItem_Context_Forward1, "menuItem_Context_Forward1");
            menuItem_Context_Forward1.Click += menuItem_Context_ForwardAppended_Click;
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
            // controlDataGrid
            // 
            controlDataGrid.AllowDrop = true;
            controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            controlDataGrid.CacheVisibleItems = true;
            controlDataGrid.ContentTooltipMode = ControlDataGrid.ToolTipMode.Always;
            controlDataGrid.ContextMenuStrip = menuStripContext;
            resources.ApplyResources(controlDataGrid, "controlDataGrid");
            controlDataGrid.EditableMode = ControlDataGrid.EditableModeType.All;
            controlDataGrid.FullRowSelect = true;
            controlDataGrid.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
            controlDataGrid.GroupHeaderContextMenuStrip = menuStripContext;
            controlDataGrid.HideSelection = true;
            controlDataGrid.MultiLine = true;
            controlDataGrid.MultilineMaxNumberOfLines = 1;
            controlDataGrid.MultiSelect = true;
            controlDataGrid.Name = "controlDataGrid";
            controlDataGrid.NoDataContextMenuStrip = menuStripContextNoSelectedItem;
            controlDataGrid.ScrollDownWithNewItems = true;
            controlDataGrid.ShowColumnHeader = false;
            controlDataGrid.ShowGridInMultilineMode = false;
            controlDataGrid.UseGroups = true;
            controlDataGrid.UseOddItemBackColor = true;
            controlDataGrid.UseSorting = true;
            controlDataGrid.UseVirtualModeForAccessibility = true;
            controlDataGrid.ProcessCommandKeys += controlDataGrid_ProcessCommandKeys;
            controlDataGrid.CellDoubleClicked += controlDataGrid_CellDoubleClicked;
            controlDataGrid.CellNeedText += controlDataGrid_CellNeedText;
            controlDataGrid.CellNeedImage += controlDataGrid_CellNeedImage;
            controlDataGrid.ItemDrag += controlDataGrid_ItemDrag;
            controlDataGrid.RefreshMultilineContentPosition += controlDataGrid_RefreshMultilineContentPosition;
            controlDataGrid.CellNeedForegroundColor += controlDataGrid_CellNeedForegroundColor;
            controlDataGrid.NeedGroupKeys += controlDataGrid_NeedGroupKeys;
            controlDataGrid.CellNeedFont += DataGrid_CellNeedFont;
            controlDataGrid.KeyDown += controlDataGrid_KeyDown;
            controlDataGrid.KeyPress += controlDataGrid_KeyPress;
            // 
            // menuStripContext
            // 
            menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                menuItem_Context_ExpandAll,
                menuItem_Context_CollapseAll,
                menuItem_Context_Separator1,
                menuItem_Context_Open,
                menuItem_Context_SelectAll,
                menuItem_Context_Separator2,
                menuItem_Context_Reply,
                menuItem_Context_ReplyAll,
                menuItem_Context_Forward,
                menuItem_Context_Resend,
                menuItem_Context_Separator3,
                menuItem_Context_Flag,
                menuItem_Context_Pin,
                menuItem_Context_MarkAsRead,
                menuItem_Context_MarkAsUnread,
                menuItem_Context_Tag,
                menuItem_Context_Classification,
                menuItem_Context_Snooze,
                menuItem_Context_WatchForReply,
                menuItem_Context_Separator4,
                menuItem_Context_SaveAs,
                menuItem_Context_Delete,
                menuItem_Context_Separator5,
                menuItem_Context_CopyToFolder,
                menuItem_Context_MoveToFolder,
                menuItem_Context_MoveToJunk,
                menuItem_Context_MoveToArchive,
                menuItem_Context_Separator6,
                menuItem_Context_Print,
                menuItem_Context_Separator7,
                menuItem_Context_CreateMeetingFromMessage,
                menuItem_Context_CreateTaskFromMessage,
                menuItem_Context_CreateRuleFromMessage,
                menuItem_Context_EditNote,
                menuItem_Context_Separator8,
                menuItem_Context_ShowMailHeader,
                menuItem_Context_ShowMailSource
            });
            menuStripContext.Name = "contextMenuMessages";
            resources.ApplyResources(menuStripContext, "menuStripContext");
            menuStripContext.Opening += menuStripContext_Opening;
            // 
            // menuItem_Context_ExpandAll
            // 
            menuItem_Context_ExpandAll.Name = "menuItem_Context_ExpandAll";
            resources.ApplyResources(menuItem_Context_ExpandAll, "menuItem_Context_ExpandAll");
            menuItem_Context_ExpandAll.Click += menuItem_Context_ExpandAll_Click;
            // 
            // menuItem_Context_CollapseAll
            // 
            menuItem_Context_CollapseAll.Name = "menuItem_Context_CollapseAll";
            resources.ApplyResources(menuItem_Context_CollapseAll, "menuItem_Context_CollapseAll");
            menuItem_Context_CollapseAll.Click += menuItem_Context_CollapseAll_Click;
            // 
            // menuItem_Context_Separator1
            // 
            menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(menuItem_Context_Separator1, "menuItem_Context_Separator1");
            // 
            // menuItem_Context_Open
            // 
            menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(menuItem_Context_Open, "menuItem_Context_Open");
            menuItem_Context_Open.Click += menuItem_Context_Open_Click;
            // 
            // menuItem_Context_SelectAll
            // 
            menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
            resources.ApplyResources(menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
            menuItem_Context_SelectAll.Click += menuItem_Context_SelectAll_Click;
            // 
            // menuItem_Context_ReplyAll
            // 
            menuItem_Context_ReplyAll.Name = "menuItem_Context_ReplyAll";
            menuItem_Context_ReplyAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_ReplyAll_ReplyAll, menuItem_Context_ReplyAll_ReplyWithAI, menuItem_Context_ReplyAll_ReplyWithQuickText });
            resources.ApplyResources(menuItem_Context_ReplyAll, "menuItem_Context_ReplyAll");
            menuItem_Context_ReplyAll.Click += menuItem_Context_ReplyAll_Click;
            // 
            // menuItem_Context_ReplyAll_ReplyAll
            // 
            menuItem_Context_ReplyAll_ReplyAll.Name = "menuItem_Context_ReplyAll_ReplyAll";
            resources.ApplyResources(menuItem_Context_ReplyAll_ReplyAll, "menuItem_Context_ReplyAll_ReplyAll");
            menuItem_Context_ReplyAll_ReplyAll.Click += menuItem_Context_ReplyAll_Click;
            // 
            // menuItem_Context_ReplyAll_ReplyWithAI
            // 
            menuItem_Context_ReplyAll_ReplyWithAI.Name = "menuItem_Context_ReplyAll_ReplyWithAI";
            resources.ApplyResources(menuItem_Context_ReplyAll_ReplyWithAI, "menuItem_Context_ReplyAll_ReplyWithAI");
            menuItem_Context_ReplyAll_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                menuItem_Context_ReplyAll_ReplyWithAI_Reply,
                menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt,
                menuItem_Context_ReplyAll_ReplyWithAI_ThankYou,
                menuItem_Context_ReplyAll_ReplyWithAI_NotInterested,
                menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore,
                menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse
            });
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
            menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested, menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure });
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
            menuItem_Context_ReplyAll_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime, menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never });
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
            menuItem_Context_ReplyAll_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { new ToolStripMenuItem("-") });
            menuItem_Context_ReplyAll_ReplyWithQuickText.DropDownOpening += ReplyAllWithQuickTextsOpening;
            // 
            // menuItem_Context_Separator3
            // 
            menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(menuItem_Context_Separator3, "menuItem_Context_Separator3");
            // 
            // menuItem_Context_Flag
            // 
            menuItem_Context_Flag.Name = "menuItem_Context_Flag";
            resources.ApplyResources(menuItem_Context_Flag, "menuItem_Context_Flag");
            menuItem_Context_Flag.Click += menuItem_Context_Flag_Click;
            // 
            // menuItem_Context_Pin
            // 
            menuItem_Context_Pin.Name = "menuItem_Context_Pin";
            resources.ApplyResources(menuItem_Context_Pin, "menuItem_Context_Pin");
            menuItem_Context_Pin.Click += menuItem_Context_Pin_Click;
            // 
            // menuItem_Context_MarkAsRead
            // 
            menuItem_Context_MarkAsRead.Name = "menuItem_Context_MarkAsRead";
            resources.ApplyResources(menuItem_Context_MarkAsRead, "menuItem_Context_MarkAsRead");
            menuItem_Context_MarkAsRead.Click += menuItem_Context_MarkAsRead_Click;
            // 
            // menuItem_Context_MarkAsUnread
            // 
            menuItem_Context_MarkAsUnread.Name = "menuItem_Context_MarkAsUnread";
            resources.ApplyResources(menuItem_Context_MarkAsUnread, "menuItem_Context_MarkAsUnread");
            menuItem_Context_MarkAsUnread.Click += menuItem_Context_MarkAsUnread_Click;
            // 
            // menuItem_Context_Tag
            // 
            menuItem_Context_Tag.Name = "menuItem_Context_Tag";
            menuItem_Context_Tag.ParentItemType = Storage.Application.ItemType.None;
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
            menuItem_Context_Snooze.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Snooze_LaterToday, menuItem_Context_Snooze_Tomorrow, menuItem_Context_Snooze_LaterThisWeek, menuItem_Context_Snooze_ThisWeekend, menuItem_Context_Snooze_NextWeek, menuItem_Context_Snooze_Separator1, menuItem_Context_Snooze_PickDateAndTime, menuItem_Context_Snooze_Separator2, menuItem_Context_Snooze_Unsnooze });
            menuItem_Context_Snooze.Name = "menuItem_Context_Snooze";
            resources.ApplyResources(menuItem_Context_Snooze, "menuItem_Context_Snooze");
            menuItem_Context_Snooze.DropDownOpening += menuItem_Context_Snooze_DropDownOpening;
            // 
            // menuItem_Context_Snooze_LaterToday
            // 
            menuItem_Context_Snooze_LaterToday.Name = "menuItem_Context_Snooze_LaterToday";
            menuItem_Context_Snooze_LaterToday.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_Tomorrow
            // 
            menuItem_Context_Snooze_Tomorrow.Name = "menuItem_Context_Snooze_Tomorrow";
            menuItem_Context_Snooze_Tomorrow.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_LaterThisWeek
            // 
            menuItem_Context_Snooze_LaterThisWeek.Name = "menuItem_Context_Snooze_LaterThisWeek";
            menuItem_Context_Snooze_LaterThisWeek.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_ThisWeekend
            // 
            menuItem_Context_Snooze_ThisWeekend.Name = "menuItem_Context_Snooze_ThisWeekend";
            menuItem_Context_Snooze_ThisWeekend.Click += menuItem_Context_Snooze_Option_Click;
            // 
            // menuItem_Context_Snooze_NextWeek
            // 
            menuItem_Context_Snooze_NextWeek.Name = "menuItem_Context_Snooze_NextWeek";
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
            // 
            // menuItem_Context_WatchForReply_NotifyWhenReplied
            // 
            menuItem_Context_WatchForReply_NotifyWhenReplied.Name = "menuItem_Context_WatchForReply_NotifyWhenReplied";
            resources.ApplyResources(menuItem_Context_WatchForReply_NotifyWhenReplied, "menuItem_Context_WatchForReply_NotifyWhenReplied");
            menuItem_Context_WatchForReply_NotifyWhenReplied.Click += menuItem_Context_WatchForReply_Click;
            // 
            // menuItem_Context_WatchForReply_NotifyWhenNotReplied
            // 
            menuItem_Context_WatchForReply_NotifyWhenNotReplied.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification,
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification
            });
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
            // menuItem_Context_Separator4
            // 
            menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(menuItem_Context_Separator4, "menuItem_Context_Separator4");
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
            menuItem_Context_Delete.Click += menuItem_Context_Delete_Click;
            // 
            // menuItem_Context_Separator5
            // 
            menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
            resources.ApplyResources(menuItem_Context_Separator5, "menuItem_Context_Separator5");
            // 
            // menuItem_Context_CopyToFolder
            // 
            menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
            resources.ApplyResources(menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
            menuItem_Context_CopyToFolder.Click += menuItem_Context_CopyToFolder_Click;
            // 
            // menuItem_Context_MoveToFolder
            // 
            menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
            resources.ApplyResources(menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
            menuItem_Context_MoveToFolder.Click += menuItem_Context_MoveToFolder_Click;
            // 
            // menuItem_Context_MoveToJunk
            // 
            menuItem_Context_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_MoveToJunk_MoveToJunk, menuItem_Context_MoveToJunk_MoveAndBlacklistEmail, menuItem_Context_MoveToJunk_MoveAndBlacklistDomain });
            menuItem_Context_MoveToJunk.Name = "menuItem_Context_MoveToJunk";
            resources.ApplyResources(menuItem_Context_MoveToJunk, "menuItem_Context_MoveToJunk");
            menuItem_Context_MoveToJunk.Click += menuItem_Context_MoveToJunk_MoveToJunk_Click;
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
            // menuItem_Context_MoveToArchive
            // 
            menuItem_Context_MoveToArchive.Name = "menuItem_Context_MoveToArchive";
            resources.ApplyResources(menuItem_Context_MoveToArchive, "menuItem_Context_MoveToArchive");
            menuItem_Context_MoveToArchive.Click += menuItem_Context_MoveToArchive_Click;
            // 
            // menuItem_Context_Separator6
            // 
            menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            resources.ApplyResources(menuItem_Context_Separator6, "menuItem_Context_Separator6");
            // 
            // menuItem_Context_EditNote
            // 
            menuItem_Context_EditNote.Name = "menuItem_Context_EditNote";
            menuItem_Context_EditNote.Click += menuItem_Context_EditNotes_Click;
            // 
            // communicationHistory
            // 
            communicationHistory.SortOrder = HistorySortOrder.Descending;
            communicationHistory.TextFilter = "";
            communicationHistory.TypeFilter = CommunicationHistoryFilterOut.Nothing;
            communicationHistory.ListEmpty += communicationHistory_ListEmpty;
            communicationHistory.ListUpdated += communicationHistory_ListUpdated;
            communicationHistory.ListComplete += communicationHistory_ListComplete;
            communicationHistory.BeforeCollectionUpdate += communicationHistory_BeforeCollectionUpdate;
            communicationHistory.AfterCollectionUpdate += communicationHistory_AfterCollectionUpdate;
            // 
            // ControlSidebarCommunicationHistory
            // 
            Controls.Add(controlWaiting);
            Controls.Add(controlDataGrid);
            Controls.Add(controlToolbar);
            Name = "ControlSidebarCommunicationHistory";
            resources.ApplyResources(this, "$this");
            menuStripContextNoSelectedItem.ResumeLayout(false);
            controlToolbar.ResumeLayout(false);
            controlToolbar.PerformLayout();
            contextMenuOptions.ResumeLayout(false);
            menuStripContext.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
