using System;
using RenriVel.Common.UI.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace HtmlEditorControl
{
    public partial class FormImageProperties
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImageProperties));
            flowLayoutPanel1 = new OkSaveCancelFlowLayoutPanel();
            buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            tableLayoutPanel1 = new TableLayoutPanelEx();
            labelWidth = new Label();
            numericUpDownEx_Width = new ControlNumericUpDown();
            labelHeight = new Label();
            numericUpDownEx_Height = new ControlNumericUpDown();
            checkBox_PreserveProportions = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            checkBox_EnlargeSmaller = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            flowLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownEx_Width).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownEx_Height).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(buttonCancel);
            flowLayoutPanel1.Controls.Add(buttonOk);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Name = "buttonOk";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelWidth, 0, 0);
            tableLayoutPanel1.Controls.Add(numericUpDownEx_Width, 1, 0);
            tableLayoutPanel1.Controls.Add(labelHeight, 0, 1);
            tableLayoutPanel1.Controls.Add(numericUpDownEx_Height, 1, 1);
            tableLayoutPanel1.Controls.Add(checkBox_PreserveProportions, 0, 2);
            tableLayoutPanel1.Controls.Add(checkBox_EnlargeSmaller, 0, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelWidth
            // 
            resources.ApplyResources(labelWidth, "labelWidth");
            labelWidth.Name = "labelWidth";
            // 
            // numericUpDownEx_Width
            // 
            numericUpDownEx_Width.BackColor = System.Drawing.SystemColors.Control;
            numericUpDownEx_Width.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(numericUpDownEx_Width, "numericUpDownEx_Width");
            numericUpDownEx_Width.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            numericUpDownEx_Width.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            numericUpDownEx_Width.Name = "numericUpDownEx_Width";
            numericUpDownEx_Width.Value = new decimal(new int[] { 0, 0, 0, 0 });
            numericUpDownEx_Width.ValueChanged += new EventHandler(numericUpDownEx_Width_ValueChanged);
            // 
            // labelHeight
            // 
            resources.ApplyResources(labelHeight, "labelHeight");
            labelHeight.Name = "labelHeight";
            // 
            // numericUpDownEx_Height
            // 
            numericUpDownEx_Height.BackColor = System.Drawing.SystemColors.Control;
            numericUpDownEx_Height.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(numericUpDownEx_Height, "numericUpDownEx_Height");
            numericUpDownEx_Height.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            numericUpDownEx_Height.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            numericUpDownEx_Height.Name = "numericUpDownEx_Height";
            numericUpDownEx_Height.Value = new decimal(new int[] { 0, 0, 0, 0 });
            numericUpDownEx_Height.ValueChanged += new EventHandler(numericUpDownEx_Height_ValueChanged);
            // 
            // checkBox_PreserveProportions
            // 
            checkBox_PreserveProportions.Checked = true;
            checkBox_PreserveProportions.CheckState = CheckState.Checked;
            tableLayoutPanel1.SetColumnSpan(checkBox_PreserveProportions, 2);
            resources.ApplyResources(checkBox_PreserveProportions, "checkBox_PreserveProportions");
            checkBox_PreserveProportions.Name = "checkBox_PreserveProportions";
            checkBox_PreserveProportions.CheckedChanged += new EventHandler(checkBox_PreserveProportions_CheckedChanged);
            // 
            // checkBox_EnlargeSmaller
            // 
            tableLayoutPanel1.SetColumnSpan(checkBox_EnlargeSmaller, 2);
            resources.ApplyResources(checkBox_EnlargeSmaller, "checkBox_EnlargeSmaller");
            checkBox_EnlargeSmaller.Name = "checkBox_EnlargeSmaller";
            // 
            // FormImageProperties
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormImageProperties";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownEx_Width).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownEx_Height).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private OkSaveCancelFlowLayoutPanel flowLayoutPanel1;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.Common.UI.Controls.ControlButton buttonOk;
        private TableLayoutPanelEx tableLayoutPanel1;
        private ControlNumericUpDown numericUpDownEx_Height;
        private ControlNumericUpDown numericUpDownEx_Width;
        private Label labelWidth;
        private Label labelHeight;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox checkBox_PreserveProportions;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox checkBox_EnlargeSmaller;
    }

    #endregion
}
