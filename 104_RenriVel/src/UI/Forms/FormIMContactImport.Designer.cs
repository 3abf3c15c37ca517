namespace RenriVel.UI.Forms
{
    partial class FormIMContactImport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIMContactImport));
            this.labelProfile = new RenriVel.Common.UI.Controls.LabelEx();
            this.comboAccounts = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.tableLayoutSaveCancel = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.buttonResetAll = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonImport = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.header = new RenriVel.UI.Wizard.Header();
            this.controlDataGrid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.contextMenuStrip = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_ShowProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.tableLayoutSaveCancel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // labelProfile
            // 
            resources.ApplyResources(this.labelProfile, "labelProfile");
            this.labelProfile.Name = "labelProfile";
            // 
            // comboAccounts
            // 
            resources.ApplyResources(this.comboAccounts, "comboAccounts");
            this.comboAccounts.Name = "comboAccounts";
            this.comboAccounts.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboAccounts_SelectedIndexChanged);
            this.comboAccounts.DataGrid.CellNeedText += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.comboAccounts_CellNeedText);
            // 
            // tableLayoutSaveCancel
            // 
            resources.ApplyResources(this.tableLayoutSaveCancel, "tableLayoutSaveCancel");
            this.tableLayoutSaveCancel.Controls.Add(this.buttonResetAll, 0, 0);
            this.tableLayoutSaveCancel.Controls.Add(this.buttonImport, 1, 0);
            this.tableLayoutSaveCancel.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutSaveCancel.Name = "tableLayoutSaveCancel";
            // 
            // buttonResetAll
            // 
            resources.ApplyResources(this.buttonResetAll, "buttonResetAll");
            this.buttonResetAll.Name = "buttonResetAll";
            this.buttonResetAll.Click += new System.EventHandler(this.buttonResetAll_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelProfile, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboAccounts, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // header
            // 
            resources.ApplyResources(this.header, "header");
            this.header.CausesValidation = false;
            this.header.Name = "header";
            // 
            // controlDataGrid
            // 
            this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            this.controlDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.controlDataGrid.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
            this.controlDataGrid.EditableMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.All;
            this.controlDataGrid.FullRowSelect = true;
            this.controlDataGrid.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
            this.controlDataGrid.Name = "controlDataGrid";
            this.controlDataGrid.NeedMasterDetailDataSource += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedMasterDetailDataSourceEventArgs>(this.controlDataGrid_NeedMasterDetailDataSource);
            this.controlDataGrid.CellNeedForegroundColor += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs>(this.controlDataGrid_CellNeedForegroundColor);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ShowProfile});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // menuItem_Context_ShowProfile
            // 
            this.menuItem_Context_ShowProfile.Name = "menuItem_Context_ShowProfile";
            resources.ApplyResources(this.menuItem_Context_ShowProfile, "menuItem_Context_ShowProfile");
            this.menuItem_Context_ShowProfile.Click += new System.EventHandler(this.contextMenuShowProfile_Click);
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.controlDataGrid, 0, 1);
            this.tableLayoutPanelEx1.Controls.Add(this.tableLayoutSaveCancel, 0, 2);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // FormIMContactImport
            // 
            this.AcceptButton = this.buttonImport;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanelEx1);
            this.Controls.Add(this.header);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormIMContactImport";
            this.ShowInTaskbar = false;
            this.tableLayoutSaveCancel.ResumeLayout(false);
            this.tableLayoutSaveCancel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private RenriVel.Common.UI.Controls.LabelEx labelProfile;
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboAccounts;
        private RenriVel.UI.Wizard.Header header;
        private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGrid;
        private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutSaveCancel;
        private RenriVel.Common.UI.Controls.ControlButton buttonImport;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private RenriVel.Common.UI.Controls.ControlButton buttonResetAll;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ShowProfile;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
    }
}
