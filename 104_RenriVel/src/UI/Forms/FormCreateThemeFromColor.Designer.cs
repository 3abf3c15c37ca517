namespace RenriVel.UI.Forms;

partial class FormCreateThemeFromColor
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateThemeFromColor));
        flowLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel();
        buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
        buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
        textThemeName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
        labelThemeName = new RenriVel.Common.UI.Controls.LabelEx();
        tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        label1 = new RenriVel.Common.UI.Controls.LabelEx();
        panelColor = new System.Windows.Forms.Panel();
        flowLayoutPanel1.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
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
        buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.Name = "buttonCancel";
        // 
        // buttonOk
        // 
        buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        resources.ApplyResources(buttonOk, "buttonOk");
        buttonOk.Name = "buttonOk";
        // 
        // textThemeName
        // 
        resources.ApplyResources(textThemeName, "textThemeName");
        textThemeName.Name = "textThemeName";
        // 
        // labelThemeName
        // 
        resources.ApplyResources(labelThemeName, "labelThemeName");
        labelThemeName.Name = "labelThemeName";
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.Controls.Add(labelThemeName, 0, 0);
        tableLayoutPanel1.Controls.Add(textThemeName, 1, 0);
        tableLayoutPanel1.Controls.Add(label1, 0, 1);
        tableLayoutPanel1.Controls.Add(panelColor, 1, 1);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // panelColor
        // 
        panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        resources.ApplyResources(panelColor, "panelColor");
        panelColor.Name = "panelColor";
        panelColor.Click += new System.EventHandler(panelColor_Click);
        // 
        // FormCreateThemeFromColor
        // 
        AcceptButton = buttonOk;
        resources.ApplyResources(this, "$this");
        CancelButton = buttonCancel;
        Controls.Add(tableLayoutPanel1);
        Controls.Add(flowLayoutPanel1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FormCreateThemeFromColor";
        ShowIcon = false;
        ShowInTaskbar = false;
        flowLayoutPanel1.ResumeLayout(false);
        flowLayoutPanel1.PerformLayout();
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    private RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel flowLayoutPanel1;
    private RenriVel.Common.UI.Controls.ControlButton buttonOk;
    private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
    private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textThemeName;
    private RenriVel.Common.UI.Controls.LabelEx labelThemeName;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
    private RenriVel.Common.UI.Controls.LabelEx label1;
    private System.Windows.Forms.Panel panelColor;
}
