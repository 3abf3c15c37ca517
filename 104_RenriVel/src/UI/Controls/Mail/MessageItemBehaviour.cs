using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.UI.DataObjects;
using RenriVel.Utils;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// What the message list and the conversation list share in their rows: the column names, the
    /// columns both lists build alike, the trash button, the unread and flag icons (beside the avatar
    /// or in their own cell), the folder label and the rows' sub-items (the messages of a
    /// conversation). <typeparamref name="TItem"/> is the row's item, <typeparamref name="TSubItem"/>
    /// the sub-item's.
    /// </summary>
    public abstract class MessageItemBehaviour<TItem, TSubItem> : controlItemListGeneric<TItem>.ItemBehaviour
        where TItem : class, new()
        where TSubItem : class, new()
    {
        public const string FolderColumnName = "Folder";
        public const string RsvpColumnName = "Rsvp";
        public const string AvatarColumnName = "Avatar";
        public const string AttachmentColumnName = "Attachment";
        public const string FlagColumnName = "Flag";
        public const string PinColumnName = "Pin";
        public const string IconColumnName = "Icon";
        public const string PreviewColumnName = "Preview";
        public const string TrackingPixelColumnName = "TrackingPixel";
        public const string SubjectColumnName = "Subject";
        public const string NoteColumnName = "Note";
        public const string ClassificationColumnName = "Classification";
        public const string SyncStateColumnName = "SyncState";
        public const string TrashColumnName = "Trash";
        public const string AccountColumnName = "Account";
        public const string AccountNameColumnName = "AccountName";
        public const string ReceivedColumnName = "Received";
        public const string DeliveredColumnName = "Delivered";
        public const string SentColumnName = "Sent";
        public const string SnoozedColumnName = "Snoozed";
        public const string EncryptedColumnName = "Encrypted";
        public const string SignedColumnName = "Signed";

        /// <summary>The 16x16 icon size scaled to the list's DPI.</summary>
        protected Size scaled16;

        /// <summary>Font of the folder label; null draws it in the cell's font.</summary>
        protected Font? folderNameFont;

        /// <summary>The columns holding the first and the second text line of a multi-line row.</summary>
        protected DataGridColumn? firstTextColumn, secondTextColumn, subItemsFirstTextColumn;

        private bool showAvatar = Program.Settings.ShowAvatarsInMessageList;
        private int previewMaxNumberOfLines = Program.Settings.MessagePreviewNumberOfLines;

        protected MessageItemBehaviour(controlItemListGeneric<TItem> parentControl)
            : base(parentControl)
        {
            scaled16 = ScaleUtils.Scale(parentControl, new Size(16, 16));
            folderNameFont = new Font(parentControl.DataGrid.Font.FontFamily, parentControl.DataGrid.Font.Size * 0.9f);

            parentControl.DataGrid.CellNeedWidth += DataGrid_CellNeedWidth;
            parentControl.DataGrid.HoveredRowChanged += DataGrid_HoveredRowChanged;
        }

        /// <summary>True for the message list's behaviour, false for the conversation list's.</summary>
        protected abstract bool IsMailBehavior { get; }

        /// <summary>Whether the avatar is shown in the multi-line rows.</summary>
        public bool ShowAvatar
        {
            get => showAvatar;
            set
            {
                if (showAvatar == value)
                    return;

                showAvatar = value;
                parentItemList.DataGrid.Invalidate();
            }
        }

        /// <summary>How many lines of the preview a multi-line row shows (0: none).</summary>
        public int PreviewMaxNumberOfLines
        {
            get => previewMaxNumberOfLines;
            set
            {
                if (previewMaxNumberOfLines == value)
                    return;

                previewMaxNumberOfLines = value;
                Program.Settings.MessagePreviewNumberOfLines = value;
                parentItemList.RefreshColumnConfig();
            }
        }

        /// <summary>
        /// The texts of the list's highlight query that are <typeparamref name="TQuery"/> terms, also
        /// inside a combined query; null when it holds none.
        /// </summary>
        protected IEnumerable<string>? GetValueFromSearchQuery<TQuery>() where TQuery : RenriVel.Storage.Query.FieldQuery<string>
        {
            var query = parentItemList.HighlightQuery;
            if (query is TQuery single)
                return new[] { single.Value };
            if (query is RenriVel.Storage.Query.BooleanQuery booleanQuery)
                return booleanQuery.GetValueFromSearchConditionQuery<TQuery>()?.Select(q => q.Value);
            return null;
        }

        /// <summary>Width of the avatar in the multi-line rows: as tall as the row's first two text lines.</summary>
        protected int CurrentAvatarColumnSize => 2 * parentItemList.DataGrid.MultilineLineHeight;

        /// <summary>Whether the sync state column is offered.</summary>
        protected bool ShowSyncStateColumn => Program.Settings.GetValue("ShowSyncStateColumn", false);

        /// <summary>Whether the rows carry a trash button.</summary>
        protected bool ShowTrash()
        {
            return Program.Settings.ShowDeleteButtonInMessageList;
        }

        /// <summary>Whether the layout in use has an avatar column.</summary>
        protected bool HasAvatarColumn()
        {
            var config = parentItemList.DataGrid.MultiLine ? parentItemList.ColumnConfigMultiline : parentItemList.ColumnConfig;
            return config?.Columns.Any(c => c.Name == AvatarColumnName) == true;
        }

        /// <summary>Tells the flag and the unread state of a row's or a sub-item's item.</summary>
        protected abstract void GetItemFlaggedAndIcon(object item, out bool flagged, out bool unread);

        /// <summary>Whether a row's or a sub-item's item is unread.</summary>
        protected abstract bool IsItemUnread(object item);

        /// <summary>Whether the column is the one holding the row's time.</summary>
        protected abstract bool IsTimeColumn(DataGridColumn column);

        /// <summary>The address whose avatar a row shows.</summary>
        protected virtual MailAddress? GetEmail(object boundObject)
        {
            return null;
        }

        /// <summary>The contact known for an address, if any.</summary>
        protected ContactItem? GetContact(MailAddress? email)
        {
            if (email == null || string.IsNullOrEmpty(email.Address))
                return null;

            return Program.AccountManager.FindContactByEmail(email.Address).FirstOrDefault();
        }

        /// <summary>The unread (or state) icon of a mail; null when the item shows none.</summary>
        protected virtual Image? GetUnreadIcon(object boundObject, Size size)
        {
            if (boundObject is MailItem mail)
            {
                var theme = ThemeManager.Instance.GetActiveTheme(parentItemList);
                return RenriVel.UI.Mail.CommonOperations.GetMailIcon(this, mail, size, theme.MainFormGridImageTintColor);
            }

            return IsItemUnread(boundObject) ? MultiResImageResources.Unread.GetSuitableImageForSize(size) : null;
        }

        /// <summary>Unread rows are drawn in the bold font.</summary>
        public override string GetFontSelectionBindingProperty()
        {
            return "IsUnread";
        }

        /// <summary>Rows cannot be added to a message list, so no new-item placeholder is supplied.</summary>
        public override object? OnNeedItemToAdd()
        {
            return null;
        }

        /// <summary>Adding an item is likewise refused by returning null.</summary>
        public override object? OnAddingNewItem(object itemToAdd)
        {
            return null;
        }

        /// <summary>Text telling a row's sync state.</summary>
        public static string GetSyncStateTooltip(IMailMessageItem item)
        {
            switch (item.SyncState)
            {
                case MailSyncState.NotUploaded:
                    return "The message has not been uploaded to the server yet.";
                case MailSyncState.Moved:
                    return "The message was moved; the move has not reached the server yet.";
                default:
                    return string.Empty;
            }
        }

        #region sub-items

        /// <summary>The item property that picks the sub-items' font (bold for unread).</summary>
        public virtual string GetSubItemFontSelectionBindingProperty()
        {
            return GetFontSelectionBindingProperty();
        }

        /// <summary>The sub-items shown under an expanded row.</summary>
        public virtual IList<TSubItem> NeedSubItemsDataSource(TItem boundObject)
        {
            return new List<TSubItem>();
        }

        /// <summary>Whether a row has sub-items to expand.</summary>
        public virtual bool CanExpandSubItems(TItem boundObject)
        {
            return false;
        }

        public virtual Image? GetSubItemCellImage(int rowIndex, DataGridColumn column, TSubItem subItem)
        {
            return GetCellImage(rowIndex, column, (object)subItem);
        }

        public virtual string? GetSubItemCellText(int rowIndex, DataGridColumn column, TSubItem subItem)
        {
            return null;
        }

        public override void OnNeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
        {
            // Only a row that has sub-items opens its list; the others keep the drop-down shut.
            if (parentItemList.DataGrid.SubItemsExpandedItem is TItem item && CanExpandSubItems(item))
                e.MasterDetailDataGrid.SetDataSource(new RenriVel.Collections.BindableList<TSubItem>(NeedSubItemsDataSource(item)));
            else
                e.CancelDropDown = true;
        }

        /// <summary>Drag data for the selected rows, each paired with its selected sub-item (if any).</summary>
        public override BaseDataObject GetDataObject(IEnumerable<TItem> items)
        {
            return GetDataObject(items.Select(i => (i, i as TSubItem)));
        }

        public virtual BaseDataObject GetDataObject(IEnumerable<(TItem First, TSubItem? Second)> items)
        {
            // A row of a conversation with a message chosen under it drags that message, a
            // conversation row the whole conversation, a message row its message.
            var pairs = items.Select(i => (i.First as ConversationItem, i.Second as MailItem ?? i.First as MailItem)).ToList();
            return MailDataObject.Create(pairs, parentItemList.Folder as Folder ?? parentItemList.FolderNew);
        }

        #endregion

        #region cells

        /// <summary>The images of the columns both lists share, for a row's or a sub-item's item.</summary>
        protected virtual Image? GetCellImage(int rowIndex, DataGridColumn column, object boundObject)
        {
            var theme = ThemeManager.Instance.GetActiveTheme(parentItemList);
            GetItemFlaggedAndIcon(boundObject, out var flagged, out var unread);
            bool hovered = rowIndex == parentItemList.DataGrid.HoveredRow;

            switch (column.Name)
            {
                case FlagColumnName:
                    if (flagged)
                        return MultiResImageResources.Flag.GetSuitableImageForSize(scaled16);
                    // An unflagged row offers the flag in gray while hovered.
                    return hovered ? GetHoverImage(MultiResImageResources.FlagGray, theme) : null;

                case IconColumnName:
                    if (unread)
                        return GetUnreadIcon(boundObject, scaled16);
                    return hovered ? GetHoverImage(MultiResImageResources.MarkGray, theme) : GetUnreadIcon(boundObject, scaled16);

                case TrashColumnName:
                    return hovered ? MultiResImageResources.Trash.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor) : null;

                case AvatarColumnName:
                    if (!ShowAvatar)
                        return null;
                    var email = GetEmail(boundObject);
                    if (email == null)
                        return null;
                    using (var avatar = AvatarHelper.GetAvatarWithFallback(GetContact(email), email.Address, Program.AvatarManager, email.Name))
                        return avatar?.GetImage(ScaleUtils.Scale(parentItemList, new Size(30, 30)));

                default:
                    return null;
            }
        }

        private Image GetHoverImage(ImageList image, IColorTheme theme)
        {
            // The gray images are drawn in this gray; other hover colours recolour them.
            Color from = Color.FromArgb(199, 199, 199);
            if (!theme.MessagesHoverFlagUnreadColor.ARGBEquals(from))
                return image.GetSuitableImageForSizeRecolored(null, scaled16, from, theme.MessagesHoverFlagUnreadColor);
            return image.GetSuitableImageForSize(scaled16);
        }

        private void DataGrid_HoveredRowChanged(object sender, DataGridHoveredRowChangedEventArgs e)
        {
            // The hover icons (gray flag, mark, trash) come and go with the hovered row.
            RefreshHoveredRowTrash(e.OldHoveredRow);
            RefreshHoveredRowTrash(e.HoveredRow);
        }

        /// <summary>Repaints a row so its trash button and hover icons follow the mouse.</summary>
        protected void RefreshHoveredRowTrash(int rowIndex)
        {
            if (rowIndex >= 0)
                parentItemList.DataGrid.InvalidateWithCheck(rowIndex);
        }

        #endregion

        #region column factory

        public override DataGridColumn CreateDataGridColumn(string name)
        {
            DataGridColumn column;
            string dateFormat = Program.Settings.ShowCompleteDate ? "g" : "[smart2]";

            switch (name)
            {
                case FlagColumnName:
                    column = CreateIconColumn(name, UI_base.Flag);
                    column.EditMode = EditModeType.Editable;
                    column.GroupIntervals = new List<DataGridGroupInterval>
                    {
                        new DataGridGroupInterval(0L, Controls_base.Flagged),
                        new DataGridGroupInterval(null, Controls_base.NoFlag),
                    };
                    break;

                case PinColumnName:
                    column = CreateIconColumn(name, UI_base.Pin);
                    break;

                case IconColumnName:
                    column = CreateIconColumn(name, Controls_base.ReadStatus);
                    column.UseCustomBinding = true;
                    column.GroupIntervals = new List<DataGridGroupInterval>
                    {
                        new DataGridGroupInterval(0L, Controls_base.Unread),
                        new DataGridGroupInterval(null, Controls_base.Read),
                    };
                    break;

                case AttachmentColumnName:
                    column = CreateIconColumn(name, UI_base.Attachment);
                    column.GroupIntervals = new List<DataGridGroupInterval>
                    {
                        new DataGridGroupInterval(0L, Controls_base.NoAttachments),
                        new DataGridGroupInterval(null, Controls_base.WithAtachments),
                    };
                    break;

                case SnoozedColumnName:
                    column = CreateIconColumn(name, UI_base.Snoozed);
                    column.GroupIntervals = new List<DataGridGroupInterval>
                    {
                        new DataGridGroupInterval(0L, Controls_base.Snoozed),
                        new DataGridGroupInterval(null, Controls_base.NotSnoozed),
                    };
                    break;

                case EncryptedColumnName:
                    column = CreateIconColumn(name, Controls_base.Encrypted2);
                    column.GroupIntervals = new List<DataGridGroupInterval>
                    {
                        new DataGridGroupInterval(0L, Controls_base.NotEncrypted),
                        new DataGridGroupInterval(null, Controls_base.Encrypted2),
                    };
                    break;

                case SignedColumnName:
                    column = CreateIconColumn(name, Controls_base.Signed);
                    column.GroupIntervals = new List<DataGridGroupInterval>
                    {
                        new DataGridGroupInterval(0L, Controls_base.NotSigned),
                        new DataGridGroupInterval(null, Controls_base.Signed),
                    };
                    break;

                case TrackingPixelColumnName:
                    column = CreateIconColumn(name, Controls_base.TrackingPixel);
                    break;

                case NoteColumnName:
                    column = CreateIconColumn(name, RenriVel.Resources.UI.Forms.Notes);
                    break;

                case SyncStateColumnName:
                    column = CreateIconColumn(name, RenriVel.Resources.UI.Mail.SyncState_Column);
                    break;

                case TrashColumnName:
                    column = CreateIconColumn(name, UI_base.Delete);
                    column.ShowSortArrow = false;
                    break;

                case AvatarColumnName:
                    column = CreateIconColumn(name, UI_base.Avatar);
                    column.Width = 30;
                    break;

                case RsvpColumnName:
                    column = new DataGridColumn(name, Controls_base.rsvp, 24) { AllowSelection = false, UseCustomBinding = true };
                    break;

                case SubjectColumnName:
                    column = new DataGridColumn(name, UI_base.Subject, 260) { UseLetterLookup = true, MayContainEmoji = true };
                    break;

                case PreviewColumnName:
                    column = new DataGridColumn(name, UI_base.Preview, 150)
                    {
                        UseLetterLookup = true,
                        MayContainEmoji = true,
                        UseCustomBinding = true
                    };
                    break;

                case ReceivedColumnName:
                case DeliveredColumnName:
                case SentColumnName:
                    column = new DataGridColumn(name,
                        name == ReceivedColumnName ? UI_base.Received : name == DeliveredColumnName ? UI_base.Delivered : UI_base.Sent, 120)
                    {
                        DateTimeFormat = dateFormat,
                        GroupIntervalsGenerator = DataGridGroup.GetGroupIntervalsForUniversalDate,
                        GroupTextType = DataGridGroupTextType.Intervals,
                        UseCustomBinding = true,
                        UseLetterLookup = false
                    };
                    break;

                case ClassificationColumnName:
                    column = new DataGridColumn(name, UI_base.Classification, 60) { UseLetterLookup = false, UseCustomBinding = true };
                    break;

                case CATEGORY_COLUMN_NAME:
                    column = new DataGridColumn(name, UI_base.Tag, 60)
                    {
                        EditMode = EditModeType.Editable,
                        EditStyle = EditStyleType.OnClick,
                        UseCustomEditControl = true,
                        CellSpacing = new Padding(2, 1, 2, 1),
                        UseLetterLookup = false,
                        UseCustomBinding = true
                    };
                    break;

                case AccountNameColumnName:
                    column = new DataGridColumn(name, UI_base.AccountName, 90)
                    {
                        EditMode = EditModeType.ReadOnly,
                        UseCustomBinding = true,
                        UseLetterLookup = false
                    };
                    break;

                case AccountColumnName:
                    column = CreateIconColumn(name, UI_base.AccountIcon);
                    column.EditMode = EditModeType.ReadOnly;
                    column.UseBindingImages = true;
                    break;

                default:
                    column = new DataGridColumn(name, name, 100) { UseCustomBinding = true };
                    break;
            }

            SetColumnImages(column);
            return column;
        }

        private static DataGridColumn CreateIconColumn(string name, string text)
        {
            return new DataGridColumn(name, text, 24)
            {
                DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                HorizontalAlign = HorizontalAlignment.Center,
                ContentHorizontalAlign = HorizontalAlignment.Center,
                ContentVerticalAlign = VerticalAlignment.Center,
                AllowSelection = false,
                UseFixedWidth = true,
                GroupTextType = DataGridGroupTextType.FromToString,
                UseLetterLookup = false
            };
        }

        /// <summary>Gives a column its header image in the active theme's tint.</summary>
        protected void SetColumnImages(DataGridColumn column)
        {
            SetColumnImagesInt(column, ThemeManager.Instance.GetActiveTheme(parentItemList));
        }

        protected virtual void SetColumnImagesInt(DataGridColumn column, IColorTheme theme)
        {
            ImageList? image = column.Name switch
            {
                FlagColumnName => MultiResImageResources.Flag,
                PinColumnName => MultiResImageResources.Pin,
                IconColumnName => MultiResImageResources.Mark,
                AttachmentColumnName => MultiResImageResources.Attachment,
                SnoozedColumnName => MultiResImageResources.Snooze,
                EncryptedColumnName => MultiResImageResources.Encrypt,
                SignedColumnName => MultiResImageResources.Sign,
                TrackingPixelColumnName => MultiResImageResources.TrackingPixel,
                NoteColumnName => MultiResImageResources.Note,
                TrashColumnName => MultiResImageResources.Trash,
                _ => null
            };

            if (image != null)
                column.Image = (Bitmap)image.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridHeaderImageTintColor).EnsureNotNull();
        }

        #endregion

        #region layout and painting

        protected virtual void DataGrid_CellNeedWidth(object sender, DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
        {
            // The trash button keeps its width in every layout.
            if (e.Column.Name == TrashColumnName)
                e.PreferredWidth = GetPreferredWidthForTrash();
        }

        /// <summary>Width the trash button takes at the row's right end.</summary>
        protected int GetPreferredWidthForTrash()
        {
            return ShowTrash() ? scaled16.Width + ScaleUtils.Scale(parentItemList, 8) : 0;
        }

        /// <summary>Where a multi-line row draws its trash button; empty when it has none.</summary>
        protected Rectangle GetTrashBoundsForRow(int rowIndex)
        {
            if (!ShowTrash() || !parentItemList.DataGrid.MultiLine || rowIndex < 0)
                return Rectangle.Empty;

            var rowBounds = parentItemList.DataGrid.GetRowBoundaries(rowIndex);
            int width = GetPreferredWidthForTrash();
            return new Rectangle(rowBounds.Right - width, rowBounds.Top + (rowBounds.Height - scaled16.Height) / 2, width, scaled16.Height);
        }

        /// <summary>
        /// Where the unread and the flag icons stand beside the avatar: the unread icon at the
        /// avatar's top left corner, the flag at its bottom left corner. An icon not shown gets
        /// an empty rectangle; with <paramref name="includeHoverIcons"/> the hovered row shows both.
        /// </summary>
        protected void GetUnreadFlagIconBoundsWithAvatar(Rectangle avatarBounds, Rectangle rowBounds, int rowIndex, bool isSubItem,
            bool includeHoverIcons, bool flagged, bool unread, Size? iconSize, out Rectangle unreadBounds, out Rectangle flaggedBounds)
        {
            var size = iconSize ?? scaled16;
            bool hovered = includeHoverIcons && rowIndex == parentItemList.DataGrid.HoveredRow;
            int left = Math.Max(rowBounds.Left, avatarBounds.Left - size.Width);

            unreadBounds = unread || hovered ? new Rectangle(left, avatarBounds.Top, size.Width, size.Height) : Rectangle.Empty;
            flaggedBounds = flagged || hovered ? new Rectangle(left, avatarBounds.Bottom - size.Height, size.Width, size.Height) : Rectangle.Empty;
        }

        /// <summary>
        /// Where the unread and the flag icons stand in their own cell of a multi-line row: the
        /// unread icon on the first line, the flag under it.
        /// </summary>
        protected void GetUnreadFlagIconBoundsWithoutAvatar(DataGridColumn? column, Rectangle rowBounds, int rowIndex,
            bool includeHoverIcons, bool flagged, bool unread, out Rectangle unreadBounds, out Rectangle flaggedBounds)
        {
            var cell = column == null ? Rectangle.Empty : parentItemList.DataGrid.GetMultilineCellBoundaries(column, rowIndex, rowBounds);
            if (cell.IsEmpty)
                cell = new Rectangle(rowBounds.Left, rowBounds.Top, scaled16.Width + 4, rowBounds.Height);

            bool hovered = includeHoverIcons && rowIndex == parentItemList.DataGrid.HoveredRow;
            int left = cell.Left + (cell.Width - scaled16.Width) / 2;
            int top = cell.Top + 2;

            unreadBounds = unread || hovered ? new Rectangle(left, top, scaled16.Width, scaled16.Height) : Rectangle.Empty;
            flaggedBounds = flagged || hovered ? new Rectangle(left, top + scaled16.Height + 2, scaled16.Width, scaled16.Height) : Rectangle.Empty;
        }

        /// <summary>
        /// Draws a folder label in a cell: at its right end, <paramref name="rightOffset"/> pixels
        /// in (null: the whole cell). A trash or broken-items folder is drawn gray. Returns the
        /// label's bounds.
        /// </summary>
        protected Rectangle DrawFolderName(DrawDataGridCellEventArgs e, int? rightOffset, IColorTheme theme, TextFormatFlags flags,
            string folderName, bool isTrash)
        {
            var font = folderNameFont ?? e.Font;
            var bounds = e.ClientBounds;

            if (rightOffset != null)
            {
                // The label never takes more than half of the cell.
                int width = Math.Min(TextRenderer.MeasureText(e.Graphics, folderName, font, new Size(int.MaxValue, int.MaxValue),
                    flags | TextFormatFlags.SingleLine).Width + 4, bounds.Width / 2);
                bounds = new Rectangle(bounds.Right - rightOffset.Value - width, bounds.Top, width, bounds.Height);
            }

            var color = isTrash ? SystemColors.GrayText : e.TextColor;
            TextRendererEx.DrawText(e.Graphics, folderName, font, bounds, color, flags);
            return bounds;
        }

        public override void Scale()
        {
            scaled16 = ScaleUtils.Scale(parentItemList, new Size(16, 16));
            base.Scale();
        }

        public override void Dispose()
        {
            parentItemList.DataGrid.CellNeedWidth -= DataGrid_CellNeedWidth;
            parentItemList.DataGrid.HoveredRowChanged -= DataGrid_HoveredRowChanged;
            folderNameFont?.Dispose();
            folderNameFont = null;
            base.Dispose();
        }

        #endregion
    }
}
