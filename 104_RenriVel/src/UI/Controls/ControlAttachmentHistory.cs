/*
 * Shows the attachment history of one contact or one email address as a grouped, sortable grid,
 * with a waiting overlay shown while results load. A caller passes the owner to SetOwner. The
 * owner is built on a background task at once if the control is visible, or stored and built the
 * first time it becomes visible. The filter and sort properties are pushed into the
 * AttachmentHistory component. Its ListEmpty, ListUpdated and ListComplete events are moved to the
 * UI thread, where they swap the grid's data source, switch between the overlay and the grid, and
 * raise ItemsCountChanged. Grid callbacks supply each cell's icon, text, color and font. Keys,
 * drag and the context menu open, preview, save, copy or drag the underlying attachments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.History;
using RenriVel.UI.Mail;
using RenriVel.Common.UI.Preview;
using System.Threading.Tasks;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Utils;
using RenriVel.Logging;
using System.Drawing;
using RenriVel.Collections;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Hosts a ControlDataGrid whose rows are AttachmentHistoryItem objects, and satisfies
	/// IDataGridContainer by exposing that grid through DataGrid.
	/// </summary>
	public class ControlAttachmentHistory : UserControl, IDataGridContainer
	{
		/// <summary>
		/// Raised after each list-empty, list-updated and list-complete handler has run on the UI
		/// thread, so listeners can read the new row count.
		/// </summary>
		public event EventHandler ItemsCountChanged;

		/// <summary>
		/// Small-icon cache that CellNeedImage queries by filename; it is disposed in Dispose and
		/// also in the ListEmpty handler.
		/// </summary>
		private readonly IconListManager iconListManager;

		/// <summary>
		/// Lazily created from the grid font in CellNeedFont; ScaleControl resets both to null so
		/// they are rebuilt at the new scale.
		/// </summary>
		private Font firstLineFont;
		private Font timeFont;
		
		/// <summary>
		/// Each SetOwner overload sets only its own field and leaves the other with its earlier
		/// value; CellNeedText checks contact before mailAddress.
		/// </summary>
		protected ContactItem contact;
		protected MailAddress mailAddress;
		/// <summary>
		/// Owner factory stored while the control is hidden; OnVisibleChanged runs it once when the
		/// control becomes visible, then clears it.
		/// </summary>
		private Func<HistoryOwner> ownerToBe;

		private IContainer components;
		private ControlWaiting controlWaiting;
		private ControlDataGrid controlDataGrid;
		/// <summary>
		/// Holds the owner, filters and sort order and produces the items; InitializeComponent sets
		/// it to a descending sort by date with no type filter.
		/// </summary>
		private AttachmentHistory attachmentHistory;
		private ContextMenuStripEx menuItem_Context;
		private ToolStripMenuItemEx menuItem_Context_ExpandAll;
		private ToolStripMenuItemEx menuItem_Context_CollapseAll;
		private ToolStripSeparator menuItem_Context_Separator1;
		private ToolStripMenuItemEx menuItem_Context_QuickLook;
		private ToolStripMenuItemEx menuItem_Context_Open;
		private ToolStripMenuItemEx menuItem_Context_Save;
		private ToolStripSeparator menuItem_Context_Separator2;
		private ToolStripMenuItemEx menuItem_Context_OpenMessage;
		private ToolStripSeparator menuItem_Context_Separator3;
		private ToolStripMenuItemEx menuItem_Context_SelectAll;
		private ContextMenuStripEx menuStripContextNoSelectedItem;
		private ToolStripMenuItemEx menuItem_ContextNoSelected_SelectAll;
		
		public ContactItem Contact { get { return contact; } }
		public MailAddress MailAddress { get { return mailAddress; } }

		[Browsable(false)]
		public ControlDataGrid DataGrid { get { return controlDataGrid; } }

		/// <summary>
		/// When true, the Enter shortcut in KeyDown, all command keys and the whole context menu
		/// are suppressed.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly { get; set; }
		
		/// <summary>
		/// This setter, like the other flag setters below, calls filter only when the value
		/// actually changes.
		/// </summary>
		private bool showIncoming = true;
		[DefaultValue(true)]
		public bool ShowIncoming
		{
			get { return showIncoming; }
			set
			{
				if (showIncoming != value)
				{
					showIncoming = value;
					filter();
				}
			}
		}

		private bool showOutgoing = true;
		[DefaultValue(true)]
		public bool ShowOutgoing
		{
			get { return showOutgoing; }
			set
			{
				if (showOutgoing != value)
				{
					showOutgoing = value;
					filter();
				}
			}
		}

		private bool showOnlyMyConversations = true;
		[DefaultValue(true)]
		public bool ShowOnlyMyConversations
		{
			get { return showOnlyMyConversations; }
			set
			{
				if (showOnlyMyConversations != value)
				{
					showOnlyMyConversations = value;
					filter();
				}
			}
		}

		private bool showWholeDomain;
		[DefaultValue(false)]
		public bool ShowWholeDomain
		{
			get { return showWholeDomain; }
			set
			{
				if (showWholeDomain != value)
				{
					showWholeDomain = value;
					filter();
				}
			}
		}

		/// <summary>
		/// Unlike the flag properties, this setter calls filter on every assignment, even when the
		/// value is unchanged.
		/// </summary>
		private string textFilter = string.Empty;
		[DefaultValue("")]
		public string TextFilter {
			get { return textFilter; }
			set {
				textFilter = value;
				filter();
			}
		}

		/// <summary>
		/// defineGridViewColumns reads this to build either the From column (multiline) or the Size
		/// column (single line), so a change alters the column set only at the next rebuild.
		/// </summary>
		[DefaultValue(true)]
		public bool Multiline
		{
			get { return DataGrid.MultiLine; }
			set { DataGrid.MultiLine = value; }
		}

		/// <summary>
		/// Clears the grid's data source before the new order is applied, so rows in the old order
		/// are not shown; the next ListUpdated sets a fresh source.
		/// </summary>
		[DefaultValue(SortOrder.None)]
		public SortOrder SortOrder
		{
			get { return controlDataGrid.SortOrder; }
			set
			{
				if (controlDataGrid.SortOrder != value)
				{
					controlDataGrid.SetDataSource<AttachmentHistoryItem>(null, null);
					attachmentHistory.SortOrder = value;
					controlDataGrid.SortOrder = value;
				}
			}
		}


		/// <summary>
		/// Kept so the cell callbacks can compare e.Column by reference; all are replaced on each
		/// rebuild, and only one of fromColumn and sizeColumn is created per rebuild.
		/// </summary>
		private DataGridColumn iconColumn;
		private DataGridColumn labelColumn;
		private DataGridColumn timeColumn;
		private DataGridColumn fromColumn;
		private DataGridColumn sizeColumn;

		[DefaultValue(false)]
		public bool UseCanonicalSearch
		{
			get { return attachmentHistory.UseCanonicalSearch; }
			set { attachmentHistory.UseCanonicalSearch = value; }
		}

		public ControlAttachmentHistory()
		{
			InitializeComponent();

			iconListManager = new IconListManager(IconReader.IconSize.Small);

			menuItem_Context_Open.ImageList = MultiResImageResources.Open;
			menuItem_Context_Save.ImageList = MultiResImageResources.Save;

			// Culture and locale handlers are attached only outside design mode; Dispose detaches
			// them.
			if (!UIUtils.DesignMode)
			{
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
				SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;
			}
		}

		/// <summary>
		/// Repaints the grid so locale-dependent values such as dates are drawn again.
		/// </summary>
		protected void SystemEvents_LocaleChanged(object sender, EventArgs e)
		{
			DataGrid.InvalidateWithCheck();
		}
		
		/// <summary>
		/// Rebuilds the columns because the Date header text is read from resources, then
		/// recomputes the multiline positions for the new column objects.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			defineGridViewColumns();

			controlDataGrid.ForceMultilineContentPositionRefresh();
		}


		protected override void OnVisibleChanged(EventArgs e)
		{
			if (ownerToBe != null && Visible)
			{
				setOwnerInternal(ownerToBe);
				ownerToBe = null;
			}

			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Stores the contact and wraps the owner lookup in a factory, which may run later on a
		/// pool thread.
		/// </summary>
		public void SetOwner(ContactItem contact)
		{
			this.contact = contact;

			Func<HistoryOwner> getowner = () => HistoryOwnerFactory.NewByContact(contact);

			SetOwner(getowner);
		}

		public void SetOwner(MailAddress mailAddress)
		{
			this.mailAddress = mailAddress;

			Func<HistoryOwner> getowner = () => HistoryOwnerFactory.NewByEmail(mailAddress);

			SetOwner(getowner);
		}

		/// <summary>
		/// If the control is visible, the owner loads now. If it is hidden, the factory is stored
		/// and the component's owner is cleared and filtered, so the history no longer refers to
		/// the previous owner until the control is shown.
		/// </summary>
		private void SetOwner(Func<HistoryOwner> getowner)
		{
			if (Visible)
			{
				ownerToBe = null;
				setOwnerInternal(getowner);
			}
			else
			{
				ownerToBe = getowner;
				attachmentHistory.Owner = null;

				filter();
			}
		}

		/// <summary>
		/// Async void. It shows the overlay, runs the factory on the thread pool and resumes on the
		/// UI thread. If the control was disposed in the meantime, it drops the result. When two
		/// loads overlap, the one that finishes last sets the owner.
		/// </summary>
		private async void setOwnerInternal(Func<HistoryOwner> getowner)
		{
			controlWaiting.Visible = true;
			controlWaiting.Enabled = true;
			var owner = await Task.Run(() => getowner());

			if (IsDisposed)
			{
				return;
			}

			attachmentHistory.Owner = owner;
			filter();
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
				RenriVel.Common.UI.SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;

				iconListManager.Dispose();

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (!UIUtils.DesignMode)
			{
				defineGridViewColumns();
			}
		}

		/// <summary>
		/// After scaling, the arrow images are rebuilt for the new DPI and the cached fonts are
		/// dropped.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			setDatagridImages();

			firstLineFont = null;
			timeFont = null;
		}

		/// <summary>
		/// For a column named Direction, binds a down arrow to incoming items and an up arrow to
		/// all others, each picked for 16x16 scaled to this control.
		/// </summary>
		private void setDatagridImages()
		{
			foreach (var c in controlDataGrid.Columns)
			{
				switch (c.Name)
				{
					case "Direction":
						var arrow1 = MultiResImageResources.Down.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)));
						var arrow2 = MultiResImageResources.Up.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)));
						c.SetBindingImage<AttachmentHistoryItem>(item => item.Direction == HistoryItemDirection.Incoming, arrow1, arrow2);
						break;
				}
			}
		}
		
		/// <summary>
		/// Turns the four flags into AttachmentHistoryFilterFlags. The defaults (incoming, outgoing
		/// and only-mine on, whole domain off) give 0. Turning off ShowIncoming and
		/// ShowOnlyMyConversations gives ExcludeIncoming | IncludeOtherPeopleConversations.
		/// </summary>
		protected void filter()
		{
			AttachmentHistoryFilterFlags typeFilter = 0;
			if (!showIncoming)
			{
				typeFilter |= AttachmentHistoryFilterFlags.ExcludeIncoming;
			}
			if (!showOutgoing)
			{
				typeFilter |= AttachmentHistoryFilterFlags.ExcludeOutgoing;
			}
			if (!showOnlyMyConversations)
			{
				typeFilter |= AttachmentHistoryFilterFlags.IncludeOtherPeopleConversations;
			}
			if (showWholeDomain)
			{
				typeFilter |= AttachmentHistoryFilterFlags.IncludeWholeDomain;
			}

			attachmentHistory.TypeFilter = typeFilter;
			attachmentHistory.TextFilter = TextFilter;
		}

		/// <summary>
		/// Rebuilds every column between BeginUpdate and EndUpdate, then sorts by date in
		/// attachmentHistory's order and allows two lines per row, replacing the designer's value
		/// of 1.
		/// </summary>
		private void defineGridViewColumns()
		{
			controlDataGrid.BeginUpdate();
			controlDataGrid.Columns.Clear();

			iconColumn = new DataGridColumn("Icon", string.Empty, 25)
			{
				UseFixedWidth = true,
				UseBindingImages = true,
				ContentVerticalAlign = VerticalAlignment.Bottom
			};

			controlDataGrid.Columns.Add(iconColumn);

			labelColumn = new DataGridColumn("Filename", string.Empty, 250);
			labelColumn.SetBinding<AttachmentHistoryItem>(item => item.Filename, null);

			controlDataGrid.Columns.Add(labelColumn);

			// Groups rows into local-date intervals, with headers that show the interval text
			// without the column name.
			timeColumn = new DataGridColumn("Date", Resources.UI.Controls.ControlSidebar_base.Date, 50);
			timeColumn.SetBinding<AttachmentHistoryItem>(item => item.Date, null);
			timeColumn.GroupIntervalsGenerator = DataGridGroup.GetGroupIntervalsForLocalDate;
			timeColumn.GroupTextType = DataGridGroupTextType.Intervals;
			timeColumn.UseGroups = true;
			timeColumn.DateTimeFormat = "[smart2]";
			timeColumn.ShowColumnNameInGroup = false;

			controlDataGrid.Columns.Add(timeColumn);

			// Multiline rows show the sender in From, whose text comes from CellNeedText;
			// single-line rows show a right-aligned attachment size instead.
			if (Multiline)
			{
				fromColumn = new DataGridColumn("From", string.Empty, 150)
				{
					UseCustomBinding = true
				};

				controlDataGrid.Columns.Add(fromColumn);
			}
			else
			{
				sizeColumn = new DataGridColumn("Size", string.Empty, 50)
				{
					UseCustomBinding = true,
					ContentHorizontalAlign = HorizontalAlignment.Right
				};

				controlDataGrid.Columns.Add(sizeColumn);
			}

			controlDataGrid.EndUpdate();

			controlDataGrid.SortColumn = timeColumn;
			controlDataGrid.SortOrder = attachmentHistory.SortOrder;
			controlDataGrid.MultilineMaxNumberOfLines = 2;

			setDatagridImages();
		}
		
		/// <summary>
		/// Shows a wait cursor while the data object is built. ExternalException, which the
		/// clipboard throws when it cannot be opened, is swallowed, so the copy then does nothing.
		/// </summary>
		private void CopySelectedToClipboard()
		{
			var attachments = new List<Attachment>();
			foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
			{
				attachments.Add(item.Attachment);
			}

			if (attachments.Count > 0)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				var dataObject = MailAttachmentDataObject.Create(attachments);

				try
				{
					Clipboard.SetDataObject(dataObject.AsIDataObject());
				}
				catch (System.Runtime.InteropServices.ExternalException)
				{
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
		
		/// <summary>
		/// Opens or saves the double-clicked attachment, passing the address that
		/// SingleOrDefaultNoThrow picks from the owner; the address is null when the owner or its
		/// address list is null.
		/// </summary>
		private void controlDataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			var attachment = ((AttachmentHistoryItem)e.BoundObject.EnsureNotNull()).Attachment;

			if (attachment != null)
			{
				var address = attachmentHistory.Owner?.EmailAddresses?.SingleOrDefaultNoThrow()?.Address;
				
				CommonOperations.OpenOrSaveAttachment(this.FindForm(), attachment, address, null);
			}
		}
		
		/// <summary>
		/// Returns early before the columns exist. Otherwise it places icon, time and from on first
		/// coordinate 0 and the filename on 1, and adds e.HorizontalMargin to the top padding of
		/// every column except time.
		/// </summary>
		private void controlDataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
			if (controlDataGrid.Columns.Count == 0)
				return;

			iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
				0,
				0,
				20,
				new Padding(6, 8 + e.HorizontalMargin, 3, 0),
				false,
				SystemColors.ControlText,
				TextFormatFlags.Left
			);

			timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0, new Padding(5, 9, 3, 0), true, SystemColors.ControlDark, TextFormatFlags.Right);
			fromColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(5, 6 + e.HorizontalMargin, 3, 0), false, Color.FromArgb(60, 60, 60), TextFormatFlags.NoPadding);
			labelColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0, new Padding(28, 4 + e.HorizontalMargin, 3, 0), true, Color.FromArgb(60, 60, 60), TextFormatFlags.NoPadding);
		}

		/// <summary>
		/// Passes a common mail only when all dragged attachments share one. For example, three
		/// attachments from one mail pass that mail, while attachments from two mails pass null.
		/// </summary>
		private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
		{
			var attachments = controlDataGrid.SelectedItems.Cast<AttachmentHistoryItem>().Select(i => (i.Attachment, i.Mail)).ToList();

			if (attachments.Count > 0)
			{
				var dataObject = MailAttachmentDataObject.Create(attachments.Select(a => a.Attachment), attachments.Select(a => a.Mail).Distinct().Count() == 1 ? attachments[0].Mail : null);
				
				BaseDataObject.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
			}
		}

		/// <summary>
		/// Looks up the file icon from the item's filename at 16x16 scaled to this control.
		/// </summary>
		private void controlDataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
		{
			e.Value = iconListManager.GetFileIcon(((AttachmentHistoryItem)e.BoundObject).Filename, ScaleUtils.Scale(this, new Size(16, 16)));
		}

		/// <summary>
		/// For From: outgoing rows show the "You" resource. Incoming rows with a contact show the
		/// contact caption if the sender matches one of its emails, and otherwise the sender's
		/// name, or the address when the name is empty. With only an address set, the sender's name
		/// or address is shown; with neither, NameNotSet. For Size: the formatted attachment size.
		/// </summary>
		private void controlDataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.Column?.Name == "From")
			{
				var item = (AttachmentHistoryItem)e.BoundObject;
				if (item.Direction == HistoryItemDirection.Incoming)
				{
					if (contact != null)
					{
						var emailFound = false;
						foreach (ContactEmail email in contact.Emails)
						{
							if (item.Mail.Envelope.From.EqualAddress(email.Email))
							{
								emailFound = true;
								break;
							}
						}

						if (emailFound)
						{
							e.Value = contact.Caption;
						}
						else
						{
							e.Value =
								string.IsNullOrEmpty(item.Mail.Envelope.From.Name) ?
								item.Mail.Envelope.From.Address :
								item.Mail.Envelope.From.Name;
						}
					}
					else if (mailAddress != null)
					{
						e.Value =
								string.IsNullOrEmpty(item.Mail.Envelope.From.Name) ?
								item.Mail.Envelope.From.Address :
								item.Mail.Envelope.From.Name;
					}
					else
					{
						e.Value = Resources.UI.Controls.ControlSidebar_base.NameNotSet;
					}
				}
				else
				{
					e.Value = Resources.UI.Forms.You;
				}
			}
			else if (e.Column?.Name == "Size")
			{
				var item = (AttachmentHistoryItem)e.BoundObject;
				e.Value = BaseTextHelpers.SizeToString(item.Attachment.Size);
			}
		}

		/// <summary>
		/// Takes filename, sender and time colors from the active theme; other columns keep the
		/// grid's default color.
		/// </summary>
		private void controlDataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
		{
			var activeTheme = ThemeManager.Instance.GetActiveTheme(this);
			if (e.Column == labelColumn)
			{
				e.Color = activeTheme.SidebarGridSecondLineColor;
			}
			else if (e.Column == fromColumn)
			{
				e.Color = activeTheme.SidebarGridFirstLineColor;
			}
			else if (e.Column == timeColumn)
			{
				e.Color = activeTheme.SidebarGridTimeColor;
			}
		}

		/// <summary>
		/// Sender text is 5% larger and time text 10% smaller than the grid font; with a 9 pt grid
		/// font these are 9.45 pt and 8.1 pt. Both stay cached until ScaleControl.
		/// </summary>
		private void controlDataGrid_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
		{
			if (e.BoundObject is AttachmentHistoryItem)
			{
				if (e.Column == fromColumn)
				{
					if (firstLineFont == null)
					{
						Font baseFont = controlDataGrid.Font;
						firstLineFont = FontCache.CreateFont(baseFont.Name, baseFont.SizeInPoints * 1.05f);
					}

					e.Font = firstLineFont;

				}
				else if (e.Column == timeColumn)
				{
					if (timeFont == null)
					{
						Font baseFont = controlDataGrid.Font;
						timeFont = FontCache.CreateFont(baseFont.Name, baseFont.SizeInPoints * 0.9f);
					}

					e.Font = timeFont;
				}
			}
		}

		/// <summary>
		/// Enter opens the focused item's attachment and marks the key handled only when there is
		/// an attachment.
		/// </summary>
		private void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && !ReadOnly && controlDataGrid.FocusedItem != null)
			{
				var attachment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;

				if (attachment != null)
				{
					var address = attachmentHistory.Owner?.EmailAddresses?.SingleOrDefaultNoThrow()?.Address;
					
					CommonOperations.OpenOrSaveAttachment(this.FindForm(), attachment, address, null);

					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Skipped when an earlier handler took the key or the control is read-only.
		/// </summary>
		private void controlDataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			if (!e.Handled && !ReadOnly)
			{
				// Delete is marked handled and no other action is taken.
				if (e.KeyCode.Compat() == Keys.Delete)
				{
					e.Handled = true;
				}
				else if (e.KeyData.IsSelectAll())
				{
					controlDataGrid.SelectAll();
					e.Handled = true;
				}
				else if (e.KeyData.IsCopy())
				{
					CopySelectedToClipboard();
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.Enter)
				{
					// OpenSelectedItems acts only when more than one item is selected, because
					// GetSelectedAttachments returns null otherwise.
					OpenSelectedItems();
					e.Handled = true;
				}
				else if (e.KeyData == Keys.Space)
				{
					// Space counts as handled only if the preview reported success.
					e.Handled = PreviewSelectedItems();
				}
			}
		}

		/// <summary>
		/// filterAll is true when both directions are excluded. With no owner or everything
		/// filtered out, the empty grid is shown; otherwise the overlay stays in front. Existing
		/// rows are replaced by an empty list when filterAll is true, and by null otherwise.
		/// </summary>
		private void attachmentHistory_ListEmpty(object sender, EventArgs e)
		{
			this.SafeBeginInvoke(() => 
			{
				bool filterAll = (attachmentHistory.TypeFilter & AttachmentHistoryFilterFlags.ExcludeIncoming) != 0 &&
								 (attachmentHistory.TypeFilter & AttachmentHistoryFilterFlags.ExcludeOutgoing) != 0;

				if ((attachmentHistory.Owner == null) || filterAll)
				{
					controlWaiting.Visible = false;
					controlDataGrid.Visible = true;
				}
				else
				{
					controlWaiting.Visible = true;
					controlDataGrid.Visible = false;
				}

				if (controlDataGrid.DataSource != null && controlDataGrid.DataSource.Count > 0)
				{
					controlDataGrid.BeginUpdate();
					controlDataGrid.SetDataSource<AttachmentHistoryItem>(filterAll ? new BindableList<AttachmentHistoryItem>() : null, null);
					controlDataGrid.EndUpdate();
				}

				iconListManager.Dispose();

				ItemsCountChanged?.Invoke(this, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Copies the component's items into a new BindableList and keeps the focused item across
		/// the swap. If the focused item cannot be scrolled into view, or there is none, it scrolls
		/// to the last row for a descending order and to row 0 otherwise.
		/// </summary>
		private void attachmentHistory_ListUpdated(object sender, EventArgs e)
		{
			this.SafeBeginInvoke(() =>
			{
				// Prepare a copy of the cache
				BindableList<AttachmentHistoryItem> dataSource;
				lock (controlDataGrid)
				{
					dataSource = new BindableList<AttachmentHistoryItem>(attachmentHistory.Items);

					// Show message list
					controlDataGrid.BeginUpdate();
					var focusedItem = controlDataGrid.FocusedItem;
					controlDataGrid.SetDataSource(dataSource);
					controlDataGrid.FocusedItem = focusedItem;
					controlDataGrid.EndUpdate();

					// Ensure first or last item visible
					if (dataSource.Count > 0)
					{
						if (controlDataGrid.FocusedItem != null)
						{
							if (!controlDataGrid.EnsureVisible())
							{
								controlDataGrid.EnsureVisibleRow(attachmentHistory.SortOrder == SortOrder.Descending ? controlDataGrid.LastRow : 0);
							}
						}
						else
						{
							controlDataGrid.EnsureVisibleRow(attachmentHistory.SortOrder == SortOrder.Descending ? controlDataGrid.LastRow : 0);
						}
					}
				}

				// Show message list
				controlDataGrid.Visible = true;
				controlWaiting.Visible = false;

				ItemsCountChanged?.Invoke(this, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Shows the grid, hides the overlay and scrolls to the first row if there are any rows.
		/// </summary>
		private void attachmentHistory_ListComplete(object sender, EventArgs e)
		{
			this.SafeBeginInvoke(() =>
			{
				// Show message list
				controlDataGrid.Visible = true;
				controlWaiting.Visible = false;

				if (controlDataGrid.ItemsCount > 0)
				{
					controlDataGrid.EnsureVisibleRow(0);
				}

				ItemsCountChanged?.Invoke(this, EventArgs.Empty);
			});
		}


		private void menuItem_Context_ExpandAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.ExpandAll();
		}

		private void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.CollapseAll();
		}

		/// <summary>
		/// Prefers the single focused attachment, then a multi-selection, and otherwise returns an
		/// empty list; fromAddress comes from whichever branch succeeded, or is null.
		/// </summary>
		private List<Attachment> GetContextAttachments(out string fromAddress)
		{
			if (GetFocusedAttachment(out fromAddress) is Attachment focusedAttachment)
			{
				return [focusedAttachment];
			}

			if (GetSelectedAttachments(out fromAddress) is List<Attachment> selectedAttachments)
			{
				return selectedAttachments;
			}

			return [];
		}

		/// <summary>
		/// Uses the focused item when exactly one item is selected or the focused item is not
		/// selected. For example, with three rows selected and the focus on one of them, it returns
		/// null so the selection is used instead.
		/// </summary>
		private Attachment GetFocusedAttachment(out string fromAddress)
		{
			if (controlDataGrid.SelectedItemsCount == 1 || !controlDataGrid.IsFocusedItemSelected)
			{
				if (controlDataGrid.FocusedItem != null)
				{
					AttachmentHistoryItem item = (AttachmentHistoryItem)controlDataGrid.FocusedItem;
					fromAddress = item.Mail?.Envelope.From.Address;

					if (item.Attachment is Attachment focusedAttachment)
					{
						return focusedAttachment;
					}
				}
			}

			fromAddress = null;
			return null;
		}

		/// <summary>
		/// Only for two or more selected items; the first item's sender address is used for the
		/// whole set.
		/// </summary>
		private List<Attachment> GetSelectedAttachments(out string fromAddress)
		{
			if (controlDataGrid.SelectedItemsCount > 1)
			{
				var items = controlDataGrid.SelectedItems.OfType<AttachmentHistoryItem>().ToList();
				fromAddress = items.First().Mail?.Envelope.From.Address;
				return items.Select(u => u.Attachment).ToList();
			}

			fromAddress = null;
			return null;
		}

		#region ContextMenu

		private void menuItem_Context_QuickLook_Click(object sender, EventArgs e)
		{
			var attachments = GetContextAttachments(out _);
			if (attachments.Count == 0)
			{
				return;
			}

			CommonOperations.PreviewAttachments(null, attachments);
		}
		
		private void menuItem_Context_Open_Click(object sender, EventArgs e)
		{
			var attachments = GetContextAttachments(out var fromAddress);
			OpenAttachments(attachments, fromAddress);
		}

		private void OpenSelectedItems()
		{
			if (GetSelectedAttachments(out var fromAddress) is { } attachments)
			{
				OpenAttachments(attachments, fromAddress);
			}
		}
		
		/// <summary>
		/// Does nothing for an empty list or when the user declines the multiple-open prompt, which
		/// is given the attachment count.
		/// </summary>
		private void OpenAttachments(List<Attachment> attachments, string fromAddress)
		{
			if (attachments.Count == 0)
			{
				return;
			}

			if (!UIUtils.AskMultipleOpening(this.ParentForm, attachments.Count))
			{
				return;
			}

			CommonOperations.OpenAttachments(this.ParentForm, attachments, fromAddress);
		}

		/// <summary>
		/// Returns false when nothing is selected, so the Space key is left unhandled.
		/// </summary>
		public virtual bool PreviewSelectedItems()
		{
			var attachments = controlDataGrid.SelectedItems.OfType<AttachmentHistoryItem>().Select(u => u.Attachment).ToList();
			if (attachments.Count == 0)
			{
				return false;
			}

			return CommonOperations.PreviewAttachments(null, attachments);
		}
		
		/// <summary>
		/// One selected item is saved with its mail, several are saved as attachment and mail
		/// pairs, and with no selection the focused item is saved if there is one.
		/// </summary>
		private async void menuItem_Context_Save_Click(object sender, EventArgs e)
		{
			var items = controlDataGrid.SelectedItems.OfType<AttachmentHistoryItem>().ToList();

			if (items.Count == 1)
			{
				await CommonOperations.SaveAttachmentAsync(this.FindForm(), items[0].Attachment, items[0].Mail);
			}
			else if (items.Count > 1)
			{
				await CommonOperations.SaveAttachmentsAsync(this.FindForm(), items.Select(i => (i.Attachment, i.Mail)).ToList());
			}
			else
			{
				if (controlDataGrid.FocusedItem is AttachmentHistoryItem item)
				{
					await CommonOperations.SaveAttachmentAsync(this.FindForm(), item.Attachment, item.Mail);
				}
			}
		}

		private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.SelectAll();
		}

		/// <summary>
		/// Opens the focused item's mail only when that item has an attachment.
		/// </summary>
		private void menuItem_Context_OpenMessage_Click(object sender, EventArgs e)
		{
			if (controlDataGrid.FocusedItem != null && ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment != null)
			{
				formMail.ShowMailForm(((AttachmentHistoryItem)controlDataGrid.FocusedItem).Mail);
			}
		}

		private void menuItem_ContextNoSelected_SelectAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.SelectAll();
		}

		#endregion


		/// <summary>
		/// Together with BeginUpdate below, this brackets the component's collection changes so the
		/// grid defers redrawing until they are done.
		/// </summary>
		private void attachmentHistory_AfterCollectionUpdate(object sender, EventArgs e)
		{
			controlDataGrid.EndUpdate();
		}

		private void attachmentHistory_BeforeCollectionUpdate(object sender, EventArgs e)
		{
			controlDataGrid.BeginUpdate();
		}

		/// <summary>
		/// A read-only control gets no menu. Expand and Collapse appear when a row is focused but
		/// has no bound item, Open Message appears when it has one, and Quick Look appears only
		/// where the preview panel is supported.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			if (ReadOnly)
			{
				e.Cancel = true;
				return;
			}

			bool visibility = controlDataGrid.FocusedRow >= 0 && controlDataGrid.FocusedItem == null;
			menuItem_Context_ExpandAll.Visible = menuItem_Context_Separator1.Visible = visibility;
			menuItem_Context_CollapseAll.Visible = visibility;

			visibility = controlDataGrid.FocusedRow >= 0 && controlDataGrid.FocusedItem != null;
			menuItem_Context_OpenMessage.Visible = menuItem_Context_Separator3.Visible = visibility;

			menuItem_Context_QuickLook.Visible = PreviewPanel.IsSupported;
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer setup: the grid starts multiline with one line per row and is added before the
		/// waiting overlay, and the attachmentHistory events are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlAttachmentHistory));
			controlWaiting = new ControlWaiting();
			controlDataGrid = new ControlDataGrid();
			menuItem_Context = new ContextMenuStripEx(components);
			menuItem_Context_ExpandAll = new ToolStripMenuItemEx();
			menuItem_Context_CollapseAll = new ToolStripMenuItemEx();
			menuItem_Context_Separator1 = new ToolStripSeparator();
			menuItem_Context_QuickLook = new ToolStripMenuItemEx();
			menuItem_Context_Open = new ToolStripMenuItemEx();
			menuItem_Context_Save = new ToolStripMenuItemEx();
			menuItem_Context_Separator2 = new ToolStripSeparator();
			menuItem_Context_OpenMessage = new ToolStripMenuItemEx();
			menuItem_Context_Separator3 = new ToolStripSeparator();
			menuItem_Context_SelectAll = new ToolStripMenuItemEx();
			menuStripContextNoSelectedItem = new ContextMenuStripEx(components);
			menuItem_ContextNoSelected_SelectAll = new ToolStripMenuItemEx();
			attachmentHistory = new AttachmentHistory(components);
			menuItem_Context.SuspendLayout();
			menuStripContextNoSelectedItem.SuspendLayout();
			SuspendLayout();
			// 
			// controlWaiting
			// 
			resources.ApplyResources(controlWaiting, "controlWaiting");
			controlWaiting.ImageAlignment = ControlWaiting.ImageAlignmentType.Center;
			controlWaiting.Name = "controlWaiting";
			controlWaiting.ShowInAutomationContentView = false;
			controlWaiting.TabStop = false;
			// 
			// controlDataGrid
			// 
			controlDataGrid.AllowDrop = true;
			controlDataGrid.AutomaticallyResizeColumnsToFit = true;
			controlDataGrid.ContentTooltipMode = ControlDataGrid.ToolTipMode.ForLongTextsOnly;
			controlDataGrid.ContextMenuStrip = menuItem_Context;
			resources.ApplyResources(controlDataGrid, "controlDataGrid");
			controlDataGrid.FullRowSelect = true;
			controlDataGrid.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
			controlDataGrid.GroupHeaderContextMenuStrip = menuItem_Context;
			controlDataGrid.HideSelection = true;
			controlDataGrid.MultiLine = true;
			controlDataGrid.MultilineMaxNumberOfLines = 1;
			controlDataGrid.MultiSelect = true;
			controlDataGrid.Name = "controlDataGrid";
			controlDataGrid.NoDataContextMenuStrip = menuStripContextNoSelectedItem;
			controlDataGrid.ScrollDownWithNewItems = true;
			controlDataGrid.ShowColumnHeader = false;
			controlDataGrid.ShowGridInMultilineMode = false;
			controlDataGrid.UseGroups = true;
			controlDataGrid.UseOddItemBackColor = true;
			controlDataGrid.UseSorting = true;
			controlDataGrid.UseVirtualModeForAccessibility = true;
			controlDataGrid.ProcessCommandKeys += controlDataGrid_ProcessCommandKeys;
			controlDataGrid.CellDoubleClicked += controlDataGrid_CellDoubleClicked;
			controlDataGrid.CellNeedText += controlDataGrid_CellNeedText;
			controlDataGrid.CellNeedImage += controlDataGrid_CellNeedImage;
			controlDataGrid.ItemDrag += controlDataGrid_ItemDrag;
			controlDataGrid.RefreshMultilineContentPosition += controlDataGrid_RefreshMultilineContentPosition;
			controlDataGrid.CellNeedForegroundColor += controlDataGrid_CellNeedForegroundColor;
			controlDataGrid.CellNeedFont += controlDataGrid_CellNeedFont;
			controlDataGrid.KeyDown += controlDataGrid_KeyDown;
			// 
			// menuItem_Context
			// 
			menuItem_Context.Items.AddRange(new ToolStripItem[] {
				menuItem_Context_ExpandAll,
				menuItem_Context_CollapseAll,
				menuItem_Context_Separator1,
				menuItem_Context_Open,
				menuItem_Context_Save,
				menuItem_Context_QuickLook,
				menuItem_Context_Separator2,
				menuItem_Context_OpenMessage,
				menuItem_Context_Separator3,
				menuItem_Context_SelectAll});
			menuItem_Context.Name = "contextMenuStrip";
			resources.ApplyResources(menuItem_Context, "menuItem_Context");
			menuItem_Context.Opening += contextMenuStrip_Opening;
			// 
			// menuItem_Context_ExpandAll
			// 
			menuItem_Context_ExpandAll.Name = "menuItem_Context_ExpandAll";
			resources.ApplyResources(menuItem_Context_ExpandAll, "menuItem_Context_ExpandAll");
			menuItem_Context_ExpandAll.Click += menuItem_Context_ExpandAll_Click;
			// 
			// menuItem_Context_CollapseAll
			// 
			menuItem_Context_CollapseAll.Name = "menuItem_Context_CollapseAll";
			resources.ApplyResources(menuItem_Context_CollapseAll, "menuItem_Context_CollapseAll");
			menuItem_Context_CollapseAll.Click += menuItem_Context_CollapseAll_Click;
			// 
			// menuItem_Context_Separator1
			// 
			menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
			resources.ApplyResources(menuItem_Context_Separator1, "menuItem_Context_Separator1");
			// 
			// menuItem_Context_Open
			// 
			menuItem_Context_Open.Name = "menuItem_Context_Open";
			resources.ApplyResources(menuItem_Context_Open, "menuItem_Context_Open");
			menuItem_Context_Open.Click += menuItem_Context_Open_Click;
			// 
			// menuItem_Context_Save
			// 
			menuItem_Context_Save.Name = "menuItem_Context_Save";
			resources.ApplyResources(menuItem_Context_Save, "menuItem_Context_Save");
			menuItem_Context_Save.Click += menuItem_Context_Save_Click;
			// 
			// menuItem_Context_QuickLook
			// 
			menuItem_Context_QuickLook.Name = "menuItem_Context_QuickLook";
			resources.ApplyResources(menuItem_Context_QuickLook, "menuItem_Context_QuickLook");
			menuItem_Context_QuickLook.Click += menuItem_Context_QuickLook_Click;
			// 
			// menuItem_Context_Separator2
			// 
			menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
			resources.ApplyResources(menuItem_Context_Separator2, "menuItem_Context_Separator2");
			// 
			// menuItem_Context_OpenMessage
			// 
			menuItem_Context_OpenMessage.Name = "menuItem_Context_OpenMessage";
			resources.ApplyResources(menuItem_Context_OpenMessage, "menuItem_Context_OpenMessage");
			menuItem_Context_OpenMessage.Click += menuItem_Context_OpenMessage_Click;
			// 
			// menuItem_Context_Separator3
			// 
			menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
			resources.ApplyResources(menuItem_Context_Separator3, "menuItem_Context_Separator3");
			// 
			// menuItem_Context_SelectAll
			// 
			menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
			resources.ApplyResources(menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
			menuItem_Context_SelectAll.Click += menuItem_Context_SelectAll_Click;
			// 
			// menuStripContextNoSelectedItem
			// 
			menuStripContextNoSelectedItem.Items.AddRange(new ToolStripItem[] {
				menuItem_ContextNoSelected_SelectAll});
			menuStripContextNoSelectedItem.Name = "contextMenuMessages";
			resources.ApplyResources(menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
			// 
			// menuItem_ContextNoSelected_SelectAll
			// 
			menuItem_ContextNoSelected_SelectAll.Name = "menuItem_ContextNoSelected_SelectAll";
			resources.ApplyResources(menuItem_ContextNoSelected_SelectAll, "menuItem_ContextNoSelected_SelectAll");
			menuItem_ContextNoSelected_SelectAll.Click += menuItem_ContextNoSelected_SelectAll_Click;
			// 
			// attachmentHistory
			// 
			attachmentHistory.SortOrder = SortOrder.Descending;
			attachmentHistory.SortType = AttachmentHistorySortType.Date;
			attachmentHistory.TypeFilter = 0;
			attachmentHistory.ListEmpty += attachmentHistory_ListEmpty;
			attachmentHistory.ListUpdated += attachmentHistory_ListUpdated;
			attachmentHistory.ListComplete += attachmentHistory_ListComplete;
			attachmentHistory.BeforeCollectionUpdate += attachmentHistory_BeforeCollectionUpdate;
			attachmentHistory.AfterCollectionUpdate += attachmentHistory_AfterCollectionUpdate;
			// 
			// ControlAttachmentHistory
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(controlDataGrid);
			Controls.Add(controlWaiting);
			Name = "ControlAttachmentHistory";
			menuItem_Context.ResumeLayout(false);
			menuStripContextNoSelectedItem.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

	}
}
