/*
 * A mail list control built on controlMessagesNonGenericParent that reports ItemType.Mail to its
 * base and declares the context menus for rows, group headers, empty areas and filtering. Outside
 * design mode the constructor sets the incoming and outgoing column defaults, installs a
 * MailItemBehaviour, binds both Tag submenus to mail categories, and adds avatar, preview and
 * classification entries to the end of the column header menu. GetActionableItems turns the
 * current selection or focused row into the mails an action works on. The RunAnimation overloads
 * pass notices through to the mailPopup control.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.Mail;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Notifications;
using RenriVel.UI.Rules;
using RenriVel.Utils;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;

namespace RenriVel.UI.Controls.Mail
{
    public partial class controlMessages : controlMessagesNonGenericParent, IControlWithPopup
    {
        // Events

        public event EventHandler<EventArgs> SelectedMessageChanged;

        public event EventHandler<EventArgs> ClassificationTabsChanged;

        public event EventHandler<EventArgs> SelectedMessageChanging;

        private ControlMailDetail messageDetail;

        private MailItemCollection unreadCollection;

        private int unreadCount;

        /// <summary>
        /// Column defaults for outgoing mail, kept beside the inherited columnDefaultConfigPair;
        /// the constructor sets this one to MailsOutgoing and the inherited one to Mails, and
        /// neither is set in design mode.
        /// </summary>
        private ColumnDefaultConfigPair columnDefaultConfigPairOutgoing;

        private short abortItemCount;

        // Properties

        [DefaultValue(false)]
        public bool AllowFlagUndo { get; set; }

        /// <summary>
        /// True only while creatingViewCount is zero; any nonzero count, whatever its sign, makes
        /// it false.
        /// </summary>
        public bool FolderCountUpdated
        {
            get
            {
                return creatingViewCount == 0;
            }
        }

        // Abstract propertie from control messages parent, which
        // indicates this control type
        public override ItemType ItemType
        {
            get
            {
                return ItemType.Mail;
            }
        }

        #region InitComponent

        private System.ComponentModel.IContainer components = null;

        private ContextMenuStripEx menuStripContext;

        private ToolStripMenuItemEx menuItem_Context_Open;
        private ToolStripMenuItemEx menuItem_Context_Print;
        private ToolStripSeparator menuItem_Context_Separator1;
        private ToolStripMenuItemEx menuItem_Context_Reply;
        private ToolStripMenuItemEx menuItem_Context_Forward;
        private ToolStripSeparator menuItem_Context_Separator2;
        private ToolStripMenuItemEx menuItem_Context_MarkAsRead;
        private ToolStripMenuItemEx menuItem_Context_MarkAsUnread;
        private ToolStripSeparator menuItem_Context_Separator3;
        private ToolStripMenuItemEx menuItem_Context_MoveToFolder;
        private ToolStripMenuItemEx menuItem_Context_CopyToFolder;
        private ToolStripMenuItemEx menuItem_Context_Delete;
        private ToolStripSeparator menuItem_Context_Separator7;
        private ToolStripMenuItemEx menuItem_Context_EditNote;
        private ToolStripMenuItemEx menuItem_Context_Properties;
        private ToolStripMenuItemEx menuItem_Context_ShowMailHeader;
        private ToolStripMenuItemEx menuItem_Context_ShowMailSource;
        private ToolStripMenuItemEx menuItem_Context_SaveAs;
        private ToolStripSeparator menuItem_Context_Separator6;
        private ToolStripMenuItemEx menuItem_Context_CreateRuleSender;
        /// <summary>
        /// Separate strip from menuStripContext, with its own Open entry.
        /// </summary>
        private ContextMenuStripEx menuStripNoDataLocationContext;
        private ToolStripMenuItemEx menuItem_NoDataLocationContext_Open;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll;
        private ToolStripMenuItemEx menuItem_Context_Reply_Reply;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyAll;
        private ToolStripSeparator menuItem_Context_Separator4;

        // Tag
        private ToolStripCategorize menuItem_Context_Tag;

        private ToolStripMenuItemEx menuItem_Context_Classification;
        private ToolStripSeparator menuItem_Context_Separator8;
        private ToolStripMenuItemEx menuItem_Context_Export;
        private ToolStripMenuItemEx menuItem_Context_Export_ExportToCSV;
        private ToolStripMenuItemEx menuItem_Context_Export_ExportToHTML;
        /// <summary>
        /// The group header menu has its own entries, many of them matching row menu entries
        /// (reply, flag, move to junk or inbox, blacklist, export), so a change to one menu may
        /// need the same change in the other.
        /// </summary>
        private ContextMenuStripEx menuStripContextGroupHeader;
        private ToolStripMenuItemEx menuItem_GroupHeader_OpenItems;
        private ToolStripMenuItemEx menuItem_GroupHeader_Save;
        private ToolStripSeparator menuItem_GroupHeader_Separator2;
        private ToolStripMenuItemEx menuItem_GroupHeader_MarkAsRead;
        private ToolStripMenuItemEx menuItem_GroupHeader_MarkAsUnread;
        private ToolStripSeparator menuItem_GroupHeader_Separator4;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToFolder;
        private ToolStripMenuItemEx menuItem_GroupHeader_CopyToFolder;
        private ToolStripMenuItemEx menuItem_GroupHeader_Delete;
        private ToolStripSeparator menuItem_GroupHeader_Separator5;

        // Tag
        private ToolStripCategorize menuItem_GroupHeader_Tag;

        private ToolStripMenuItemEx menuItem_GroupHeader_Classification;
        private ToolStripSeparator menuItem_GroupHeader_Separator6;
        private ToolStripMenuItemEx menuItem_GroupHeader_ExportList;
        private ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToCSV;
        private ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToHTML;
        private ToolStripMenuItemEx menuItem_GroupHeader_CollapseAll;
        private ToolStripMenuItemEx menuItem_GroupHeader_ExpandAll;
        private ToolStripSeparator menuItem_GroupHeader_Separator1;
        private ToolStripMenuItemEx menuItem_Context_Forward1;
        private ToolStripMenuItemEx menuItem_Context_ForwardAsAttachment;
        private ToolStripMenuItemEx menuItem_Context_ForwardAsOriginal;
        private ToolStripMenuItemEx menuItem_Context_Resend;
        private ToolStripSeparator menuItem_Context_Separator9;
        private ToolStripMenuItemEx menuItem_Context_DownloadSelected;
        private ToolStripSeparator menuItem_GroupHeader_Separator8;
        private ToolStripMenuItemEx menuItem_GroupHeader_DownloadSelected;
        private ToolStripSeparator menuItem_Context_Separator10;
        private ToolStripMenuItemEx menuItem_Context_CreateMeetingFromMessage;
        private ToolStripMenuItemEx menuItem_Context_CreateTaskFromMessage;
        /// <summary>
        /// Typed as RuleFromMessageToolStripItem rather than ToolStripMenuItemEx, unlike the other
        /// rule entry.
        /// </summary>
        private RuleFromMessageToolStripItem menuItem_Context_CreateRuleFromMessage;
        private ToolStripMenuItemEx menuItem_Context_Flag;
        private ToolStripMenuItemEx menuItem_Context_Pin;
        private ToolStripSeparator menuItem_Context_Separator11;
        private ToolStripMenuItemEx menuItem_GroupHeader_Reply;
        private ToolStripMenuItemEx menuItem_GroupHeader_ReplyAll;
        private ToolStripMenuItemEx menuItem_GroupHeader_Forward;
        private ToolStripMenuItemEx menuItem_GroupHeader_Forward_Forward;
        private ToolStripMenuItemEx menuItem_GroupHeader_Forward_ForwardAsAttachment;
        private ToolStripMenuItemEx menuItem_GroupHeader_Forward_ForwardAsOriginal;
        private ToolStripMenuItemEx menuItem_GroupHeader_Forward_Resend;
        private ToolStripSeparator menuItem_GroupHeader_Separator3;
        private ToolStripMenuItemEx menuItem_GroupHeader_Flag;
        private ToolStripMenuItemEx menuItem_GroupHeader_Print;
        private ToolStripSeparator menuItem_GroupHeader_Separator7;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk;
        private ToolStripMenuItemEx menuItem_Context_MoveToArchive;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveToJunk;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveAndBlacklistEmail;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveAndBlacklistDomain;
        private ToolStripMenuItemEx menuItem_Context_MoveToInbox;
        private ToolStripMenuItemEx menuItem_Context_MoveToInbox_MoveToInbox;
        private ToolStripMenuItemEx menuItem_Context_MoveToInbox_MoveAndRemoveEmail;
        private ToolStripMenuItemEx menuItem_Context_MoveToInbox_MoveAndRemoveDomain;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk_MoveToJunk;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistEmail;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToJunk_MoveAndBlacklistDomain;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox_MoveToInbox;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox_MoveAndRemoveEmail;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToInbox_MoveAndRemoveDomain;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToArchive;

        /// <summary>
        /// Both RunAnimation overloads forward to this popup.
        /// </summary>
        private ControlAnimatedPopUp mailPopup;

        // Entries the multi-line layout adds to the column header menu (see menuColumns_Opening).
        private ToolStripSeparator previewSeparator;
        private ToolStripMenuItemEx avatarMenuItem;
        private ToolStripMenuItemEx previewMenuItem;
        private ToolStripMenuItemEx classificationsMenuItem;

        public controlMessages()
        {
            // Runs first so the designer-declared menu fields used below, such as the Tag items
            // and menuColumns, exist before anything is wired to them.
            InitializeComponent();

            NoItemsText = RenriVel.Resources.UI.Controls_base.NoMessagesToShow;

            // In the designer none of the runtime setup below runs: no column defaults, no
            // behaviour handler, no category binding and no extra column menu entries.
            if (!UIUtils.DesignMode)
            {
                columnDefaultConfigPair = ColumnDefaultConfigPair.Mails;
                columnDefaultConfigPairOutgoing = ColumnDefaultConfigPair.MailsOutgoing;
                // The behaviour handler gets this control so it can act on this list.
                BehaviourHandler = new MailItemBehaviour(this);

                // The row menu and the group header menu each have a Tag submenu, and both are
                // bound to this control with mail categories; binding only one would leave the
                // other menu's Tag entry unconfigured.
                menuItem_Context_Tag.SetCategoryGroup(this, ItemType.Mail, true);
                menuItem_GroupHeader_Tag.SetCategoryGroup(this, ItemType.Mail, true);

                // Column header menu: avatar and preview lines of the multi-line rows, and the
                // classification of the selected mails.
                previewSeparator = new ToolStripSeparator();
                avatarMenuItem = new ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.ShowAvatar);
                avatarMenuItem.Click += AvatarMenuItem_Click;
                previewMenuItem = new ToolStripMenuItemEx(RenriVel.Resources.UI_base.Preview);
                // Each Tag holds the number of preview lines the entry stands for: 0 for Disabled,
                // then 1, 2 and 3 lines.
                previewMenuItem.DropDownItems.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.Disabled) { Tag = 0 });
                previewMenuItem.DropDownItems.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.Preview1Line) { Tag = 1 });
                previewMenuItem.DropDownItems.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.Preview2Lines) { Tag = 2 });
                previewMenuItem.DropDownItems.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.Preview3Lines) { Tag = 3 });
                // The opening handler prepares the submenu each time it drops down, and the click
                // handler gets the clicked entry and its Tag.
                previewMenuItem.DropDownOpening += menuItemPreview_DropDownOpening;
                previewMenuItem.DropDownItemClicked += menuItemPreview_DropDownItemClicked;
                classificationsMenuItem = new ToolStripMenuItemEx(RenriVel.Resources.UI_base.Classification);
                // An empty placeholder gives the item a submenu, so it shows as expandable and
                // DropDownOpening can fire; the handlers are the same ones the row context menu's
                // Classification entry uses.
                classificationsMenuItem.DropDownItems.Add(string.Empty);
                classificationsMenuItem.DropDownOpening += menuItem_Context_Classification_DropDownOpening;
                classificationsMenuItem.DropDownItemClicked += menuItem_Context_Classification_DropDownItemClicked;
                // Appended after any items menuColumns already has, in this order: separator,
                // avatar, preview, classification.
                menuColumns.Items.AddRange(new ToolStripItem[] { previewSeparator, avatarMenuItem, previewMenuItem, classificationsMenuItem });
            }
        }

        /// <summary>
        /// The mails an action takes (see <see cref="MailSelectionOptions"/>): from the context menu,
        /// an unselected focused row alone, else the selection; each row is one mail, so the
        /// conversation options (main items, detail order) change nothing here.
        /// </summary>
        public System.Collections.Generic.IEnumerable<MailItem> GetActionableItems(MailSelectionOptions options)
        {
            // In an iterator the body, this choice included, runs only when enumeration starts, so
            // the selection and focus are read then and not when the method is called. A context
            // menu opened on a focused but unselected row acts on that row alone; in every other
            // case the selection is used.
            var items = IsFocusedItemSelected || !options.FromContextMenu ? SelectedItems : new[] { CurrentItem };
            // Local copy, so counting down leaves options.Limit unchanged. Zero or a negative
            // value means no cap.
            int limit = options.Limit;

            foreach (var mail in items)
            {
                // Skips empty entries; for example, when the focused-row branch is taken with no
                // current item, the single null is skipped and nothing is yielded.
                if (mail == null)
                    continue;

                // The folder filter applies only when Folder is a Folder instance; otherwise
                // CurrentFolderOnly has no effect. Mails match by the Oid of their parent.
                if (options.CurrentFolderOnly && Folder is Folder folder && mail.Parent.Oid != folder.Oid)
                    continue;

                // A null AdditionalCondition lets every mail through; otherwise a mail is kept
                // only if Match returns true.
                if (options.AdditionalCondition != null && !options.AdditionalCondition.Match(mail))
                    continue;

                yield return mail;

                // The count drops only after a yield, so skipped mails don't use up the limit.
                // With limit 2 and three matching mails: the first is yielded and limit becomes 1,
                // the second is yielded and limit becomes 0, so enumeration stops before the
                // third.
                if (limit > 0 && --limit == 0)
                    yield break;
            }
        }

        /// <summary>
        /// Shows a notice (for example "moved", with an undo link) on the list's popup.
        /// </summary>
        public void RunAnimation(string text, bool undo = false)
        {
            // Passes the text and undo flag to the popup unchanged; undo defaults to false.
            mailPopup.RunAnimation(text, undo);
        }

        /// <summary>
        /// Overload for callers that build a full AnimationSetup instead of passing text and an
        /// undo flag.
        /// </summary>
        public void RunAnimation(ControlAnimatedPopUp.AnimationSetup setup)
        {
            mailPopup.RunAnimation(setup);
        }
        /// <summary>
        /// Watch-for-reply submenu entries: notify when replied, notify when not replied (with
        /// preset delays, a picked date and time, the current setting and no notification), and
        /// stop watching.
        /// </summary>
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenReplied;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied;
        private ToolStripSeparator menuItem_Context_WatchForReply_Separator1;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_StopWatching;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime;
        /// <summary>
        /// Snooze submenu entries: preset times, a picked date and time, and Unsnooze.
        /// </summary>
        private ToolStripMenuItemEx menuItem_Context_Snooze;
        private ToolStripMenuItemEx menuItem_Context_Snooze_LaterToday;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_Tomorrow;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_LaterThisWeek;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_ThisWeekend;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_NextWeek;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Snooze_Unsnooze;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Snooze_Separator1;
        private ToolStripMenuItemEx menuItem_Context_Snooze_PickDateAndTime;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Snooze_Separator2;
        /// <summary>
        /// Send-later submenu entries: send now or change the date and time.
        /// </summary>
        private ToolStripMenuItemEx menuItem_Context_SendLater;
        private ToolStripMenuItemEx menuItem_Context_SendLater_SendNow;
        private ToolStripMenuItemEx menuItem_Context_SendLater_ChangeDateTime;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification;
        /// <summary>
        /// Blacklist sender or sender domain entries, one set on the row menu and one set on the
        /// group header menu.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator_BlackList;
        private ToolStripMenuItemEx menuItem_Context_BlackListSender;
        private ToolStripMenuItemEx menuItem_Context_BlackListSenderDomain;
        private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator_BlackList;
        private ToolStripMenuItemEx menuItem_GroupHeader_BlackListSender;
        private ToolStripMenuItemEx menuItem_GroupHeader_BlackListSenderDomain;
        /// <summary>
        /// Filter context menu: a filter-by entry followed by toggles for flagged, unread, with
        /// attachments, encrypted, signed, tracking pixel, tag, invitations and with note.
        /// </summary>
        private ContextMenuStripEx menuStripFilterContext;
        private ToolStripMenuItemEx menuItem_Filter_FilterBy;
        private System.Windows.Forms.ToolStripSeparator menuItem_Filter_SeparatorTop;
        private ToolStripMenuItemEx menuItem_Filter_Flagged;
        private ToolStripMenuItemEx menuItem_Filter_Unread;
        private ToolStripMenuItemEx menuItem_Filter_WithAttachments;
        private ToolStripMenuItemEx menuItem_Filter_Encrypted;
        private ToolStripMenuItemEx menuItem_Filter_Signed;
        private ToolStripMenuItemEx menuItem_Filter_TrackingPixel;
        private ToolStripSelectCategory menuItem_Filter_Tag;
        private ToolStripMenuItemEx menuItem_Filter_Invitations;
        private ToolStripMenuItemEx menuItem_Filter_WithNote;
        /// <summary>
        /// Reply-with-AI submenu; the Reply All submenu below has the same entries, so a change to
        /// one usually needs the same change in the other.
        /// </summary>
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_Reply;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_ReplyWithPrompt;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_ThankYou;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_TellMeMore;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_TellMeMore_Interested;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_TellMeMore_NotSure;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_NotInterested;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_NotInterested_MaybeNextTime;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_NotInterested_Never;
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithAI_ResolveWithSomeoneElse;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_Reply;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_ReplyWithPrompt;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_ThankYou;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_Interested;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_TellMeMore_NotSure;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_NotInterested;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_NotInterested_Never;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse;
        /// <summary>
        /// Quick-text reply entries, one under Reply and one under Reply All.
        /// </summary>
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithQuickText;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithQuickText;
        #endregion
    }
}
