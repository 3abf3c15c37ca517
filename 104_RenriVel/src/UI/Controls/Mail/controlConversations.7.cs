/*
 * Configures how the conversation list's data grid sorts, groups, selects and lays out its rows.
 * GetSortField turns a column name into a conversation sort field, and NeedGroupTitle gives titles
 * to category and account groups. The open and select handlers pass grid events on to the owning
 * conversations control. UpdateSelectedItem raises SelectedMessageChanging, refreshes
 * messageDetail with either the selected message or the whole conversation, then raises
 * SelectedMessageChanged. LayoutFields works out which grid column plays which role and places
 * each one for multi-line rows; UseCompactCategories reads thirdTextColumn, so its answer follows
 * the last layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using ConversationSort = RenriVel.Storage.Mail.Query.ConversationSort;
using RenriVel.Storage.Query;
using RenriVel.Utils.Threading;

namespace RenriVel.UI.Controls.Mail
{
	public partial class controlConversations :
		controlConversationsNonGenericParent, 
		Categories.ICategoryGroupEditable,
		IControlWithPopup
	{
		/// <inheritdoc />
		protected partial class ConversationItemBehaviour : MessageItemBehaviour<ConversationItem, MailItem>, IDisposable
		{
			public override SortField GetSortField(string columnName)
			{
				// The avatar column has no sort of its own: it sorts by recipients when the
				// current column config contains a recipients column, and by senders otherwise.
				if (columnName == AvatarColumnName)
				{
					return parentItemList.ColumnConfig.Columns
						.Any(c => c.Name == RecipientsColumnName)
						? ConversationSort.Recipients
						: ConversationSort.Senders;
				}

				// Several names share one sort, for example People and Senders. Category and
				// account sorts get a function that turns the stored value into a localized name.
				// For accounts, an id with no matching account falls back to the raw id, and a
				// null id becomes an empty string. Any name not listed sorts by ShowAfterDate.
				return columnName switch
				{
					FlagColumnName => ConversationSort.IsFlagged,
					IconColumnName => ConversationSort.IsUnread,
					PeopleColumnName or SendersColumnName => ConversationSort.Senders,
					PeopleOutgoingColumnName or RecipientsColumnName => ConversationSort.Recipients,
					SubjectColumnName => ConversationSort.Subject,
					SentColumnName => ConversationSort.OriginationDate,
					CATEGORY_COLUMN_NAME => ConversationSort.GetCategorySort(Categories.CommonOperations.LocalizeCategoryName),
					AttachmentColumnName => ConversationSort.HasAttachments,
					EncryptedColumnName => ConversationSort.HasEncryptedMessages,
					SignedColumnName => ConversationSort.HasSignedMessages,
					SnoozedColumnName => ConversationSort.EverSnoozed,
					FolderColumnName or AccountColumnName or AccountNameColumnName =>
						ConversationSort.GetAccountSort(a => Program.AccountManager.GetAccountById(a)?.Configuration.GetLocalizedAccountName() ?? a ?? string.Empty),
					MessageCountColumnName => ConversationSort.MessageCount,
					DeliveredColumnName => ConversationSort.ReceivedDate,
					TrackingPixelColumnName => ConversationSort.HasTrackingPixelMessages,
					NoteColumnName => ConversationSort.Notes,
					SyncStateColumnName => ConversationSort.SyncState,
					PreviewColumnName => ConversationSort.Preview,
					ClassificationColumnName => ConversationSort.Classification,
					_ => ConversationSort.ShowAfterDate
				};
			}

			public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
			{
				// The title is taken from the group's first item, cast to ConversationItem.
				// Columns not listed here leave e.Text as the grid set it.
				switch(e.Column.Name) {
					case CATEGORY_COLUMN_NAME:
						e.Text = Categories.CommonOperations.GetCategoryDisplayNames((ConversationItem)e.Group[0].EnsureNotNull(), parentItemList.Folder);
						break;
					case AccountColumnName:
					case AccountNameColumnName:
					case FolderColumnName:
						e.Text = AccountUtils.GetAccountName((ConversationItem)e.Group[0].EnsureNotNull());
						break;
				}
			}

			public override bool ShouldSelectFirst(SortField[] sortFields)
			{
				return ColumnUtils.MailShouldSelectFirst(sortFields);
			}

			/// <inheritdoc />
			public override bool IsPinnedGroupAtEnd(SortField[] sortFields)
			{
				return ColumnUtils.MailPinnedGroupAtEnd(sortFields);
			}

			public override bool ShouldSelectRow()
			{
				// Whether a row is selected comes only from the user setting, not from the sort
				// fields.
				return Program.Settings.SelectFirstMessageInList;
			}

			public override void OnOpen(object sender, EventArgs e)
			{
				// Open does nothing while the control is read-only.
				if (!conversationsControl.ReadOnly)
				{
					conversationsControl.PerformOpenAction(false);
				}
			}

			/// <inheritdoc />
			public override void OnSelect(object sender, EventArgs e)
			{
				// AllowAutoMarkAsRead is turned on before base.OnSelect runs, so the base
				// selection handling runs with it already enabled. The check skips this when no
				// detail view is bound.
				if (conversationsControl.BoundMessageDetail != null) {
					conversationsControl.BoundMessageDetail.AllowAutoMarkAsRead = true;
				}

				base.OnSelect(sender, e);
			}

			/// <inheritdoc />
			public override bool UseCompactCategories
			{
				get
				{
					// Single-line rows use only the single-line tag option.
					if (!parentItemList.DataGrid.MultiLine)
						return Program.Settings.InlinedTagsInSinglelineOptions == ShowTagsOptionsSingleline.Full;

					// if the only message preview contains category names, move the categories to the second line
					// so they don't get cut off by the preview text
					return PreviewMaxNumberOfLines == 0 || thirdTextColumn == null || 
					       Program.Settings.InlinedTagsInCompactOptions == ShowTagsOptionsCompact.Full;
				}
			}
			
			protected override void UpdateSelectedItem()
			{
				// Outside Everywhere mode this returns at once, with no events raised and no
				// detail refresh.
				if (CommonSettings.ConversationsMode != ConversationsModeOptions.Everywhere)
				{
					return;
				}

				if (conversationsControl.SelectedMessageChanging != null)
				{
					conversationsControl.SelectedMessageChanging(this, EventArgs.Empty);
				}

				// When Item2 is set, a single message in the conversation is selected and the
				// detail shows just that message. Otherwise it shows the conversation in Item1 in
				// conversation mode. UseConversations is set before Refresh so the refresh uses
				// the right mode.
				if (conversationsControl.CurrentItem.Item2 != null && conversationsControl.messageDetail != null)
				{
					conversationsControl.messageDetail.UseConversations = false;
					conversationsControl.messageDetail.Refresh(conversationsControl.CurrentItem.Item2!);
				}
				else if (conversationsControl.messageDetail != null)
				{
					conversationsControl.messageDetail.UseConversations = true;
					conversationsControl.messageDetail.Refresh(conversationsControl.CurrentItem.Item1);
				}

				if (conversationsControl.SelectedMessageChanged != null)
				{
					conversationsControl.SelectedMessageChanged(this, EventArgs.Empty);
				}
			}

			/// <inheritdoc />
			protected override void GetItemFlaggedAndIcon(object item, out bool flagged, out bool unread)
			{
				// For a conversation, both flags come straight from its properties. For a
				// MailItem, unread means GetUnreadIcon returns an icon at the scaled16 size.
				if (item is ConversationItem ci)
				{
					flagged = ci.IsFlagged;
					unread = ci.IsUnread;
				} 
				else if (item is MailItem m)
                {
					flagged = m.Flagged;
					unread = GetUnreadIcon(m, scaled16) != null;
                } 
                else
                {
					// Any other item type reports neither flagged nor unread.
					flagged = unread = false;
                }
			}

			/// <inheritdoc />
			protected override bool IsItemUnread(object item)
			{
				// Items of any other type count as read.
				return (item is ConversationItem ci && ci.IsUnread) ||
				       (item is MailItem m && m.IsUnread);
			}

			/// <inheritdoc />
			protected override bool IsTimeColumn(DataGridColumn column)
			{
				// Both the sub-item time column and the time column chosen by LayoutFields count
				// as time columns.
				return column == subItemsTimeColumn || column == timeColumn;
			}

			public override void LayoutFields(ControlDataGrid controlDataGrid, 
				DataGridRefreshMultilineContentPositionsEventArgs e)
			{
				// Positions from the previous layout are cleared first, so a column that loses its
				// role does not keep a stale placement.
				foreach (var c in new[]
				         {
					         firstTextColumn,
					         timeColumn,
					         secondTextColumn,
					         thirdTextColumn,
					         avatarColumn,
					         trashColumn,
					         folderColumn,
					         rsvpColumn
				         })
				{
					if (c != null)
						c.MultiLineContentPosition = null;
				}

				firstTextColumn = null;
				timeColumn = null;
				secondTextColumn = null;
				thirdTextColumn = null;
				avatarColumn = null;
				trashColumn = null;
				folderColumn = null;
				rsvpColumn = null;

				var fixedWidthColumns = new List<DataGridColumn>();
				// Roles go by the first match in grid column order. With the columns Subject,
				// Senders, Received, firstTextColumn is Subject, secondTextColumn is Senders and
				// timeColumn is Received. A text column that comes after both text roles are
				// filled falls through to the later branches.
				foreach(var column in controlDataGrid.Columns) {
					if (firstTextColumn == null &&
					    column.Name is PeopleColumnName or PeopleOutgoingColumnName or SendersColumnName or RecipientsColumnName or SubjectColumnName)
					{
						firstTextColumn = column;
					} 
					else if (timeColumn == null && 
					         column.Name is ReceivedColumnName or SentColumnName or DeliveredColumnName) 
					{
						timeColumn = column;
					} 
					else if (secondTextColumn == null && 
					         column.Name is PeopleColumnName or PeopleOutgoingColumnName or SendersColumnName or RecipientsColumnName or SubjectColumnName)
					{
						secondTextColumn = column;
					} 
					else if (column.Name == PreviewColumnName && PreviewMaxNumberOfLines > 0)
					{
						thirdTextColumn = column;
					}
					else if (column.Name == CATEGORY_COLUMN_NAME)
					{
						categoryColumn = column;
					}
					else if (column.Name == MessageCountColumnName)
					{
						messageCountColumn = column;
					}
					else if (column.Name == AccountColumnName)
					{
						accountColumn = column;
					}
					else if (column.Name == AvatarColumnName && ShowAvatar)
					{
						avatarColumn = column;
					}
					else if (column.Name == TrashColumnName && ShowTrash())
					{
						trashColumn = column;
					}
                    //These columns need to be set already here, before they get into GetPreferredWidthForTrash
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
						if (column.Name == IconColumnName)
						{
						    iconColumn = column;
						}
						fixedWidthColumns.Add(column);
					}
				}

				var moveTimeToRightColumn = false;
				// When a preview and a folder column are both present, the fixed-width columns and
				// the message count use first argument 2 instead of 1, and their right padding
				// grows by the trash width.
				if (thirdTextColumn != null && folderColumn != null) {
					moveTimeToRightColumn = true;
				}

				var scale = ScaleUtils.GetScaleFactor(parentItemList);
				// Width is kept free on the right for the trash column, only when that column is
				// shown.
				var firstTextRightLineWidth = trashColumn == null ? 0 : GetPreferredWidthForTrash();
				
				// The second text line is indented by the avatar size when an avatar is shown.
				var secondTextColumnOffset = avatarColumn == null ? 0 : CurrentAvatarColumnSize;
				
				// Secondary text uses a colour mixed from ControlText and ControlDark with factor
				// 0.3.
				var textColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.3F);

				var avatarTopOffset = thirdTextColumn == null ? 2 : 0;
				// Centres the text block vertically: row height minus two lines, minus the preview
				// height (one LineHeight plus each extra line at the unscaled font height), minus
				// avatarTopOffset when there is no preview, then halved and kept at 0 or more.
				// Example: row 80, LineHeight 16, two preview lines, font height 15 at scale 1
				// gives (80 - 32 - 31) / 2 = 8.
				var firstTextVerticalOffset = Math.Max(0,
					(parentItemList.DataGrid.CurrentRowHeightUnscaled - 2 * e.LineHeight -
					 (PreviewMaxNumberOfLines <= 0
						 ? 0
						 : (e.LineHeight + (PreviewMaxNumberOfLines - 1) *
						  (int)Math.Round(parentItemList.DataGrid.Font.Height / scale.Height))) - (thirdTextColumn != null ? 0 : avatarTopOffset)) / 2);

				// Centres a 16 px icon in a line: LineHeight 20 gives 2. It is 0 when there is no
				// preview.
				var fixedIconWidth = thirdTextColumn == null ? 0 : Math.Max(0, e.LineHeight - 16) / 2;

				var spaceBetweenFlagAndIconColumns = 6;
				// The flag column takes 22 px: its 16 px icon plus the 6 px gap before the icon
				// column.
				var flagColumnWidth = 16 + spaceBetweenFlagAndIconColumns;

				var flagColumnFound = false;
				var fixedWidthColumnFound = false;
				// Counts down from the number of fixed-width columns, so each fixed column other
				// than flag and icon gets a distinct second argument. With icon, flag and two more
				// columns, those two get 4 and 3.
				var remainingWidth = fixedWidthColumns.Count;
				foreach(var previousColumn in fixedWidthColumns) {
					if (previousColumn.Name == IconColumnName) {
						// The icon column is only marked as found here; it is placed after this
						// loop.
						fixedWidthColumnFound = true;
					}
					else if (previousColumn.Name == FlagColumnName)
					{
						previousColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 16, new Padding(6 + e.HorizontalMargin, avatarColumn == null ? 4 : 0, 6, 0), false, SystemColors.ControlText, TextFormatFlags.Left);
						flagColumnFound = true;
					}
					else {
						previousColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(moveTimeToRightColumn ? 2 : 1, remainingWidth, 16, 
							new Padding(3, (moveTimeToRightColumn ? 0 : fixedIconWidth) + firstTextVerticalOffset + avatarTopOffset, 10 + (moveTimeToRightColumn ? firstTextRightLineWidth : 0), 0), true, SystemColors.ControlText, TextFormatFlags.Right);

						remainingWidth--;
					}
				}

				var multiLineFormat = TextFormatFlags.NoPadding;
				if (iconColumn != null) {
					// The icon's top padding is 8 without an avatar and 2 with one. It is pushed
					// down by one multi-line line height when there is no flag column.
					iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 16, new Padding(6 + e.HorizontalMargin, (avatarColumn == null ? 8 : 2) + (flagColumnFound ? 0 : parentItemList.DataGrid.MultilineLineHeight), 6, 0), false, SystemColors.ControlText, TextFormatFlags.Left);
				}

				if (timeColumn != null) {
					timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0, new Padding(22, Math.Max(0, firstTextVerticalOffset - 2), 6 + firstTextRightLineWidth, 0), true, SystemColors.ControlText, TextFormatFlags.Bottom | TextFormatFlags.Right);
				}

				if (pinColumn != null) {
					pinColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(22, fixedIconWidth + firstTextVerticalOffset + avatarTopOffset, 10 + firstTextRightLineWidth, 0), true, SystemColors.ControlText, TextFormatFlags.Bottom | TextFormatFlags.Right);
				}

				if (avatarColumn != null) {
					// The avatar's left padding is 6 plus margin when neither flag nor icon was
					// found. It adds the 22 px flag width only when a flag was found and no icon.
					avatarColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 3, CurrentAvatarColumnSize, new Padding((flagColumnFound || fixedWidthColumnFound ? 0 : 6) + e.HorizontalMargin + (!flagColumnFound || fixedWidthColumnFound ? 0 : flagColumnWidth), 6, 0, 0), false, controlDataGrid.ForeColor, multiLineFormat);
				}

				if (firstTextColumn != null) {
					// The first text's left padding adds 22 when there is a flag but no icon, 6
					// when there is neither, and 0 when an icon was found. Without trash, the
					// right padding is -6.
					firstTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 4, 0, new Padding(6 + e.HorizontalMargin + (!flagColumnFound || fixedWidthColumnFound ? !fixedWidthColumnFound && !flagColumnFound ? spaceBetweenFlagAndIconColumns : 0 : flagColumnWidth), firstTextVerticalOffset, firstTextRightLineWidth - 6, 0), false, SystemColors.ControlText, multiLineFormat | TextFormatFlags.Bottom);
				}

				if (secondTextColumn != null) {
					// The second text's left padding follows the opposite rule to the first text:
					// 22 when there is an icon but no flag, 6 when there is neither, and 0 when a
					// flag was found. It is centred vertically only when a preview line follows.
					secondTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, moveTimeToRightColumn ? 5 : fixedWidthColumns.Count + 2, 0, new Padding(6 + e.HorizontalMargin + secondTextColumnOffset + (!fixedWidthColumnFound || flagColumnFound ? fixedWidthColumnFound || flagColumnFound ? 0 : spaceBetweenFlagAndIconColumns : flagColumnWidth), firstTextVerticalOffset + avatarTopOffset, 15, 0), false, textColor, thirdTextColumn == null ? multiLineFormat : TextFormatFlags.VerticalCenter | multiLineFormat);
				}
				
				if (accountColumn != null) {
					accountColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(3, firstTextVerticalOffset + avatarTopOffset + fixedIconWidth, 10, 0), true, textColor,
						TextFormatFlags.Right);
				}
				
				if (messageCountColumn != null) {
					messageCountColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(moveTimeToRightColumn ? 2 : 1, 2, 0, new Padding(3, firstTextVerticalOffset + avatarTopOffset, 8 + (moveTimeToRightColumn ? firstTextRightLineWidth : 0), 0), true, textColor, (thirdTextColumn == null || moveTimeToRightColumn ? 0 : TextFormatFlags.VerticalCenter) | TextFormatFlags.Right);
				}

				if (trashColumn != null) {
					// Centres the 16 px trash icon in the line, 2 px lower.
					trashColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0, new Padding(0, firstTextVerticalOffset + avatarTopOffset + (e.LineHeight - 16) / 2 + 2, 2, 0), true, textColor, TextFormatFlags.Right);
				}

				// Left indent shared by the category, preview and third-line text. Example: margin
				// 4, avatar 32 and a flag found give 6 + 4 + 32 + 22 = 64.
				var folderColumnOffset = 6 + e.HorizontalMargin + secondTextColumnOffset + (fixedWidthColumnFound || flagColumnFound ? flagColumnWidth : spaceBetweenFlagAndIconColumns);

				if (categoryColumn != null) {
					// With a preview, categories go to the third-line group at the shared indent.
					// Otherwise they sit right-aligned with second argument 3 in group 1.
					if (thirdTextColumn != null && PreviewMaxNumberOfLines > 0) {
						categoryColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(2, 0, 0, new Padding(folderColumnOffset, firstTextVerticalOffset + avatarTopOffset, 7, 0), true, textColor, TextFormatFlags.Default);
					}
					else {
						categoryColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 3, 0, new Padding(3, firstTextVerticalOffset + avatarTopOffset, 10, 0), true, textColor, TextFormatFlags.Right);
					}
				}

				if (thirdTextColumn != null) {
					// The RSVP placement depends on whether a folder column exists. The preview's
					// second argument below goes up by one when RSVP is shown, so the two never
					// share a value.
					if (rsvpColumn != null) {
						if (folderColumn != null) {
							rsvpColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 2, 0, new Padding(3, firstTextVerticalOffset, firstTextRightLineWidth, 0), true, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
						}
						else {
							rsvpColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(2, moveTimeToRightColumn ? fixedWidthColumns.Count : 2, 0, new Padding(3, firstTextVerticalOffset + 2 * avatarTopOffset, 8 + firstTextRightLineWidth + 4, 0), true, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
						}
					}
					thirdTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(2, (moveTimeToRightColumn ? fixedWidthColumns.Count : 2) + (rsvpColumn != null ? 1 : 0), 0, new Padding(folderColumnOffset, firstTextVerticalOffset + 2 * avatarTopOffset, 8 + firstTextRightLineWidth + (moveTimeToRightColumn ? 6 : 0), 0), false, textColor, multiLineFormat);

					if (folderColumn != null) {
						// The folder column is placed only when a preview exists. Its left padding
						// shrinks from 22 to 3 when an account column is also present.
						folderColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 2, 0, new Padding(accountColumn == null ? 22 : 3, firstTextVerticalOffset, firstTextRightLineWidth, 0), true, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
					}
				}
			}
		}
	}
}
