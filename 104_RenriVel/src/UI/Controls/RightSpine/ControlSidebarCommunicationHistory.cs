/*
 * A sidebar tab that lists mail and instant-message items for a bound contact or mail address in a
 * data grid, with an options menu and a context menu for acting on items. The constructor builds
 * the designer layout and assigns menu icons. Everything tied to settings or singletons is wired
 * in OnLoad, outside design mode: sort order, option check states, server-side edit permissions,
 * grid columns, the details-form manager and handlers for culture, folder, server-settings,
 * IM-history and locale events. Dispose removes those same handlers. BoundObjectChanged and
 * IMManager_IMHistoryDeleted call ShowCommunicationHistory again when the bound object changes or
 * matching IM history is deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.History;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.RightSpine
{
    public partial class ControlSidebarCommunicationHistory : ControlSidebarTab , ISidebarDatagridContainer, RenriVel.UI.Categories.ICategoryGroupEditable
    {
        /// <summary>
        /// Hidden from the property grid and never written by the designer, so it is set only from
        /// code. It defaults to false. While false, BoundObjectChanged makes no
        /// ShowCommunicationHistory call for a non-null contact or address, but it still makes the
        /// null call when both are null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool LoadHistoryOnContactChange
        {
            get { return loadHistoryOnContactChange; }
            set { loadHistoryOnContactChange = value; }
        }

        /// <summary>
        /// Read only in Dispose, where its CollectionChanged handler is removed if the view is
        /// non-null.
        /// </summary>
        private ICollectionView<ICommunicationItem> listItems;
        /// <summary>
        /// Null until OnLoad runs outside design mode, so every user checks for null first.
        /// </summary>
        private SidebarDetailsFormManager imDetailsManager;
        private bool loadHistoryOnContactChange;
        private bool choosingFolders;
        
        public override ContextMenuStrip ContextMenuOptions
        {
            get { return contextMenuOptions; }
        }

        /// <summary>
        /// The details manager is the inverse of ReadOnly: a read-only tab shows no details forms.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                
                // If ReadOnly is set before OnLoad, the manager does not exist yet. OnLoad then
                // reads the current ReadOnly when it creates the manager, so the value is still
                // applied.
                if (imDetailsManager != null)
                    imDetailsManager.Active = !value;

                base.ReadOnly = value;
            }
        }
        
        /// <summary>
        /// Hidden from the property browser and virtual, so a derived tab can expose a different
        /// grid.
        /// </summary>
        [Browsable(false)]
        public virtual ControlDataGrid DataGrid { get { return controlDataGrid; } }
        /// <summary>
        /// Returns false without touching the grid.
        /// </summary>
        public bool SetDataGridStyle()
        {
            return false;
        }

        /// <summary>
        /// Set only in OnLoad, outside design mode. It keeps the same singleton instance so Dispose
        /// can unsubscribe from it, and stays null otherwise.
        /// </summary>
        RenriVel.IM.IMManager imManager;
        
        /// <summary>
        /// Null when nothing has focus or the focused row is not a MailItem.
        /// </summary>
        private MailItem FocusedMail { get { return controlDataGrid.FocusedItem as MailItem; } }

        /// <summary>
        /// If the focused row is part of the selection, the whole selection is returned. Otherwise
        /// only the focused row is returned, or an empty array when nothing has focus. Example:
        /// rows 1–3 selected and focus on unselected row 5 gives only row 5; focus on row 2 gives
        /// rows 1–3.
        /// </summary>
        protected IEnumerable<ICommunicationItem> ActiveItems
        {
            get
            {
                if (controlDataGrid.IsFocusedItemSelected) return SelectedItems;
                // The explicit cast requires the focused grid item to implement
                // ICommunicationItem; any other type throws InvalidCastException here.
                return controlDataGrid.FocusedItem != null ? new[] {(ICommunicationItem)controlDataGrid.FocusedItem} : new ICommunicationItem[0];
            }
        }
        
        /// <summary>
        /// An iterator, so the grid's selection is read when the caller enumerates, not when the
        /// property is read. The foreach variable type makes each item an explicit cast to
        /// ICommunicationItem.
        /// </summary>
        protected IEnumerable<ICommunicationItem> SelectedItems
        {
            get
            {
                foreach (ICommunicationItem i in controlDataGrid.SelectedItems)
                    yield return i;
            }
        }

        private Font firstLineFont;
        private Font timeFont;
        private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn directionColumn;
        private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn iconColumn;
        private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn labelColumn;
        private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn timeColumn;
        private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn fromColumn;
        private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn flagColumn;
        /// <summary>
        /// Designer container, disposed at the end of Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContextNoSelectedItem;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowMailSource;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowMailHeader;
        private ToolStripSeparator menuItem_Context_Separator7;
        private ControlToolbar controlToolbar;
        private RenriVel.Common.UI.Controls.ControlWaiting controlWaiting;
        private ToolStripSeparator menuItem_Context_Separator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Print;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Forward1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ForwardAsAttachment;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ForwardAsOriginal;
        private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGrid;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContext;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Open;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SaveAs;
        private ToolStripSeparator menuItem_Context_Separator4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SelectAll;
        private ToolStripSeparator menuItem_Context_Separator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToArchive;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CopyToFolder;
        private ToolStripSeparator menuItem_Context_Separator6;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delete;
        private CommunicationHistory communicationHistory;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ContextNoSelected_SelectAll;

        

        /// <summary>
        /// InitializeComponent must run first because it creates every menu item and the grid used
        /// below; assigning an ImageList before that would hit null fields.
        /// </summary>
        public ControlSidebarCommunicationHistory()
        {
            InitializeComponent();

            menuItem_Context_Print.ImageList = MultiResImageResources.Print;
            menuItem_Context_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
            menuItem_Context_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
            menuItem_Context_Tag.ImageList = MultiResImageResources.TagOutline;
            menuItem_Context_Classification.ImageList = MultiResImageResources.Categories;
            menuItem_Context_Delete.ImageList = MultiResImageResources.Trash;
            menuItem_Context_SaveAs.ImageList = MultiResImageResources.Save;
            menuItem_Context_Open.ImageList = MultiResImageResources.Open;
            menuItem_Context_Reply.ImageList = MultiResImageResources.Reply;
            menuItem_Context_Reply_Reply.ImageList = MultiResImageResources.Reply;
            menuItem_Context_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
            menuItem_Context_ReplyAll_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
            menuItem_Context_Reply_ReplyWithAI.ImageList = MultiResImageResources.AIReply;
            menuItem_Context_ReplyAll_ReplyWithAI.ImageList = MultiResImageResources.AIReplyAll;
            menuItem_Context_Reply_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
            menuItem_Context_ReplyAll_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
            menuItem_Context_Forward.ImageList = MultiResImageResources.Forward;
            menuItem_Context_Forward1.ImageList = MultiResImageResources.Forward;
            menuItem_Context_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
            menuItem_Context_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
            menuItem_Context_Resend.ImageList = MultiResImageResources.Resend;
            menuItem_Context_Flag.ImageList = MultiResImageResources.FlagOutline;
            // Pin takes its icons from ImageResources, unlike every other item here, which uses
            // MultiResImageResources.
            menuItem_Context_Pin.ImageList = ImageResources.Pin;
            menuItem_Context_Snooze.ImageList = MultiResImageResources.Snooze;
            menuItem_Context_WatchForReply.ImageList = MultiResImageResources.WatchOutline;
            menuItem_Context_MoveToJunk.ImageList = MultiResImageResources.Junk;
            menuItem_Context_MoveToArchive.ImageList = MultiResImageResources.Archive;
            menuItem_Context_MarkAsRead.ImageList = MultiResImageResources.Read;
            menuItem_Context_MarkAsUnread.ImageList = MultiResImageResources.Unread;
            menuItem_Context_CreateTaskFromMessage.ImageList = MultiResImageResources.CreateTask;
            menuItem_Context_CreateMeetingFromMessage.ImageList = MultiResImageResources.CreateEvent;
            menuItem_Context_EditNote.ImageList = MultiResImageResources.Note;
            
            // Caps each multiline grid row at two text lines.
            controlDataGrid.MultilineMaxNumberOfLines = 2;
        }

        private ControlSearchTextBox controlSidebarSearch;
        private ContextMenuStripEx contextMenuOptions;
        private ToolStripMenuItemEx menuItem_Options_ShowIncoming;
        private ToolStripMenuItemEx menuItem_Options_ShowOutgoing;
        private ToolStripSeparator menuItem_Options_Separator3;
        private ToolStripMenuItemEx menuItem_Options_ShowMails;
        private ToolStripMenuItemEx menuItem_Options_ShowIM;
        private ToolStripMenuItemEx menuItem_Options_SortOrder;
        private ToolStripMenuItemEx menuItem_Options_SortOrder_Ascending;
        private ToolStripMenuItemEx menuItem_Options_SortOrder_Descending;
        private ToolStripMenuItemEx menuItem_Options_ShowGroups;
        private ToolStripSeparator menuItem_Options_Separator2;
        private ToolStripCategorize menuItem_Context_Tag;
        private ToolStripSeparator menuItem_Context_Separator1;
        private ToolStripMenuItemEx menuItem_Context_CollapseAll;
        private ToolStripMenuItemEx menuItem_Context_ExpandAll;
        private ToolStripSeparator menuItem_Options_Separator4;
        private ToolStripMenuItemEx menuItem_Options_ChooseFolders;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItemEx menuItem_Options_IncludeEntireDomain;
        private ToolStripMenuItemEx menuItem_Options_IncludeOtherSenders;
        private ToolStripMenuItemEx menuItem_Options_Search;
        private ToolStripSeparator menuItem_Options_Separator1;
        private ToolStripSeparator menuItem_Context_Separator5;
        private ToolStripMenuItemEx menuItem_Context_Flag;
        private ToolStripMenuItemEx menuItem_Context_Pin;
        private ToolStripMenuItemEx menuItem_Context_MarkAsRead;
        private ToolStripMenuItemEx menuItem_Context_MarkAsUnread;
        private ToolStripMenuItemEx menuItem_Context_Snooze;
        private ToolStripMenuItemEx menuItem_Context_Snooze_LaterToday;
        private ToolStripMenuItemEx menuItem_Context_Snooze_Tomorrow;
        private ToolStripMenuItemEx menuItem_Context_Snooze_LaterThisWeek;
        private ToolStripMenuItemEx menuItem_Context_Snooze_ThisWeekend;
        private ToolStripMenuItemEx menuItem_Context_Snooze_NextWeek;
        private ToolStripMenuItemEx menuItem_Context_Snooze_Unsnooze;
        private ToolStripSeparator menuItem_Context_Snooze_Separator1;
        private ToolStripMenuItemEx menuItem_Context_Snooze_PickDateAndTime;
        private ToolStripSeparator menuItem_Context_Snooze_Separator2;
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
        private ToolStripMenuItem menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime;
        private ToolStripSeparator menuItem_Context_WatchForReply_Separator1;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply_StopWatching;
        private ToolStripMenuItemEx menuItem_Context_EditNote;
        private ToolStripMenuItemEx menuItem_Context_Resend;
        private ToolStripMenuItemEx menuItem_Context_CreateMeetingFromMessage;
        private ToolStripMenuItemEx menuItem_Context_CreateTaskFromMessage;
        private UI.Rules.RuleFromMessageToolStripItem menuItem_Context_CreateRuleFromMessage;
        private ToolStripSeparator menuItem_Context_Separator8;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveToJunk;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveAndBlacklistEmail;
        private ToolStripMenuItemEx menuItem_Context_MoveToJunk_MoveAndBlacklistDomain;
        private ToolStripMenuItemEx menuItem_Context_Classification;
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
        private ToolStripMenuItemEx menuItem_Context_Reply_ReplyWithQuickText;
        private ToolStripMenuItemEx menuItem_Context_ReplyAll_ReplyWithQuickText;

        /// <summary>
        /// Raised by the IM manager singleton subscribed in OnLoad. The handler reloads only when a
        /// contact is bound and one of its IM accounts is affected.
        /// </summary>
        private void IMManager_IMHistoryDeleted(object sender, IMHistoryDeletedEventArgs e)
        {
            bool show = false;

            if (Contact != null)
            {
                // The loop does not break, so every account is checked. Example: a contact with
                // two accounts where the event's Uin equals the second account's Uin sets show on
                // the second pass. With e.All true, any contact with at least one account matches.
                foreach (var contactIM in Contact.InstantMessengers)
                {
                    if (e.All == true || e.Uin == contactIM.Uin)
                    {
                        show = true;
                    }
                }
            }

            // If no contact is bound, nothing reloads, even when e.All is true. The reload passes
            // MailAddress, not Contact.
            if (show)
            {
                ShowCommunicationHistory(MailAddress);
            }
        }
        
        /// <summary>
        /// base.OnLoad runs first. All the work that follows needs program settings or singletons,
        /// so it is skipped in the designer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!UIUtils.DesignMode)
            {
                // Only a stored value of exactly "Ascending" gives ascending order. A missing
                // value (default "Descending") or any other string gives descending.
                this.communicationHistory.SortOrder = Program.Settings.GetCommunicationHistorySortOrder("Descending") == "Ascending"
                    ? RenriVel.UI.History.HistorySortOrder.Ascending
                    : RenriVel.UI.History.HistorySortOrder.Descending;

                this.menuItem_Options_ShowIncoming.Checked = Program.Settings.SidebarCommunicationHistoryShowIncoming;
                this.menuItem_Options_ShowOutgoing.Checked = Program.Settings.SidebarCommunicationHistoryShowOutgoing;
                this.menuItem_Options_ShowIM.Checked = Program.Settings.SidebarCommunicationHistoryShowIM;
                this.menuItem_Options_ShowMails.Checked = Program.Settings.SidebarCommunicationHistoryShowMails;
                this.menuItem_Options_IncludeOtherSenders.Checked = Program.Settings.SidebarCommunicationHistoryIncludeOtherSenders;
                this.menuItem_Options_IncludeEntireDomain.Checked = Program.Settings.SidebarCommunicationHistoryIncludeEntireDomain;

                // Option states come from local settings, but whether the user may toggle them is
                // decided by the server settings' edit permissions.
                this.menuItem_Options_IncludeOtherSenders.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarCommunicationHistoryIncludeOtherSenders");
                this.menuItem_Options_IncludeEntireDomain.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarCommunicationHistoryIncludeEntireDomain");
                // Ascending and Descending share one permission through the chained assignment, so
                // both are enabled or disabled together.
                this.menuItem_Options_SortOrder_Ascending.Enabled = menuItem_Options_SortOrder_Descending.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("CommunicationHistorySortOrder");

                // Grouping is set before the columns are defined.
                this.controlDataGrid.UseGroups = Program.Settings.CommunicationHistoryUseGroups;

                defineGridViewColumns();

                // Each handler pairs a form type with an item type: MailItem rows map to
                // ControlBalloonMailDetail, other ICommunicationItem rows to
                // ControlSidebarCommunicationHistoryDetails.
                imDetailsManager = new SidebarDetailsFormManager(controlDataGrid, this);
                imDetailsManager.AddFormHandler(typeof(ControlBalloonMailDetail), typeof(MailItem));
                imDetailsManager.AddFormHandler(typeof(ControlSidebarCommunicationHistoryDetails), typeof(ICommunicationItem));
                imDetailsManager.Active = !this.ReadOnly;
                
                // WinForms shows a submenu arrow only when DropDownItems is non-empty, so one
                // empty entry gives the Classification item a drop-down.
                this.menuItem_Context_Classification.DropDownItems.Add(String.Empty);

                // These are static or singleton events that hold a reference to this control. Each
                // subscription here is removed in Dispose.
                CultureChanger.Instance.CultureChanged += new EventHandler(CultureChanger_CultureChanged);
                Folder.AnyFolderPropertyChanged += new PropertyChangedEventHandler( Folder_AnyFolderPropertyChanged );
                this.menuItem_Context_Tag.SetCategoryGroup(this, RenriVel.Storage.Application.ItemType.Mail, true);
                ServerSettings.Instance.ServerSettingsImported += new ServerSettingsImportedEventHandler(ServerSettings_Imported);

                this.imManager = RenriVel.IM.IMManager.Instance;
                this.imManager.IMHistoryDeleted += new EventHandler<IMHistoryDeletedEventArgs>(IMManager_IMHistoryDeleted);

                // SystemEvents.LocaleChanged is static and lives for the whole process, so it must
                // also be detached in Dispose.
                SystemEvents.LocaleChanged += this.SystemEvents_LocaleChanged;
            }
        }

        

        /// <summary>
        /// Handlers are removed by building new delegates. Delegate equality compares target and
        /// method, so these match the ones added in OnLoad. Removing a handler that was never added
        /// (design mode) is a no-op.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // VisibleChanged is not subscribed in this class; it is removed here whether or
                // not it was added.
                this.controlDataGrid.VisibleChanged -=
                    new EventHandler(controlDataGrid_VisibleChanged);

                if (listItems != null)
                {
                    listItems.CollectionChanged -= new EventHandler<NotifyCollectionChangedEventArgs<ICommunicationItem>>(listItems_CollectionChanged);
                }
                
                CultureChanger.Instance.CultureChanged -= new EventHandler(CultureChanger_CultureChanged);
                Folder.AnyFolderPropertyChanged -= new PropertyChangedEventHandler( Folder_AnyFolderPropertyChanged );
                ServerSettings.Instance.ServerSettingsImported -= new ServerSettingsImportedEventHandler(ServerSettings_Imported);
                
                // imManager is null when OnLoad never ran outside design mode. Without this check
                // the unsubscribe would throw NullReferenceException.
                if (this.imManager != null)
                {
                    this.imManager.IMHistoryDeleted -= new EventHandler<IMHistoryDeletedEventArgs>(IMManager_IMHistoryDeleted);
                }
                SystemEvents.LocaleChanged -= this.SystemEvents_LocaleChanged;

                // The manager is disposed after the event handlers are removed and before the
                // designer components and the base control.
                if (imDetailsManager != null)
                    imDetailsManager.Dispose();
            }
            // Standard designer disposal: managed components are released only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the columns first, then refreshes the multiline content positions so they are
        /// computed from the new column layout.
        /// </summary>
        private void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            defineGridViewColumns();
            controlDataGrid.ForceMultilineContentPositionRefresh();
        }

        /// <summary>
        /// Only repaints the grid through InvalidateWithCheck; no items are reloaded.
        /// </summary>
        protected void SystemEvents_LocaleChanged(object sender, EventArgs e)
        {
            this.DataGrid.InvalidateWithCheck();
        }
        
        /// <summary>
        /// The import event may arrive on another thread. SafeInvoke re-enters this method on the
        /// UI thread, and the return stops the original call, so the body runs once on the UI
        /// thread.
        /// </summary>
        private void ServerSettings_Imported()
        {
            if (InvokeRequired)
            {
                Marshalling.SafeInvoke(this, ServerSettings_Imported);
                return;
            }

            // filter() runs before the sort order is checked.
            filter();
            
            // The two lookups use different defaults. With no stored value, the first returns
            // "Ascending", so an unset setting switches a descending list to ascending. A stored
            // value that is neither string matches no branch and leaves the order unchanged.
            if (String.Equals(Program.Settings.GetCommunicationHistorySortOrder( "Ascending" ), "Ascending") &&
                this.communicationHistory.SortOrder != HistorySortOrder.Ascending)
            {
                this.communicationHistory.SortOrder = HistorySortOrder.Ascending;
                // The history model and the grid are updated together so their sort orders stay
                // the same. A branch runs only when the order actually changes.
                this.controlDataGrid.SortOrder = SortOrder.Ascending;
            }
            else if (String.Equals(Program.Settings.GetCommunicationHistorySortOrder( "Descending" ), "Descending") &&
                this.communicationHistory.SortOrder != HistorySortOrder.Descending)
            {
                this.communicationHistory.SortOrder = HistorySortOrder.Descending;
                this.controlDataGrid.SortOrder = SortOrder.Descending;
            }
            
            // Of the option check states, only ShowMails is re-read from settings after an import.
            this.menuItem_Options_ShowMails.Checked = Program.Settings.SidebarCommunicationHistoryShowMails;
        }
        
        /// <summary>
        /// Contact takes precedence over MailAddress. When both are set, only the contact is used.
        /// </summary>
        protected override void BoundObjectChanged()
        {
            if (Contact != null)
            {
                if (loadHistoryOnContactChange)
                    ShowCommunicationHistory(Contact);
            }
            else if (MailAddress != null)
            {
                if (loadHistoryOnContactChange)
                    ShowCommunicationHistory(MailAddress);
            }
            else if (Contact == null && MailAddress == null)
            {
                // The cast makes a bare null pick the ContactItem overload; without it the call
                // could be ambiguous between overloads. This call is not gated by
                // loadHistoryOnContactChange.
                ShowCommunicationHistory((ContactItem)null);
            }
        }
        
    }
}
