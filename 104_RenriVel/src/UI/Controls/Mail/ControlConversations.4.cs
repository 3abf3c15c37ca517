/*
 * Handles the conversation list's user actions beyond plain display: dropping mails onto
 * conversation groups, changing categories, watching for replies, snoozing, quick filters and
 * quick-text replies. Most handlers read the current selection or the clicked menu item and pass
 * it to shared operations in the CommonOperations classes or to base-class methods. Conversation
 * rows are not stored mails, so the category methods first expand each ConversationItem into the
 * mails of its conversation, by querying its folder for the conversation id. Several
 * DropDownOpening handlers set item visibility, text and Tag just before display, and the matching
 * Click handlers read those values back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Abstractions.Licensing;
using RenriVel.Categories;
using RenriVel.Common;
using RenriVel.Common.UI.Controls;
using RenriVel.ErrorReporter;
using RenriVel.Filters;
using RenriVel.Import;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using ConversationSort = RenriVel.Storage.Mail.Query.ConversationSort;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Threading;

namespace RenriVel.UI.Controls.Mail;

public partial class controlConversations : RenriVel.UI.Controls.Mail.controlConversationsNonGenericParent, RenriVel.UI.Categories.ICategoryGroupEditable, RenriVel.UI.Controls.IControlWithPopup
{
    #region Group organization

    private void toolStripGroupMenuItemDownloadSelected_Click(object sender, EventArgs e)
    {
        // Nothing from the event is passed on, so DownloadSelected must find its own targets.
        DownloadSelected();
    }

    #endregion

    #region DataGrid
    
    /// <summary>
    /// Refines the effect that the base class chose. Mails dragged from within FolderNew may only
    /// be moved, and only when the grid is grouped and sorted by Flag or Category, which are the
    /// two cases controlMessages_DragDrop applies. Files get a Copy effect, and any other drag data
    /// keeps the effect the base class set.
    /// </summary>
    protected override void UpdateDragDropEffect(DragEventArgs e)
    {
        base.UpdateDragDropEffect(e);

        if (MailDataObject.IsMailDataObject(e.Data, false))
        {
            if (object.Equals(MailDataObject.GetSourceFolder(e.Data), FolderNew))
            {
                // SortColumnIndex >= 0 is checked first because SortColumn is read on the next
                // line.
                if (DataGrid.SortColumnIndex >= 0 && this.DataGrid.UseGroups)
                {
                    if (this.DataGrid.SortColumn.Name == "Flag" || this.DataGrid.SortColumn.Name == "Category")
                    {
                        e.Effect = DragDropEffects.Move;
                        return;
                    }
                }
                // Any other drag of mails from within this folder is refused, for example in an
                // ungrouped list or one grouped by another column, because the drop handler has
                // nothing to change in those cases.
                e.Effect = DragDropEffects.None;
                return;
            }
        }
        else if (FileDataObject.IsFileDataObject(e.Data) || FileDataObject.IsFilePromise(e.Data))
        {
            // Both files that already exist and promised files that are produced only on drop are
            // offered as a copy.
            e.Effect = DragDropEffects.Copy;
        }
    }

    #endregion

    #region Drag and drop

    /// <summary>
    /// Copies the target conversation's flag or categories to mails dropped from this same folder,
    /// which is how dragging a mail between Flag or Category groups changes its value. Drops from
    /// other folders, drops made while the key bit tested here is set, and drops outside a
    /// conversation row do nothing.
    /// </summary>
    private void controlMessages_DragDrop(object? sender, DragEventArgs e)
    {
        if (MailDataObject.IsMailDataObject(e.Data) && (e.KeyState & 8) == 0 /* Ctrl not held */)
        {
            if (object.Equals(MailDataObject.GetSourceFolder(e.Data), FolderNew))
            {
                if (this.DataGrid.UseGroups)
                {
                    // The screen point in the event is converted to grid client coordinates before
                    // the hit test, and the as-cast gives null when the point is not on a
                    // conversation row.
                    var conv = DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y)), true) as ConversationItem;
                    if (!(conv is null))
                    {
                        // The grouping column picks the property the drop copies. This must match
                        // the Flag/Category test in UpdateDragDropEffect, or drops would be
                        // allowed that do nothing, or refused that would work.
                        if (DataGrid.SortColumn.Name == "Flag")
                        {
                            var mails = MailDataObject.GetMails(e.Data);

                            foreach (var f in mails)
                            {
                                if (f is MailItem itm)
                                {
                                    // Each mail takes the target conversation's flagged state:
                                    // dropping onto a flagged group flags the mail, and dropping
                                    // onto an unflagged group unflags it.
                                    itm.Flagged = conv.IsFlagged;
                                }
                            }
                        }
                        else if (DataGrid.SortColumn.Name == "Category")
                        {
                            var mails = MailDataObject.GetMails(e.Data);
                            // Mails are collected so the categories are set in one SetCategories
                            // call rather than one call per mail.
                            var items = new List<RenriVel.Storage.Application.ICategorizableItem>();
                            foreach (MailItem f in mails)
                            {
                                if (f is MailItem itm)
                                {
                                    items.Add(itm);
                                }
                                else
                                {
                                    f.CategoryNames.UnionWith(conv.CategoryNames);
                                }
                            }

                            if (items.Count > 0)
                            {
                                // The dropped mails get the target conversation's category names
                                // through the shared categorization operation, and the call is
                                // skipped when no mails were collected.
                                RenriVel.UI.Categories.CommonOperations.SetCategories(items, conv.CategoryNames);
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Context menu

    private void menuItem_Context_CreateMeetingFromMessage_Click(object sender, EventArgs e)
    {
        // Passes true to CreateMeetingFromCurrentMessage from this context-menu handler, as the
        // task handler below also does.
        CreateMeetingFromCurrentMessage(true);
    }

    private void menuItem_Context_CreateTaskFromMessage_Click(object sender, EventArgs e)
    {
        CreateTaskFromCurrentMessage(true);
    }

    private void messageDetail_CurrentMailChanged(object sender, EventArgs e)
    {
    }

    #endregion

    #region Categories

    /// <summary>
    /// Turns a mixed set of conversations and mails into mails only. Conversations are grouped by
    /// folder, so each folder runs one filtered query over all of its conversation ids: three
    /// conversations in one folder and one in another give two queries. The results go into a
    /// HashSet and are then unioned with the mails passed in directly, so an item that is both
    /// selected and inside a selected conversation is yielded once. Items of neither type are
    /// dropped. As an iterator, it runs only when the caller enumerates it.
    /// </summary>
    private IEnumerable<RenriVel.Storage.Application.ICategorizableItem> ExpandCategorizableItems(IEnumerable<RenriVel.Storage.Application.ICategorizableItem> items)
    {
        var temp = new HashSet<RenriVel.Storage.Application.ICategorizableItem>();

        foreach (var group in items.OfType<RenriVel.Storage.Application.Conversation.ConversationItem>().GroupBy(static i => i.Folder))
        {
            // ToArray collects the folder's conversation ids before the query is built, and the
            // mails of each query are read in received-date order.
            foreach (var childItem in group.Key.CreateFilteredFolder(new ConversationIdQuery(group.Select(static i => i.ConversationId).ToArray()), false).MailItems.OrderBy(new OrderModifier(new SortField[] { ConversationSort.ReceivedDate })))
            {
                temp.Add(childItem);
            }
        }

        foreach (var item in temp.Union(items.OfType<RenriVel.Storage.Application.Mail.MailItem>()))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Conversations are expanded before the base class applies the categories, so a category given
    /// to a conversation row lands on every mail in that conversation.
    /// </summary>
    public override void GroupCategorize(IEnumerable<RenriVel.Storage.Application.ICategorizableItem> items, params CategoryItem[] categories)
    {
        base.GroupCategorize(this.ExpandCategorizableItems(items), categories);
    }

    /// <summary>
    /// Expands conversations the same way before removal, so the categories are taken off every
    /// mail in each conversation.
    /// </summary>
    public override void GroupUncategorize(IEnumerable<RenriVel.Storage.Application.ICategorizableItem> items, params CategoryItem[] categories)
    {
        base.GroupUncategorize(ExpandCategorizableItems(items), categories);
    }

    public override void GroupToggleCategory(IEnumerable<RenriVel.Storage.Application.ICategorizableItem> items, CategoryItem category)
    {
        // Toggles on the expanded mails, so the base class decides the toggle from the mails
        // themselves rather than from the conversation rows.
        base.GroupToggleCategory(this.ExpandCategorizableItems(items), category);
    }

    /// <summary>
    /// Receives one item and the full set of categories it should have. Items that are not
    /// conversations go to the base class. For a conversation, all of its mails are fetched by
    /// conversation id and set to exactly the selected categories. The method returns true only
    /// when something was written: selecting {Work} on a conversation that already shows {Work}
    /// returns false and runs no query, because SetEquals ignores order and duplicates.
    /// </summary>
    protected override bool UpdateCategories(RenriVel.Storage.Application.ICategorizableItem categorizableItem, ICollection<string> selectedCategories)
    {
        if (categorizableItem is not RenriVel.Storage.Application.Conversation.ConversationItem conversationItem)
        {
            return base.UpdateCategories(categorizableItem, selectedCategories);
        }

        if (categorizableItem.CategoryNames.SetEquals(selectedCategories) == false)
        {
            var items = conversationItem.Folder.CreateFilteredFolder(new ConversationIdQuery(conversationItem.ConversationId), false).MailItems;

            // The comparison above uses the conversation's combined names, but the write goes to
            // every mail, so mails that differed from one another all end up with the same set.
            items.SetItemsCategories(items, selectedCategories.ToList());

            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region Reply notifications

    /// <summary>
    /// Sets the checks and visibility of the watch-for-reply submenu from the selected items that
    /// carry the WatchForReply flag. isMarked becomes true if any scanned item has
    /// NotifyWhenReplied, and notifyWhenNotReplied keeps the last non-null NotifyWhenNotReplied it
    /// meets. Scanning stops once more than one item has been counted and both kinds of watch have
    /// been seen.
    /// </summary>
    private void menuItem_Context_WatchForReply_DropDownOpening(object sender, EventArgs e)
    {
        var isMarked = false;
        DateTime? notifyWhenNotReplied = null;
        var seenSelectedMessagesWatchInfo = false;
        var selectedWatchedWithoutNotLaterTodayOptionItems = 0;
        foreach (var msg in this.GetActionableItems(true, false, false, false, new ItemFlagsQuery(RenriVel.Storage.ItemFlags.WatchForReply), -1, false))
        {
            isMarked |= msg.NotifyWhenReplied.HasValue;
            if (msg.NotifyWhenNotReplied.HasValue)
            {
                notifyWhenNotReplied = msg.NotifyWhenNotReplied;
            }
            selectedWatchedWithoutNotLaterTodayOptionItems++;
            if (selectedWatchedWithoutNotLaterTodayOptionItems > 1 && isMarked && notifyWhenNotReplied != null)
            {
                break;
            }
            // On exactly the 1000th item both findings are cleared, so they reflect only the items
            // scanned after that point.
            if (selectedWatchedWithoutNotLaterTodayOptionItems == 1000)
            {
                isMarked = false;
                notifyWhenNotReplied = null;
            }
        }

        // With more than one watched item, the current-setting line is hidden further down, since
        // that line shows a single time.
        if (selectedWatchedWithoutNotLaterTodayOptionItems > 1)
        {
            seenSelectedMessagesWatchInfo = true;
        }

        menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Enabled = false; // Never enabled.
        menuItem_Context_WatchForReply_NotifyWhenReplied.Checked = isMarked;
        menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = notifyWhenNotReplied == null;
        // A stored default(DateTime) still counts as a setting, so NoNotification stays unchecked.
        // However, CurrentSetting is left unchecked and its text becomes the
        // WatchForNotRepliedAlreadyNotified resource instead of a time.
        menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = notifyWhenNotReplied != null && notifyWhenNotReplied != default(DateTime);
        // StopWatching and its separator appear only when at least one of the two kinds of watch
        // is present.
        menuItem_Context_WatchForReply_Separator1.Visible = menuItem_Context_WatchForReply_StopWatching.Visible = isMarked || notifyWhenNotReplied != null;

        if (notifyWhenNotReplied != null && seenSelectedMessagesWatchInfo == false)
        {
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true;
            // The stored time is converted with ToLocalTime before it is formatted for the menu
            // text.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text = notifyWhenNotReplied != default(DateTime) ? DateTimeUtils.DateTimeToString2(notifyWhenNotReplied.Value.ToLocalTime(), true) : RenriVel.Resources.UI.Forms.WatchForNotRepliedAlreadyNotified;
        }
        else
        {
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false;
        }
    }

    /// <summary>
    /// Acts as a toggle: the Checked state set by the DropDownOpening handler is inverted, so a
    /// checked item stops watching and an unchecked one starts.
    /// </summary>
    private void menuItem_Context_WatchForReply_Click(object sender, EventArgs e)
    {
        this.WatchForReply(true, !menuItem_Context_WatchForReply_NotifyWhenReplied.Checked);
    }

    /// <summary>Marks/unmarks selected mails for watching for replies.</summary>
    /// <param name="fromContext">
    ///  If <c>true</c>, mark on the selected mail, in the current select mail view, in the context menu invocation;
    ///  otherwise, if <c>false</c>, mark on the selected mail or mails, in either the current selected mail view, the preview panel,
    ///  or the context menu invocation.
    /// </param>
    /// <param name="watchForReply">
    ///  If <c>true</c>, sets to watch for replies; otherwise, removes the watched flag.
    /// </param>
    public void WatchForReply(bool fromContext, bool watchForReply)
    {
        // fromContext picks the selection policy, and that policy decides which of this control's
        // mails are affected.
        var selectedMessages = WatchMailSelectionPolicies.GetSelectedItemsForWatchForReply(WatchMailSelectionPolicies.Watch(fromContext), this);
        var watchAction = watchForReply == true ? WatchForReplyMode.StartWatching : WatchForReplyMode.StopWatching;

        // The request carries this control as owner window and a callback that makes the
        // reply-notification folder visible, and a LicensedFeatureGate is passed alongside it.
        RenriVel.Common.CommonOperations.WatchForReply(
            new WatchForReplyParams(selectedMessages, watchAction)
            {
                OwnerWindow = this,
                SetNotificationFolderVisibility = ReplyNotificationFolderVisibilityHelper.SetVisible
            }, new RenriVel.UI.CommandPalette.LicensedFeatureGate());
    }

    /// <summary>
    /// Shows Later Today only when the computed later-today time has the same day-of-month as
    /// DateTime.UtcNow; if the computed time falls on another day, the choice is hidden.
    /// </summary>
    private void menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
    {
        var notifyWhenNotReplied = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday, default(DateTime));
        menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = (notifyWhenNotReplied.Day == DateTime.UtcNow.Day);
    }

    /// <summary>
    /// Shared by several time choices, with each item's Tag carrying its option. The
    /// pick-date-and-time item is recognised by reference, so TrySelectWatchForReplyTime can treat
    /// it differently. Nothing changes when that call returns false.
    /// </summary>
    private void menuItem_Context_WatchForNotRepliedSetTime(object sender, EventArgs e)
    {
        var clickedMenuItem = (ToolStripMenuItem)sender;

        if (RenriVel.UI.Mail.CommonOperations.TrySelectWatchForReplyTime(clickedMenuItem == menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, clickedMenuItem?.Tag, this, out var watchDateTime))
        {
            this.WatchForNotRepliedReply(true, watchDateTime);
        }
    }

    /// <summary>
    ///  Watches for not reply on the selected mail(s).
    /// </summary>
    /// <param name="notificationTime">The time to remind if no replies are found for the watched mail, or <c>null</c>, to cancel.</param>
    public void WatchForNotRepliedReply(bool fromContext, DateTime? notificationTime)
    {
        // Uses the same selection policy and visibility callback as WatchForReply, so both act on
        // the same mails for a given fromContext.
        RenriVel.Common.CommonOperations.WatchForNotReplied(
            new WatchForNotRepliedParams(WatchMailSelectionPolicies.GetSelectedItemsForWatchForReply(WatchMailSelectionPolicies.Watch(fromContext), this), notificationTime)
            {
                OwnerWindow = this,
                SetNotificationFolderVisibility = ReplyNotificationFolderVisibilityHelper.SetVisible
            }, new RenriVel.UI.CommandPalette.LicensedFeatureGate());
    }

    private void menuItem_Context_WatchForReply_StopWatching_Click(object sender, EventArgs e)
    {
        this.StopWatchingForReply();
    }

    /// <summary>
    /// Selects mails through the StopWatching(null) policy and passes HideIfEmpty, so the shared
    /// operation can hide the notification folder afterwards.
    /// </summary>
    public void StopWatchingForReply()
    {
        RenriVel.Common.CommonOperations.StopWatching(
            new StopWatchingParams(
                WatchMailSelectionPolicies.GetSelectedItemsForWatchForReply(WatchMailSelectionPolicies.StopWatching(null), this))
            {
                HideNotificationFolderIfEmpty = ReplyNotificationFolderVisibilityHelper.HideIfEmpty
            });
    }

    #endregion Reply notifications

    #region Snooze

    /// <summary>
    /// Recomputes every snooze choice each time the menu opens, so the times shown belong to the
    /// moment of opening. Each item's Tag gets the DateTime that
    /// menuItem_Context_Snooze_Option_Click reads later. Later Today, Later This Week and This
    /// Weekend are hidden when GetSnoozeTimeFromOption returns null. Tomorrow and Next Week are
    /// always shown; a null time for them leaves empty parentheses in the label and a null Tag.
    /// </summary>
    private void menuItem_Context_Snooze_DropDownOpening(object sender, EventArgs e)
    {
        var snoozeLaterToday = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterToday);
        if (snoozeLaterToday == null)
        {
            menuItem_Context_Snooze_LaterToday.Visible = false;
        }
        else
        {
            menuItem_Context_Snooze_LaterToday.Visible = true;
            menuItem_Context_Snooze_LaterToday.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.LaterToday) + " (" + snoozeLaterToday.Value.ToDayAndTimeFormatString() + ")";
            menuItem_Context_Snooze_LaterToday.Tag = snoozeLaterToday.Value;
        }

        var snoozeTomorrow = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow);
        menuItem_Context_Snooze_Tomorrow.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow) + " (" + snoozeTomorrow?.ToDayAndTimeFormatString() + ")";
        menuItem_Context_Snooze_Tomorrow.Tag = snoozeTomorrow;

        var snoozeLaterThisWeek = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterThisWeek);
        if (snoozeLaterThisWeek == null)
        {
            menuItem_Context_Snooze_LaterThisWeek.Visible = false;
        }
        else
        {
            menuItem_Context_Snooze_LaterThisWeek.Visible = true;
            menuItem_Context_Snooze_LaterThisWeek.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.LaterThisWeek) + " (" + snoozeLaterThisWeek.Value.ToDayAndTimeFormatString() + ")";
            menuItem_Context_Snooze_LaterThisWeek.Tag = snoozeLaterThisWeek.Value;
        }

        var snoozeThisWeekend = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.ThisWeekend);
        if (snoozeThisWeekend == null)
        {
            menuItem_Context_Snooze_ThisWeekend.Visible = false;
        }
        else
        {
            menuItem_Context_Snooze_ThisWeekend.Visible = true;
            menuItem_Context_Snooze_ThisWeekend.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.ThisWeekend) + " (" + snoozeThisWeekend.Value.ToDayAndTimeFormatString() + ")";
            menuItem_Context_Snooze_ThisWeekend.Tag = snoozeThisWeekend.Value;
        }

        var snoozeNextWeek = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.NextWeek);
        menuItem_Context_Snooze_NextWeek.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.NextWeek) + " (" + snoozeNextWeek?.ToDayAndTimeFormatString() + ")";
        menuItem_Context_Snooze_NextWeek.Tag = snoozeNextWeek;
    }

    private void menuItem_Context_Snooze_Option_Click(object sender, EventArgs e)
    {
        // The Tag holds a boxed DateTime or null. Casting to DateTime? accepts both, so a null Tag
        // reaches Snooze as null.
        var option = ((DateTime?)((ToolStripItem)sender)?.Tag);
        this.Snooze(option);
    }

    private void menuItem_Context_Snooze_PickDateAndTime_Click(object sender, EventArgs e)
    {
        // Snooze runs only when TrySelectSnoozeDateTime returns true; otherwise the selected mails
        // are left unchanged.
        if (RenriVel.UI.Mail.CommonOperations.TrySelectSnoozeDateTime(this, out var snoozeDateTime))
        {
            this.Snooze(snoozeDateTime);
        }
    }

    #endregion Snooze

    #region Filter Context Menu

    /// <summary>
    /// The base handler fills the filter menu. The lambda tells it how to build a conversation view
    /// of a folder, with default view modifiers, no sort fields and the given token.
    /// </summary>
    private void menuStripFilterContext_Opening(object sender, CancelEventArgs e)
    {
        this.OnMenuStripFilterContext_Opening(
            this.menuStripFilterContext,
            this.menuItem_Filter_Tag,
            (folder, ct) => folder.CreateConversationView(this, ct, RenriVel.Storage.Application.ViewModifiers.Default, Array.Empty<SortField>()));
    }

    /// <summary>
    /// The quick-filter handlers below all follow this pattern. Clicking a checked item dismisses
    /// the filter. Otherwise every item is reset, this one is checked, and a Filter built from its
    /// query, named after the clicked item's text, replaces the current one, so a single item stays
    /// checked.
    /// </summary>
    private void menuItem_Filter_Flagged_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_Flagged.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_Flagged.Checked = true;
            var query = new ItemFlagsQuery(RenriVel.Storage.ItemFlags.Flagged);
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    private void menuItem_Filter_Unread_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_Unread.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_Unread.Checked = true;
            // Unread uses a shared query instance rather than a new ItemFlagsQuery, unlike the
            // other quick filters.
            var query = UnreadAndNotSnoozedQuery.Query;
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    private void menuItem_Filter_WithAttachments_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_WithAttachments.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_WithAttachments.Checked = true;
            var query = new ItemFlagsQuery(RenriVel.Storage.ItemFlags.HasAttachments);
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    private void menuItem_Filter_Encrypted_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_Encrypted.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_Encrypted.Checked = true;
            var query = new ItemFlagsQuery(RenriVel.Storage.ItemFlags.IsEncrypted);
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    private void menuItem_Filter_Signed_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_Signed.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_Signed.Checked = true;
            var query = new ItemFlagsQuery(RenriVel.Storage.ItemFlags.Signed);
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    private void menuItem_Filter_Invitations_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_Invitations.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_Invitations.Checked = true;
            var query = new ItemFlagsQuery(RenriVel.Storage.ItemFlags.Imip);
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    private void menuItem_Filter_WithNote_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_WithNote.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_WithNote.Checked = true;
            var query = new ItemFlagsQuery(RenriVel.Storage.ItemFlags.HasNote);
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    private void menuItem_Filter_TrackingPixel_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_TrackingPixel.Checked)
        {
            this.DismissFilter();
        }
        else
        {
            this.ResetFilterContextChecked();
            this.menuItem_Filter_TrackingPixel.Checked = true;
            var query = new ItemFlagsQuery(RenriVel.Storage.ItemFlags.TrackingPixelDetected);
            this.ChangeFilter(new RenriVel.Storage.Filter.Filter(query, sender.GetToolStripMenuItemExText()));
        }
    }

    /// <summary>
    /// Passes the tag menu item, not the sender, to the base handler, so changes made in the
    /// category options always apply to the tag filter item.
    /// </summary>
    private void menuItem_Filter_TagOption_CategoriesChanged(object sender, EventArgs e)
    {
        this.OnMenuItem_Filter_Tag_CategoriesChanged(this.menuItem_Filter_Tag, e);
    }

    /// <summary>
    /// Clicking the tag item only clears an active tag filter; choosing categories goes through the
    /// CategoriesChanged handler above.
    /// </summary>
    private void menuItem_Filter_Tag_Click(object sender, EventArgs e)
    {
        if (this.menuItem_Filter_Tag.Checked)
        {
            // The menu is closed before the filter is dismissed, so it does not stay open showing
            // the old state.
            this.menuStripFilterContext?.Close();
            this.DismissFilter();
        }
    }

    #endregion

    #region Send Message from Quick Text

    private void ReplyWithQuickTextsOpening(object sender, EventArgs e)
    {
        ReplyWithQuickTextsOpeningWithAction(RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyWithQuickText, sender);
    }

    private void ReplyAllWithQuickTextsOpening(object sender, EventArgs e)
    {
        ReplyWithQuickTextsOpeningWithAction(RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyAllWithQuickText, sender);
    }

    /// <summary>
    /// Rebuilds the quick-text submenu on every opening, and each generated item calls
    /// ReplyWithQuickText with the action captured here. A sender that is not a ToolStripMenuItemEx
    /// leaves the menu untouched. An empty snippet list gives one disabled placeholder item instead
    /// of an empty submenu.
    /// </summary>
    private void ReplyWithQuickTextsOpeningWithAction(RenriVel.UI.Mail.CommonOperations.MailActionType action, object? sender)
    {
        if (sender is not ToolStripMenuItemEx menu)
        {
            return;
        }

        // Clearing first stops items from earlier openings from piling up.
        menu.DropDownItems.Clear();
        menu.DropDownItems.AddRange(Program.Snippets.QuickTextMenuItems(quickText => this.ReplyWithQuickText(action, quickText)));
        if (menu.DropDownItems.Count == 0)
        {
            var noItemsButton = new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.NoQuickTextFound)
            {
                Enabled = false,
            };
            menu.DropDownItems.Add(noItemsButton);
        }
    }

    /// <summary>
    /// Being async void lets this method serve as the menu item's callback, so the caller does not
    /// wait for PerformMailAction to finish. The quick text goes in as the last argument, together
    /// with the chosen reply action.
    /// </summary>
    private async void ReplyWithQuickText(RenriVel.UI.Mail.CommonOperations.MailActionType action, Snippet quickText)
    {
        await this.PerformMailAction(true, action, null, null, true, quickText);
    }

    #endregion
}
