namespace RenriVel.UI.Controls.MainViewControls
{
    partial class ControlMainViewTask
    {
        /// <summary> Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewTask));
            this.controlTasks1 = new RenriVel.UI.Controls.Tasks.controlTasks();
            this.controlTaskDetail = new RenriVel.UI.Controls.Tasks.ControlTaskDetail();
            this.splitter_Task = new RenriVel.Common.UI.Controls.SplitterEx.SlimSplitter();
            this.tableLayoutPanel_Left = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.filterAndFolderHeader = new RenriVel.UI.Controls.ControlFilterAndFolderHeader();
            this.stripButton_Filter_All = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton();
            this.stripButton_Filter_Upcoming = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton();
            this.stripButton_Filter_Completed = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton();
            this.stripButton_Filter_OnHold = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton();
            this.tableLayoutPanel_Left.SuspendLayout();
            this.filterAndFolderHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlTasks1
            // 
            this.controlTasks1.AllowDrop = true;
            this.controlTasks1.AutomaticallyResizeColumnsToFit = true;
            this.controlTasks1.BoundTaskDetail = this.controlTaskDetail;
            resources.ApplyResources(this.controlTasks1, "controlTasks1");
            this.controlTasks1.Editable = true;
            this.controlTasks1.FirstColumn = null;
            this.controlTasks1.FullRowSelect = false;
            this.controlTasks1.GridRowHeight = 19;
            this.controlTasks1.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.RowsAndColumns;
            this.controlTasks1.HandleShortcuts = false;
            this.controlTasks1.HighLightedFontStyle = RenriVel.UI.FontStyleEx.Italic;
            this.controlTasks1.HighlightQuery = null;
            this.controlTasks1.Name = "controlTasks1";
            this.controlTasks1.RestoreLastSelectedItem = true;
            this.controlTasks1.ShowInAutomationControlView = false;
            this.controlTasks1.SubItemsContextMenuStrip = null;
            this.controlTasks1.ViewType = RenriVel.UI.Controls.Tasks.controlTasks.TaskViewType.ListWithDetail;
            this.controlTasks1.ItemsCountChanged += new System.EventHandler<RenriVel.UI.ItemsCountChangedEventArgs>(this.controlTasks1_ItemsCountChanged);
            this.controlTasks1.SelectedItemsChanged += new System.EventHandler<System.EventArgs>(this.controlTasks1_SelectedItemsChanged);
            // 
            // controlTaskDetail
            // 
            resources.ApplyResources(this.controlTaskDetail, "controlTaskDetail");
            this.controlTaskDetail.Name = "controlTaskDetail";
            // 
            // splitter_Task
            // 
            resources.ApplyResources(this.splitter_Task, "splitter_Task");
            this.splitter_Task.Name = "splitter_Task";
            this.splitter_Task.TabStop = false;
            this.splitter_Task.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(this.splitter_Task_SplitterMoving);
            this.splitter_Task.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_Task_SplitterMoved);
            this.splitter_Task.Paint += new System.Windows.Forms.PaintEventHandler(this.splitter_Task_Paint);
            // 
            // tableLayoutPanel_Left
            // 
            resources.ApplyResources(this.tableLayoutPanel_Left, "tableLayoutPanel_Left");
            this.tableLayoutPanel_Left.Controls.Add(this.controlTasks1, 0, 1);
            this.tableLayoutPanel_Left.Controls.Add(this.filterAndFolderHeader, 0, 0);
            this.tableLayoutPanel_Left.Name = "tableLayoutPanel_Left";
            // 
            // filterAndFolderHeader
            // 
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_All);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_Upcoming);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_Completed);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_OnHold);
            resources.ApplyResources(this.filterAndFolderHeader, "filterAndFolderHeader");
            this.filterAndFolderHeader.Name = "filterAndFolderHeader";
            // 
            // stripButton_Filter_All
            // 
            this.stripButton_Filter_All.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Filter_All, "stripButton_Filter_All");
            this.stripButton_Filter_All.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_All.Name = "stripButton_Filter_All";
            this.stripButton_Filter_All.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            // 
            // stripButton_Filter_Upcoming
            // 
            this.stripButton_Filter_Upcoming.AllowRoundedCorners = false;
            this.stripButton_Filter_Upcoming.Checked = true;
            resources.ApplyResources(this.stripButton_Filter_Upcoming, "stripButton_Filter_Upcoming");
            this.stripButton_Filter_Upcoming.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_Upcoming.Name = "stripButton_Filter_Upcoming";
            this.stripButton_Filter_Upcoming.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            // 
            // stripButton_Filter_Completed
            // 
            this.stripButton_Filter_Completed.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Filter_Completed, "stripButton_Filter_Completed");
            this.stripButton_Filter_Completed.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_Completed.Name = "stripButton_Filter_Completed";
            this.stripButton_Filter_Completed.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            // 
            // stripButton_Filter_OnHold
            // 
            this.stripButton_Filter_OnHold.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Filter_OnHold, "stripButton_Filter_OnHold");
            this.stripButton_Filter_OnHold.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_OnHold.Name = "stripButton_Filter_OnHold";
            this.stripButton_Filter_OnHold.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            // 
            // ControlMainViewTask
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.controlTaskDetail);
            this.Controls.Add(this.splitter_Task);
            this.Controls.Add(this.tableLayoutPanel_Left);
            this.Name = "ControlMainViewTask";
            this.tableLayoutPanel_Left.ResumeLayout(false);
            this.filterAndFolderHeader.ResumeLayout(false);
            this.filterAndFolderHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private Tasks.controlTasks controlTasks1;
        private Common.UI.Controls.SplitterEx.SlimSplitter splitter_Task;
        private Tasks.ControlTaskDetail controlTaskDetail;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_Left;
        private ControlFilterAndFolderHeader filterAndFolderHeader;
        private ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Filter_All;
        private ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Filter_Upcoming;
        private ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Filter_Completed;
        private ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Filter_OnHold;
    }
}
