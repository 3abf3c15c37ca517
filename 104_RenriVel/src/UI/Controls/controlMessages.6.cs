/*
 * Lays out mail rows in a two-line data grid and handles what those rows do. LayoutFields scans
 * the grid's columns once, in order, to give each column a role, then sets where that column's
 * content appears. ReloadSettings and Scale refresh settings-driven state and set the cached
 * first-line fonts to null. Scale also rebuilds every column image at the new scale through
 * setColumnImages. RowSwipeStart turns a per-direction integer setting into a RowSwipeAction for
 * SetSwipe, and RowSwipeActionPerformed reads an action tag from its event and applies that action
 * to the swiped mail items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Mail;
using RenriVel.Widget;

namespace RenriVel.UI.Controls
{
    public partial class controlMessages: controlMessagesNonGenericParent
    {
        protected partial class MailItemBehaviour: ItemBehaviour, IDisposable
        {
            /// <summary>
            /// Roles follow column order. The first From, To or Subject column becomes the first
            /// text line, the first Received or Sent column becomes the time, and the next From, To
            /// or Subject column becomes the second text line. For example, with Subject, From,
            /// Received: Subject is the first line, From the second, and Received the time. A third
            /// text column falls through to the Category, Account and fixed-width checks.
            /// </summary>
            public override void LayoutFields(ControlDataGrid controlDataGrid,
                DataGridRefreshMultilineContentPositionsEventArgs e)
            {
                // The three text and time roles are cleared on every layout, so a column that was
                // removed since the last layout cannot keep its role.
                firstTextColumn = null;
                timeColumn = null;
                secondTextColumn = null;

                // Fixed-width columns that take no other role are collected here and placed only
                // after all text columns are known.
                List<DataGridColumn> imageFlagColumns = new List<DataGridColumn>();
                
                foreach (DataGridColumn column in controlDataGrid.Columns)
                {
                    // Each continue lets a column hold at most one role. Because this check runs
                    // before the second-text check, the second text column is always a different
                    // column.
                    if (firstTextColumn == null &&
                        (column.Name == "From" ||
                         column.Name == "To" ||
                         column.Name == "Subject"))
                    {
                        firstTextColumn = column;
                        continue;
                    }

                    if (timeColumn == null && (column.Name == "Received" || column.Name == "Sent"))
                    {
                        timeColumn = column;
                        continue;
                    }

                    if (secondTextColumn == null &&
                        (column.Name == "From" || column.Name == "To" || column.Name == "Subject"))
                    {
                        secondTextColumn = column;
                        continue;
                    }

                    if (column.Name == "Category")
                    {
                        categoryColumn = column;
                    }
                    else if (column.Name == "Account")
                    {
                        accountColumn = column;
                    }
                    else if (column.UseFixedWidth)
                    {
                        imageFlagColumns.Add(column);
                    }
                }

                // The second-line colour is a blend of ControlText and ControlDark with factor
                // 0.3. It is shared by the second text, category and account columns.
                Color secondTextColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.3f);

                // The first constructor argument is 0 for the time, first text and Icon columns,
                // and 1 for the second text, category, account, Flag and remaining image columns.
                // The time, category, account and remaining image columns use right alignment.
                if (timeColumn != null)
                {
                    timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0,
                        new Padding(22, 10, 6, 0),
                        true, SystemColors.ControlText, TextFormatFlags.Right);
                }

                if (firstTextColumn != null)
                {
                    // The left padding adds e.HorizontalMargin, as the second text line and the
                    // Icon and Flag columns also do. The right-aligned items use a fixed left
                    // padding instead.
                    firstTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0,
                        new Padding(3 + e.HorizontalMargin, 6, 3, 0),
                        false, SystemColors.ControlText, TextFormatFlags.NoPadding);
                }

                if (secondTextColumn != null)
                {
                    secondTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 5, 0,
                        new Padding(3 + e.HorizontalMargin, 4, 30, 0),
                        false, secondTextColor, TextFormatFlags.NoPadding);
                }

                if (categoryColumn != null)
                {
                    categoryColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 2, 0,
                        new Padding(3, 2, 10, 0),
                        true, secondTextColor, TextFormatFlags.Right);
                }

                if (accountColumn != null)
                {
                    // This centres a 16-pixel item in the line and then moves it 2 pixels down.
                    // With LineHeight 20 the result is (20 - 16) / 2 + 2 = 4. With LineHeight 21,
                    // integer division also gives 4.
                    int yOffset = (e.LineHeight - 16) / 2 + 2;
                    accountColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0,
                        new Padding(3, yOffset, 8, 0),
                        true, secondTextColor, TextFormatFlags.Right);
                }

                // Image columns other than Icon and Flag get decreasing values in column order.
                // For example, Attachment, Priority, Encrypted get 4, 3 and 2.
                int imageCount = 4;
                foreach (DataGridColumn imageFlagColumn in imageFlagColumns)
                {
                    if (imageFlagColumn.Name == "Icon")
                    {
                        imageFlagColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 24,
                            new Padding(6 + e.HorizontalMargin, 8, 6, 0),
                            false, SystemColors.ControlText, TextFormatFlags.Default);
                    }
                    else if (imageFlagColumn.Name == "Flag")
                    {
                        imageFlagColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 24,
                            new Padding(6 + e.HorizontalMargin, 4, 6, 0),
                            false, SystemColors.ControlText, TextFormatFlags.Default);
                    }
                    else
                    {
                        // These columns get a position only when a second text line exists.
                        // Otherwise this method leaves their position unchanged. The counter still
                        // decreases, so a column's number depends only on its order.
                        if (secondTextColumn != null)
                        {
                            imageFlagColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1,
                                imageCount, 24,
                                new Padding(3, 5, 10, 0),
                                true, SystemColors.ControlText, TextFormatFlags.Right);
                        }

                        imageCount--;
                    }
                }
            }

            public override BaseDataObject GetDataObject(IEnumerable<MailItem> items)
            {
                // The folder comes from Folder when that is a RenriVel.Storage.Application.Folder.
                // When it is null or another type, FolderNew is used instead.
                RenriVel.Storage.Application.Folder folder =
                    (parentControl.Folder as RenriVel.Storage.Application.Folder) ?? parentControl.FolderNew;
                
                return MailDataObject.Create(items, folder);
            }

            /// <summary>
            /// Each of the three settings defaults to true when it is not stored.
            /// </summary>
            public override void ReloadSettings()
            {
                useCompactLayoutForSmallWidth =
                    Program.Settings.GetValue("UseCompactLayoutInMailViewForSmallWidth", true);

                alwaysUseCompactLayout =
                    Program.Settings.GetValue("AlwaysUseCompactLayoutInMailView", true);

                parentControl.DataGrid.UseGroups = Program.Settings.GetValue("UseGroupsInMailView", true);

                // Both font fields are set to null, which drops values built under the previous
                // settings.
                firstLineFont = firstLineFontHighlight = null;
            }

            public override void Scale()
            {
                // The base scaling runs first. After that the fonts are cleared and each column's
                // images are rebuilt at the new size.
                base.Scale();
                firstLineFont = firstLineFontHighlight = null;

                foreach (DataGridColumn c in parentControl.DataGrid.Columns)
                {
                    setColumnImages(c);
                }
            }

            /// <summary>
            /// Only selectTimer is released. Setting it to null makes a second Dispose call do
            /// nothing.
            /// </summary>
            public void Dispose()
            {
                if (selectTimer != null)
                {
                    selectTimer.Dispose();
                    selectTimer = null;
                }
            }

            public override void OnMultilineChanged()
            {
                base.OnMultilineChanged();
                // Runs after the base handling so that the parent's date settings follow the new
                // multiline state.
                parentControl.UpdateDateSettings();
            }

            /// <summary>
            /// Categories for this behaviour are treated as belonging to mail items.
            /// </summary>
            public override ItemType CategoryParentType => ItemType.Mail;

            /// <summary>
            /// Every case sets the column header image, asking for a 16x16 size scaled to the
            /// parent control. Some cases also bind a cell image to a property path. The Flag, Icon
            /// and Account columns get only a header image. A column with any other name is left as
            /// it is.
            /// </summary>
            private void setColumnImages(DataGridColumn column)
            {
                switch (column.Name)
                {
                    case "Priority":
                        column.Image = MultiResImageResources.ImportanceGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );

                        // Only MailImportance.High is a key here, so only high-importance values
                        // are given an image.
                        Dictionary<object, Bitmap> images = new Dictionary<object, Bitmap>
                        {
                            { MailImportance.High, MultiResImageResources.ImportanceGray.GetSuitableImageForSize(
                                ScaleUtils.Scale(parentControl, new Size(16, 16))
                                )
                            }
                        };

                        column.SetBindingImage("Envelope.Importance", images);
                        break;

                    case "Attachment":
                        column.Image = MultiResImageResources.AttachmentGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );

                        // The bound property and the image are passed directly, with no value map,
                        // unlike the Priority case.
                        column.SetBindingImage("HasAttachments",
                            MultiResImageResources.AttachmentGray.GetSuitableImageForSize(
                                ScaleUtils.Scale(parentControl, new Size(16, 16))
                            )
                        );
                        break;

                    case "Flag":
                        column.Image = MultiResImageResources.FlagGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );
                        break;

                    case "Icon":
                        column.Image = MultiResImageResources.MailGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );
                        break;

                    case "Encrypted":
                        column.Image = MultiResImageResources.EncryptGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );

                        column.SetBindingImage("IsEncrypted",
                            MultiResImageResources.EncryptGray.GetSuitableImageForSize(
                                ScaleUtils.Scale(parentControl, new Size(16, 16))
                            )
                        );
                        break;

                    case "Signed":
                        column.Image = MultiResImageResources.SignGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );

                        column.SetBindingImage("IsSigned",
                            MultiResImageResources.SignGray.GetSuitableImageForSize(
                                ScaleUtils.Scale(parentControl, new Size(16, 16))
                            )
                        );
                        break;
                        
                    case "Snoozed":
                        column.Image = MultiResImageResources.ReminderGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );

                        column.SetBindingImage("EverSnoozed",
                            MultiResImageResources.ReminderGray.GetSuitableImageForSize(
                                ScaleUtils.Scale(parentControl, new Size(16, 16))
                            )
                        );
                        break;

                    case "Account":
                        column.Image = MultiResImageResources.ContactGray.GetSuitableImageForSize(
                            ScaleUtils.Scale(parentControl, new Size(16, 16))
                        );
                        break;
                }
            }

            public override void RowSwipeActionPerformed(object sender, DataGridRowSwipeActionEventArgs e)
            {
                // The base handling runs before the items are collected and the action is applied.
                base.RowSwipeActionPerformed(sender, e);

                IEnumerable<MailItem> items = null;

                if (e.BoundObject is DataGridGroup)
                {
                    // For a group row, every item in the group's DataSource is acted on. Cast
                    // throws if any element is not a MailItem.
                    items = ((DataGridGroup)e.BoundObject).DataSource.Cast<MailItem>();
                }
                else if (e.BoundObject is MailItem)
                {
                    // A single mail row is wrapped in a one-item list so every action takes the
                    // same input shape. Any other bound object leaves items null, and nothing
                    // happens.
                    items = new List<MailItem> { (MailItem)e.BoundObject };
                }
                
                if (items != null)
                {
                    // The nullable cast has a value only when the tag is a boxed RowSwipeAction.
                    // Any other tag means no action is taken.
                    RowSwipeAction? action = e.ActionTag as RowSwipeAction?;

                    if (action.HasValue)
                    {
                        switch (action.Value)
                        {
                            case RowSwipeAction.Delete:
                                parentControl.Delete(items);
                                break;

                            case RowSwipeAction.Flag:
                                parentControl.FollowUp(items);
                                break;

                            case RowSwipeAction.Archive:
                                CommonOperations.MoveToArchive(items);
                                break;

                            case RowSwipeAction.MoveToJunk:
                                CommonOperations.MoveMessagesToSpam(parentControl, items);
                                break;

                            case RowSwipeAction.MarkAsRead:
                                parentControl.MarkAsRead(items);
                                break;

                            case RowSwipeAction.MarkAsUnread:
                                parentControl.MarkAsUnread(items);
                                break;

                            case RowSwipeAction.Snooze:
                                // A snooze from a swipe always uses the Tomorrow option.
                                DateTime? time = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow);
                                parentControl.Snooze(items, time);
                                break;
                        }
                    }
                }
            }

            public override void RowSwipeStart(object sender, DataGridRowSwipeEventArgs e)
            {
                // When no value is stored, a left swipe uses 2 (Delete) and a right swipe uses 0
                // (Flag).
                int settingValue = (e.SwipeDirection == ControlDataGrid.RowSwipeDirection.Left) ?
                    Program.Settings.GetValue("MailSwipeLeftAction", 2) :
                    Program.Settings.GetValue("MailSwipeRightAction", 0);

                Dictionary<int, RowSwipeAction> settingMapping = 
                    new Dictionary<int, RowSwipeAction>
                    {
                        { 0, RowSwipeAction.Flag },
                        { 1, RowSwipeAction.Archive },
                        { 2, RowSwipeAction.Delete },
                        { 3, RowSwipeAction.MoveToJunk },
                        { 4, RowSwipeAction.MarkAsRead },
                        { 5, RowSwipeAction.MarkAsUnread },
                        { 6, RowSwipeAction.Snooze }
                    };

                RowSwipeAction action;

                // A stored value outside 0 to 6, such as 7 or -1, has no mapping, so SetSwipe is
                // not called for that swipe.
                if (settingMapping.TryGetValue(settingValue, out action))
                {
                    object data = null;

                    // A Flag swipe carries the row's current flagged state. For a group row or any
                    // non-mail object, item is null and the state is false.
                    if (action == RowSwipeAction.Flag)
                    {
                        MailItem item = e.BoundObject as MailItem;
                        data = item?.Flagged ?? false;
                    }
                    
                    SetSwipe(sender, e, action, data);
                }
            }
        }
    }

    /// <summary>
    /// A non-generic class between controlMessages and the generic list control, closed over
    /// MailItem and MailItemCollection. It adds no members of its own.
    /// </summary>
    public class controlMessagesNonGenericParent: controlCategorizableItemList<MailItem, MailItemCollection>
    {
    }
}
