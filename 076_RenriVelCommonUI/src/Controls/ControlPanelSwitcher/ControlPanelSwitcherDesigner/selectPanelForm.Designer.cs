namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelSwitcherDesigner;

partial class selectPanelForm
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
        this.button1 = new ButtonEx();
        this.label1 = new LabelEx();
        this.button2 = new ButtonEx();
        this.listView1 = new System.Windows.Forms.ListView();
        this.SuspendLayout();
        // 
        // button1
        // 
        this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.button1.Location = new System.Drawing.Point(149, 200);
        this.button1.Name = "button1";
        this.button1.Size = new System.Drawing.Size(62, 23);
        this.button1.TabIndex = 1;
        this.button1.Text = "Select";
        this.button1.UseVisualStyleBackColor = true;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(9, 9);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(38, 13);
        this.label1.TabIndex = 2;
        this.label1.Text = "Name:";
        // 
        // button2
        // 
        this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.button2.Location = new System.Drawing.Point(217, 200);
        this.button2.Name = "button2";
        this.button2.Size = new System.Drawing.Size(62, 23);
        this.button2.TabIndex = 3;
        this.button2.Text = "Cancel";
        this.button2.UseVisualStyleBackColor = true;
        // 
        // listView1
        // 
        this.listView1.Location = new System.Drawing.Point(12, 25);
        this.listView1.Name = "listView1";
        this.listView1.Size = new System.Drawing.Size(267, 169);
        this.listView1.TabIndex = 4;
        this.listView1.UseCompatibleStateImageBehavior = false;
        // 
        // selectPanelForm
        // 
        this.AcceptButton = this.button1;
        this.CancelButton = this.button2;
        this.ClientSize = new System.Drawing.Size(291, 232);
        this.Controls.Add(this.listView1);
        this.Controls.Add(this.button2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.button1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "selectPanelForm";
        this.Text = "Select panel";
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private ButtonEx button1;
    private LabelEx label1;
    private ButtonEx button2;
    private System.Windows.Forms.ListView listView1;
}
