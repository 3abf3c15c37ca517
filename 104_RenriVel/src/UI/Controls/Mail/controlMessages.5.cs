/*
 * Lays out and drives the mail rows of the message grid when the list is shown in multi-line form.
 * LayoutFields walks the grid's columns once, matching them by name into role fields shared across
 * the behaviour, such as first text, time, preview, folder and trash. It then gives each matched
 * column a DataGridMultiLineContentPosition built from margins derived from row height, line
 * height and the preview line count. The other overrides convert selected rows into a drag data
 * object, reload the grouping setting, and rebuild column images when the scale or theme changes.
 * They also map swipe gestures to mail operations and supply search words to highlight. Scale must
 * set scaled16 before column images are built, because the priority column's images are sized from
 * it.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Import;
using RenriVel.Mail;
using RenriVel.Common.UI.Themes;
using System.IO;
using RenriVel.Security;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Reminders;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using System.Text.Json;
using RenriVel.Protocols.CloudStorage;
using System.Drawing.Drawing2D;
using RenriVel.Attachments;
using RenriVel.Protocols.AI;
using System.Text.Json.Serialization;
using RenriVel.Abstractions;
using RenriVel.AI;
using RenriVel.Categories;
using RenriVel.ErrorReporter;
using RenriVel.Import.Thunderbird;
using RenriVel.UI.Controls;
using MimeKit;
using Org.BouncyCastle.Ocsp;
using Serilog;
using ListViewGroup = System.Windows.Forms.ListViewGroup;
using Microsoft.VisualStudio.Threading;

namespace RenriVel.UI.Controls.Mail
{
    /// <summary>
    /// Non-generic type with no members of its own, deriving from
    /// controlCategorizableItemList&lt;MailItem&gt;; controlMessages derives from it.
    /// </summary>
    public class controlMessagesNonGenericParent : controlCategorizableItemList<MailItem>
    {
    }
    public partial class controlMessages : controlMessagesNonGenericParent, IControlWithPopup
    {
        protected partial class MailItemBehaviour : MessageItemBehaviour<MailItem, MailItem>
        {
            /// <summary>
            /// Recomputes every column's multi-line placement from the grid's current columns and
            /// settings; columns that get no role here keep a null position.
            /// </summary>
            public override void LayoutFields(ControlDataGrid controlDataGrid, DataGridRefreshMultilineContentPositionsEventArgs e)
            {
                // Clears positions on the columns chosen by the previous layout, so a column that
                // loses its role this time is not drawn at a stale spot.
                foreach (var column in new[] { firstTextColumn, timeColumn, secondTextColumn, thirdTextColumn, avatarColumn, trashColumn, folderColumn, rsvpColumn })
                {
                    if (column != null)
                    {
                        column.MultiLineContentPosition = null;
                    }
                }
                bool hasFolder = false;

                // Reset so the first-match tests in the loop below start fresh on each layout
                // pass.
                firstTextColumn = null;
                timeColumn = null;
                secondTextColumn = null;
                thirdTextColumn = null;
                avatarColumn = null;
                trashColumn = null;
                folderColumn = null;
                rsvpColumn = null;

                List<DataGridColumn> extraColumns = new List<DataGridColumn>();

                foreach (var column in controlDataGrid.Columns)
                {
                    // Grid order decides roles: the first From/To/Subject column becomes the first
                    // text and the next one becomes the second text. A third such column matches
                    // no later name and lands in extraColumns only if it has a fixed width.
                    if (firstTextColumn == null && (column.Name == FromColumnName || column.Name == ToColumnName || column.Name == SubjectColumnName))
                    {
                        firstTextColumn = column;
                    }
                    else if (timeColumn == null && (column.Name == ReceivedColumnName || column.Name == SentColumnName))
                    {
                        // Only the first Received or Sent column is used for the time slot.
                        timeColumn = column;
                    }
                    else if (secondTextColumn == null && (column.Name == FromColumnName || column.Name == ToColumnName || column.Name == SubjectColumnName))
                    {
                        secondTextColumn = column;
                    }
                    else if (column.Name == CATEGORY_COLUMN_NAME)
                    {
                        categoryColumn = column;
                    }
                    else if (column.Name == AccountColumnName)
                    {
                        accountColumn = column;
                    }
                    else if (column.Name == AvatarColumnName && ShowAvatar)
                    {
                        // When ShowAvatar is off, the avatar column skips this branch and can
                        // still be collected as an extra fixed-width column.
                        avatarColumn = column;
                    }
                    else if (column.Name == PreviewColumnName && PreviewMaxNumberOfLines > 0)
                    {
                        // The preview column only takes the third text role when at least one
                        // preview line is allowed.
                        thirdTextColumn = column;
                    }
                    else if (column.Name == TrashColumnName && ShowTrash())
                    {
                        trashColumn = column;
                    }
                    else if (column.Name == FolderColumnName)
                    {
                        folderColumn = column;
                    }
                    else if (column.Name == RsvpColumnName)
                    {
                        rsvpColumn = column;
                    }
                    else if (column.Name == PinColumnName)
                    {
                        pinColumn = column;
                    }
                    else if (column.UseFixedWidth)
                    {

                        // Fixed-width columns with no named role are gathered in grid order; the
                        // icon column is also remembered so it can be placed on its own later.
                        if (column.Name == IconColumnName)
                        {
                            iconColumn = column;
                        }

                        extraColumns.Add(column);
                    }
                }

                if (folderColumn != null)
                {
                    // In the Sent folder the folder column is dropped from the layout.
                    if (parentItemList.Folder is Folder folder && folder.SpecialType == SpecialFolderType.Sent)
                    {
                        folderColumn = null;
                    }
                }

                // Folder text is only laid out together with a preview, so both must be present.
                hasFolder = (thirdTextColumn != null) && (folderColumn != null);

                var scale = ScaleUtils.GetScaleFactor(parentItemList);

                // Width kept free on the right for the trash glyph; zero when there is no trash
                // column.
                int trashReservedWidth = trashColumn == null ? 0 : GetPreferredWidthForTrash();

                // Two extra pixels of spacing between lines are used only when there is no
                // preview.
                int firstColumnMargin = thirdTextColumn != null ? 0 : 2;
                int extraMargin = 0;
                // Centres the text block vertically in the row. For example, with row height 72,
                // line height 16, two preview lines and font height 15 at scale 1, the preview
                // takes 16 + 15 = 31, so (72 - 32 - 31) / 2 = 4. Without a preview, row height 40
                // gives (40 - 32 - 2) / 2 = 3. The result is never below zero.
                int topMargin = Math.Max(extraMargin, (parentItemList.DataGrid.CurrentRowHeightUnscaled - 2 * e.LineHeight - (PreviewMaxNumberOfLines > 0 ? (e.LineHeight + (PreviewMaxNumberOfLines - 1) * (int)Math.Round(parentItemList.DataGrid.Font.Height / scale.Height)) : 0) - (thirdTextColumn != null ? 0 : firstColumnMargin)) / 2);
                // Shifts second-line items so they centre against a 16-pixel glyph when a preview
                // exists; line height 20 gives (20 - 16) / 2 = 2.
                int secondTextColumnBreathingRoom = thirdTextColumn == null ? 0 : Math.Max(0, e.LineHeight - 16) / 2;
                int avatarMargin = 6;
                int leftColumnPad = 16 + avatarMargin;

                bool extraColumnHidden = false;
                bool hasIconColumn = false;

                // Starts at the extra-column count minus one and drops by one for each extra
                // column positioned below. The icon and flag columns skip the decrement. For
                // [Icon, Attachment, Flag] it starts at 2, so Attachment gets 2.
                var reservedWidth = extraColumns.Count - 2 + 1;

                foreach (var column in extraColumns)
                {
                    // The icon column is positioned separately after this loop.
                    if (column.Name == IconColumnName)
                    {
                        hasIconColumn = true;
                        continue;
                    }

                    if (column.Name == FlagColumnName)
                    {
                        column.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                            1,
                            0,
                            16,
                            new Padding(
                                6 + e.HorizontalMargin,
                                avatarColumn == null ? 4 : 0,
                                6,
                                0));
                        extraColumnHidden = true;
                        continue;
                    }

                    // Other extra columns are placed only when a second text column exists. They
                    // sit on the folder line when hasFolder is true, and only then does their
                    // right padding include the trash width.
                    if (secondTextColumn != null)
                    {
                        column.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                            hasFolder ? 2 : 1,
                            reservedWidth,
                            16,
                            new Padding(
                                3,
                                topMargin + firstColumnMargin + (hasFolder ? 0 : secondTextColumnBreathingRoom),
                                10 +
                                (hasFolder
                                    ? trashReservedWidth
                                    : 0),
                                0),
                            true,
                            SystemColors.ControlText,
                            TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
                    }

                    reservedWidth--;
                }

                // Zero when no avatar is shown, so later left paddings do not reserve avatar
                // space.
                int avatarColumnSize = avatarColumn == null ? 0 : CurrentAvatarColumnSize;

                // Secondary colour used for the second text, account, trash, category and preview.
                var grayTextColor =
                    ColorMixer.Mix(
                        SystemColors.ControlText,
                        SystemColors.ControlDark,
                        0.3f);

                const TextFormatFlags trailingEllipsis = TextFormatFlags.EndEllipsis | TextFormatFlags.Left;
                const TextFormatFlags pathEllipsisWithPrefix =
                    TextFormatFlags.PathEllipsis;

                // The icon drops by one multi-line line height unless the flag column took its
                // place.
                if (iconColumn != null)
                {
                    iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        0,
                        0,
                        16,
                        new Padding(
                            6 + e.HorizontalMargin,
                            (avatarColumn == null ? 8 : 2) + (extraColumnHidden ? 0 : parentItemList.DataGrid.MultilineLineHeight),
                            6,
                            0));
                }

                if (timeColumn != null)
                {
                    timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        0,
                        1,
                        0,
                        new Padding(
                            22,
                            Math.Max(0, topMargin - 2),
                            6 + trashReservedWidth,
                            0),
                        true,
                        SystemColors.ControlText,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.Right);
                }

                pinColumn?.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                    0,
                    2,
                    0,
                    new Padding(
                        13 + trashReservedWidth,
                        topMargin + firstColumnMargin + secondTextColumnBreathingRoom,
                        10 + trashReservedWidth,
                        0),
                    true,
                    SystemColors.ControlText,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.Right);

                // The avatar's left padding depends on the icon and flag: 6 plus the margin when
                // neither is present, the margin alone when there is an icon, and the margin plus
                // leftColumnPad when only the flag is present.
                if (avatarColumn != null)
                {
                    avatarColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        0,
                        3,
                        avatarColumnSize,
                        new Padding(
                            (!extraColumnHidden && !hasIconColumn ? 6 : 0) + e.HorizontalMargin + (extraColumnHidden && !hasIconColumn ? leftColumnPad : 0),
                            6,
                            0,
                            0),
                        false,
                        controlDataGrid.ForeColor,
                        pathEllipsisWithPrefix);
                }

                // With HorizontalMargin 4, the left padding is 32 when only the flag is present,
                // 10 when there is an icon, and 16 when neither is present.
                if (firstTextColumn != null)
                {
                    firstTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        0,
                        4,
                        0,
                        new Padding(
                            6 + e.HorizontalMargin + (extraColumnHidden && !hasIconColumn ? leftColumnPad : (extraColumnHidden || hasIconColumn) ? 0 : avatarMargin),
                            topMargin,
                            3,
                            0),
                        false,
                        SystemColors.ControlText,
                        pathEllipsisWithPrefix | TextFormatFlags.SingleLine);
                }
                // The second text starts after the avatar. Its second argument is 5 when a folder
                // line exists and the extra-column count otherwise. It wraps words only when a
                // preview is shown.
                if (secondTextColumn != null)
                {
                    secondTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        1,
                        !hasFolder ? extraColumns.Count : 5,
                        0,
                        new Padding(
                            6 + e.HorizontalMargin + avatarColumnSize + ((hasIconColumn && !extraColumnHidden) ? leftColumnPad : (extraColumnHidden || hasIconColumn) ? 0 : avatarMargin),
                            topMargin + firstColumnMargin,
                            15,
                            0),
                        false,
                        grayTextColor,
                        thirdTextColumn == null ? trailingEllipsis : TextFormatFlags.WordBreak | trailingEllipsis);
                }

                if (accountColumn != null)
                {
                    accountColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        1,
                        1,
                        0,
                        new Padding(
                            3,
                            topMargin + firstColumnMargin + secondTextColumnBreathingRoom,
                            10,
                            0),
                        true,
                        grayTextColor,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
                }

                // Top padding centres the 16-pixel trash glyph in the line; line height 20 adds
                // (20 - 16) / 2 + 2 = 4.
                if (trashColumn != null)
                {
                    trashColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        1,
                        0,
                        0,
                        new Padding(
                            0,
                            topMargin + firstColumnMargin + ((e.LineHeight - 16) / 2) + 2,
                            2,
                            0),
                        true,
                        grayTextColor,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.Right);
                }

                // Shared left indent for the category and preview. With margin 4, avatar 32 and no
                // flag or icon: 6 + 4 + 32 + 6 = 48.
                int categoryColumnPadding = (6 + e.HorizontalMargin + avatarColumnSize) +
                                            ((extraColumnHidden || hasIconColumn ? leftColumnPad : avatarMargin));

                if (categoryColumn != null)
                {
                    if (thirdTextColumn != null && PreviewMaxNumberOfLines > 0)
                    {
                        categoryColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                            2,
                            0,
                            0,
                            new Padding(
                                categoryColumnPadding,
                                topMargin + firstColumnMargin,
                                7,
                                0),
                            true,
                            grayTextColor,
                            TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter);
                    }
                    else
                    {
                        categoryColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                            1,
                            4,
                            0,
                            new Padding(
                                3,
                                topMargin + firstColumnMargin,
                                10,
                                0),
                            true,
                            grayTextColor,
                            TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
                    }
                }

                // RSVP and folder placement happen only when a preview exists, so without one
                // those columns keep a null position.
                if (thirdTextColumn != null)
                {
                    if (rsvpColumn != null)
                    {
                        if (folderColumn != null)
                        {
                            rsvpColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                                1,
                                3,
                                0,
                                new Padding(
                                    3,
                                    topMargin + firstColumnMargin,
                                    trashReservedWidth,
                                    0),
                                true,
                                SystemColors.ControlText,
                                TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
                        }
                        else
                        {
                            rsvpColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                                2,
                                2,
                                0,
                                new Padding(
                                    3,
                                    topMargin + firstColumnMargin,
                                    8 + trashReservedWidth + 4,
                                    0),
                                true,
                                SystemColors.ControlText,
                                TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
                        }
                    }

                    // The preview's second argument counts the extra columns when a folder line
                    // exists and is 2 otherwise, plus one when RSVP is present. For example, no
                    // folder with RSVP gives 3.
                    thirdTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        2,
                        (hasFolder ? extraColumns.Count : 2) + (rsvpColumn != null ? 1 : 0),
                        0,
                        new Padding(
                            categoryColumnPadding,
                            topMargin + (2 * firstColumnMargin),
                            8 + trashReservedWidth,
                            0),
                        false,
                        grayTextColor,
                        TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.Left);

                    if (folderColumn != null)
                    {
                        // The folder gets a wider left padding of 22 when no account column is
                        // present.
                        folderColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                            1,
                            2,
                            0,
                            new Padding(
                                (accountColumn == null ? 22 : 3),
                                topMargin + (firstColumnMargin * 1),
                                trashReservedWidth,
                                0),
                            true,
                            SystemColors.ControlText,
                            TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
                    }
                }
            }

            /// <summary>
            /// Only the First item of each pair is packaged. The folder comes from Folder when it
            /// is a Folder, otherwise from FolderNew.
            /// </summary>
            public override BaseDataObject GetDataObject(IEnumerable<(MailItem First, MailItem Second)> items)
            {
                return MailDataObject.Create(items.Select(i => i.First).OfType<MailItem>().ToList(), this.parentItemList.Folder as Folder ?? this.parentItemList.FolderNew);
            }

            public override void ReloadSettings()
            {
                // Grouping is applied to the grid before the base reload runs.
                parentItemList.DataGrid.UseGroups = RenriVel.Program.Settings.UseGroupsInMailView;
                base.ReloadSettings();
            }

            public override void Scale()
            {
                // Must run before SetColumnImages below, because the priority images are sized
                // from scaled16.
                scaled16 = ScaleUtils.Scale(parentItemList, new Size(16, 16));

                base.Scale();

                foreach (DataGridColumn column in parentItemList.DataGrid.Columns)
                {
                    SetColumnImages(column);
                }
            }

            public override void OnMultilineChanged()
            {
                base.OnMultilineChanged();
                // Date display settings are refreshed after the base has handled the multi-line
                // change.
                messagesControl.UpdateDateSettings();
            }

            protected override void SetColumnImagesInt(DataGridColumn column, IColorTheme theme)
            {
                // The header icon is tinted with the theme colour. Rows bind their Importance to a
                // green image for Low and a red one for High, and other importance values have no
                // entry in the map. The return skips the base handling for this column.
                if (column.Name == PriorityColumnName)
                {
                    column.Image = (Bitmap)MultiResImageResources.Importance.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridHeaderImageTintColor).EnsureNotNull();
                    Dictionary<object, Image> imageBinding = new Dictionary<object,Image>()
                    {
                        [MailImportance.Low] = MultiResImageResources.Importance.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, Color.Green).EnsureNotNull(),
                        [MailImportance.High] = MultiResImageResources.Importance.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, Color.Red).EnsureNotNull()
                    };
                    column.SetBindingImage((MailItem item) => item.Envelope.Importance, imageBinding);
                    return;
                }

                base.SetColumnImagesInt(column, theme);
            }

            public override void RowSwipeActionPerformed(object sender, DataGridRowSwipeActionEventArgs e)
            {
                // The base handling runs before the mail action is applied.
                base.RowSwipeActionPerformed(sender, e);

                IEnumerable<MailItem>? bothMailItems = null;

                // Swiping a group acts on every mail item in its data source; swiping a row acts
                // on that single item.
                if (e.BoundObject is DataGridGroup dataGridGroup)
                {
                    bothMailItems = dataGridGroup.DataSource.Cast<MailItem>();
                }
                else if (e.BoundObject is MailItem mailItem2)
                {
                    bothMailItems = [mailItem2];
                }

                if (bothMailItems != null)
                {
                    // Nothing happens unless the action tag is a RowSwipeAction; values not listed
                    // in the switch are ignored.
                    if (e.ActionTag is RowSwipeAction rowSwipeAction)
                    {
                        switch (rowSwipeAction)
                        {
                            case RowSwipeAction.Delete:
                                {
                                    messagesControl.Delete(bothMailItems, false);
                                    break;
                                }
                            case RowSwipeAction.Flag:
                                {
                                    messagesControl.FollowUp(bothMailItems);
                                    break;
                                }
                            case RowSwipeAction.Archive:
                                {
                                    CommonOperations.MoveToArchive(bothMailItems);
                                    break;
                                }
                            case RowSwipeAction.MoveToJunk:
                                {
                                    CommonOperations.MoveMessagesToSpam(parentItemList, bothMailItems);
                                    break;
                                }
                            case RowSwipeAction.MarkAsRead:
                                {
                                    messagesControl.MarkAsRead(bothMailItems);
                                    break;
                                }
                            case RowSwipeAction.MarkAsUnread:
                                {
                                    messagesControl.MarkAsUnread(bothMailItems);
                                    break;
                                }
                            case RowSwipeAction.Snooze:
                                {
                                    // Snooze always uses the four-hour option.
                                    var snoozeUntilAfterHours = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Hours4);
                                    messagesControl.Snooze(bothMailItems, snoozeUntilAfterHours);
                                    break;
                                }
                        }
                    }
                }
            }

            public override void RowSwipeStart(object sender, DataGridRowSwipeEventArgs e)
            {
                // The left or right swipe setting is chosen by direction. If it does not convert
                // to an action, no swipe is configured.
                if (RowSwipeActionConverter.TryGetRowSwipeAction(e.SwipeDirection == ControlDataGrid.RowSwipeDirection.Left ? RenriVel.Program.Settings.MailSwipeLeftActionOption : RenriVel.Program.Settings.MailSwipeRightActionOption, out RowSwipeAction action))
                {
                    object? extraData = null;

                    if (action == RowSwipeAction.Flag)
                    {
                        // For Flag, the current flagged state is passed along, or false when the
                        // bound object is not a MailItem.
                        extraData = (e.BoundObject as MailItem)?.Flagged ?? false;
                    }

                    SetSwipe(sender, e, action, extraData);
                }
            }
            protected override void DataGrid_ColumnNeedHighlightWord(object sender, DataGridColumnNeedHighlightWordEventArgs e)
            {
                // Nothing is highlighted unless the current highlight query is a QueryCondition.
                if (parentItemList.HighlightQuery is not QueryCondition queryCondition)
                {
                    return;
                }
                if (e.Column.Name == SubjectColumnName)
                {
                    // Subject highlights come from the SubjectQuery values in the search query.
                    e.HighlightWords = GetValueFromSearchQuery<SubjectQuery>();
                }
                else if (e.Column.Name == FromColumnName || e.Column.Name == ToColumnName)
                {
                    // A single fuzzy address query highlights its one value; a boolean query
                    // contributes every nested fuzzy address value. Other query types leave From
                    // and To unhighlighted.
                    if (queryCondition is FuzzyMailAddressQuery fuzzyMailAddressQuery)
                    {
                        e.HighlightWords = [fuzzyMailAddressQuery.DisplayNameOrAddress];
                    }
                    else if (queryCondition is BooleanQuery booleanQuery)
                    {
                        e.HighlightWords = booleanQuery.GetValueFromSearchConditionQuery<FuzzyMailAddressQuery>()?.Select(p => p.DisplayNameOrAddress);
                    }
                }
                else
                {
                    // All other columns use the base highlighting.
                    base.DataGrid_ColumnNeedHighlightWord(sender, e);
                }
            }

            public override void OnThemeChanged()
            {
                // Reuses the current scaled16; only the tint colours change here.
                foreach (DataGridColumn column in parentItemList.DataGrid.Columns)
                {
                    SetColumnImages(column);
                }
            }
        }
    }
}
