/*
 * Declares the parts of the conversation list that InitializeComponent builds: a context menu for
 * rows, a second menu for group headers, a small menu holding only an Open item, a filter menu,
 * and the popup that shows notices. The constructor must create these controls first. Only after
 * that, and only outside the designer, does it set the column configurations and the behaviour
 * handler and give both tag menus their category group, because that step needs the menu items to
 * exist. The two RunAnimation overloads pass notices on to the popup. ReadOnly is a plain flag
 * that no member here reads.
 */
namespace RenriVel.UI.Controls.Mail
{
    /// <summary>
    /// The controls and menus InitializeComponent (controlConversations.Designer.cs) creates.
    /// </summary>
    public partial class controlConversations
    {
        /// <summary>
        /// The second column configuration, next to columnDefaultConfigPair. Only the constructor
        /// sets it, and only when the designer is not running, so in the designer it keeps its
        /// default value.
        /// </summary>
        private ColumnDefaultConfigPair columnDefaultConfigPairOutgoing;

        /// <summary>
        /// Creates the control. The order of steps matters: the menu fields used further down get
        /// no initializers in this file and are created only by InitializeComponent.
        /// </summary>
        public controlConversations()
        {
            // Must come first. Without it, menuItem_Context_Tag and menuItem_GroupHeader_Tag are
            // still unset when SetCategoryGroup is called on them below.
            InitializeComponent();

            // Set outside the design-mode check, so the designer also shows this text when the
            // list is empty.
            NoItemsText = RenriVel.Resources.UI.Controls_base.NoMessagesToShow;

            // Settings, behaviour and menu wiring need the running program, so they are skipped in
            // the designer.
            if (!UIUtils.DesignMode)
            {
                // columnDefaultConfigPair is not declared in this file; it gets the conversations
                // configuration, while the field above gets the outgoing one.
                columnDefaultConfigPair = ColumnDefaultConfigPair.Conversations;
                columnDefaultConfigPairOutgoing = ColumnDefaultConfigPair.ConversationsOutgoing;
                // The behaviour handler is bound to this instance, so it acts on this list and no
                // other.
                BehaviourHandler = new ConversationItemBehaviour(this);

                // Both tag menus get identical arguments, so tagging from a row and tagging from a
                // group header offer the same mail categories.
                menuItem_Context_Tag.SetCategoryGroup(this, RenriVel.Storage.Application.ItemType.Mail, true);
                menuItem_GroupHeader_Tag.SetCategoryGroup(this, RenriVel.Storage.Application.ItemType.Mail, true);
            }
        }

        /// <summary>
        /// Whether the list only shows the conversations: open requests are ignored.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Shows a notice (for example "moved", with an undo link) on the list's popup.
        /// </summary>
        public void RunAnimation(string text, bool undo = false)
        {
            // Forwards to the popup unchanged; undo defaults to false, so a call that passes only
            // text shows no undo link.
            conversationPopup.RunAnimation(text, undo);
        }

        /// <summary>
        /// The overload for a notice that needs more than a text and an undo flag; the whole setup
        /// goes to the same popup.
        /// </summary>
        public void RunAnimation(ControlAnimatedPopUp.AnimationSetup setup)
        {
            conversationPopup.RunAnimation(setup);
        }

