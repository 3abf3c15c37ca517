namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelSwitcherDesigner;

partial class addPanelForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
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
        textBox1 = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
        button1 = new ButtonEx();
        label1 = new LabelEx();
        button2 = new ButtonEx();
        SuspendLayout();
        // 
        // textBox1
        // 
        textBox1.Location = new System.Drawing.Point(50, 6);
        textBox1.Name = "textBox1";
        textBox1.Size = new System.Drawing.Size(230, 20);
        textBox1.TabIndex = 0;
        // 
        // button1
        // 
        button1.DialogResult = System.Windows.Forms.DialogResult.OK;
        button1.Location = new System.Drawing.Point(150, 38);
        button1.Name = "button1";
        button1.Size = new System.Drawing.Size(62, 23);
        button1.TabIndex = 1;
        button1.Text = "Add";
        button1.UseVisualStyleBackColor = true;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(9, 9);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(38, 13);
        label1.TabIndex = 2;
        label1.Text = "Name:";
        // 
        // button2
        // 
        button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        button2.Location = new System.Drawing.Point(218, 38);
        button2.Name = "button2";
        button2.Size = new System.Drawing.Size(62, 23);
        button2.TabIndex = 3;
        button2.Text = "Cancel";
        button2.UseVisualStyleBackColor = true;
        // 
        // addPanelForm
        // 
        AcceptButton = button1;
        CancelButton = button2;
        ClientSize = new System.Drawing.Size(292, 73);
        Controls.Add(button2);
        Controls.Add(label1);
        Controls.Add(button1);
        Controls.Add(textBox1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Text = "Add panel";
        ResumeLayout(false);
        PerformLayout();

    }

    #endregion

    private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textBox1;
    private ButtonEx button1;
    private LabelEx label1;
    private ButtonEx button2;
}
