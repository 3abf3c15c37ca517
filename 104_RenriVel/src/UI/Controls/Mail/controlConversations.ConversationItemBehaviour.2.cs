/*
 * Handles mouse clicks, column layout and cell text for a list whose rows are conversations, and
 * whose expanded rows show that conversation's mail items as sub-rows. A left click on a sub-row
 * goes to the mail-item handler. A left click on a conversation row is resolved in order: trash,
 * then the expand toggle on the message count, then flag, pin or read-state toggles. In multiline
 * mode, flag and read state are chosen by hit-testing icon rectangles rather than by column.
 * GetColumnConfig picks the default columns from the config kind, and the text methods render
 * participants through PersonToShortString.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.UI.Categories;
using RenriVel.UI.Mail;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.Mail
{
	public partial class controlConversations
	{
		protected partial class ConversationItemBehaviour : MessageItemBehaviour<ConversationItem, MailItem>, IDisposable
		{
			private void DataGrid_CellClicked(
				object sender,
				DataGridCellClickedEventArgs e)
			{
				// Toggles the flag for the whole conversation. Turning it on flags only the newest
				// message by ReceivedDate, and an empty conversation gets nothing. Turning it off
				// unflags every matching message, grouped by the folder each one sits in.
				void flag(ConversationItem conversation)
				{
					var flag = !conversation.IsFlagged;
					// Narrows the conversation's folder to the messages whose conversation id
					// matches, so the toggle touches only this thread.
					var mailItemCollection = conversation.Folder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId), false).MailItems;
					var first = mailItemCollection.OrderByDescending(m => m.ReceivedDate).FirstOrDefault();

					if (flag)
					{
						if (first != null)
						{
							first.Flagged = true;
						}
					}
					else
					{
						mailItemCollection.ForEachFolder((p, q) => p.MailItems.UnFlag(q));
					}
				}

				// Same pattern as flag: pinning marks only the newest message, and unpinning
				// clears the pin on every message of the conversation, folder by folder.
				void pin(ConversationItem conversation)
				{
					var pin = !conversation.IsPinned;
					var mailItemCollection = conversation.Folder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId), false).MailItems;
					var first = mailItemCollection.OrderByDescending(m => m.ReceivedDate).FirstOrDefault();

					if (pin)
					{
						if (first != null)
						{
							first.IsPinned = true;
						}
					}
					else
					{
						mailItemCollection.ForEachFolder((p, q) => p.MailItems.Unpin(q));
					}
				}

				// Sets the read state of every message in the conversation at once, based on the
				// conversation's overall state rather than each message's own state.
				void markUnread(ConversationItem conversation)
				{
					var mailItemCollection = conversation.Folder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId), false).MailItems;
					// Turns off automatic mark-as-read in the bound detail view before the change,
					// so that view does not mark the messages read again on its own.
					if (conversationsControl.BoundMessageDetail != null)
					{
						conversationsControl.BoundMessageDetail.AllowAutoMarkAsRead = false;
					}
					// An unread conversation becomes fully read; any other conversation has all
					// its messages marked unread.
					if (conversation.IsUnread)
					{
						conversationsControl.MarkAsRead(mailItemCollection);
					}
					else
					{
						conversationsControl.MarkAsUnread(mailItemCollection);
					}
				}

				// Sub-row clicks are handed to the mail-item handler. The next check then returns,
				// because a MailItem is never a ConversationItem.
				if(e.BoundObject is MailItem mi)
				{
					this.DataGrid_CellClicked_MailItem(sender, e);
				}

				if (!(e.BoundObject is ConversationItem conversation) || e.MouseButtons != MouseButtons.Left)
				{
					return;
				}

				// Single-line mode detects trash by its column name. Multiline mode instead tests
				// the current cursor position, converted to grid client coordinates, against the
				// trash bounds computed for the row.
				if ((e.Column != null && !parentItemList.DataGrid.MultiLine && e.Column.Name == TrashColumnName) ||
					(parentItemList.DataGrid.MultiLine && this.GetTrashBoundsForRow(e.RowIndex).Contains(parentItemList.DataGrid.PointToClient(Control.MousePosition))))
				{
					// Deletes just this conversation and returns, so a trash click never also
					// expands, flags or pins the row.
					conversationsControl.Delete(Enumerable.Repeat(conversation, 1), false, false);
					return;
				}

				// Adds the click offset to the cell origin to get grid coordinates: a cell at
				// (300,40) clicked at (12,5) gives (312,45). That point is compared with
				// messageCountRect below.
				var point = Point.Add(e.Bounds.Location, new Size(e.Location));
				var canExpand = false;

				// Expansion happens on a click in the message count column, or on a click in the
				// subject column that falls within the horizontal span of messageCountRect. Both
				// require CanExpandSubItems.
				if ((e.Column != null && e.Column.Name == MessageCountColumnName && CanExpandSubItems(conversation)) ||
					(CanExpandSubItems(conversation) && e.Column != null && e.Column.Name == SubjectColumnName && point.X >= this.messageCountRect.Left && point.X <= this.messageCountRect.Right))
				{
					canExpand = true;

					// Clicking the row that is already expanded collapses it; clicking any other
					// row expands this conversation instead.
					if (parentItemList.DataGrid.SubItemsExpandedItemRow == e.RowIndex)
                    {
						parentItemList.DataGrid.SubItemsExpandedItem = null;
					}
                    else
                    {
						parentItemList.DataGrid.SubItemsExpandedItem = conversation;
						parentItemList.DataGrid.SubItemsBindingFontSelectionProperty = this.GetSubItemFontSelectionBindingProperty();
					}
					
					// Selection and focus move to the conversation whether it was expanded or
					// collapsed.
					parentItemList.DataGrid.SelectedItems = new List<object> { conversation };
					parentItemList.DataGrid.FocusedItem = conversation;

					this.RefreshHoveredRowTrash(e.RowIndex);
				}
                else
                {
					// In multiline rows the flag and icon columns share an area, so the exact icon
					// under the click decides the action.
					if (parentItemList.DataGrid.MultiLine && e.Column != null && (e.Column.Name == FlagColumnName || e.Column.Name == IconColumnName))
                    {
						this.GetItemFlaggedAndIcon(e.BoundObject, out var flagged, out var iconSmallUnread);

						Rectangle maskedUnreadRectangle;
						Rectangle maskedFlaggedRectangle;
						
						if (HasAvatarColumn() && Program.Settings.ShowAvatarsInMessageList)
                        {
							var cellRectangle = parentItemList.DataGrid.GetMultilineCellBoundaries(e.Column, e.RowIndex, e.RowBounds);
							this.GetUnreadFlagIconBoundsWithAvatar(cellRectangle, e.RowBounds, e.RowIndex, e.Column?.IsSubItemColumn ?? false, true, flagged, iconSmallUnread, null, out maskedUnreadRectangle, out maskedFlaggedRectangle);
						}
                        else
						{
							this.GetUnreadFlagIconBoundsWithoutAvatar(e.Column, e.RowBounds, e.RowIndex, true, flagged, iconSmallUnread, out maskedUnreadRectangle, out maskedFlaggedRectangle);
						}

						// Inflates by 2 pixels per side to widen the hit area: a 16×16 icon at
						// (100,20) becomes 20×20 at (98,18). An empty rectangle is left alone so
						// it cannot start catching clicks near the origin.
						if (!maskedUnreadRectangle.IsEmpty)
						{
							maskedUnreadRectangle.Inflate(2, 2);
						}
						
						if (!maskedFlaggedRectangle.IsEmpty)
						{
							maskedFlaggedRectangle.Inflate(2, 2);
						}

						var cp = Point.Add(e.Bounds.Location, new Size(e.Location));

						// The unread icon is tested first, so it wins where the two rectangles
						// overlap. Pin has no hit area in this multiline path.
						if (maskedUnreadRectangle.Contains(cp))
						{
							markUnread(conversation);
						}
						else if (maskedFlaggedRectangle.Contains(cp))
						{
							flag(conversation);
						}
                    }
                    else if (e.Column != null)
                    {
						// Single-line mode maps each column directly to its action.
						if (e.Column.Name == FlagColumnName)
						{
							flag(conversation);
						}
						else if (e.Column.Name == PinColumnName)
						{
							pin(conversation);
						}
						else if (e.Column.Name == IconColumnName)
						{
							markUnread(conversation);
						}
					}
                }

				// With this setting on, any click that did not hit the count badge toggles
				// expansion. If any conversation is already expanded, it is collapsed instead, so
				// this one is expanded only when nothing was open.
				if (Program.Settings.ConversationsAlwaysExpandSelectedConversation)
				{
					if (CanExpandSubItems(conversation) && !canExpand)
					{
						if (parentItemList.DataGrid.SubItemsExpandedItem == null)
						{
							parentItemList.DataGrid.SubItemsExpandedItem = conversation;
						}
						else
						{
							parentItemList.DataGrid.SubItemsExpandedItem = null;
						}

						this.RefreshHoveredRowTrash(e.RowIndex);
					}
				}
			}

			/// <summary>
			/// Applies the same click actions as conversation rows, but to one message only.
			/// </summary>
			private void DataGrid_CellClicked_MailItem(
				object sender,
				DataGridCellClickedEventArgs e)
			{
				MailItem mailItem;

				if (!(e.BoundObject is MailItem mail) || e.MouseButtons != MouseButtons.Left)
				{
					return;
				}
				
				mailItem = mail;
				if ((e.Column != null && !parentItemList.DataGrid.MultiLine && e.Column.Name == TrashColumnName) ||
					(parentItemList.DataGrid.MultiLine && this.GetTrashBoundsForRow(e.RowIndex).Contains(parentItemList.DataGrid.PointToClient(Control.MousePosition))))
				{
					// Deletes only the clicked message, not its conversation.
					conversationsControl.Delete(Enumerable.Repeat(mailItem, 1).ToList(), false, false);
					
					return;
				}

				if (e.Column == null)
				{
					return;
				}

				// Multiline sub-rows always take the icon geometry from subItemsIconColumn,
				// whatever column was clicked.
				if (e.Column.IsSubItemColumn && parentItemList.DataGrid.MultiLine && subItemsIconColumn != null)
				{
					this.GetItemFlaggedAndIcon(e.BoundObject, out var flagged, out var iconSmallUnread);
					
					Rectangle maskedUnreadRectangle;
					Rectangle maskedFlaggedRectangle;
					
					if (HasAvatarColumn() && Program.Settings.ShowAvatarsInMessageList)
					{
						var cellRectangle = parentItemList.DataGrid.GetMultilineCellBoundaries(subItemsIconColumn, e.RowIndex, e.RowBounds);
						this.GetUnreadFlagIconBoundsWithAvatar(cellRectangle, e.RowBounds, e.RowIndex, true, true, flagged, iconSmallUnread, null, out maskedUnreadRectangle, out maskedFlaggedRectangle);
					}
					else
					{
						this.GetUnreadFlagIconBoundsWithoutAvatar(subItemsIconColumn, e.RowBounds, e.RowIndex, true, flagged, iconSmallUnread, out maskedUnreadRectangle, out maskedFlaggedRectangle);
					}

					if (!maskedUnreadRectangle.IsEmpty)
					{
						maskedUnreadRectangle.Inflate(2, 2);
					}

					if (!maskedFlaggedRectangle.IsEmpty)
					{
						maskedFlaggedRectangle.Inflate(2, 2);
					}

					var cp = Point.Add(e.Bounds.Location, new Size(e.Location));

					if (maskedUnreadRectangle.Contains(cp))
					{
						// When no preview lines are shown, the unread icon area toggles the flag
						// instead of the read state.
						if (this.PreviewMaxNumberOfLines == 0)
						{
							mailItem.Flagged = !mailItem.Flagged;
						}
						else
						{
							if (mailItem.IsUnread)
							{
								conversationsControl.MarkAsRead(new MailItem[] { mailItem });
							}
							else
							{
								conversationsControl.MarkAsUnread(new MailItem[] { mailItem });
							}							
						}
					}
					else if (maskedFlaggedRectangle.Contains(cp))
					{
						mailItem.Flagged = !mailItem.Flagged;
					}
				}
				else if (mailItem != null)
				{
					if (e.Column.Name == IconColumnName)
					{
						// Disables auto mark-as-read, as in markUnread, before changing this
						// single message.
						if (conversationsControl.BoundMessageDetail != null)
						{
							conversationsControl.BoundMessageDetail.AllowAutoMarkAsRead = false;
						}
						if (mailItem.IsUnread)
						{
							conversationsControl.MarkAsRead(new MailItem[] { mailItem });
						}
						else
						{
							conversationsControl.MarkAsUnread(new MailItem[] { mailItem });
						}
					}
					else if (e.Column.Name == FlagColumnName)
					{
						mailItem.Flagged = !mailItem.Flagged;
					}
					else if (e.Column.Name == PinColumnName)
					{
						mailItem.IsPinned = !mailItem.IsPinned;
					}
				}
			}
						
			/// <summary>
			/// Returns null for any kind that is not one of the four conversation kinds. "send"
			/// selects outgoing columns and "search" adds folder and account columns; "all" lists
			/// every available column, and multiline adds extra columns. Example:
			/// ConversationsOutgoing with neither flag set gives Flag, Pin, Icon, Avatar,
			/// Recipients, Subject, Sent and Attachment.
			/// </summary>
			public override ColumnConfig GetColumnConfig(
				ColumnConfigKind kind,
				bool multiline,
				bool all)
			{
				if (kind == ColumnConfigKind.Conversations ||
					kind == ColumnConfigKind.ConversationsOutgoing ||
					kind == ColumnConfigKind.ConversationsWithFolder ||
					kind == ColumnConfigKind.ConversationsWithFolderOutgoing)
				{
					var send = kind == ColumnConfigKind.ConversationsOutgoing || kind == ColumnConfigKind.ConversationsWithFolderOutgoing;
					var search = kind == ColumnConfigKind.ConversationsWithFolder || kind == ColumnConfigKind.ConversationsWithFolderOutgoing;

					var columns = new List<ColumnItem>();
					ColumnItem primarySortColumn = null;
					ColumnItem secondarySortColumn = null;

					columns.Add(new ColumnItem(FlagColumnName, 24));
					columns.Add(new ColumnItem(PinColumnName, 24));
					columns.Add(new ColumnItem(IconColumnName, 24));

					columns.Add(new ColumnItem(AvatarColumnName, 30));

					if (!send)
					{
						columns.Add(new ColumnItem(SendersColumnName, 150));
					}
					else
					{
						columns.Add(new ColumnItem(RecipientsColumnName, 150));
					}

					columns.Add(new ColumnItem(SubjectColumnName, 260));

					// Received is the primary sort column and is added for incoming kinds, or for
					// outgoing kinds when all is set.
					if (!send || all)
					{
						columns.Add(primarySortColumn = new ColumnItem(ReceivedColumnName, 120));
						if (all)
						{
							columns.Add(new ColumnItem(DeliveredColumnName, 120));
						}
					}

					if (search || (all && !multiline))
					{
						columns.Add(new ColumnItem(FolderColumnName, 150));
					}
					
					// Sent is the secondary sort column and is always present for outgoing kinds.
					if (send | all)
					{
						columns.Add(secondarySortColumn = new ColumnItem(SentColumnName, 120));
					}

					if (all || multiline)
					{
						columns.Add(new ColumnItem(CATEGORY_COLUMN_NAME, 90));
						columns.Add(new ColumnItem(EncryptedColumnName, 24));
						columns.Add(new ColumnItem(SignedColumnName, 24));
						columns.Add(new ColumnItem(SnoozedColumnName, 24));
						columns.Add(new ColumnItem(TrackingPixelColumnName, 24));
						columns.Add(new ColumnItem(NoteColumnName, 24));
						if (this.ShowSyncStateColumn)
						{
							columns.Add(new ColumnItem(SyncStateColumnName, 24));
						}						
					}
					columns.Add(new ColumnItem(AttachmentColumnName, 24));

					if (all || multiline)
					{
						columns.Add(new ColumnItem(MessageCountColumnName, 40));
					}					

					if (search)
					{
						if (all && !multiline)
						{
							columns.Add(new ColumnItem(AccountNameColumnName, 120));
						}
						columns.Add(new ColumnItem(AccountColumnName, 24));
					}

					if (all || multiline)
					{
						columns.Add(new ColumnItem(PreviewColumnName, 150));
					}					

					if (multiline)
					{
						columns.Add(new ColumnItem(RsvpColumnName, 24));
					}

					if (all && !multiline && BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification))
					{
						columns.Add(new ColumnItem(ClassificationColumnName, 60));
					}

					// Outgoing kinds sort by Sent and the others by Received. Both columns are
					// added on their respective paths, so the name is not empty. The same column
					// fills both sort slots, with default SortOrder values.
					var defaultSortColumn = send ? (secondarySortColumn?.Name ?? string.Empty) : (primarySortColumn?.Name ?? string.Empty);
					return new ColumnConfig(kind, columns.ToArray(), new string[] { defaultSortColumn, defaultSortColumn }, new SortOrder[2], multiline);
				}

				return null;
			}

			/// <summary>
			/// Builds the four conversation-specific column types. Every other name goes to the
			/// base implementation and returns from there without SetColumnImages being called
			/// here.
			/// </summary>
			public override DataGridColumn CreateDataGridColumn(string name)
			{
				DataGridColumn column;

				switch (name)
				{
					case FolderColumnName:
						column = new DataGridColumn(name, UI_base.Folder, 150)
						{
							UseCustomBinding = true,
							GroupTextType = DataGridGroupTextType.FromToString
						};
						break;

					case PeopleColumnName:
					case SendersColumnName:
						column = new DataGridColumn(name, UI_base.From, 150) { UseLetterLookup = true };
						break;

					case PeopleOutgoingColumnName:
					case RecipientsColumnName:
						column = new DataGridColumn(name, UI_base.To, 150) { UseLetterLookup = true };
						break;

					case MessageCountColumnName:
						column = new DataGridColumn(name, UI_base.MessageCount, 45)
						{
							DisplayMode = DataGridColumn.DisplayModeType.TextOnly,
							HorizontalAlign = HorizontalAlignment.Center,
							AllowSelection = false,
							UseFixedWidth = true,
							ShowSortArrow = false,
							UseLetterLookup = false
						};
						break;

					default:
						return base.CreateDataGridColumn(name);
				}

				this.SetColumnImages(column);

				return column;
			}

			/// <summary>
			/// Appends a trash column to both the row columns and the sub-item columns. Binding
			/// images are used only in single-line mode, where trash is hit-tested by its column.
			/// </summary>
			public override void AfterColumnsRefreshed()
			{
				if (this.ShowTrash())
				{
					var column = this.CreateDataGridColumn(TrashColumnName);
					column.UseBindingImages = !parentItemList.DataGrid.MultiLine;
					parentItemList.DataGrid.Columns.Add(column);

					var columnSubItem = this.CreateDataGridColumn(TrashColumnName);
					columnSubItem.UseBindingImages = !parentItemList.DataGrid.MultiLine;
					columnSubItem.IsSubItemColumn = true;
					parentItemList.DataGrid.SubItemsColumns.Add(columnSubItem);
				}
			}

			/// <summary>
			/// Returns null for the user's own addresses unless the setting asks for the localized
			/// "me" label; callers drop those nulls with OfType. Otherwise it returns the contact's
			/// caption when contact names are enabled and one exists, else the short form of the
			/// address.
			/// </summary>
			private string PersonToShortString(
				ConversationPerson person,
				RenriVel.Mail.MailAddress[] myAddresses)
			{
				if (myAddresses.Any(person.Address.EqualAddress))
				{
					return Program.Settings.ConversationsParticipantsIncludeMe ? RenriVel.Resources.UI.Controls_base.MeAsParticipantInConversationList : null;
				}
				else
				{
					if (Program.Settings.ShowNameFromContact)
					{
						var contact = this.GetContact(person.Address);
						if (contact?.BaseCaption is string name)
						{
							return name;
						}
					}
				}
			
				return person.Address.ToShortString() ;
			}

			/// <summary>
			/// Shortens the names to fit the width left after the prefix. With three or more names
			/// that do not fit, the second becomes an ellipsis, and index 2 is removed repeatedly
			/// while too wide and more than three remain. Example with widths A40 B50 C60 D30,
			/// separator 8, ellipsis 10, available 150: the total of 204 becomes 164, then C is
			/// dropped to give 96 and "A, …, D".
			/// </summary>
			private string FitPeopleToColumn(
				string prefix,
				IList<ConversationPerson> people,
				RenriVel.Mail.MailAddress[] myAddresses,
				int columnWidth,
				Graphics g,
				Font font)
			{
				var names = people
					.Select(p => this.PersonToShortString(p, myAddresses))
					.OfType<string>(); // Remove nulls

				// Reverses the order unless the setting keeps participants from oldest to newest.
				if (!Program.Settings.ConversationsParticipantsFromOldestToNewest)
				{
					names = names.Reverse();
				}

				var participantNames = new List<string>(names);

				var prefixSize = this.measureCache.GetSize(g, font, prefix).Width;
				var availWidth = columnWidth - prefixSize;

				var separatorSize = this.measureCache.GetSize(g, font, ", ").Width;
				var nameSizes = new List<int>(participantNames.Select(p => this.measureCache.GetSize(g, font, p).Width));

				// With no names the separator term is negative, so the total cannot exceed a
				// non-negative available width.
				var totalTextWidth = nameSizes.Sum() + (nameSizes.Count - 1) * separatorSize;

				if (totalTextWidth > availWidth && participantNames.Count >= 3)
				{
					// Place ellipsis
					participantNames[1] = "…";
					// nameSizes[1] keeps the old width, which does not matter because index 1 is
					// never removed.
					totalTextWidth += this.measureCache.GetSize(g, font, "…").Width - nameSizes[1];

					// Keep removing persons while longer than availWidth
					while (totalTextWidth > availWidth && participantNames.Count > 3)
					{
						totalTextWidth -= separatorSize + nameSizes[2];
						participantNames.RemoveAt(2);
						nameSizes.RemoveAt(2);
					}
				}

				return prefix + participantNames.JoinFast(", ");
			}

			/// <summary>
			/// The account column shows the account's avatar at the scaled 16-pixel size; other
			/// columns fall back to the object overload.
			/// </summary>
			public override Image GetCellImage(int rowIndex, DataGridColumn column, ConversationItem conversation)
			{
				if (column.Name == AccountColumnName)
				{
					return conversation.GetAccountAvatar(this.scaled16);
				}

				return this.GetCellImage(rowIndex, column, (object)conversation);
			}

			public override Image GetSubItemCellImage(int rowIndex, DataGridColumn column, MailItem mailItem)
			{				
				return base.GetSubItemCellImage(rowIndex, column, mailItem);
			}

			public override string GetCellText(int rowIndex, DataGridColumn column, ConversationItem conversation)
			{
				switch (column.Name)
				{
					case IconColumnName:
						// The icon column's text is the read state as a bool string, "True" when
						// the conversation is read.
						return (!conversation.IsUnread).ToString();

					case PeopleColumnName:
					case SendersColumnName:
						{
							var myAddresses = this.GetMyAddresses(conversation);

							var senders = conversation.Senders
								.Select(p => this.PersonToShortString(p, myAddresses))
								.OfType<string>(); // Remove nulls

							if (!Program.Settings.ConversationsParticipantsFromOldestToNewest)
							{
								senders = senders.Reverse();
							}

							return senders.JoinElements(", ");
						}

					case PeopleOutgoingColumnName:
					case RecipientsColumnName:
						{
							var myAddresses = this.GetMyAddresses(conversation);
							
							var recipients = conversation.Recipients
								.Select(p => this.PersonToShortString(p, myAddresses))
								.OfType<string>();

							if (!Program.Settings.ConversationsParticipantsFromOldestToNewest)
							{
								recipients = recipients.Reverse();
							}

							return recipients.JoinElements(", ");
						}

					case MessageCountColumnName:
						{
							// A conversation with a single message shows no count.
							if (conversation.MessageCount == 1)
							{
								return "";
							}

							return conversation.MessageCount.ToString();
						}

					case AccountNameColumnName:
						{
							return conversation.GetAccountName();
						}

					// Appends a delayed-sending note when the date is now or later in UTC, and a
					// replied time when NotifyWhenReplied is set above MinValue. Pinned
					// conversations show an empty cell even though the text is built.
					case SentColumnName:
						{
							var date = parentItemList.DataGrid.GetDateTimeCellText(column, conversation.Date);

							// When sending is delayed, keep track of the delayed time
							if (conversation.Date.ToUniversalTime() >= DateTime.UtcNow)
							{
								date = string.Format(UI_base.SendingDelayedTo, date);
							}
							
							if (conversation.NotifyWhenReplied is DateTime lastReplyNotificationMessage)
							{
								if (lastReplyNotificationMessage > DateTime.MinValue)
								{
									date += ", " + UI_base.Replied + " " + parentItemList.DataGrid.GetDateTimeCellText(column, lastReplyNotificationMessage);
								}
							}
							
							if (!conversation.IsPinned)
							{
								return date;
							}
							else
							{
								return string.Empty;
							}
						}

					case ClassificationColumnName:
						{
							return conversation.DataObject.Classification.GetDisplayName();
						}

					case FolderColumnName:
						{
							return parentItemList.GetFolderTextConversation(conversation, false);
						}

					// Received shows ShowAfterDate and is empty for pinned conversations, like
					// Sent.
					case ReceivedColumnName:
						{
							if (!conversation.IsPinned)
							{
								return parentItemList.DataGrid.GetDateTimeCellText(column, conversation.ShowAfterDate);
							}
							else
							{
								return string.Empty;
							}							
						}

					default:
						return base.GetCellText(rowIndex, column, conversation);
				}
			}

			/// <summary>
			/// Columns not matched here give an empty string, with no fallback to the base class.
			/// </summary>
			public override string GetSubItemCellText(int rowIndex, DataGridColumn column, MailItem mail)
			{
				var ret = string.Empty;	
				
				switch (column.Name)
				{
					case PeopleColumnName:
					case SendersColumnName:
						ret = mail.Envelope.From.ToShortString();
						break;
					case PeopleOutgoingColumnName:
					case RecipientsColumnName:
						ret = mail.Envelope.To.ToShortString();
						break;
					// Messages with the Sent flag show their origination date, with the same
					// delayed and replied notes as conversations. All other messages show
					// ShowAfterDate.
					case SentColumnName:
						{
							if (mail.Flags.HasFlag(MailFlags.Sent))
							{
								var date = parentItemList.DataGrid.GetDateTimeCellText(column, mail.Envelope.OriginationDate);

								// When sending is delayed, keep track of the delayed time
								if (mail.Envelope.OriginationDate.ToUniversalTime() >= DateTime.UtcNow)
								{
									date = string.Format(UI_base.SendingDelayedTo, date);
								}
								
								if (mail.NotifyWhenReplied is DateTime notifyWhenReplied && notifyWhenReplied > DateTime.MinValue)
								{
									date += ", " + UI_base.Replied + " " + parentItemList.DataGrid.GetDateTimeCellText(column, notifyWhenReplied);
								}
								ret = date;
							}
							else
							{
								ret = parentItemList.DataGrid.GetDateTimeCellText(column, mail.ShowAfterDate);
							}
							break;
						}
					case CATEGORY_COLUMN_NAME:
						ret = global::RenriVel.UI.Categories.CommonOperations.GetCategoryDisplayNames(mail, parentItemList.Folder);
						break;
					case ClassificationColumnName:
						ret = mail.Classification.GetDisplayName();
						break;
					case FolderColumnName:
						// The folder cell stays empty unless messages from other folders are
						// shown.
						ret = Program.Settings.ConversationsShowMessagesFromOtherFolders ? mail.DisplayFolderName : string.Empty;
						break;
				}

				// Add folder name unless for preview
				if (column == this.subItemsFirstTextColumn && this.PreviewMaxNumberOfLines == 0 && !string.IsNullOrWhiteSpace(mail.DisplayFolderName))
                {
					ret = "[" + mail.DisplayFolderName + "] " + ret;
				}

				return ret;
			}
		}
	}
}