        /// <summary>
        /// The container field of the Windows Forms designer pattern, assigned in
        /// InitializeComponent along with the controls below.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The row context menu. Every field from here down to the Export items belongs to it, in
        /// the order of their names' prefixes rather than always in menu order.
        /// </summary>
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContext;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Open;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
        /// <summary>
        /// The Reply submenu: a plain reply, an AI submenu with fixed reply kinds, and a quick-text
        /// reply. The reply-all items from menuItem_Context_ReplyToAll onward repeat the same tree,
        /// but those children are named with ReplyAll_ instead of ReplyToAll_, which matters when
        /// searching for them.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI;
        /// <summary>
        /// AI reply kinds: a plain reply, a reply from a prompt, thanks, asking for more
        /// (interested or not sure), declining (maybe next time or never), and handing the matter
        /// to someone else.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithQuickText;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyToAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithQuickText;
        /// <summary>
        /// The Forward submenu holds four items: Forward1 for a plain forward, as attachment, as
        /// original, and resend. The group header menu has the same four under Forward_ names.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Forward1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ForwardAsAttachment;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ForwardAsOriginal;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Resend;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Flag;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Pin;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MarkAsRead;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MarkAsUnread;
        /// <summary>
        /// Unlike the other items, this one is a ToolStripCategorize; the constructor configures it
        /// with SetCategoryGroup.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Context_Tag;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Classification;
        /// <summary>
        /// The Snooze submenu offers fixed times, a date picker and Unsnooze, with separators
        /// between them. Some of its items are plain ToolStripMenuItem and others
        /// ToolStripMenuItemEx, so code that handles them must allow for both types.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Snooze;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Snooze_LaterToday;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_Tomorrow;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_LaterThisWeek;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_ThisWeekend;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_NextWeek;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Snooze_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Snooze_PickDateAndTime;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Snooze_Separator2;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_Unsnooze;
        /// <summary>
        /// The watch-for-reply submenu: notify when a reply comes, notify when none comes by a
        /// chosen time, and stop watching.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenReplied;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied;
        /// <summary>
        /// The times offered when no reply comes range from 30 minutes to a week, plus a date
        /// picker, an item showing the current setting, and an item to turn notification off, each
        /// group set apart by a separator.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_WatchForReply_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_WatchForReply_StopWatching;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SaveAs;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delete;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator4;
        /// <summary>
        /// Folder actions: copy and move. The junk and inbox submenus each pair a plain move with a
        /// move that also blacklists, or removes from the list, the sender's address or the
        /// sender's domain.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CopyToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveAndBlacklistEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveAndBlacklistDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToInbox_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToInbox_MoveAndRemoveEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToInbox_MoveAndRemoveDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToArchive;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator_BlackList;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_BlackListSender;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_BlackListSenderDomain;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator6;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Print;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator7;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CreateMeetingFromMessage;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CreateTaskFromMessage;
        /// <summary>
        /// Uses its own type, RuleFromMessageToolStripItem, instead of ToolStripMenuItemEx.
        /// </summary>
        private RenriVel.UI.Rules.RuleFromMessageToolStripItem menuItem_Context_CreateRuleFromMessage;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator8;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_EditNote;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_DownloadSelected;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator9;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator10;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export_ExportToCSV;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export_ExportToHTML;
        /// <summary>
        /// A separate menu whose only item is Open.
        /// </summary>
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripNoDataLocationContext;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_NoDataLocationContext_Open;
        /// <summary>
        /// The group header menu acts on the mails under a header. It adds collapse and expand for
        /// all groups and opening the group's items. It has no pin, snooze or watch-for-reply
        /// items, and its reply entries have no submenus.
        /// </summary>
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContextGroupHeader;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_CollapseAllGroups;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExpandAllGroups;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_OpenItems;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ReplyAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Forward_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Forward_ForwardAsAttachment;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Forward_ForwardAsOriginal;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Forward_Resend;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Flag;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MarkAsRead;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MarkAsUnread;
        /// <summary>
        /// The second ToolStripCategorize; the constructor gives it the same category group as the
        /// row menu's tag item.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_GroupHeader_Tag;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Classification;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_SaveAs;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Delete;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator5;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToArchive;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator_BlackList;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_BlackListSender;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_BlackListSenderDomain;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator6;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_CopyToFolder;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator7;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Print;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator8;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_DownloadSelected;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator9;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToCSV;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToHTML;
        /// <summary>
        /// The popup that both RunAnimation overloads use to show notices.
        /// </summary>
        private ControlAnimatedPopUp conversationPopup;
        /// <summary>
        /// The filter menu: a FilterBy item and a separator, then one item for each mail property,
        /// ending with a tag filter.
        /// </summary>
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripFilterContext;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_FilterBy;
        private System.Windows.Forms.ToolStripSeparator menuItem_Filter_SeparatorTop;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_Flagged;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_Unread;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_WithAttachments;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_Encrypted;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_Signed;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_TrackingPixel;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_Invitations;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_WithNote;
        /// <summary>
        /// A ToolStripSelectCategory, not the ToolStripCategorize type of the tag menus. The
        /// constructor does not call SetCategoryGroup on it.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory menuItem_Filter_Tag;
        /// <summary>
        /// These last fields belong to the row context menu by their names, although they are
        /// declared after the filter menu.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator11;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Properties;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowMailHeader;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowMailSource;
    }
}
