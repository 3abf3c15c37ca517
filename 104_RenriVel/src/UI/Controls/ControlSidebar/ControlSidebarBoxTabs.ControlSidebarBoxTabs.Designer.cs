namespace RenriVel.UI.Controls.ControlSidebar
{
    using System.ComponentModel;
    using System.Drawing;

    using RenriVel.Common.UI.Controls.ControlPanelSwitcher;

    partial class ControlSidebarBoxTabs
    {
        #region Private Methods

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxTabs));
            this.controlCommunicationHistory = new RenriVel.UI.Controls.ControlSidebar.ControlCommunicationHistory();
            this.controlAttachmentHistory = new RenriVel.UI.Controls.ControlSidebar.ControlAttachmentHistory();
            this.controlContactDetails = new RenriVel.UI.Controls.ControlSidebar.ControlContactDetails();
            this.panelTabSwitcher = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher();
            this.panel_communicationHistory = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            this.panel_attachmentHistory = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            this.panelTabSwitcher.SuspendLayout();
            this.panel_communicationHistory.SuspendLayout();
            this.panel_attachmentHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlCommunicationHistory
            // 
            resources.ApplyResources(this.controlCommunicationHistory, "controlCommunicationHistory");
            this.controlCommunicationHistory.Name = "controlCommunicationHistory";
            // 
            // controlAttachmentHistory
            // 
            resources.ApplyResources(this.controlAttachmentHistory, "controlAttachmentHistory");
            this.controlAttachmentHistory.Name = "controlAttachmentHistory";
            // 
            // controlContactDetails
            // 
            this.controlContactDetails.AllowDrop = true;
            resources.ApplyResources(this.controlContactDetails, "controlContactDetails");
            this.controlContactDetails.Name = "controlContactDetails";
            // 
            // panelTabSwitcher
            // 
            this.panelTabSwitcher.BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.Top;
            this.panelTabSwitcher.Controls.Add(this.panel_communicationHistory);
            this.panelTabSwitcher.Controls.Add(this.panel_attachmentHistory);
            resources.ApplyResources(this.panelTabSwitcher, "controlPanelTabSwitcher");
            this.panelTabSwitcher.Name = "controlPanelTabSwitcher";
            this.panelTabSwitcher.TabDisplayStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.TabDisplayStyle.Border;
            this.panelTabSwitcher.TabPadding = new System.Windows.Forms.Padding(16, 8, 16, 8);
            this.panelTabSwitcher.TabSize = new System.Drawing.Size(0, 0);
            this.panelTabSwitcher.AfterPanelActivated += new System.EventHandler<RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelEventArgs>(this.panelTabSwitcher_AfterPanelActivated);
            // 
            // panel_communicationHistory
            // 
            this.panel_communicationHistory.Controls.Add(this.controlCommunicationHistory);
            resources.ApplyResources(this.panel_communicationHistory, "panel_communicationHistory");
            this.panel_communicationHistory.Name = "panel_communicationHistory";
            // 
            // panel_attachmentHistory
            // 
            this.panel_attachmentHistory.Controls.Add(this.controlAttachmentHistory);
            resources.ApplyResources(this.panel_attachmentHistory, "panel_attachmentHistory");
            this.panel_attachmentHistory.Name = "panel_attachmentHistory";
            // 
            // ControlSidebarBoxTabs
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelTabSwitcher);
            this.Controls.Add(this.controlContactDetails);
            this.Name = "ControlSidebarBoxTabs";
            this.panelTabSwitcher.ResumeLayout(false);
            this.panel_communicationHistory.ResumeLayout(false);
            this.panel_attachmentHistory.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion Private Methods

        #region Private Fields

        private IContainer components;

        private ControlContactDetails controlContactDetails;
        private UI.Controls.ControlSidebar.ControlCommunicationHistory controlCommunicationHistory;
        private UI.Controls.ControlSidebar.ControlAttachmentHistory controlAttachmentHistory;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher panelTabSwitcher;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel panel_communicationHistory;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel panel_attachmentHistory;

        #endregion Private Fields
    }
}
