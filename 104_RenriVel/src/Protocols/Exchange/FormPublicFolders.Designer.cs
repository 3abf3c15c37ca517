using System.Windows.Forms;

namespace RenriVel.Protocols.Exchange;

partial class FormPublicFolders
{
    private System.ComponentModel.IContainer components = null;

    private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutPanel1;

    private RenriVel.Common.UI.Controls.ContextMenuStripEx nodeTreeAdditionalMenu;
    private System.Windows.Forms.ToolStripMenuItem subscribeAllSubfoldersItem;
    private System.Windows.Forms.ToolStripMenuItem unsubscribeAllSubfoldersMenuItem;
    private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
    private RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView controlTreeView1;
    private RenriVel.Common.UI.Controls.ControlButton buttonOk;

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

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPublicFolders));
        nodeTreeAdditionalMenu = new RenriVel.Common.UI.Controls.ContextMenuStripEx(components);
        subscribeAllSubfoldersItem = new ToolStripMenuItem();
        unsubscribeAllSubfoldersMenuItem = new ToolStripMenuItem();
        tableLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
        controlTreeView1 = new RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView();
        buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
        buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
        nodeTreeAdditionalMenu.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this).BeginInit();
        SuspendLayout();
        // 
        // nodeTreeAdditionalMenu
        // 
        nodeTreeAdditionalMenu.Items.AddRange(new ToolStripItem[] { subscribeAllSubfoldersItem, unsubscribeAllSubfoldersMenuItem });
        nodeTreeAdditionalMenu.Name = "nodeTreeAdditionalMenu";
        resources.ApplyResources(nodeTreeAdditionalMenu, "nodeTreeAdditionalMenu");
        nodeTreeAdditionalMenu.Opening += nodeTreeAdditionalMenu_Opening;
        nodeTreeAdditionalMenu.ItemClicked += nodeTreeAdditionalMenu_ItemClicked;
        // 
        // subscribeAllSubfoldersItem
        // 
        subscribeAllSubfoldersItem.Name = "subscribeAllSubfoldersItem";
        resources.ApplyResources(subscribeAllSubfoldersItem, "subscribeAllSubfoldersItem");
        // 
        // unsubscribeAllSubfoldersMenuItem
        // 
        unsubscribeAllSubfoldersMenuItem.Name = "unsubscribeAllSubfoldersMenuItem";
        resources.ApplyResources(unsubscribeAllSubfoldersMenuItem, "unsubscribeAllSubfoldersMenuItem");
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.Controls.Add(controlTreeView1, 0, 0);
        tableLayoutPanel1.Controls.Add(buttonOk, 0, 1);
        tableLayoutPanel1.Controls.Add(buttonCancel, 1, 1);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // controlTreeView1
        // 
        controlTreeView1.AllowNodeImageInvert = true;
        controlTreeView1.BorderStyle = BorderStyle.FixedSingle;
        tableLayoutPanel1.SetColumnSpan(controlTreeView1, 2);
        controlTreeView1.ContextMenuStrip = nodeTreeAdditionalMenu;
        resources.ApplyResources(controlTreeView1, "controlTreeView1");
        controlTreeView1.Name = "controlTreeView1";
        controlTreeView1.SelectedInactiveNodeForeColor = System.Drawing.Color.Empty;
        controlTreeView1.SelectedNodeForeColor = System.Drawing.Color.Empty;
        controlTreeView1.ShowCheckboxes = true;
        controlTreeView1.NodeCheckedChanged += controlTreeView1_NodeCheckedChanged;
        controlTreeView1.NodeExpanding += ControlTreeView_NodeExpanding;
        // 
        // buttonOk
        // 
        resources.ApplyResources(buttonOk, "buttonOk");
        buttonOk.DialogResult = DialogResult.OK;
        buttonOk.Name = "buttonOk";
        buttonOk.Click += buttonOk_Click;
        // 
        // buttonCancel
        // 
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Name = "buttonCancel";
        // 
        // FormPublicFolders
        // 
        AcceptButton = buttonOk;
        resources.ApplyResources(this, "$this");
        CancelButton = buttonCancel;
        Controls.Add(tableLayoutPanel1);
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FormPublicFolders";
        ShowIcon = false;
        ShowInTaskbar = false;
        FormClosing += FormPublicFolders_FormClosing;
        Load += FormPublicFolders_Load;
        nodeTreeAdditionalMenu.ResumeLayout(false);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this).EndInit();
        ResumeLayout(false);
    }
}
