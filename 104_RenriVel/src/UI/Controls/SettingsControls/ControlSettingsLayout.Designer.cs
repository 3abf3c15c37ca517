using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Controls.SettingsControls;

partial class ControlSettingsLayout
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    
    private TableLayoutPanelEx tableLayoutPanel21;
    private SeparatorBox group_Appearance_Sidebar;
    private ControlRadioButton radio_Layout_SidebarHidden;
    private ControlRadioButton radio_Layout_SidebarMinimized;
    private ControlRadioButton radio_Layout_SidebarExpanded;
    private SeparatorBox group_Appearance_Layout;
    private ControlRadioButton radio_Layout_MessagePanelOff;
    private ControlRadioButton radio_Layout_MessageOnTheLeft;
    private ControlRadioButton radio_Layout_MessageOnTheBottom;
    private TableLayoutPanelEx tableLayoutPanelEx1;
    private TableLayoutPanelEx tableLayoutPanelEx2;

    /// <summary>
    ///  Clean up any resources being used.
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

    #region Component Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsLayout));
        this.tableLayoutPanel21 = new TableLayoutPanelEx();
        this.group_Appearance_Layout = new RenriVel.Common.UI.Controls.SeparatorBox();
        this.tableLayoutPanelEx2 = new TableLayoutPanelEx();
        this.radio_Layout_MessageOnTheBottom = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.radio_Layout_MessageOnTheLeft = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.radio_Layout_MessagePanelOff = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.group_Appearance_Sidebar = new RenriVel.Common.UI.Controls.SeparatorBox();
        this.tableLayoutPanelEx1 = new TableLayoutPanelEx();
        this.radio_Layout_SidebarExpanded = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.radio_Layout_SidebarMinimized = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.radio_Layout_SidebarHidden = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.tableLayoutPanel21.SuspendLayout();
        this.group_Appearance_Layout.SuspendLayout();
        this.tableLayoutPanelEx2.SuspendLayout();
        this.group_Appearance_Sidebar.SuspendLayout();
        this.tableLayoutPanelEx1.SuspendLayout();
        this.SuspendLayout();
        // 
        // tableLayoutPanel21
        // 
        resources.ApplyResources(this.tableLayoutPanel21, "tableLayoutPanel21");
        this.tableLayoutPanel21.Controls.Add(this.group_Appearance_Layout, 0, 0);
        this.tableLayoutPanel21.Controls.Add(this.group_Appearance_Sidebar, 0, 1);
        this.tableLayoutPanel21.Name = "tableLayoutPanel21";
        // 
        // group_Appearance_Layout
        // 
        resources.ApplyResources(this.group_Appearance_Layout, "group_Appearance_Layout");
        this.group_Appearance_Layout.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.WholeBox;
        this.group_Appearance_Layout.Controls.Add(this.tableLayoutPanelEx2);
        this.group_Appearance_Layout.Name = "group_Appearance_Layout";
        // 
        // tableLayoutPanelEx2
        // 
        resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
        this.tableLayoutPanelEx2.Controls.Add(this.radio_Layout_MessageOnTheBottom, 0, 0);
        this.tableLayoutPanelEx2.Controls.Add(this.radio_Layout_MessageOnTheLeft, 0, 1);
        this.tableLayoutPanelEx2.Controls.Add(this.radio_Layout_MessagePanelOff, 0, 2);
        this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
        // 
        // radio_Layout_MessageOnTheBottom
        // 
        this.radio_Layout_MessageOnTheBottom.Checked = true;
        resources.ApplyResources(this.radio_Layout_MessageOnTheBottom, "radio_Layout_MessageOnTheBottom");
        this.radio_Layout_MessageOnTheBottom.Name = "radio_Layout_MessageOnTheBottom";
        // 
        // radio_Layout_MessageOnTheLeft
        // 
        resources.ApplyResources(this.radio_Layout_MessageOnTheLeft, "radio_Layout_MessageOnTheLeft");
        this.radio_Layout_MessageOnTheLeft.Name = "radio_Layout_MessageOnTheLeft";
        // 
        // radio_Layout_MessagePanelOff
        // 
        resources.ApplyResources(this.radio_Layout_MessagePanelOff, "radio_Layout_MessagePanelOff");
        this.radio_Layout_MessagePanelOff.Name = "radio_Layout_MessagePanelOff";
        // 
        // group_Appearance_Sidebar
        // 
        resources.ApplyResources(this.group_Appearance_Sidebar, "group_Appearance_Sidebar");
        this.group_Appearance_Sidebar.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.WholeBox;
        this.group_Appearance_Sidebar.Controls.Add(this.tableLayoutPanelEx1);
        this.group_Appearance_Sidebar.Name = "group_Appearance_Sidebar";
        // 
        // tableLayoutPanelEx1
        // 
        resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
        this.tableLayoutPanelEx1.Controls.Add(this.radio_Layout_SidebarExpanded, 0, 0);
        this.tableLayoutPanelEx1.Controls.Add(this.radio_Layout_SidebarMinimized, 0, 1);
        this.tableLayoutPanelEx1.Controls.Add(this.radio_Layout_SidebarHidden, 0, 2);
        this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
        // 
        // radio_Layout_SidebarExpanded
        // 
        this.radio_Layout_SidebarExpanded.Checked = true;
        resources.ApplyResources(this.radio_Layout_SidebarExpanded, "radio_Layout_SidebarExpanded");
        this.radio_Layout_SidebarExpanded.Name = "radio_Layout_SidebarExpanded";
        // 
        // radio_Layout_SidebarMinimized
        // 
        resources.ApplyResources(this.radio_Layout_SidebarMinimized, "radio_Layout_SidebarMinimized");
        this.radio_Layout_SidebarMinimized.Name = "radio_Layout_SidebarMinimized";
        // 
        // radio_Layout_SidebarHidden
        // 
        resources.ApplyResources(this.radio_Layout_SidebarHidden, "radio_Layout_SidebarHidden");
        this.radio_Layout_SidebarHidden.Name = "radio_Layout_SidebarHidden";
        // 
        // ControlSettingsLayout
        // 
        this.Controls.Add(this.tableLayoutPanel21);
        this.Name = "ControlSettingsLayout";
        resources.ApplyResources(this, "$this");
        this.tableLayoutPanel21.ResumeLayout(false);
        this.tableLayoutPanel21.PerformLayout();
        this.group_Appearance_Layout.ResumeLayout(false);
        this.group_Appearance_Layout.PerformLayout();
        this.tableLayoutPanelEx2.ResumeLayout(false);
        this.tableLayoutPanelEx2.PerformLayout();
        this.group_Appearance_Sidebar.ResumeLayout(false);
        this.group_Appearance_Sidebar.PerformLayout();
        this.tableLayoutPanelEx1.ResumeLayout(false);
        this.tableLayoutPanelEx1.PerformLayout();
        this.ResumeLayout(false);
    }

    #endregion
}
