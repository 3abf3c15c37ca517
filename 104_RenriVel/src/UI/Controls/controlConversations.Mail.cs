/*
 * Turns mail conversation rows into the mail items they contain, and reacts to settings reloads,
 * display scaling, column images and row swipes in the mail view. The swipe handler and the
 * selection helper use the same method: group conversations by folder, build a ConversationIdQuery
 * from their conversation ids, and enumerate MailItems of a filtered folder created from that
 * query. A swipe is handled in two steps: RowSwipeStart maps the configured setting to an action
 * and passes it to SetSwipe, and RowSwipeActionPerformed later reads that action from the event
 * tag and runs it. ReloadSettings and Scale both set the three font fields to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RenriVel.Commands;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.Categories;
using RenriVel.UI.Folders;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Controls
{
    public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable
    {
        #region Nested Types
        protected partial class MailItemBehaviour : ItemBehaviour, IDisposable
        {
            /// <summary>
            /// Reads three mail-view settings, each defaulting to true; the group option is written
            /// straight to the parent grid rather than kept in a field.
            /// </summary>
            public override void ReloadSettings()
            {
                this.useCompactLayoutForSmallWidth = Program.Settings.GetValue("UseCompactLayoutInMailViewForSmallWidth", true);
                this.alwaysUseCompactLayout = Program.Settings.GetValue("AlwaysUseCompactLayoutInMailView", true);

                this.parentControl.DataGrid.UseGroups = Program.Settings.GetValue("UseGroupsInMailView", true);

                // The chained assignment sets all three font fields to null in one statement.
                this.messageCountFont = this.firstLineFontHighlight = this.firstLineFont = null;
            }

            /// <summary>
            /// Runs the base scaling first, then resets the fonts and reassigns every column's
            /// image, because each image is chosen for a size scaled to the parent control.
            /// </summary>
            public override void Scale()
            {
                base.Scale();
                this.messageCountFont = this.firstLineFontHighlight = this.firstLineFont = null;

                foreach (Common.UI.Controls.ControlDataGrid.DataGridColumn column in this.parentControl.DataGrid.Columns)
                {
                    this.setColumnImages(column);
                }
            }

            /// <summary>
            /// The null check and the null assignment make a second Dispose call do nothing.
            /// </summary>
            public void Dispose()
            {
                if (this.selectTimer != null)
                {
                    this.selectTimer.Dispose();
                    this.selectTimer = null;
                }
            }

            public override void OnMultilineChanged()
            {
                base.OnMultilineChanged();
                // The parent control's date settings are updated after every multiline change,
                // following the base handling.
                this.parentControl.UpdateDateSettings();
            }

            public override ItemType CategoryParentType => ItemType.Mail;

            /// <summary>
            /// Picks a header image by column name; a column whose name matches no case keeps its
            /// current image. Each image is requested at 16x16 scaled for the parent control.
            /// </summary>
            private void setColumnImages(Common.UI.Controls.ControlDataGrid.DataGridColumn column)
            {
                switch (column.Name)
                {
                    case "Attachment":
                        column.Image = MultiResImageResources.AttachmentGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        // Attachment, Encrypted, Signed and Snoozed also pass the same image to
                        // SetBindingImage, keyed by a ConversationItem property name.
                        column.SetBindingImage(nameof(ConversationItem.HasAttachments), MultiResImageResources.AttachmentGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false));
                        break;
                    case "Flag":
                        column.Image = MultiResImageResources.FlagGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        break;
                    case "Icon":
                        column.Image = MultiResImageResources.MailGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        break;
                    case "MessageCount":
                        column.Image = MultiResImageResources.MessageCount.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        break;
                    case "Encrypted":
                        column.Image = MultiResImageResources.EncryptGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        column.SetBindingImage(nameof(ConversationItem.HasEncryptedMessages), MultiResImageResources.EncryptGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false));
                        break;
                    case "Signed":
                        column.Image = MultiResImageResources.SignGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        column.SetBindingImage(nameof(ConversationItem.HasSignedMessages), MultiResImageResources.SignGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false));
                        break;
                    case "Snoozed":
                        column.Image = MultiResImageResources.ReminderGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        column.SetBindingImage(nameof(ConversationItem.EverSnoozed), MultiResImageResources.ReminderGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false));
                        break;
                    case "Account":
                        column.Image = MultiResImageResources.ContactGray.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)), false);
                        break;
                }
            }

            public override void RowSwipeActionPerformed(object sender, Common.UI.Controls.ControlDataGrid.DataGridRowSwipeActionEventArgs e)
            {
                base.RowSwipeActionPerformed(sender, e);

                IEnumerable<ConversationItem> conversationEnumerable = null;
                // A group header stands for every conversation in its data source, and a single
                // row for one conversation; any other bound object leaves the enumerable null, so
                // nothing runs.
                if (e.BoundObject is Common.UI.Controls.ControlDataGrid.DataGridGroup group)
                    conversationEnumerable = from g in @group.DataSource.Cast<ConversationItem>() select g;
                else if (e.BoundObject is ConversationItem conversation)
                    conversationEnumerable = new List<ConversationItem>() { conversation };

                if (conversationEnumerable != null)
                {
                    // Group by folder, we need to create mail collections separately for each folder
                    foreach (var folderGroup in conversationEnumerable.GroupBy(i => i.Folder))
                    {
                        // One query per folder holds the ids of all conversations in that folder,
                        // and its mail is ordered by received date.
                        var filter = new ConversationIdQuery(from i2 in folderGroup select i2.ConversationId);
                        var mailEnumerable = folderGroup.Key.CreateFilteredFolder(new QueryDefinition(filter, orderModifier: new OrderModifier(ConversationSort.ReceivedDate)), false).MailItems;

                        // Casting the tag with as yields null when it is not a RowSwipeAction, and
                        // null matches no case. The action runs once for each folder group.
                        switch (e.ActionTag as RowSwipeAction?)
                        {
                            case RowSwipeAction.Delete:
                                this.parentControl.Delete(mailEnumerable, false, false);
                                break;
                            case RowSwipeAction.Flag:
                                this.parentControl.FollowUp(mailEnumerable);
                                break;
                            case RowSwipeAction.Snooze:
                                // Snooze always targets the time returned for the Tomorrow option;
                                // the user is not asked.
                                DateTime? date = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow);
                                this.parentControl.Snooze(mailEnumerable, date);
                                break;
                            case RowSwipeAction.Archive:
                                CommonOperations.MoveToArchive(mailEnumerable);
                                break;
                            case RowSwipeAction.MoveToJunk:
                                CommonOperations.MoveMessagesToSpam(this.parentControl, mailEnumerable);
                                break;
                            case RowSwipeAction.MarkAsRead:
                                this.parentControl.MarkAsRead(mailEnumerable);
                                break;
                            case RowSwipeAction.MarkAsUnread:
                                this.parentControl.MarkAsUnread(mailEnumerable);
                                break;
                        }
                    }
                }
            }

            public override void RowSwipeStart(object sender, Common.UI.Controls.ControlDataGrid.DataGridRowSwipeEventArgs e)
            {
                // A left swipe reads MailSwipeLeftAction, defaulting to 2 (Delete), and a right
                // swipe reads MailSwipeRightAction, defaulting to 0 (Flag).
                var rowSwipeAction = e.SwipeDirection == Common.UI.Controls.ControlDataGrid.ControlDataGrid.RowSwipeDirection.Left ? Program.Settings.GetValue("MailSwipeLeftAction", 2) : Program.Settings.GetValue("MailSwipeRightAction", 0);
                var mapping = new Dictionary<int, RowSwipeAction>
                    {
                        { 0, RowSwipeAction.Flag },
                        { 1, RowSwipeAction.Archive },
                        { 2, RowSwipeAction.Delete },
                        { 3, RowSwipeAction.MoveToJunk },
                        { 4, RowSwipeAction.MarkAsRead },
                        { 5, RowSwipeAction.MarkAsUnread },
                        { 6, RowSwipeAction.Snooze }
                    };

                // A stored value outside 0 to 6 has no mapping, so SetSwipe is never called and
                // the swipe gets no action.
                if (mapping.TryGetValue(rowSwipeAction, out var action))
                {
                    object tag = null;
                    if (action == RowSwipeAction.Flag)
                    {
                        // For Flag, the tag carries the conversation's current IsFlagged state; it
                        // is false when the bound object is not a ConversationItem, such as a
                        // group header.
                        tag = (e.BoundObject as ConversationItem) != null ? (e.BoundObject as ConversationItem).IsFlagged : false;
                    }

                    this.SetSwipe(sender, e, action, tag);
                }
            }
        }
        #endregion

        /// <summary>
        /// This is an iterator, so none of its body runs until the result is enumerated, and the
        /// selection and current item are read at that point. It yields mail from one of three
        /// sources: the focused row from a context menu, all selected rows queried in this folder,
        /// or the selected rows grouped by their own folders.
        /// </summary>
        private IEnumerable<MailItem> getSelectedMailItems(QueryCondition additionalCondition = null, bool fromContextMenu = false, bool groupSelect = false, bool filterToThisFolder = false)
        {
            // Adds the optional extra condition to each conversation filter with And; with no
            // extra condition, the filter is used unchanged.
            QueryCondition withAdditionalCondition(QueryCondition condition)
            {
                return additionalCondition != null ? condition.And(additionalCondition) : condition;
            }

            var sort = this.GetCurrentSortFields()[0];
            // The current sort is kept only when its first field is subject, showAfterDate,
            // receivedDate or date. For example, a sort whose first field is something else, such
            // as sender, falls back to ShowAfterDate.
            var orderModifier = new OrderModifier(new[] { "subject", "showAfterDate", "receivedDate", "date" }.Contains(sort.Fields.FirstOrDefault()) ? sort : ConversationSort.ShowAfterDate);
            // A context menu opened on a focused row that is not selected acts only on that row's
            // conversation, not on the selection.
            if (!this.IsFocusedItemSelected && fromContextMenu)
            {
                if (this.CurrentItem == null)
                    yield break;

                // This folder is used only when filterToThisFolder is set and the folder is
                // physical or a category; otherwise the current item's own folder is used, and a
                // null folder yields nothing.
                Folder currentFolder = filterToThisFolder && this.Folder is Folder thisFolder && thisFolder.IsPhysicalOrCategory ? thisFolder : this.CurrentItem.Folder;
                if (currentFolder == null)
                    yield break;

                var filter = new ConversationIdQuery(this.CurrentItem.ConversationId);

                // Disposing the iterator early also disposes this enumerator, because the using
                // block's cleanup runs when iteration is abandoned.
                using (var enumerator = currentFolder.CreateFilteredFolder(new QueryDefinition(withAdditionalCondition(filter), orderModifier: orderModifier), false).MailItems.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        var mi = enumerator.Current;
                        yield return mi;
                    }

                yield break;
            }

            // With groupSelect set, selecting the rows under selected group headers can be refused
            // by the parent form, and in that case no mail is yielded.
            if (groupSelect && this.DataGrid.SelectRowsOfSelectedGroupHeaders() && !UI.UIUtils.AllowSelectionChangesBySelectedGroupHeaders(this.ParentForm))
                yield break;

            if (filterToThisFolder && this.Folder is Folder folder && folder.IsPhysicalOrCategory)
            {
                // All selected conversations are queried against this one folder in a single
                // query, whatever folder each conversation came from.
                var filter = new ConversationIdQuery(from i in this.SelectedItems select i.ConversationId);

                using (var enumerator = folder.CreateFilteredFolder(new QueryDefinition(withAdditionalCondition(filter), orderModifier: orderModifier), false).MailItems.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        var mi = enumerator.Current;
                        yield return mi;
                    }

                yield break;
            }

            // Otherwise the selection is split by each conversation's folder, and one query runs
            // per folder, so the mail comes out grouped by folder.
            foreach (var f in from i in this.SelectedItems group i by i.Folder)
            {
                var filter = new ConversationIdQuery(from i2 in f select i2.ConversationId);

                using (var enumerator = f.Key.CreateFilteredFolder(new QueryDefinition(withAdditionalCondition(filter), orderModifier: orderModifier), false).MailItems.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        var mi = enumerator.Current;
                        yield return mi;
                    }
            }
        }
    }
}
