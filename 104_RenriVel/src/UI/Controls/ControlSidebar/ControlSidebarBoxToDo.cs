/*
 * Shows to-do items (tasks, flagged mails, upcoming birthdays and upcoming events) in a sidebar
 * data grid that is sorted and grouped by due date. The display options are read from program
 * settings in the constructor, and each option setter reloads the view through setDataSourceAsync
 * once a data source exists. Account add and remove callbacks, culture changes and a
 * folder-property event are subscribed at construction and released in Dispose; an account change
 * clears the view and then reloads it. The control owns several bitmap caches and the check-box
 * glyphs, and clearDataSource coordinates with in-flight loads through a counter, a lock and a
 * cancellation token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.ToolStripControls;
using RenriVel.UI.Categories;
using RenriVel.Utils;
using RenriVel.Contact;
using RenriVel.Schedule;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Controls.ToolStripMenuItems;
using VerticalAlignment = RenriVel.Common.UI.Controls.ControlDataGrid.VerticalAlignment;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public partial class ControlSidebarBoxToDo : ControlSidebarBox, IUIDispatcher, RenriVel.UI.Categories.ICategoryGroupEditable, ISidebarDatagridContainer
	{
		#region event methods
		/// <summary>
		/// Raises ItemsCountChanged with this control as sender; nothing happens when no handler is
		/// attached.
		/// </summary>
		protected virtual void OnItemsCountChanged(EventArgs e)
		{
			if (this.ItemsCountChanged != null)
				this.ItemsCountChanged(this, e);
		}

		#endregion

		#region icon cache

		/// <summary>
		/// String-keyed bitmap caches owned by this control; Dispose disposes every cached bitmap
		/// whatever the disposing flag is.
		/// </summary>
		private Dictionary<string, Bitmap> calendarImages = new Dictionary<string, Bitmap>();
		private Dictionary<string, Bitmap> calendarDayImages = new Dictionary<string, Bitmap>();

		private Dictionary<string, Bitmap> mailColorIconCache = new Dictionary<string, Bitmap>();
		private Dictionary<string, Bitmap> mailOverlayColorIconCache = new Dictionary<string, Bitmap>();
		/// <summary>
		/// The only cache that OnThemeChanged empties, so flag icons built with the old theme's
		/// colors are not looked up again.
		/// </summary>
		private Dictionary<string, Bitmap> mailColorFlagIconCache = new Dictionary<string, Bitmap>();

		private Dictionary<string, Bitmap> taskIconCache = new Dictionary<string, Bitmap>();

		#endregion

		#region variables and properties

		private bool showMails = false;
		[DefaultValue(false)]
		public bool ShowMails
		{
			get
			{
				return this.showMails;
			}
			set
			{
				if (this.showMails != value)
				{
					this.showMails = value;

					if (this.todoItems != null)
						this.setDataSourceAsync(false);
				}
			}
		}

		private bool showTasks = false;

		[DefaultValue(false)]
		public bool ShowTasks
		{
			get
			{
				return this.showTasks;
			}
			set
			{
				if (this.showTasks != value)
				{
					this.showTasks = value;

					if (this.todoItems != null)
						this.setDataSourceAsync(false);
				}
			}
		}

		/// <summary>
		/// Set from the "SidebarToDoBirthdayWindow" setting in the constructor and shown through
		/// the upcoming-birthdays menu item; the setter reloads on change like ShowMails.
		/// </summary>
		private int birthdayWindowLength = 0;

		[DefaultValue(false)]
		public int BirthdayWindowLength
		{
			get
			{
				return this.birthdayWindowLength;
			}
			set
			{
				if (this.birthdayWindowLength != value)
				{
					this.birthdayWindowLength = value;

					if (this.todoItems != null)
						this.setDataSourceAsync(false);
				}
			}
		}

		/// <summary>
		/// Set from the "SidebarToDoEventWindow" setting and mirrored in the upcoming-events menu
		/// item; the setter reloads on change.
		/// </summary>
		private int eventWindowLength = 0;

		[DefaultValue(false)]
		public int EventWindowLength
		{
			get
			{
				return this.eventWindowLength;
			}
			set
			{
				if (this.eventWindowLength != value)
				{
					this.eventWindowLength = value;

					if (this.todoItems != null)
						this.setDataSourceAsync(false);
				}
			}
		}

		/// <summary>
		/// Null until the first data load and again after clearDataSource, which disposes it before
		/// setting it to null.
		/// </summary>
		private AggregatedCollectionView<ITodoItem> todoItems;
		private SidebarDetailsFormManager toDoDetailsManager;

		public event EventHandler ItemsCountChanged;

		[Browsable(false)]
		public int ItemsCount
		{
			get
			{
				return this.todoItems.Count;
			}
		}

		public IEnumerable<ITodoItem> SelectedItems
		{
			get
			{
				// Lazy iterator: each enumeration reads the grid's current selection, and the
				// foreach cast throws if a selected item is not an ITodoItem.
				foreach (ITodoItem item in this.DataGrid.SelectedItems)
					yield return item;
			}
		}

		public IEnumerable<ITodoItem> ActiveItems
		{
			get
			{
				// Uses the selection when the focused row is part of it; otherwise it uses the
				// focused item alone, or an empty array when nothing is focused. For example, with
				// rows A and B selected and B focused, the result is A and B; with A selected and
				// C focused, the result is just C.
				if (this.DataGrid.IsFocusedItemSelected)
					return this.SelectedItems;
				else
					if (this.DataGrid.FocusedItem != null)
						return new ITodoItem[] { (ITodoItem)this.DataGrid.FocusedItem };
					else
						return new ITodoItem[] { };
			}
		}

		public override void RefreshGroups()
		{
			base.RefreshGroups();

            // Reloads before replacing the due column's intervals, which are built again from
            // DataGridGroup.GetGroupIntervalsForFutureLocalDate.
            this.RefreshData();
            this.dueColumn.GroupIntervals = DataGridGroup.GetGroupIntervalsForFutureLocalDate();
		}

        public string Filter
        {
            get
            {
                // Returns the search text only while the search box reports it is filtering;
                // otherwise it returns an empty string.
                if (this.controlSidebarSearch.IsFiltered)
                    return this.controlSidebarSearch.Text;
                else
                    return "";
            }
        }

		#endregion variables and properties

        #region search

        private bool choosingFolders = false;

        private DataGridColumn imageColumn, summaryColumn, dueColumn, completedColumn;

        private Bitmap bitmapCheck, bitmapCheckOff, flagImg, flagImgGray, recoloredUnreadImg;

        private AccountRepositoryHelper accountHelper;

		/// <summary>
		/// Gates Accounts_CollectionChanged: it is set only after accountHelper exists and is
		/// cleared first thing in Dispose, so account callbacks outside that span do nothing.
		/// </summary>
		private bool updateViews = false;
		/// <summary>
		/// Counts loads in progress, guarded by setDataSourceAsyncLock. clearDataSource blocks in
		/// Monitor.Wait until it reaches zero, so whatever decrements it has to do so under this
		/// lock and pulse it.
		/// </summary>
		private int setDataSourceAsyncCounter = 0;
		private object setDataSourceAsyncLock = new object();
		/// <summary>
		/// Cancelled by clearDataSource before it waits for pending loads.
		/// </summary>
		private CancellationTokenSource setDataSourceAsyncTokenSource = new CancellationTokenSource();

		private FilterRepresentation currentFilter;

		private DateTime currentToday;

		private void Accounts_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			// Clears synchronously with SafeInvoke, then queues the reload with SafeBeginInvoke,
			// so the new load runs on the UI thread after the old view has been disposed.
			if (updateViews)
			{
				this.SafeInvoke(new MethodInvoker(() => this.clearDataSource()));
				this.SafeBeginInvoke(new MethodInvoker(() => this.setDataSourceAsync(true)));
			}
		}

		private void ServerSettings_Imported()
		{
			// Marshals to the UI thread if needed and then reuses the show-tasks menu handler with
			// a null sender.
			if (this.InvokeRequired)
				this.SafeInvoke(new MethodInvoker(this.ServerSettings_Imported));
			else
				showTasksToolStripMenuItem_Click(null, EventArgs.Empty);
		}

		#endregion

		#region controls

		private System.ComponentModel.IContainer components;
		private ContextMenuStripEx contextMenuOptions;
		private ToolStripMenuItemEx menuItem_Options_ShowGroups;
		private ToolStripSeparator menuItem_Options_Separator2;
		private ToolStripMenuItemEx menuItem_Options_ShowFlaggedMails;
		private ToolStripMenuItemEx menuItem_Options_ShowTasks;
		private ContextMenuStripEx2 menuStripContext;
		private ToolStripMenuItemEx menuItem_Context_Open;
		private ToolStripMenuItemEx menuItem_Context_SaveAs;
		private ToolStripMenuItemEx menuItem_Context_Print;
		private ToolStripMenuItemEx menuItem_Context_MarkAsCompleted;
		private ToolStripSeparator menuItem_Context_Separator2;
		private ToolStripMenuItemEx menuItem_Context_Reply;
		private ToolStripMenuItemEx menuItem_Context_Forward;
		private ToolStripMenuItemEx menuItem_Context_Forward1;
		private ToolStripMenuItemEx menuItem_Context_ForwardAsAttachment;
		private ToolStripMenuItemEx menuItem_Context_ForwardAsOriginal;
		private ToolStripSeparator menuItem_Context_Separator4;
		private ToolStripMenuItemEx menuItem_Context_SelectAll;
		private ToolStripSeparator menuItem_Context_Separator5;
		private ToolStripMenuItemEx menuItem_Context_MoveToFolder;
		private ToolStripMenuItemEx menuItem_Context_CopyToFolder;
		private ToolStripSeparator menuItem_Context_Separator6;
		private ToolStripMenuItemEx menuItem_Context_Delete;
		private ToolStripSeparator menuItem_Context_Separator7;
		private ToolStripCategorize menuItem_Context_Categorize;
		private ToolStripSeparator menuItem_Context_Separator8;
		private ToolStripMenuItemEx menuItem_Context_ShowMailHeader;
		private ToolStripMenuItemEx menuItem_Context_ShowMailSource;
		private ContextMenuStripEx2 menuStripContextNoSelectedItem;
		private ToolStripMenuItemEx menuItem_Context_NoSelectedItem_NewTask;
		private ToolStripMenuItemEx menuItem_Context_NoSelectedItem_SelectAll;
		private ControlDataGrid controlDataGrid;
		private ControlSidebarSearchTextBox controlSidebarSearch;
		private ControlToolbar controlToolbar;
		private ControlToDoQuickAdd controlTextQuickAdd;
		private BorderPanel panelBorder;
		private ToolStripMenuItemEx menuItem_Context_ExpandAll;
		private ToolStripMenuItemEx menuItem_Context_CollapseAll;
		private ToolStripSeparator menuItem_Context_Separator1;
		private ToolStripSeparator menuItem_Options_Separator3;
		private ToolStripMenuItemEx menuItem_Options_ChooseFolders;
		private ToolStripMenuItemEx menuItem_Options_ShowUpcomingBirthdays;
		private ToolStripMenuItemEx menuItem_Options_ShowUpcomingEvents;
		private ToolStripMenuItemEx menuItem_Context_ReplyAll;
		private ToolStripMenuItemEx menuItem_Options_Search;
		private ToolStripSeparator menuItem_Options_Separator1;
		private ToolStripMenuItemEx menuItem_Context_Accepted;
		private ToolStripMenuItemEx menuItem_Context_Declined;
		private ToolStripMenuItemEx menuItem_Context_Tentative;
		private ToolStripMenuItemEx menuItem_Context_Completed;
		private ToolStripMenuItemEx menuItem_Context_InProgress;
		private ToolStripSeparator menuItem_Context_Separator3;
		private Panel panelPadding;

		#endregion

    	protected override void OnThemeChanged()
    	{
    		base.OnThemeChanged();

    		// Border color and padding depend on the theme, so they are applied again here.
    		this.setPanelBorder();

    		this.mailColorFlagIconCache.Clear();
    		// Dropped so the recolored unread image is not reused with the previous theme.
    		this.recoloredUnreadImg = null;
    	}

		#region IContainerControl Members

		[Browsable(false)]
		public virtual ControlDataGrid DataGrid
		{
			// The grid that the sidebar container settings and the details manager work on.
			get { return this.controlDataGrid; }
		}

		/// <summary>
		/// This box has no grid style of its own: false lets the sidebar apply the user's grid style.
		/// </summary>
		public bool SetDataGridStyle() => false;

		#endregion

		#region ISidebarDatagridContainer Members

		/// <summary>
		/// This property and the grid properties below are pass-throughs to controlDataGrid; they
		/// are hidden from the designer and are not serialized.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DatagridMultilineLineHeight
		{
			get { return this.controlDataGrid.MultilineLineHeight; }
			set { this.controlDataGrid.MultilineLineHeight = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DatagridRowHeight
		{
			get { return this.controlDataGrid.RowHeight; }
			set { this.controlDataGrid.RowHeight = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font GroupHeaderFont
		{
			get { return this.controlDataGrid.GroupHeaderFont; }
			set { this.controlDataGrid.GroupHeaderFont = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font DatagridFont
		{
			get { return this.controlDataGrid.Font; }
			set { this.controlDataGrid.Font = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GroupHeaderHeight
		{
			get { return this.controlDataGrid.GroupHeaderHeight; }
			set { this.controlDataGrid.GroupHeaderHeight = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool UseOddItemBackColor
		{
			get { return this.controlDataGrid.UseOddItemBackColor; }
			set { this.controlDataGrid.UseOddItemBackColor = value; }
		}

		#endregion

		public ControlSidebarBoxToDo()
		{
			this.InitializeComponent();

			// Binds the categorize menu to this box as a task category group.
			this.menuItem_Context_Categorize.SetCategoryGroup(this, ItemType.Task, true);

            // Settings and server policy are read only at run time; in the designer the fields
            // keep their declared defaults.
            if (!UIUtils.DesignMode)
			{
				this.setPanelBorder();

				this.showTasks = this.menuItem_Options_ShowTasks.Checked = RenriVel.Program.Settings.GetValue<bool>("SidebarToDoShowTasks", true);
				this.showMails = this.menuItem_Options_ShowFlaggedMails.Checked = RenriVel.Program.Settings.GetValue<bool>("SidebarToDoShowMails", true);
				// The menu stays visible but can only be toggled where the server settings allow
				// editing "SidebarToDoShowTasks".
				this.menuItem_Options_ShowTasks.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarToDoShowTasks");

				this.birthdayWindowLength = RenriVel.Program.Settings.GetValue<int>("SidebarToDoBirthdayWindow", defaultwindowLength);
				// The menu entries are refreshed before the stored window length is selected among
				// them; the same order is used for events and again on a culture change.
				this.RefreshToolStripTimeValues(this.menuItem_Options_ShowUpcomingBirthdays);
				this.SetToolStripTimeValue(this.menuItem_Options_ShowUpcomingBirthdays, this.birthdayWindowLength);

				this.eventWindowLength = RenriVel.Program.Settings.GetValue<int>("SidebarToDoEventWindow", defaultwindowLength);
				this.RefreshToolStripTimeValues(this.menuItem_Options_ShowUpcomingEvents);
				this.SetToolStripTimeValue(this.menuItem_Options_ShowUpcomingEvents, this.eventWindowLength);

				this.controlDataGrid.UseGroups = RenriVel.Program.Settings.GetValue<bool>("ToDoUseGroups", true);
			}

			// Maps each item type to the balloon control that shows its details: schedule objects,
			// mail items and contacts (birthdays).
			this.toDoDetailsManager = new SidebarDetailsFormManager(this.controlDataGrid, this);

			this.toDoDetailsManager.AddFormHandler(typeof(ControlBalloonScheduleDetail), typeof(IScheduleObject));
			this.toDoDetailsManager.AddFormHandler(typeof(ControlBalloonMailDetail), typeof(MailItem));
            this.toDoDetailsManager.AddFormHandler(typeof(ControlSidebarContactBirthdayDetails), typeof(IContact));

			// Both events are static-style subscriptions that Dispose removes again, so they do
			// not keep a disposed control reachable.
			CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;

			Folder.AnyFolderPropertyChanged += this.Folder_AnyFolderPropertyChanged;

            if (!UIUtils.DesignMode)
			{
				// Turns account add and remove callbacks into Accounts_CollectionChanged calls
				// carrying the matching NotifyCollectionChangedAction.
				this.accountHelper = new AccountRepositoryHelper(Program.AccountManager,
					(a, f) => this.Accounts_CollectionChanged(this, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Add, a)),
					(a, f) => this.Accounts_CollectionChanged(this, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Remove, a)));

				// Set only after the helper exists, so Accounts_CollectionChanged can start
				// reloads from this point on.
				this.updateViews = true;

				this.setDataSourceAsync(false);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Cleared first so that account callbacks arriving during teardown do not queue a
				// new load.
				this.updateViews = false;

				// Cancels and waits for pending loads, then disposes the aggregated view before
				// the account helper is released.
				this.clearDataSource();

				this.accountHelper.Dispose();

				CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;

				Folder.AnyFolderPropertyChanged -= this.Folder_AnyFolderPropertyChanged;
			}

			if (disposing && (this.components != null))
			{
				this.toDoDetailsManager.Dispose();
				this.components.Dispose();
			}

			// The caches are disposed outside the disposing check, so this also runs when
			// Dispose(false) is called.
			foreach (var entry in this.calendarImages)
				entry.Value.Dispose();

			foreach (var entry in this.calendarDayImages)
				entry.Value.Dispose();

			foreach (var entry in this.mailColorIconCache)
				entry.Value.Dispose();

			foreach (var entry in this.mailOverlayColorIconCache)
				entry.Value.Dispose();

			foreach (var entry in this.mailColorFlagIconCache)
				entry.Value.Dispose();

			foreach (var entry in this.taskIconCache)
				entry.Value.Dispose();

			base.Dispose(disposing);
		}

		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			// Columns are rebuilt so that headers and group texts pick up the new culture, and
			// group memberships are recomputed for the new interval texts.
			this.defineGridViewColumns();
			this.DataGrid.RefreshGroupMemberships();

			this.RefreshToolStripTimeValues(this.menuItem_Options_ShowUpcomingBirthdays);
			this.SetToolStripTimeValue(this.menuItem_Options_ShowUpcomingBirthdays, this.birthdayWindowLength);

			this.RefreshToolStripTimeValues(this.menuItem_Options_ShowUpcomingEvents);
			this.SetToolStripTimeValue(this.menuItem_Options_ShowUpcomingEvents, this.eventWindowLength);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Lets the details manager follow scrolling of the grid.
			this.toDoDetailsManager.Update();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Fills the left padding strip next to the grid with the sidebar grid background,
			// unless that color is transparent. The strip starts at x = 1 when a border is
			// painted, so the border pixel is kept, and it is Padding.Left wide and as tall as the
			// grid.
			if (!CommonPaintUtils.ARGBEquals(ThemeManager.Instance.ActiveTheme.SidebarDataGridColors.Background, Color.Transparent))
			{
				using (Brush b = new SolidBrush(ThemeManager.Instance.ActiveTheme.SidebarDataGridColors.Background))
					e.Graphics.FillRectangle(b, this.PaintBorder ? 1 : 0, this.controlDataGrid.Top, this.Padding.Left, this.controlDataGrid.Height);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Images are built before the columns because the completed column's width comes from
			// bitmapCheck.Width.
			this.createImages();
			this.defineGridViewColumns();
		}

		public override void ReloadSettings()
		{
			base.ReloadSettings();

            this.controlDataGrid.UseBindingFontColorSelection = RenriVel.Program.Settings.GetValue<bool>("UseCategoryColorsForLists", false);

			RightSpine.RightSpine.ApplySettingsToSidebarDatagrid(this);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			// The flag images are reset and the check-box glyphs rebuilt at the new scale; the
			// columns are not redefined here.
			flagImgGray = flagImg = null;

			createImages();
		}

		/// <summary>
		/// Rebuilds every column between BeginUpdate and EndUpdate. The summary column's width of
		/// int.MaxValue gives it the remaining space, the fixed-width columns keep their sizes, and
		/// the sort column is set after EndUpdate.
		/// </summary>
		private void defineGridViewColumns()
		{
			this.controlDataGrid.BeginUpdate();

			this.controlDataGrid.Columns.Clear();

            this.controlDataGrid.UseBindingFontColorSelection = RenriVel.Program.Settings.GetValue<bool>("UseCategoryColorsForLists", false);
            this.controlDataGrid.BindingFontColorSelectionProperty = "PrimaryCategoryColor";

			this.imageColumn = new DataGridColumn("Image", 26) { CellSpacing = new Padding(6, 2, 2, 1), UseFixedWidth = true, UseBindingImages = true, HorizontalAlign = HorizontalAlignment.Center, ContentVerticalAlign = VerticalAlignment.Bottom };
			this.controlDataGrid.Columns.Add(imageColumn);

			this.summaryColumn = new DataGridColumn("Summary", int.MaxValue) { CellSpacing = new Padding(2, 1, 4, 1), Binding = "Summary", EditMode = EditModeType.Editable };
			this.controlDataGrid.Columns.Add(summaryColumn);

			// The due column is the grouping column; its intervals come from
			// GetGroupIntervalsForFutureLocalDate, and its group texts are interval names.
			this.dueColumn = new DataGridColumn("Due", Resources.UI.Controls.ControlSidebar_base.Date, 0) { CellSpacing = new Padding(2, 1, 2, 1), UseFixedWidth = true, Binding = "Due", GroupIntervals = DataGridGroup.GetGroupIntervalsForFutureLocalDate(), GroupTextType = DataGridGroupTextType.Intervals, UseGroups = true, UseCustomBinding = true };
			this.controlDataGrid.Columns.Add(dueColumn);

			// The width is at least 22 or the glyph width plus 7. For example, a 13-pixel glyph
			// gives max(22, 20) = 22, and a 16-pixel glyph gives 23.
			this.completedColumn = new DataGridColumn("Flag", Math.Max(22, this.bitmapCheck.Width + 7)) { CellSpacing = new Padding(2, 1, 5, 1), UseFixedWidth = true, UseBindingImages = true, Binding = "IsCompleted", ContentVerticalAlign = VerticalAlignment.Bottom, HorizontalAlign = HorizontalAlignment.Center, EditMode = EditModeType.Editable };
			this.controlDataGrid.Columns.Add(completedColumn);

			this.controlDataGrid.EndUpdate();

			this.controlDataGrid.SortColumn = this.dueColumn;
		}

		/// <summary>
		/// Draws the checked and unchecked check-box glyphs for the active theme at the control's
		/// glyph size; the completed column and its width depend on these bitmaps.
		/// </summary>
		private void createImages()
		{
			using (Graphics g = this.CreateGraphics())
			{
				var checkBoxColors = ThemeManager.Instance.GetActiveTheme(this).CheckBoxColors;
				Size size = Common.UI.Controls.Renderer.CheckBoxRenderer.GetGlyphSize(this);
				this.bitmapCheck = new Bitmap(size.Width, size.Height);

				using (Graphics cbg = Graphics.FromImage(this.bitmapCheck))
					Common.UI.Controls.Renderer.CheckBoxRenderer.DrawCheckBox(cbg, new Rectangle(Point.Empty, size), checkBoxColors, CheckBoxState.CheckedNormal);

				size = Common.UI.Controls.Renderer.CheckBoxRenderer.GetGlyphSize(this);
				this.bitmapCheckOff = new Bitmap(size.Width, size.Height);

				using (Graphics cbg = Graphics.FromImage(this.bitmapCheckOff))
					Common.UI.Controls.Renderer.CheckBoxRenderer.DrawCheckBox(cbg, new Rectangle(Point.Empty, size), checkBoxColors, CheckBoxState.UncheckedNormal);
			}
		}

		public void RefreshData()
		{
			// Starts a reload with the argument true, the same value the account-change path uses.
			this.setDataSourceAsync(true);
		}

		private void setPanelBorder()
		{
			// With a theme border, the box gets a one-pixel bottom line in the sidebar border
			// color and no inner padding. Otherwise it gets a one-pixel light line on all sides,
			// plus 6 pixels of top padding and 3 of bottom padding.
			if(ThemeManager.Instance.ActiveTheme.ShowBorderAroundRightSidebarBox)
			{
				this.panelBorder.BackColor = ThemeManager.Instance.ActiveTheme.SidebarBorder;
				this.panelBorder.Padding = new Padding(0, 0, 0, 1);
				this.panelPadding.Padding = new Padding(0);
			}
			else
			{
				this.panelBorder.BackColor = ThemeManager.Instance.ActiveTheme.LightLine;
				this.panelBorder.Padding = new Padding(1);
				this.panelPadding.Padding = new Padding(0, 6, 0, 3);
			}
		}

		private void clearDataSource()
		{
			// Cancellation comes before the wait so that pending loads can stop early and release
			// the counter.
			setDataSourceAsyncTokenSource.Cancel();

			lock (setDataSourceAsyncLock)
			{
				// Loops on the counter to handle wake-ups that happen while loads are still
				// running; it returns only when no load is in progress.
				while (setDataSourceAsyncCounter > 0)
				{
					Monitor.Wait(setDataSourceAsyncLock);
				}
			}

			if (this.todoItems != null)
			{
				this.todoItems.Dispose();
				this.todoItems = null;
			}

			// Detaches the grid from the disposed view; it is left empty until the next
			// setDataSourceAsync.
			this.controlDataGrid.SetDataSource<ITodoItem>(null);
		}
	}
}
