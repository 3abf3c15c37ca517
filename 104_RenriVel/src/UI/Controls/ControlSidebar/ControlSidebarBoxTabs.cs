/*
 * Shows a contact details control above a tab switcher that holds a communication-history panel
 * and an attachment-history panel, and loads each tab's history only when that tab is first
 * opened. When the bound object changes while the box is expanded, all three child controls get
 * the contact, the mail address or null. While the box is collapsed, that reload waits until it
 * expands. The loaded flags and panelActivated make sure a tab's history is shown once per bound
 * object, and the active tab's name is saved under "SidebarActiveTab" and restored when the box is
 * built.
 */
namespace RenriVel.UI.Controls.ControlSidebar
{
    using System.Windows.Forms;
	using RenriVel.Storage.Application.Contact;
    using RenriVel.Mail;
	using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
    
    /// <summary>
    /// Sidebar box with tab for showing information about mail address or contact.
    /// </summary>
    public partial class ControlSidebarBoxTabs : ControlSidebarBox
    {
        #region Private Fields

        /// <summary>
        /// Each flag is true once that tab's history has been shown for the current bound object;
        /// BoundObjectChanged clears both.
        /// </summary>
        private bool attachmentHistoryLoaded;
        private bool communicationHistoryLoaded;
        /// <summary>
        /// Set when the bound object changes while the box is collapsed; OnExpandedChanged reads it
        /// to run the deferred reload.
        /// </summary>
        private bool reloadOnExpand;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlSidebarBoxTabs"/> class.
        /// </summary>
        public ControlSidebarBoxTabs()
        {
            InitializeComponent();

            if (!UIUtils.DesignMode)
            {
                string panelName;

                // If no panel has the saved name, or nothing is saved, the switcher keeps its
                // current panel.
                if (Program.Settings.TryGetValue("SidebarActiveTab", out panelName))
                    foreach (var item in panelTabSwitcher.Panels)
                    {
                        if (item.Name == panelName)
                        {
                            panelTabSwitcher.ActivatePanel(item);
                            break;
                        }
                    }

                // Runs panelActivated for whichever panel ended up active, so the visible tab
                // loads its history and supplies the context menu even when no switch event fired.
                panelActivated(panelTabSwitcher.CurrentPanel);
            }
        }

        #endregion Public Constructors

        #region Public Properties 

        /// <summary>
        /// Get the control panel switcher.
        /// </summary>
        public ControlPanelTabSwitcher PanelTabSwitcher
        {
            get
            {
                return panelTabSwitcher;
            }
        }

        #endregion Public Properties 

        #region Private Methods

        private void panelTabSwitcher_AfterPanelActivated(object sender, PanelEventArgs e)
        {
            if (!UIUtils.DesignMode)
            {
                // Saves the tab name so the next constructed box reopens it; focus is then moved
                // to the contact details control.
                Program.Settings.SetValue("SidebarActiveTab", e.Panel.Name);
                ActiveControl = controlContactDetails;
                panelActivated(e.Panel);
            }
        }

        /// <summary>
        /// Called when bound object changed.
        /// </summary>
        protected override void BoundObjectChanged()
        {
            // Clearing every flag before the base call means a new bound object starts with
            // neither tab loaded and no pending reload.
            reloadOnExpand = false;
            attachmentHistoryLoaded = communicationHistoryLoaded = false;

            base.BoundObjectChanged();

            // With no Sidebar nothing is loaded, and reloadOnExpand stays false.
            if (Sidebar != null)
                if (Expanded)
                {
                    // Loaded flags
                    if (panelTabSwitcher.CurrentPanel == panel_communicationHistory)
                        communicationHistoryLoaded = true;

                    // The visible tab had LoadHistoryOnContactChange set by panelActivated, so it
                    // is marked loaded here. The hidden tab stays unloaded until panelActivated
                    // shows it.
                    if (panelTabSwitcher.CurrentPanel == panel_attachmentHistory)
                        attachmentHistoryLoaded = true;

                    // A bound object that is neither a ContactItem, a MailAddress nor null leaves
                    // the child controls unchanged, although the flags were still reset.
                    if (Sidebar.BoundObject is ContactItem)
                    {
                        var contact = (ContactItem)Sidebar.BoundObject;
                        controlCommunicationHistory.SetContact(contact);
                        controlAttachmentHistory.SetContact(contact);
                        controlContactDetails.SetContact(contact);
                    }
                    else if (Sidebar.BoundObject is MailAddress)
                    {
                        var address = (MailAddress)Sidebar.BoundObject;
                        controlAttachmentHistory.SetMailAddress(address);
                        controlCommunicationHistory.SetMailAddress(address);
                        controlContactDetails.SetMailAddress(address);
                    }
                    else if (Sidebar.BoundObject == null)
                    {
                        // A null bound object is passed to all three controls through
                        // SetMailAddress, which also clears their contact.
                        controlAttachmentHistory.SetMailAddress(null);
                        controlCommunicationHistory.SetMailAddress(null);
                        controlContactDetails.SetMailAddress(null);
                    }
                }
                else
                {
                    // Reload contents when expanded
                    reloadOnExpand = true;
                }
        }

