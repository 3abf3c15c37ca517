namespace RenriVel.UI.Forms;

partial class formSource
{
    private System.ComponentModel.IContainer components;
    private RenriVel.RestoreState.RealPosition realPosition;
    private RenriVel.Common.UI.Controls.ControlButton button_Close;
    private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textProperties;
    private RenriVel.Common.UI.Controls.ContextMenuStripEx stripMenuContext;
    private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Copy;
    private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SelectAll;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formSource));
        this.button_Close = new RenriVel.Common.UI.Controls.ControlButton();
        this.realPosition = new RenriVel.RestoreState.RealPosition(this.components);
        this.textProperties = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
        this.stripMenuContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
        this.menuItem_Context_Copy = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItem_Context_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
        this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        ((System.ComponentModel.ISupportInitialize)(this.realPosition)).BeginInit();
        this.stripMenuContext.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        // 
        // button_Close
        // 
        resources.ApplyResources(this.button_Close, "button_Close");
        this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.button_Close.Name = "button_Close";
        this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
        // 
        // realPosition
        // 
        this.realPosition.Parent = this;
        this.realPosition.SettingsPath = "formMailSource";
        // 
        // textProperties
        // 
        this.textProperties.ContextMenuStrip = this.stripMenuContext;
        resources.ApplyResources(this.textProperties, "textProperties");
        this.textProperties.Name = "textProperties";
        this.textProperties.ReadOnly = true;
        this.textProperties.Multiline = true;
        this.textProperties.AllowEnterKey = true;
        this.textProperties.AllowTabKey = true;
        this.textProperties.AllowRTL = false;
        // 
        // stripMenuContext
        // 
        this.stripMenuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Copy,
            this.menuItem_Context_SelectAll});
        this.stripMenuContext.Name = "contextMenu";
        resources.ApplyResources(this.stripMenuContext, "stripMenuContext");
        this.stripMenuContext.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
        // 
        // menuItem_Context_Copy
        // 
        this.menuItem_Context_Copy.Name = "menuItem_Context_Copy";
        resources.ApplyResources(this.menuItem_Context_Copy, "menuItem_Context_Copy");
        this.menuItem_Context_Copy.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
        // 
        // menuItem_Context_SelectAll
        // 
        this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
        resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
        this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.textProperties, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.button_Close, 0, 1);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // formSource
        // 
        this.AcceptButton = this.button_Close;
        resources.ApplyResources(this, "$this");
        this.CancelButton = this.button_Close;
        this.Controls.Add(this.tableLayoutPanel1);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "formSource";
        this.realPosition.SetRestoreLocation(this, true);
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        ((System.ComponentModel.ISupportInitialize)(this.realPosition)).EndInit();
        this.stripMenuContext.ResumeLayout(false);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);
    }
}
