/*
 * Drives a sidebar grid that lists a contact's or a mail address's communication items, which are
 * mails (MailItem) and IM messages (IMMessage). Grid events pull cell images, cell text and group
 * keys from these handlers on demand. Category commands work on the selected or focused rows
 * through shared category operations. Option menu handlers save each choice to Program.Settings
 * and then either re-run filter() or reload the history. The context-menu opening handler makes
 * one pass over the active items, sets flags, and uses them to show, enable or check each menu
 * entry.
 */
using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Import;
using RenriVel.Interop;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.QuickActions;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using MailSort = RenriVel.Storage.Mail.Query.MailSort;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using RenriVel.UI.History;
using RenriVel.UI.Mail;
using RenriVel.UI.Rules;
using RenriVel.Utils;
using RenriVel.Utils.Security;
using RenriVel.Utils.Threading;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Mime;
using System.Windows.Forms;
using WinApi;
using i18n = RenriVel.Resources.UI;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.RightSpine;

public partial class ControlSidebarCommunicationHistory
    : ControlSidebarTab,
    ISidebarDatagridContainer,
    RenriVel.UI.Categories.ICategoryGroupEditable
{
    /// <summary>
    /// Mail rows get a mail icon tinted with the active theme's grid image tint, and IM rows get
    /// the threads image. In the Flag column a flagged mail shows the flag and an unflagged mail
    /// shows a gray flag only while its row is hovered. Every other unflagged or non-mail cell
    /// keeps whatever e.Value already held.
    /// </summary>
    private void controlDataGrid_CellNeedImage(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
    {
        if (e.Column?.Name == "Icon")
        {
            if (e.BoundObject is MailItem)
            {
                IColorTheme activeTheme = RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this);
                e.Value = RenriVel.UI.Mail.CommonOperations.GetMailIcon(
                    this,
                    (MailItem)e.BoundObject,
                    ScaleUtils.Scale(this, new Size(16, 16)),
                    activeTheme.MainFormGridImageTintColor
                    );
            }
            else if (e.BoundObject is IMMessage)
            {
                // The selected-item color applies only when the grid has focus and this row is
                // selected, which is how the row's text is coloured, so the icon matches it.
                Color fore = (this.controlDataGrid.Focused && this.controlDataGrid.SelectedRows.Contains(e.RowIndex)) ? this.controlDataGrid.SelectedItemForeColor : this.controlDataGrid.ForeColor;
                bool darkFore = fore.IsDarkColor();
                // The flag passed is true when the text color is light, so the IM image variant
                // follows the contrast of the row's text.
                e.Value = MultiResImageResources.Threads.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), !darkFore);
            }
        }
        else if (e.Column?.Name == "Flag")
        {
            // IM rows fail this cast, so they never get a flag image.
            MailItem mail = e.BoundObject as MailItem;
            if (mail != null)
            {
                if (mail.Flagged)
                {
                    e.Value = MultiResImageResources.Flag.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
                }
                else
                {
                    // The gray flag appears only on the hovered row; any other unflagged row
                    // leaves the cell empty.
                    if (e.RowIndex == this.controlDataGrid.HoveredRow)
                    {
                        e.Value = MultiResImageResources.FlagGray.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Outgoing items always show the "You" resource in From. Incoming items are named from the
    /// contact, the tracked mail address, or the sender, in that order of preference. Summary shows
    /// the item's summary, with a placeholder for a mail whose summary is exactly empty.
    /// </summary>
    private void controlDataGrid_CellNeedText(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
    {
        if (e.Column?.Name == "From")
        {
            // This is an unchecked cast, so a bound object that is not an ICommunicationItem
            // throws InvalidCastException here.
            ICommunicationItem comm = (ICommunicationItem)e.BoundObject;
            if (comm.IsIncoming)
            {
                if (contact != null)
                {
                    if (comm is MailItem)
                    {
                        // Linear scan of the contact's addresses with EqualAddress that stops at
                        // the first match. For example, a mail from any one of a contact's three
                        // addresses shows the contact caption.
                        bool exists = false;
                        foreach (ContactEmail email in contact.Emails)
                        {
                            if (((MailItem)comm).Envelope.From.EqualAddress(email.Email))
                            {
                                exists = true;
                                break;
                            }
                        }
                        if (exists)
                        {
                            e.Value = contact.Caption;
                        }
                        else
                        {
                            // A sender address not on the contact shows the sender's display name,
                            // or the bare address when that name is null or empty.
                            e.Value = string.IsNullOrEmpty(((MailItem)comm).Envelope.From.Name) ? ((MailItem)comm).Envelope.From.Address : ((MailItem)comm).Envelope.From.Name;
                        }
                    }
                    else
                    {
                        // Incoming non-mail items use the contact caption without any address
                        // check.
                        e.Value = contact.Caption;
                    }
                }
                else if (this.mailAddress != null)
                {
                    if (comm is MailItem)
                    {
                        e.Value = string.IsNullOrEmpty(((MailItem)comm).Envelope.From.Name) ? ((MailItem)comm).Envelope.From.Address : ((MailItem)comm).Envelope.From.Name;
                    }
                    else
                    {
                        e.Value = string.IsNullOrEmpty(this.mailAddress.Name) ? this.mailAddress.Address : this.mailAddress.Name;
                    }
                }
                else
                {
                    // There is neither a contact nor an address, so a "name not set" placeholder
                    // is used.
                    e.Value = i18n.Controls.ControlSidebar_base.NameNotSet;
                }
            }
            else
            {
                e.Value = Resources.UI.Forms.You;
            }
        }
        else if (e.Column?.Name == "Summary")
        {
            var comm = ((ICommunicationItem)e.BoundObject);
            // Only mails with a summary of exactly string.Empty get NoSubject. A null summary, or
            // an empty summary on an IM item, is passed through unchanged.
            if (comm is MailItem && comm.Summary == string.Empty)
            {
                e.Value = i18n.Controls_base.NoSubject;
            }
            else
            {
                e.Value = comm.Summary;
            }
        }
    }

    /// <summary>
    /// Group keys come from listItems' sort keys, and the adaptor is told whether a pinned group
    /// exists. Keys are ordered with the received-date comparison after a cast to IComparable,
    /// which throws for a key that is not comparable. While listItems is null the event args are
    /// left untouched.
    /// </summary>
    private void controlDataGrid_NeedGroupKeys(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedGroupKeysEventArgs e)
    {
        if (this.listItems != null)
        {
            e.GroupKeys = new SortKeyToGroupKeyListAdaptor(this.listItems.SortKeys, e.HasPinnedGroup);
            e.Comparison = (a, b) => MailSort.ReceivedDate.CompareValues((System.IComparable)a, (System.IComparable)b);
        }
    }

    /// <summary>
    /// When the focused row is part of the selection, the whole selection is used. Otherwise only
    /// the focused item is used, and with no focus the result is empty. Example: three rows are
    /// selected and focus then moves to an unselected fourth row, so only the fourth row is
    /// returned.
    /// </summary>
    public IEnumerable<ICategorizableItem> ActiveCategoriesItems
    {
        get
        {
            if (this.controlDataGrid.IsFocusedItemSelected)
            {
                return this.enumerateCategoriesItems(this.controlDataGrid.SelectedItems);
            }
            else if (this.controlDataGrid.FocusedItem != null)
            {
                return this.enumerateCategoriesItems(new[] { this.controlDataGrid.FocusedItem });
            }
            else
            {
                return Enumerable.Empty<ICategorizableItem>();
            }
        }
    }
    /// <summary>
    /// Unlike ActiveCategoriesItems, this always uses the whole selection and ignores focus.
    /// </summary>
    public IEnumerable<ICategorizableItem> SelectedCategoriesItems
    {
        get
        {
            return this.enumerateCategoriesItems(this.controlDataGrid.SelectedItems);
        }
    }

    /// <summary>
    /// The iterator is lazy, so the casts run only when the result is enumerated. Each item is
    /// first cast to ICommunicationItem, which throws for any other type, and only the ones that
    /// are also ICategorizableItem are yielded.
    /// </summary>
    private IEnumerable<ICategorizableItem> enumerateCategoriesItems(IEnumerable<object> items)
    {
        foreach (var item in items)
        {
            var o = (RenriVel.Storage.Application.ICommunicationItem)item as ICategorizableItem;
            if (o != null)
            {
                yield return o;
            }
        }
    }

    /// <summary>
    /// The three group methods add no logic of their own and hand the items straight to the shared
    /// category operations.
    /// </summary>
    public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
    {
        RenriVel.UI.Categories.CommonOperations.AddCategories(items, categories);
    }

    public void GroupUncategorize(IEnumerable<RenriVel.Storage.Application.ICategorizableItem> items, params RenriVel.Categories.CategoryItem[] categories)
    {
        RenriVel.UI.Categories.CommonOperations.RemoveCategories(items, categories);
    }

    public void GroupToggleCategory(IEnumerable<RenriVel.Storage.Application.ICategorizableItem> items, RenriVel.Categories.CategoryItem category)
    {
        RenriVel.UI.Categories.CommonOperations.ToggleCategory(items, category);
    }

    /// <summary>
    /// Syncs the Show Groups check mark with the grid's current grouping state each time the menu
    /// opens.
    /// </summary>
    private void contextMenuOptions_Opening(object sender, CancelEventArgs e)
    {
        this.menuItem_Options_ShowGroups.Checked = this.controlDataGrid.UseGroups;
    }

    private void menuItem_Options_SortOrder_DropDownOpening(object sender, EventArgs e)
    {
        // When no sort order is stored, "Descending" is the fallback. Any stored value other than
        // exactly "Ascending" therefore shows as descending.
        this.menuItem_Options_SortOrder_Ascending.Checked = Program.Settings.GetCommunicationHistorySortOrder("Descending") == "Ascending";
        this.menuItem_Options_SortOrder_Descending.Checked = !this.menuItem_Options_SortOrder_Ascending.Checked;
    }

    /// <summary>
    /// Does nothing when the grid is already ascending. Otherwise it saves the setting and empties
    /// the grid's data source, and only then sets the grid's order followed by the history's order.
    /// </summary>
    private void menuItem_Options_SortOrder_Ascending_Click(object sender, EventArgs e)
    {
        if (this.controlDataGrid.SortOrder != SortOrder.Ascending)
        {
            Program.Settings.SetCommunicationHistorySortOrder("Ascending");
            this.controlDataGrid.SetDataSource<ICommunicationItem>(null, null);
            this.controlDataGrid.SortOrder = SortOrder.Ascending;
            this.communicationHistory.SortOrder = HistorySortOrder.Ascending;
        }
    }

    /// <summary>
    /// Mirrors the ascending handler, with the same order of steps: save the setting, clear the
    /// data source, set the grid order, then set the history order.
    /// </summary>
    private void menuItem_Options_SortOrder_Descending_Click(object sender, EventArgs e)
    {
        if (this.controlDataGrid.SortOrder != SortOrder.Descending)
        {
            Program.Settings.SetCommunicationHistorySortOrder("Descending");
            this.controlDataGrid.SetDataSource<ICommunicationItem>(null, null);
            this.controlDataGrid.SortOrder = SortOrder.Descending;
            this.communicationHistory.SortOrder = HistorySortOrder.Descending;
        }
    }

    /// <summary>
    /// Reads the clicked item's Checked state as the new value, which relies on the item having
    /// toggled itself before Click. The grid is updated first and its resulting value is what gets
    /// saved.
    /// </summary>
    private void menuItem_Options_ShowGroups_Click(object sender, EventArgs e)
    {
        this.controlDataGrid.UseGroups = ((ToolStripMenuItem)sender).Checked;
        Program.Settings.CommunicationHistoryUseGroups = this.controlDataGrid.UseGroups;
    }

    /// <summary>
    /// Preselects the mail folders that currently count toward history. On OK every checked folder
    /// is included and every preselected folder left unchecked is excluded, and then the history is
    /// reloaded.
    /// </summary>
    private void chooseFoldersToolStripMenuItem_Click(object sender, EventArgs e)
    {
        using (var form = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions()
        {
            FolderType = FolderType.Mail,
            Checkboxes = true,
            CheckSubfolders = true,
            DefaultTypeOnly = true,
            ShowArchive = true,
            PhysicalFoldersOnly = true
        }))
        {
            // A folder is preselected only if it is not excluded, not virtual, and has a defined
            // special type other than DefaultNotes. For example, a folder with SpecialType
            // Undefined is never preselected.
            List<RenriVel.Storage.Application.Folder> originalFolders = new List<RenriVel.Storage.Application.Folder>();
            foreach (Folder folder in form.Folders)
            {
                if (!folder.ExcludeFromHistory
                    && (folder.Flags & RenriVel.Storage.FolderFlags.Virtual) == 0
                    && folder.SpecialType != SpecialFolderType.Undefined
                    && folder.SpecialType != SpecialFolderType.DefaultNotes
                    )
                {
                    originalFolders.Add(folder);
                }
            }
            form.SelectedFolders = originalFolders;
            if (form.ShowDialog() == DialogResult.OK)
            {
                this.choosingFolders = true;

                // The selection is copied into a list before the loops. A folder that was neither
                // preselected nor checked keeps its ExcludeFromHistory value.
                List<RenriVel.Storage.Application.Folder> selectedFolders = new List<Folder>(form.SelectedFolders);
                foreach (Folder folder in selectedFolders)
                {
                    folder.ExcludeFromHistory = false;
                }
                foreach (Folder folder in originalFolders)
                {
                    if (!selectedFolders.Contains(folder))
                    {
                        folder.ExcludeFromHistory = true;
                    }
                }

                // choosingFolders is true only while this reload runs. If ShowCommunicationHistory
                // throws, the flag is never reset.
                this.ShowCommunicationHistory();

                this.choosingFolders = false;
            }
        }
    }

    /// <summary>
    /// Each show and include option handler follows the same pattern: save the menu item's check
    /// state to its setting, then call filter() to reapply the filters without choosing folders
    /// again.
    /// </summary>
    private void showIncomingToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Program.Settings.SidebarCommunicationHistoryShowIncoming = this.menuItem_Options_ShowIncoming.Checked;

        this.filter();
    }

    private void showOutgoingToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Program.Settings.SidebarCommunicationHistoryShowOutgoing = this.menuItem_Options_ShowOutgoing.Checked;

        this.filter();
    }

    private void showMailsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Program.Settings.SidebarCommunicationHistoryShowMails = this.menuItem_Options_ShowMails.Checked;

        this.filter();
    }

    private void showIMToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Program.Settings.SidebarCommunicationHistoryShowIM = this.menuItem_Options_ShowIM.Checked;

        this.filter();
    }

    /// <summary>
    /// The handler's name differs from the setting it writes, which is IncludeOtherSenders, taken
    /// from menuItem_Options_IncludeOtherSenders.
    /// </summary>
    private void showOnlyMyConversationsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Program.Settings.SidebarCommunicationHistoryIncludeOtherSenders = this.menuItem_Options_IncludeOtherSenders.Checked;

        this.filter();
    }

    private void showWholeDomainToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Program.Settings.SidebarCommunicationHistoryIncludeEntireDomain = this.menuItem_Options_IncludeEntireDomain.Checked;

        this.filter();
    }

    /// <summary>
    /// Does the same as contextMenuOptions_Opening for the menu shown when no item is selected.
    /// </summary>
    private void menuStripContextNoSelectedItem_Opening(object sender, CancelEventArgs e)
    {

        this.menuItem_Options_ShowGroups.Checked = this.controlDataGrid.UseGroups;
    }

    /// <summary>
    /// Sets the note entry before the ReadOnly check, then cancels the menu when the control is
    /// read-only. The remaining state is built from one pass over ActiveItems and then applied to
    /// the menu entries.
    /// </summary>
    private void menuStripContext_Opening(object sender, CancelEventArgs e)
    {
        // hasMail looks only at the focused item, whereas hasMails and mailCount below count every
        // active mail. The note entry reads EditNote as soon as any active mail has notes.
        bool hasMail = this.controlDataGrid.FocusedItem is MailItem;
        var items = this.ActiveItems.OfType<MailItem>();
        this.menuItem_Context_EditNote.Text = items.Any(m => m.HasNotes) ? i18n.Controls_base.EditNote : i18n.Controls_base.AddNote;
        this.menuItem_Context_EditNote.Visible = hasMail;

        if (this.ReadOnly)
        {
            e.Cancel = true;
            return;
        }

        bool hasCategories = false;
        bool hasMails = false;
        bool hasFlagged = false;
        bool hasUnflagged = false;
        bool hasPinned = false;
        bool hasUnpinned = false;
        bool showMarkAsReadUnread = false;
        bool hasSeen = false;
        bool hasEverSnoozed = false;
        bool hasNotifyWhenReplied = false;
        bool hasSpamOrTrash = false;
        DateTime? firstNotifyWhenNotReplied = null;
        bool hasFocusedMail = false;
        bool allHaveFocusedMail = true;
        int mailCount = 0;
        bool hasMovableFolders = false;

        // Any IM details balloon is hidden before the menu opens.
        this.imDetailsManager?.HideBalloon();
        foreach (ICommunicationItem comm in this.ActiveItems)
        {
            // IM messages never enable tagging, even if they implement ICategorizableItem.
            if (comm is ICategorizableItem && !(comm is IMMessage))
            {
                hasCategories = true;
            }
            if (comm is MailItem mail)
            {
                mailCount++;
                // One mail is enough to offer the archive move. It qualifies when its folder is
                // archivable, or when the folder is a Gmail all or label folder and the mail
                // carries the "\Inbox" category name.
                hasMovableFolders |= mail.Folder.IsArchivableFolder() || (mail.Folder.IsGmailAllOrLabelFolder() && mail.CategoryNames.Contains("\\Inbox"));
                // One read mail enables Mark as Unread and one unread mail enables Mark as Read.
                // Example: with one read and one unread mail selected, both entries are enabled.
                if (((MailFlags)mail.Flags & MailFlags.HasBeenRead) != 0)
                {
                    hasSeen = true;
                }
                else
                {
                    showMarkAsReadUnread = true;
                }
                // focusedMailFlag is simply the mail's Sent flag.
                var focusedMailFlag = ((MailFlags)mail.Flags).HasFlag(MailFlags.Sent);
                hasFlagged |= mail.Flagged;
                hasUnflagged |= !mail.Flagged;
                hasPinned |= mail.IsPinned;
                hasUnpinned |= !mail.IsPinned;
                hasEverSnoozed |= mail.EverSnoozed;
                var spamOrTrash = mail.Folder.IsSpamOrTrashFolder();
                hasSpamOrTrash |= spamOrTrash;
                hasFocusedMail |= focusedMailFlag;
                // Starts true and is cleared by any active mail not sent from here (without the Sent
                // flag). With no mails at all it stays true, so Resend is then shown.
                allHaveFocusedMail &= focusedMailFlag;
                hasNotifyWhenReplied |= mail.NotifyWhenReplied != null;
                // Each mail that has a value overwrites this variable, so after the loop it holds
                // the value of the last such mail in enumeration order.
                if (mail.NotifyWhenNotReplied != null)
                {
                    firstNotifyWhenNotReplied = (DateTime)mail.NotifyWhenNotReplied;
                }
                hasMails = true;
            }
        }

        // Entries tied to a row are updated only while a row is focused. With no focused row they
        // keep the visibility they had the last time the menu opened.
        if (this.controlDataGrid.FocusedRow >= 0)
        {
            // Collapse All and Expand All are shown only when the focused row has no bound item.
            this.menuItem_Context_CollapseAll.Visible = this.menuItem_Context_ExpandAll.Visible = this.menuItem_Context_Separator1.Visible = (this.controlDataGrid.FocusedItem == null);

            {
                var visible = hasMail;
                this.menuItem_Context_SaveAs.Visible
                    = this.menuItem_Context_Print.Visible
                    = this.menuItem_Context_Delete.Visible
                    = this.menuItem_Context_Separator4.Visible
                    = this.menuItem_Context_Separator5.Visible
                    = this.menuItem_Context_MoveToFolder.Visible =
                    this.menuItem_Context_CopyToFolder.Visible =
                    this.menuItem_Context_Separator6.Visible = visible;
            }

            // Archive needs both a movable folder among the active mails and a focused mail.
            this.menuItem_Context_MoveToArchive.Visible = hasMovableFolders && hasMail;

            this.menuItem_Context_Separator2.Visible
                = this.menuItem_Context_Forward.Visible
                = this.menuItem_Context_Reply.Visible
                = this.menuItem_Context_ReplyAll.Visible
                = this.menuItem_Context_Separator3.Visible
                = this.menuItem_Context_ShowMailHeader.Visible =
                this.menuItem_Context_ShowMailSource.Visible =
                this.menuItem_Context_Separator7.Visible = hasMail;

            this.menuItem_Context_MarkAsRead.Visible
                = this.menuItem_Context_MarkAsUnread.Visible
                = this.menuItem_Context_Flag.Visible = hasMail;
            this.menuItem_Context_MarkAsRead.Enabled = showMarkAsReadUnread;
            this.menuItem_Context_MarkAsUnread.Enabled = hasSeen;
            // A mixed set gives Indeterminate. Example: one flagged and one unflagged mail give
            // Indeterminate, while two flagged mails give Checked.
            if (hasFlagged && hasUnflagged)
            {
                this.menuItem_Context_Flag.CheckState = CheckState.Indeterminate;
            }
            else
            {
                if (hasFlagged)
                {
                    this.menuItem_Context_Flag.CheckState = CheckState.Checked;
                }
                else
                {
                    this.menuItem_Context_Flag.CheckState = CheckState.Unchecked;
                }
            }
            if (hasPinned && hasUnpinned)
            {
                this.menuItem_Context_Pin.CheckState = CheckState.Indeterminate;
            }
            else
            {
                if (hasPinned)
                {
                    this.menuItem_Context_Pin.CheckState = CheckState.Checked;
                }
                else
                {
                    this.menuItem_Context_Pin.CheckState = CheckState.Unchecked;
                }
            }
        }

        // Tag is shown if any active non-IM item is categorizable, and its state is refreshed
        // every time the menu opens.
        this.menuItem_Context_Tag.Visible = hasCategories;
        this.menuItem_Context_Tag.RefreshState();

        // Classification needs at least one active mail and reclassification enabled on the
        // feature.
        if (hasMails && Program.MailClassificationFeature.ReclassificationEnabled)
        {
            this.menuItem_Context_Classification.Visible = true;
        }
        else
        {
            this.menuItem_Context_Classification.Visible = false;
        }
        // Snooze is hidden if there are no mails, if any mail is in spam or trash, or if any mail
        // has the Sent flag.
        this.menuItem_Context_Snooze.Visible = !hasSpamOrTrash && mailCount > 0 && !hasFocusedMail;
        this.menuItem_Context_Snooze_Unsnooze.Visible = this.menuItem_Context_Snooze_Separator2.Visible = hasEverSnoozed;

        // Watch for Reply needs at least one Sent mail and no mail in spam or trash.
        this.menuItem_Context_WatchForReply.Visible = hasFocusedMail && !hasSpamOrTrash;
        this.menuItem_Context_WatchForReply_NotifyWhenReplied.Checked = hasNotifyWhenReplied;
        // NoNotification is checked when no mail has a not-replied time. CurrentSetting is checked
        // only for a value other than DateTime.MinValue, which instead shows the already-notified
        // text below.
        this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = firstNotifyWhenNotReplied == null;
        this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = firstNotifyWhenNotReplied != null && firstNotifyWhenNotReplied != DateTime.MinValue;
        this.menuItem_Context_WatchForReply_Separator1.Visible
            = this.menuItem_Context_WatchForReply_StopWatching.Visible
            = hasNotifyWhenReplied || firstNotifyWhenNotReplied != null;
        // A non-null value implies at least one mail, so this branch runs only for exactly one
        // mail.
        if (firstNotifyWhenNotReplied != null && mailCount < 2)
        {
            // the Current Setting item can only changed if one (1) email is selected
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true;
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text = firstNotifyWhenNotReplied != DateTime.MinValue ? ((DateTime)firstNotifyWhenNotReplied).ToLocalTime().ToDayAndTimeFormatString() : i18n.Forms.WatchForNotRepliedAlreadyNotified;
        }
        else
        {
            this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = this.menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false;
        }

        // Creating a meeting, task or rule from a message needs exactly one active mail.
        this.menuItem_Context_CreateMeetingFromMessage.Visible = (mailCount == 1);
        this.menuItem_Context_CreateTaskFromMessage.Visible = (mailCount == 1);
        this.menuItem_Context_CreateRuleFromMessage.Visible = (mailCount == 1);
        this.menuItem_Context_CreateRuleFromMessage.Visible = (mailCount == 1);

        // The rule entry receives the focused mail, its account and the hosting form. FocusedMail
        // can be null when the focused row is not that mail, and the ?. then leaves the account
        // null.
        if (mailCount == 1)
        {
            this.menuItem_Context_CreateRuleFromMessage.Mail = this.FocusedMail;
            this.menuItem_Context_CreateRuleFromMessage.Account = this.FocusedMail?.GetMailAccount();
            this.menuItem_Context_CreateRuleFromMessage.ParentForm = this.FindForm();
        }

        this.menuItem_Context_Resend.Visible = allHaveFocusedMail;

        // Both AI reply entries need the AI branding feature and the user setting.
        this.menuItem_Context_Reply_ReplyWithAI.Visible = (BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence);
        this.menuItem_Context_ReplyAll_ReplyWithAI.Visible = (BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence);
    }

    /// <summary>
    /// Rebuilds the submenu on every open. It disposes the old items, finds the classification
    /// shared by the active mails, and adds one entry per classification, checking the shared one.
    /// (MailClassification)(-1) stands for mixed, so then nothing is checked.
    /// </summary>
    private void menuItem_Context_Classification_DropDownOpening(object sender, EventArgs e)
    {
        // A sender that is not a ToolStripMenuItem is ignored.
        if (!(sender is ToolStripMenuItem menu))
        {
            return;
        }

        // The old entries are disposed, not just removed, before new ones are made.
        menu.DropDownItems.ClearAndDispose();

        // mails is a deferred query, so Any, First and the loop below each enumerate ActiveItems
        // again.
        var mails = ActiveItems.OfType<MailItem>();
        if (!mails.Any())
        {
            // no mails to display for classification
            return;
        }

        // get the current classification of the top N mails in the list
        var runningClassification = mails.First().Classification;

        // Enumerate only top 1001 mails in the list
        foreach (var (mail, i) in mails.Take(1001).WithIndex())
        {
            // we don't want to cause heavy-disk usage if we encounter a huge amount of emails (1000+)
            // we just break
            if (i >= 1000)
            {
                // Index 1000 is reached only when there are more than 1000 mails. Example: 1000
                // mails with the same classification get a check, but 1001 get none.
                runningClassification = (MailClassification)(-1);
                break;
            }

            // check for inconsistency
            if (mail.Classification != runningClassification)
            {
                // The first mismatch marks the set as mixed and ends the scan.
                runningClassification = (MailClassification)(-1);
                break;
            }
        }

        // Layout is suspended while the entries are added. The -1 marker is left out of the enum
        // values, which are sorted by their natural order.
        menu.DropDown.SuspendLayout();
        // create menu items and check possible values
        foreach (var classification in ((MailClassification[])Enum.GetValues(typeof(MailClassification))).Except([(MailClassification)(-1)]).OrderBy(c => c.GetNaturalOrder()))
        {
            // Each entry keeps its classification value in Tag, and it is checked only when it
            // equals the shared classification.
            var item = new ToolStripMenuItemEx(classification.GetDisplayName())
            {
                Tag = classification,
                Checked = (runningClassification == classification),
            };
            menu.DropDownItems.Add(item);
        }
        menu.DropDown.ResumeLayout();
    }
}
