/*
 * Lists the attachments exchanged with the contact or mail address bound to this sidebar tab, in a
 * two-line data grid grouped by date. The AttachmentHistory component does the loading. This
 * control turns the option-menu check states and the search text into its type and text filters,
 * then calls GetHistoryFor. It reacts to the component's ListEmpty, ListUpdated and ListComplete
 * events by posting work to the UI thread. That work swaps the grid's data source, switches
 * between the waiting indicator and the grid, and raises ItemsCountChanged. Grid cells get their
 * text, images, fonts and colors on demand through the CellNeed handlers. Option choices are
 * stored in Program.Settings and read back in the constructor, and filter() has to run before each
 * history request so the component sees the current options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage.Application;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.History;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// Control gets recent attached files for person or contact.
	/// </summary>
	public class ControlAttachmentHistory : ControlSidebarTab, ISidebarDatagridContainer
	{
		/// <summary>
		/// Shows a details balloon for grid rows. Its SettingValue and SettingFormType handlers
		/// replace the row with its Attachment and pick the balloon type. It is created only
		/// outside design mode.
		/// </summary>
		private SidebarDetailsFormManager attachmentDetailsManager;
		/// <summary>
		/// Returns file-type icons by file name for the Icon column. It is created in the
		/// constructor outside design mode, and attachmentHistory_ListEmpty disposes it.
		/// </summary>
		private readonly IconListManager iconListManager = null;
		
		/// <summary>
		/// Determines whether the attachment list is empty.
		/// </summary>
		private bool listEmpty;

		/// <summary>
		/// When false, BoundObjectChanged and the parameterless ShowAttachmentHistory load nothing
		/// for a bound contact or address. Only the case with nothing bound still reaches the
		/// loader.
		/// </summary>
		private bool loadHistoryOnContactChange = false;
		
		/// <summary>
		/// This flag is used to block Attachment history list refreshing on folders "Exclude from history" flag change.
		/// </summary>
		private bool choosingFolders = false;
		/// <summary>
		/// Lazily built by controlDataGrid_CellNeedFont from the grid font; the DatagridFont setter
		/// sets it back to null so it is rebuilt.
		/// </summary>
		private Font firstLineFont;
		private Font timeFont;
		/// <summary>
		/// The five column fields are replaced each time defineGridViewColumns runs. The CellNeed
		/// and layout handlers compare e.Column against these references, so they must point at the
		/// columns currently in the grid.
		/// </summary>
		private DataGridColumn directionColumn;
		private DataGridColumn iconColumn;
		private DataGridColumn labelColumn;
		private DataGridColumn timeColumn;
		private DataGridColumn fromColumn;
		private System.ComponentModel.IContainer components;
		private ControlWaiting controlWaiting;
		private System.Windows.Forms.Timer timerAttachmentDetailsShow;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Open;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContextNoSelectedItem;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SelectAll;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Save;
		/// <summary>
		/// Despite its name, this is the context menu the grid shows for rows and group headers;
		/// contextMenuStrip_Opening adjusts its items.
		/// </summary>
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuItem_Context_Separator4;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_OpenMessage;
		private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGrid;
		private ControlToolbar controlToolbar;
		private RenriVel.UI.History.AttachmentHistory attachmentHistory;
		private ToolStripMenuItem menuItem_ContextNoSelected_SelectAll;
		private ControlSidebarSearchTextBox controlSidebarSearch;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx contextMenuOptions;
		private ToolStripMenuItem menuItem_Options_IncomingAttachments;
		private ToolStripMenuItem menuItem_Options_OutgoingAttachments;
		private ToolStripMenuItem menuItem_Options_SortOrder;
		private ToolStripMenuItem menuItem_Options_SortOrder_Ascending;
		private ToolStripMenuItem menuItem_Options_SortOrder_Descending;
		private ToolStripMenuItem menuItem_Options_ShowGroups;
		private ToolStripSeparator menuItem_Options_Separator2;
		private ToolStripSeparator menuItem_Context_Separator1;
		private ToolStripMenuItem menuItem_Context_CollapseAll;
		private ToolStripMenuItem menuItem_Context_ExpandAll;
		private ToolStripSeparator menuItem_Options_Separator3;
		private ToolStripMenuItem menuItem_Options_ChooseFolders;
		private ToolStripMenuItem menuItem_Options_ShowWholeDomain;
		private ToolStripMenuItem menuItem_Options_ShowOnlyMyConversations;
		private ToolStripSeparator menuItem_Options_Separator4;
		private ToolStripMenuItem menuItem_Options_Search;
		private ToolStripSeparator menuItem_Options_Separator1;

		public override ContextMenuStrip ContextMenuOptions
		{
			get
			{
				return this.contextMenuOptions;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool LoadHistoryOnContactChange
		{
			get { return this.loadHistoryOnContactChange; }
			set { this.loadHistoryOnContactChange = value; }
		}

		public int ItemsCount
		{
			// -1 means the component last reported an empty list, which is distinct from 0 when
			// Items is null. For example, after ListEmpty the value is -1, and after ListUpdated
			// with three items it is 3.
			get { return (this.listEmpty) ? -1 : ((this.attachmentHistory.Items == null) ? 0 : this.attachmentHistory.Items.Count); }
		}

		public event System.EventHandler ItemsCountChanged;

		[Browsable(false)]
		public virtual ControlDataGrid DataGrid
		{
			get { return this.controlDataGrid; }
		}

		/// <summary>
		/// This box has no grid style of its own: false lets the sidebar apply the user's grid style.
		/// </summary>
		public bool SetDataGridStyle() => false;

		/// <summary>
		/// Pushed to the grid by setMultiline, so a new value takes effect on the next resize.
		/// </summary>
		private int datagridMultilineLineHeight = 19;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int DatagridMultilineLineHeight
		{
			get { return this.datagridMultilineLineHeight; }
			set { this.datagridMultilineLineHeight = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int DatagridRowHeight
		{
			get { return this.controlDataGrid.RowHeight; }
			set { this.controlDataGrid.RowHeight = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Font GroupHeaderFont
		{
			get { return this.controlDataGrid.GroupHeaderFont; }
			set { this.controlDataGrid.GroupHeaderFont = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Font DatagridFont
		{
			get
			{
				return this.controlDataGrid.Font;
			}
			set
			{
				this.controlDataGrid.Font = value;
				// reset cached fonts
				if (this.firstLineFont != null)
					this.firstLineFont = null;
				if (this.timeFont != null)
					this.timeFont = null;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[Browsable(false)]
		public int GroupHeaderHeight
		{
			get { return this.controlDataGrid.GroupHeaderHeight; }
			set { this.controlDataGrid.GroupHeaderHeight = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool UseOddItemBackColor
		{
			get { return this.controlDataGrid.UseOddItemBackColor; }
			set { this.controlDataGrid.UseOddItemBackColor = value; }
		}

		public ControlAttachmentHistory()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			if (!UIUtils.DesignMode)
			{
				// Only the exact stored string "Ascending" selects ascending; any other value, or
				// a missing one, gives Descending. This must come before defineGridViewColumns,
				// which copies the order to the grid.
				this.attachmentHistory.SortOrder = (Program.Settings.GetValue("AttachmentHistorySortOrder", "Descending") == "Ascending") ? SortOrder.Ascending : SortOrder.Descending;
				this.menuItem_Options_IncomingAttachments.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowIncoming", true);
				this.menuItem_Options_OutgoingAttachments.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowOutgoing", true);
				this.menuItem_Options_ShowOnlyMyConversations.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowOnlyMyConversations", true);
				this.menuItem_Options_ShowWholeDomain.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowWholeDomain", false);

				// Server settings can lock an option: the item keeps its stored check state but is
				// disabled. Both sort-order items share one lock.
				menuItem_Options_ShowOnlyMyConversations.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarAttachmentHistoryShowOnlyMyConversations");
				menuItem_Options_ShowWholeDomain.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarAttachmentHistoryShowWholeDomain");
				menuItem_Options_SortOrder_Ascending.Enabled = menuItem_Options_SortOrder_Descending.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("AttachmentHistorySortOrder");
				this.controlDataGrid.UseGroups = Program.Settings.GetValue("AttachmentHistoryUseGroups", true);

				this.defineGridViewColumns();

				this.attachmentDetailsManager = new SidebarDetailsFormManager(this.controlDataGrid, this);
				// Rows whose balloon value is an Attachment open ControlSidebarAttachmentDetails
				// unless SettingFormType picks another type.
				this.attachmentDetailsManager.AddFormHandler(typeof(Controls.DetailControls.ControlSidebarAttachmentDetails), typeof(Attachment));
				this.attachmentDetailsManager.SettingValue += this.attachmentDetailsManager_SettingValue;
				this.attachmentDetailsManager.SettingFormType += this.attachmentDetailsManager_SettingFormType;

				this.iconListManager = new IconListManager(UI.IconReader.IconSize.Small);

				// Static and singleton events keep a reference to this control; Dispose removes
				// the culture and folder subscriptions.
				CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;
				RenriVel.Storage.Application.Folder.AnyFolderPropertyChanged += this.Folder_AnyFolderPropertyChanged;
				ServerSettings.Instance.ServerSettingsImported += this.ServerSettings_Imported;
			}
		}

		/// <summary>
		/// Paired with AfterCollectionUpdate so the grid does not repaint while the component
		/// changes its collection.
		/// </summary>
		private void attachmentHistory_BeforeCollectionUpdate_1(object sender, System.EventArgs e)
		{
			this.DataGrid.BeginUpdate();
		}

		private void attachmentHistory_AfterCollectionUpdate_1(object sender, System.EventArgs e)
		{
			this.DataGrid.EndUpdate();
		}

		/// <summary>
		/// Some server settings has been imported.
		/// </summary>
		private void ServerSettings_Imported()
		{
			// Settings import may be reported on another thread, so the method re-invokes itself
			// on the UI thread and returns.
			if (this.InvokeRequired)
			{
				Marshalling.SafeInvoke(this, new MethodInvoker(this.ServerSettings_Imported));
				return;
			}

			// Rebuilds the filters from the current menu check states and search text.
			this.filter();
			// The two tests read the setting with different defaults. With no stored value, the
			// first test succeeds, so a descending list switches to ascending. The sort order is
			// changed only when it differs, and the grid is kept in step with the component.
			if (Program.Settings.GetValue("AttachmentHistorySortOrder", "Ascending").Equals("Ascending") && this.attachmentHistory.SortOrder != SortOrder.Ascending)
			{
				this.attachmentHistory.SortOrder = SortOrder.Ascending;
				this.controlDataGrid.SortOrder = this.attachmentHistory.SortOrder;
			}
			else if (Program.Settings.GetValue("AttachmentHistorySortOrder", "Descending").Equals("Descending") && this.attachmentHistory.SortOrder != SortOrder.Descending)
			{
				this.attachmentHistory.SortOrder = SortOrder.Descending;
				this.controlDataGrid.SortOrder = this.attachmentHistory.SortOrder;
			}
		}

		/// <summary>
		/// The static folder event and the culture event are unsubscribed so they no longer
		/// reference this control. The details manager is disposed together with the designer
		/// components.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;
				RenriVel.Storage.Application.Folder.AnyFolderPropertyChanged -= this.Folder_AnyFolderPropertyChanged;
			}

			if( disposing && (this.components != null) )
			{
				this.attachmentDetailsManager.Dispose();
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The Date column's header and group intervals come from the current culture, so all
		/// columns are rebuilt. Forcing a multiline refresh makes RefreshMultilineContentPosition
		/// lay out the new column objects.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, System.EventArgs e)
		{
			this.defineGridViewColumns();
			this.controlDataGrid.ForceMultilineContentPositionRefresh();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.setMultiline();
		}

		/// <summary>
		/// Resets the line height and a two-line limit on every resize; InitializeComponent sets
		/// one line, and defineGridViewColumns also sets two.
		/// </summary>
		private void setMultiline()
		{
			this.controlDataGrid.MultilineLineHeight = this.datagridMultilineLineHeight;
			this.controlDataGrid.MultilineMaxNumberOfLines = 2;
		}

		/// <summary>
		/// A bound contact takes priority over a mail address. The last branch is the case with
		/// nothing bound, and it passes a null ContactItem to pick the contact overload.
		/// </summary>
		protected override void BoundObjectChanged()
		{
			if (this.Contact != null)
			{
				if ( this.loadHistoryOnContactChange )
				{
					ShowAttachmentHistory(this.Contact);
				}
			}
			else if (this.MailAddress != null)
			{
				if( this.loadHistoryOnContactChange )
				{
					ShowAttachmentHistory(this.MailAddress);
				}
			}
			else if (this.Contact == null && this.MailAddress == null)
			{
				this.ShowAttachmentHistory(null as ContactItem); // empty list of attachments
			}
		}

		/// <summary>
		/// Rebuilds the five columns inside BeginUpdate/EndUpdate. Direction and Icon are fixed at
		/// 25 pixels. Filename and Date bind to item properties. From uses custom binding filled by
		/// controlDataGrid_CellNeedText.
		/// </summary>
		private void defineGridViewColumns()
		{
			this.controlDataGrid.BeginUpdate();
			this.controlDataGrid.Columns.Clear();

			DataGridColumn column;
			
			this.directionColumn = column = new DataGridColumn("Direction", string.Empty, 25);
			column.UseFixedWidth = true;
			this.controlDataGrid.Columns.Add(column);

			this.iconColumn = column = new DataGridColumn("Icon", string.Empty, 25);
			column.UseFixedWidth = true;
			column.UseBindingImages = true;
			this.controlDataGrid.Columns.Add(column);

			this.labelColumn = column = new DataGridColumn("Filename", string.Empty, 150);
			column.Binding = "Filename";
			this.controlDataGrid.Columns.Add(column);

			this.timeColumn = column = new DataGridColumn("Date", Resources.UI.Controls.ControlSidebar_base.Date, 70);
			column.Binding = "Date";
			// Date rows are grouped by local-date intervals computed here. RefreshGroups later
			// replaces them with a freshly computed set.
			column.GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate();
			column.GroupTextType = DataGridGroupTextType.Intervals;
			column.UseGroups = true;  // will use groups
			column.DateTimeFormat = "[smart2]";
			column.ShowColumnNameInGroup = false;
			this.controlDataGrid.Columns.Add(column);

			this.fromColumn = column = new DataGridColumn("From", string.Empty, 150);
			column.UseCustomBinding = true;
			this.controlDataGrid.Columns.Add(column);
			this.controlDataGrid.EndUpdate();

			// Sorting is set after EndUpdate on the new Date column, and the order is copied from
			// attachmentHistory so the grid and the component agree.
			this.controlDataGrid.SortColumn = this.timeColumn;
			this.controlDataGrid.SortOrder = this.attachmentHistory.SortOrder;
			this.controlDataGrid.MultilineMaxNumberOfLines = 2;
			// The columns are new objects, so the direction images have to be attached again.
			this.setDatagridImages();
		}

		public void RefreshGroups()
		{
			this.timeColumn.GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate();
		}

		/// <summary>
		/// Reloads for whichever of contact or address is bound, and does nothing if
		/// loadHistoryOnContactChange is false or nothing is bound. The folder handlers use it.
		/// </summary>
		public void ShowAttachmentHistory()
		{
			if( this.loadHistoryOnContactChange )
			{
				if( this.Contact != null)
				{
					this.ShowAttachmentHistory(this.Contact);
				}
				else if (this.MailAddress != null)
				{
					this.ShowAttachmentHistory(this.MailAddress);
				}
			}
		}

		public void ShowAttachmentHistory(ContactItem contact)
		{
			// Filters are pushed first so the request sees the current menu options and search
			// text.
			this.filter();
			this.attachmentHistory.GetHistoryFor(contact);
		}

		public void ShowAttachmentHistory(MailAddress mailaddress)
		{
			this.filter();
			this.attachmentHistory.GetHistoryFor(mailaddress);
		}
		
		public void RefreshAttachmentHistory()
		{
			this.attachmentHistory.Refresh();
		}

		/// <summary>
		/// A scale change alters the target image size, so the direction images are picked again
		/// from the multi-resolution resources.
		/// </summary>
		protected override void ScaleControl( SizeF factor, BoundsSpecified specified )
		{
			base.ScaleControl(factor, specified);
			this.setDatagridImages();
		}

		/// <summary>
		/// Sets Images for dataGrid_AttachmentHistory
		/// </summary>
		private void setDatagridImages()
		{
			foreach (DataGridColumn column in this.controlDataGrid.Columns)
			{
				if (column.Name == "Direction")
				{
					// The Direction column shows one of two arrow images chosen by the item's
					// IsIncoming value. Each image is the resource size closest to 16x16 scaled
					// for this control.
					column.SetBindingImage("IsIncoming", (Bitmap)MultiResImageResources.Down.GetSuitableImageForSize(RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(16, 16))), (Bitmap)MultiResImageResources.Up.GetSuitableImageForSize(RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(16, 16))));
				}
			}
		}

		/// <summary>
		/// Runs asynchronously on the UI thread. The waiting indicator stays visible while there is
		/// an owner and at least one direction allowed. With no owner, or with both directions
		/// excluded, the grid is shown instead.
		/// </summary>
		private void attachmentHistory_ListEmpty( object sender, EventArgs e )
		{
			Marshalling.SafeBeginInvoke(this, new MethodInvoker( delegate
			{
				this.listEmpty = true;
				
				// For example, with both the Incoming and Outgoing menu items unchecked, filter()
				// sets both exclude flags, so this is true.
				bool allDirectionsExcluded = (this.attachmentHistory.TypeFilter & AttachmentHistoryFilterFlags.ExcludeIncoming) != 0 && (this.attachmentHistory.TypeFilter & AttachmentHistoryFilterFlags.ExcludeOutgoing) != 0;
			
				if (this.attachmentHistory.Owner == null || allDirectionsExcluded )
				{
					this.controlWaiting.Visible = false;
					this.controlDataGrid.Visible = true;
				}
				else
				{
					this.controlWaiting.Visible = true;
					this.controlDataGrid.Visible = false;
				}

				// The data source is replaced only when the grid currently holds rows: with an
				// empty list when both directions are excluded, otherwise with null.
				if( this.controlDataGrid.DataSource != null && this.controlDataGrid.DataSource.Count > 0 )
				{
					this.controlDataGrid.BeginUpdate();
					this.controlDataGrid.SetDataSource(allDirectionsExcluded ? new BindableList<AttachmentHistoryItem>() : null);
					this.controlDataGrid.EndUpdate();
				}

				this.iconListManager.Dispose();

				if( this.ItemsCountChanged != null )
				{
					this.ItemsCountChanged( this, EventArgs.Empty );
				}
			} ) );
		}

		/// <summary>
		/// Runs on the UI thread under a lock on the grid. It wraps the current Items in a new
		/// BindableList and keeps the focused item across the data-source swap.
		/// </summary>
		private void attachmentHistory_ListUpdated( object sender, EventArgs e )
		{
			Marshalling.SafeBeginInvoke(this, new MethodInvoker( delegate
			{
				lock (this.controlDataGrid)
				{
					BindableList<AttachmentHistoryItem> data = new BindableList<AttachmentHistoryItem>(this.attachmentHistory.Items);

					// set new datasource
					this.controlDataGrid.BeginUpdate();
					object selectedItem = this.controlDataGrid.FocusedItem;

					this.controlDataGrid.SetDataSource(data);

					this.controlDataGrid.FocusedItem = selectedItem;
					this.controlDataGrid.EndUpdate();

					// scroll to items if its not visible
					if (data.Count > 0)
					{
						if (this.controlDataGrid.FocusedItem != null)
						{
							if(!this.controlDataGrid.EnsureVisible())
								this.controlDataGrid.EnsureVisibleRow((this.attachmentHistory.SortOrder == SortOrder.Ascending) ? this.controlDataGrid.LastRow : 0);
						}
						else
							this.controlDataGrid.EnsureVisibleRow((this.attachmentHistory.SortOrder == SortOrder.Ascending) ? this.controlDataGrid.LastRow : 0);
					}
				}

				// show data
				this.controlDataGrid.Visible = true;
				this.controlWaiting.Visible = false;
				this.listEmpty = false;

				if( this.ItemsCountChanged != null )
				{
					this.ItemsCountChanged( this, EventArgs.Empty );
				}
			} ) );
		}

		/// <summary>
		/// After loading ends, the grid scrolls by the stored sort setting (default Descending): to
		/// the last row when ascending, to row 0 otherwise, and only if it has items.
		/// </summary>
		private void attachmentHistory_ListComplete( object sender, EventArgs e )
		{
			Marshalling.SafeBeginInvoke(this, new MethodInvoker( delegate
			{
				this.controlDataGrid.Visible = true;
				this.controlWaiting.Visible = false;

				// scroll to first/last item (depends on sort order)
				if (Program.Settings.GetValue("AttachmentHistorySortOrder", "Descending") == "Ascending")
				{
					if (this.controlDataGrid.ItemsCount > 0)
						this.controlDataGrid.EnsureVisibleRow(this.controlDataGrid.LastRow);
				}
				else
				{
					if (this.controlDataGrid.ItemsCount > 0)
						this.controlDataGrid.EnsureVisibleRow(0);
				}

				this.listEmpty = false;

				if( this.ItemsCountChanged != null )
				{
					this.ItemsCountChanged( this, EventArgs.Empty );
				}
			} ) );
		}

		/// <summary>
		/// Turns the menu checks into flags. ShowOnlyMyConversations works inversely: unchecked
		/// adds IncludeOtherPeopleConversations. For example, Incoming unchecked, Outgoing checked,
		/// ShowOnlyMyConversations unchecked and ShowWholeDomain checked give ExcludeIncoming |
		/// IncludeOtherPeopleConversations | IncludeWholeDomain.
		/// </summary>
		protected void filter()
		{
			AttachmentHistoryFilterFlags filter = AttachmentHistoryFilterFlags.Nothing;

			if (!this.menuItem_Options_IncomingAttachments.Checked)
				filter |= AttachmentHistoryFilterFlags.ExcludeIncoming;

			if (!this.menuItem_Options_OutgoingAttachments.Checked)
				filter |= AttachmentHistoryFilterFlags.ExcludeOutgoing;

			if (!this.menuItem_Options_ShowOnlyMyConversations.Checked)
				filter |= AttachmentHistoryFilterFlags.IncludeOtherPeopleConversations;
			
			if (this.menuItem_Options_ShowWholeDomain.Checked)
				filter |= AttachmentHistoryFilterFlags.IncludeWholeDomain;


			this.attachmentHistory.TypeFilter = filter;
			// The search text is used only while the search box reports IsFiltered; otherwise the
			// text filter is an empty string.
			this.attachmentHistory.TextFilter = this.controlSidebarSearch.IsFiltered ? this.controlSidebarSearch.Text : "";
		}

		private void Folder_AnyFolderPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// Only changes to excludeFromHistory trigger a reload, and not while
			// chooseFoldersToolStripMenuItem_Click is applying its own changes. The reload is
			// posted to the UI thread.
			if( !this.choosingFolders && e.PropertyName == "excludeFromHistory" )
			{
				Marshalling.SafeBeginInvoke(this, new MethodInvoker( delegate
				{
					this.ShowAttachmentHistory();
				} ) );
			}
		}

		private void controlDataGrid_CellDoubleClicked( object sender, DataGridCellClickedEventArgs e )
		{
			// The bound object is cast straight to AttachmentHistoryItem. The owner's address goes
			// through SingleOrDefaultNoThrow and is null when the owner or its address list is
			// null.
			Attachment attachment = ((AttachmentHistoryItem)e.BoundObject).Attachment;
			if (attachment != null)
			{
				CommonOperations.OpenOrSaveAttachment(this.FindForm(), attachment, this.attachmentHistory.Owner?.EmailAddresses?.SingleOrDefaultNoThrow()?.Address);
			}
		}

		private void controlDataGrid_RefreshMultilineContentPosition( object sender, DataGridRefreshMultilineContentPositionsEventArgs e )
		{
			// In design mode no columns are defined and the column fields are null, so there is
			// nothing to lay out.
			if (this.controlDataGrid.Columns.Count == 0) return;

			// Icon, Date and From get 0, 1 and 2 as their second argument. Filename is the only
			// column given 1 as its first argument, with 28 pixels of left padding. Direction gets
			// no multiline position.
			this.iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 20, new Padding(6, 8, 3, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
			this.timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0, new Padding(5, 9, 3, 0), true, SystemColors.ControlDark, TextFormatFlags.Right);
			this.fromColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(5, 6, 3, 0), false, Color.FromArgb(60, 60, 60), TextFormatFlags.NoPadding);
			this.labelColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0, new Padding(28, 4, 3, 0), true, Color.FromArgb(60, 60, 60), TextFormatFlags.NoPadding);
			this.directionColumn.MultiLineContentPosition = null;
		}

		/// <summary>
		/// The event is marked handled only when a focused item has an attachment to open or save.
		/// </summary>
		private void controlDataGrid_KeyDown( object sender, KeyEventArgs e )
		{
			// open or save the focused attachment on enter
			if (e.KeyCode == Keys.Enter && this.controlDataGrid.FocusedItem != null)
			{
				Attachment attachment = ((AttachmentHistoryItem)this.controlDataGrid.FocusedItem).Attachment;
				if (attachment != null)
				{
					CommonOperations.OpenOrSaveAttachment(this.FindForm(), attachment, this.attachmentHistory.Owner?.EmailAddresses?.SingleOrDefaultNoThrow()?.Address);
					e.Handled = true;
				}
			}
		}

		private void controlDataGrid_ProcessCommandKeys( object sender, KeyEventArgs e )
		{
			// Keys already handled elsewhere are left alone.
			if (e.Handled)
				return;

			// Delete is consumed without any action.
			if (e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
				return;
			}
			else if (e.KeyData.IsSelectAll())
			{
				this.controlDataGrid.SelectAll();
				e.Handled = true;
				return;
			}
			else if (e.KeyData.IsCopy())
			{
				this.CopySelectedToClipboard();
				e.Handled = true;
				return;
			}
			else if (e.KeyCode == Keys.F && e.Modifiers == (Keys.Control | Keys.Shift))
			{
				this.showSearch();
				e.Handled = true;
				return;
			}
		}


		/// <summary>
		/// Collects the attachments of all selected rows into one data object.
		/// Clipboard.SetDataObject throws ExternalException when the clipboard cannot be set; that
		/// is ignored, and the cursor still returns to default.
		/// </summary>
		private void CopySelectedToClipboard()
		{
			List<Attachment> attList = new List<Attachment>();
			foreach( AttachmentHistoryItem ahi in this.controlDataGrid.SelectedItems )
			{
				attList.Add(ahi.Attachment);
			}

			if( attList.Count > 0)
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				MailAttachmentDataObject obj = new MailAttachmentDataObject(attList);
				try
				{
					Clipboard.SetDataObject(obj);
				}
				catch (System.Runtime.InteropServices.ExternalException) {}

				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		private void attachmentDetailsManager_SettingValue(object sender, BalloonFormValueEventArgs e)
		{
			// Rows without an attachment cancel the balloon; otherwise the balloon gets the
			// Attachment rather than the row.
			AttachmentHistoryItem item = e.Value as AttachmentHistoryItem;
			if (item != null && item.Attachment != null)
			{
				e.NewValue = item.Attachment;
			}
			else
				e.Cancel = true;
		}

		/// <summary>
		/// Attachment detail can show detail for mail attachments as well.
		/// </summary>
		private void attachmentDetailsManager_SettingFormType(object sender, BalloonFormTypeEventArgs e)
		{
			Attachment attachment = e.Value as Attachment;

			if (attachment != null)
			{
				// Attachments classified as Email or OutlookMessage switch to the mail detail
				// balloon. All others keep the type registered in the constructor.
				UIUtils.FileItemType type = CommonOperations.GetAttachmentType(attachment);
				if (type == UIUtils.FileItemType.Email || type == UIUtils.FileItemType.OutlookMessage)
					e.NewType = typeof(Controls.DetailControls.ControlBalloonMailDetail);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel( e );
			// Lets the details manager refresh after wheel scrolling has moved the rows.
			this.attachmentDetailsManager.Update();
		}

		private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
		{
			// Builds the same data object as a clipboard copy, and starts a drag only if at least
			// one row is selected.
			List<Attachment> attList = new List<Attachment>();
			foreach (AttachmentHistoryItem ahi in this.controlDataGrid.SelectedItems)
			{
				attList.Add(ahi.Attachment);
			}

			if (attList.Count > 0)
			{
				MailAttachmentDataObject obj = new MailAttachmentDataObject(attList);
				this.DoDragDrop(obj, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
			}
		}

		private void controlDataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
		{
			// Each row's icon is looked up by file name at 16x16, scaled for this control.
			e.Value = this.iconListManager.GetFileIcon( ((AttachmentHistoryItem) e.BoundObject).Filename, RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(16, 16)));
		}

		private void controlDataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
		{
			// Only the From column is filled here. Outgoing items show the localized "You" text.
			// For incoming items with a bound contact, the contact caption is shown if the sender
			// address equals any of the contact's emails; otherwise the sender name is shown, or
			// the address when the name is empty.
			if (e.Column.Name == "From")
			{
				AttachmentHistoryItem item = (AttachmentHistoryItem) e.BoundObject;
				if( item.Direction == MessageDirection.Incoming )
				{
					if( this.contact != null )
					{
						bool match = false;
						foreach( RenriVel.Contact.ContactEmail contactEmail in this.contact.Emails )
						{
							if( item.Mail.Envelope.From.Address == contactEmail.Email.Address )
							{
								match = true;
								break;
							}
						}

						if( match )
						{
							e.Value = this.contact.Caption;
						}
						else
						{
							e.Value = string.IsNullOrEmpty( item.Mail.Envelope.From.Name ) ? item.Mail.Envelope.From.Address : item.Mail.Envelope.From.Name;
						}
					}
					else if( this.mailAddress != null )
					{
						e.Value = string.IsNullOrEmpty( item.Mail.Envelope.From.Name ) ? item.Mail.Envelope.From.Address : item.Mail.Envelope.From.Name;
					}
					else
					{
						// The item is incoming but neither a contact nor an address is bound.
						e.Value = Resources.UI.Controls.ControlSidebar_base.NameNotSet;
					}
				}
				else
				{
					e.Value = Resources.UI.Forms.You;
				}
			}
		}

		private void controlDataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
		{
			// Colors come from the active theme, so they follow theme changes without any caching
			// here.
			if (e.Column == this.labelColumn)
				e.Color = ThemeManager.Instance.ActiveTheme.MessagesMultilineSecondLineColor;
			else if (e.Column == this.fromColumn)
				e.Color = ThemeManager.Instance.ActiveTheme.MessagesMultilineFirstLineColor;
			else if (e.Column == this.timeColumn)
				e.Color = ThemeManager.Instance.ActiveTheme.MessagesMultilineTimeColor;
		}

		/// <summary>
		/// From uses 1.05 times and Date 0.9 times the grid font size, each created once and
		/// cached. For example, a 9-point grid font gives 9.45 and 8.1 points. Other columns keep
		/// the default font.
		/// </summary>
		private void controlDataGrid_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
		{
			if (e.BoundObject is AttachmentHistoryItem)
			{
				if (e.Column == this.fromColumn)
				{
					if (this.firstLineFont == null)
					{
						Font origFont = this.controlDataGrid.Font; // base font
						this.firstLineFont = FontCache.CreateFont(origFont.Name, origFont.SizeInPoints * 1.05f);
					}

					e.Font = this.firstLineFont;
				}
				else if (e.Column == this.timeColumn)
				{
					if (this.timeFont == null)
					{
						Font origFont = this.controlDataGrid.Font; // base font
						this.timeFont = FontCache.CreateFont(origFont.Name, origFont.SizeInPoints * 0.9f);
					}

					e.Font = this.timeFont;
				}
			}
		}

		private void contextMenuOptions_Opening(object sender, CancelEventArgs e)
		{
			// The grid's grouping can be set through UseGroups, so the check mark is synced each
			// time the menu opens.
			this.menuItem_Options_ShowGroups.Checked = this.controlDataGrid.UseGroups;
		}

		/// <summary>
		/// Preselects the mail folders currently in the history: those not excluded, with a type, a
		/// defined special type, and a special type other than AttachmentHistoryExclude. On OK,
		/// every selected folder is included, and every preselected folder left unselected is
		/// excluded. For example, preselected {A, B, C} and selected {A, D} include A and D and
		/// exclude B and C.
		/// </summary>
		private void chooseFoldersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using( formSelectFolder form = new formSelectFolder(null, FolderType.Mail, true, true) )
			{
				List<Folder> knownFolders = new List<Folder>();

				foreach (Folder folder in form.Folders)
				{
					if (!folder.ExcludeFromHistory && folder.Type != FolderType.None && folder.SpecialType != SpecialFolderType.Undefined && folder.SpecialType != SpecialFolderType.AttachmentHistoryExclude)
						knownFolders.Add(folder);
				}

				form.SelectedFolders = knownFolders;

				if (form.ShowDialog() == DialogResult.OK)
				{
					// Prevents refreshing the list on folders exclude property changed
					this.choosingFolders = true;

					// Despite its name, this list holds the dialog's selection, which is the set
					// of folders to include.
					List<Folder> excludedFolders = new List<Folder>(form.SelectedFolders);

					foreach (Folder folder in excludedFolders)
						folder.ExcludeFromHistory = false;

					foreach (Folder folder in knownFolders)
					{
						if (!excludedFolders.Contains(folder))
							folder.ExcludeFromHistory = true;
					}

					this.ShowAttachmentHistory();

					this.choosingFolders = false;
				}
			}
		}

		private void menuItem_Options_SortOrder_DropDownOpening(object sender, EventArgs e)
		{
			// Checks come from the stored setting, not from attachmentHistory.SortOrder.
			this.menuItem_Options_SortOrder_Ascending.Checked = Program.Settings.GetValue("AttachmentHistorySortOrder", "Descending") == "Ascending";
			this.menuItem_Options_SortOrder_Descending.Checked = !this.menuItem_Options_SortOrder_Ascending.Checked;
		}

		/// <summary>
		/// Does nothing when already ascending. Otherwise it stores the choice, empties the grid,
		/// and sets the order on the grid and then on the component.
		/// </summary>
		private void menuItem_Options_SortOrder_Ascending_Click(object sender, EventArgs e)
		{
			if (this.attachmentHistory.SortOrder != SortOrder.Ascending)
			{
				Program.Settings.SetValue("AttachmentHistorySortOrder", "Ascending");
				this.controlDataGrid.SetDataSource<AttachmentHistoryItem>(null);
				this.controlDataGrid.SortOrder = SortOrder.Ascending;
				this.attachmentHistory.SortOrder = SortOrder.Ascending;
			}
		}

		private void menuItem_Options_SortOrder_Descending_Click(object sender, EventArgs e)
		{
			if (this.attachmentHistory.SortOrder != SortOrder.Descending)
			{
				Program.Settings.SetValue("AttachmentHistorySortOrder", "Descending");
				this.controlDataGrid.SetDataSource<AttachmentHistoryItem>(null);
				this.controlDataGrid.SortOrder = SortOrder.Descending;
				this.attachmentHistory.SortOrder = SortOrder.Descending;
			}
		}

		private void menuItem_Options_ShowGroups_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already toggled the item, so Checked is the new state.
			this.controlDataGrid.UseGroups = ((ToolStripMenuItem)sender).Checked;
			Program.Settings.SetValue("AttachmentHistoryUseGroups", this.controlDataGrid.UseGroups);
		}

		private void incomingAttachmentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// CheckOnClick toggles Checked before Click fires, so the new state is stored and then
			// filter() passes it to the component. The next three handlers work the same way.
			Program.Settings.SetValue("SidebarAttachmentHistoryShowIncoming", this.menuItem_Options_IncomingAttachments.Checked);
			this.filter();
		}

		private void outgoingAttachmentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.Settings.SetValue("SidebarAttachmentHistoryShowOutgoing", this.menuItem_Options_OutgoingAttachments.Checked);
			this.filter();
		}

		private void showOnlyMyConversationsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.Settings.SetValue("SidebarAttachmentHistoryShowOnlyMyConversations", this.menuItem_Options_ShowOnlyMyConversations.Checked);
			this.filter();
		}

		private void showWholeDomainToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.Settings.SetValue("SidebarAttachmentHistoryShowWholeDomain", this.menuItem_Options_ShowWholeDomain.Checked);
			this.filter();
		}

		/// <summary>
		/// Any open details balloon is hidden first. Expand and Collapse appear only for a focused
		/// row with no bound item; Open Message appears only when a focused item exists.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			attachmentDetailsManager.HideBalloon();
			menuItem_Context_CollapseAll.Visible =
			menuItem_Context_ExpandAll.Visible =
			menuItem_Context_Separator1.Visible = this.controlDataGrid.FocusedRow >= 0 && this.controlDataGrid.FocusedItem == null;
			menuItem_Context_OpenMessage.Visible = menuItem_Context_Separator3.Visible = this.controlDataGrid.FocusedRow >= 0 && this.controlDataGrid.FocusedItem != null;
		}

		private void menuItem_Context_OpenMessage_Click(object sender, EventArgs e)
		{
			// Opens the mail containing the focused attachment, but only when that item has an
			// attachment.
			if (this.controlDataGrid.FocusedItem != null)
			{
				Attachment att = ((AttachmentHistoryItem) this.controlDataGrid.FocusedItem).Attachment;

				if (att != null)
				{
					UI.Forms.formMail.ShowMailForm( ((AttachmentHistoryItem)this.controlDataGrid.FocusedItem).Mail );
				}
			}
		}

		private void menuItem_Context_ExpandAll_Click( object sender, EventArgs e )
		{
			this.controlDataGrid.ExpandAll();
		}

		private void menuItem_Context_CollapseAll_Click( object sender, EventArgs e )
		{
			this.controlDataGrid.CollapseAll();
		}

		/// <summary>
		/// Only the focused item is opened when exactly one row is selected or the focused row is
		/// not selected. Otherwise, with several selected, each is opened with its mail's sender
		/// address. For example, three selected rows with focus on one of them open all three.
		/// </summary>
		private void menuItem_Context_Open_Click(object sender, EventArgs e)
		{
			if (((this.controlDataGrid.SelectedItemsCount == 1) || !this.controlDataGrid.IsFocusedItemSelected) && this.controlDataGrid.FocusedItem != null)
			{
				Attachment attObj = ((AttachmentHistoryItem)this.controlDataGrid.FocusedItem).Attachment;
				string originalMessageFromAddress = ((AttachmentHistoryItem)this.controlDataGrid.FocusedItem).Mail?.Envelope.From.Address;

				if (attObj != null)
				{
					CommonOperations.OpenAttachment(attObj, originalMessageFromAddress);
				}
			}
			else if (this.controlDataGrid.SelectedItemsCount > 1)
			{
				foreach (AttachmentHistoryItem item in this.controlDataGrid.SelectedItems)
				{
					CommonOperations.OpenAttachment(item.Attachment, item.Mail?.Envelope.From.Address);
				}
			}
		}

		/// <summary>
		/// Same choice between focused and selected rows as the Open handler. Several selected
		/// attachments are saved through one SaveAttachments call.
		/// </summary>
		private void menuItem_Context_Save_Click(object sender, EventArgs e)
		{
			if (((this.controlDataGrid.SelectedItemsCount == 1) || !this.controlDataGrid.IsFocusedItemSelected) && this.controlDataGrid.FocusedItem != null)
			{
				Attachment attObj = ((AttachmentHistoryItem)this.controlDataGrid.FocusedItem).Attachment;

				if (attObj != null)
				{
					CommonOperations.SaveAttachment(this.FindForm(), attObj);
				}
			}
			else if (this.controlDataGrid.SelectedItemsCount > 1)
			{
				List<Attachment> attachments = new List<Attachment>();
				foreach (AttachmentHistoryItem item in this.controlDataGrid.SelectedItems)
				{
					attachments.Add(item.Attachment);
				}

				if (attachments.Count > 0)
				{
					CommonOperations.SaveAttachments(this.FindForm(), attachments);
				}
			}
		}

		private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
		{
			this.controlDataGrid.SelectAll();
		}

		private void showSearch()
		{
			this.controlToolbar.Visible = true;
			this.controlSidebarSearch.Focus();
		}

		/// <summary>
		/// Walks up the parents to the nearest ControlSidebarBox and expands it if it is collapsed,
		/// so the search field has room.
		/// </summary>
		private void menuItem_Options_Search_Click(object sender, EventArgs e)
		{
			this.showSearch();

			// maximize balloon if showed in sidebar
			Control parent = this.Parent;
			while (!(parent is ControlSidebarBox) && parent != null)
				parent = parent.Parent;

			if (parent is ControlSidebarBox)
			{
				var item = ((ControlSidebarBox)parent);
				if (!item.Expanded)
					item.Expand();
			}
		}

		private void controlSidebarSearch_Leave(object sender, EventArgs e)
		{
			// Leaving the search box with no text hides the toolbar again.
			if(this.controlSidebarSearch.Text == "")
				this.controlToolbar.Visible = false;
		}

		private void controlSidebarSearch_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape clears the text and the filter, then moves focus onward. The resulting Leave
			// hides the toolbar because the text is now empty.
			if ( e.KeyCode == Keys.Escape )
			{
				this.controlSidebarSearch.Text = "";
				this.controlSidebarSearch.IsFiltered = false;
				this.SelectNextControl(controlSidebarSearch, true, true, true, true);
			}
		}

		private void controlSidebarSearch_FilterChanged(object sender, EventArgs e)
		{
			this.filter();
		}

		private void controlSidebarSearch_FilterClear( object sender, ControlSearchTextBox.FilterClearEventArgs e )
		{
			// The toolbar is hidden only when the filter was cleared with the mouse; the filters
			// are reapplied in every case.
			if (e.FilterClearReason == ControlSearchTextBox.FilterReason.ByMouse)
				this.controlToolbar.Visible = false;

			this.filter();
		}

		private void controlDataGrid_KeyPress( object sender, KeyPressEventArgs e )
		{
			// Typing a letter or digit in the grid opens the search, replaces its text with that
			// character and turns filtering on.
			if (char.IsLetterOrDigit(e.KeyChar))
			{
				showSearch();
				this.controlSidebarSearch.Text = e.KeyChar.ToString();
				this.controlSidebarSearch.IsFiltered = true;
				this.controlSidebarSearch.ScrollToEnd(true);
			}
		}

		#region Designer

		/// <summary>
		/// Builds the child controls and menus and wires every grid, search and history event. The
		/// Ascending sort order set here for attachmentHistory is overwritten by the constructor
		/// from settings, and the one-line grid limit is raised to two by defineGridViewColumns.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAttachmentHistory));
			this.controlWaiting = new ControlWaiting();
			this.controlDataGrid = new ControlDataGrid();
			this.menuItem_Context_Separator4 = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Context_ExpandAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_CollapseAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Open = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_OpenMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStripContextNoSelectedItem = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_ContextNoSelected_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.timerAttachmentDetailsShow = new System.Windows.Forms.Timer(this.components);
			this.attachmentHistory = new AttachmentHistory(this.components);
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
			this.menuItem_Options_IncomingAttachments = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_OutgoingAttachments = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Options_ShowOnlyMyConversations = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_ShowWholeDomain = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Options_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Options_ChooseFolders = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator4.SuspendLayout();
			this.menuStripContextNoSelectedItem.SuspendLayout();
			this.controlToolbar.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.contextMenuOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// controlWaiting
			// 
			resources.ApplyResources(this.controlWaiting, "controlWaiting");
			this.controlWaiting.ImageAlignment = ControlWaiting.ImageAlignmentType.Center;
			this.controlWaiting.Name = "controlWaiting";
			this.controlWaiting.TabStop = false;
			// 
			// controlDataGrid
			// 
			this.controlDataGrid.AllowDrop = true;
			this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
			this.controlDataGrid.ContentTooltipMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.MultilineText;
			this.controlDataGrid.ContextMenuStrip = this.menuItem_Context_Separator4;
			resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
			this.controlDataGrid.FullRowSelect = true;
			this.controlDataGrid.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.RowsAndColumns;
			this.controlDataGrid.GroupHeaderContextMenuStrip = this.menuItem_Context_Separator4;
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
			this.controlDataGrid.ProcessCommandKeys += new System.EventHandler<KeyEventArgs>(this.controlDataGrid_ProcessCommandKeys);
			this.controlDataGrid.CellDoubleClicked += new System.EventHandler<DataGridCellClickedEventArgs>(this.controlDataGrid_CellDoubleClicked);
			this.controlDataGrid.CellNeedText += new System.EventHandler<DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedText);
			this.controlDataGrid.CellNeedImage += new System.EventHandler<DataGridCellNeedValueEventArgs>(this.controlDataGrid_CellNeedImage);
			this.controlDataGrid.ItemDrag += new System.EventHandler<DataGridItemDragEventArgs>(this.controlDataGrid_ItemDrag);
			this.controlDataGrid.RefreshMultilineContentPosition += new System.EventHandler<DataGridRefreshMultilineContentPositionsEventArgs>(this.controlDataGrid_RefreshMultilineContentPosition);
			this.controlDataGrid.CellNeedForegroundColor += new System.EventHandler<DataGridCellNeedColorEventArgs>(this.controlDataGrid_CellNeedForegroundColor);
			this.controlDataGrid.CellNeedFont += new System.EventHandler<DataGridCellNeedFontEventArgs>(this.controlDataGrid_CellNeedFont);
			this.controlDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlDataGrid_KeyDown);
			this.controlDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.controlDataGrid_KeyPress);
			// 
			// menuItem_Context_Separator4
			// 
			this.menuItem_Context_Separator4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ExpandAll,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Open,
            this.menuItem_Context_Save,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_OpenMessage,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_SelectAll});
			this.menuItem_Context_Separator4.Name = "contextMenuStrip";
			resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
			this.menuItem_Context_Separator4.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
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
			// menuItem_Context_Save
			// 
			this.menuItem_Context_Save.Name = "menuItem_Context_Save";
			resources.ApplyResources(this.menuItem_Context_Save, "menuItem_Context_Save");
			this.menuItem_Context_Save.Click += new System.EventHandler(this.menuItem_Context_Save_Click);
			// 
			// menuItem_Context_Separator2
			// 
			this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
			resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
			// 
			// menuItem_Context_OpenMessage
			// 
			this.menuItem_Context_OpenMessage.Name = "menuItem_Context_OpenMessage";
			resources.ApplyResources(this.menuItem_Context_OpenMessage, "menuItem_Context_OpenMessage");
			this.menuItem_Context_OpenMessage.Click += new System.EventHandler(this.menuItem_Context_OpenMessage_Click);
			// 
			// menuItem_Context_Separator3
			// 
			this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
			resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
			// 
			// menuItem_Context_SelectAll
			// 
			this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
			resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
			this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
			// 
			// menuStripContextNoSelectedItem
			// 
			this.menuStripContextNoSelectedItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ContextNoSelected_SelectAll});
			this.menuStripContextNoSelectedItem.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
			// 
			// menuItem_ContextNoSelected_SelectAll
			// 
			this.menuItem_ContextNoSelected_SelectAll.Name = "menuItem_ContextNoSelected_SelectAll";
			resources.ApplyResources(this.menuItem_ContextNoSelected_SelectAll, "menuItem_ContextNoSelected_SelectAll");
			this.menuItem_ContextNoSelected_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
			// 
			// timerAttachmentDetailsShow
			// 
			this.timerAttachmentDetailsShow.Interval = 500;
			// 
			// attachmentHistory
			// 
			this.attachmentHistory.SortOrder = System.Windows.Forms.SortOrder.Ascending;
			this.attachmentHistory.SortType = RenriVel.UI.History.AttachmentHistorySortType.Date;
			this.attachmentHistory.TypeFilter = RenriVel.UI.History.AttachmentHistoryFilterFlags.Nothing;
			this.attachmentHistory.ListEmpty += new System.EventHandler(this.attachmentHistory_ListEmpty);
			this.attachmentHistory.ListUpdated += new System.EventHandler(this.attachmentHistory_ListUpdated);
			this.attachmentHistory.ListComplete += new System.EventHandler(this.attachmentHistory_ListComplete);
			this.attachmentHistory.BeforeCollectionUpdate += new System.EventHandler(this.attachmentHistory_BeforeCollectionUpdate_1);
			this.attachmentHistory.AfterCollectionUpdate += new System.EventHandler(this.attachmentHistory_AfterCollectionUpdate_1);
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
            this.menuItem_Options_IncomingAttachments,
            this.menuItem_Options_OutgoingAttachments,
            this.menuItem_Options_Separator3,
            this.menuItem_Options_ShowOnlyMyConversations,
            this.menuItem_Options_ShowWholeDomain,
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
			// menuItem_Options_IncomingAttachments
			// 
			this.menuItem_Options_IncomingAttachments.CheckOnClick = true;
			this.menuItem_Options_IncomingAttachments.Name = "menuItem_Options_IncomingAttachments";
			resources.ApplyResources(this.menuItem_Options_IncomingAttachments, "menuItem_Options_IncomingAttachments");
			this.menuItem_Options_IncomingAttachments.Click += new System.EventHandler(this.incomingAttachmentsToolStripMenuItem_Click);
			// 
			// menuItem_Options_OutgoingAttachments
			// 
			this.menuItem_Options_OutgoingAttachments.CheckOnClick = true;
			this.menuItem_Options_OutgoingAttachments.Name = "menuItem_Options_OutgoingAttachments";
			resources.ApplyResources(this.menuItem_Options_OutgoingAttachments, "menuItem_Options_OutgoingAttachments");
			this.menuItem_Options_OutgoingAttachments.Click += new System.EventHandler(this.outgoingAttachmentsToolStripMenuItem_Click);
			// 
			// menuItem_Options_Separator3
			// 
			this.menuItem_Options_Separator3.Name = "menuItem_Options_Separator3";
			resources.ApplyResources(this.menuItem_Options_Separator3, "menuItem_Options_Separator3");
			// 
			// menuItem_Options_ShowOnlyMyConversations
			// 
			this.menuItem_Options_ShowOnlyMyConversations.CheckOnClick = true;
			this.menuItem_Options_ShowOnlyMyConversations.Name = "menuItem_Options_ShowOnlyMyConversations";
			resources.ApplyResources(this.menuItem_Options_ShowOnlyMyConversations, "menuItem_Options_ShowOnlyMyConversations");
			this.menuItem_Options_ShowOnlyMyConversations.Click += new System.EventHandler(this.showOnlyMyConversationsToolStripMenuItem_Click);
			// 
			// menuItem_Options_ShowWholeDomain
			// 
			this.menuItem_Options_ShowWholeDomain.CheckOnClick = true;
			this.menuItem_Options_ShowWholeDomain.Name = "menuItem_Options_ShowWholeDomain";
			resources.ApplyResources(this.menuItem_Options_ShowWholeDomain, "menuItem_Options_ShowWholeDomain");
			this.menuItem_Options_ShowWholeDomain.Click += new System.EventHandler(this.showWholeDomainToolStripMenuItem_Click);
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
			// ControlAttachmentHistory
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.controlWaiting);
			this.Controls.Add(this.controlDataGrid);
			this.Controls.Add(this.controlToolbar);
			this.Name = "ControlAttachmentHistory";
			this.menuItem_Context_Separator4.ResumeLayout(false);
			this.menuStripContextNoSelectedItem.ResumeLayout(false);
			this.controlToolbar.ResumeLayout(false);
			this.controlToolbar.PerformLayout();
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.contextMenuOptions.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
