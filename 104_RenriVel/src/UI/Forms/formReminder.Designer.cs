namespace RenriVel.UI.Forms
{
	partial class formReminder
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.menuStripContext = new global::RenriVel.Common.UI.Controls.ContextMenuStripEx(components);
            this.menuItem_SortAscending = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_SortDescending = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_SortSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_SortDue = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_SortSubject = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(global::RenriVel.UI.Forms.formReminder));
            this.dataGridItems = new global::RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.stripButton_SnoozeAll = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Dismiss = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.timerRefresh = new System.Windows.Forms.Timer(components);
            this.stripButton_Snooze = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_MarkAsCompleted = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.realPosition1 = new global::RenriVel.RestoreState.RealPosition(this.components);
            this.menuStripContext.SuspendLayout();
            this.toolStrip_Center.SuspendLayout();
            this.panel_Content.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStripContext
            // 
            this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_SortAscending,
            this.menuItem_SortDescending,
            this.menuItem_SortSeparator,
            this.menuItem_SortDue,
            this.menuItem_SortSubject});
            this.menuStripContext.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContext, "menuStripContext");
            this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // menuItem_SortAscending
            // 
            this.menuItem_SortAscending.Name = "menuItem_SortAscending";
            resources.ApplyResources(this.menuItem_SortAscending, "menuItem_SortAscending");
            this.menuItem_SortAscending.Click += new System.EventHandler(this.menuItem_SortAscending_Click);
            // 
            // menuItem_SortDescending
            // 
            this.menuItem_SortDescending.Name = "menuItem_SortDescending";
            resources.ApplyResources(this.menuItem_SortDescending, "menuItem_SortDescending");
            this.menuItem_SortDescending.Click += new System.EventHandler(this.menuItem_SortDescending_Click);
            // 
            // menuItem_SortSeparator
            // 
            this.menuItem_SortSeparator.Name = "menuItem_SortSeparator";
            resources.ApplyResources(this.menuItem_SortSeparator, "menuItem_SortSeparator");
            // 
            // menuItem_SortDue
            // 
            this.menuItem_SortDue.Name = "menuItem_SortDue";
            resources.ApplyResources(this.menuItem_SortDue, "menuItem_SortDue");
            this.menuItem_SortDue.Click += new System.EventHandler(this.menuItem_SortDue_Click);
            // 
            // menuItem_SortSubject
            // 
            this.menuItem_SortSubject.Name = "menuItem_SortSubject";
            resources.ApplyResources(this.menuItem_SortSubject, "menuItem_SortSubject");
            this.menuItem_SortSubject.Click += new System.EventHandler(this.menuItem_SortSubject_Click);
            // 
            // stripButton_ActionButton
            // 
            resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
            this.stripButton_ActionButton.Click += new System.EventHandler(this.stripButton_DismissAll_Click);
            // 
            // toolStrip_Center
            // 
            this.toolStrip_Center.Controls.Add(this.stripButton_Dismiss);
            this.toolStrip_Center.Controls.Add(this.stripButton_SnoozeAll);
            this.toolStrip_Center.Controls.Add(this.stripButton_Snooze);
            this.toolStrip_Center.Controls.Add(this.stripButton_MarkAsCompleted);
            this.toolStrip_Center.Items.Add(this.stripButton_Dismiss);
            this.toolStrip_Center.Items.Add(this.stripButton_SnoozeAll);
            this.toolStrip_Center.Items.Add(this.stripButton_Snooze);
            this.toolStrip_Center.Items.Add(this.stripButton_MarkAsCompleted);
            this.toolStrip_Center.ItemsWithoutTextPadding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
            // 
            // panel_Content
            // 
            this.panel_Content.Controls.Add(this.dataGridItems);
            resources.ApplyResources(this.panel_Content, "panel_Content");
            // 
            // dataGridItems
            // 
            this.dataGridItems.AllowRowSwipe = true;
            this.dataGridItems.AutomaticallyResizeColumnsToFit = true;
            this.dataGridItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dataGridItems.ContentTooltipMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            resources.ApplyResources(this.dataGridItems, "dataGridItems");
            this.dataGridItems.MultiLine = true;
            this.dataGridItems.MultilineLineHeight = 26;
            this.dataGridItems.MultiSelect = true;
            this.dataGridItems.Name = "dataGridItems";
            this.dataGridItems.ScrollDownWithNewItems = true;
            this.dataGridItems.ShowColumnHeader = false;
            this.dataGridItems.UseSorting = true;
            this.dataGridItems.DrawCell += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DrawDataGridCellEventArgs>(this.dataGridItems_DrawCell);
            this.dataGridItems.SelectedIndicesChanged += new System.EventHandler<System.EventArgs>(this.dataGridItems_SelectedIndicesChanged);
            this.dataGridItems.SortChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridSortChangedEventArgs>(this.dataGridItems_SortChanged);
            this.dataGridItems.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.dataGridItems_CellDoubleClicked);
            this.dataGridItems.CellNeedText += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.dataGridItems_CellNeedText);
            this.dataGridItems.RefreshMultilineContentPosition += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs>(this.dataGridItems_RefreshMultilineContentPosition);
            this.dataGridItems.CellNeedFont += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedFontEventArgs>(this.dataGridItems_CellNeedFont);
            this.dataGridItems.CellNeedWidth += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs>(this.dataGridItems_CellNeedWidth);
            this.dataGridItems.RowSwipeStart += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRowSwipeEventArgs>(this.dataGridItems_RowSwipeStart);
            this.dataGridItems.RowSwipeActionPerformed += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRowSwipeActionEventArgs>(this.dataGridItems_RowSwipeActionPerformed);

            this.dataGridItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridItems_KeyDown);
            this.dataGridItems.ContextMenuStrip = this.menuStripContext;
            // 
            // stripButton_SnoozeAll
            // 
            resources.ApplyResources(this.stripButton_SnoozeAll, "stripButton_SnoozeAll");
            this.stripButton_SnoozeAll.Name = "stripButton_SnoozeAll";
            this.stripButton_SnoozeAll.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_Snooze_DropDownOpening);
            this.stripButton_SnoozeAll.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.stripButton_SnoozeAll_DropDownItemClicked);
            this.stripButton_SnoozeAll.Click += new System.EventHandler(this.stripButton_SnoozeAll_Click);
            // 
            // stripButton_Dismiss
            // 
            resources.ApplyResources(this.stripButton_Dismiss, "stripButton_Dismiss");
            this.stripButton_Dismiss.Name = "stripButton_Dismiss";
            this.stripButton_Dismiss.Click += new System.EventHandler(this.stripButton_Dismiss_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // stripButton_Snooze
            // 
            resources.ApplyResources(this.stripButton_Snooze, "stripButton_Snooze");
            this.stripButton_Snooze.Name = "stripButton_Snooze";
            this.stripButton_Snooze.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_Snooze_DropDownOpening);
            this.stripButton_Snooze.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.stripButton_Snooze_DropDownItemClicked);
            this.stripButton_Snooze.Click += new System.EventHandler(this.stripButton_Snooze_Click);
            // 
            // stripButton_MarkAsCompleted
            // 
            resources.ApplyResources(this.stripButton_MarkAsCompleted, "stripButton_MarkAsCompleted");
            this.stripButton_MarkAsCompleted.Name = "stripButton_MarkAsCompleted";
            this.stripButton_MarkAsCompleted.Click += new System.EventHandler(this.stripButton_MarkAsCompleted_Click);
            // 
            // realPosition1
            // 
            this.realPosition1.Parent = this;
            // 
            // formReminder
            // 
            resources.ApplyResources(this, "$this");
            this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            this.MaximizeBox = false;
            this.Name = nameof(formReminder);
            this.realPosition1.SetRestoreLocation(this, true);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formReminder_FormClosing);
            this.toolStrip_Center.ResumeLayout(false);
            this.toolStrip_Center.PerformLayout();
            this.panel_Content.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.menuStripContext.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        #endregion
    }
}
