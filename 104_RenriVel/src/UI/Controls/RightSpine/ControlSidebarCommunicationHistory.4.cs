/*
 * Drives the grid of the sidebar's communication history. The history object raises ListEmpty,
 * ListUpdated, ListComplete and a before/after collection update pair, and these handlers swap the
 * grid's data source and switch between the grid and a waiting control. The
 * ShowCommunicationHistory overloads first build the filter from the options menu and the search
 * box, then assign the history owner, either a contact or a mail address. Keyboard, double-click
 * and drag handlers act on the selected items. Mail commands keep only MailItem entries and group
 * them by folder before calling that folder's MailItems collection. defineGridViewColumns must run
 * before the layout, colour and font handlers, because those handlers use the column fields it
 * fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Printing;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.ToolStripControls;
using RenriVel.UI.DataObjects;
using RenriVel.UI.History;
using RenriVel.UI.Mail;
using RenriVel.UI.Forms;
using RenriVel.IM;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Categories;
using MailActionType = RenriVel.UI.Mail.CommonOperations.MailActionType;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls.RightSpine
{
	// The list, grid and item handlers of the sidebar communication history tab, as the older
	// ControlSidebar copy of this control (left out of the build) had them.
	public partial class ControlSidebarCommunicationHistory
	{
		public void ShowCommunicationHistory()
		{
			// A contact takes precedence over a mail address; when both are null nothing is shown
			// or cleared.
			if (this.Contact != null)
			{
				ShowCommunicationHistory(this.Contact);
			}
			else if (this.MailAddress != null)
			{
				ShowCommunicationHistory(this.MailAddress);
			}
		}

		public void RefreshGroups()
		{
			// Assigns a freshly computed set of date intervals, so the Date column's group headers
			// are rebuilt.
			timeColumn.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
		}

		protected void filter()
		{
			// Starts from Nothing and ORs in one flag per option. Unchecked show-options exclude
			// that kind of item; checked include-options widen the set. For example, with mails
			// hidden and the whole domain included, the filter is Email | IncludeWholeDomain.
			var typeFilter = CommunicationHistoryFilterOut.Nothing;
			if (!menuItem_Options_ShowIncoming.Checked)
			{
				typeFilter |= CommunicationHistoryFilterOut.Incoming;
			}
			if (!menuItem_Options_ShowOutgoing.Checked)
			{
				typeFilter |= CommunicationHistoryFilterOut.Outgoing;
			}
			if (!menuItem_Options_ShowMails.Checked)
			{
				typeFilter |= CommunicationHistoryFilterOut.Email;
			}
			if (!menuItem_Options_ShowIM.Checked)
			{
				typeFilter |= CommunicationHistoryFilterOut.IM;
			}
			if (menuItem_Options_IncludeOtherSenders.Checked)
			{
				typeFilter |= CommunicationHistoryFilterOut.IncludeOtherPeopleConversations;
			}
			if (menuItem_Options_IncludeEntireDomain.Checked)
			{
				typeFilter |= CommunicationHistoryFilterOut.IncludeWholeDomain;
			}

			// These two items are reset from the stored settings, default false, only after their
			// checked state has been read into typeFilter above.
			menuItem_Options_IncludeOtherSenders.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryIncludeOtherSenders", false);
			menuItem_Options_IncludeEntireDomain.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryIncludeEntireDomain", false);

			communicationHistory.TypeFilter = typeFilter;
			// The search text counts only while the search box reports a filter; otherwise the
			// text filter is empty.
			communicationHistory.TextFilter = controlSidebarSearch.IsFiltered ? this.controlSidebarSearch.Text : "";
		}

		public void moveToFolder()
		{
			// A null target makes moveOrCopyToFolder ask for the folder in a dialog.
			moveOrCopyToFolder(null, true);
		}

		public void copyToFolder()
		{
			moveOrCopyToFolder(null, false);
		}

		public void delete(IEnumerable<ICommunicationItem> items, bool permanently)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// Only mail items can be deleted here; chat messages in the selection are skipped.
				var mailItems = new List<Storage.Application.Mail.MailItem>();
				foreach (var item in items)
				{
					if (item is Storage.Application.Mail.MailItem)
						mailItems.Add((Storage.Application.Mail.MailItem)item);
				}

				// Returns early when nothing is left or the user declines the confirmation. On
				// those paths the cursor is not reset to the arrow.
				if (mailItems.Count == 0)
					return;

				if (!UIUtils.AllowDeleteMails(mailItems, permanently))
					return;

				// The flags are derived from permanently: a normal delete goes to the trash, a
				// permanent one does not. The command is executed with undo where possible.
				MoveToTrashCommandFactory.Create(mailItems, !permanently, permanently, true).SetUndoIfPossibleAndExecute();

				Cursor.Current = Cursors.Arrow;
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				// Failures raised through reflection arrive wrapped, so the inner
				// OperationException is unwrapped and shown as a warning. Any other inner
				// exception is rethrown unchanged.
				var opex = e.InnerException as OperationException;
				if (opex != null)
				{
					RenriVel.Common.UI.MessageBox.Show(opex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					throw;
				}
			}
			catch (OperationException ex)
			{
				RenriVel.Common.UI.MessageBox.Show(ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void performOpenAction(bool context)
		{
			// With context the items under the context menu (ActiveItems) are used, otherwise the
			// grid selection; only mails are opened.
			RenriVel.UI.Mail.CommonOperations.OpenMultiple((context ? ActiveItems : SelectedItems).OfType<MailItem>().ToList(), ParentForm, null, null);
		}

		private void startChat(bool context)
		{
			var sentTo = new List<string>();

			// Starts one chat per user id. For example, three messages from two users give two
			// StartChat calls, each on the account and channel of that user's first message in the
			// list.
			foreach (var item in (context ? ActiveItems : SelectedItems).OfType<IMMessage>().ToList())
			{
				if (!sentTo.Contains(item.UserUIN))
				{
					IMManager.Instance.StartChat(item.Account, item.Channel);
					sentTo.Add(item.UserUIN);
				}
			}
		}

		private void defineGridViewColumns()
		{
			// Columns are rebuilt between BeginUpdate and EndUpdate, so the grid redraws once.
			// Each column is also kept in a field that the layout, colour and font handlers
			// compare against.
			controlDataGrid.BeginUpdate();
			controlDataGrid.Columns.Clear();
			var column = new DataGridColumn("Direction", string.Empty, 25)
			{
				UseFixedWidth = true
			};
			directionColumn = column;
			controlDataGrid.Columns.Add(column);
			column = new DataGridColumn("Icon", string.Empty, 25)
			{
				UseFixedWidth = true,
				UseBindingImages = true
			};
			iconColumn = column;
			controlDataGrid.Columns.Add(column);

			column = new DataGridColumn("Summary", string.Empty, 150)
			{
				UseCustomBinding = true
			};
			labelColumn = column;
			controlDataGrid.Columns.Add(column);
			// Date is the only grouped column; its groups are date intervals, and RefreshGroups
			// recomputes them.
			column = new DataGridColumn("Date", RenriVel.Resources.UI.Controls.ControlSidebar_base.Date, 70)
			{
				Binding = "Date",
				GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate(),
				GroupTextType = DataGridGroupTextType.Intervals,
				UseGroups = true,
				ShowColumnNameInGroup = false,
				DateTimeFormat = "[smart2]"
			};
			timeColumn = column;
			controlDataGrid.Columns.Add(column);

			column = new DataGridColumn("From", string.Empty, 150)
			{
				UseCustomBinding = true
			};
			fromColumn = column;
			controlDataGrid.Columns.Add(column);
			// The flag image is bound to the Flagged property. The cell cannot be selected and
			// edits are user defined.
			column = new DataGridColumn("Flag", string.Empty, 22);
			column.UseFixedWidth = true;
			column.SetBindingImage("Flagged");
			column.AllowSelection = false;
			column.EditMode = EditModeType.UserDefined;
			flagColumn = column;
			controlDataGrid.Columns.Add(column);
			controlDataGrid.EndUpdate();
			controlDataGrid.SortColumn = timeColumn;
			// The grid sorts by date in the direction the history object holds.
			controlDataGrid.SortOrder = communicationHistory.SortOrder == HistorySortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
			controlDataGrid.MultilineMaxNumberOfLines = 2;

			// Runs after the columns exist, because it finds the direction column by its name.
			setDatagridImages();
		}

		void Folder_AnyFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes made while choosingFolders is set are ignored. Otherwise the reload is
			// posted to this control's thread rather than run inside the event.
			if (!choosingFolders && e.PropertyName == "excludeFromHistory")
			{
				Marshalling.SafeBeginInvoke(this, new MethodInvoker(() => ShowCommunicationHistory()), new object[0]);
			}
		}

		private void listItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<ICommunicationItem> e)
		{
			// Subscribed only while the bound list is empty. The first item shows the grid, and
			// the handler then detaches itself, so it acts once per subscription.
			if (listItems.Count > 0)
			{
				ShowGrid();
				listItems.CollectionChanged -= listItems_CollectionChanged;
			}
		}

		private void controlDataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			// Keys already handled elsewhere are left alone. Modifier checks use ==, so for
			// example Ctrl+Shift+C does not copy.
			if (e.Handled) return;

			switch (e.KeyCode)
			{
				case Keys.Delete:
					// Delete works with any modifiers; only Shift alone makes the deletion
					// permanent.
					delete(SelectedItems, e.Modifiers == Keys.Shift);
					e.Handled = true;
					break;
				case Keys.A:
					if (e.Modifiers == Keys.Control)
					{
						controlDataGrid.SelectAll();
						e.Handled = true;
					}
					break;
				case Keys.F:
					switch (e.Modifiers)
					{
						case Keys.Control:
							// Ctrl+F forwards, Ctrl+Shift+F opens the search, and Ctrl+Alt+F
							// forwards as an attachment.
							PerformMailAction(false, MailActionType.Forward);
							e.Handled = true;
							break;
						case Keys.Control | Keys.Shift:
							showSearch();
							e.Handled = true;
							break;
						case Keys.Control | Keys.Alt:
							PerformMailAction(false, MailActionType.ForwardAsAttachment);
							e.Handled = true;
							break;
					}
					break;
				case Keys.R:
					switch (e.Modifiers)
					{
						case Keys.Control:
							// Ctrl+R replies to all and Ctrl+Shift+R replies to the sender only.
							PerformMailAction(false, MailActionType.ReplyAll);
							e.Handled = true;
							break;
						case Keys.Control | Keys.Shift:
							PerformMailAction(false, MailActionType.Reply);
							e.Handled = true;
							break;
					}
					break;
				case Keys.C:
				case Keys.Insert:
					if (e.Modifiers == Keys.Control)
					{
						CopyToClipboard(false);
						e.Handled = true;
					}
					break;
				case Keys.X:
					if (e.Modifiers == Keys.Control)
					{
						// Passing true makes the clipboard copy a cut (move).
						CopyToClipboard(true);
						e.Handled = true;
					}
					break;
				case Keys.Q:
					if (e.Modifiers == Keys.Control)
					{
						var templist = new List<MailItem>();
						foreach (var item in SelectedItems)
						{
							if (item is MailItem)
								templist.Add((MailItem)item);
						}

						// Marking is done per source folder, so the mails are grouped by Folder
						// and each group goes to its own folder's MailItems.
						templist.GroupBy(c => c.Folder).ToList().ForEach(g => g.Key.MailItems.MarkAsRead(g.ToList())); 
						e.Handled = true;
						
					}
					break;
				case Keys.U:
					if (e.Modifiers == Keys.Control)
					{
						var templist = new List<MailItem>();
						foreach (var item in SelectedItems)
						{
							if (item is MailItem)
								templist.Add((MailItem)item);
						}

						templist.GroupBy(c => c.Folder).ToList().ForEach(g => g.Key.MailItems.MarkAsUnread(g.ToList()));
						e.Handled = true;

						// Returns at once; e.Handled is already set, so the category check below
						// would be skipped anyway.
						return;
					}
					break ;
			}

			// A Ctrl shortcut still unhandled may toggle a category. The key code, cast to int, is
			// the lookup key; a key with no category leaves the event unhandled.
			if (!e.Handled && e.Modifiers == Keys.Control && RenriVel.UI.Categories.CommonOperations.IsAShortcut(e.KeyCode))
			{
				var category = Program.CategoryManager.GetCategory((int)e.KeyCode);
				if (category != null)
				{
					GroupToggleCategory(SelectedCategoriesItems, category);
					e.Handled = true;
				}
			}
		}

		private void controlDataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			// A mail opens in a mail window and a chat message opens a chat on its account and
			// channel; other items do nothing.
			if (e.BoundObject is MailItem)
			{
				formMail.ShowMailForm((MailItem)e.BoundObject);
			}
			else if (e.BoundObject is IMMessage)
			{
				var msg = ((IMMessage)e.BoundObject);

				IMManager.Instance.StartChat(msg.Account, msg.Channel);

			}
		}

		private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
		{
			var objs = new List<MailItem>();
			// Only mails are dragged. With no mail in the selection no drag starts.
			foreach (var item in controlDataGrid.SelectedItems)
			{
				if (item is MailItem)
					objs.Add((MailItem)item);
			}

			if (objs.Count > 0)
			{
				var data = MailDataObject.Create(objs);
				DoDragDrop(data, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
			}
		}

		private void controlDataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
			// The column fields are null until defineGridViewColumns has run, so an empty column
			// list means there is nothing to lay out yet.
			if (controlDataGrid.Columns.Count == 0)
			{
				return;
			}
			iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
				0, 0, 20,
				new Padding(6, 8, 3, 0),
				false, SystemColors.ControlText,
				TextFormatFlags.Default);

			timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
				0, 1, 0,
				new Padding(5, 9, 3, 0),
				true, SystemColors.ControlDark,
				TextFormatFlags.Right);

			fromColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
				0, 2, 0,
				new Padding(5, 6, 3, 0),
				false, Color.FromArgb(60, 60, 60),
				TextFormatFlags.NoPadding);

			flagColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1, 0, 20,
				new Padding(6, 4, 3, 0),
				false, SystemColors.ControlText,
				TextFormatFlags.Default);

			labelColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1, 1, 0,
				new Padding(5, 4, 3, 0),
				true, Color.FromArgb(60, 60, 60),
				TextFormatFlags.NoPadding);

			// The direction column gets no multiline position.
			directionColumn.MultiLineContentPosition = null;
		}

		private void controlDataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
		{
			// Each column starts from its theme colour, and other columns keep the colour the grid
			// proposed.
			Color firstLineColor = e.Color;
			if (e.Column == labelColumn)
			{
				firstLineColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.MessagesMultilineSecondLineColor;
			}
			else if (e.Column == fromColumn)
			{
				firstLineColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.MessagesMultilineFirstLineColor;
			} 
			else if (e.Column == timeColumn)
			{
                firstLineColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.MessagesMultilineTimeColor;
			}

			if (e.BoundObject is Storage.Application.Mail.MailItem)
			{
				// Mails get a category-aware colour computed against the grid background, with the
				// theme colour as the base; other items take the theme colour as it is.
				e.Color = PaintUtils.GetCategorizableItemColorForDataGrid((Storage.Application.Mail.MailItem)e.BoundObject, null, controlDataGrid.BackColor, firstLineColor);
			}
			else
			{
				e.Color = firstLineColor;
			}
		}

		private void DataGrid_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
		{
			if (e.Column == fromColumn)
			{
				// Fonts are created once from the grid font and then reused. For example, a 9 pt
				// base font gives 9.45 pt for From and 8.1 pt for Date.
				if (firstLineFont == null)
				{
					var baseFont = controlDataGrid.Font;
					firstLineFont = FontCache.CreateFont(baseFont.Name, baseFont.SizeInPoints * 1.05f);
				}

				e.Font = firstLineFont;
			}
			else if (e.Column == timeColumn)
			{
				if (timeFont == null)
				{
					var baseFont = controlDataGrid.Font;
					timeFont = FontCache.CreateFont(baseFont.Name, baseFont.SizeInPoints * 0.9f);
				}
				e.Font = timeFont;
			}
		}

		private void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Enter opens the selected mails and starts chats for the selected messages; each
				// call picks only its own item type.
				performOpenAction(false);
				startChat(false);
				e.Handled = true;
			}
		}

		private void communicationHistory_ListEmpty(object sender, EventArgs e)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
			// With no owner there is nothing to load, so the grid is shown empty. With an owner
			// the waiting control stays up until items arrive.
			if (communicationHistory.Owner == null)
			{
				controlDataGrid.Visible = true;
				controlWaiting.Visible = false;
			}
			else
			{
				controlWaiting.Visible = true;
				controlDataGrid.Visible = false;
			}

			controlDataGrid.BeginUpdate();
			// The list reference is cleared so that the next ListUpdated rebinds, because it
			// compares against listItems.
			listItems = null;
			controlDataGrid.SetDataSource(new BindableList<ICommunicationItem>());
			controlDataGrid.EndUpdate();
		}

		private void communicationHistory_ListUpdated(object sender, EventArgs e)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
			var items = communicationHistory.Items;
			// The data source is swapped only when the history hands over a different list
			// instance, and the focused item is restored after the rebind.
			if (listItems != items)
			{
				controlDataGrid.BeginUpdate();

				object oldFocusedItem = controlDataGrid.FocusedItem;
				listItems = items;
				controlDataGrid.SetDataSource(items);
				controlDataGrid.FocusedItem = oldFocusedItem;

				controlDataGrid.EndUpdate();
			}

			if (listItems.Count > 0)
			{
				ShowGrid();
			}
			else
			{
				// An empty list waits for its first item through listItems_CollectionChanged
				// before the grid is shown.
				listItems.CollectionChanged += listItems_CollectionChanged;
			}
		}

		private void communicationHistory_ListComplete(object sender, EventArgs e)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
			controlDataGrid.Visible = true;
			controlWaiting.Visible = false;

			// Scrolls to the newest end of the date-sorted grid, taking the order from the stored
			// setting: the last row for Ascending, otherwise row 0.
			if (Program.Settings.GetValue<string>("CommunicationHistorySortOrder", "Descending") == "Ascending")
			{
				if (controlDataGrid.ItemsCount > 0)
				{
					controlDataGrid.EnsureVisibleRow(controlDataGrid.LastRow);
				}
			}
			else
			{
				if (controlDataGrid.ItemsCount > 0)
				{
					controlDataGrid.EnsureVisibleRow(0);
				}
			}
		}

		private void communicationHistory_BeforeCollectionUpdate(object sender, EventArgs e)
		{
			// Paired with the EndUpdate in communicationHistory_AfterCollectionUpdate, so a batch
			// of collection changes redraws the grid once.
			DataGrid.BeginUpdate();
		}

		private void communicationHistory_AfterCollectionUpdate(object sender, EventArgs e)
		{
			DataGrid.EndUpdate();
			// An open chat details balloon is refreshed so it follows the changed items.
			if (imDetailsManager.IsBalloonShown)
			{
				imDetailsManager.Update();
			}
		}
		public void ShowCommunicationHistory(ContactItem contact)
		{
			// The filter is applied before the owner is assigned.
			filter();
			communicationHistory.Owner = HistoryOwner.NewByContact(contact);
		}

		public void ShowCommunicationHistory(MailAddress mailaddress)
		{
			filter();
			communicationHistory.Owner = HistoryOwner.NewByEmail(mailaddress);
		}

		private void setDatagridImages()
		{
			foreach (DataGridColumn column in controlDataGrid.Columns)
			{
				if (column.Name == "Direction")
				{
					// The direction cell shows one of two arrows depending on IsIncoming; both are
					// 16×16 bitmaps scaled to this control's DPI.
					column.SetBindingImage("IsIncoming",
						(Bitmap)RenriVel.UI.MultiResImageResources.Down.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))),
						(Bitmap)RenriVel.UI.MultiResImageResources.Up.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))));
				}
			}
		}

		private void ShowGrid()
		{
			controlDataGrid.Visible = true;
			controlWaiting.Visible = false;
			// Keeps the focused row in view. If there is none, or it cannot be brought into view,
			// the grid scrolls to the newest end for the current sort order.
			if (controlDataGrid.FocusedItem != null)
			{
				if (!controlDataGrid.EnsureVisible())
				{
					controlDataGrid.EnsureVisibleRow(communicationHistory.SortOrder == HistorySortOrder.Ascending ? controlDataGrid.LastRow : 0);
				}
			}
			else
			{
				controlDataGrid.EnsureVisibleRow(communicationHistory.SortOrder == HistorySortOrder.Ascending ? controlDataGrid.LastRow : 0);
			}
		}

		private void moveOrCopyToFolder(Folder targetFolder, bool move)
		{
			var templist = new List<MailItem>();
			// Uses ActiveItems, not the grid selection, and only mails; with none the method
			// returns before any dialog.
			foreach (var item in ActiveItems)
			{
				if (item is MailItem)
					templist.Add((MailItem)item);
			}

			if (templist.Count == 0)
				return;

			if (targetFolder == null)
			{
				// The folder dialog opens at the last selected mail folder. Cancelling it or
				// choosing nothing leaves targetFolder null, so nothing is moved or copied.
				using (var form = new formSelectFolder(Forms.formSelectFolder.LastSelectedMailFolder, FolderType.Mail, false, false))
				{
					if (form.ShowDialog(this.TopLevelControl) == DialogResult.OK)
					{
						if (form.SelectedFolder != null)
						{
							targetFolder = form.SelectedFolder;
						}
					}
				}
			}

			if (targetFolder != null)
			{
				try
				{
					// Runs as a cancellable long operation. The mails are grouped by their source
					// folder, and each folder's collection moves or copies its own group to the
					// target.
					if (move)
						FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, cancellationToken => templist.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.MailItems.MoveRange(g.ToList(), targetFolder, cancellationToken)));
					else
						FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken => templist.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.MailItems.CopyRange(g.ToList(), targetFolder, cancellationToken)));
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					// Unlike delete, a wrapped OperationException is shown with the error icon;
					// other inner exceptions are rethrown.
					var opex = e.InnerException as OperationException;
					if (opex != null)
					{
						RenriVel.Common.UI.MessageBox.Show(opex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						throw;
					}
				}
			}
		}

		private void PerformMailAction(bool interactive, MailActionType forwardReplyType, params object[] additionalParameters)
		{
			// The returned task is discarded, so this method returns before the action completes.
			// interactive chooses ActiveItems over the selection.
			_ = RenriVel.UI.Mail.CommonOperations.PerformMailActionAsync((interactive ? ActiveItems : SelectedItems).OfType<MailItem>().ToList(), forwardReplyType, ParentForm,
				additionalParameters: additionalParameters);
		}

		// Moves the selected mails to their accounts' archive folders.
		private void moveToArchive()
		{
			RenriVel.UI.Mail.CommonOperations.MoveToArchive(ActiveItems.OfType<MailItem>().ToList());
		}

		private void CopyToClipboard(bool move)
		{
			// Reads controlDataGrid.SelectedItems directly rather than the SelectedItems property,
			// and keeps only mails; the list may be empty.
			var objs = new List<MailItem>();
			foreach (var item in controlDataGrid.SelectedItems)
			{
				if (item is MailItem)
					objs.Add((MailItem)item);
			}

			RenriVel.UI.Mail.CommonOperations.CopyToClipboard(objs, move);
		}
	}
}
