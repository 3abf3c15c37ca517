#pragma warning disable CS8618
namespace RenriVel.UI.Controls
{
	using RenriVel.Common.UI.Controls;
	using RenriVel.Common.UI.Controls.ControlDataGrid;
	using RenriVel.Storage.Application;

	public class controlItemList : AutomationViewUserControl
	{
		private System.ComponentModel.IContainer components;
        protected ContextMenuStripEx menuColumns;
        protected ToolStripMenuItemEx menuItem_Context_ColumnsConfiguration;
        protected ControlDataGrid controlDataGrid;
        protected ControlWaiting controlWaiting1;
        protected System.Windows.Forms.Timer timerCreateView;
        protected ToolStripMenuItemEx menuItem_Context_ShowInGroups;
        protected ToolStripMenuItemEx menuItem_Context_CustomizeCurrentView;
        protected ToolStripMenuItemEx menuItem_Context_ApplyColumnConfigurationOtherFolders;
        protected ToolStripMenuItemEx menuItem_Context_Filter;
        protected System.Windows.Forms.ToolStripSeparator separator_Context_Sort;
        protected ToolStripMenuItemEx menuItem_Context_Sort;
        protected ToolStripMenuItemEx menuItem_Context_Select;

        #region [.editable elements.]

        private bool editable = true;

		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(true)]
		public new bool Editable
		{
			get {
				return editable;
			}
			set {
				editable = value;

				if (!controlDataGrid.MultiLine)
					controlDataGrid.EditableMode = value ? ControlDataGrid.EditableModeType.All : ControlDataGrid.EditableModeType.Nothing;
			}
		}

		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(false)]
		public bool MultilineEditable { get; set; }

		#endregion

		protected controlItemList()
		{
			InitializeComponent();

			menuItem_Context_ColumnsConfiguration.Text = Resources.UI.Controls_base.ColumnsConfiguration;
			menuItem_Context_ShowInGroups.Text = Resources.UI.Controls_base.ShowInGroups;
			menuItem_Context_CustomizeCurrentView.Text = Resources.UI.Controls_base.CustomizeCurrentView;
			menuItem_Context_ApplyColumnConfigurationOtherFolders.Text = Resources.UI.Controls_base.ApplyColumnConfiguration;
			menuItem_Context_Sort.Text = Resources.UI.Controls_base.Sort;
			menuItem_Context_Select.Text = Resources.UI.Controls_base.EnterSelectModeInDataGridHeaderContextMenu;
			menuItem_Context_Filter.Text = Resources.UI.Controls_base.Filter;

			controlDataGrid.NoItemsImage = ItemType switch {
				ItemType.Contact => Properties.Resources.empty_folder_contacts,
				ItemType.Mail => Properties.Resources.empty_folder_mail,
				ItemType.Chat => Properties.Resources.empty_folder_chat,
				ItemType.Event => Properties.Resources.empty_folder_calendar,
				ItemType.Note => Properties.Resources.empty_folder_notes,
				ItemType.IndexedAttachment => Properties.Resources.empty_folder_attachments,
				ItemType.Task => Properties.Resources.empty_folder_tasks,
				_ => Properties.Resources.empty_folder
			};

			if (!UIUtils.DesignMode)
				Utils.CultureChanger.Instance.CultureChanged += Application_CultureChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !UIUtils.DesignMode)
				Utils.CultureChanger.Instance.CultureChanged -= Application_CultureChanged;

			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		protected virtual void Application_CultureChanged(object? sender, EventArgs e)
		{
			menuItem_Context_ColumnsConfiguration.Text = Resources.UI.Controls_base.ColumnsConfiguration;
			menuItem_Context_ShowInGroups.Text = Resources.UI.Controls_base.ShowInGroups;
			menuItem_Context_CustomizeCurrentView.Text = Resources.UI.Controls_base.CustomizeCurrentView;
			menuItem_Context_ApplyColumnConfigurationOtherFolders.Text = Resources.UI.Controls_base.ApplyColumnConfiguration;
			menuItem_Context_Sort.Text = Resources.UI.Controls_base.Sort;
			menuItem_Context_Filter.Text = Resources.UI.Controls_base.Filter;
		}

		public virtual ItemType ItemType
		{
			get { return ItemType.None; }
		}

		#region [.ui.]

		protected virtual void controlDataGrid_CellNeedWidth(System.Object sender, DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
		{
		}

		protected virtual void ControlDataGrid_NeedStringCompare(System.Object sender, DataGridNeedStringCompare e)
		{
		}

		protected virtual void contextMenu_ShowInGroups_Click(System.Object sender, System.EventArgs e)
		{
		}

		protected virtual void menuColumns_Opening(System.Object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		protected virtual void controlDataGrid_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		protected virtual void controlDataGrid_CellDoubleClicked(System.Object sender, DataGridCellClickedEventArgs e)
		{
		}

		protected virtual void controlDataGrid_ItemDrag(System.Object sender, DataGridItemDragEventArgs e)
		{
		}

		protected virtual void controlDataGrid_RefreshMultilineContentPosition(System.Object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
		}

		protected virtual void controlDataGrid_NeedMasterDetailDataSource(System.Object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
		{
		}

		protected virtual void controlDataGrid_SetPropertyError(System.Object sender, DataGridSetPropertyErrorHandlerEventArgs e)
		{
		}

		protected virtual void controlDataGrid_CellNeedToolTip(System.Object sender, DataGridNeedToolTipEventArgs e)
		{
		}

		protected virtual void controlDataGrid_NeedGroupKeys(System.Object Sender, DataGridNeedGroupKeysEventArgs e)
		{
		}

		protected virtual void controlDataGrid_CreatingCustomEditControl(System.Object sender, DataGridCellCreatingCustomEditControlEventArgs e)
		{
		}

		protected virtual void comboBoxCategory_SelectionChanged(object? sender, EventArgs e)
		{
		}

		protected virtual void controlDataGrid_CustomEditControlNeedValue(System.Object sender, DataGridCellCustomEditControlNeedValueEventArgs e)
		{
		}

		protected virtual void controlDataGrid_SavingCustomEditControlValue(System.Object sender, DataGridCellSavingCustomEditControlValueEventArgs e)
		{
	}

		protected virtual void controlDataGrid_MultilineContextMenuOpening(System.Object sender, DataGridMultilineContextMenuOpeningEventArgs e)
		{
		}

		protected virtual void ControlDataGrid_CellNeedImage(System.Object sender, DataGridCellNeedValueEventArgs e)
		{
		}

		protected virtual void menuItem_Context_Select_Click(object? sender, EventArgs e)
		{
		}

		protected virtual void columnsToolStripMenuItem_Click(object? sender, EventArgs e)
		{
		}

		protected virtual void customizeCurrentViewToolStripMenuItem_Click(object? sender, EventArgs e)
		{
		}

		protected virtual void contextMenu_ApplyColumnConfigurationOtherFolders_Click(object? sender, EventArgs e)
		{
		}

		protected virtual void timerCreateView_Tick(object? sender, EventArgs e)
		{
		}

		#endregion

		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuColumns = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_ColumnsConfiguration = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowInGroups = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CustomizeCurrentView = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ApplyColumnConfigurationOtherFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Filter = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.separator_Context_Sort = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Sort = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.timerCreateView = new System.Windows.Forms.Timer(this.components);
            this.controlWaiting1 = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.controlDataGrid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.menuItem_Context_Select = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuColumns
            // 
            this.menuColumns.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ColumnsConfiguration,
            this.menuItem_Context_ShowInGroups,
            this.menuItem_Context_CustomizeCurrentView,
            this.menuItem_Context_ApplyColumnConfigurationOtherFolders,
            this.menuItem_Context_Select,
            this.separator_Context_Sort,
            this.menuItem_Context_Sort,
            this.menuItem_Context_Filter});
            this.menuColumns.Name = "contextMenuStrip1";
            this.menuColumns.Size = new System.Drawing.Size(334, 149);
            this.menuColumns.Opening += new System.ComponentModel.CancelEventHandler(this.menuColumns_Opening);
            // 
            // menuItem_Context_ColumnsConfiguration
            // 
            this.menuItem_Context_ColumnsConfiguration.Name = "menuItem_Context_ColumnsConfiguration";
            this.menuItem_Context_ColumnsConfiguration.Size = new System.Drawing.Size(333, 22);
            this.menuItem_Context_ColumnsConfiguration.Click += new System.EventHandler(this.columnsToolStripMenuItem_Click);
            // 
            // menuItem_Context_ShowInGroups
            // 
            this.menuItem_Context_ShowInGroups.Checked = true;
            this.menuItem_Context_ShowInGroups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuItem_Context_ShowInGroups.Name = "menuItem_Context_ShowInGroups";
            this.menuItem_Context_ShowInGroups.Size = new System.Drawing.Size(333, 22);
            this.menuItem_Context_ShowInGroups.Text = "Show in &Groups";
            this.menuItem_Context_ShowInGroups.Click += new System.EventHandler(this.contextMenu_ShowInGroups_Click);
            // 
            // menuItem_Context_CustomizeCurrentView
            // 
            this.menuItem_Context_CustomizeCurrentView.Name = "menuItem_Context_CustomizeCurrentView";
            this.menuItem_Context_CustomizeCurrentView.Size = new System.Drawing.Size(333, 22);
            this.menuItem_Context_CustomizeCurrentView.Text = "&Customize Current View…";
            this.menuItem_Context_CustomizeCurrentView.Click += new System.EventHandler(this.customizeCurrentViewToolStripMenuItem_Click);
            // 
            // menuItem_Context_ApplyColumnConfigurationOtherFolders
            // 
            this.menuItem_Context_ApplyColumnConfigurationOtherFolders.Name = "menuItem_Context_ApplyColumnConfigurationOtherFolders";
            this.menuItem_Context_ApplyColumnConfigurationOtherFolders.Size = new System.Drawing.Size(333, 22);
            this.menuItem_Context_ApplyColumnConfigurationOtherFolders.Text = "&Apply Column Configuration to Other Folder(s)…";
            this.menuItem_Context_ApplyColumnConfigurationOtherFolders.Click += new System.EventHandler(this.contextMenu_ApplyColumnConfigurationOtherFolders_Click);
            // 
            // menuItem_Context_Filter
            // 
            this.menuItem_Context_Filter.DropDownItems.Add(new RenriVel.Common.UI.Controls.ToolStripMenuItemEx("-"));
            this.menuItem_Context_Filter.Name = "menuItem_Context_Filter";
            this.menuItem_Context_Filter.Size = new System.Drawing.Size(333, 22);
            this.menuItem_Context_Filter.Text = "Filter";
            // 
            // separator_Context_Sort
            // 
            this.separator_Context_Sort.Name = "separator_Context_Sort";
            this.separator_Context_Sort.Size = new System.Drawing.Size(330, 6);
            // 
            // menuItem_Context_Sort
            // 
            this.menuItem_Context_Sort.Name = "menuItem_Context_Sort";
            this.menuItem_Context_Sort.Size = new System.Drawing.Size(333, 22);
            this.menuItem_Context_Sort.Text = "&Sort";
            // 
            // timerCreateView
            // 
            this.timerCreateView.Interval = 1000;
            this.timerCreateView.Tick += new System.EventHandler(this.timerCreateView_Tick);
            // 
            // controlWaiting1
            // 
            this.controlWaiting1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlWaiting1.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
            this.controlWaiting1.Location = new System.Drawing.Point(0, 0);
            this.controlWaiting1.Name = "controlWaiting1";
            this.controlWaiting1.ShowInAutomationContentView = false;
            this.controlWaiting1.Size = new System.Drawing.Size(200, 514);
            this.controlWaiting1.TabIndex = 4;
            this.controlWaiting1.TabStop = false;
            this.controlWaiting1.Visible = false;
            // 
            // controlDataGrid
            // 
            this.controlDataGrid.AllowRoundedCorners = false;
            this.controlDataGrid.AllowRowSwipe = true;
            this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            this.controlDataGrid.CacheVisibleItems = true;
            this.controlDataGrid.ColumnHeaderContextMenuStrip = this.menuColumns;
            this.controlDataGrid.ContentTooltipMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.Always;
            this.controlDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlDataGrid.Location = new System.Drawing.Point(0, 0);
            this.controlDataGrid.Margin = new System.Windows.Forms.Padding(51, 22, 51, 22);
            this.controlDataGrid.MultiSelect = true;
            this.controlDataGrid.Name = "controlDataGrid";
            this.controlDataGrid.NoItemsText = "There are no items to show.";
            this.controlDataGrid.OddItemBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.controlDataGrid.ScrollDownWithNewItems = true;
            this.controlDataGrid.ShowGridInMultilineMode = false;
            this.controlDataGrid.Size = new System.Drawing.Size(200, 514);
            this.controlDataGrid.TabIndex = 3;
            this.controlDataGrid.UseGroups = true;
            this.controlDataGrid.UseLetterLookup = true;
            this.controlDataGrid.UseSorting = true;
            this.controlDataGrid.UseVirtualModeForAccessibility = true;
            this.controlDataGrid.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellDoubleClicked);
            this.controlDataGrid.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.controlDataGrid_ItemDrag);
            this.controlDataGrid.RefreshMultilineContentPosition += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs>(this.controlDataGrid_RefreshMultilineContentPosition);
            this.controlDataGrid.NeedMasterDetailDataSource += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedMasterDetailDataSourceEventArgs>(this.controlDataGrid_NeedMasterDetailDataSource);
            this.controlDataGrid.SetPropertyError += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridSetPropertyErrorHandlerEventArgs>(this.controlDataGrid_SetPropertyError);
            this.controlDataGrid.NeedGroupKeys += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedGroupKeysEventArgs>(this.controlDataGrid_NeedGroupKeys);
            this.controlDataGrid.MultilineContextMenuOpening += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridMultilineContextMenuOpeningEventArgs>(this.controlDataGrid_MultilineContextMenuOpening);
            this.controlDataGrid.CellNeedToolTip += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedToolTipEventArgs>(this.controlDataGrid_CellNeedToolTip);
            this.controlDataGrid.CreatingCustomEditControl += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellCreatingCustomEditControlEventArgs>(this.controlDataGrid_CreatingCustomEditControl);
            this.controlDataGrid.SavingCustomEditControlValue += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellSavingCustomEditControlValueEventArgs>(this.controlDataGrid_SavingCustomEditControlValue);
            this.controlDataGrid.CustomEditControlNeedValue += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellCustomEditControlNeedValueEventArgs>(this.controlDataGrid_CustomEditControlNeedValue);
            this.controlDataGrid.CellNeedWidth += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs>(this.controlDataGrid_CellNeedWidth);
            this.controlDataGrid.NeedStringCompare += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedStringCompare>(this.ControlDataGrid_NeedStringCompare);
            this.controlDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlDataGrid_KeyDown);
            this.controlDataGrid.CellNeedImage += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.ControlDataGrid_CellNeedImage);
            // 
            // menuItem_Context_Select
            // 
            this.menuItem_Context_Select.Name = "menuItem_Context_Select";
            this.menuItem_Context_Select.Size = new System.Drawing.Size(333, 22);
            this.menuItem_Context_Select.Text = "Select";
            this.menuItem_Context_Select.Click += new System.EventHandler(this.menuItem_Context_Select_Click);
            // 
            // controlItemList
            // 
            this.Controls.Add(this.controlWaiting1);
            this.Controls.Add(this.controlDataGrid);
            this.Name = "controlItemList";
            this.Size = new System.Drawing.Size(200, 514);
            this.menuColumns.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
#pragma warning restore CS8618
