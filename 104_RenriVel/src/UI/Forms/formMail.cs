/*
 * Holds the state of a borderless window that shows either one stored mail or the mails of a
 * conversation, along with the menus, submenus and tool strip buttons it carries. ActiveItems
 * decides which source the form acts on: a non-null storedMail wins, and only when it is null does
 * enumeration fall through to getConversationMails. Two static lists pair an IMail or a
 * ConversationItem with a formMail instance, and every instance of the class shares them. The many
 * control fields carry no initializer, so each is null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Rules;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.Utils.Threading;

namespace RenriVel.UI.Forms;

[AppContextForm]
public partial class formMail : BorderlessBaseForm, ICategoryGroupEditable, IUIDispatcher, IToolStripEditable
{
	/// <summary>
	/// Compile-time constant, so its value is copied into each place that reads it rather than
	/// looked up at run time.
	/// </summary>
	private const string AIToolStripGroupKey = "ai";

	/// <summary>
	/// Starts false on every new form, and each window keeps its own value.
	/// </summary>
	private bool loaded;

	/// <summary>
	/// Public and writable, so any code holding the form can change it at any time; it defaults to
	/// false.
	/// </summary>
	public bool ComposeOnly;

	/// <summary>
	/// The IMail this window works with, of the same type as the first half of each pair in
	/// openedMailForms.
	/// </summary>
	private IMail mail;

	/// <summary>
	/// When non-null, ActiveItems yields this one item and ignores the conversation entirely, so
	/// setting or clearing it switches which mails the form's actions apply to.
	/// </summary>
	private MailItem storedMail;

	/// <summary>
	/// Readonly, so it can only be set by an initializer or a constructor and keeps that reference
	/// for the form's lifetime.
	/// </summary>
	private readonly IViewProvider viewProvider;

	/// <summary>
	/// Falls under the same readonly rule as viewProvider: it is assigned once and never replaced.
	/// </summary>
	private readonly ViewModifiers viewModifiers;

	/// <summary>
	/// View over MailItem entries, the same item type that ActiveItems yields.
	/// </summary>
	private ICollectionView<MailItem> mailItemsView;

	/// <summary>
	/// Typed over ConversationItem rather than MailItem, matching the conversation field below.
	/// </summary>
	private ICollectionView<ConversationItem> conversationItemsView;

	/// <summary>
	/// The single sort key, newest received (stored here) first. readonly fixes only the array reference; its
	/// entries can still be replaced.
	/// </summary>
	private readonly SortField[] sortFields = [
	new SortField("receivedDate", SortField.SortOrder.Descending)];

	/// <summary>
	/// The conversation for this window, of the same type as the first half of each pair in
	/// openedConversationForms.
	/// </summary>
	private ConversationItem conversation;

	/// <summary>
	/// Held as the IMailMessageItem interface, so only that interface's members can be used without
	/// a cast.
	/// </summary>
	private IMailMessageItem messageItem;

	/// <summary>
	/// Color is a struct, so until it is assigned this field holds default(Color), which equals
	/// Color.Empty; readonly limits assignment to an initializer or constructor.
	/// </summary>
	private readonly Color defaultLightButtonColor;

	/// <summary>
	/// Follows the same rules as the light colour above; the two are kept in separate fields.
	/// </summary>
	private readonly Color defaultDarkButtonColor;

	/// <summary>
	/// A MailAccountConfiguration reference kept per form; it is null until assigned.
	/// </summary>
	private MailAccountConfiguration observedHeaderAccountConfiguration;

	/// <summary>
	/// Iterator property: nothing runs when the getter is called, and the body runs afresh on every
	/// enumeration, so each foreach sees the current storedMail. Example: with storedMail set, a
	/// foreach gets exactly one item; with it null, it gets whatever getConversationMails returns,
	/// which may be nothing.
	/// </summary>
	public IEnumerable<MailItem> ActiveItems
	{
		get
		{
			if (storedMail != null)
			{
				yield return storedMail;
				// Without this yield break the loop below would also run, and the stored mail
				// would be followed by the conversation's mails.
				yield break;
			}
			// Reached only when storedMail is null; getConversationMails is called once per
			// enumeration and its items pass through one by one, in the order it gives them.
			foreach (MailItem mailItem in getConversationMails())
			{
				yield return mailItem;
			}
		}
	}

	/// <summary>
	/// Static, so a single list is shared by every formMail; each entry pairs an IMail with a
	/// window. Because it is a list of tuples rather than a dictionary, the same IMail may appear
	/// more than once, and finding one means scanning the entries in order.
	/// </summary>
	private static List<Tuple<IMail, formMail>> openedMailForms = [];

	/// <summary>
	/// Counterpart of openedMailForms for conversation windows, with the same sharing and scanning
	/// behaviour.
	/// </summary>
	private static List<Tuple<ConversationItem, formMail>> openedConversationForms = [];

	/// <summary>
	/// Readonly reference, assigned once in an initializer or constructor and never replaced
	/// afterwards.
	/// </summary>
	private readonly MarkButtonCategoriesHelper markButtonCategoryMenu;

	/// <summary>
	/// Component container, null until assigned.
	/// </summary>
	private IContainer components;

	/// <summary>
	/// The only ControlMailDetail field on the form; the trailing 1 is simply part of its name.
	/// </summary>
	private ControlMailDetail controlMessageDetail1;

	/// <summary>
	/// Its type comes from the RestoreState namespace and is written fully qualified, as are
	/// several tool strip types below.
	/// </summary>
	private RenriVel.RestoreState.RealPosition realPosition1;

	private ControlToolStripButtonMenu toolStripButton_Menu;

	private ToolStripMenuItemEx menuItem_Edit;

	private ToolStripMenuItemEx menuItem_Edit_Find;

	private ToolStripSeparator menuItem_Actions_Separator4;

	private ToolStripMenuItemEx menuItem_Actions_MoveToFolder;

	private ToolStripMenuItemEx menuItem_Actions_CopyToFolder;

	private ToolStripSeparator menuItem_Actions_Separator6;

	private ToolStripMenuItemEx menuItem_Actions_Delete;

	private ToolStripMenuItemEx menuItem_Main_File;

	private ToolStripMenuItemEx menuItem_Main_File_SaveAs;

	private ToolStripMenuItemEx menuItem_Main_File_SaveAttachments;

	private ToolStripMenuItemEx menuItem_Main_File_Print;

	private ToolStripMenuItemEx menuItem_Main_File_Close;

	private ToolStripMenuItemEx menuItem_Actions;

	private ToolStripMenuItemEx menuItem_Actions_Reply;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI;

	/// <summary>
	/// First of ten items whose names nest under ReplyWithAI. The same ten suffixes, from Reply
	/// through ResolveWithSomeoneElse, recur in five more sets below, so there are six parallel
	/// groups in all.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_Reply;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_ThankYou;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_TellMeMore;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_NotInterested;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse;

	/// <summary>
	/// Second set of the ten AI reply suffixes, under the Actions menu's ReplyAll entry.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_Reply;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse;

	private ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithQuickText;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithQuickText;

	private ToolStripMenuItemEx menuItem_Actions_ReplyAll;

	private ToolStripMenuItemEx menuItem_Actions_Forward;

	/// <summary>
	/// A field separate from menuItem_Actions_Forward, not another name for it; the two are
	/// distinct objects once assigned.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Actions_Forward1;

	private ToolStripMenuItemEx menuItem_Actions_ForwardAsAttachment;

	private ToolStripMenuItemEx menuItem_Actions_ForwardAsOriginal;

	private ToolStripMenuItemEx menuItem_Actions_Resend;

	private ToolStripSeparator menuItem_Actions_Separator1;

	private ToolStripMenuItemEx menuItem_Actions_Flag;

	private ToolStripMenuItemEx menuItem_Actions_Pin;

	/// <summary>
	/// Declared as ToolStripCategorize rather than ToolStripMenuItemEx, unlike the items around it.
	/// </summary>
	private ToolStripCategorize menuItem_Actions_Tag;

	private ToolStripMenuItemEx menuItem_Actions_Classification;

	private ToolStripSeparator menuItem_Actions_Separator2;

	private ToolStripMenuItemEx menuItem_Actions_MarkAsRead;

	private ToolStripMenuItemEx menuItem_Actions_MarkAsUnread;

	private ToolStripSeparator menuItem_Actions_Separator3;

	private ToolStripMenuItemEx menuItem_Actions_MoveToArchive;

	private ToolStripMenuItemEx menuItem_Actions_MoveToJunk;

	private ToolStripSeparator menuItem_Actions_Separator5;

	private ToolStripMenuItemEx menuItem_Actions_Meeting;

	private ToolStripMenuItemEx menuItem_Actions_Task;

	/// <summary>
	/// Of type RuleFromMessageToolStripItem, from the RenriVel.UI.Rules namespace imported above.
	/// </summary>
	private RuleFromMessageToolStripItem menuItem_Actions_Rule;

	private ToolStripMenuItemEx menuItem_Main_Help;

	private ToolStripMenuItemEx menuItem_Main_Help_Content;

	private ToolStripMenuItemEx menuItem_Main_Help_About;

	/// <summary>
	/// Main tool strip. Its stripButton_ fields use the ControlToolStripButton type from the same
	/// namespace, apart from Snooze, Tag and WatchForReply.
	/// </summary>
	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip toolStrip_Main;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Reply;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_ReplyAll;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_ReplyAllWithAI;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_ReplyWithAI;

	/// <summary>
	/// Third set of the ten AI reply suffixes; the ReplyAllWithAI set that follows is the fourth.
	/// </summary>
	private ToolStripMenuItemEx menuItem_ReplyWithAI_Reply;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_ReplyWithPrompt;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_ThankYou;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_TellMeMore;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_TellMeMore_Interested;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_TellMeMore_NotSure;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_NotInterested;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_NotInterested_MaybeNextTime;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_NotInterested_Never;

	private ToolStripMenuItemEx menuItem_ReplyWithAI_ResolveWithSomeoneElse;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_Reply;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_ReplyWithPrompt;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_ThankYou;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_TellMeMore;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_TellMeMore_Interested;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_TellMeMore_NotSure;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_NotInterested;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_NotInterested_Never;

	private ToolStripMenuItemEx menuItem_ReplyAllWithAI_ResolveWithSomeoneElse;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Forward;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Mark;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Delete;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Pin;

	/// <summary>
	/// ControlMainToolStripButton from the ToolStripButtons namespace, the same type as
	/// stripButton_WatchForReply.
	/// </summary>
	private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Snooze;

	/// <summary>
	/// Snooze choices. The menuItem_Actions_Snooze_ fields below repeat the same names: LaterToday,
	/// Tomorrow, LaterThisWeek, ThisWeekend, NextWeek, PickDateAndTime and Unsnooze.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Snooze_LaterToday;

	private ToolStripMenuItemEx menuItem_Snooze_Tomorrow;

	private ToolStripMenuItemEx menuItem_Snooze_LaterThisWeek;

	private ToolStripMenuItemEx menuItem_Snooze_ThisWeekend;

	private ToolStripMenuItemEx menuItem_Snooze_NextWeek;

	private ToolStripSeparator menuItem_Snooze_Separator;

	private ToolStripMenuItemEx menuItem_Snooze_PickDateAndTime;

	private ToolStripSeparator menuItem_Snooze_SeparatorUnsnooze;

	private ToolStripMenuItemEx menuItem_Snooze_Unsnooze;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Previous;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Next;

	private ToolStripMenuItemEx menuItem_Forward_Forward;

	private ToolStripMenuItemEx menuItem_Forward_ForwardAsAttachment;

	private ToolStripMenuItemEx menuItem_Forward_ForwardAsOriginal;

	private ToolStripMenuItemEx menuItem_Forward_Resend;

	/// <summary>
	/// Uses ControlToolStripButtonCategory, the only button of that type in this class.
	/// </summary>
	private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonCategory stripButton_Tag;

	private ToolStripMenuItemEx menuItem_Mark_FollowUp;

	private ToolStripMenuItemEx menuItem_Mark_MarkAsRead;

	private ToolStripMenuItemEx menuItem_Mark_MarkAsUnread;

	/// <summary>
	/// A second ControlToolStrip besides toolStrip_Main; that it is declared among the menu fields
	/// has no effect on layout, because field order does not decide where controls appear.
	/// </summary>
	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStrip_Caption;

	private ToolStripSeparator menuItem_Mark_Separator1;

	private ToolStripMenuItemEx menuItem_Mark_MoveToJunk;

	/// <summary>
	/// Three junk choices; the menuItem_Junk_ fields further down carry the same three suffixes.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Mark_Junk_MoveToJunk;

	private ToolStripMenuItemEx menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail;

	private ToolStripMenuItemEx menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain;

	private ToolStripMenuItemEx menuItem_Mark_MoveToInbox;

	/// <summary>
	/// Three inbox choices, mirrored by the menuItem_Inbox_ fields further down with the same
	/// suffixes.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Mark_Inbox_MoveToInbox;

	private ToolStripMenuItemEx menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail;

	private ToolStripMenuItemEx menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain;

	private ToolStripMenuItemEx menuItem_Mark_MoveToArchive;

	private ToolStripMenuItemEx menuItem_Actions_MoveToInbox;

	private RenriVel.Common.UI.Controls.ContextMenuStripEx contextMenu_Customize;

	private ToolStripMenuItemEx menuItem_Customize_Customize;

	private ToolStripItemsLoader toolStripItemsLoader_Mail;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_FollowUp;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MarkAsRead;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MarkAsUnread;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MoveToJunk;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MoveToInbox;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MoveToArchive;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Print;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_ForwardAsAttachment;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_ForwardAsOriginal;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Resend;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_EditNote;

	/// <summary>
	/// Named under the Reply prefix yet kept separate from menuItem_ReplyAll_ReplyAll, declared
	/// later.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Reply_ReplyAll;

	private ToolStripSeparator menuItem_Mark_Separator2;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_CreateTaskFromMessage;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_CreateEventFromMessage;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MoveToFolder;

	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_CopyToFolder;

	private ToolStripMenuItemEx menuItem_Junk_MoveToJunk;

	private ToolStripMenuItemEx menuItem_Junk_MoveToJunkAndBlacklistEmail;

	private ToolStripMenuItemEx menuItem_Junk_MoveToJunkAndBlacklistDomain;

	private ToolStripMenuItemEx menuItem_Inbox_MoveToInbox;

	private ToolStripMenuItemEx menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail;

	private ToolStripMenuItemEx menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain;

	private ToolStripMenuItemEx menuItem_Main_View;

	private ToolStripMenuItemEx menuItem_View_Previous;

	private ToolStripMenuItemEx menuItem_View_PreviousUnread;

	private ToolStripMenuItemEx menuItem_View_Next;

	private ToolStripMenuItemEx menuItem_View_NextUnread;

	private ToolStripMenuItemEx menuItem_Actions_Snooze;

	private ToolStripMenuItemEx menuItem_Actions_Snooze_LaterToday;

	/// <summary>
	/// Declared as the base ToolStripMenuItem type, unlike LaterToday above, so these five fields
	/// give only that type's members without a cast.
	/// </summary>
	private ToolStripMenuItem menuItem_Actions_Snooze_Tomorrow;

	private ToolStripMenuItem menuItem_Actions_Snooze_LaterThisWeek;

	private ToolStripMenuItem menuItem_Actions_Snooze_ThisWeekend;

	private ToolStripMenuItem menuItem_Actions_Snooze_NextWeek;

	private ToolStripMenuItem menuItem_Actions_Snooze_Unsnooze;

	private ToolStripSeparator menuItem_Actions_Snooze_Separator1;

	private ToolStripMenuItemEx menuItem_Actions_Snooze_PickDateAndTime;

	private ToolStripSeparator menuItem_Actions_Snooze_Separator2;

	/// <summary>
	/// Watch-for-reply choices, with the same suffixes as the menuItem_WatchForReply_ set below,
	/// from NotifyWhenReplied through StopWatching, including the seven notify intervals and
	/// PickDateAndTime.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Context_WatchForReply;

	private ToolStripSeparator menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting;

	private ToolStripSeparator menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenReplied;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime;

	private ToolStripSeparator menuItem_Context_WatchForReply_Separator1;

	private ToolStripMenuItemEx menuItem_Context_WatchForReply_StopWatching;

	/// <summary>
	/// Shares the ControlMainToolStripButton type with stripButton_Snooze.
	/// </summary>
	private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_WatchForReply;

	private ToolStripSeparator menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_CurrentSetting;

	private ToolStripSeparator menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenReplied;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek;

	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime;

	private ToolStripSeparator menuItem_WatchForReply_Separator1;

	private ToolStripMenuItemEx menuItem_WatchForReply_StopWatching;

	private ToolStripMenuItemEx menuItem_Actions_Format;

	private ToolStripMenuItemEx menuItem_Format_HTML;

	private ToolStripMenuItemEx menuItem_Format_PlainText;

	private ToolStripMenuItemEx menuItem_Actions_EditNote;

	private ToolStripSeparator menuItem_Actions_Separator7;

	/// <summary>
	/// Fifth and sixth sets of the ten AI reply suffixes, under menuItem_Reply and then
	/// menuItem_ReplyAll.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_Reply;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_ReplyWithPrompt;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_ThankYou;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_TellMeMore;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_TellMeMore_Interested;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_TellMeMore_NotSure;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_NotInterested;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_NotInterested_Never;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_Reply;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_ThankYou;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_TellMeMore;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_NotInterested;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_NotInterested_Never;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse;

	/// <summary>
	/// Plain reply entries, separate from the AI and quick-text entries that share their prefixes.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Reply_Reply;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyAll;

	private ToolStripMenuItemEx menuItem_Reply_ReplyWithQuickText;

	private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithQuickText;

	/// <summary>
	/// A single toggle item, separate from the MarkAsRead and MarkAsUnread items declared earlier.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Actions_ToggleRead;

	/// <summary>
	/// Quick move and quick copy items, separate from the MoveToFolder and CopyToFolder items
	/// declared earlier.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Actions_QuickMove;

	private ToolStripMenuItemEx menuItem_Actions_QuickCopy;

	private ToolStripMenuItemEx menuItem_Actions_QuickTag;

	/// <summary>
	/// Last field of the class; like the other control fields it has no initializer and is null
	/// until assigned.
	/// </summary>
	private ToolStripMenuItemEx menuItem_Actions_RemoveAllTags;
}
