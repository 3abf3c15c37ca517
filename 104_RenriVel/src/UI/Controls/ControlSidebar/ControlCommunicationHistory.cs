/*
 * Shows, as a sidebar tab, the mail and instant-message history for the bound contact or mail
 * address, and offers mail actions on the listed items. Changing the bound object, an option or
 * the search text runs filter() and then sets a new owner on the CommunicationHistory component.
 * That component raises ListEmpty, ListUpdated and ListComplete, which bind the grid, swap the
 * waiting indicator for the grid and scroll to the newest row. The grid pulls its text, images,
 * fonts and colours from the Cell* handlers. Menus and shortcut keys act on ActiveItems or
 * SelectedItems. Options are saved in Program.Settings and read back on construction.
 */
#region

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
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Controls.TextBox;
#endregion

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class ControlCommunicationHistory : ControlSidebarTab, ISidebarDatagridContainer, ICategoryGroupEditable
	{

		/// <summary>
		/// The collection currently bound to the grid. ListUpdated compares it by reference to
		/// decide whether to rebind, ListEmpty sets it to null, and NeedGroupKeys reads its sort
		/// keys.
		/// </summary>
		private RenriVel.Storage.Views.ICollectionView<ICommunicationItem> listItems;
		/// <summary>
		/// Shows detail balloons for hovered or focused rows. The constructor registers a mail
		/// balloon for MailItem rows and a generic details control for every other
		/// ICommunicationItem.
		/// </summary>
		private SidebarDetailsFormManager imDetailsManager;

		/// <summary>
		/// When false, a newly bound contact or address does not load its history; clearing the
		/// bound object still empties the list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool LoadHistoryOnContactChange
		{
			get
			{
				return loadHistoryOnContactChange;
			}
			set
			{
				loadHistoryOnContactChange = value;
			}
		}
		public override ContextMenuStrip ContextMenuOptions
		{
			get
			{
				return contextMenuOptions;
			}
		}
		[Browsable(false)]
		public virtual RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid DataGrid
		{
			get
			{
				return controlDataGrid;
			}
		}

		/// <summary>
		/// This box has no grid style of its own: false lets the sidebar apply the user's grid style.
		/// </summary>
		public bool SetDataGridStyle() => false;

		/// <summary>
		/// Line height for two-line rows, copied to the grid by setMultiline on every resize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DatagridMultilineLineHeight
		{
			get
			{
				return datagridMultilineLineHeight;
			}
			set
			{
				datagridMultilineLineHeight = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DatagridRowHeight
		{
			get
			{
				return controlDataGrid.RowHeight;
			}
			set
			{
				controlDataGrid.RowHeight = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font GroupHeaderFont
		{
			get
			{
				return controlDataGrid.GroupHeaderFont;
			}
			set
			{
				controlDataGrid.GroupHeaderFont = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font DatagridFont
		{
			get
			{
				return controlDataGrid.Font;
			}
			// Changing the font drops both cached derived fonts, so DataGrid_CellNeedFont rebuilds
			// them from the new base size on the next paint.
			set
			{
				controlDataGrid.Font = value;
				if (firstLineFont != null)
				{
					firstLineFont = null;
				}

				if (timeFont != null)
				{
					timeFont = null;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int GroupHeaderHeight
		{
			get
			{
				return controlDataGrid.GroupHeaderHeight;
			}
			set
			{
				controlDataGrid.GroupHeaderHeight = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseOddItemBackColor
		{
			get
			{
				return controlDataGrid.UseOddItemBackColor;
			}
			set
			{
				controlDataGrid.UseOddItemBackColor = value;
			}
		}

		/// <summary>
		/// The focused row's item when it is a mail, otherwise null. Group headers and IM messages
		/// yield null.
		/// </summary>
		private MailItem FocusedMail
		{
			get
			{
				return controlDataGrid.FocusedItem as MailItem;
			}
		}

		/// <summary>
		/// When the focused row is part of the selection, this is the whole selection; when focus
		/// sits on an unselected row, it is just that row. With no focused item it is empty.
		/// Context-menu actions use this set, so a right-click on an unselected row acts only on
		/// that row.
		/// </summary>
		protected IEnumerable<ICommunicationItem> ActiveItems
		{
			get
			{
				if (controlDataGrid.IsFocusedItemSelected)
				{
					return SelectedItems;
				}
				if (controlDataGrid.FocusedItem != null)
				{
					return new[] { (ICommunicationItem)controlDataGrid.FocusedItem };
				}
				return new ICommunicationItem[0];
			}
		}

		/// <summary>
		/// Casts every selected grid item to ICommunicationItem lazily, as the caller enumerates.
		/// Keyboard commands act on this set.
		/// </summary>
		protected IEnumerable<ICommunicationItem> SelectedItems
		{
			get
			{
				foreach (var item in controlDataGrid.SelectedItems)
				{
					yield return (ICommunicationItem)item;
				}
			}
		}
		
		/// <summary>
		/// Lazily built fonts for the sender and time cells. Null means they must be rebuilt from
		/// the grid's current font.
		/// </summary>
		private Font firstLineFont;
		private Font timeFont;
		/// <summary>
		/// Default multiline line height in pixels until a caller sets DatagridMultilineLineHeight.
		/// </summary>
		private int datagridMultilineLineHeight = 19;

		/// <summary>
		/// Flag bitmaps are fetched on first use in CellNeedImage and reset by refreshIcons, so
		/// they follow the current scale.
		/// </summary>
		private Bitmap flagImg;
		private Bitmap flagImgGray;
		private Bitmap chatMessageImg;
		/// <summary>
		/// Records whether chatMessageImg holds the inverted variant, so refreshIcons rebuilds it
		/// only when the background changes between light and dark.
		/// </summary>
		private bool iconsAreInverted;

		/// <summary>
		/// Set while the folder chooser writes ExcludeFromHistory flags.
		/// Folder_AnyFolderPropertyChanged then skips its per-folder reload, and the chooser
		/// reloads once at the end.
		/// </summary>
		private bool choosingFolders;
		private ControlSidebarSearchTextBox controlSidebarSearch;

		/// <summary>
		/// References kept by defineGridViewColumns so the font, colour and layout handlers can
		/// identify columns by reference.
		/// </summary>
		private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn directionColumn;
		private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn iconColumn;
		private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn labelColumn;
		private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn timeColumn;
		private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn fromColumn;
		private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn flagColumn;

		private bool loadHistoryOnContactChange;
		private System.ComponentModel.IContainer components;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContextNoSelectedItem;
		private ToolStripMenuItem menuItem_Context_ShowMailSource;
		private ToolStripMenuItem menuItem_Context_ShowMailHeader;
		private ToolStripSeparator menuItem_Context_Separator7;
		private ControlToolbar controlToolbar;
		private ControlWaiting controlWaiting;
		private ToolStripSeparator menuItem_Context_Separator2;
		private ToolStripMenuItem menuItem_Context_Reply;
		private ToolStripMenuItem menuItem_Context_Print;
		private ToolStripMenuItem menuItem_Context_Forward;
		private ToolStripMenuItem menuItem_Context_Forward1;
		private ToolStripMenuItem menuItem_Context_ForwardAsAttachment;
		private ToolStripMenuItem menuItem_Context_ForwardAsOriginal;
		private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGrid;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContext;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Open;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SaveAs;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator4;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SelectAll;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_MoveToFolder;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CopyToFolder;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator6;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Delete;
		private RenriVel.UI.History.CommunicationHistory communicationHistory;

		private ToolStripMenuItem menuItem_ContextNoSelected_SelectAll;
		private ContextMenuStripEx contextMenuOptions;
		private TableLayoutPanelEx tableLayoutPanel;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_ShowIncoming;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_ShowOutgoing;
		private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator3;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_ShowMails;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_ShowIM;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_SortOrder;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_SortOrder_Ascending;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_SortOrder_Descending;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_ShowGroups;
		private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator2;
		private ToolStripCategorize menuItem_Context_Categorize;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CollapseAll;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ExpandAll;
		private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator4;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_ChooseFolders;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ReplyAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_IncludeEntireDomain;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_IncludeOtherSenders;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Options_Search;
		private System.Windows.Forms.ToolStripSeparator menuItem_Options_Separator1;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator5;

		/// <summary>
		/// Stored options are applied only after InitializeComponent has created the menu items and
		/// the history component. In design mode the constructor returns before reading settings or
		/// hooking application-wide events.
		/// </summary>
		public ControlCommunicationHistory()
		{
			InitializeComponent();

			if (UIUtils.DesignMode)
			{
				return;
			}
			// The sort order is stored as text. Any stored value other than "Ascending", including
			// a missing one, gives descending order.
			communicationHistory.SortOrder = (Program.Settings.GetValue<string>("CommunicationHistorySortOrder", "Descending") == "Ascending" ? SortOrder.Ascending : SortOrder.Descending);
			menuItem_Options_ShowIncoming.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryShowIncoming", true);
			menuItem_Options_ShowOutgoing.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryShowOutgoing", true);
			menuItem_Options_ShowIM.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryShowIM", true);
			menuItem_Options_ShowMails.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryShowMails", true);
			menuItem_Options_IncludeOtherSenders.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryIncludeOtherSenders", false);
			menuItem_Options_IncludeEntireDomain.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryIncludeEntireDomain", false);
			// Server policy can lock the include-others, entire-domain and sort-order settings.
			// Their menu items stay visible but are disabled.
			menuItem_Options_IncludeOtherSenders.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarCommunicationHistoryIncludeOtherSenders");
			menuItem_Options_IncludeEntireDomain.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarCommunicationHistoryIncludeEntireDomain");
			menuItem_Options_SortOrder_Ascending.Enabled = menuItem_Options_SortOrder_Descending.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("CommunicationHistorySortOrder");

			controlDataGrid.UseGroups = Program.Settings.GetValue<bool>("CommunicationHistoryUseGroups", true);
			// Columns must exist before the icons and the details manager are set up, because both
			// work against the grid's columns and rows.
			defineGridViewColumns();
			refreshIcons();

			imDetailsManager = new SidebarDetailsFormManager(controlDataGrid, this);
			imDetailsManager.AddFormHandler(typeof(ControlBalloonMailDetail), typeof(MailItem));
			imDetailsManager.AddFormHandler(typeof(ControlSidebarCommunicationHistoryDetails), typeof(ICommunicationItem));

			CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
			Folder.AnyFolderPropertyChanged += Folder_AnyFolderPropertyChanged;

			// The categorize menu is bound to this control as an ICategoryGroupEditable and uses
			// the Mail item type.
			menuItem_Context_Categorize.SetCategoryGroup(this, ItemType.Mail, true);
			ServerSettings.Instance.ServerSettingsImported += ServerSettings_Imported;
			IMManager.Instance.IMHistoryDeleted += IMManager_IMHistoryDeleted;
		}

		/// <summary>
		/// Reloads only when all IM history was deleted, or when the deleted account's Uin matches
		/// one of the bound contact's messenger accounts. The reload goes through the mail-address
		/// overload of ShowCommunicationHistory. Without a bound contact nothing is reloaded.
		/// </summary>
		private void IMManager_IMHistoryDeleted(object sender, IMHistoryDeletedEventArgs e)
		{
			var historyShouldBeReloaded = false;

			if (this.Contact != null)
			{
				foreach (var contactIM in this.Contact.InstantMessengers)
				{
					if (e.All || e.Uin == contactIM.Uin)
						historyShouldBeReloaded = true;
				}
			}

			if (historyShouldBeReloaded)
				ShowCommunicationHistory(this.MailAddress);

		}

		/// <summary>
		/// Detaches the culture and folder handlers from their static sources before the base class
		/// disposes the control. The details manager is disposed together with the component
		/// container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
				Folder.AnyFolderPropertyChanged -= Folder_AnyFolderPropertyChanged;
			}

			if (disposing && components != null)
			{
				imDetailsManager.Dispose();
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Rebuilds the columns so the localized Date header is recreated, then asks the grid to
		/// recompute the multiline layout for the new columns.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			defineGridViewColumns();
			controlDataGrid.ForceMultilineContentPositionRefresh();
		}

		/// <summary>
		/// May be raised off the UI thread, so the handler re-enters itself on the control's thread
		/// first. It then reapplies filters and adopts the imported sort order.
		/// </summary>
		void ServerSettings_Imported()
		{
			if (this.InvokeRequired)
			{
				Marshalling.SafeInvoke(this, new MethodInvoker(ServerSettings_Imported), new object[0]);
				return;
			}
			filter();
			// The two lookups use different defaults. With no stored value the first lookup yields
			// "Ascending", so the history switches to ascending unless it already uses that order.
			if (Program.Settings.GetValue<string>("CommunicationHistorySortOrder", "Ascending").Equals("Ascending") && communicationHistory.SortOrder != SortOrder.Ascending)
			{
				communicationHistory.SortOrder = SortOrder.Ascending;
				controlDataGrid.SortOrder = communicationHistory.SortOrder;
			}
			else if (Program.Settings.GetValue<string>("CommunicationHistorySortOrder", "Descending").Equals("Descending") && communicationHistory.SortOrder != SortOrder.Descending)
			{
				communicationHistory.SortOrder = SortOrder.Descending;
				controlDataGrid.SortOrder = communicationHistory.SortOrder;
			}
		}

		/// <summary>
		/// A bound contact takes precedence over a bound mail address. Both paths are gated by
		/// LoadHistoryOnContactChange, but when neither is bound the list is always cleared by
		/// passing a null contact.
		/// </summary>
		protected override void BoundObjectChanged()
		{
			if (this.Contact != null)
			{
				if (loadHistoryOnContactChange)
				{
					ShowCommunicationHistory(this.Contact);
				}
			}
			else if (this.MailAddress != null)
			{
				if (loadHistoryOnContactChange)
				{
					ShowCommunicationHistory(this.MailAddress);
				}
			}
			else if (this.Contact == null && this.MailAddress == null)
			{
				ShowCommunicationHistory((ContactItem)null);
			}
		}

		/// <summary>
		/// Reapplies the multiline line height and the two-line limit whenever the control is
		/// resized.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			setMultiline();
		}

		private void setMultiline()
		{
			controlDataGrid.MultilineLineHeight = datagridMultilineLineHeight;
			controlDataGrid.MultilineMaxNumberOfLines = 2;
		}

		/// <summary>
		/// Clears and recreates all six columns, so repeated calls, such as after a culture change,
		/// do not duplicate them. The Date column is both the sort column and the grouping column,
		/// with groups built from date intervals.
		/// </summary>
		private void defineGridViewColumns()
		{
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
			column = new DataGridColumn("Flag", string.Empty, 22);
			column.UseFixedWidth = true;
			column.SetBindingImage("Flagged");
			column.AllowSelection = false;
			column.EditMode = EditModeType.UserDefined;
			flagColumn = column;
			controlDataGrid.Columns.Add(column);
			controlDataGrid.EndUpdate();
			// Sort settings are applied after EndUpdate, once the column set is complete, and
			// follow the history component's current order.
			controlDataGrid.SortColumn = timeColumn;
			controlDataGrid.SortOrder = communicationHistory.SortOrder;
			controlDataGrid.MultilineMaxNumberOfLines = 2;

			setDatagridImages();
		}

		/// <summary>
		/// Recomputes the Date column's group intervals; otherwise the intervals computed when the
		/// columns were defined stay in use.
		/// </summary>
		public void RefreshGroups()
		{
			timeColumn.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
		}

		/// <summary>
		/// Reloads for whichever object is bound, with the contact taking precedence. Does nothing
		/// when neither is bound.
		/// </summary>
		public void ShowCommunicationHistory()
		{
			if (this.Contact != null)
			{
				ShowCommunicationHistory(this.Contact);
			}
			else if (this.MailAddress != null)
			{
				ShowCommunicationHistory(this.MailAddress);
			}
		}

		/// <summary>
		/// filter() runs before the owner changes, so the history is loaded with the current type
		/// and text filters. A null contact empties the list.
		/// </summary>
		public void ShowCommunicationHistory(ContactItem contact)
		{
			filter();
			communicationHistory.Owner = HistoryOwner.NewByContact(contact);
		}

		public void ShowCommunicationHistory(MailAddress mailaddress)
		{
			filter();
			communicationHistory.Owner = HistoryOwner.NewByEmail(mailaddress);
		}

		/// <summary>
		/// After DPI scaling, the chat icon and the direction arrows are fetched again at the new
		/// 16x16 scaled size.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			refreshIcons();
			setDatagridImages();
		}

		/// <summary>
		/// Binds the direction column's IsIncoming value to the down and up arrow bitmaps at the
		/// scaled icon size. Other columns are left unchanged.
		/// </summary>
		private void setDatagridImages()
		{
			foreach (DataGridColumn column in controlDataGrid.Columns)
			{
				if (column.Name == "Direction")
				{
					column.SetBindingImage("IsIncoming",
						(Bitmap)RenriVel.UI.MultiResImageResources.Down.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))),
						(Bitmap)RenriVel.UI.MultiResImageResources.Up.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))));
				}
			}
		}

		/// <summary>
		/// Raised when the list is cleared. With no owner the empty grid is shown; with an owner,
		/// the waiting indicator covers the grid until results arrive. The grid is bound to a fresh
		/// empty list, and listItems is dropped so the next ListUpdated rebinds.
		/// </summary>
		private void communicationHistory_ListEmpty(object sender, EventArgs e)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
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
			listItems = null;
			controlDataGrid.SetDataSource(new BindableList<ICommunicationItem>());
			controlDataGrid.EndUpdate();
		}

		/// <summary>
		/// Once loading finishes, the newest row is scrolled into view. With ascending date order
		/// that is the last row; with descending it is row 0. An empty list scrolls nothing.
		/// </summary>
		private void communicationHistory_ListComplete(object sender, EventArgs e)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
			controlDataGrid.Visible = true;
			controlWaiting.Visible = false;

			// This reads the stored setting rather than the component's SortOrder, with
			// "Descending" as the default.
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

		/// <summary>
		/// Rebinds only when the history hands over a different collection instance, and restores
		/// the previously focused item after rebinding. If the list is still empty, the grid stays
		/// hidden and a CollectionChanged handler waits for the first item.
		/// </summary>
		private void communicationHistory_ListUpdated(object sender, EventArgs e)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
			var items = communicationHistory.Items;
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
				listItems.CollectionChanged += listItems_CollectionChanged;
			}
		}

		/// <summary>
		/// Brackets a batch of history changes with BeginUpdate and EndUpdate, so the grid repaints
		/// once per batch.
		/// </summary>
		private void communicationHistory_BeforeCollectionUpdate(object sender, EventArgs e)
		{
			DataGrid.BeginUpdate();
		}

		private void communicationHistory_AfterCollectionUpdate(object sender, EventArgs e)
		{
			DataGrid.EndUpdate();
			// An open detail balloon is refreshed because the rows under it may have changed.
			if (imDetailsManager.IsBalloonShown)
			{
				imDetailsManager.Update();
			}
		}

		/// <summary>
		/// A one-shot handler: when the first item arrives it shows the grid and unsubscribes
		/// itself.
		/// </summary>
		private void listItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<ICommunicationItem> e)
		{
			if (listItems.Count > 0)
			{
				ShowGrid();
				listItems.CollectionChanged -= listItems_CollectionChanged;
			}
		}

		/// <summary>
		/// Keeps the focused item in view when it can. If EnsureVisible fails, or nothing is
		/// focused, it scrolls to the newest end: the last row for ascending order, row 0 for
		/// descending.
		/// </summary>
		private void ShowGrid()
		{
			controlDataGrid.Visible = true;
			controlWaiting.Visible = false;
			if (controlDataGrid.FocusedItem != null)
			{
				if (!controlDataGrid.EnsureVisible())
				{
					controlDataGrid.EnsureVisibleRow(communicationHistory.SortOrder == SortOrder.Ascending ? controlDataGrid.LastRow : 0);
				}
			}
			else
			{
				controlDataGrid.EnsureVisibleRow(communicationHistory.SortOrder == SortOrder.Ascending ? controlDataGrid.LastRow : 0);
			}
		}

		/// <summary>
		/// Turns the option check marks into filter flags. For example, with Incoming and IM
		/// unchecked and the rest at their defaults, the flags are ExcludeIncoming | ExcludeIM. The
		/// search text is passed only while the search box reports an active filter; otherwise the
		/// empty string clears text filtering.
		/// </summary>
		protected void filter()
		{
			var typeFilter = CommunicationHistoryFilterFlags.ExcludeNothing;
			if (!menuItem_Options_ShowIncoming.Checked)
			{
				typeFilter |= CommunicationHistoryFilterFlags.ExcludeIncoming;
			}
			if (!menuItem_Options_ShowOutgoing.Checked)
			{
				typeFilter |= CommunicationHistoryFilterFlags.ExcludeOutgoing;
			}
			if (!menuItem_Options_ShowMails.Checked)
			{
				typeFilter |= CommunicationHistoryFilterFlags.ExcludeEmail;
			}
			if (!menuItem_Options_ShowIM.Checked)
			{
				typeFilter |= CommunicationHistoryFilterFlags.ExcludeIM;
			}
			if (menuItem_Options_IncludeOtherSenders.Checked)
			{
				typeFilter |= CommunicationHistoryFilterFlags.IncludeOtherPeopleConversations;
			}
			if (menuItem_Options_IncludeEntireDomain.Checked)
			{
				typeFilter |= CommunicationHistoryFilterFlags.IncludeWholeDomain;
			}

			// The two include items are then reset from the stored settings. The flags built above
			// already used their states as they were on entry.
			menuItem_Options_IncludeOtherSenders.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryIncludeOtherSenders", false);
			menuItem_Options_IncludeEntireDomain.Checked = Program.Settings.GetValue<bool>("SidebarCommunicationHistoryIncludeEntireDomain", false);

			communicationHistory.TypeFilter = typeFilter;
			communicationHistory.TextFilter = controlSidebarSearch.IsFiltered ? this.controlSidebarSearch.Text : "";
		}

		/// <summary>
		/// Reacts only to changes of the excludeFromHistory property while the folder chooser is
		/// not running. The reload is posted to the control's thread with SafeBeginInvoke.
		/// </summary>
		void Folder_AnyFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!choosingFolders && e.PropertyName == "excludeFromHistory")
			{
				Marshalling.SafeBeginInvoke(this, new MethodInvoker(() => ShowCommunicationHistory()), new object[0]);
			}
		}

		/// <summary>
		/// A mail opens in the mail form, and an IM message opens a chat on its account and
		/// channel. Other items are ignored.
		/// </summary>
		private void controlDataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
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

		/// <summary>
		/// Lays out the two-line rows. The first argument places the icon, time and sender on 0 and
		/// the flag and summary on 1, matching the first- and second-line theme colours the colour
		/// handler gives the sender and the summary. The direction column gets no position. Returns
		/// early while the columns are being rebuilt.
		/// </summary>
		private void controlDataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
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

			directionColumn.MultiLineContentPosition = null;
		}

		/// <summary>
		/// Only mail items are deleted; IM messages in the set are skipped. Nothing happens when no
		/// mail remains or AllowDeleteMails refuses. Shift+Delete passes permanently = true.
		/// </summary>
		public void delete(IEnumerable<ICommunicationItem> items, bool permanently)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				var mailItems = new List<Storage.Application.Mail.MailItem>();
				foreach (var item in items)
				{
					if (item is Storage.Application.Mail.MailItem)
						mailItems.Add((Storage.Application.Mail.MailItem)item);
				}

				if (mailItems.Count == 0)
					return;

				if (!UIUtils.AllowDeleteMails(mailItems, permanently))
					return;

				MoveToTrashCommandFactory.Create(mailItems, !permanently, permanently, true).SetUndoIfPossibleAndExecute();

				Cursor.Current = Cursors.Arrow;
			}
			catch (System.Reflection.TargetInvocationException e)
			{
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

		public void moveToFolder()
		{
			moveOrCopyToFolder(null, true);
		}

		public void copyToFolder()
		{
			moveOrCopyToFolder(null, false);
		}

		/// <summary>
		/// Collects the mail among ActiveItems; IM messages cannot be moved. A null target opens
		/// the folder picker, starting at the last selected mail folder. Cancelling, or closing it
		/// with no selection, leaves targetFolder null and does nothing.
		/// </summary>
		private void moveOrCopyToFolder(Folder targetFolder, bool move)
		{
			var templist = new List<MailItem>();
			foreach (var item in ActiveItems)
			{
				if (item is MailItem)
					templist.Add((MailItem)item);
			}

			if (templist.Count == 0)
				return;

			if (targetFolder == null)
			{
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
					// Items are grouped by source folder so each folder's own MailItems collection
					// moves or copies its share. The work runs under FormLongOperation, which
					// supplies the cancellation token.
					if (move)
						FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, cancellationToken => templist.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.MailItems.MoveRange(g, targetFolder, cancellationToken)));
					else
						FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken => templist.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.MailItems.CopyRange(g, targetFolder, cancellationToken)));
				}
				catch (System.Reflection.TargetInvocationException e)
				{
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

		/// <summary>
		/// context = true acts on ActiveItems, the right-click target; false acts on SelectedItems,
		/// for keyboard commands. OfType drops IM messages, so only mail is passed on.
		/// </summary>
		private void performMailAction(bool context, MailActionType forwardReplyType)
		{
			RenriVel.UI.Mail.CommonOperations.PerformMailAction((context ? ActiveItems : SelectedItems).OfType<MailItem>().ToList(), forwardReplyType, ParentForm);
		}

		private void performOpenAction(bool context)
		{
			RenriVel.UI.Mail.CommonOperations.OpenMultiple((context ? ActiveItems : SelectedItems).OfType<MailItem>().ToList(), ParentForm, null, null);
		}

		/// <summary>
		/// Opens at most one chat per UserUIN. For example, three selected messages where two come
		/// from the same user start two chats.
		/// </summary>
		private void startChat(bool context)
		{
			var sentTo = new List<string>();

			foreach (var item in (context ? ActiveItems : SelectedItems).OfType<IMMessage>().ToList())
			{
				if (!sentTo.Contains(item.UserUIN))
				{
					IMManager.Instance.StartChat(item.Account, item.Channel);
					sentTo.Add(item.UserUIN);
				}
			}
		}

		/// <summary>
		/// Drags only the selected mail items. If the selection holds only IM messages, no drag
		/// starts.
		/// </summary>
		private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
		{
			var objs = new List<MailItem>();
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

		/// <summary>
		/// Scrolling moves the rows under an open balloon, so the details manager is updated after
		/// each wheel step.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			imDetailsManager.Update();
		}

		/// <summary>
		/// Enter opens every selected mail and starts chats for the selected IM messages. Each call
		/// ignores the item types it does not handle.
		/// </summary>
		private void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				performOpenAction(false);
				startChat(false);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Skips keys another handler already took. Ctrl+R is reply-all while Ctrl+Shift+R is a
		/// plain reply, and Ctrl+Shift+F opens the search box instead of forwarding. Ctrl+C and
		/// Ctrl+Insert copy, and Ctrl+X cuts. Any Ctrl shortcut left unhandled can toggle a
		/// category.
		/// </summary>
		private void controlDataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			if (e.Handled) return;

			switch (e.KeyCode)
			{
				case Keys.Delete:
					// A Delete with Shift as the only modifier deletes permanently; plain Delete
					// uses permanently = false.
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
							performMailAction(false, MailActionType.Forward);
							e.Handled = true;
							break;
						case Keys.Control | Keys.Shift:
							showSearch();
							e.Handled = true;
							break;
						case Keys.Control | Keys.Alt:
							performMailAction(false, MailActionType.ForwardAsAttachment);
							e.Handled = true;
							break;
					}
					break;
				case Keys.R:
					switch (e.Modifiers)
					{
						case Keys.Control:
							performMailAction(false, MailActionType.ReplyAll);
							e.Handled = true;
							break;
						case Keys.Control | Keys.Shift:
							performMailAction(false, MailActionType.Reply);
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

						// Read state is changed per source folder, through each folder's own
						// MailItems collection.
						templist.GroupBy(c => c.Folder).ToList().ForEach(g => g.Key.MailItems.MarkAsRead(g)); 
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

						templist.GroupBy(c => c.Folder).ToList().ForEach(g => g.Key.MailItems.MarkAsUnread(g));
						e.Handled = true;

						return;
					}
					break ;
			}

			// Runs only when no case above set Handled. A Ctrl key that is a category shortcut
			// toggles that category on the selected categorizable items.
			if (!e.Handled && e.Modifiers == Keys.Control && RenriVel.UI.Categories.CommonOperations.IsAShortcut(e.KeyCode))
			{
				var category = Program.CategoryManager.GetCategory(e.KeyCode);
				if ((ICategory)category != null)
				{
					GroupToggleCategory(SelectedCategoriesItems, category.Name);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Copies or cuts only the selected mail items; IM messages are not placed on the
		/// clipboard.
		/// </summary>
		private void CopyToClipboard(bool move)
		{
			var objs = new List<MailItem>();
			foreach (var item in controlDataGrid.SelectedItems)
			{
				if (item is MailItem)
					objs.Add((MailItem)item);
			}

			RenriVel.UI.Mail.CommonOperations.CopyToClipboard(objs, move);
		}

		/// <summary>
		/// Derives the sender and time fonts from the grid font and caches them until DatagridFont
		/// changes. With a 9 pt grid font, senders use 9.45 pt and times 8.1 pt.
		/// </summary>
		private void DataGrid_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
		{
			if (e.Column == fromColumn)
			{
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

		/// <summary>
		/// Starts from the theme colour for the summary, sender or time column, or from the grid's
		/// colour for other columns. Mail items then pass through category colouring against the
		/// grid background; IM rows keep the base colour.
		/// </summary>
		private void controlDataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
		{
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
				e.Color = PaintUtils.GetCategorizableItemColorForDataGrid((Storage.Application.Mail.MailItem)e.BoundObject, controlDataGrid.BackColor, firstLineColor);
			}
			else
			{
				e.Color = firstLineColor;
			}
		}

		/// <summary>
		/// A dark grid background selects an inverted chat icon. The icon is rebuilt only on first
		/// use or when the background changes between light and dark. The flag bitmaps are always
		/// cleared, so CellNeedImage fetches them again.
		/// </summary>
		private void refreshIcons()
		{
			bool invertedColors = CommonPaintUtils.IsDarkColor(DataGrid.BackColor);
			if (invertedColors)
			{
				if (chatMessageImg == null || !iconsAreInverted)
				{
					chatMessageImg = CommonPaintUtils.MakeInvertedImage(RenriVel.UI.MultiResImageResources.Chat.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))));
					iconsAreInverted = true;
				}
			}
			else
			{
				if (chatMessageImg == null || iconsAreInverted)
				{
					if (chatMessageImg != null)
						chatMessageImg.Dispose();
					chatMessageImg = (Bitmap)RenriVel.UI.MultiResImageResources.Chat.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)));
					iconsAreInverted = false;
				}
			}
			flagImg = flagImgGray = null;
		}

		/// <summary>
		/// The Icon column shows a mail-state icon per mail item or the shared chat icon for IM
		/// messages. The Flag column shows a flag for flagged mail, a grey flag only on the hovered
		/// row of unflagged mail, and nothing for IM.
		/// </summary>
		private void controlDataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.Column.Name == "Icon")
			{
				if (e.BoundObject is Storage.Application.Mail.MailItem)
				{
					e.Value = RenriVel.UI.Mail.CommonOperations.GetMailIcon((Storage.Application.Mail.MailItem)e.BoundObject, ScaleUtils.Scale(this, new Size(16, 16)));
				}
				else if (e.BoundObject is IMMessage)
				{
					e.Value = chatMessageImg;
				}
			}
			else if (e.Column.Name == "Flag")
			{
				var mail = e.BoundObject as Storage.Application.Mail.MailItem;
				if (mail != null)
				{
					if (mail.Flagged)
					{
						if (flagImg == null)
						{
							flagImg = (Bitmap)MultiResImageResources.Flag.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)));
						}
						e.Value = flagImg;
					}
					else
					{
						if (e.RowIndex == controlDataGrid.HoveredRow)
						{
							if (flagImgGray == null)
							{
								flagImgGray = (Bitmap)MultiResImageResources.FlagGray.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)));
							}
							e.Value = flagImgGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// The From column shows the contact's caption for incoming IM messages and for incoming
		/// mail whose sender address matches one of the contact's addresses. Other incoming mail
		/// shows the sender's name, or the address when the name is empty. Outgoing items show the
		/// "You" text. Summary shows the no-subject text only for mail with an empty summary.
		/// </summary>
		private void controlDataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.Column.Name == "From")
			{
				var item = (ICommunicationItem)e.BoundObject;

				if (item.IsIncoming)
				{
					if (contact != null)
					{
						if (item is MailItem)
						{
							bool equal = false;
							foreach (var element in contact.Emails)
							{
								if (((MailItem)item).Envelope.From.Address == element.Email.Address)
								{
									equal = true;
									break;
								}
							}
							if (equal)
							{
								e.Value = contact.Caption;
							}
							else
							{
								e.Value = string.IsNullOrEmpty(((MailItem)item).Envelope.From.Name) ? ((MailItem)item).Envelope.From.Address : ((MailItem)item).Envelope.From.Name;
							}
						}
						else
						{
							e.Value = contact.Caption;
						}
					}
					else
					{
						// Without a contact, incoming mail shows its own sender, and IM messages
						// show the bound address's name or address. With nothing bound, the
						// not-set text is shown.
						if (mailAddress != null)
						{
							if (item is MailItem)
							{
								e.Value = string.IsNullOrEmpty(((MailItem)item).Envelope.From.Name) ? ((MailItem)item).Envelope.From.Address : ((MailItem)item).Envelope.From.Name;
							}
							else
							{
								e.Value = string.IsNullOrEmpty(mailAddress.Name) ? mailAddress.Address : mailAddress.Name;
							}
						}
						else
						{
							e.Value = Resources.UI.Controls.ControlSidebar_base.NameNotSet;
						}
					}
				}
				else
				{
					e.Value = RenriVel.Resources.UI.Forms.You;
				}
			}
			else if (e.Column.Name == "Summary")
			{
				var item = (ICommunicationItem)e.BoundObject;
				if (item is Storage.Application.Mail.MailItem && item.Summary == string.Empty)
				{
					e.Value = Resources.UI.Controls_base.NoSubject;
				}
				else
				{
					e.Value = item.Summary;
				}
			}
		}

		/// <summary>
		/// Builds group keys by adapting the bound list's sort keys. With no list bound, no keys
		/// are supplied.
		/// </summary>
		private void controlDataGrid_NeedGroupKeys(object sender, DataGridNeedGroupKeysEventArgs e)
		{
			if (listItems != null)
			{
				e.GroupKeys = new SortKeyToGroupKeyListAdaptor(listItems.SortKeys);
			}
		}

		/// <summary>
		/// Repaints the row the mouse left and the row it entered, so the grey hover flag appears
		/// and disappears.
		/// </summary>
		private void controlDataGrid_HoveredRowChanged(object sender, DataGridHoveredRowChangedEventArgs e)
		{
			controlDataGrid.InvalidateWithCheck(e.OldHoveredRow);
			controlDataGrid.InvalidateWithCheck(e.HoveredRow);

		}


		/// <summary>
		/// Mirrors ActiveItems for categorizing: the whole selection when the focused row is
		/// selected, otherwise only the focused item. A null focused item yields nothing.
		/// </summary>
		public IEnumerable<ICategorizableItem> ActiveCategoriesItems
		{
			get
			{
				if (controlDataGrid.IsFocusedItemSelected)
				{
					return enumerateCategoriesItems(controlDataGrid.SelectedItems);
				}
				else
				{
					return enumerateCategoriesItems(new[] { controlDataGrid.FocusedItem });
				}
			}
		}

		public IEnumerable<ICategorizableItem> SelectedCategoriesItems
		{
			get
			{
				return enumerateCategoriesItems(controlDataGrid.SelectedItems);
			}
		}

		/// <summary>
		/// Yields only the items that implement ICategorizableItem. Null entries fail the type test
		/// and are skipped.
		/// </summary>
		private IEnumerable<ICategorizableItem> enumerateCategoriesItems(IEnumerable<object> items)
		{
			foreach (var _item in items)
			{
				if (_item is ICategorizableItem)
					yield return (ICategorizableItem)_item;
			}
		}

		public void GroupCategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
		{
			RenriVel.UI.Categories.CommonOperations.AddCategories(items, categoryNames);
		}

		public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
		{
			RenriVel.UI.Categories.CommonOperations.RemoveCategories(items, categoryNames);
		}

		public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, string categoryName)
		{
			RenriVel.UI.Categories.CommonOperations.ToggleCategory(items, categoryName);
		}

		/// <summary>
		/// Syncs the Show Groups check mark with the grid each time the options menu opens.
		/// </summary>
		private void contextMenuOptions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			menuItem_Options_ShowGroups.Checked = controlDataGrid.UseGroups;
		}

		/// <summary>
		/// Check marks follow the stored setting, with descending as the default, so exactly one
		/// entry is checked.
		/// </summary>
		private void menuItem_Options_SortOrder_DropDownOpening(object sender, System.EventArgs e)
		{
			menuItem_Options_SortOrder_Ascending.Checked = (Program.Settings.GetValue<string>("CommunicationHistorySortOrder", "Descending") == "Ascending");
			menuItem_Options_SortOrder_Descending.Checked = !menuItem_Options_SortOrder_Ascending.Checked;
		}

		/// <summary>
		/// Does nothing when already ascending. Otherwise it saves the choice, unbinds the grid,
		/// sets the grid's order and then sets the history component's order.
		/// </summary>
		private void menuItem_Options_SortOrder_Ascending_Click(object sender, System.EventArgs e)
		{
			if (communicationHistory.SortOrder != SortOrder.Ascending)
			{
				Program.Settings.SetValue<string>("CommunicationHistorySortOrder", "Ascending");
				controlDataGrid.SetDataSource<ICommunicationItem>(null);
				controlDataGrid.SortOrder = SortOrder.Ascending;
				communicationHistory.SortOrder = SortOrder.Ascending;
			}
		}

		private void menuItem_Options_SortOrder_Descending_Click(object sender, System.EventArgs e)
		{
			if (communicationHistory.SortOrder != SortOrder.Descending)
			{

				Program.Settings.SetValue<string>("CommunicationHistorySortOrder", "Descending");
				controlDataGrid.SetDataSource<ICommunicationItem>(null);
				controlDataGrid.SortOrder = SortOrder.Descending;
				communicationHistory.SortOrder = SortOrder.Descending;
			}
		}

		/// <summary>
		/// CheckOnClick has already toggled the item when Click fires, so Checked holds the new
		/// state that is applied and saved.
		/// </summary>
		private void menuItem_Options_ShowGroups_Click(object sender, System.EventArgs e)
		{
			controlDataGrid.UseGroups = ((ToolStripMenuItem)sender).Checked;
			Program.Settings.SetValue<bool>("CommunicationHistoryUseGroups", controlDataGrid.UseGroups);
		}

		/// <summary>
		/// Preselects folders that are not excluded, are not the root, and whose special type is
		/// neither Undefined nor Conversation. After OK, every chosen folder is included, and every
		/// preselected folder left unchosen is excluded. Folders outside both lists keep their
		/// flag. A single reload follows, and choosingFolders suppresses the per-folder reloads.
		/// </summary>
		private void chooseFoldersToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			using (var form = new formSelectFolder(null, FolderType.Mail, true, true))
			{
				var defaultSelected = new List<Folder>();
				foreach (var folder in form.Folders)
				{
					if (!folder.ExcludeFromHistory && folder.Type != FolderType.Root && folder.SpecialType != SpecialFolderType.Undefined && folder.SpecialType != SpecialFolderType.Conversation)
					{
						defaultSelected.Add(folder);
					}
				}
				form.SelectedFolders = defaultSelected;
				if (form.ShowDialog() == DialogResult.OK)
				{
					choosingFolders = true;
					var newSelected = new List<Folder>(form.SelectedFolders);
					foreach (var folder in newSelected)
					{
						folder.ExcludeFromHistory = false;
					}
					foreach (var folder in defaultSelected)
					{
						if (!newSelected.Contains(folder))
						{
							folder.ExcludeFromHistory = true;
						}
					}
					ShowCommunicationHistory();
					choosingFolders = false;
				}
			}
		}

		/// <summary>
		/// As with the other option items, CheckOnClick has already updated Checked, so the new
		/// state is saved and filter() reapplies all the flags.
		/// </summary>
		private void showIncomingToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Program.Settings.SetValue<bool>("SidebarCommunicationHistoryShowIncoming", menuItem_Options_ShowIncoming.Checked);
			filter();
		}

		private void showOutgoingToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Program.Settings.SetValue<bool>("SidebarCommunicationHistoryShowOutgoing", menuItem_Options_ShowOutgoing.Checked);
			filter();
		}

		private void showMailsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Program.Settings.SetValue<bool>("SidebarCommunicationHistoryShowMails", menuItem_Options_ShowMails.Checked);
			filter();
		}

		private void showIMToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Program.Settings.SetValue<bool>("SidebarCommunicationHistoryShowIM", menuItem_Options_ShowIM.Checked);
			filter();
		}

		private void showOnlyMyConversationsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Program.Settings.SetValue<bool>("SidebarCommunicationHistoryIncludeOtherSenders", menuItem_Options_IncludeOtherSenders.Checked);
			filter();
		}

		private void showWholeDomainToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Program.Settings.SetValue<bool>("SidebarCommunicationHistoryIncludeEntireDomain", menuItem_Options_IncludeEntireDomain.Checked);
			filter();
		}

		private void menuStripContextNoSelectedItem_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			menuItem_Options_ShowGroups.Checked = controlDataGrid.UseGroups;
		}

		/// <summary>
		/// Hides any open balloon, then scans ActiveItems. The scan stops once a non-mail item and
		/// a categorizable item have both been seen. An empty set leaves allMail true.
		/// </summary>
		private void menuStripContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var allMail = true;
			var anyCategorizable = false;
			
			imDetailsManager.HideBalloon();

			foreach(var item in ActiveItems)
			{
				if (!(item is MailItem))
				{
					allMail = false;
				}

				if(item is ICategorizableItem)
				{
					anyCategorizable = true;
				}

				if(anyCategorizable && !allMail)
				{
					break;
				}
			}

			var isMailItem = controlDataGrid.FocusedItem is MailItem;

			// Visibility is adjusted only when a row is focused. Expand and collapse appear when
			// that row has no item behind it. File and folder actions need every active item to be
			// mail; reply, forward, header and source need the focused item to be mail.
			if (controlDataGrid.FocusedRow >= 0)
			{
				menuItem_Context_ExpandAll.Visible = menuItem_Context_CollapseAll.Visible = menuItem_Context_Separator1.Visible = (controlDataGrid.FocusedItem == null);
				menuItem_Context_SaveAs.Visible = menuItem_Context_Print.Visible = menuItem_Context_Delete.Visible = menuItem_Context_Separator2.Visible = menuItem_Context_Separator3.Visible = menuItem_Context_Separator5.Visible = menuItem_Context_MoveToFolder.Visible  = menuItem_Context_CopyToFolder.Visible = menuItem_Context_Separator6.Visible = allMail;
				menuItem_Context_Forward.Visible = menuItem_Context_Reply.Visible = menuItem_Context_ReplyAll.Visible = menuItem_Context_Separator4.Visible = menuItem_Context_ShowMailHeader.Visible = menuItem_Context_ShowMailSource.Visible = menuItem_Context_Separator7.Visible = isMailItem;
			}

			menuItem_Context_Categorize.Visible = anyCategorizable;
			menuItem_Context_Categorize.RefreshState();
		}

		private void menuItem_Context_SelectAll_Click(object sender, System.EventArgs e)
		{
			this.controlDataGrid.SelectAll();
		}

		private void menuItem_Context_ExpandAll_Click(object sender, System.EventArgs e)
		{
			this.controlDataGrid.ExpandAll();
		}

		private void menuItem_Context_CollapseAll_Click(object sender, System.EventArgs e)
		{
			this.controlDataGrid.CollapseAll();
		}

		/// <summary>
		/// Prints every active item that implements IMail and skips the rest. Nothing is printed
		/// when none qualify.
		/// </summary>
		private void menuItem_Context_Print_Click(object sender, System.EventArgs e)
		{
			var mails = new List<IMail>();
			foreach (var item in ActiveItems)
			{
				if (item is IMail)
					mails.Add((IMail)item);
			}

			if (mails.Count > 0)
				MailPrinter.PrintMultiple(this, mails, true);
		}

		private void menuItem_Context_Reply_Click(object sender, System.EventArgs e)
		{
			performMailAction(true, MailActionType.Reply);
		}
		
		private void menuItem_Context_ReplyAll_Click(object sender, System.EventArgs e)
		{
			performMailAction(true, MailActionType.ReplyAll);
		}

		private void menuItem_Context_Forward_Click(object sender, System.EventArgs e)
		{
			performMailAction(true, MailActionType.Forward);
		}

		private void menuItem_Context_ForwardAppended_Click(object sender, System.EventArgs e)
		{
			performMailAction(true, MailActionType.ForwardWithCustomSetting);
		}

		private void menuItem_Context_ForwardAsAttachment_Click(object sender, System.EventArgs e)
		{
			performMailAction(true, MailActionType.ForwardAsAttachment);
		}

		private void menuItem_Context_ForwardAsOriginal_Click(object sender, System.EventArgs e)
		{
			performMailAction(true, MailActionType.ForwardAsOriginal);
		}


		private void menuItem_Context_MoveToFolder_Click(object sender, System.EventArgs e)
		{
			moveToFolder();
		}

		/// <summary>
		/// Opens the header view for the focused mail only, even when several rows are selected.
		/// </summary>
		private void menuItem_Context_ShowMailHeader_Click(object sender, EventArgs e)
		{
            if (FocusedMail != null)
            {
                formSource.CreateMailHeaderView(FocusedMail).Show();
            }
		}

		private void menuItem_Context_ShowMailSource_Click(object sender, EventArgs e)
		{
            if (FocusedMail != null)
            {
                formSource.CreateMailSourceView(FocusedMail).Show();
            }
		}

		private void menuItem_Context_CopyToFolder_Click(object sender, System.EventArgs e)
		{
			copyToFolder();
		}

		private void menuItem_Context_Delete_Click(object sender, System.EventArgs e)
		{
			delete(ActiveItems, false);
		}

		/// <summary>
		/// Opens the active mails and starts chats for the active IM messages, so a mixed selection
		/// triggers both.
		/// </summary>
		private void menuItem_Context_Open_Click(object sender, System.EventArgs e)
		{

			performOpenAction(true);
			startChat(true);
		}

		/// <summary>
		/// Exactly one mail uses the single-item save; any other count, zero included, goes to the
		/// multi-item overload.
		/// </summary>
		private void menuItem_Context_SaveAs_Click(object sender, System.EventArgs e)
		{
			var mails = new List<IMail>();
			foreach (var item in ActiveItems)
			{
				if (item is MailItem)
				{
					mails.Add((IMail)item);
				}
			}
			if (mails.Count == 1)
			{
				RenriVel.UI.Mail.CommonOperations.SaveAs(FindForm(), mails[0]);
			}
			else
			{
				RenriVel.UI.Mail.CommonOperations.SaveAs<IMail>(FindForm(), mails);
			}
		}

		/// <summary>
		/// Shows the toolbar that holds the search box and moves the focus into the box.
		/// </summary>
		void showSearch()
		{
			controlToolbar.Visible = true;
			controlSidebarSearch.Focus();
		}

		/// <summary>
		/// After showing the search box, it climbs the parent chain to the enclosing
		/// ControlSidebarBox and expands that box if it is collapsed.
		/// </summary>
		private void menuItem_Options_Search_Click(object sender, EventArgs e)
		{
			showSearch();
			var parent = this.Parent;
			while (!(parent is ControlSidebarBox))
			{
				parent = parent.Parent;
			}
			if (parent is ControlSidebarBox)
			{
				var ctrl = (ControlSidebarBox)parent;
				if (!ctrl.Expanded)
				{
					ctrl.Expand();
				}
			}
		}

		/// <summary>
		/// A new grid background can change the light or dark choice for the chat icon.
		/// </summary>
		private void controlDataGrid_BackColorChanged(object sender, EventArgs e)
		{
			refreshIcons();
		}

		/// <summary>
		/// The search toolbar hides when focus leaves an empty search box; leaving it with text
		/// keeps it open.
		/// </summary>
		private void controlSidebarSearch_Leave(object sender, EventArgs e)
		{
			if (controlSidebarSearch.Text == "")
			{
				controlToolbar.Visible = false;
			}
		}

		/// <summary>
		/// Escape clears the text, turns off the filter and moves the focus to the next control.
		/// </summary>
		void controlSidebarSearch_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				controlSidebarSearch.Text = "";
				controlSidebarSearch.IsFiltered = false;
				SelectNextControl(controlSidebarSearch, true, true, true, true);
			}
		}

		void controlSidebarSearch_FilterChanged(object sender, EventArgs e)
		{
			filter();
		}

		/// <summary>
		/// The toolbar hides only when the user cleared the filter with the mouse or keyboard. The
		/// filters are reapplied for any reason.
		/// </summary>
		void controlSidebarSearch_FilterClear(object sender, ControlSearchTextBox.FilterClearEventArgs e)
		{
			if (e.FilterClearReason is ControlSearchTextBox.FilterReason.ByMouse or ControlSearchTextBox.FilterReason.ByKeyboard)
			{
				controlToolbar.Visible = false;
			}
			filter();
		}

		/// <summary>
		/// Typing a letter or digit in the grid opens the search with that character as the text
		/// and starts filtering at once.
		/// </summary>
		private void controlDataGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsLetterOrDigit(e.KeyChar))
			{
				showSearch();
				controlSidebarSearch.Text = e.KeyChar.ToString();
				controlSidebarSearch.IsFiltered = true;
				controlSidebarSearch.ScrollToEnd(true);
			}
		}

		/// <summary>
		/// Creates the child controls, menus and the history component, and wires their events. The
		/// constructor's settings code relies on these objects existing, so this must run first.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCommunicationHistory));
			this.menuStripContextNoSelectedItem = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_ContextNoSelected_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ShowMailSource = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ShowMailHeader = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
			this.controlToolbar = new RenriVel.UI.Controls.RightSpine.ControlToolbar();
			this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.controlSidebarSearch = new RenriVel.UI.Controls.ControlSidebar.ControlSidebarSearchTextBox();
			this.contextMenuOptions = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Options_Search = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Options_SortOrder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_SortOrder_Ascending = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_SortOrder_Descending = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_ShowGroups = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Options_ShowIncoming = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_ShowOutgoing = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Options_ShowMails = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_ShowIM = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Options_IncludeOtherSenders = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_IncludeEntireDomain = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Options_ChooseFolders = new System.Windows.Forms.ToolStripMenuItem();
			this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
			this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Reply = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Print = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Forward = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Forward1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ForwardAsAttachment = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ForwardAsOriginal = new System.Windows.Forms.ToolStripMenuItem();
			this.controlDataGrid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			this.menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Context_ExpandAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_CollapseAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Open = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Categorize = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_ReplyAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_MoveToFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_CopyToFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
			this.communicationHistory = new RenriVel.UI.History.CommunicationHistory(this.components);
			
			this.menuStripContextNoSelectedItem.SuspendLayout();
			this.controlToolbar.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.contextMenuOptions.SuspendLayout();
			this.menuStripContext.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripContextNoSelectedItem
			// 
			this.menuStripContextNoSelectedItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ContextNoSelected_SelectAll});
			this.menuStripContextNoSelectedItem.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
			this.menuStripContextNoSelectedItem.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContextNoSelectedItem_Opening);
			// 
			// menuItem_ContextNoSelected_SelectAll
			// 
			this.menuItem_ContextNoSelected_SelectAll.Name = "menuItem_ContextNoSelected_SelectAll";
			resources.ApplyResources(this.menuItem_ContextNoSelected_SelectAll, "menuItem_ContextNoSelected_SelectAll");
			this.menuItem_ContextNoSelected_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
			// 
			// menuItem_Context_ShowMailSource
			// 
			this.menuItem_Context_ShowMailSource.Name = "menuItem_Context_ShowMailSource";
			resources.ApplyResources(this.menuItem_Context_ShowMailSource, "menuItem_Context_ShowMailSource");
			this.menuItem_Context_ShowMailSource.Click += new System.EventHandler(this.menuItem_Context_ShowMailSource_Click);
			// 
			// menuItem_Context_ShowMailHeader
			// 
			this.menuItem_Context_ShowMailHeader.Name = "menuItem_Context_ShowMailHeader";
			resources.ApplyResources(this.menuItem_Context_ShowMailHeader, "menuItem_Context_ShowMailHeader");
			this.menuItem_Context_ShowMailHeader.Click += new System.EventHandler(this.menuItem_Context_ShowMailHeader_Click);
			// 
			// menuItem_Context_Separator7
			// 
			this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
			resources.ApplyResources(this.menuItem_Context_Separator7, "menuItem_Context_Separator7");
			// 
			// controlToolbar
			// 
			resources.ApplyResources(this.controlToolbar, "controlToolbar");
			this.controlToolbar.Controls.Add(this.tableLayoutPanel);
			this.controlToolbar.DrawTopLine = false;
			this.controlToolbar.Name = "controlToolbar";
			this.controlToolbar.SearchTextBox = this.controlSidebarSearch;
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel.Controls.Add(this.controlSidebarSearch, 0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// controlSidebarSearch
			// 
			this.controlSidebarSearch.AllowSuggestions = false;
			resources.ApplyResources(this.controlSidebarSearch, "controlSidebarSearch");
			this.controlSidebarSearch.AutoSearch = true;
			this.controlSidebarSearch.AutoselectSuggestion = false;
			this.controlSidebarSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.controlSidebarSearch.DontShowContextMenuIfMouseOutOfPadding = true;
			this.controlSidebarSearch.MaxEntries = 0;
			this.controlSidebarSearch.Name = "controlSidebarSearch";
			this.controlSidebarSearch.SearchedItemType = RenriVel.Storage.Application.ItemType.None;
			this.controlSidebarSearch.FilterChanged += new System.EventHandler(this.controlSidebarSearch_FilterChanged);
			this.controlSidebarSearch.FilterClear += new System.EventHandler<ControlSearchTextBox.FilterClearEventArgs>(this.controlSidebarSearch_FilterClear);
			this.controlSidebarSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlSidebarSearch_KeyDown);
			this.controlSidebarSearch.Leave += new System.EventHandler(this.controlSidebarSearch_Leave);
			// 
			// contextMenuOptions
			// 
			this.contextMenuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Options_Search,
            this.menuItem_Options_Separator1,
            this.menuItem_Options_SortOrder,
            this.menuItem_Options_ShowGroups,
            this.menuItem_Options_Separator2,
            this.menuItem_Options_ShowIncoming,
            this.menuItem_Options_ShowOutgoing,
            this.toolStripSeparator1,
            this.menuItem_Options_ShowMails,
            this.menuItem_Options_ShowIM,
            this.menuItem_Options_Separator3,
            this.menuItem_Options_IncludeOtherSenders,
            this.menuItem_Options_IncludeEntireDomain,
            this.menuItem_Options_Separator4,
            this.menuItem_Options_ChooseFolders});
			this.contextMenuOptions.Name = "contextMenuFilter";
			resources.ApplyResources(this.contextMenuOptions, "contextMenuOptions");
			this.contextMenuOptions.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuOptions_Opening);
			// 
			// menuItem_Options_Search
			// 
			this.menuItem_Options_Search.Name = "menuItem_Options_Search";
			resources.ApplyResources(this.menuItem_Options_Search, "menuItem_Options_Search");
			this.menuItem_Options_Search.Click += new System.EventHandler(this.menuItem_Options_Search_Click);
			// 
			// menuItem_Options_Separator1
			// 
			this.menuItem_Options_Separator1.Name = "menuItem_Options_Separator1";
			resources.ApplyResources(this.menuItem_Options_Separator1, "menuItem_Options_Separator1");
			// 
			// menuItem_Options_SortOrder
			// 
			this.menuItem_Options_SortOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Options_SortOrder_Ascending,
            this.menuItem_Options_SortOrder_Descending});
			this.menuItem_Options_SortOrder.Name = "menuItem_Options_SortOrder";
			resources.ApplyResources(this.menuItem_Options_SortOrder, "menuItem_Options_SortOrder");
			this.menuItem_Options_SortOrder.DropDownOpening += new System.EventHandler(this.menuItem_Options_SortOrder_DropDownOpening);
			// 
			// menuItem_Options_SortOrder_Ascending
			// 
			this.menuItem_Options_SortOrder_Ascending.Name = "menuItem_Options_SortOrder_Ascending";
			resources.ApplyResources(this.menuItem_Options_SortOrder_Ascending, "menuItem_Options_SortOrder_Ascending");
			this.menuItem_Options_SortOrder_Ascending.Click += new System.EventHandler(this.menuItem_Options_SortOrder_Ascending_Click);
			// 
			// menuItem_Options_SortOrder_Descending
			// 
			this.menuItem_Options_SortOrder_Descending.Name = "menuItem_Options_SortOrder_Descending";
			resources.ApplyResources(this.menuItem_Options_SortOrder_Descending, "menuItem_Options_SortOrder_Descending");
			this.menuItem_Options_SortOrder_Descending.Click += new System.EventHandler(this.menuItem_Options_SortOrder_Descending_Click);
			// 
			// menuItem_Options_ShowGroups
			// 
			this.menuItem_Options_ShowGroups.CheckOnClick = true;
			this.menuItem_Options_ShowGroups.Name = "menuItem_Options_ShowGroups";
			resources.ApplyResources(this.menuItem_Options_ShowGroups, "menuItem_Options_ShowGroups");
			this.menuItem_Options_ShowGroups.Click += new System.EventHandler(this.menuItem_Options_ShowGroups_Click);
			// 
			// menuItem_Options_Separator2
			// 
			this.menuItem_Options_Separator2.Name = "menuItem_Options_Separator2";
			resources.ApplyResources(this.menuItem_Options_Separator2, "menuItem_Options_Separator2");
			// 
			// menuItem_Options_ShowIncoming
			// 
			this.menuItem_Options_ShowIncoming.CheckOnClick = true;
			this.menuItem_Options_ShowIncoming.Name = "menuItem_Options_ShowIncoming";
			resources.ApplyResources(this.menuItem_Options_ShowIncoming, "menuItem_Options_ShowIncoming");
			this.menuItem_Options_ShowIncoming.Click += new System.EventHandler(this.showIncomingToolStripMenuItem_Click);
			// 
			// menuItem_Options_ShowOutgoing
			// 
			this.menuItem_Options_ShowOutgoing.CheckOnClick = true;
			this.menuItem_Options_ShowOutgoing.Name = "menuItem_Options_ShowOutgoing";
			resources.ApplyResources(this.menuItem_Options_ShowOutgoing, "menuItem_Options_ShowOutgoing");
			this.menuItem_Options_ShowOutgoing.Click += new System.EventHandler(this.showOutgoingToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// menuItem_Options_ShowMails
			// 
			this.menuItem_Options_ShowMails.CheckOnClick = true;
			this.menuItem_Options_ShowMails.Name = "menuItem_Options_ShowMails";
			resources.ApplyResources(this.menuItem_Options_ShowMails, "menuItem_Options_ShowMails");
			this.menuItem_Options_ShowMails.Click += new System.EventHandler(this.showMailsToolStripMenuItem_Click);
			// 
			// menuItem_Options_ShowIM
			// 
			this.menuItem_Options_ShowIM.CheckOnClick = true;
			this.menuItem_Options_ShowIM.Name = "menuItem_Options_ShowIM";
			resources.ApplyResources(this.menuItem_Options_ShowIM, "menuItem_Options_ShowIM");
			this.menuItem_Options_ShowIM.Click += new System.EventHandler(this.showIMToolStripMenuItem_Click);
			// 
			// menuItem_Options_Separator3
			// 
			this.menuItem_Options_Separator3.Name = "menuItem_Options_Separator3";
			resources.ApplyResources(this.menuItem_Options_Separator3, "menuItem_Options_Separator3");
			// 
			// menuItem_Options_IncludeOtherSenders
			// 
			this.menuItem_Options_IncludeOtherSenders.CheckOnClick = true;
			this.menuItem_Options_IncludeOtherSenders.Name = "menuItem_Options_IncludeOtherSenders";
			resources.ApplyResources(this.menuItem_Options_IncludeOtherSenders, "menuItem_Options_IncludeOtherSenders");
			this.menuItem_Options_IncludeOtherSenders.Click += new System.EventHandler(this.showOnlyMyConversationsToolStripMenuItem_Click);
			// 
			// menuItem_Options_IncludeEntireDomain
			// 
			this.menuItem_Options_IncludeEntireDomain.CheckOnClick = true;
			this.menuItem_Options_IncludeEntireDomain.Name = "menuItem_Options_IncludeEntireDomain";
			resources.ApplyResources(this.menuItem_Options_IncludeEntireDomain, "menuItem_Options_IncludeEntireDomain");
			this.menuItem_Options_IncludeEntireDomain.Click += new System.EventHandler(this.showWholeDomainToolStripMenuItem_Click);
			// 
			// menuItem_Options_Separator4
			// 
			this.menuItem_Options_Separator4.Name = "menuItem_Options_Separator4";
			resources.ApplyResources(this.menuItem_Options_Separator4, "menuItem_Options_Separator4");
			// 
			// menuItem_Options_ChooseFolders
			// 
			this.menuItem_Options_ChooseFolders.Name = "menuItem_Options_ChooseFolders";
			resources.ApplyResources(this.menuItem_Options_ChooseFolders, "menuItem_Options_ChooseFolders");
			this.menuItem_Options_ChooseFolders.Click += new System.EventHandler(this.chooseFoldersToolStripMenuItem_Click);
			// 
			// controlWaiting
			// 
			resources.ApplyResources(this.controlWaiting, "controlWaiting");
			this.controlWaiting.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
			this.controlWaiting.Name = "controlWaiting";
			this.controlWaiting.TabStop = false;
			// 
			// menuItem_Context_Separator2
			// 
			this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
			resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
			// 
			// menuItem_Context_Reply
			// 
			this.menuItem_Context_Reply.Name = "menuItem_Context_Reply";
			resources.ApplyResources(this.menuItem_Context_Reply, "menuItem_Context_Reply");
			this.menuItem_Context_Reply.Click += new System.EventHandler(this.menuItem_Context_Reply_Click);
			// 
			// menuItem_Context_Print
			// 
			this.menuItem_Context_Print.Name = "menuItem_Context_Print";
			resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
			this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
			// 
			// menuItem_Context_Forward
			// 
			this.menuItem_Context_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Forward1,
            this.menuItem_Context_ForwardAsAttachment,
            this.menuItem_Context_ForwardAsOriginal});
			this.menuItem_Context_Forward.Name = "menuItem_Context_Forward";
			resources.ApplyResources(this.menuItem_Context_Forward, "menuItem_Context_Forward");
			this.menuItem_Context_Forward.Click += new System.EventHandler(this.menuItem_Context_Forward_Click);
			// 
			// menuItem_Context_Forward1
			// 
			this.menuItem_Context_Forward1.Name = "menuItem_Context_Forward1";
			resources.ApplyResources(this.menuItem_Context_Forward1, "menuItem_Context_Forward1");
			this.menuItem_Context_Forward1.Click += new System.EventHandler(this.menuItem_Context_ForwardAppended_Click);
			// 
			// menuItem_Context_ForwardAsAttachment
			// 
			this.menuItem_Context_ForwardAsAttachment.Name = "menuItem_Context_ForwardAsAttachment";
			resources.ApplyResources(this.menuItem_Context_ForwardAsAttachment, "menuItem_Context_ForwardAsAttachment");
			this.menuItem_Context_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_Context_ForwardAsAttachment_Click);
			// 
			// menuItem_Context_ForwardAsOriginal
			// 
			this.menuItem_Context_ForwardAsOriginal.Name = "menuItem_Context_ForwardAsOriginal";
			resources.ApplyResources(this.menuItem_Context_ForwardAsOriginal, "menuItem_Context_ForwardAsOriginal");
			this.menuItem_Context_ForwardAsOriginal.Click += new System.EventHandler(this.menuItem_Context_ForwardAsOriginal_Click);
			// 
			// controlDataGrid
			// 
			this.controlDataGrid.AllowDrop = true;
			this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
			this.controlDataGrid.CacheVisibleItems = true;
			this.controlDataGrid.ContentTooltipMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.MultilineContent;
			this.controlDataGrid.ContextMenuStrip = this.menuStripContext;
			resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
			this.controlDataGrid.EditableMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.Nothing;
			this.controlDataGrid.FullRowSelect = true;
			this.controlDataGrid.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.None;
			this.controlDataGrid.GroupHeaderContextMenuStrip = this.menuStripContext;
			this.controlDataGrid.HideSelection = true;
			this.controlDataGrid.MultiLine = true;
			this.controlDataGrid.MultilineMaxNumberOfLines = 1;
			this.controlDataGrid.MultiSelect = true;
			this.controlDataGrid.Name = "controlDataGrid";
			this.controlDataGrid.NoDataContextMenuStrip = this.menuStripContextNoSelectedItem;
			this.controlDataGrid.ScrollDownWithNewItems = true;
			this.controlDataGrid.ShowColumnHeader = false;
			this.controlDataGrid.ShowGridInMultilineMode = false;
			this.controlDataGrid.UseGroups = true;
			this.controlDataGrid.UseOddItemBackColor = true;
			this.controlDataGrid.UseSorting = true;
			this.controlDataGrid.ProcessCommandKeys += new System.EventHandler<System.Windows.Forms.KeyEventArgs>(this.controlDataGrid_ProcessCommandKeys);
			this.controlDataGrid.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellDoubleClicked);
			this.controlDataGrid.CellNeedText += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedText);
			this.controlDataGrid.CellNeedImage += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedImage);
			this.controlDataGrid.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.controlDataGrid_ItemDrag);
			this.controlDataGrid.RefreshMultilineContentPosition += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs>(this.controlDataGrid_RefreshMultilineContentPosition);
			this.controlDataGrid.CellNeedForegroundColor += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs>(this.controlDataGrid_CellNeedForegroundColor);
			this.controlDataGrid.NeedGroupKeys += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedGroupKeysEventArgs>(this.controlDataGrid_NeedGroupKeys);
			this.controlDataGrid.CellNeedFont += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedFontEventArgs>(this.DataGrid_CellNeedFont);
			this.controlDataGrid.BackColorChanged += new System.EventHandler(this.controlDataGrid_BackColorChanged);
			this.controlDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlDataGrid_KeyDown);
			this.controlDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.controlDataGrid_KeyPress);
			// 
			// menuStripContext
			// 
			this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ExpandAll,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Open,
            this.menuItem_Context_SelectAll,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_Categorize,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_Reply,
            this.menuItem_Context_ReplyAll,
            this.menuItem_Context_Forward,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator5,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_Print,
            this.menuItem_Context_Separator7,
            this.menuItem_Context_ShowMailHeader,
            this.menuItem_Context_ShowMailSource});
			this.menuStripContext.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContext, "menuStripContext");
			this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
			// 
			// menuItem_Context_ExpandAll
			// 
			this.menuItem_Context_ExpandAll.Name = "menuItem_Context_ExpandAll";
			resources.ApplyResources(this.menuItem_Context_ExpandAll, "menuItem_Context_ExpandAll");
			this.menuItem_Context_ExpandAll.Click += new System.EventHandler(this.menuItem_Context_ExpandAll_Click);
			// 
			// menuItem_Context_CollapseAll
			// 
			this.menuItem_Context_CollapseAll.Name = "menuItem_Context_CollapseAll";
			resources.ApplyResources(this.menuItem_Context_CollapseAll, "menuItem_Context_CollapseAll");
			this.menuItem_Context_CollapseAll.Click += new System.EventHandler(this.menuItem_Context_CollapseAll_Click);
			// 
			// menuItem_Context_Separator1
			// 
			this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
			resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
			// 
			// menuItem_Context_Open
			// 
			this.menuItem_Context_Open.Name = "menuItem_Context_Open";
			resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
			this.menuItem_Context_Open.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
			// 
			// menuItem_Context_SelectAll
			// 
			this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
			resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
			this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
			// 
			// menuItem_Context_Categorize
			// 
			this.menuItem_Context_Categorize.Name = "menuItem_Context_Categorize";
			resources.ApplyResources(this.menuItem_Context_Categorize, "menuItem_Context_Categorize");
			this.menuItem_Context_Categorize.UseActiveItems = false;
			// 
			// menuItem_Context_Separator3
			// 
			this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
			resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
			// 
			// menuItem_Context_ReplyAll
			// 
			this.menuItem_Context_ReplyAll.Name = "menuItem_Context_ReplyAll";
			resources.ApplyResources(this.menuItem_Context_ReplyAll, "menuItem_Context_ReplyAll");
			this.menuItem_Context_ReplyAll.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_Click);
			// 
			// menuItem_Context_Separator4
			// 
			this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
			resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
			// 
			// menuItem_Context_SaveAs
			// 
			this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
			resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
			this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
			// 
			// menuItem_Context_Delete
			// 
			this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
			resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
			this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
			// 
			// menuItem_Context_Separator5
			// 
			this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
			resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
			// 
			// menuItem_Context_MoveToFolder
			// 
			this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
			resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
			this.menuItem_Context_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
			// 
			// menuItem_Context_CopyToFolder
			// 
			this.menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
			resources.ApplyResources(this.menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
			this.menuItem_Context_CopyToFolder.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
			// 
			// menuItem_Context_Separator6
			// 
			this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
			resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
			// 
			// communicationHistory
			// 
			this.communicationHistory.SortOrder = System.Windows.Forms.SortOrder.None;
			this.communicationHistory.TextFilter = "";
			this.communicationHistory.TypeFilter = RenriVel.UI.History.CommunicationHistoryFilterFlags.ExcludeNothing;
			this.communicationHistory.ListEmpty += new System.EventHandler(this.communicationHistory_ListEmpty);
			this.communicationHistory.ListUpdated += new System.EventHandler(this.communicationHistory_ListUpdated);
			this.communicationHistory.ListComplete += new System.EventHandler(this.communicationHistory_ListComplete);
			this.communicationHistory.BeforeCollectionUpdate += new System.EventHandler(this.communicationHistory_BeforeCollectionUpdate);
			this.communicationHistory.AfterCollectionUpdate += new System.EventHandler(this.communicationHistory_AfterCollectionUpdate);
			// 
			// ControlCommunicationHistory
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.controlWaiting);
			this.Controls.Add(this.controlDataGrid);
			this.Controls.Add(this.controlToolbar);
			this.Name = "ControlCommunicationHistory";
			this.menuStripContextNoSelectedItem.ResumeLayout(false);
			this.controlToolbar.ResumeLayout(false);
			this.controlToolbar.PerformLayout();
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.contextMenuOptions.ResumeLayout(false);
			this.menuStripContext.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
