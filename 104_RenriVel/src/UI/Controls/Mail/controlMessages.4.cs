/*
 * Adapts mail items to the message data grid. It builds the mail-specific columns and supplies
 * their cell text, images, sort fields and group titles. Any column it does not handle falls
 * through to the generic message behaviour it derives from. Selection, open and refresh events are
 * passed back to the owning messages control, which raises its changing and changed events around
 * the refresh of its detail pane. Sender and recipient text depends on the contact-name setting,
 * and the trash column is added after every column refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Contact;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using MailSort = RenriVel.Storage.Mail.Query.MailSort;
using RenriVel.Storage.Query;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using GroupInterval = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupInterval;

namespace RenriVel.UI.Controls.Mail
{
    public partial class controlMessages : controlMessagesNonGenericParent, IControlWithPopup
    {
        protected partial class MailItemBehaviour : MessageItemBehaviour<MailItem, MailItem>
        {
            /// <summary>
            /// Builds the columns that need mail-specific layout or binding. The default branch
            /// returns straight away, so a column created there never passes through
            /// SetColumnImages below. The Icon branch also starts from the base column but does
            /// reach SetColumnImages.
            /// </summary>
            public override DataGridColumn CreateDataGridColumn(string name)
            {
                DataGridColumn column;

                switch (name)
                {
                    case PriorityColumnName:
                        // A fixed 24-pixel, image-only, non-selectable column. With ExactValues
                        // grouping, the intervals label the values 0 and 1 as Low and Normal. The
                        // third interval has no value and carries the High label.
                        column = new DataGridColumn(name, UI_base.Priority, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true,

                            GroupIntervals = new List<GroupInterval>()
                            {
                                new GroupInterval(0L, global::RenriVel.Resources.UI.Controls_base.Low),
                                new GroupInterval(1L, global::RenriVel.Resources.UI.Controls_base.Normal),
                                new GroupInterval(null, global::RenriVel.Resources.UI.Controls_base.High),
                            },
                            GroupTextType = DataGridGroupTextType.ExactValues,

                            UseLetterLookup = false
                        };
                        break;

                    case SizeColumnName:
                        // Right-aligned because sizes are numeric text. Groups use the shared size
                        // intervals rather than exact values.
                        column = new DataGridColumn(name, UI_base.Size, 70)
                        {
                            ContentHorizontalAlign = HorizontalAlignment.Right,
                            GroupIntervals = DataGridGroup.GetGroupIntervalsForSize(),
                            GroupTextType = DataGridGroupTextType.Intervals,
                            UseCustomBinding = true,
                            UseLetterLookup = false
                        };
                        // Binds the column to MailItem.Size so that grouping and custom binding
                        // work on the raw number. The displayed text comes separately from
                        // GetCellText through BaseTextHelpers.SizeToString.
                        column.SetBinding<MailItem>(item => item.Size, null);
                        break;

                    case FolderColumnName:
                        // Custom binding is declared but no binding is set here. The cell text
                        // comes from GetCellText as DisplayFolderName, and group headers come from
                        // NeedGroupTitle as Folder.DisplayPath.
                        column = new DataGridColumn(name, UI_base.Folder, 150)
                        {
                            UseCustomBinding = true,
                            GroupTextType = DataGridGroupTextType.FromToString,
                            UseLetterLookup = true
                        };
                        break;

                    case IconColumnName:
                        // Reuses the base icon column but binds its image to the mail's
                        // ActionFlags.
                        column = base.CreateDataGridColumn(name);
                        column.SetBindingImage<MailItem>(item => item.ActionFlags);
                        break;

                    case FromColumnName:
                        column = new DataGridColumn(name, UI_base.From, 150) { UseLetterLookup = true };
                        break;

                    case ToColumnName:
                        column = new DataGridColumn(name, UI_base.To, 150) { UseLetterLookup = true };
                        break;

                    default:
                        return base.CreateDataGridColumn(name);
                }

                // Applied only to columns created inside the switch, because the default branch
                // has already returned.
                SetColumnImages(column);

                return column;
            }

            /// <summary>
            /// Runs after the column set has been rebuilt. The trash column is appended only when
            /// ShowTrash returns true.
            /// </summary>
            public override void AfterColumnsRefreshed()
            {
                if (ShowTrash())
                {
                    var trashColumn = CreateDataGridColumn(TrashColumnName);
                    // Binding images are turned off when the grid is in multi-line mode and on
                    // otherwise.
                    trashColumn.UseBindingImages = !parentItemList.DataGrid.MultiLine;

                    parentItemList.DataGrid.Columns.Add(trashColumn);
                }
            }

            /// <summary>
            /// Returns null for anything that is not a MailItem. GetItemFlaggedAndIcon treats a
            /// non-null result as meaning unread.
            /// </summary>
            protected override Image GetUnreadIcon(object boundObject, Size size)
            {
                if (boundObject is MailItem mail)
                {
                    // The icon is tinted with the grid image tint colour of the theme that is
                    // active for the parent list.
                    var theme = Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(parentItemList);

                    return CommonOperations.GetMailIcon(this, mail, size, theme.MainFormGridImageTintColor);
                }

                return null;
            }

            /// <summary>
            /// Only the Account column gets special treatment: it shows the account avatar at the
            /// scaled16 size. Every other column goes to the object overload.
            /// </summary>
            public override Image GetCellImage(
                int rowIndex,
                DataGridColumn column,
                MailItem mail)
            {
                if (column.Name == AccountColumnName)
                {
                    return mail.GetAccountAvatar(scaled16);
                }

                // The cast to object selects the other overload, so this call does not recurse
                // into this method.
                return GetCellImage(rowIndex, column, (object)mail);
            }

            /// <summary>
            /// Picks the name shown for one address. When ShowNameFromContact is on and a matching
            /// contact has a non-null BaseCaption, that caption wins. A missing contact, a null
            /// caption, or the setting being off all fall back to the address's own short form.
            /// </summary>
            private string ToShortString(MailAddress email)
            {
                if (Program.Settings.ShowNameFromContact)
                {
                    var contact = GetContact(email);

                    if (contact?.BaseCaption is { } contactBaseCaption)
                    {
                        return contactBaseCaption;
                    }
                }

                return email.ToShortString();
            }

            private string ToShortString(MailAddressCollection emails)
            {
                // Joins every address with ", ". An empty collection yields an empty string.
                return string.Join(", ", emails.Select(e => ToShortString(e)));
            }

            public override string GetCellText(
                int rowIndex,
                DataGridColumn column,
                MailItem mail)
            {
                switch (column.Name)
                {
                    case IconColumnName:
                        // With no action flags the cell reads the localized "Unread" label.
                        // Otherwise it shows the flags value's ToString text.
                        return mail.ActionFlags == MailFlags.None ?
                            global::RenriVel.Resources.UI.Controls_base.Unread :
                            mail.ActionFlags.ToString();

                    case FromColumnName:
                        return ToShortString(mail.Envelope.From);

                    case ToColumnName:
                        return ToShortString(mail.Envelope.To);

                    case AccountNameColumnName:
                        return mail.GetAccountName();

                    case SizeColumnName:
                        return BaseTextHelpers.SizeToString(mail.Size);

                    // Builds the Sent text in three steps: the origination date, a delayed-send
                    // wrapper, and a reply note. The text is discarded for pinned mail.
                    case SentColumnName:
                        var text = parentItemList.DataGrid.GetDateTimeCellText(column, mail.Envelope.OriginationDate);

                        // Both sides are compared in UTC, so the local offset does not matter. A
                        // date equal to or later than now counts as a delayed send. For example, a
                        // mail dated one hour ahead is shown through the SendingDelayedTo format.
                        if (mail.Envelope.OriginationDate.ToUniversalTime() >= DateTime.UtcNow)
                        {
                            text = string.Format(UI_base.SendingDelayedTo, text);
                        }

                        // A reply time is appended only when NotifyWhenReplied has a value and
                        // that value is later than DateTime.MinValue.
                        if (mail.NotifyWhenReplied.HasValue)
                        {
                            if (mail.NotifyWhenReplied.Value > DateTime.MinValue)
                            {
                                text += ", " + UI_base.Replied + " " + parentItemList.DataGrid.GetDateTimeCellText(column, mail.NotifyWhenReplied.Value);
                            }
                        }

                        // Pinned mail gets an empty Sent cell, even though the text was already
                        // computed above.
                        if (mail.IsPinned)
                        {
                            return string.Empty;
                        }

                        return text;

                    case ClassificationColumnName:
                       return mail.Classification.GetDisplayName();

                    case FolderColumnName:
                        return mail.DisplayFolderName;

                    // The Received column shows ShowAfterDate, not the delivery date, and is empty
                    // for pinned mail.
                    case ReceivedColumnName:
                        if (mail.IsPinned)
                        {
                            return string.Empty;
                        }

                        return parentItemList.DataGrid.GetDateTimeCellText(column, mail.ShowAfterDate);

                    default:
                        return base.GetCellText(rowIndex, column, mail);
                }
            }

            /// <summary>
            /// Maps a column name to the storage sort field used for that column. Any name not
            /// listed falls through to ShowAfterDate, the same date the Received column displays.
            /// </summary>
            public override SortField GetSortField(string columnName)
            {
                // The avatar column has no sort of its own. It sorts by sender when the column
                // configuration contains a From column, and by recipient otherwise.
                if (columnName == AvatarColumnName)
                {
                    if (parentItemList.ColumnConfig.Columns.Any(c => c.Name == FromColumnName))
                    {
                        columnName = FromColumnName;
                    }
                    else
                    {
                        columnName = ToColumnName;
                    }
                }

                switch (columnName)
                {
                    case FromColumnName:
                        return MailSort.From;
                    
                    case ToColumnName:
                        return MailSort.To;
                    
                    case SubjectColumnName:
                        return MailSort.Subject;
                    
                    case AccountColumnName:
                    case AccountNameColumnName:
                        // The sort key is the account's localized name. When no account matches
                        // the id, the id itself is used, and a null id becomes an empty string.
                        return MailSort.GetAccountSort(a =>
                            Program.AccountManager.GetAccountById(a)?.Configuration.GetLocalizedAccountName() ?? a ?? string.Empty);
                    
                    case PriorityColumnName:
                        return MailSort.Importance;
                    
                    case AttachmentColumnName:
                        return MailSort.HasAttachments;

                    case EncryptedColumnName:
                        return MailSort.IsEncrypted;

                    case SignedColumnName:
                        return MailSort.IsSigned;

                    case FlagColumnName:
                        return MailSort.Flagged;
                    
                    case SizeColumnName:
                        return MailSort.Size;
                    
                    case SentColumnName:
                        return MailSort.OriginationDate;
                    
                    case FolderColumnName:
                        return MailSort.Folder;
                    
                    case IconColumnName:
                        return MailSort.HasBeenRead;

                    case SnoozedColumnName:
                        return MailSort.EverSnoozed;

                    case CATEGORY_COLUMN_NAME:
                        // Sorts by category names localized through the categories helper, so the
                        // order follows the displayed names.
                        return MailSort.GetCategorySort(global::RenriVel.UI.Categories.CommonOperations.LocalizeCategoryName);
                    
                    case DeliveredColumnName:
                        return MailSort.ReceivedDate;

                    case TrackingPixelColumnName:
                        return MailSort.TrackingPixel;

                    case NoteColumnName:
                        return MailSort.Notes;
                    
                    case SyncStateColumnName:
                        return MailSort.SyncState;

                    case PreviewColumnName:
                        return MailSort.Preview;

                    case ClassificationColumnName:
                        return MailSort.Classification;

                    default:
                        return MailSort.ShowAfterDate;
                }
            }

            /// <summary>
            /// Supplies header text for grouped views from the first item of the group, because
            /// every item in a group shares the grouping value. EnsureNotNull is applied to that
            /// first item before the cast. Columns not listed leave e.Text unchanged.
            /// </summary>
            public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
            {
                switch (e.Column.Name)
                {
                    case CATEGORY_COLUMN_NAME:
                        // Passes null as the second argument when building the category display
                        // names.
                        e.Text = global::RenriVel.UI.Categories.CommonOperations.GetCategoryDisplayNames((MailItem)e.Group[0].EnsureNotNull(), null);
                        break;

                    case FolderColumnName:
                        e.Text = ((MailItem)e.Group[0].EnsureNotNull()).Folder.DisplayPath;
                        break;

                    case AccountColumnName:
                    case AccountNameColumnName:
                        e.Text = ((MailItem)e.Group[0].EnsureNotNull()).GetAccountName();
                        break;
                }
            }

            /// <summary>
            /// Delegates to ColumnUtils, which decides from the active sort fields.
            /// </summary>
            public override bool ShouldSelectFirst(SortField[] sortFields)
            {
                return ColumnUtils.MailShouldSelectFirst(sortFields);
            }

            /// <summary>
            /// Delegates to ColumnUtils, which decides from the active sort fields whether the
            /// pinned group goes at the end.
            /// </summary>
            public override bool IsPinnedGroupAtEnd(SortField[] sortFields)
            {
                return ColumnUtils.MailPinnedGroupAtEnd(sortFields);
            }

            /// <summary>
            /// Reads the setting on every call, so a change takes effect without rebuilding the
            /// list.
            /// </summary>
            public override bool ShouldSelectRow()
            {
                return Program.Settings.SelectFirstMessageInList;
            }

            public override void OnOpen(object sender, EventArgs e)
            {
                // Opens the current message through the control's open action, passing false.
                messagesControl.PerformOpenAction(false);
            }

            /// <summary>
            /// Re-enables automatic mark-as-read on the bound detail view if there is one. This
            /// happens before base.OnSelect runs, so anything the base handling triggers on that
            /// view already sees the flag set.
            /// </summary>
            public override void OnSelect(object sender, EventArgs e)
            {
                if (messagesControl.BoundMessageDetail is { } messageDetail)
                {
                    messageDetail.AllowAutoMarkAsRead = true;
                }

                base.OnSelect(sender, e);
            }

            /// <summary>
            /// The order matters: the changing event, then the detail refresh with CurrentMessage,
            /// then the changed event. Handlers of SelectedMessageChanged therefore see the detail
            /// already refreshed. Both events use this behaviour, not the control, as the sender.
            /// </summary>
            protected override void UpdateSelectedItem()
            {
                messagesControl.SelectedMessageChanging?.Invoke(this, EventArgs.Empty);

                messagesControl.messageDetail?.Refresh(messagesControl.CurrentMessage);

                messagesControl.SelectedMessageChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// The flagged value comes from Flagged. The unread value comes from whether
            /// GetUnreadIcon returns an icon at scaled16, not from IsUnread, which IsItemUnread
            /// uses instead. Anything that is not a MailItem reports both as false.
            /// </summary>
            protected override void GetItemFlaggedAndIcon(
                object item,
                out bool flagged, out bool unread)
            {
                if (item is MailItem mail)
                {
                    flagged = mail.Flagged;
                    unread = GetUnreadIcon(item, scaled16) != null;
                }
                else
                {
                    flagged = unread = false;
                }
            }

            protected override bool IsItemUnread(object item)
            {
                return item is MailItem mail && mail.IsUnread;
            }

            /// <summary>
            /// Chooses whose address represents the row. Sent or forwarded mail shows its first To
            /// recipient and falls back to From when the To list is empty. Other mail shows From,
            /// and non-mail objects give null.
            /// </summary>
            protected override MailAddress GetEmail(object boundObject)
            {
                if (boundObject is MailItem mail)
                {
                    if (mail.Flags.HasFlag(MailFlags.Sent) ||
                        mail.Flags.HasFlag(MailFlags.Forwarded))
                    {
                        return mail.Envelope.To.FirstOrDefault() ?? mail.Envelope.From;
                    }
                    else
                    {
                        return mail.Envelope.From;
                    }
                }

                return null;
            }

            /// <summary>
            /// When the refreshed items include the mail shown in the detail pane (compared with
            /// ==), that pane's envelope is refreshed. The loop stops after the first match.
            /// </summary>
            public override void OnRefreshItems(object sender, NotifyCollectionChangedEventArgs<MailItem> e)
            {
                if (e.NewItems is { } items)
                {
                    foreach (var item in items)
                    {
                        if (messagesControl.messageDetail?.CurrentMail == item)
                        {
                            messagesControl.messageDetail.RefreshEnvelope();
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// A column counts as the time column only if it is the same object as timeColumn.
            /// </summary>
            protected override bool IsTimeColumn(DataGridColumn column)
            {
                return column == timeColumn;
            }
        }
    }
}
