/*
 * Shows contact details above a two-tab switcher, with communication history on one tab and
 * attachment history on the other, for whatever the parent sidebar is bound to: a ContactItem, a
 * MailAddress or null. When the bound object changes, all three child controls receive it only
 * while the box is expanded; when collapsed, a flag defers the update to the next expand. History
 * loading is lazy: two per-tab flags record whether that tab's history has been requested for the
 * current bound object, so activating a tab calls its Show method only the first time. The active
 * tab's name is saved on every switch and restored in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls.RightSpine
{
    public class ControlSidebarBoxTabs : ControlSidebarBox
    {
        /// <summary>
        /// This flag and the next one become true once the matching tab's history has been
        /// requested for the current bound object. BoundObjectChanged resets both, so the next
        /// activation of an inactive tab loads it afresh.
        /// </summary>
        private bool attachmentHistoryLoaded;
        private bool communicationHistoryLoaded;
        /// <summary>
        /// Set when the bound object changes while the box is collapsed, so that OnExpandNeeded can
        /// replay BoundObjectChanged.
        /// </summary>
        private bool reloadOnExpand;

        private IContainer components;

        private ControlSidebarContactDetails controlContactDetails;
        private ControlSidebarCommunicationHistory controlCommunicationHistory;
        private ControlSidebarAttachmentHistory controlAttachmentHistory;
        private ControlPanelTabSwitcher controlPanelTabSwitcher;
        private SwitchPanel panel_communicationHistory;
        private SwitchPanel panel_attachmentHistory;

        public ControlPanelTabSwitcher PanelTabSwitcher
        {
            get => controlPanelTabSwitcher;
        }

        public override bool ReadOnly
        {
            get => base.ReadOnly;
            // The chained assignment gives all three child controls the same read-only state as
            // the box.
            set
            {
                base.ReadOnly = value;
                controlCommunicationHistory.ReadOnly =
                controlAttachmentHistory.ReadOnly =
                controlContactDetails.ReadOnly = value;
            }
        }

        public ControlSidebarBoxTabs()
        {
            InitializeComponent();
            if (!UIUtils.DesignMode)
            {
                // The saved tab is matched by panel Name. If no panel matches, or nothing is
                // saved, the switcher keeps its current panel.
                if (Program.Settings.TryGetSidebarActiveTab(out string panelName))
                {
                    foreach (SwitchPanel panel in controlPanelTabSwitcher.Panels)
                    {
                        if (panel.Name == panelName)
                        {
                            controlPanelTabSwitcher.ActivatePanel(panel);
                            break;
                        }
                    }
                }

                // Runs the activation logic for the starting panel even when no saved tab caused
                // an activation. If an activation did raise AfterPanelActivated, the loaded flags
                // keep this second call from showing the history again.
                panelActivated(controlPanelTabSwitcher.CurrentPanel);
            }
        }

        private void panelTabSwitcher_AfterPanelActivated(object sender, PanelEventArgs e)
        {
            if (!UIUtils.DesignMode)
            {
                // The saved name is what the constructor matches against panel names on the next
                // start.
                Program.Settings.SetSidebarActiveTab(e.Panel.Name);
                this.ActiveControl = controlContactDetails;

                panelActivated(e.Panel);

            }
        }

  

        /// <summary>
        /// Any bound object other than a ContactItem, a MailAddress or null passes no value to the
        /// children, but it still clears the loaded flags.
        /// </summary>
        protected override void BoundObjectChanged()
        {
            reloadOnExpand = false;
            attachmentHistoryLoaded = communicationHistoryLoaded = false;

            base.BoundObjectChanged();
            if (Sidebar != null)
            {
                if (this.Expanded)
                {
                    // The active tab's control has LoadHistoryOnContactChange set by
                    // panelActivated, so the Set calls below load its history. Marking it loaded
                    // stops panelActivated from calling Show again, while the inactive tab stays
                    // unloaded until it is selected.
                    if (PanelTabSwitcher.CurrentPanel == panel_communicationHistory)
                    {
                        communicationHistoryLoaded = true;
                    }

                    if (PanelTabSwitcher.CurrentPanel == panel_attachmentHistory)
                    {
                        attachmentHistoryLoaded = true;
                    }

                    if (Sidebar.BoundObject is ContactItem contact)
                    {
                        controlCommunicationHistory.SetContact(contact);
                        controlAttachmentHistory.SetContact(contact);

                        controlContactDetails.SetContact(contact);
                        return;
                    }
                    else if (Sidebar.BoundObject is MailAddress address)
                    {
                        controlAttachmentHistory.SetMailAddress(address);
                        controlCommunicationHistory.SetMailAddress(address);

                        controlContactDetails.SetMailAddress(address);
                        return;
                    }
                    else if (Sidebar.BoundObject == null)
                    {
                        controlAttachmentHistory.SetMailAddress(null);
                        controlCommunicationHistory.SetMailAddress(null);

                        controlContactDetails.SetMailAddress(null);
                        return;
                    }
                }
                else
                {
                    // Collapsed: nothing is passed to the children now. OnExpandNeeded replays
                    // this method once the box is expanded.
                    reloadOnExpand = true;
                }
            }
        }

        protected override void OnExpandNeeded(EventArgs e)
        {
            // BoundObjectChanged clears reloadOnExpand first, so the replay happens once per
            // deferred change.
            if (Expanded && reloadOnExpand)
                BoundObjectChanged();

            base.OnExpandNeeded(e);
        }

        public override void RefreshData()
        {
            base.RefreshData();

            // Both history lists are regrouped, whichever tab is visible.
            this.controlAttachmentHistory.RefreshGroups();
            this.controlCommunicationHistory.RefreshGroups();
        }

        public override void ReloadSettings()
        {
            base.ReloadSettings();

            RightSpine.ApplySettingsToSidebarDatagrid(this.controlCommunicationHistory);
            RightSpine.ApplySettingsToSidebarDatagrid(this.controlAttachmentHistory);
        }

        private void panelActivated(SwitchPanel panel)
        {
            // Both flags are cleared first and then only the active tab's flag is set, so only the
            // visible history follows later contact changes. For any other panel both stay false
            // and ContextMenuSettings is left unchanged.
            this.controlCommunicationHistory.LoadHistoryOnContactChange = this.controlAttachmentHistory.LoadHistoryOnContactChange = false;

            if (panel == this.panel_communicationHistory)
            {
                this.controlCommunicationHistory.LoadHistoryOnContactChange = true;

                if (!communicationHistoryLoaded)
                {

                    communicationHistoryLoaded = true;
                    this.controlCommunicationHistory.ShowCommunicationHistory();
                }

                // The box's context menu becomes the one of the tab that is showing.
                this.ContextMenuSettings = this.controlCommunicationHistory.ContextMenuOptions;
            }
            else if (panel == this.panel_attachmentHistory)
            {
                this.controlAttachmentHistory.LoadHistoryOnContactChange = true;

                if (!attachmentHistoryLoaded)
                {
                    attachmentHistoryLoaded = true;
                    this.controlAttachmentHistory.ShowAttachmentHistory();
                }

                this.ContextMenuSettings = this.controlAttachmentHistory.ContextMenuOptions;
            }
            
        }

        private void controlContactDetails_Paint(object sender, PaintEventArgs e)
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

            // A separator is drawn only when the theme gives no visible tab border. Its y is the
            // last pixel row, so a height of 120 draws at y 119.
            if (theme.SidebarTabColors.TabBorderColor.IsTransparent())
            {
                using (Pen pen = new Pen(theme.LightLine))
                {
                    var y = controlContactDetails.Height - 1;
                    e.Graphics.DrawLine(pen, 0, y, controlContactDetails.Width, y);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: sizes and docking come from the resource file, and the handlers for
        /// Paint and AfterPanelActivated are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxTabs));
            this.controlCommunicationHistory = new RenriVel.UI.Controls.RightSpine.ControlSidebarCommunicationHistory();
            this.controlAttachmentHistory = new RenriVel.UI.Controls.RightSpine.ControlSidebarAttachmentHistory();
            this.controlContactDetails = new RenriVel.UI.Controls.RightSpine.ControlSidebarContactDetails();
            this.controlPanelTabSwitcher = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher();
            this.panel_communicationHistory = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            this.panel_attachmentHistory = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            this.controlPanelTabSwitcher.SuspendLayout();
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
            this.controlContactDetails.Paint += new System.Windows.Forms.PaintEventHandler(this.controlContactDetails_Paint);
            // 
            // controlPanelTabSwitcher
            // 
            this.controlPanelTabSwitcher.BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.None;
            this.controlPanelTabSwitcher.Controls.Add(this.panel_communicationHistory);
            this.controlPanelTabSwitcher.Controls.Add(this.panel_attachmentHistory);
            resources.ApplyResources(this.controlPanelTabSwitcher, "controlPanelTabSwitcher");
            this.controlPanelTabSwitcher.Name = "controlPanelTabSwitcher";
            this.controlPanelTabSwitcher.TabDisplayStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.TabDisplayStyle.RoundedCorners;
            this.controlPanelTabSwitcher.TabSize = new System.Drawing.Size(0, 0);
            this.controlPanelTabSwitcher.UnderlinedStyleFirstTabOffset = 0;
            this.controlPanelTabSwitcher.AfterPanelActivated += new System.EventHandler<RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelEventArgs>(this.panelTabSwitcher_AfterPanelActivated);
            // 
            // panel_communicationHistory
            // 
            this.panel_communicationHistory.Controls.Add(this.controlCommunicationHistory);
            resources.ApplyResources(this.panel_communicationHistory, "panel_communicationHistory");
            this.panel_communicationHistory.Name = "panel_communicationHistory";
            this.panel_communicationHistory.TabStop = true;
            // 
            // panel_attachmentHistory
            // 
            this.panel_attachmentHistory.Controls.Add(this.controlAttachmentHistory);
            resources.ApplyResources(this.panel_attachmentHistory, "panel_attachmentHistory");
            this.panel_attachmentHistory.Name = "panel_attachmentHistory";
            this.panel_attachmentHistory.TabStop = true;
            // 
            // ControlSidebarBoxTabs
            // 
            this.Controls.Add(this.controlPanelTabSwitcher);
            this.Controls.Add(this.controlContactDetails);
            resources.ApplyResources(this, "$this");
            this.Name = "ControlSidebarBoxTabs";
            this.controlPanelTabSwitcher.ResumeLayout(false);
            this.panel_communicationHistory.ResumeLayout(false);
            this.panel_attachmentHistory.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
