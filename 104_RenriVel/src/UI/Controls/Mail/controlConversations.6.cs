/*
 * Drives how the conversation list's grid behaves for two row kinds: conversation rows and the
 * message rows shown under them. The constructor attaches handlers to the parent control's grid
 * events. Each handler branches on the column name and on whether the bound row is a conversation
 * or a mail item, to decide tooltips, accessibility text and preferred cell widths. Sorting and
 * reordering are blocked for the trash column. Two static helpers classify folders and mail items
 * by folder type and categories.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.Categories;

using static RenriVel.Storage.Application.FolderExtensions;

#pragma warning disable IDE1006 // Naming Styles

namespace RenriVel.UI.Controls.Mail;

public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable, IControlWithPopup
{
	/// <summary>
	/// True only when the flag with value 2 is set in the folder's type and the folder has no query
	/// text and folders.
	/// </summary>
	internal static bool IsVirtualFolderWithoutQuery(Folder f) { return ((int)f.Type & 2) != 0 && (object)f.QueryTextAndFolders == null; }
	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, a mail counts as archivable when its folder is
	/// archivable, or when it sits in a Gmail all-mail or label folder and also carries the
	/// "\\Inbox" category.
	/// </summary>
	internal static bool IsArchivableMail(MailItem mi) { return ((Item<MailItem, IMailRepositoryItem>)mi).Folder.IsArchivableFolder() || ((Item<MailItem, IMailRepositoryItem>)mi).Folder.IsGmailAllOrLabelFolder() && ((ICollection<string>)((Item<MailItem, IMailRepositoryItem>)mi).CategoryNames).Contains("\\Inbox"); }
	protected partial class ConversationItemBehaviour : MessageItemBehaviour<ConversationItem, MailItem>, IDisposable
	{
		private const string PeopleColumnName = "People";
		private const string SendersColumnName = "Senders";
		private const string PeopleOutgoingColumnName = "PeopleOutgoing";
		private const string RecipientsColumnName = "Recipients";
		public const string MessageCountColumnName = "MessageCount";
		private Font messageCountFont;

		private readonly MeasureTextCache measureCache;
		private readonly controlConversations conversationsControl;

		private Image bitmapArrowDown;
		private Image bitmapArrowRight;

		/// <summary>
		/// Builds the expand arrows of the rows with sub-items, tinted with the theme's grid image
		/// colour.
		/// </summary>
		private void RefreshBitmaps(Graphics graphics, RenriVel.Common.UI.Themes.IColorTheme theme)
		{
			// Both arrows are made at the scaled 16-pixel size, with the source gray (150,150,150)
			// replaced by the theme tint, so they must be rebuilt for the theme they are drawn
			// with.
			bitmapArrowDown = ImageResources.ArrowDownGray.GetSuitableImageForSizeRecolored(graphics, scaled16, Color.FromArgb(150, 150, 150), theme.MainFormGridImageTintColor);
			bitmapArrowRight = ImageResources.ArrowRightGray.GetSuitableImageForSizeRecolored(graphics, scaled16, Color.FromArgb(150, 150, 150), theme.MainFormGridImageTintColor);
		}

		private Rectangle messageCountRect;

		private DataGridColumn timeColumn, categoryColumn, messageCountColumn, accountColumn, thirdTextColumn, avatarColumn, iconColumn, trashColumn, folderColumn, rsvpColumn, pinColumn;
		private DataGridColumn subItemsSecondTextColumn, subItemsTimeColumn, subItemsAvatarColumn, subItemsCategoryColumn, subItemsIconColumn, subitemsTrashColumn, subItemsFolderColumn, subItemsRsvpColumn;

		protected override bool IsMailBehavior => false;

		/// <summary>
		/// Starts as an empty dictionary, not null.
		/// </summary>
		private IReadOnlyDictionary<IAccount, MailAddress[]> accountAddresses = new Dictionary<IAccount, MailAddress[]>();

		public ConversationItemBehaviour(controlConversations parentControl)
			: base(parentControl)
		{
			conversationsControl = parentControl;
			// The handlers are attached to the parent's grid, so they fire for every row that grid
			// shows, conversations and messages alike.
			parentControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
			parentControl.DataGrid.CellClicked += DataGrid_CellClicked;
			parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;
			parentControl.DataGrid.NeedAccessibilityItemText += DataGrid_NeedAccessibilityItemText;
			parentControl.DataGrid.NeedAccessibilityColumnValue += DataGrid_NeedAccessibilityColumnValue;
			parentControl.DataGrid.BeforeSortChanging += DataGrid_BeforeSortChanging;
			parentControl.DataGrid.BeforeColumnReordering += DataGrid_BeforeColumnReordering;

			// Text is measured without padding, so measured widths carry no extra margin.
			measureCache = new MeasureTextCache(Size.Empty, TextFormatFlags.NoPadding, 1000);
		}

		private void DataGrid_BeforeColumnReordering(object sender, DataGridCellColumnCancelEventArgs e)
		{
			// Cancelling the event keeps the trash column in place; the sort handler below does
			// the same, so that column can be neither moved nor used as a sort key.
			if (e.Column != null && e.Column.Name == TrashColumnName)
				e.Cancel = true;
		}

		private void DataGrid_BeforeSortChanging(object sender, DataGridCellColumnCancelEventArgs e)
		{
			if (e.Column != null && e.Column.Name == TrashColumnName)
				e.Cancel = true;
		}

		private void DataGrid_NeedAccessibilityItemText(object sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.BoundObject is ConversationItem conv)
			{
				// Conversation rows take their read state from IsUnread and return early, so the
				// mail branch below never sees them.
				e.Value = (conv.IsUnread ? RenriVel.Resources.UI.Controls_base.UnreadConversation : RenriVel.Resources.UI.Controls_base.ReadConversation);

				return;
			}

			// Message rows are read when they have the read flag, while conversations use
			// IsUnread. The two row kinds therefore draw their state from different sources.
			if (e.BoundObject is MailItem mail)
				e.Value = mail.ActionFlags.HasFlag(RenriVel.Storage.MailFlags.HasBeenRead) ? RenriVel.Resources.UI.Controls_base.ReadMessage : RenriVel.Resources.UI.Controls_base.UnreadMessage;
		}

		private void DataGrid_NeedAccessibilityColumnValue(object sender, DataGridCellNeedValueEventArgs e)
		{
			// The icon column gives no spoken value; every other column reuses the text the grid
			// displays in that cell.
			if (e.Column != null && e.Column.Name == IconColumnName)
			{
				e.Value = null;
				return;
			}

			if ((object)e.Column != null)
				e.Value = (object)conversationsControl?.DataGrid.GetCellText(e.Column, e.BoundObject);
		}

		private void DataGrid_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
		{
			// In multi-line mode the sent and received columns always show a tooltip, and the
			// tooltip text is not set here.
			if (parentItemList.DataGrid.MultiLine)
			{
				if (e.Column.Name == SentColumnName || e.Column.Name == ReceivedColumnName)
				{
					e.Action = CustomToolTipAction.Show;
					return;
				}
			}

			if (e.Column.Name == AccountColumnName)
			{
				// Only conversation rows get an account name. Message rows and unnamed accounts
				// end up with an empty string, but the tooltip is still shown.
				ConversationItem accountConversation = e.BoundObject as ConversationItem;
				string accountName;
				if ((object)accountConversation == null)
				{ accountName = null; }
				else { accountName = AccountUtils.GetAccountName(accountConversation); }
				if (accountName == null)
					accountName = string.Empty;
				e.Text = accountName;
				e.Action = CustomToolTipAction.Show;
				return;
			}

			if (e.Column.Name == SyncStateColumnName && e.BoundObject is ConversationItem conversationItem)
			{
				// A sync-state tooltip appears only when the state's numeric value is above zero.
				// A state of zero falls through, and no later branch matches this column, so no
				// tooltip action is set.
				if ((int)conversationItem.SyncState > 0)
				{
					e.Action = CustomToolTipAction.Show;
					e.Text = MessageItemBehaviour<ConversationItem, MailItem>.GetSyncStateTooltip(conversationItem);
					return;
				}
			}

			if (e.Column.Name == SyncStateColumnName && e.BoundObject is MailItem mailItem)
			{
				if ((int)mailItem.SyncState > 0)
				{
					e.Action = CustomToolTipAction.Show;
					e.Text = MessageItemBehaviour<ConversationItem, MailItem>.GetSyncStateTooltip(mailItem);
					return;
				}
			}

			// Applies only to message rows in single-line mode.
			if (e.Column.Name == SubjectColumnName && !parentItemList.DataGrid.MultiLine && e.BoundObject is MailItem mail)
			{
				string toolTipText = mail.Preview ?? string.Empty;
				// When the grid has no folder column, the folder name is put in front of the
				// preview; a preview "Hi" in folder "Sent" becomes "[Sent] Hi".
				if (parentItemList.DataGrid.Columns.All((DataGridColumn c) => c.Name != FolderColumnName) && (object)mail != null)
					toolTipText = "[" + mail.DisplayFolderName + "] " + toolTipText;

				e.Action = CustomToolTipAction.Show;
				e.Text = toolTipText;
			}
		}

		private int getMessageCountSize(ConversationItem conv)
		{
			// The width grows with the digit count: 17 + 6 per digit + 5 before scaling. A count
			// of 12 has 2 digits, which gives 17 + 12 + 5 = 34.
			int length = conv.MessageCount.ToString().Length;
			return ScaleUtils.Scale((Control)parentItemList, 17 + length * 6 + 5);
		}

		protected override void DataGrid_CellNeedWidth(object sender, DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
		{
			if (e.DataObject is ConversationItem conversation)
			{
				if (e.Column.Name == MessageCountColumnName)
				{
					// A conversation with one message or fewer gets zero width, so no count badge
					// takes space.
					if (conversation.MessageCount > 1)
						e.PreferredWidth = getMessageCountSize(conversation);
					else
						e.PreferredWidth = 0;
				}
				else if (e.Column.Name == FolderColumnName
					&& parentItemList.DataGrid.MultiLine && e.Column.MultiLineContentPosition != null)
				{
					// Example: MaximumWidth 300, trash width 20 and a 16-pixel icon give (300 - 20
					// - 16) / 2 = 132. A folder name measured at 150 is then capped at 132, plus
					// 4, giving 136.
					var availableSpaceForFolderName = (e.MaximumWidth - GetPreferredWidthForTrash() - scaled16.Width) / 2; // requirement: at least 50% space for the rest of the columns (subject and preview)
					var conversationFolder = parentItemList.GetFolderTextConversation(conversation, false);
					var neededSpace = TextRenderer.MeasureText(e.Graphics, conversationFolder, folderNameFont ?? ((Control)parentItemList.DataGrid).Font, new Size(int.MaxValue, int.MaxValue), e.Column.MultiLineContentPosition.TextFlags | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine).Width;

					e.PreferredWidth = Math.Min(neededSpace, availableSpaceForFolderName) + 4; // compensate for MeasureText bug (resulting text is too short a few pixels)
				}
			}
			else if (e.DataObject is MailItem mail
				&& e.Column.Name == FolderColumnName
				&& parentItemList.DataGrid.MultiLine && e.Column.MultiLineContentPosition != null
				&& Program.Settings.ConversationsShowMessagesFromOtherFolders)
			{
				var availableSpaceForFolderName = (e.MaximumWidth - GetPreferredWidthForTrash() - scaled16.Width) / 2; // requirement: at least 50% space for the rest of the columns (subject and preview)
				var mailFolder = mail.DisplayFolderName;
				var neededSpace = TextRenderer.MeasureText(e.Graphics, mailFolder, folderNameFont ?? ((Control)parentItemList.DataGrid).Font, new Size(int.MaxValue, int.MaxValue), e.Column.MultiLineContentPosition.TextFlags | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine).Width;

				e.PreferredWidth = Math.Min(neededSpace, availableSpaceForFolderName) + 4; // compensate for MeasureText bug (resulting text is too short a few pixels)
			}

			// The base handler runs afterwards for every cell, including the ones whose width was
			// set above.
			base.DataGrid_CellNeedWidth(sender, e);
		}
	}
}
#pragma warning restore IDE1006 // Naming Styles
