namespace RenriVel.UI.Forms
{
    partial class formNewFolder
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formNewFolder));
            this.labelName = new RenriVel.Common.UI.Controls.LabelEx();
            this.textName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.labelSelectPlace = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelFolderContains = new RenriVel.Common.UI.Controls.LabelEx();
            this.comboType = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.labelCalendarColor = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutPanel = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.colorPresetSelector = new RenriVel.UI.Controls.ColorPresetSelector();
            this.controlFolders1 = new RenriVel.UI.Controls.Folders.controlFolders();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.tableLayoutPanel.SetColumnSpan(this.labelName, 2);
            this.labelName.Name = "labelName";
            // 
            // textName
            // 
            resources.ApplyResources(this.textName, "textName");
            this.tableLayoutPanel.SetColumnSpan(this.textName, 2);
            this.textName.Name = "textName";
            this.textName.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.textName_TextChanged);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Enabled = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // labelSelectPlace
            // 
            resources.ApplyResources(this.labelSelectPlace, "labelSelectPlace");
            this.tableLayoutPanel.SetColumnSpan(this.labelSelectPlace, 2);
            this.labelSelectPlace.Name = "labelSelectPlace";
            // 
            // labelFolderContains
            // 
            resources.ApplyResources(this.labelFolderContains, "labelFolderContains");
            this.tableLayoutPanel.SetColumnSpan(this.labelFolderContains, 2);
            this.labelFolderContains.Name = "labelFolderContains";
            // 
            // comboType
            // 
            resources.ApplyResources(this.comboType, "comboType");
            this.tableLayoutPanel.SetColumnSpan(this.comboType, 2);
            this.comboType.Items.Add(resources.GetString("comboType.Items"));
            this.comboType.Items.Add(resources.GetString("comboType.Items1"));
            this.comboType.Items.Add(resources.GetString("comboType.Items2"));
            this.comboType.Items.Add(resources.GetString("comboType.Items3"));
            this.comboType.Items.Add(resources.GetString("comboType.Items4"));
            this.comboType.Name = "comboType";
            this.comboType.SelectedIndex = -1;
            this.comboType.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboType_SelectedIndexChanged);
            // 
            // labelCalendarColor
            // 
            resources.ApplyResources(this.labelCalendarColor, "labelCalendarColor");
            this.tableLayoutPanel.SetColumnSpan(this.labelCalendarColor, 2);
            this.labelCalendarColor.Name = "labelCalendarColor";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.labelName, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.textName, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelFolderContains, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.comboType, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.labelCalendarColor, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.colorPresetSelector, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.labelSelectPlace, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.controlFolders1, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.buttonOk, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.buttonCancel, 1, 8);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // colorPresetSelector
            // 
            this.tableLayoutPanel.SetColumnSpan(this.colorPresetSelector, 2);
            resources.ApplyResources(this.colorPresetSelector, "colorPresetSelector");
            this.colorPresetSelector.Name = "colorPresetSelector";
            // 
            // controlFolders1
            // 
            this.controlFolders1.AllowDragDrop = true;
            this.controlFolders1.AllowRoundedCorners = true;
            this.controlFolders1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.controlFolders1.CheckSubfolders = false;
            this.tableLayoutPanel.SetColumnSpan(this.controlFolders1, 2);
            resources.ApplyResources(this.controlFolders1, "controlFolders1");
            this.controlFolders1.FilterFolderType = false;
            this.controlFolders1.HideSelection = false;
            this.controlFolders1.Name = "controlFolders1";
            this.controlFolders1.NodeInfoboxRightMargin = 0;
            this.controlFolders1.SelectedFolder = null;
            this.controlFolders1.ShouldHideNonSpecialFoldersByDefault = false;
            this.controlFolders1.ShowArchive = true;
            this.controlFolders1.ShowCheckboxes = false;
            this.controlFolders1.ShowContextMenu = false;
            this.controlFolders1.ShowInAutomationControlView = false;
            this.controlFolders1.Load += new System.EventHandler(this.controlFolders1_Load);
            this.controlFolders1.FolderSelect += new System.EventHandler<FolderChangeEventArgs>(this.controlFolders1_FolderSelect);
            // 
            // formNewFolder
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formNewFolder";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private RenriVel.Common.UI.Controls.LabelEx labelName;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textName;
        private RenriVel.Common.UI.Controls.ControlButton buttonOk;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.UI.Controls.Folders.controlFolders controlFolders1;
        private RenriVel.Common.UI.Controls.LabelEx labelSelectPlace;
        private RenriVel.Common.UI.Controls.LabelEx labelFolderContains;
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboType;
        private RenriVel.UI.Controls.ColorPresetSelector colorPresetSelector;
        private RenriVel.Common.UI.Controls.LabelEx labelCalendarColor;
        private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutPanel;
    }
}