        /// <summary>
        /// Called when expanded state changed.
        /// </summary>
        /// <param name="e">
        /// Event args.
        /// </param>
        protected override void OnExpandedChanged(System.EventArgs e)
        {
            // BoundObjectChanged clears reloadOnExpand first, so the deferred reload runs only on
            // the first expand after a change.
            if (Expanded && reloadOnExpand)
                BoundObjectChanged();

            base.OnExpandedChanged(e);
        }

        /// <summary>
        /// Refresh all collapse groups.
        /// </summary>
        public override void RefreshGroups()
        {
            base.RefreshGroups();
            // Both history controls are refreshed together with the base groups.
            controlAttachmentHistory.RefreshGroups();
            controlCommunicationHistory.RefreshGroups();
        }

        /// <summary>
        /// Reload sidebar settings.
        /// </summary>
        public override void ReloadSettings()
        {
            base.ReloadSettings();

            // Sidebar datagrid settings are applied to both history controls, visible or not.
            RightSpine.ApplySettingsToSidebarDatagrid(controlCommunicationHistory);
            RightSpine.ApplySettingsToSidebarDatagrid(controlAttachmentHistory);
        }

        #region Panel Support

        private void panelActivated(SwitchPanel panel)
        {
            // Both flags are cleared, then only the selected tab's flag is set. A panel matching
            // neither tab leaves both false and keeps the previous ContextMenuSettings.
            controlCommunicationHistory.LoadHistoryOnContactChange = controlAttachmentHistory.LoadHistoryOnContactChange = false;

            if (panel == panel_communicationHistory)
            {
                controlCommunicationHistory.LoadHistoryOnContactChange = true;
                if (!communicationHistoryLoaded)
                {
                    communicationHistoryLoaded = true;
                    controlCommunicationHistory.ShowCommunicationHistory();
                }
                ContextMenuSettings = controlCommunicationHistory.ContextMenuOptions;
            }
            else if (panel == panel_attachmentHistory)
            {
                controlAttachmentHistory.LoadHistoryOnContactChange = true;
                if (!attachmentHistoryLoaded)
                {
                    attachmentHistoryLoaded = true;
                    controlAttachmentHistory.ShowAttachmentHistory();
                }
                ContextMenuSettings = controlAttachmentHistory.ContextMenuOptions;
            }
        }

        #endregion Panel Support

        #region Panel Painting

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            using (var pen = new System.Drawing.Pen(RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.LightLine))
            {
                // The line sits one pixel above the switcher's padded top. For example, a switcher
                // at Y=40 with top padding 8 gives lineY 47. It is drawn only across this box's
                // left and right padding strips.
                var lineY = panelTabSwitcher.Location.Y + panelTabSwitcher.Padding.Top - 1;

                e.Graphics.DrawLine(pen, 0, lineY, Padding.Left, lineY);
                e.Graphics.DrawLine(pen, Width - Padding.Right, lineY, Width, lineY);
            }

            // The left padding strip is filled with the datagrid background unless that colour is
            // transparent. With PaintBorder the rectangle starts at x=1 and is one pixel shorter,
            // so the border pixels stay uncovered.
            if (!RenriVel.Common.UI.CommonPaintUtils.ARGBEquals(RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.SidebarDataGridBackground, System.Drawing.Color.Transparent))
                using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.SidebarDataGridBackground))
                {
                    var panelY = panelTabSwitcher.Location.Y + panelTabSwitcher.Padding.Top;
                    e.Graphics.FillRectangle(brush, PaintBorder ? 1 : 0, panelY, Padding.Left, this.Height - panelY - (PaintBorder ? 1 : 0));
                }
        }

        #endregion Panel Painting

        protected override void setThemeForControl(Control control)
        {
            base.setThemeForControl(control);

            // The contact details area and the switcher share one background, while the tabs use
            // the datagrid background that OnPaint also fills into the left strip.
            controlContactDetails.BackColor = panelTabSwitcher.BackColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.SidebarContactDetailsBackground;
            panelTabSwitcher.TabBackColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.SidebarDataGridBackground;
            panelTabSwitcher.BorderColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.LightLine;
        }

        #endregion Private Methods
    }
}
