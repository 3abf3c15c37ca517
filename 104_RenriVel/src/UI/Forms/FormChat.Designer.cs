namespace RenriVel.UI.Forms
{
    partial class FormChat
    {
        private System.ComponentModel.IContainer components;
        private RenriVel.RestoreState.RealPosition realPosition;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx tabContextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CloseTab;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CloseOtherTabs;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ShowProfile;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher tabSwitcher_Chat;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChat));
            this.tabContextMenu = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_CloseTab = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_CloseOtherTabs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_ShowProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.realPosition = new RenriVel.RestoreState.RealPosition(this.components);
            this.tabSwitcher_Chat = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher();
            this.tabContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tabContextMenu
            // 
            this.tabContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_CloseTab,
            this.menuItem_Context_CloseOtherTabs,
            this.menuItem_Context_ShowProfile});
            this.tabContextMenu.Name = "tabContextMenu";
            resources.ApplyResources(this.tabContextMenu, "tabContextMenu");
            this.tabContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.tabContextMenu_Opening);
            // 
            // menuItem_Context_CloseTab
            // 
            this.menuItem_Context_CloseTab.Name = "menuItem_Context_CloseTab";
            resources.ApplyResources(this.menuItem_Context_CloseTab, "menuItem_Context_CloseTab");
            this.menuItem_Context_CloseTab.Click += new System.EventHandler(this.closeTabToolStripMenuItem_Click);
            // 
            // menuItem_Context_CloseOtherTabs
            // 
            this.menuItem_Context_CloseOtherTabs.Name = "menuItem_Context_CloseOtherTabs";
            resources.ApplyResources(this.menuItem_Context_CloseOtherTabs, "menuItem_Context_CloseOtherTabs");
            this.menuItem_Context_CloseOtherTabs.Click += new System.EventHandler(this.CloseOtherTabsToolStripMenuItem_Click);
            // 
            // menuItem_Context_ShowProfile
            // 
            this.menuItem_Context_ShowProfile.Name = "menuItem_Context_ShowProfile";
            resources.ApplyResources(this.menuItem_Context_ShowProfile, "menuItem_Context_ShowProfile");
            this.menuItem_Context_ShowProfile.Click += new System.EventHandler(this.showProfileToolStripMenuItem_Click);
            // 
            // realPosition
            // 
            this.realPosition.Parent = this;
            this.realPosition.SettingsPath = "formChat";
            // 
            // tabSwitcher_Chat
            // 
            this.tabSwitcher_Chat.AllowTabReorder = true;
            this.tabSwitcher_Chat.BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.Bottom;
            resources.ApplyResources(this.tabSwitcher_Chat, "tabSwitcher_Chat");
            this.tabSwitcher_Chat.ImageTextPadding = new System.Windows.Forms.Padding(8, 10, 10, 10);
            this.tabSwitcher_Chat.Name = "tabSwitcher_Chat";
            this.tabSwitcher_Chat.ShowTabClose = true;
            this.tabSwitcher_Chat.TabContextMenu = this.tabContextMenu;
            this.tabSwitcher_Chat.TabSize = new System.Drawing.Size(0, 0);
            this.tabSwitcher_Chat.TabMouseClick += new System.EventHandler<RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelMouseEventArgs>(this.tabSwitcher_Chat_TabMouseClick);
            this.tabSwitcher_Chat.TabMouseDoubleClick += new System.EventHandler<RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelMouseEventArgs>(this.tabSwitcher_Chat_TabMouseDoubleClick);
            this.tabSwitcher_Chat.AfterPanelActivated += new System.EventHandler<RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelEventArgs>(this.tabSwitcher_Chat_AfterPanelActivated);
            this.tabSwitcher_Chat.PanelRemoved += new System.EventHandler<RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelEventArgs>(this.tabSwitcher_Chat_PanelRemoved);
            // 
            // FormChat
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabSwitcher_Chat);
            this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            this.KeyPreview = true;
            this.Name = "FormChat";
            this.realPosition.SetRestoreLocation(this, true);
            this.Activated += new System.EventHandler(this.FormChat_Activated);
            this.Deactivate += new System.EventHandler(this.FormChat_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormChat_FormClosed);
            this.tabContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
