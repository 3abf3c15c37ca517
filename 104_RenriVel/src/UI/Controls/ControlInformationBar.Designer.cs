namespace RenriVel.UI.Controls;

partial class ControlInformationBar
{
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
        this.panelQuestion = new RenriVel.UI.Controls.DoubleBufferPanel();
        this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.pictureQuestion = new RenriVel.Common.UI.Controls.PictureBoxEx();
        this.controlLinkLabelQuestion = new RenriVel.Common.UI.Controls.ControlLinkLabel.ControlLinkLabel();
        this.panelInformationBar = new RenriVel.UI.Controls.DoubleBufferPanel();
        this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.panelQuestion.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.tableLayoutPanelEx1.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelQuestion
        // 
        this.panelQuestion.AutoSize = true;
        this.panelQuestion.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.panelQuestion.Controls.Add(this.tableLayoutPanel1);
        this.panelQuestion.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panelQuestion.Location = new System.Drawing.Point(0, 24);
        this.panelQuestion.Margin = new System.Windows.Forms.Padding(0);
        this.panelQuestion.Name = "panelQuestion";
        this.panelQuestion.Padding = new System.Windows.Forms.Padding(10, 1, 6, 1);
        this.panelQuestion.Size = new System.Drawing.Size(20, 23);
        this.panelQuestion.TabIndex = 1;
        this.panelQuestion.Visible = false;
        this.panelQuestion.Paint += new System.Windows.Forms.PaintEventHandler(this.panelQuestion_Paint);
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.AutoSize = true;
        this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.tableLayoutPanel1.ColumnCount = 2;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.Controls.Add(this.pictureQuestion, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.controlLinkLabelQuestion, 1, 0);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 1);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 1;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.Size = new System.Drawing.Size(4, 21);
        this.tableLayoutPanel1.TabIndex = 1;
        // 
        // pictureQuestion
        // 
        this.pictureQuestion.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
        this.pictureQuestion.ImageListDefaultSize = new System.Drawing.Size(16, 16);
        this.pictureQuestion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.pictureQuestion.Location = new System.Drawing.Point(0, 2);
        this.pictureQuestion.Margin = new System.Windows.Forms.Padding(0, 2, 5, 0);
        this.pictureQuestion.Name = "pictureQuestion";
        this.pictureQuestion.Size = new System.Drawing.Size(16, 16);
        this.pictureQuestion.TabIndex = 0;
        this.pictureQuestion.TabStop = false;
        // 
        // controlLinkLabelQuestion
        // 
        this.controlLinkLabelQuestion.AutoSize = true;
        this.controlLinkLabelQuestion.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.controlLinkLabelQuestion.Dock = System.Windows.Forms.DockStyle.Top;
        this.controlLinkLabelQuestion.LinkSelectionBehavior = RenriVel.Common.UI.Controls.LinkSelectionBehavior.ClickWithLeftLink;
        this.controlLinkLabelQuestion.Location = new System.Drawing.Point(21, 3);
        this.controlLinkLabelQuestion.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
        this.controlLinkLabelQuestion.MultiLine = true;
        this.controlLinkLabelQuestion.Name = "controlLinkLabelQuestion";
        this.controlLinkLabelQuestion.Size = new System.Drawing.Size(1, 15);
        this.controlLinkLabelQuestion.TabIndex = 1;
        this.controlLinkLabelQuestion.UseLinkColorForText = false;
        this.controlLinkLabelQuestion.LinkClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlLinkLabel.ControlLinkClickedEventArgs>(this.controlLinkLabelQuestion_LinkClicked);
        // 
        // panelInformationBar
        // 
        this.panelInformationBar.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panelInformationBar.Location = new System.Drawing.Point(0, 0);
        this.panelInformationBar.Margin = new System.Windows.Forms.Padding(0);
        this.panelInformationBar.Name = "panelInformationBar";
        this.panelInformationBar.Padding = new System.Windows.Forms.Padding(10, 0, 6, 0);
        this.panelInformationBar.Size = new System.Drawing.Size(20, 24);
        this.panelInformationBar.TabIndex = 0;
        this.panelInformationBar.Visible = false;
        this.panelInformationBar.Paint += new System.Windows.Forms.PaintEventHandler(this.panelInformationBar_Paint);
        // 
        // tableLayoutPanelEx1
        // 
        this.tableLayoutPanelEx1.AutoSize = true;
        this.tableLayoutPanelEx1.ColumnCount = 1;
        this.tableLayoutPanelEx1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanelEx1.Controls.Add(this.panelInformationBar, 0, 0);
        this.tableLayoutPanelEx1.Controls.Add(this.panelQuestion, 0, 1);
        this.tableLayoutPanelEx1.Dock = System.Windows.Forms.DockStyle.Top;
        this.tableLayoutPanelEx1.Location = new System.Drawing.Point(0, 0);
        this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
        this.tableLayoutPanelEx1.RowCount = 2;
        this.tableLayoutPanelEx1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanelEx1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanelEx1.Size = new System.Drawing.Size(20, 47);
        this.tableLayoutPanelEx1.TabIndex = 0;
        // 
        // ControlInformationBar
        // 
        this.AutoSize = true;
        this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.Controls.Add(this.tableLayoutPanelEx1);
        this.MinimumSize = new System.Drawing.Size(20, 0);
        this.Name = "ControlInformationBar";
        this.Size = new System.Drawing.Size(20, 47);
        this.panelQuestion.ResumeLayout(false);
        this.panelQuestion.PerformLayout();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.tableLayoutPanelEx1.ResumeLayout(false);
        this.tableLayoutPanelEx1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private RenriVel.UI.Controls.DoubleBufferPanel panelQuestion;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
    private RenriVel.Common.UI.Controls.PictureBoxEx pictureQuestion;
    private RenriVel.Common.UI.Controls.ControlLinkLabel.ControlLinkLabel controlLinkLabelQuestion;
    private RenriVel.UI.Controls.DoubleBufferPanel panelInformationBar;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
}
