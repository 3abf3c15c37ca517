using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.ErrorReporter;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.Import;
using RenriVel.IM;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Mail;
using RenriVel.Widget;
using Microsoft.Win32;
using RenriVel.Protocols.AI;
using WinForms = System.Windows.Forms;
using static RenriVel.Reminders.Common;

namespace RenriVel.UI.Forms;

public partial class formMain
{
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponentPart3()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
		this.menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_Actions_Reply_ReplyWithPrompt_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_ThankYou
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_ThankYou.Name = "menuItem_Actions_Reply_ReplyWithAI_ThankYou";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_ThankYou, "menuItem_Actions_Reply_ReplyWithAI_ThankYou");
		this.menuItem_Actions_Reply_ReplyWithAI_ThankYou.Tag = RenriVel.Protocols.AI.ReplyWithAI.ThankYou;
		this.menuItem_Actions_Reply_ReplyWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_TellMeMore
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore.Name = "menuItem_Actions_Reply_ReplyWithAI_TellMeMore";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore, "menuItem_Actions_Reply_ReplyWithAI_TellMeMore");
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested,
			this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure});
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested, "menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested");
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure, "menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure");
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreNotSure;
		this.menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_NotInterested
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested.Name = "menuItem_Actions_Reply_ReplyWithAI_NotInterested";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_NotInterested, "menuItem_Actions_Reply_ReplyWithAI_NotInterested");
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime,
			this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never});
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime");
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedMaybeNextTime;
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never.Name = "menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never, "menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never");
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
		this.menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse
		// 
		this.menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse");
		this.menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse.Tag = RenriVel.Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse;
		this.menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
		// 
		// menuItem_Actions_Reply_ReplyWithQuickText
		// 
		this.menuItem_Actions_Reply_ReplyWithQuickText.Name = "menuItem_Actions_Reply_ReplyWithQuickText";
		resources.ApplyResources(this.menuItem_Actions_Reply_ReplyWithQuickText, "menuItem_Actions_Reply_ReplyWithQuickText");
		this.menuItem_Actions_Reply_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			new System.Windows.Forms.ToolStripMenuItem("-")});
		this.menuItem_Actions_Reply_ReplyWithQuickText.DropDownOpening += new System.EventHandler(this.ReplyWithQuickTextsOpening);
		// 
		// menuItem_Actions_ReplyAll
		// 
		this.menuItem_Actions_ReplyAll.Name = "menuItem_Actions_ReplyAll";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll, "menuItem_Actions_ReplyAll");
		this.menuItem_Actions_ReplyAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_ReplyAll_ReplyWithAI,
			this.menuItem_Actions_ReplyAll_ReplyWithQuickText});
		this.menuItem_Actions_ReplyAll.Tag = "mail";
		this.menuItem_Actions_ReplyAll.Click += new System.EventHandler(this.menuItem_Actions_ReplyAll_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI.Name = "menuItem_Actions_ReplyAll_ReplyWithAI";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI, "menuItem_Actions_ReplyAll_ReplyWithAI");
		this.menuItem_Actions_ReplyAll_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_ReplyAll_ReplyWithAI_Reply,
			this.menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt,
			this.menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou,
			this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested,
			this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore,
			this.menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse});
		this.menuItem_Actions_ReplyAll_ReplyWithAI.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
		this.menuItem_Actions_ReplyAll_ReplyWithAI.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_Reply
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_Reply.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_Reply";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_Reply, "menuItem_Actions_ReplyAll_ReplyWithAI_Reply");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_Reply.Tag = RenriVel.Protocols.AI.ReplyWithAI.Reply;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_Reply.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt, "menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_Actions_ReplyAll_ReplyWithPrompt_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou, "menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou.Tag = RenriVel.Protocols.AI.ReplyWithAI.ThankYou;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore, "menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested,
			this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure});
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested, "menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreInterested;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure, "menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Tag = RenriVel.Protocols.AI.ReplyWithAI.TellMeMoreNotSure;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested, "menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime,
			this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never});
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedMaybeNextTime;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never, "menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never.Tag = RenriVel.Protocols.AI.ReplyWithAI.NotInterestedNever;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse");
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Tag = RenriVel.Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse;
		this.menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
		// 
		// menuItem_Actions_ReplyAll_ReplyWithQuickText
		// 
		this.menuItem_Actions_ReplyAll_ReplyWithQuickText.Name = "menuItem_Actions_ReplyAll_ReplyWithQuickText";
		resources.ApplyResources(this.menuItem_Actions_ReplyAll_ReplyWithQuickText, "menuItem_Actions_ReplyAll_ReplyWithQuickText");
		this.menuItem_Actions_ReplyAll_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			new System.Windows.Forms.ToolStripMenuItem("-")});
		this.menuItem_Actions_ReplyAll_ReplyWithQuickText.DropDownOpening += new System.EventHandler(this.ReplyAllWithQuickTextsOpening);
		// 
		// menuItem_Actions_Forward
		// 
		this.menuItem_Actions_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_Forward1,
			this.menuItem_Actions_ForwardAsAttachment,
			this.menuItem_Actions_ForwardAsOriginal});
		this.menuItem_Actions_Forward.Name = "menuItem_Actions_Forward";
		resources.ApplyResources(this.menuItem_Actions_Forward, "menuItem_Actions_Forward");
		this.menuItem_Actions_Forward.Tag = "mail";
		this.menuItem_Actions_Forward.Click += new System.EventHandler(this.menuItem_Actions_Forward_Click);
		// 
		// menuItem_Actions_Forward1
		// 
		this.menuItem_Actions_Forward1.Name = "menuItem_Actions_Forward1";
		resources.ApplyResources(this.menuItem_Actions_Forward1, "menuItem_Actions_Forward1");
		this.menuItem_Actions_Forward1.Click += new System.EventHandler(this.menuItem_Actions_ForwardAppended_Click);
		// 
		// menuItem_Actions_ForwardAsAttachment
		// 
		this.menuItem_Actions_ForwardAsAttachment.Name = "menuItem_Actions_ForwardAsAttachment";
		resources.ApplyResources(this.menuItem_Actions_ForwardAsAttachment, "menuItem_Actions_ForwardAsAttachment");
		this.menuItem_Actions_ForwardAsAttachment.Tag = "mail";
		this.menuItem_Actions_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_Actions_ForwardAsAttachment_Click);
		// 
		// menuItem_Actions_ForwardAsOriginal
		// 
		this.menuItem_Actions_ForwardAsOriginal.Name = "menuItem_Actions_ForwardAsOriginal";
		resources.ApplyResources(this.menuItem_Actions_ForwardAsOriginal, "menuItem_Actions_ForwardAsOriginal");
		this.menuItem_Actions_ForwardAsOriginal.Click += new System.EventHandler(this.menuItem_Actions_ForwardAsOriginal_Click);
		// 
		// menuItem_Actions_Resend
		// 
		this.menuItem_Actions_Resend.Name = "menuItem_Actions_Resend";
		this.menuItem_Actions_Resend.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_Resend, "menuItem_Actions_Resend");
		this.menuItem_Actions_Resend.Click += new System.EventHandler(this.menuItem_Actions_Resend_Click);
		// 
		// menuItem_Actions_Separator2
		// 
		this.menuItem_Actions_Separator2.Name = "menuItem_Actions_Separator2";
		resources.ApplyResources(this.menuItem_Actions_Separator2, "menuItem_Actions_Separator2");
		this.menuItem_Actions_Separator2.Tag = "mail";
		// 
		// menuItem_Actions_FollowUp
		// 
		this.menuItem_Actions_FollowUp.Name = "menuItem_Actions_FollowUp";
		this.menuItem_Actions_FollowUp.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_FollowUp, "menuItem_Actions_FollowUp");
		this.menuItem_Actions_FollowUp.Click += new System.EventHandler(this.menuItem_Actions_FollowUp_Click);
		// 
		// menuItem_Actions_Pin
		// 
		this.menuItem_Actions_Pin.Name = "menuItem_Actions_Pin";
		this.menuItem_Actions_Pin.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_Pin, "menuItem_Actions_Pin");
		this.menuItem_Actions_Pin.Click += new System.EventHandler(this.menuItem_Actions_Pin_Click);
		// 
		// menuItem_Actions_Tag
		// 
		this.menuItem_Actions_Tag.Name = "menuItem_Actions_Tag";
		this.menuItem_Actions_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.Mail;
		this.menuItem_Actions_Tag.ShowCategoryTreeOnFirstUse = true;
		this.menuItem_Actions_Tag.Tag = "event,task,contact,mail,note";
		resources.ApplyResources(this.menuItem_Actions_Tag, "menuItem_Actions_Tag");
		this.menuItem_Actions_Tag.UseActiveItems = false;
		// 
		// toolStripSeparator8
		// 
		this.toolStripSeparator8.Name = "toolStripSeparator8";
		this.toolStripSeparator8.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
		// 
		// menuItem_Actions_MarkAsRead
		// 
		this.menuItem_Actions_MarkAsRead.Name = "menuItem_Actions_MarkAsRead";
		this.menuItem_Actions_MarkAsRead.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_MarkAsRead, "menuItem_Actions_MarkAsRead");
		this.menuItem_Actions_MarkAsRead.Click += new System.EventHandler(this.menuItem_Actions_MarkAsRead_Click);
		// 
		// menuItem_Actions_MarkAsUnread
		// 
		this.menuItem_Actions_MarkAsUnread.Name = "menuItem_Actions_MarkAsUnread";
		this.menuItem_Actions_MarkAsUnread.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_MarkAsUnread, "menuItem_Actions_MarkAsUnread");
		this.menuItem_Actions_MarkAsUnread.Click += new System.EventHandler(this.menuItem_Actions_MarkAsUnread_Click);
		// 
		// menuItem_Actions_ToggleRead
		// 
		this.menuItem_Actions_ToggleRead.Name = "menuItem_Actions_ToggleRead";
		this.menuItem_Actions_ToggleRead.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_ToggleRead, "menuItem_Actions_ToggleRead");
		this.menuItem_Actions_ToggleRead.Click += new System.EventHandler(this.menuItem_Actions_ToggleRead_Click);
		// 
		// menuItem_Actions_MarkAllAsRead
		// 
		this.menuItem_Actions_MarkAllAsRead.Name = "menuItem_Actions_MarkAllAsRead";
		this.menuItem_Actions_MarkAllAsRead.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_MarkAllAsRead, "menuItem_Actions_MarkAllAsRead");
		this.menuItem_Actions_MarkAllAsRead.Click += new System.EventHandler(this.menuItem_Actions_MarkAllAsRead_Click);
		// 
		// menuItem_Actions_Snooze
		// 
		this.menuItem_Actions_Snooze.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_Snooze_LaterToday,
			this.menuItem_Actions_Snooze_Tomorrow,
			this.menuItem_Actions_Snooze_LaterThisWeek,
			this.menuItem_Actions_Snooze_ThisWeekend,
			this.menuItem_Actions_Snooze_NextWeek,
			this.menuItem_Actions_Snooze_Separator1,
			this.menuItem_Actions_Snooze_PickDateAndTime,
			this.menuItem_Actions_Snooze_Separator2,
			this.menuItem_Actions_Snooze_Unsnooze});
		this.menuItem_Actions_Snooze.Name = "menuItem_Actions_Snooze";
		this.menuItem_Actions_Snooze.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_Snooze, "menuItem_Actions_Snooze");
		this.menuItem_Actions_Snooze.DropDownOpening += new System.EventHandler(this.menuItem_Actions_Snooze_DropDownOpening);
		this.menuItem_Actions_Snooze.Click += new System.EventHandler(this.menuItem_Snooze_Click);
		// 
		// menuItem_Actions_Snooze_LaterToday
		// 
		this.menuItem_Actions_Snooze_LaterToday.Name = "menuItem_Actions_Snooze_LaterToday";
		this.menuItem_Actions_Snooze_LaterToday.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
		// 
		// menuItem_Actions_Snooze_Tomorrow
		// 
		this.menuItem_Actions_Snooze_Tomorrow.Name = "menuItem_Actions_Snooze_Tomorrow";
		resources.ApplyResources(this.menuItem_Actions_Snooze_Tomorrow, "menuItem_Actions_Snooze_Tomorrow");
		this.menuItem_Actions_Snooze_Tomorrow.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
		// 
		// menuItem_Actions_Snooze_LaterThisWeek
		// 
		this.menuItem_Actions_Snooze_LaterThisWeek.Name = "menuItem_Actions_Snooze_LaterThisWeek";
		resources.ApplyResources(this.menuItem_Actions_Snooze_LaterThisWeek, "menuItem_Actions_Snooze_LaterThisWeek");
		this.menuItem_Actions_Snooze_LaterThisWeek.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
		// 
		// menuItem_Actions_Snooze_ThisWeekend
		// 
		this.menuItem_Actions_Snooze_ThisWeekend.Name = "menuItem_Actions_Snooze_ThisWeekend";
		resources.ApplyResources(this.menuItem_Actions_Snooze_ThisWeekend, "menuItem_Actions_Snooze_ThisWeekend");
		this.menuItem_Actions_Snooze_ThisWeekend.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
		// 
		// menuItem_Actions_Snooze_NextWeek
		// 
		this.menuItem_Actions_Snooze_NextWeek.Name = "menuItem_Actions_Snooze_NextWeek";
		resources.ApplyResources(this.menuItem_Actions_Snooze_NextWeek, "menuItem_Actions_Snooze_NextWeek");
		this.menuItem_Actions_Snooze_NextWeek.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
		// 
		// menuItem_Actions_Snooze_Separator1
		// 
		this.menuItem_Actions_Snooze_Separator1.Name = "menuItem_Actions_Snooze_Separator1";
		resources.ApplyResources(this.menuItem_Actions_Snooze_Separator1, "menuItem_Actions_Snooze_Separator1");
		// 
		// menuItem_Actions_Snooze_PickDateAndTime
		// 
		this.menuItem_Actions_Snooze_PickDateAndTime.Name = "menuItem_Actions_Snooze_PickDateAndTime";
		this.menuItem_Actions_Snooze_PickDateAndTime.Click += new System.EventHandler(this.menuItem_Snooze_PickDateAndTime_Click);
		// 
		// menuItem_Actions_Snooze_Separator2
		// 
		this.menuItem_Actions_Snooze_Separator2.Name = "menuItem_Actions_Snooze_Separator2";
		resources.ApplyResources(this.menuItem_Actions_Snooze_Separator2, "menuItem_Actions_Snooze_Separator2");
		// 
		// menuItem_Actions_Snooze_Unsnooze
		// 
		this.menuItem_Actions_Snooze_Unsnooze.Name = "menuItem_Actions_Snooze_Unsnooze";
		resources.ApplyResources(this.menuItem_Actions_Snooze_Unsnooze, "menuItem_Actions_Snooze_Unsnooze");
		this.menuItem_Actions_Snooze_Unsnooze.Click += new System.EventHandler(this.menuItem_Snooze_Option_Click);
		// 
		// menuItem_Actions_WatchForReply
		// 
		this.menuItem_Actions_WatchForReply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_WatchForReply_NotifyWhenReplied,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied,
			this.menuItem_Actions_WatchForReply_Separator1,
			this.menuItem_Actions_WatchForReply_StopWatching});
		this.menuItem_Actions_WatchForReply.Name = "menuItem_Actions_WatchForReply";
		resources.ApplyResources(this.menuItem_Actions_WatchForReply, "menuItem_Actions_WatchForReply");
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenReplied
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenReplied.Name = "menuItem_Actions_WatchForReply_NotifyWhenReplied";
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenReplied, "menuItem_Actions_WatchForReply_NotifyWhenReplied");
		this.menuItem_Actions_WatchForReply_NotifyWhenReplied.Click += new System.EventHandler(this.menuItem_WatchForReply_Click);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification,
			this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification});
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied";
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied.DropDownOpening += new System.EventHandler(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_DropDownOpening);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In30Minutes;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In1Hour;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Hours;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.Tomorrow;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.In3Days;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.InAWeek;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime";
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification";
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification.Tag = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.None;
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification");
		// 
		// menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification
		// 
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification.Name = "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification";
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification, "menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification");
		this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification.Click += new System.EventHandler(this.menuItem_WatchForNotRepliedSetTime);
		// 
		// menuItem_Actions_WatchForReply_Separator1
		// 
		this.menuItem_Actions_WatchForReply_Separator1.Name = "menuItem_Actions_WatchForReply_Separator1";
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_Separator1, "menuItem_Actions_WatchForReply_Separator1");
		// 
		// menuItem_Actions_WatchForReply_StopWatching
		// 
		this.menuItem_Actions_WatchForReply_StopWatching.Name = "menuItem_Actions_WatchForReply_StopWatching";
		resources.ApplyResources(this.menuItem_Actions_WatchForReply_StopWatching, "menuItem_Actions_WatchForReply_StopWatching");
		this.menuItem_Actions_WatchForReply_StopWatching.Click += new System.EventHandler(this.menuItem_WatchForReply_StopWatching_Click);
		// 
		// menuItem_Actions_MarkCompleted
		// 
		this.menuItem_Actions_MarkCompleted.Name = "menuItem_Actions_MarkCompleted";
		this.menuItem_Actions_MarkCompleted.Tag = "task";
		resources.ApplyResources(this.menuItem_Actions_MarkCompleted, "menuItem_Actions_MarkCompleted");
		this.menuItem_Actions_MarkCompleted.Click += new System.EventHandler(this.menuItem_Actions_MarkCompleted_Click);
		// 
		// toolStripSeparator12
		// 
		this.toolStripSeparator12.Name = "toolStripSeparator12";
		this.toolStripSeparator12.Tag = "mail,task";
		resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
		// 
		// menuItem_Actions_MoveToArchive
		// 
		this.menuItem_Actions_MoveToArchive.Name = "menuItem_Actions_MoveToArchive";
		this.menuItem_Actions_MoveToArchive.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_MoveToArchive, "menuItem_Actions_MoveToArchive");
		this.menuItem_Actions_MoveToArchive.Click += new System.EventHandler(this.menuItem_Actions_MoveToArchive_Click);
		// 
		// menuItem_Actions_MoveToJunk
		// 
		this.menuItem_Actions_MoveToJunk.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_MoveToJunk_Move,
			this.menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail,
			this.menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain});
		this.menuItem_Actions_MoveToJunk.Name = "menuItem_Actions_MoveToJunk";
		this.menuItem_Actions_MoveToJunk.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_MoveToJunk, "menuItem_Actions_MoveToJunk");
		this.menuItem_Actions_MoveToJunk.Click += new System.EventHandler(this.moveToSpam_ButtonClick);
		// 
		// menuItem_Actions_MoveToJunk_Move
		// 
		this.menuItem_Actions_MoveToJunk_Move.Name = "menuItem_Actions_MoveToJunk_Move";
		this.menuItem_Actions_MoveToJunk_Move.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_MoveToJunk_Move, "menuItem_Actions_MoveToJunk_Move");
		this.menuItem_Actions_MoveToJunk_Move.Click += new System.EventHandler(this.moveToSpam_Move_Click);
		// 
		// menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail
		// 
		this.menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail.Name = "menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail";
		resources.ApplyResources(this.menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail, "menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail");
		this.menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail.Click += new System.EventHandler(this.menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail_Click);
		// 
		// menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain
		// 
		this.menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain.Name = "menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain";
		resources.ApplyResources(this.menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain, "menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain");
		this.menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain.Click += new System.EventHandler(this.menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain_Click);
		// 
		// menuItem_Actions_MoveToInbox
		// 
		this.menuItem_Actions_MoveToInbox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_MoveToInbox_Move,
			this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail,
			this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain});
		this.menuItem_Actions_MoveToInbox.Name = "menuItem_Actions_MoveToInbox";
		this.menuItem_Actions_MoveToInbox.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_MoveToInbox, "menuItem_Actions_MoveToInbox");
		this.menuItem_Actions_MoveToInbox.Click += new System.EventHandler(this.menuItem_Actions_MoveToInbox_Click);
		// 
		// menuItem_Actions_MoveToInbox_Move
		// 
		this.menuItem_Actions_MoveToInbox_Move.Name = "menuItem_Actions_MoveToInbox_Move";
		resources.ApplyResources(this.menuItem_Actions_MoveToInbox_Move, "menuItem_Actions_MoveToInbox_Move");
		this.menuItem_Actions_MoveToInbox_Move.Click += new System.EventHandler(this.moveToInbox_Move_Click);
		// 
		// menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail
		// 
		this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail.Name = "menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail";
		resources.ApplyResources(this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail, "menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail");
		this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail.Click += new System.EventHandler(this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail_Click);
		// 
		// menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain
		// 
		this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain.Name = "menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain";
		resources.ApplyResources(this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain, "menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain");
		this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain.Click += new System.EventHandler(this.menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain_Click);
		// 
		// menuItem_Edit_Splitter2
		// 
		this.menuItem_Edit_Splitter2.Name = "menuItem_Edit_Splitter2";
		this.menuItem_Edit_Splitter2.Tag = "mail";
		resources.ApplyResources(this.menuItem_Edit_Splitter2, "menuItem_Edit_Splitter2");
		// 
		// menuItem_Actions_CopyToFolder
		// 
		this.menuItem_Actions_CopyToFolder.Name = "menuItem_Actions_CopyToFolder";
		this.menuItem_Actions_CopyToFolder.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.menuItem_Actions_CopyToFolder, "menuItem_Actions_CopyToFolder");
		this.menuItem_Actions_CopyToFolder.Click += new System.EventHandler(this.menuItem_Edit_CopyToFolder_Click);
		// 
		// menuItem_Actions_ChatShowOnlineUsersOnly
		// 
		this.menuItem_Actions_ChatShowOnlineUsersOnly.Name = "menuItem_Actions_ChatShowOnlineUsersOnly";
		this.menuItem_Actions_ChatShowOnlineUsersOnly.Tag = "chat";
		resources.ApplyResources(this.menuItem_Actions_ChatShowOnlineUsersOnly, "menuItem_Actions_ChatShowOnlineUsersOnly");
		this.menuItem_Actions_ChatShowOnlineUsersOnly.Click += new System.EventHandler(this.menuItem_Actions_ChatShowOnlineUsersOnly_Click);
		// 
		// menuItem_Actions_ChatAddContactToRoster
		// 
		this.menuItem_Actions_ChatAddContactToRoster.Name = "menuItem_Actions_ChatAddContactToRoster";
		this.menuItem_Actions_ChatAddContactToRoster.Tag = "chat";
		resources.ApplyResources(this.menuItem_Actions_ChatAddContactToRoster, "menuItem_Actions_ChatAddContactToRoster");
		this.menuItem_Actions_ChatAddContactToRoster.Click += new System.EventHandler(this.menuItem_Actions_ChatAddContactToRoster_Click);
		// 
		// menuItem_Actions_ChatAuthorizationRequests
		// 
		this.menuItem_Actions_ChatAuthorizationRequests.Name = "menuItem_Actions_ChatAuthorizationRequests";
		this.menuItem_Actions_ChatAuthorizationRequests.Tag = "chat";
		resources.ApplyResources(this.menuItem_Actions_ChatAuthorizationRequests, "menuItem_Actions_ChatAuthorizationRequests");
		this.menuItem_Actions_ChatAuthorizationRequests.Click += new System.EventHandler(this.menuItem_Actions_ChatAuthorizationRequests_Click);
		// 
		// menuItem_Actions_ChatFileTransfers
		// 
		this.menuItem_Actions_ChatFileTransfers.Name = "menuItem_Actions_ChatFileTransfers";
		this.menuItem_Actions_ChatFileTransfers.Tag = "chat";
		resources.ApplyResources(this.menuItem_Actions_ChatFileTransfers, "menuItem_Actions_ChatFileTransfers");
		this.menuItem_Actions_ChatFileTransfers.Click += new System.EventHandler(this.menuItem_Actions_ChatFileTransfers_Click);
		// 
		// menuItem_Actions_ChatContactPairingAssistant
		// 
		this.menuItem_Actions_ChatContactPairingAssistant.Name = "menuItem_Actions_ChatContactPairingAssistant";
		this.menuItem_Actions_ChatContactPairingAssistant.Tag = "chat";
		resources.ApplyResources(this.menuItem_Actions_ChatContactPairingAssistant, "menuItem_Actions_ChatContactPairingAssistant");
		this.menuItem_Actions_ChatContactPairingAssistant.Click += new System.EventHandler(this.menuItem_Actions_ChatContactPairingAssistant_Click);
		// 
		// menuItem_Actions_MoveToFolder
		// 
		this.menuItem_Actions_MoveToFolder.Name = "menuItem_Actions_MoveToFolder";
		this.menuItem_Actions_MoveToFolder.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.menuItem_Actions_MoveToFolder, "menuItem_Actions_MoveToFolder");
		this.menuItem_Actions_MoveToFolder.Click += new System.EventHandler(this.menuItem_Edit_MoveToFolder_Click);
		// 
		// menuItem_Actions_QuickMove
		// 
		this.menuItem_Actions_QuickMove.Name = "menuItem_Actions_QuickMove";
		this.menuItem_Actions_QuickMove.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.menuItem_Actions_QuickMove, "menuItem_Actions_QuickMove");
		this.menuItem_Actions_QuickMove.Click += new System.EventHandler(this.menuItem_Actions_QuickMove_Click);
		// 
		// menuItem_Actions_QuickCopy
		// 
		this.menuItem_Actions_QuickCopy.Name = "menuItem_Actions_QuickCopy";
		this.menuItem_Actions_QuickCopy.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.menuItem_Actions_QuickCopy, "menuItem_Actions_QuickCopy");
		this.menuItem_Actions_QuickCopy.Click += new System.EventHandler(this.menuItem_Actions_QuickCopy_Click);
		// 
		// menuItem_Actions_QuickTag
		// 
		this.menuItem_Actions_QuickTag.Name = "menuItem_Actions_QuickTag";
		this.menuItem_Actions_QuickTag.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.menuItem_Actions_QuickTag, "menuItem_Actions_QuickTag");
		this.menuItem_Actions_QuickTag.Click += new System.EventHandler(this.menuItem_Actions_QuickTag_Click);
		// 
		// menuItem_Actions_RemoveAllTags
		// 
		this.menuItem_Actions_RemoveAllTags.Name = "menuItem_Actions_RemoveAllTags";
		this.menuItem_Actions_RemoveAllTags.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.menuItem_Actions_RemoveAllTags, "menuItem_Actions_RemoveAllTags");
		this.menuItem_Actions_RemoveAllTags.Click += new System.EventHandler(this.menuItem_Actions_RemoveAllTags_Click);
		// 
		// menuItem_Actions_QuickAction
		// 
		this.menuItem_Actions_QuickAction.Name = "menuItem_Actions_QuickAction";
		this.menuItem_Actions_QuickAction.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_QuickAction, "menuItem_Actions_QuickAction");
		this.menuItem_Actions_QuickAction.Click += new System.EventHandler(this.menuItem_Actions_QuickAction_Click);
		// 
		// toolStripSeparator13
		// 
		this.toolStripSeparator13.Name = "toolStripSeparator13";
		this.toolStripSeparator13.Tag = "mail";
		resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
		// 
		// menuItem_Actions_DownloadSelected
		// 
		this.menuItem_Actions_DownloadSelected.Name = "menuItem_Actions_DownloadSelected";
		this.menuItem_Actions_DownloadSelected.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_DownloadSelected, "menuItem_Actions_DownloadSelected");
		this.menuItem_Actions_DownloadSelected.Click += new System.EventHandler(this.menuItem_Actions_DownloadSelected_Click);
		// 
		// toolStripSeparator11
		// 
		this.toolStripSeparator11.Name = "toolStripSeparator11";
		this.toolStripSeparator11.Tag = "mail";
		resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
		// 
		// menuItem_Actions_Meeting
		// 
		this.menuItem_Actions_Meeting.Name = "menuItem_Actions_Meeting";
		this.menuItem_Actions_Meeting.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_Meeting, "menuItem_Actions_Meeting");
		this.menuItem_Actions_Meeting.Click += new System.EventHandler(this.menuItem_Actions_Meeting_Click);
		// 
		// menuItem_Actions_Task
		// 
		this.menuItem_Actions_Task.Name = "menuItem_Actions_Task";
		this.menuItem_Actions_Task.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_Task, "menuItem_Actions_Task");
		this.menuItem_Actions_Task.Click += new System.EventHandler(this.menuItem_Actions_Task_Click);
		// 
		// menuItem_Actions_Rule
		// 
		this.menuItem_Actions_Rule.Account = null;
		this.menuItem_Actions_Rule.Mail = null;
		this.menuItem_Actions_Rule.Name = "menuItem_Actions_Rule";
		this.menuItem_Actions_Rule.ParentForm = null;
		this.menuItem_Actions_Rule.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_Rule, "menuItem_Actions_Rule");
		// 
		// menuItem_Actions_EditNote
		// 
		this.menuItem_Actions_EditNote.Name = "menuItem_Actions_EditNote";
		this.menuItem_Actions_EditNote.Tag = "mail";
		this.menuItem_Actions_EditNote.Click += new System.EventHandler(this.menuItem_Actions_EditNote_Click);
		// 
		// toolStripSeparator6
		// 
		this.toolStripSeparator6.Name = "toolStripSeparator6";
		this.toolStripSeparator6.Tag = "mail";
		resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
		// 
		// menuItem_Actions_Format
		// 
		this.menuItem_Actions_Format.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Actions_Format_Html,
			this.menuItem_Actions_Format_PlainText});
		this.menuItem_Actions_Format.Name = "menuItem_Actions_Format";
		this.menuItem_Actions_Format.Tag = "mail";
		resources.ApplyResources(this.menuItem_Actions_Format, "menuItem_Actions_Format");
		this.menuItem_Actions_Format.DropDownOpening += new System.EventHandler(this.menuItem_Actions_Format_DropDownOpening);
		// 
		// menuItem_Actions_Format_Html
		// 
		this.menuItem_Actions_Format_Html.Name = "menuItem_Actions_Format_Html";
		resources.ApplyResources(this.menuItem_Actions_Format_Html, "menuItem_Actions_Format_Html");
		this.menuItem_Actions_Format_Html.Click += new System.EventHandler(this.menuItem_Format_HTML_Click);
		// 
		// menuItem_Actions_Format_PlainText
		// 
		this.menuItem_Actions_Format_PlainText.Name = "menuItem_Actions_Format_PlainText";
		resources.ApplyResources(this.menuItem_Actions_Format_PlainText, "menuItem_Actions_Format_PlainText");
		this.menuItem_Actions_Format_PlainText.Click += new System.EventHandler(this.menuItem_Format_PlainText_Click);
		// 
		// toolStripSeparator7
		// 
		this.toolStripSeparator7.Name = "toolStripSeparator7";
		this.toolStripSeparator7.Tag = "mail,event,task,contact,note";
		resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
		// 
		// menuItem_Actions_Delete
		// 
		this.menuItem_Actions_Delete.Name = "menuItem_Actions_Delete";
		resources.ApplyResources(this.menuItem_Actions_Delete, "menuItem_Actions_Delete");
		this.menuItem_Actions_Delete.Click += new System.EventHandler(this.menuItem_Edit_Delete_Click);
		// 
		// menuItem_Tools
		// 
		this.menuItem_Tools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Tools_Subscribe,
			this.menuItem_Tools_Splitter1,
			this.menuItem_Tools_Operations,
			this.menuItem_Tools_CommandPalette,
			this.menuItem_Tools_Contacts,
			this.menuItem_Tools_Rules,
			this.menuItem_Tools_QuickActions,
			this.menuItem_Tools_Tags,
			this.menuItem_Tools_Reminders,
			this.menuItem_Tools_Splitter2,
			this.menuItem_Tools_Deduplicator,
			this.menuItem_Tools_NaturalLanguageQuery,
			this.menuItem_Tools_Splitter3,
			this.menuItem_Tools_AutomaticReplies,
			this.menuItem_Tools_MailForwarder,
			this.menuItem_Tools_Splitter4,
			this.menuItem_Tools_Preferences,
			this.menuItem_Tools_Accounts,
			this.menuItem_Tools_DataAccounts,
			this.menuItem_Tools_ThemeEditor,
			this.menuItem_Tools_Splitter5,
			this.menuItem_Tools_QRExport});
		this.menuItem_Tools.Name = "menuItem_Tools";
		resources.ApplyResources(this.menuItem_Tools, "menuItem_Tools");
		this.menuItem_Tools.DropDownOpening += new System.EventHandler(this.menuItem_Tools_DropDownOpening);
		// 
		// menuItem_Tools_Subscribe
		// 
		this.menuItem_Tools_Subscribe.Name = "menuItem_Tools_Subscribe";
		this.menuItem_Tools_Subscribe.Tag = "mac:global=true";
		resources.ApplyResources(this.menuItem_Tools_Subscribe, "menuItem_Tools_Subscribe");
		this.menuItem_Tools_Subscribe.Click += new System.EventHandler(this.menuItem_Tools_Subscribe_Click);
		// 
		// menuItem_Tools_Splitter1
		// 
		this.menuItem_Tools_Splitter1.Name = "menuItem_Tools_Splitter1";
		this.menuItem_Tools_Splitter1.Tag = "win:hidden=true";
		resources.ApplyResources(this.menuItem_Tools_Splitter1, "menuItem_Tools_Splitter1");
		// 
		// menuItem_Tools_Operations
		// 
		this.menuItem_Tools_Operations.Name = "menuItem_Tools_Operations";
		resources.ApplyResources(this.menuItem_Tools_Operations, "menuItem_Tools_Operations");
		this.menuItem_Tools_Operations.Click += new System.EventHandler(this.menuItem_Tools_Operations_Click);
		// 
		// menuItem_Tools_CommandPalette
		// 
		this.menuItem_Tools_CommandPalette.Name = "menuItem_Tools_CommandPalette";
		resources.ApplyResources(this.menuItem_Tools_CommandPalette, "menuItem_Tools_CommandPalette");
		this.menuItem_Tools_CommandPalette.Click += new System.EventHandler(this.menuItem_Tools_CommandPalette_Click);
		// 
		// menuItem_Tools_Contacts
		// 
		this.menuItem_Tools_Contacts.Name = "menuItem_Tools_Contacts";
		this.menuItem_Tools_Contacts.Tag = "mac:global=true";
		resources.ApplyResources(this.menuItem_Tools_Contacts, "menuItem_Tools_Contacts");
		this.menuItem_Tools_Contacts.Click += new System.EventHandler(this.menuItem_Tools_Contacts_Click);
		// 
		// menuItem_Tools_Rules
		// 
		this.menuItem_Tools_Rules.Name = "menuItem_Tools_Rules";
		resources.ApplyResources(this.menuItem_Tools_Rules, "menuItem_Tools_Rules");
		this.menuItem_Tools_Rules.Click += new System.EventHandler(this.menuItem_Tools_Rules_Click);
	}
}
