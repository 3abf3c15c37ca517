namespace RenriVel.UI.Forms
{
    partial class formApplyRule
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(formApplyRule));
            this.stripButton_SelectAll = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton();
            this.stripButton_UnselectAll = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton();
            this.labelFolder = new RenriVel.Common.UI.Controls.LabelEx();
            this.textFolder = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.checkIncludeSubfolders = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.buttonSelectFolder = new RenriVel.Common.UI.Controls.ControlButton();
            this.dataGridRules = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.stripButtonAccounts = new RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonRulesAccounts();
            this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.realPosition = new RenriVel.RestoreState.RealPosition(this.components);
            this.toolStrip_Center.SuspendLayout();
            this.panel_Content.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // stripButton_ActionButton
            // 
            resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
            this.stripButton_ActionButton.Click += new System.EventHandler(this.stripButton_Action_Click);
            // 
            // toolStrip_Center
            // 
            this.toolStrip_Center.Controls.Add(this.stripButton_SelectAll);
            this.toolStrip_Center.Controls.Add(this.stripButton_UnselectAll);
            this.toolStrip_Center.Items.Add(this.stripButton_SelectAll);
            this.toolStrip_Center.Items.Add(this.stripButton_UnselectAll);
            this.toolStrip_Center.ItemsWithoutTextPadding = new System.Windows.Forms.Padding(5);
            resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
            // 
            // panel_Content
            // 
            resources.ApplyResources(this.panel_Content, "panel_Content");
            this.panel_Content.Controls.Add(this.controlWaiting);
            this.panel_Content.Controls.Add(this.tableLayoutPanel1);
            // 
            // stripButtonAccounts
            // 
            this.toolStrip_Center.Controls.Add(this.stripButtonAccounts);
            this.stripButtonAccounts.AlignmentKey = "left";
            this.toolStrip_Center.Items.Add(this.stripButtonAccounts);
            this.toolStrip_Center.Controls.SetChildIndex(this.stripButtonAccounts, 0);
            // 
            // stripButton_SelectAll
            // 
            resources.ApplyResources(this.stripButton_SelectAll, "stripButton_SelectAll");
            this.stripButton_SelectAll.Name = "stripButton_SelectAll";
            this.stripButton_SelectAll.Click += new System.EventHandler(this.stripButton_SelectAll_Click);
            // 
            // stripButton_UnselectAll
            // 
            resources.ApplyResources(this.stripButton_UnselectAll, "stripButton_UnselectAll");
            this.stripButton_UnselectAll.Name = "stripButton_UnselectAll";
            this.stripButton_UnselectAll.Click += new System.EventHandler(this.stripButton_UnselectAll_Click);
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.Name = "labelFolder";
            // 
            // textFolder
            // 
            resources.ApplyResources(this.textFolder, "textFolder");
            this.textFolder.Name = "textFolder";
            this.textFolder.ReadOnly = true;
            // 
            // checkIncludeSubfolders
            // 
            resources.ApplyResources(this.checkIncludeSubfolders, "checkIncludeSubfolders");
            this.checkIncludeSubfolders.Name = "checkIncludeSubfolders";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelFolder, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textFolder, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonSelectFolder, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.checkIncludeSubfolders, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.dataGridRules, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonSelectFolder
            // 
            resources.ApplyResources(this.buttonSelectFolder, "buttonSelectFolder");
            this.buttonSelectFolder.Name = "buttonSelectFolder";
            this.buttonSelectFolder.Click += new System.EventHandler(this.btSelectFolder_Click);
            // 
            // dataGridRules
            // 
            this.dataGridRules.AutomaticallyResizeColumnsToFit = true;
            this.dataGridRules.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.dataGridRules, 3);
            resources.ApplyResources(this.dataGridRules, "dataGridRules");
            this.dataGridRules.EditableMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.All;
            this.dataGridRules.FullRowSelect = true;
            this.dataGridRules.Name = "dataGridRules";
            // 
            // stripButtonAccounts
            // 
            this.stripButtonAccounts.AllowImageInvert = false;
            resources.ApplyResources(this.stripButtonAccounts, "stripButtonAccounts");
            this.stripButtonAccounts.Name = "stripButtonAccounts";
            this.stripButtonAccounts.NoAccountImage = null;
            // 
            // controlWaiting
            // 
            resources.ApplyResources(this.controlWaiting, "controlWaiting");
            this.controlWaiting.Name = "controlWaiting";
            this.controlWaiting.ShowInAutomationContentView = false;
            this.controlWaiting.TabStop = false;
            // 
            // realPosition
            // 
            this.realPosition.Parent = this;
            this.realPosition.SettingsPath = "formApplyRuleManager";
            // 
            // formApplyRule
            // 
            resources.ApplyResources(this, "$this");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formApplyRule";
            this.realPosition.SetRestoreLocation(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolStrip_Center.ResumeLayout(false);
            this.toolStrip_Center.PerformLayout();
            this.panel_Content.ResumeLayout(false);
            this.panel_Content.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private RenriVel.Common.UI.Controls.LabelEx labelFolder;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textFolder;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox checkIncludeSubfolders;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private RenriVel.Common.UI.Controls.ControlButton buttonSelectFolder;
        private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGridRules;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_SelectAll;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_UnselectAll;
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonRulesAccounts stripButtonAccounts;
        private RenriVel.Common.UI.Controls.ControlWaiting controlWaiting;
        private RenriVel.RestoreState.RealPosition realPosition;
    }
}
