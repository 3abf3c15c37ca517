#nullable disable
namespace RenriVel.UI.Forms
{
    partial class wizardRuleFormSizeSelector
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardRuleFormSizeSelector));
            this.buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.numericMinimum = new RenriVel.Common.UI.Controls.ControlNumericUpDown();
            this.numericMaximum = new RenriVel.Common.UI.Controls.ControlNumericUpDown();
            this.labelKB1 = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelKB2 = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelMinimum = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelMaximum = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            tableLayoutPanel2 = new Common.UI.Controls.TableLayoutPanelEx();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaximum)).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.IsHighlighted = true;
            this.buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // numericMinimum
            // 
            this.numericMinimum.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.numericMinimum, "numericMinimum");
            this.numericMinimum.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericMinimum.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericMinimum.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericMinimum.Name = "numericMinimum";
            this.numericMinimum.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericMaximum
            // 
            this.numericMaximum.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.numericMaximum, "numericMaximum");
            this.numericMaximum.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericMaximum.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericMaximum.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericMaximum.Name = "numericMaximum";
            this.numericMaximum.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelKB1
            // 
            resources.ApplyResources(this.labelKB1, "labelKB1");
            this.labelKB1.Name = "labelKB1";
            // 
            // labelKB2
            // 
            resources.ApplyResources(this.labelKB2, "labelKB2");
            this.labelKB2.Name = "labelKB2";
            // 
            // labelMinimum
            // 
            resources.ApplyResources(this.labelMinimum, "labelMinimum");
            this.labelMinimum.Name = "labelMinimum";
            // 
            // labelMaximum
            // 
            resources.ApplyResources(this.labelMaximum, "labelMaximum");
            this.labelMaximum.Name = "labelMaximum";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel2.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelMinimum, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.numericMinimum, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelKB1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelMaximum, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericMaximum, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelKB2, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 0);
            tableLayoutPanel2.Controls.Add(this.buttonOk, 0, 1);
            tableLayoutPanel2.Controls.Add(this.buttonCancel, 1, 1);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // wizardRuleFormSizeSelector
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "wizardRuleFormSizeSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.numericMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaximum)).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private RenriVel.Common.UI.Controls.ControlButton buttonOk;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.Common.UI.Controls.ControlNumericUpDown numericMinimum;
        private RenriVel.Common.UI.Controls.ControlNumericUpDown numericMaximum;
        private RenriVel.Common.UI.Controls.LabelEx labelKB1;
        private RenriVel.Common.UI.Controls.LabelEx labelKB2;
        private RenriVel.Common.UI.Controls.LabelEx labelMinimum;
        private RenriVel.Common.UI.Controls.LabelEx labelMaximum;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
    }
}
