using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    public abstract partial class FormEditItemsBase
    {
        private IContainer components;
        protected ControlButton buttonDefault;
        protected TableLayoutPanelEx tableLayoutPanel1;
        protected ControlButton buttonAdd;
        protected ControlButton buttonRemove;
        protected TableLayoutPanelEx tableLayoutPanel2;
        protected ControlButton buttonDown;
        protected ControlButton buttonUp;
        protected LabelEx label1;
        protected LabelEx label2;
        protected ControlButton buttonCancel;
        protected ControlButton buttonOk;
        protected Panel panelBackground;
        protected ControlDataGrid dataGridShowItems;
        protected ControlDataGrid dataGridAvailableItems;
        protected OkSaveCancelTableLayoutPanel tableLayoutPanel3;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEditItemsBase));
            this.buttonDefault = new ControlButton();
            this.dataGridShowItems = new ControlDataGrid();
            this.dataGridAvailableItems = new ControlDataGrid();
            this.tableLayoutPanel1 = new TableLayoutPanelEx();
            this.label1 = new LabelEx();
            this.label2 = new LabelEx();
            this.buttonAdd = new ControlButton();
            this.buttonRemove = new ControlButton();
            this.tableLayoutPanel2 = new TableLayoutPanelEx();
            this.buttonUp = new ControlButton();
            this.buttonDown = new ControlButton();
            this.buttonCancel = new ControlButton();
            this.buttonOk = new ControlButton();
            this.panelBackground = new Panel();
            this.tableLayoutPanel3 = new OkSaveCancelTableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // buttonDefault
            // 
            resources.ApplyResources(this.buttonDefault, "buttonDefault");
            this.buttonDefault.Name = "buttonDefault";
            // 
            // dataGridShowItems
            // 
            this.dataGridShowItems.AllowDrop = true;
            this.dataGridShowItems.AutomaticallyResizeColumnsToFit = true;
            this.dataGridShowItems.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.dataGridShowItems, "dataGridShowItems");
            this.dataGridShowItems.GroupHeaderSpacing = new Padding(0);
            this.dataGridShowItems.MultiSelect = true;
            this.dataGridShowItems.Name = "dataGridShowItems";
            this.tableLayoutPanel1.SetRowSpan(this.dataGridShowItems, 2);
            this.dataGridShowItems.ScrollBars = ScrollBars.Vertical;
            this.dataGridShowItems.ShowColumnHeader = false;
            this.dataGridShowItems.UseRoundCorners = false;
            // 
            // dataGridAvailableItems
            // 
            this.dataGridAvailableItems.AllowDrop = true;
            this.dataGridAvailableItems.AutomaticallyResizeColumnsToFit = true;
            this.dataGridAvailableItems.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.dataGridAvailableItems, "dataGridAvailableItems");
            this.dataGridAvailableItems.GroupHeaderSpacing = new Padding(0);
            this.dataGridAvailableItems.MultiSelect = true;
            this.dataGridAvailableItems.Name = "dataGridAvailableItems";
            this.tableLayoutPanel1.SetRowSpan(this.dataGridAvailableItems, 3);
            this.dataGridAvailableItems.ScrollBars = ScrollBars.Vertical;
            this.dataGridAvailableItems.ShowColumnHeader = false;
            this.dataGridAvailableItems.UseRoundCorners = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataGridAvailableItems, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdd, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonRemove, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.dataGridShowItems, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 4, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonUp, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonDown, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Style = ButtonDisplayStyle.Image;
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Style = ButtonDisplayStyle.Image;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            // 
            // panelBackground
            // 
            this.panelBackground.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelBackground, "panelBackground");
            this.panelBackground.Name = "panelBackground";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.buttonDefault, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonOk, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.Paint += new PaintEventHandler(this.tableLayoutPanel3_Paint);
            // 
            // FormEditItemsBase
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelBackground);
            this.Controls.Add(this.tableLayoutPanel3);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditItemsBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panelBackground.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
