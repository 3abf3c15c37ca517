using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls.DetailControls
{
	partial class ControlBalloonAttachmentDetail
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

        protected Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelButtons;
        protected ControlToolStripButton toolStripLookButtonOpen;
        protected ControlToolStripButton toolStripLookButtonSave;
        protected ControlToolStripButton toolStripLookButtonCopyCloudLink;
        protected ControlToolStripButton toolStripButtonQuickLook;
        protected ControlWaiting controlWaiting;

        #region
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBalloonAttachmentDetail));
            this.flowLayoutPanelButtons = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.toolStripLookButtonOpen = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripLookButtonSave = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripLookButtonCopyCloudLink = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripButtonQuickLook = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelButtons.Controls.Add(this.toolStripLookButtonOpen);
            this.flowLayoutPanelButtons.Controls.Add(this.toolStripLookButtonSave);
            this.flowLayoutPanelButtons.SetFlowBreak(this.toolStripLookButtonSave, true);
            this.flowLayoutPanelButtons.Controls.Add(this.toolStripLookButtonCopyCloudLink);
            this.flowLayoutPanelButtons.Controls.Add(this.toolStripButtonQuickLook);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // toolStripLookButtonOpen
            // 
            resources.ApplyResources(this.toolStripLookButtonOpen, "toolStripLookButtonOpen");
            this.toolStripLookButtonOpen.Name = "toolStripLookButtonOpen";
            this.toolStripLookButtonOpen.Click += new System.EventHandler(this.toolStripLookButtonOpen_ButtonClicked);
            // 
            // toolStripLookButtonSave
            // 
            resources.ApplyResources(this.toolStripLookButtonSave, "toolStripLookButtonSave");
            this.toolStripLookButtonSave.Name = "toolStripLookButtonSave";
            this.toolStripLookButtonSave.Click += new System.EventHandler(this.toolStripLookButtonSave_ButtonClicked);
            // 
            // toolStripLookButtonCopyCloudLink
            // 
            resources.ApplyResources(this.toolStripLookButtonCopyCloudLink, "toolStripLookButtonCopyCloudLink");
            this.toolStripLookButtonCopyCloudLink.Name = "toolStripLookButtonCopyCloudLink";
            this.toolStripLookButtonCopyCloudLink.Click += new System.EventHandler(this.toolStripLookButtonCopyCloudLink_Click);
            // 
            // toolStripButtonQuickLook
            // 
            resources.ApplyResources(this.toolStripButtonQuickLook, "toolStripButtonQuickLook");
            this.toolStripButtonQuickLook.Name = "toolStripButtonQuickLook";
            this.toolStripButtonQuickLook.Click += new System.EventHandler(this.toolStripButtonQuickLook_Click);
            // 
            // controlWaiting
            // 
            this.controlWaiting.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.controlWaiting, "controlWaiting");
            this.controlWaiting.Name = "controlWaiting";
            this.controlWaiting.ShowInAutomationContentView = false;
            this.controlWaiting.TabStop = false;
            // 
            // ControlBalloonAttachmentDetail
            // 
            this.Controls.Add(this.controlWaiting);
            this.Controls.Add(this.flowLayoutPanelButtons);
            this.Name = "ControlBalloonAttachmentDetail";
            resources.ApplyResources(this, "$this");
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
