/*
 * Adapts the shared message grid to mail rows through a nested behaviour that the owning control
 * creates with itself as parent. The constructor subscribes to grid events for text colour,
 * tooltips, accessibility text, clicks, and sort and reorder vetoes. Overrides cover cell width,
 * custom painting of subject and folder cells, view creation and default column layouts. Clicks
 * either delete the row or toggle read, flag or pin state, with read-state changes routed back
 * through the owning control. Painting a single-line subject first draws inline icons for
 * indicators that have no column of their own, then categories, then the subject in the width that
 * is left.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.AI;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.Utils;
using Timer = System.Threading.Timer;

namespace RenriVel.UI.Controls.Mail;

public partial class controlMessages : controlMessagesNonGenericParent, IControlWithPopup
{
	protected partial class MailItemBehaviour
		: MessageItemBehaviour<MailItem, MailItem>
	{
		/// <summary>
		/// Names matched against e.Column.Name in the grid handlers and used when building the
		/// default layouts in GetColumnConfig.
		/// </summary>
		public const string FromColumnName = "From";
		public const string ToColumnName = "To";
		public const string PriorityColumnName = "Priority";
		public const string SizeColumnName = "Size";

		/// <summary>
		/// Same object as parentItemList, but typed as controlMessages so the click handler can
		/// reach Delete, MarkAsRead, MarkAsUnread and BoundMessageDetail.
		/// </summary>
		private readonly controlMessages messagesControl;

		/// <summary>
		/// When the active theme colours categories per message, compact categories are forced on.
		/// Otherwise the base class decides. DataGrid_DrawCell reads this to choose between full
		/// and compact category widths.
		/// </summary>
		public override bool UseCompactCategories
		{
			get
			{
				var t = ThemeManager.Instance.GetActiveTheme(parentItemList);

				if (!t.ShowCategoryColorsPerMessage)
					return base.UseCompactCategories;

				// Per message categories, force compact view
				return true;
			}
		}

		/// <summary>
		/// Compared by reference in DataGrid_CellNeedForegroundColor to give the multiline time
		/// cell its own theme colour.
		/// </summary>
		private DataGridColumn timeColumn;

		private DataGridColumn? categoryColumn;
		private DataGridColumn accountColumn;
		private DataGridColumn thirdTextColumn;
		private DataGridColumn avatarColumn;
		private DataGridColumn iconColumn;
		private DataGridColumn? trashColumn;
		private DataGridColumn folderColumn;
		private DataGridColumn rsvpColumn;
		private DataGridColumn pinColumn;

		protected override bool IsMailBehavior => true;

		/// <summary>
		/// The handlers are attached once, when the behaviour is constructed, and stay subscribed
		/// for as long as the grid holds them.
		/// </summary>
		public MailItemBehaviour(controlMessages parentControl) : base(parentControl)
		{
			this.parentItemList = parentControl;
			this.messagesControl = parentControl;

			parentControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
			parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;
			parentControl.DataGrid.NeedAccessibilityItemText += DataGrid_NeedAccessibilityItemText;
			parentControl.DataGrid.NeedAccessibilityColumnValue += DataGrid_NeedAccessibilityColumnValue;
			parentControl.DataGrid.CellClicked += DataGrid_CellClicked;
			parentControl.DataGrid.BeforeSortChanging += DataGrid_BeforeSortChanging;
			parentControl.DataGrid.BeforeColumnReordering += DataGrid_BeforeColumnReordering;
		}

		/// <summary>
		/// For the folder cell in multiline mode, the preferred width is the measured name width
		/// capped at half of the space left after the trash area and one icon, plus 4. Example:
		/// MaximumWidth 300, trash 20, icon 16 gives (300-20-16)/2 = 132. A 180 px name then yields
		/// 136 and a 50 px name yields 54. The base handler still runs afterwards with this width
		/// already set.
		/// </summary>
		protected override void DataGrid_CellNeedWidth(object sender, DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
		{
			if ((e.DataObject is MailItem mailItem) &&
				(e.Column.Name == FolderColumnName) &&
			    parentItemList.DataGrid.MultiLine &&
			    (e.Column.MultiLineContentPosition != null))
			{
				int maxWidth = (
					       e.MaximumWidth -
					       GetPreferredWidthForTrash() -
					       scaled16.Width) /
				       2;

				string text = mailItem.DisplayFolderName;
				// Measured with unbounded size and SingleLine so the result is the name's natural
				// one-line width. folderNameFont is used when set, otherwise the grid font.
				int availableWidthNeeded = TextRenderer.MeasureText(
					e.Graphics,
					text,
					folderNameFont ?? parentItemList.DataGrid.Font,
					new Size(int.MaxValue, int.MaxValue),
					(e.Column.MultiLineContentPosition!.TextFlags) |
					TextFormatFlags.EndEllipsis |
					TextFormatFlags.NoPrefix |
					TextFormatFlags.SingleLine
				).Width;

				e.PreferredWidth = Math.Min(availableWidthNeeded, maxWidth) + 4;
			}

			base.DataGrid_CellNeedWidth(sender, e);
		}

		/// <summary>
		/// The trash column is pinned in place: any attempt to drag it to another position is
		/// cancelled.
		/// </summary>
		private void DataGrid_BeforeColumnReordering(object? sender,
			DataGridCellColumnCancelEventArgs e)
		{
			if ((e.Column != null) && (e.Column.Name == TrashColumnName))
				e.Cancel = true;
		}

		/// <summary>
		/// Clicking the trash column header never changes the sort.
		/// </summary>
		private void DataGrid_BeforeSortChanging(object? sender, DataGridCellColumnCancelEventArgs e)
		{
			if ((e.Column != null) && (e.Column.Name == TrashColumnName))
				e.Cancel = true;
		}

		/// <summary>
		/// Only left clicks on MailItem rows are handled. The trash test uses the live cursor
		/// position converted to grid coordinates, so a click anywhere inside the row's trash
		/// bounds deletes the item even outside the trash column.
		/// </summary>
		private void DataGrid_CellClicked(object? sender, DataGridCellClickedEventArgs e)
		{
			if (e.BoundObject is not MailItem mailItem || (e.MouseButtons != MouseButtons.Left))
				return;

			if ((e.Column != null && (e.Column.Name == TrashColumnName)) ||
			    GetTrashBoundsForRow(e.RowIndex).Contains(
				    parentItemList.DataGrid.PointToClient(Cursor.Position)))
				messagesControl.Delete([mailItem], false, false);
			else if (parentItemList.DataGrid.MultiLine && (e.Column != null) &&
			         ((e.Column.Name == FlagColumnName) || (e.Column.Name == IconColumnName)))
			{
				// In multiline mode the flag and unread icons share one cell, so the hit areas are
				// computed per row, with a different layout when avatars are shown.
				GetItemFlaggedAndIcon(e.BoundObject, out var isFlagged, out var isUnread);
				Rectangle unreadBounds;
				Rectangle flaggedIconBounds;

				if (HasAvatarColumn() && Program.Settings.ShowAvatarsInMessageList)
				{
					var avatarBounds = parentItemList.DataGrid.GetMultilineCellBoundaries(
						e.Column, e.RowIndex, e.RowBounds);

					GetUnreadFlagIconBoundsWithAvatar(
						avatarBounds, e.RowBounds, e.RowIndex, e.Column?.IsSubItemColumn ?? false, true,
						isFlagged, isUnread, null, out unreadBounds, out flaggedIconBounds);
				}
				else
				{
					GetUnreadFlagIconBoundsWithoutAvatar(
						e.Column, e.RowBounds, e.RowIndex, true,
						isFlagged, isUnread, out unreadBounds, out flaggedIconBounds);
				}

				// Each hit area grows by 2 px on every side, e.g. 12x12 becomes 16x16. Empty
				// rectangles are left alone, because inflating one would create a small 4x4 target
				// near the origin.
				if (!unreadBounds.IsEmpty)
					unreadBounds.Inflate(2, 2);

				if (!flaggedIconBounds.IsEmpty)
					flaggedIconBounds.Inflate(2, 2);

				// Adds the cell origin to the click offset so the point is in the same space as
				// the computed icon bounds.
				var clickLocation = Point.Add(e.Bounds.Location, new Size(e.Location));

				// The unread area is tested first, so where the inflated areas overlap, the read
				// toggle wins over the flag toggle.
				if (unreadBounds.Contains(clickLocation))
				{
					// If this is the bound object in the detail view, then it's no
					// longer allowed to automatically mark as read, because we
					// just did that manually.
					if (messagesControl.BoundMessageDetail != null)
						messagesControl.BoundMessageDetail.AllowAutoMarkAsRead = false;

					// toggle unread -> read
					if (mailItem.IsUnread)
						messagesControl.MarkAsRead([mailItem]);
					else
						messagesControl.MarkAsUnread([mailItem]);
				}
				else if (flaggedIconBounds.Contains(clickLocation))
				{
					// toggle flag on/off
					mailItem.Flagged = !mailItem.Flagged;
				}
			}
			else if ((e.Column != null) && (mailItem != null))
			{
				// Single-line mode: each indicator has its own column, so the column name alone
				// picks the action. Clicks on any other column do nothing here.
				if (e.Column.Name == IconColumnName)
				{
					// If this is the bound object in the detail view, then it's no
					// longer allowed to automatically mark as read, because we
					// just did that manually.
					if (messagesControl.BoundMessageDetail != null)
						messagesControl.BoundMessageDetail.AllowAutoMarkAsRead = false;

					if (mailItem.IsUnread)
						messagesControl.MarkAsRead([mailItem]);
					else
						messagesControl.MarkAsUnread([mailItem]);
				}
				else if (e.Column.Name == FlagColumnName)
				{
					// toggle flag on/off
					mailItem.Flagged = !mailItem.Flagged;
				}
				else if (e.Column.Name == PinColumnName)
				{
					// toggle pin on/off
					mailItem.IsPinned = !mailItem.IsPinned;
				}
			}
		}

		/// <summary>
		/// Screen readers get read or unread text from the HasBeenRead bit of ActionFlags. Rows
		/// that are not MailItem leave the value untouched.
		/// </summary>
		private void DataGrid_NeedAccessibilityItemText(object? sender, DataGridCellNeedValueEventArgs e)
		{
			if (((e.BoundObject as MailItem)?.ActionFlags) is { } flags)
			{
				e.Value = (((flags & MailFlags.HasBeenRead) == 0) ? Controls_base.UnreadMessage : Controls_base.ReadMessage);
			}
		}

		/// <summary>
		/// The priority cell is silent for normal importance and the icon cell is always silent.
		/// Every other column reports the same text the grid displays.
		/// </summary>
		private void DataGrid_NeedAccessibilityColumnValue(object? sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.Column != null && (e.Column.Name == PriorityColumnName) &&
			    (e.BoundObject is MailItem mailItem) &&
			    (mailItem.Envelope.Importance == MailImportance.Normal))
			{
				e.Value = null;
				return;
			}
			else if (e.Column != null && (e.Column.Name == IconColumnName))
			{
				e.Value = null;
				return;
			}

			if (e.Column != null)
				e.Value = parentItemList?.DataGrid.GetCellText(e.Column, e.BoundObject);
		}

		/// <summary>
		/// Date columns in multiline mode force the tooltip on without setting text. The account
		/// column shows the account name, or empty text for non-mail rows. The sync column shows a
		/// tooltip for any known sync state.
		/// </summary>
		private void DataGrid_CellNeedToolTip(object? sender, DataGridNeedToolTipEventArgs e)
		{
			if (parentItemList.DataGrid.MultiLine &&
				((e.Column.Name == SentColumnName) || (e.Column.Name == ReceivedColumnName)))
			{
				// In multiline display, items are small sometimes, including the dates.
				// Always show ToolTip for the header containing "Date Sent", "Date Received".
				e.Action = CustomToolTipAction.Show;
			}

			if (e.Column.Name == AccountColumnName)
			{
				e.Text = ((e.BoundObject as MailItem)?.GetAccountName()) ?? string.Empty;
				e.Action = CustomToolTipAction.Show;
			}
			else if (e.Column.Name == SyncStateColumnName && e.BoundObject is MailItem mailItem && mailItem.SyncState != MailSyncState.Unknown)
			{
				e.Action = CustomToolTipAction.Show;
				e.Text = GetSyncStateTooltip(mailItem);
			}
		}

		/// <summary>
		/// The with expression yields a modified copy, so the control's own ViewModifiers keep
		/// their pinned position. Only the pinned-group placement changes, based on the requested
		/// sort fields.
		/// </summary>
		public override ICollectionView<MailItem> CreateView(
			IViewProvider viewProvider,
			IUIDispatcher dispatcher,
			CancellationToken cancellationToken,
			params SortField[] sortFields)
		{
			var modifiers = parentItemList.ViewModifiers with
			{
				PinnedPosition = IsPinnedGroupAtEnd(sortFields)
					? PinnedItemsPosition.End
					: PinnedItemsPosition.Top
			};
			return viewProvider.CreateMailView(dispatcher, cancellationToken, modifiers, sortFields);
		}

		/// <summary>
		/// Colour precedence: unread colour, first category colour, snooze colour on Received,
		/// multiline line colours, then the theme grid colour. The unread colour applies only when
		/// it is not transparent and the settings allow it. Non-mail rows that are not unread keep
		/// whatever colour the grid passed in.
		/// </summary>
		private void DataGrid_CellNeedForegroundColor(object? sender, DataGridCellNeedColorEventArgs e)
		{
			var t = ThemeManager.Instance.GetActiveTheme(parentItemList);
			var isUnread = e.BoundObject is IMailMessageItem { IsUnread: true };
			// Unread colours apply when the setting is UseDifferentColors, or when it is UseThemeColors and the theme
			// enables them. A transparent unread colour in the theme disables them.
			var useUnreadColors =
				Program.Settings.TextAndBackgroundStyleForUnreadOptions == TextAndBackgroundStyleForUnreadOptions.UseDifferentColors ||
				(Program.Settings.TextAndBackgroundStyleForUnreadOptions == TextAndBackgroundStyleForUnreadOptions.UseThemeColors &&
				 t.UseMessagesUnreadColorsByDefault);

			if (isUnread && !t.MessagesUnreadForeground.IsTransparent() && useUnreadColors)
				e.Color = t.MessagesUnreadForeground;
			else
			{
				if (e.BoundObject is MailItem item)
				{
					// The lambda below overwrites this through its out parameter. When
					// FirstOrDefault finds a match, it holds that category's colour, which is then
					// adjusted for contrast against the grid background.
					Color primaryCategoryColor = parentItemList.DataGrid.ForeColor;

					// Don't embellish this with "??" because the mail category list could be
					// empty or contain entirely non-color entries, and that's still
					// fine.
					if (Program.Settings.UseCategoryColorsForLists &&
					    item.GetDisplayCategories(parentItemList.Folder).FirstOrDefault(c => !c.IsSystemCategory && c.TryGetDrawingColor(out primaryCategoryColor)) != null)
						e.Color = PaintUtils.ChangeColorForLowContrast(primaryCategoryColor,
							parentItemList.DataGrid.BackColor);
					else if (e.Column.Name == ReceivedColumnName &&
					         item.ShowAfterDate > item.ReceivedDate)
						e.Color = t.MainFormGridSnoozeFontColor;
					else if (parentItemList.DataGrid.MultiLine)
					{
						// In multiline mode, the first text line and the time have fixed colours,
						// and preview, folder and RSVP share the third-line colour. Any other
						// column follows the unread state.
						if (e.Column == firstTextColumn)
							e.Color = t.MessagesMultilineFirstLineColor;
						else if (e.Column == timeColumn)
							e.Color = t.MessagesMultilineTimeColor;
						else if (e.Column.Name == PreviewColumnName ||
						         e.Column.Name == FolderColumnName ||
						         e.Column.Name == RsvpColumnName)
							e.Color = t.MessagesMultilineThirdLineColor;
						else
							e.Color = isUnread
								? t.MessagesMultilineFirstLineColor
								: t.MessagesMultilineSecondLineColor;
					}
					else
						e.Color = t.MainFormDataGridColors.FontColor;
				}
			}
		}

		/// <summary>
		/// The base painter runs first. The single-line subject cell and the multiline folder cell
		/// are then painted entirely here and marked Handled.
		/// </summary>
		public override void DataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
		{
			base.DataGrid_DrawCell(sender, e);

			if (e.BoundObject is MailItem mailItem)
			{
				if ((e.Column.Name == SubjectColumnName) && (!parentItemList.DataGrid.MultiLine))
				{
					// We do our own painting
					e.Handled = true;

					// Just fill everything with the background color first
					e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

					int categoryWidth = 0;
					int extraIconWidth = 0;
					bool hasCategoriesColumn = false;
					bool hasAttachmentsColumn = false;
					bool hasEncryptedColumn = false;
					bool hasSignedColumn = false;
					bool hasSnoozedColumn = false;
					bool hasTrackingPixelColumn = false;
					bool hasNoteColumn = false;
					bool hasSyncStateColumn = false;

					// Finds which indicators already have their own column. Only the missing ones
					// are drawn inline next to the subject.
					foreach (var column in parentItemList.DataGrid.Columns)
					{
						switch (column.Name)
						{
							case CATEGORY_COLUMN_NAME:
								hasCategoriesColumn = true;
								break;
							case AttachmentColumnName:
								hasAttachmentsColumn = true;
								break;
							case EncryptedColumnName:
								hasEncryptedColumn = true;
								break;
							case SignedColumnName:
								hasSignedColumn = true;
								break;
							case SnoozedColumnName:
								hasSnoozedColumn = true;
								break;
							case TrackingPixelColumnName:
								hasTrackingPixelColumn = true;
								break;
							case NoteColumnName:
								hasNoteColumn = true;
								break;
							case SyncStateColumnName:
								hasSyncStateColumn = true;
								break;
						}
					}

					var t = ThemeManager.Instance.GetActiveTheme(parentItemList);
					List<Image>? extraIcons = null;

					// Each inline indicator reserves one scaled 16 px slot. For example,
					// attachment plus signed gives an extraIconWidth of 32.
					if (!hasAttachmentsColumn && mailItem.HasAttachments)
					{
						extraIconWidth += scaled16.Width;

						(extraIcons ??= []).Add(MultiResImageResources.Attachment.GetSuitableImageForSizeRecolored(null, scaled16,
							Color.Black, t.MainFormGridImageTintColor).EnsureNotNull());
					}

					if (!hasEncryptedColumn && mailItem.IsEncrypted)
					{
						extraIconWidth += scaled16.Width;

						(extraIcons ??= []).Add(MultiResImageResources.Encrypt.GetSuitableImageForSizeRecolored(null, scaled16,
							Color.Black, t.MainFormGridImageTintColor).EnsureNotNull());
					}

					if (!hasSignedColumn && mailItem.IsSigned)
					{
						extraIconWidth += scaled16.Width;

						(extraIcons ??= []).Add(MultiResImageResources.Sign.GetSuitableImageForSizeRecolored(null, scaled16,
							Color.Black, t.MainFormGridImageTintColor).EnsureNotNull());
					}

					if (!hasSnoozedColumn && mailItem.EverSnoozed)
					{
						extraIconWidth += scaled16.Width;

						(extraIcons ??= []).Add(MultiResImageResources.Snooze.GetSuitableImageForSizeRecolored(null, scaled16,
							Color.Black, t.MainFormGridImageTintColor).EnsureNotNull());
					}

					if (!hasTrackingPixelColumn && mailItem.HasTrackingPixel)
					{
						extraIconWidth += scaled16.Width;

						(extraIcons ??= []).Add(MultiResImageResources.TrackingPixel.GetSuitableImageForSizeRecolored(null,
							scaled16,
							Color.Black, t.MainFormGridImageTintColor).EnsureNotNull());
					}

					if (!hasNoteColumn && mailItem.HasNotes)
					{
						extraIconWidth += scaled16.Width;

						(extraIcons ??= []).Add(MultiResImageResources.Note.GetSuitableImageForSizeRecolored(null, scaled16,
							Color.Black, t.MainFormGridImageTintColor).EnsureNotNull());
					}

					// Only states ranked above Synchronized get an icon. Moving shows the move image and
					// every other such state shows the upload image.
					if (!hasSyncStateColumn && mailItem.SyncState > MailSyncState.Synchronized)
					{
						extraIconWidth += scaled16.Width;

						(extraIcons ??= []).Add((mailItem.SyncState == MailSyncState.Moved
							? MultiResImageResources.MoveMail
							: MultiResImageResources.Uploading).GetSuitableImageForSizeRecolored(null, scaled16,
							Color.Black, t.MainFormGridImageTintColor).EnsureNotNull());
					}

					if (extraIcons != null)
					{
						// The icons are right-aligned and vertically centred, starting at the
						// right edge minus their total width and stepping right. With Right = 400
						// and two icons, they land at x = 368 and x = 384.
						var iconsBounds = new Rectangle(
							e.ClientBounds.Right - extraIconWidth,
							e.ClientBounds.Top +
							((e.ClientBounds.Height - scaled16.Height) / 2),
							scaled16.Width, scaled16.Height);

						foreach (var extraIcon in extraIcons)
						{
							e.Graphics.DrawImage(extraIcon, iconsBounds);
							iconsBounds.X += scaled16.Width;
						}
					}

					// A 6 px gap separates the icons from the text, and it is reserved only when
					// at least one icon was drawn.
					if (extraIconWidth > 0)
						extraIconWidth += 6;

					string text = mailItem.Envelope.Subject;

					// Categories are drawn inline only when no category column exists and the
					// single-line tag setting is not Disabled.
					if (!hasCategoriesColumn &&
					    Program.Settings.InlinedTagsInSinglelineOptions !=
					    ShowTagsOptionsSingleline.Disabled)
					{
						var scale = ScaleUtils.GetScaleFactor(parentItemList);
						var textSize = TextRenderer.MeasureText(e.Graphics, text, e.Font,
							new Size(int.MaxValue, int.MaxValue),
							TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
						int availableWidth = e.ClientBounds.Width - extraIconWidth;
						// This is the space left if the subject keeps up to 100 scaled px. When
						// full-size categories exceed it, they fall back to compact. Example:
						// width 300, subject 250 gives 300 - 100 = 200, so full categories of 220
						// become compact.
						int thirdAvailableWidth = availableWidth - Math.Min(textSize.Width, scale.Scale(100));

						var displayCategories = mailItem.GetDisplayCategories(parentItemList.Folder);

						if (displayCategories.Any())
						{
							// Load those first and compare available width and requested space
							categoryFont ??= FontCache.CreateFont(parentItemList.Font.FontFamily,
								parentItemList.Font.SizeInPoints * 0.9f);

							if (!UseCompactCategories)
							{
								categoryWidth = CategoryPaintUtils.GetTotalCategoryWidth(displayCategories, categoryFont, scale,
									cachedStringWidths);

								if (thirdAvailableWidth < categoryWidth)
									categoryWidth = CategoryPaintUtils.GetTotalCategoryCompactWidth(displayCategories, scale);
							}
							else
								categoryWidth = CategoryPaintUtils.GetTotalCategoryCompactWidth(displayCategories, scale);

							// If even the chosen width does not fit, no categories are drawn and
							// the width resets to 0, so the subject gets the whole area.
							if (availableWidth >= categoryWidth)
							{
								// The pen is recreated only when the text colour changes, and the
								// previous one is disposed first.
								if (foregroundPen?.Color != e.TextColor)
								{
									foregroundPen?.Dispose();
									foregroundPen = new Pen(e.TextColor);
								}

								CategoryPaintUtils.DrawCategories(e.Graphics, new Rectangle(e.ClientBounds.X, e.ClientBounds.Y,
										categoryWidth, e.ClientBounds.Height), displayCategories, categoryFont,
									cachedStringWidths, scale,
									foregroundPen,
									parentItemList, UseCompactCategories);

								// Adds a 6 px gap between the categories and the subject text.
								categoryWidth += 6;
							}
							else
								categoryWidth = 0;
						}
					}

					// Calculate the remaining area we can draw text in
					var textArea = e.ClientBounds;

					// The subject fills the space between the categories on the left and the icons
					// on the right.
					textArea.X += categoryWidth;
					textArea.Width -= categoryWidth + extraIconWidth;

					// Draws the subject on one line with search-word highlighting and an ellipsis
					// when it is cut off.
					TextRendererEx.DrawTextWithHighlightAndOffset(e.Graphics, text, e.HighlightWords, 0, e.Font, textArea,
						e.TextColor, Color.Transparent, e.HighlightColor,
						TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis |
						TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine |
						TextFormatFlags.VerticalCenter);
				}
				else if ((e.Column.Name == FolderColumnName) && parentItemList.DataGrid.MultiLine)
				{
					// This would normally be painted with multi-line markup, but MailKit newsgroups are named
					// the same way as email folders, e.g. INBOX.Sent Items, so we'll need to do our own
					// replacements of the dots to make the multi-line unaffected.
					string folderName = mailItem.DisplayFolderName;

					// Handled is set whether or not a name was drawn, so an empty folder name
					// leaves the cell blank.
					if (!string.IsNullOrEmpty(folderName))
					{
						var t = ThemeManager.Instance.GetActiveTheme(parentItemList);

						// The last argument marks folders of the BrokenItems special type so
						// DrawFolderName can treat them separately.
						DrawFolderName(e, null, t,
							TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis |
							TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine |
							TextFormatFlags.VerticalCenter,
							folderName, mailItem.Folder.SpecialType == SpecialFolderType.BrokenItems);
					}

					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Column order follows the order of the Add calls. For example, Mail with multiline and
		/// all both false gives: Flag, Pin, Icon, Avatar, From, Subject, Received, Size,
		/// Attachment.
		/// </summary>
		public override ColumnConfig? GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
		{
			// Default layouts exist only for the mail and outgoing mail kinds, with or without folders.
			// Any other kind returns null.
			if ((kind == ColumnConfigKind.Mail) || (kind == ColumnConfigKind.MailsWithFolder) ||
				(kind == ColumnConfigKind.MailOutgoing) || (kind == ColumnConfigKind.MailsWithFolderOutgoing))
			{
				// Outgoing kinds swap sender and date columns. Folder kinds add folder and account
				// columns.
				var sent = kind is ColumnConfigKind.MailOutgoing or ColumnConfigKind.MailsWithFolderOutgoing;
				var accounts = kind is ColumnConfigKind.MailsWithFolder or ColumnConfigKind.MailsWithFolderOutgoing;

				var columns = new List<ColumnItem>();
				ColumnItem? receivedColumn = null;
				ColumnItem? sentColumn = null;

				columns.Add(new(FlagColumnName, 24));
				columns.Add(new(PinColumnName, 24));
				columns.Add(new(IconColumnName, 24));
				columns.Add(new(AvatarColumnName, 30));

				// The layout leads with From for incoming kinds and To for outgoing ones. The
				// other address column is added further down only when all is true.
				if (!sent)
					columns.Add(new(FromColumnName, 150));
				else
					columns.Add(new(ToColumnName, 150));

				columns.Add(new(SubjectColumnName, 260));

				// Outgoing kinds get Sent instead of Received, unless all is set, which includes
				// Received, Delivered and Sent together.
				if (!sent || all)
				{
					columns.Add(receivedColumn = new(ReceivedColumnName, 120));

					if (all)
						columns.Add(new(DeliveredColumnName, 120));
				}

				if (sent || all)
					columns.Add(sentColumn = new(SentColumnName, 120));

				columns.Add(new(SizeColumnName, 70));

				if (accounts || all)
					columns.Add(new(FolderColumnName, 150));

				if (all)
				{
					if (!sent)
						columns.Add(new(ToColumnName, 150));
					else
						columns.Add(new(FromColumnName, 150));
				}

				if (multiline || all)
					columns.Add(new(CATEGORY_COLUMN_NAME, 90));

				// Indicator columns appear only in multiline or full layouts. Snoozed is left out
				// for outgoing kinds, and SyncState depends on ShowSyncStateColumn.
				if (multiline || all)
				{
					columns.Add(new(PriorityColumnName, 24));
					columns.Add(new(EncryptedColumnName, 24));
					columns.Add(new(SignedColumnName, 24));

					if (!sent)
						columns.Add(new(SnoozedColumnName, 24));

					columns.Add(new(TrackingPixelColumnName, 24));
					columns.Add(new(NoteColumnName, 24));

					if (ShowSyncStateColumn)
						columns.Add(new(SyncStateColumnName, 24));
				}

				columns.Add(new(AttachmentColumnName, 24));

				// Account columns exist only for the folder kinds. The account name column is
				// added only in the full single-line layout.
				if (accounts)
				{
					if (all && !multiline)
						columns.Add(new(AccountNameColumnName, 120));

					columns.Add(new(AccountColumnName, 24));
				}

				if (all || multiline)
					columns.Add(new(PreviewColumnName, 150));

				if (multiline)
					columns.Add(new(RsvpColumnName, 24));

				// For all view types that contain "Time", that's THE special column and sorting them
				// is selected by default.

				string? timeColumnName = sent ? sentColumn?.Name : receivedColumn?.Name;

				// The classification column appears only in the full single-line layout, and only
				// when branding enables that feature.
				if (all && !multiline && BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification))
					columns.Add(new(ClassificationColumnName, 60));

				// The time column, Sent for outgoing kinds and Received otherwise, fills both sort
				// slots, paired with two default SortOrder values.
				return new(kind, columns.ToArray(), [timeColumnName ?? string.Empty, timeColumnName ?? string.Empty],
					new SortOrder[2], multiline);
			}

			return null;
		}
	}
}
