namespace RenriVel.UI.Forms;

#nullable disable
partial class formMain
{
    private void InitializeComponentPart5()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
        resources.ApplyResources(this.menuItem_ReplyAllWithAI_NotInterested, "menuItem_ReplyAllWithAI_NotInterested");
        this.menuItem_ReplyAllWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime,
            this.menuItem_ReplyAllWithAI_NotInterested_Never});
        this.menuItem_ReplyAllWithAI_NotInterested.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
        this.menuItem_ReplyAllWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
        this.menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime.Name = "menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime";
        resources.ApplyResources(this.menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime, "menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime");
        this.menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedMaybeNextTime;
        this.menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
        this.menuItem_ReplyAllWithAI_NotInterested_Never.Name = "menuItem_ReplyAllWithAI_NotInterested_Never";
        resources.ApplyResources(this.menuItem_ReplyAllWithAI_NotInterested_Never, "menuItem_ReplyAllWithAI_NotInterested_Never");
        this.menuItem_ReplyAllWithAI_NotInterested_Never.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
        this.menuItem_ReplyAllWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
        this.menuItem_ReplyAllWithAI_ResolveWithSomeoneElse.Name = "menuItem_ReplyAllWithAI_ResolveWithSomeoneElse";
        resources.ApplyResources(this.menuItem_ReplyAllWithAI_ResolveWithSomeoneElse, "menuItem_ReplyAllWithAI_ResolveWithSomeoneElse");
        this.menuItem_ReplyAllWithAI_ResolveWithSomeoneElse.Tag = RenriVel.Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse;
        this.menuItem_ReplyAllWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);

        this.stripButton_ForwardAsAttachment.Command = FormMainCommand.ForwardAsAttachment;
        this.stripButton_ForwardAsAttachment.GroupKey = "mailNote";
        resources.ApplyResources(this.stripButton_ForwardAsAttachment, "stripButton_ForwardAsAttachment");
        this.stripButton_ForwardAsAttachment.Name = "stripButton_ForwardAsAttachment";
        this.stripButton_ForwardAsAttachment.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_ForwardAsAttachment.Tag = "mail;note";
        this.stripButton_ForwardAsOriginal.Command = FormMainCommand.ForwardOriginal;
        this.stripButton_ForwardAsOriginal.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_ForwardAsOriginal, "stripButton_ForwardAsOriginal");
        this.stripButton_ForwardAsOriginal.Name = "stripButton_ForwardAsOriginal";
        this.stripButton_ForwardAsOriginal.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_ForwardAsOriginal.Tag = "mail";
        this.stripButton_Resend.Command = FormMainCommand.Resend;
        this.stripButton_Resend.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_Resend, "stripButton_Resend");
        this.stripButton_Resend.Name = "stripButton_Resend";
        this.stripButton_Resend.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_Resend.Tag = "mail";
        this.stripButton_QuickActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            new System.Windows.Forms.ToolStripMenuItem("-")});
        this.stripButton_QuickActions.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_QuickActions, "stripButton_QuickActions");
        this.stripButton_QuickActions.Name = "stripButton_QuickActions";
        this.stripButton_QuickActions.Tag = "mail";
        this.stripButton_QuickActions.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        this.stripButton_QuickActions.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_QuickActions_DropDownOpening);
        this.stripButton_QuickActions.Click += new System.EventHandler(this.stripButton_QuickActions_Click);
        this.stripButton_QuickActions.RefreshToolstripItemsAfterOpening = true;
        this.stripButton_Mark.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Mark_FollowUp,
            this.menuItem_Mark_MarkAsRead,
            this.menuItem_Mark_MarkAsUnread,
            this.menuSeparator_Mark,
            this.menuItem_Mark_MoveToJunk,
            this.menuItem_Mark_MoveToInbox,
            this.menuItem_Mark_MoveToArchive,
            this.toolStripSeparator_Mark_Categories});
        this.stripButton_Mark.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_Mark, "stripButton_Mark");
        this.stripButton_Mark.Name = "stripButton_Mark";
        this.stripButton_Mark.Tag = "mail";
        this.stripButton_Mark.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_Mark_DropDownOpening);
        this.stripButton_Mark.Click += new System.EventHandler(this.stripButton_Mark_Click);
        this.menuItem_Mark_FollowUp.Name = "menuItem_Mark_FollowUp";
        resources.ApplyResources(this.menuItem_Mark_FollowUp, "menuItem_Mark_FollowUp");
        this.menuItem_Mark_FollowUp.Click += new System.EventHandler(this.menuItem_Mark_FollowUp_Click);
        this.menuItem_Mark_MarkAsRead.Name = "menuItem_Mark_MarkAsRead";
        resources.ApplyResources(this.menuItem_Mark_MarkAsRead, "menuItem_Mark_MarkAsRead");
        this.menuItem_Mark_MarkAsRead.Click += new System.EventHandler(this.menuItem_Mark_MarkAsRead_Click);
        this.menuItem_Mark_MarkAsUnread.Name = "menuItem_Mark_MarkAsUnread";
        resources.ApplyResources(this.menuItem_Mark_MarkAsUnread, "menuItem_Mark_MarkAsUnread");
        this.menuItem_Mark_MarkAsUnread.Click += new System.EventHandler(this.menuItem_Mark_MarkAsUnread_Click);
        this.menuSeparator_Mark.Name = "menuSeparator_Mark";
        resources.ApplyResources(this.menuSeparator_Mark, "menuSeparator_Mark");
        this.menuItem_Mark_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Mark_Junk_MoveToJunk,
            this.menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail,
            this.menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain});
        this.menuItem_Mark_MoveToJunk.Name = "menuItem_Mark_MoveToJunk";
        resources.ApplyResources(this.menuItem_Mark_MoveToJunk, "menuItem_Mark_MoveToJunk");
        this.menuItem_Mark_MoveToJunk.Click += new System.EventHandler(this.menuItem_Mark_MoveToJunk_Click);
        this.menuItem_Mark_Junk_MoveToJunk.Name = "menuItem_Mark_Junk_MoveToJunk";
        resources.ApplyResources(this.menuItem_Mark_Junk_MoveToJunk, "menuItem_Mark_Junk_MoveToJunk");
        this.menuItem_Mark_Junk_MoveToJunk.Click += new System.EventHandler(this.menuItem_Mark_Junk_MoveToJunk_Click);
        this.menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail.Name = "menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail";
        resources.ApplyResources(this.menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail, "menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail");
        this.menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail.Click += new System.EventHandler(this.menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail_Click);
        this.menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain.Name = "menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain";
        resources.ApplyResources(this.menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain, "menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain");
        this.menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain.Click += new System.EventHandler(this.menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain_Click);
        this.menuItem_Mark_MoveToInbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Mark_Inbox_MoveToInbox,
            this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail,
            this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain});
        this.menuItem_Mark_MoveToInbox.Name = "menuItem_Mark_MoveToInbox";
        resources.ApplyResources(this.menuItem_Mark_MoveToInbox, "menuItem_Mark_MoveToInbox");
        this.menuItem_Mark_MoveToInbox.Click += new System.EventHandler(this.menuItem_Mark_MoveToInbox_Click);
        this.menuItem_Mark_Inbox_MoveToInbox.Name = "menuItem_Mark_Inbox_MoveToInbox";
        resources.ApplyResources(this.menuItem_Mark_Inbox_MoveToInbox, "menuItem_Mark_Inbox_MoveToInbox");
        this.menuItem_Mark_Inbox_MoveToInbox.Click += new System.EventHandler(this.menuItem_Mark_Inbox_MoveToInbox_Click);
        this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail.Name = "menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail";
        resources.ApplyResources(this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail, "menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail");
        this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail.Click += new System.EventHandler(this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail_Click);
        this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain.Name = "menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain";
        resources.ApplyResources(this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain, "menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain");
        this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain.Click += new System.EventHandler(this.menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain_Click);
        this.menuItem_Mark_MoveToArchive.Name = "menuItem_Mark_MoveToArchive";
        resources.ApplyResources(this.menuItem_Mark_MoveToArchive, "menuItem_Mark_MoveToArchive");
        this.menuItem_Mark_MoveToArchive.Click += new System.EventHandler(this.menuItem_Mark_MoveToArchive_Click);
        this.toolStripSeparator_Mark_Categories.Name = "toolStripSeparator_Mark_Categories";
        resources.ApplyResources(this.toolStripSeparator_Mark_Categories, "toolStripSeparator_Mark_Categories");
        this.stripButton_FollowUp.Command = FormMainCommand.FollowUp;
        this.stripButton_FollowUp.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_FollowUp, "stripButton_FollowUp");
        this.stripButton_FollowUp.Name = "stripButton_FollowUp";
        this.stripButton_FollowUp.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_FollowUp.Tag = "mail";
        this.stripButton_Pin.Command = FormMainCommand.Pin;
        this.stripButton_Pin.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_Pin, "stripButton_Pin");
        this.stripButton_Pin.Name = "stripButton_Pin";
        this.stripButton_Pin.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        this.stripButton_Pin.Tag = "mail";
        this.stripButton_MarkAsRead.Command = FormMainCommand.MarkAsRead;
        this.stripButton_MarkAsRead.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_MarkAsRead, "stripButton_MarkAsRead");
        this.stripButton_MarkAsRead.Name = "stripButton_MarkAsRead";
        this.stripButton_MarkAsRead.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_MarkAsRead.Tag = "mail";
        this.stripButton_MarkAsUnread.Command = FormMainCommand.MarkAsUnread;
        this.stripButton_MarkAsUnread.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_MarkAsUnread, "stripButton_MarkAsUnread");
        this.stripButton_MarkAsUnread.Name = "stripButton_MarkAsUnread";
        this.stripButton_MarkAsUnread.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_MarkAsUnread.Tag = "mail";
        this.stripButton_MoveToJunk.Command = FormMainCommand.MoveToJunk;
        this.stripButton_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Junk_MoveToJunk,
            this.menuItem_Junk_MoveToJunkAndBlacklistEmail,
            this.menuItem_Junk_MoveToJunkAndBlacklistDomain});
        this.stripButton_MoveToJunk.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_MoveToJunk, "stripButton_MoveToJunk");
        this.stripButton_MoveToJunk.Name = "stripButton_MoveToJunk";
        this.stripButton_MoveToJunk.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_MoveToJunk.Tag = "mail";
        this.menuItem_Junk_MoveToJunk.Name = "menuItem_Junk_MoveToJunk";
        resources.ApplyResources(this.menuItem_Junk_MoveToJunk, "menuItem_Junk_MoveToJunk");
        this.menuItem_Junk_MoveToJunk.Click += new System.EventHandler(this.menuItem_Junk_MoveToJunk_Click);
        this.menuItem_Junk_MoveToJunkAndBlacklistEmail.Name = "menuItem_Junk_MoveToJunkAndBlacklistEmail";
        resources.ApplyResources(this.menuItem_Junk_MoveToJunkAndBlacklistEmail, "menuItem_Junk_MoveToJunkAndBlacklistEmail");
        this.menuItem_Junk_MoveToJunkAndBlacklistEmail.Click += new System.EventHandler(this.menuItem_Junk_MoveToJunkAndBlacklistEmail_Click);
        this.menuItem_Junk_MoveToJunkAndBlacklistDomain.Name = "menuItem_Junk_MoveToJunkAndBlacklistDomain";
        resources.ApplyResources(this.menuItem_Junk_MoveToJunkAndBlacklistDomain, "menuItem_Junk_MoveToJunkAndBlacklistDomain");
        this.menuItem_Junk_MoveToJunkAndBlacklistDomain.Click += new System.EventHandler(this.menuItem_Junk_MoveToJunkAndBlacklistDomain_Click);
        this.stripButton_MoveToInbox.Command = FormMainCommand.MoveToInbox;
        this.stripButton_MoveToInbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Inbox_MoveToInbox,
            this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail,
            this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain});
        this.stripButton_MoveToInbox.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_MoveToInbox, "stripButton_MoveToInbox");
        this.stripButton_MoveToInbox.Name = "stripButton_MoveToInbox";
        this.stripButton_MoveToInbox.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_MoveToInbox.Tag = "mail";
        this.menuItem_Inbox_MoveToInbox.Name = "menuItem_Inbox_MoveToInbox";
        resources.ApplyResources(this.menuItem_Inbox_MoveToInbox, "menuItem_Inbox_MoveToInbox");
        this.menuItem_Inbox_MoveToInbox.Click += new System.EventHandler(this.menuItem_Inbox_MoveToInbox_Click);
        this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail.Name = "menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail";
        resources.ApplyResources(this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail, "menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail");
        this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail.Click += new System.EventHandler(this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail_Click);
        this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain.Name = "menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain";
        resources.ApplyResources(this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain, "menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain");
        this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain.Click += new System.EventHandler(this.menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain_Click);
        this.stripButton_Archive.Command = FormMainCommand.MoveToArchive;
        this.stripButton_Archive.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_Archive, "stripButton_Archive");
        this.stripButton_Archive.Name = "stripButton_Archive";
        this.stripButton_Archive.Tag = "mail";
        this.stripButton_Day.AllowRoundedCorners = false;
        this.stripButton_Day.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_Day.GroupKey = "event";
        resources.ApplyResources(this.stripButton_Day, "stripButton_Day");
        this.stripButton_Day.Name = "stripButton_Day";
        this.stripButton_Day.Tag = "event";
        this.stripButton_Day.VisualGroupKey = "event_view";
        this.stripButton_Day.Click += new System.EventHandler(this.stripButton_Day_Click);
        this.stripButton_WorkWeek.AllowRoundedCorners = false;
        this.stripButton_WorkWeek.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_WorkWeek.GroupKey = "event";
        resources.ApplyResources(this.stripButton_WorkWeek, "stripButton_WorkWeek");
        this.stripButton_WorkWeek.Name = "stripButton_WorkWeek";
        this.stripButton_WorkWeek.Tag = "event";
        this.stripButton_WorkWeek.VisualGroupKey = "event_view";
        this.stripButton_WorkWeek.Click += new System.EventHandler(this.stripButton_WorkWeek_Click);
        this.stripButton_Week.AllowRoundedCorners = false;
        this.stripButton_Week.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_Week.GroupKey = "event";
        resources.ApplyResources(this.stripButton_Week, "stripButton_Week");
        this.stripButton_Week.Name = "stripButton_Week";
        this.stripButton_Week.Tag = "event";
        this.stripButton_Week.VisualGroupKey = "event_view";
        this.stripButton_Week.Click += new System.EventHandler(this.stripButton_Week_Click);
        this.stripButton_UpcomingDays.AllowRoundedCorners = false;
        this.stripButton_UpcomingDays.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_UpcomingDays.GroupKey = "event";
        resources.ApplyResources(this.stripButton_UpcomingDays, "stripButton_UpcomingDays");
        this.stripButton_UpcomingDays.Name = "stripButton_UpcomingDays";
        this.stripButton_UpcomingDays.Tag = "event";
        this.stripButton_UpcomingDays.VisualGroupKey = "event_view";
        this.stripButton_UpcomingDays.Click += new System.EventHandler(this.stripButton_UpcomingDays_Click);
        this.stripButton_Month.AllowRoundedCorners = false;
        this.stripButton_Month.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_Month.GroupKey = "event";
        resources.ApplyResources(this.stripButton_Month, "stripButton_Month");
        this.stripButton_Month.Name = "stripButton_Month";
        this.stripButton_Month.Tag = "event";
        this.stripButton_Month.VisualGroupKey = "event_view";
        this.stripButton_Month.Click += new System.EventHandler(this.stripButton_Month_Click);
        this.stripButton_Agenda.AllowRoundedCorners = false;
        this.stripButton_Agenda.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_Agenda.GroupKey = "event";
        resources.ApplyResources(this.stripButton_Agenda, "stripButton_Agenda");
        this.stripButton_Agenda.Name = "stripButton_Agenda";
        this.stripButton_Agenda.Tag = "event";
        this.stripButton_Agenda.VisualGroupKey = "event_view";
        this.stripButton_Agenda.Click += new System.EventHandler(this.stripButton_Agenda_Click);
        this.stripButton_HidePast.CheckOnClick = true;
        this.stripButton_HidePast.GroupKey = "event";
        resources.ApplyResources(this.stripButton_HidePast, "stripButton_HidePast");
        this.stripButton_HidePast.Name = "stripButton_HidePast";
        this.stripButton_HidePast.Tag = "event";
        this.stripButton_HidePast.CheckedChanged += new System.EventHandler(this.stripButton_HidePast_CheckedChanged);
        this.stripButton_MarkAsCompleted.GroupKey = "task";
        resources.ApplyResources(this.stripButton_MarkAsCompleted, "stripButton_MarkAsCompleted");
        this.stripButton_MarkAsCompleted.Name = "stripButton_MarkAsCompleted";
        this.stripButton_MarkAsCompleted.Tag = "task";
        this.stripButton_MarkAsCompleted.Click += new System.EventHandler(this.stripButton_MarkAsCompleted_Click);
        this.stripButton_PhoneList.AllowRoundedCorners = false;
        this.stripButton_PhoneList.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_PhoneList.GroupKey = "contact";
        resources.ApplyResources(this.stripButton_PhoneList, "stripButton_PhoneList");
        this.stripButton_PhoneList.Name = "stripButton_PhoneList";
        this.stripButton_PhoneList.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_PhoneList.Tag = "contact";
        this.stripButton_PhoneList.VisualGroupKey = "contact_view";
        this.stripButton_PhoneList.Click += new System.EventHandler(this.stripButton_PhoneList_Click);
        this.stripButton_ByCompany.AllowRoundedCorners = false;
        this.stripButton_ByCompany.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_ByCompany.GroupKey = "contact";
        resources.ApplyResources(this.stripButton_ByCompany, "stripButton_ByCompany");
        this.stripButton_ByCompany.Name = "stripButton_ByCompany";
        this.stripButton_ByCompany.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_ByCompany.Tag = "contact";
        this.stripButton_ByCompany.VisualGroupKey = "contact_view";
        this.stripButton_ByCompany.Click += new System.EventHandler(this.stripButton_ByCompany_Click);
        this.stripButton_ByLocation.AllowRoundedCorners = false;
        this.stripButton_ByLocation.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_ByLocation.GroupKey = "contact";
        resources.ApplyResources(this.stripButton_ByLocation, "stripButton_ByLocation");
        this.stripButton_ByLocation.Name = "stripButton_ByLocation";
        this.stripButton_ByLocation.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_ByLocation.Tag = "contact";
        this.stripButton_ByLocation.VisualGroupKey = "contact_view";
        this.stripButton_ByLocation.Click += new System.EventHandler(this.stripButton_ByLocation_Click);
        this.stripButton_CustomView.AllowRoundedCorners = false;
        this.stripButton_CustomView.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_CustomView.GroupKey = "contact";
        resources.ApplyResources(this.stripButton_CustomView, "stripButton_CustomView");
        this.stripButton_CustomView.Name = "stripButton_CustomView";
        this.stripButton_CustomView.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_CustomView.Tag = "contact";
        this.stripButton_CustomView.VisualGroupKey = "contact_view";
        this.stripButton_CustomView.Click += new System.EventHandler(this.stripButton_CustomView_Click);
        this.stripButton_BusinessCards.AllowRoundedCorners = false;
        this.stripButton_BusinessCards.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_BusinessCards.GroupKey = "contact";
        resources.ApplyResources(this.stripButton_BusinessCards, "stripButton_BusinessCards");
        this.stripButton_BusinessCards.Name = "stripButton_BusinessCards";
        this.stripButton_BusinessCards.Tag = "contact";
        this.stripButton_BusinessCards.VisualGroupKey = "contact_view";
        this.stripButton_BusinessCards.Click += new System.EventHandler(this.stripButton_BusinessCards_Click);
        this.stripButton_CreateTaskFromMessage.Command = FormMainCommand.CreateTaskFromMessage;
        this.stripButton_CreateTaskFromMessage.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_CreateTaskFromMessage, "stripButton_CreateTaskFromMessage");
        this.stripButton_CreateTaskFromMessage.Name = "stripButton_CreateTaskFromMessage";
        this.stripButton_CreateTaskFromMessage.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_CreateTaskFromMessage.Tag = "mail";
        this.stripButton_CreateEventFromMessage.Command = FormMainCommand.CreateEventFromMessage;
        this.stripButton_CreateEventFromMessage.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_CreateEventFromMessage, "stripButton_CreateEventFromMessage");
        this.stripButton_CreateEventFromMessage.Name = "stripButton_CreateEventFromMessage";
        this.stripButton_CreateEventFromMessage.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_CreateEventFromMessage.Tag = "mail";
        this.stripButton_MoveToFolder.Command = FormMainCommand.MoveToFolder;
        this.stripButton_MoveToFolder.GroupKey = "nonAttachment";
        resources.ApplyResources(this.stripButton_MoveToFolder, "stripButton_MoveToFolder");
        this.stripButton_MoveToFolder.Name = "stripButton_MoveToFolder";
        this.stripButton_MoveToFolder.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_MoveToFolder.Tag = "mail;event;task;contact;note";
        this.stripButton_MoveToFolder.RefreshToolstripItemsAfterOpening = true;
        this.stripButton_CopyToFolder.Command = FormMainCommand.CopyToFolder;
        this.stripButton_CopyToFolder.GroupKey = "nonAttachment";
        resources.ApplyResources(this.stripButton_CopyToFolder, "stripButton_CopyToFolder");
        this.stripButton_CopyToFolder.Name = "stripButton_CopyToFolder";
        this.stripButton_CopyToFolder.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_CopyToFolder.Tag = "mail;event;task;contact;note";
        this.stripButton_CopyToFolder.RefreshToolstripItemsAfterOpening = true;
        this.stripButton_Print.Command = FormMainCommand.Print;
        this.stripButton_Print.GroupKey = "nonAttachment";
        resources.ApplyResources(this.stripButton_Print, "stripButton_Print");
        this.stripButton_Print.Name = "stripButton_Print";
        this.stripButton_Print.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_Print.Tag = "mail;event;task;contact;note";
        resources.ApplyResources(this.stripButton_Tag, "stripButton_Tag");
        this.stripButton_Tag.GroupKey = "nonAttachment";
        this.stripButton_Tag.Name = "stripButton_Tag";
        this.stripButton_Tag.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_Tag.Tag = "mail;event;task;contact;note";
        this.stripButton_Tag.CategoriesChanged += new System.EventHandler<RenriVel.UI.Categories.CategoryChangedEventArgs>(this.stripButton_Category_CategoriesChanged);
        this.stripButton_Tag.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_Category_DropDownOpening);
        this.stripButton_AttachmentsList.AllowRoundedCorners = false;
        this.stripButton_AttachmentsList.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_AttachmentsList.GroupKey = "attachment";
        resources.ApplyResources(this.stripButton_AttachmentsList, "stripButton_AttachmentsList");
        this.stripButton_AttachmentsList.Name = "stripButton_AttachmentsList";
        this.stripButton_AttachmentsList.Tag = "attachment";
        this.stripButton_AttachmentsList.VisualGroupKey = "attachment_view";
        this.stripButton_AttachmentsList.Click += new System.EventHandler(this.stripButton_AttachmentsList_Click);
        this.stripButton_AttachmentsCards.AllowRoundedCorners = false;
        this.stripButton_AttachmentsCards.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
        this.stripButton_AttachmentsCards.GroupKey = "attachment";
        resources.ApplyResources(this.stripButton_AttachmentsCards, "stripButton_AttachmentsCards");
        this.stripButton_AttachmentsCards.Name = "stripButton_AttachmentsCards";
        this.stripButton_AttachmentsCards.Tag = "attachment";
        this.stripButton_AttachmentsCards.VisualGroupKey = "attachment_view";
        this.stripButton_AttachmentsCards.Click += new System.EventHandler(this.stripButton_AttachmentsCards_Click);
        this.stripButton_SaveAs.Command = FormMainCommand.SaveAs;
        this.stripButton_SaveAs.GroupKey = "attachment";
        resources.ApplyResources(this.stripButton_SaveAs, "stripButton_SaveAs");
        this.stripButton_SaveAs.Name = "stripButton_SaveAs";
        this.stripButton_SaveAs.Tag = "attachment";
        this.stripButton_AttachmentsForward.Command = FormMainCommand.Forward;
        this.stripButton_AttachmentsForward.GroupKey = "attachment";
        resources.ApplyResources(this.stripButton_AttachmentsForward, "stripButton_AttachmentsForward");
        this.stripButton_AttachmentsForward.Name = "stripButton_AttachmentsForward";
        this.stripButton_AttachmentsForward.Tag = "attachment";
        this.stripButton_OpenParentItem.Command = FormMainCommand.OpenParent;
        this.stripButton_OpenParentItem.GroupKey = "attachment";
        resources.ApplyResources(this.stripButton_OpenParentItem, "stripButton_OpenParentItem");
        this.stripButton_OpenParentItem.Name = "stripButton_OpenParentItem";
        this.stripButton_OpenParentItem.Tag = "attachment";
        this.stripButton_Delete.Command = FormMainCommand.Delete;
        this.stripButton_Delete.GroupKey = "any";
        resources.ApplyResources(this.stripButton_Delete, "stripButton_Delete");
        this.stripButton_Delete.Name = "stripButton_Delete";
        this.stripButton_Delete.Tag = "mail;event;task;contact;note;attachment";
        this.stripButton_DeleteChatMessage.Command = FormMainCommand.Delete;
        this.stripButton_DeleteChatMessage.GroupKey = "chat";
        resources.ApplyResources(this.stripButton_DeleteChatMessage, "stripButton_DeleteChatMessage");
        this.stripButton_DeleteChatMessage.Name = "stripButton_DeleteChatMessage";
        this.stripButton_DeleteChatMessage.Tag = "chat";
        this.stripButton_SummarizeMessage.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_SummarizeMessage, "stripButton_SummarizeMessage");
        this.stripButton_SummarizeMessage.Name = "stripButton_SummarizeMessage";
        this.stripButton_SummarizeMessage.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_SummarizeMessage.Tag = "mail";
        this.stripButton_SummarizeMessage.Click += new System.EventHandler(this.stripButton_SummarizeMessage_Click);
        this.stripButton_Snooze.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Snooze_LaterToday,
            this.menuItem_Snooze_Tomorrow,
            this.menuItem_Snooze_LaterThisWeek,
            this.menuItem_Snooze_ThisWeekend,
            this.menuItem_Snooze_NextWeek,
            this.menuItem_Snooze_Separator,
            this.menuItem_Snooze_PickDateAndTime,
            this.menuItem_Snooze_SeparatorUnsnooze,
            this.menuItem_Snooze_Unsnooze});
        this.stripButton_Snooze.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_Snooze, "stripButton_Snooze");
        this.stripButton_Snooze.Name = "stripButton_Snooze";
        this.stripButton_Snooze.RefreshToolstripItemsAfterOpening = true;
        this.stripButton_Snooze.Tag = "mail";
        this.stripButton_Snooze.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_Snooze_DropDownOpening);
        this.stripButton_Snooze.Click += new System.EventHandler(this.stripButton_Snooze_Click);
        this.menuItem_Snooze_LaterToday.Name = "menuItem_Snooze_LaterToday";
        resources.ApplyResources(this.menuItem_Snooze_LaterToday, "menuItem_Snooze_LaterToday");
        this.menuItem_Snooze_LaterToday.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
        this.menuItem_Snooze_Tomorrow.Name = "menuItem_Snooze_Tomorrow";
        resources.ApplyResources(this.menuItem_Snooze_Tomorrow, "menuItem_Snooze_Tomorrow");
        this.menuItem_Snooze_Tomorrow.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
        this.menuItem_Snooze_LaterThisWeek.Name = "menuItem_Snooze_LaterThisWeek";
        resources.ApplyResources(this.menuItem_Snooze_LaterThisWeek, "menuItem_Snooze_LaterThisWeek");
        this.menuItem_Snooze_LaterThisWeek.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
        this.menuItem_Snooze_ThisWeekend.Name = "menuItem_Snooze_ThisWeekend";
        resources.ApplyResources(this.menuItem_Snooze_ThisWeekend, "menuItem_Snooze_ThisWeekend");
        this.menuItem_Snooze_ThisWeekend.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
        this.menuItem_Snooze_NextWeek.Name = "menuItem_Snooze_NextWeek";
        resources.ApplyResources(this.menuItem_Snooze_NextWeek, "menuItem_Snooze_NextWeek");
        this.menuItem_Snooze_NextWeek.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
        this.menuItem_Snooze_Separator.Name = "menuItem_Snooze_Separator";
        resources.ApplyResources(this.menuItem_Snooze_Separator, "menuItem_Snooze_Separator");
        this.menuItem_Snooze_PickDateAndTime.Name = "menuItem_Snooze_PickDateAndTime";
        resources.ApplyResources(this.menuItem_Snooze_PickDateAndTime, "menuItem_Snooze_PickDateAndTime");
        this.menuItem_Snooze_PickDateAndTime.Click += new System.EventHandler(this.menuItem_Snooze_PickDateAndTime_Click);
        this.menuItem_Snooze_SeparatorUnsnooze.Name = "menuItem_Snooze_SeparatorUnsnooze";
        resources.ApplyResources(this.menuItem_Snooze_SeparatorUnsnooze, "menuItem_Snooze_SeparatorUnsnooze");
        this.menuItem_Snooze_Unsnooze.Name = "menuItem_Snooze_Unsnooze";
        resources.ApplyResources(this.menuItem_Snooze_Unsnooze, "menuItem_Snooze_Unsnooze");
        this.menuItem_Snooze_Unsnooze.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
        this.stripButton_EditNote.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_EditNote, "stripButton_EditNote");
        this.stripButton_EditNote.Name = "stripButton_EditNote";
        this.stripButton_EditNote.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        this.stripButton_EditNote.Tag = "mail";
        this.stripButton_EditNote.Click += new System.EventHandler(this.stripButton_EditNote_Click);
        this.stripButton_WatchForReply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_WatchForReply_NotifyWhenReplied,
            this.menuItem_WatchForReply_NotifyWhenNotReplied,
            this.menuItem_WatchForReply_Separator1,
            this.menuItem_WatchForReply_StopWatching});
        this.stripButton_WatchForReply.GroupKey = "mail";
        resources.ApplyResources(this.stripButton_WatchForReply, "stripButton_WatchForReply");
        this.stripButton_WatchForReply.Name = "stripButton_WatchForReply";
        this.stripButton_WatchForReply.Click += new System.EventHandler(this.stripButton_WatchForReply_Click);
        this.menuItem_WatchForReply_NotifyWhenReplied.Name = "menuItem_WatchForReply_NotifyWhenReplied";
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenReplied, "menuItem_WatchForReply_NotifyWhenReplied");
        this.menuItem_WatchForReply_NotifyWhenReplied.Click += new System.EventHandler(this.menuItem_WatchForReply_Click);
        this.menuItem_WatchForReply_NotifyWhenNotReplied.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification,
            this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification});
        this.menuItem_WatchForReply_NotifyWhenNotReplied.Name = "menuItem_WatchForReply_NotifyWhenNotReplied";
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied, "menuItem_WatchForReply_NotifyWhenNotReplied");
        this.menuItem_WatchForReply_NotifyWhenNotReplied.DropDownOpening += new System.EventHandler(this.menuItem_WatchForReply_NotifyWhenNotReplied_DropDownOpening);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes";
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In30Minutes;
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour";
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In1Hour;
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours";
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Hours;
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday";
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday;
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow";
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.Tomorrow;
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days";
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Days;
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek";
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.InAWeek;
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime";
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, "menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification";
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification, "menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.None;
        this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification";
        resources.ApplyResources(this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification, "menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification");
        this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
        this.menuItem_WatchForReply_Separator1.Name = "menuItem_WatchForReply_Separator1";
        resources.ApplyResources(this.menuItem_WatchForReply_Separator1, "menuItem_WatchForReply_Separator1");
        this.menuItem_WatchForReply_StopWatching.Name = "menuItem_WatchForReply_StopWatching";
        resources.ApplyResources(this.menuItem_WatchForReply_StopWatching, "menuItem_WatchForReply_StopWatching");
        this.menuItem_WatchForReply_StopWatching.Click += new System.EventHandler(this.menuItem_WatchForReply_StopWatching_Click);

        resources.ApplyResources(this.controlToolStrip_Caption, "controlToolStrip_Caption");
        this.controlToolStrip_Caption.Controls.Add(this.toolStripButton_Menu);
        this.controlToolStrip_Caption.Items.Add(this.toolStripButton_Menu);
        this.controlToolStrip_Caption.Name = "controlToolStrip_Caption";
        this.controlToolStrip_Caption.MoreButtonKind = RenriVel.Common.UI.Controls.ControlToolStrip.MoreButtonVisibility.Hidden;

        this.toolStripItemsLoader_Event.AllowedGroups = "any;event;nonAttachment;eventTaskContactNote";
        this.toolStripItemsLoader_Event.SettingsKey = "toolStripItems_Main_Event";
        this.toolStripItemsLoader_Event.ToolStrip = this.toolStrip_Center;
        this.toolStripItemsLoader_Task.AllowedGroups = "any;task;nonAttachment;eventTaskContactNote";
        this.toolStripItemsLoader_Task.SettingsKey = "toolStripItems_Main_Task";
        this.toolStripItemsLoader_Task.ToolStrip = this.toolStrip_Center;
        this.toolStripItemsLoader_Contact.AllowedGroups = "any;contact;nonAttachment;eventTaskContactNote";
        this.toolStripItemsLoader_Contact.SettingsKey = "toolStripItems_Main_Contact2";
        this.toolStripItemsLoader_Contact.ToolStrip = this.toolStrip_Center;
        this.toolStripItemsLoader_Contact.Loaded += new System.EventHandler(this.toolStripItemsLoader_Contact_Loaded);
        this.toolStripItemsLoader_Mail.AllowedGroups = "any;mail;mailNote;nonAttachment";
    }
}
