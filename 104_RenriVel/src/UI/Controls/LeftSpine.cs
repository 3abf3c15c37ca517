/*
 * Builds the left sidebar that stacks seven boxes (mail, calendar, tasks, contacts, widgets, team
 * chat, file sync) and lets the user show or hide each one from a context menu of check items. At
 * construction each item's check state and its box's visibility are set together from stored
 * settings, and server settings decide which items can be edited. Toggling an item goes through
 * its CheckedChanged handler, which writes the setting and then applies visibility. An import of
 * server settings replays the stored values through the same handlers, and InitColors pushes the
 * theme's border choice onto every box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.Utils;
namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Container for left spin control which groups left side controls together.
    /// </summary>
    public partial class LeftSpine : ControlSidebar.ControlSidebar
    {
        /// <summary>
        /// Stays false until the end of the constructor, so any InitColors call made before then
        /// skips the per-box border updates.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Bit tests against the branding feature flags, computed once when the instance is
        /// created; when a flag is clear the matching menu item is hidden and its handler does
        /// nothing.
        /// </summary>
        private readonly bool CanUseTeamChatFeature = (BrandingUtils.Features & ApplicationFeatures.ShowTeamChatInLeftSpine) != 0;
        private readonly bool CanUseFileSyncFeature = (BrandingUtils.Features & ApplicationFeatures.ShowFileSyncInLeftSpine) != 0;

        /// <summary>
        /// Gets control sidebar box MailFolders.
        /// </summary>
        /// <value>The control sidebar box MailFolders.</value>
        public ControlSidebarBoxMailFolders ControlSidebarBoxMailFolders
        {
            get
            {
                // Returns the same box instance as SidebarBoxMails.
                return controlSidebarBoxMailFolders;
            }
        }

        /// <summary>
        /// Gets control sidebar box contacts.
        /// </summary>
        /// <value>The control sidebar box contacts.</value>
        public ControlSidebarBoxContactsPanel ControlSidebarBoxContacts
        {
            get
            {
                return controlSidebarBoxContacts;
            }
        }

        /// <summary>
        /// Gets control sidebar box event folders.
        /// </summary>
        /// <value>The control sidebar box event folders.</value>
        public ControlSidebarBoxEventFolders ControlSidebarBoxEventFolders
        {
            get
            {
                return controlSidebarBoxEventFolders;
            }
        }

        /// <summary>
        /// Gets control sidebar box task folders.
        /// </summary>
        /// <value>The control sidebar box task folders.</value>
        public ControlSidebarBoxTaskFolders ControlSidebarBoxTaskFolders
        {
            get
            {
                return controlSidebarBoxTaskFolders;
            }
        }

        /// <summary>
        /// Gets user mail folders control.
        /// </summary>
        [CategoryAttribute("Nested controls")]
        public controlMailUserFolders ControlMailFolders
        {
            // The as-cast yields null if the mail box holds a control of another type.
            get { return controlSidebarBoxMailFolders.ContainedControl as controlMailUserFolders; }
        }

        /// <summary>
        /// Gets user contact folders control.
        /// </summary>
        [CategoryAttribute("Nested controls")]
        public controlContactFolders ControlContactFolders
        {
            get { return controlSidebarBoxContacts.ContainedControl as controlContactFolders; }
        }

        /// <summary>
        /// Gets event folders control.
        /// </summary>
        [CategoryAttribute("Nested controls")]
        public controlEventFolders ControlEventFolders {
            // Expects the event box's contained control to be a CalendarCompositePanel, because
            // the result of the as-cast is dereferenced straight away.
            get { return (this.controlSidebarBoxEventFolders.ContainedControl as CalendarCompositePanel).EventFolders; }
        }

        /// <summary>
        /// Gets event date selector control.
        /// </summary>
        [CategoryAttribute("Nested controls")]
        public ControlDateSelector DateSelector {
            // Reads from the same CalendarCompositePanel as ControlEventFolders, so the same
            // expectation applies.
            get { return (this.controlSidebarBoxEventFolders.ContainedControl as CalendarCompositePanel).DateSelector; }
        }

        /// <summary>
        /// Gets user task folders control.
        /// </summary>
        [CategoryAttribute("Nested controls")]
        public controlTaskFolders ControlTaskFolders
        {
            get { return controlSidebarBoxTaskFolders.ContainedControl as controlTaskFolders; }
        }

        [CategoryAttribute("Nested controls")]
        public ControlSidebarBoxMailFolders SidebarBoxMails {
            get { return this.controlSidebarBoxMailFolders; }
        }

        [CategoryAttribute("Nested controls")]
        public ControlSidebarBoxEventFolders SidebarBoxEvents {
            get { return controlSidebarBoxEventFolders; }
        }

        [CategoryAttribute("Nested controls")]
        public ControlSidebarBoxTaskFolders SidebarBoxTasks {
            get { return this.controlSidebarBoxTaskFolders; }
        }

        [CategoryAttribute("Nested controls")]
        public ControlSidebarBoxContactsPanel SidebarBoxContacts {
            get { return this.controlSidebarBoxContacts; }
        }

        [CategoryAttribute("Nested controls")]
        public ControlSidebarBoxWidgets SidebarBoxWidgets {
            get { return this.controlSidebarBoxWidgets; }
        }

        /// <summary>
        /// Returns the box even when the team chat feature is unavailable; only its Visible flag
        /// reflects the feature.
        /// </summary>
        [CategoryAttribute("Nested controls")]
        public ControlSidebarBoxTeamChat SidebarBoxTeamChat {
            get { return this.controlSidebarBoxTeamChat; }
        }

        [CategoryAttribute("Nested controls")]
        public ControlSidebarBoxFileSync SidebarBoxFileSync {
            get { return this.controlSidebarBoxFileSync; }
        }

        /// <summary>
        /// Initializes a new instance of the LeftSpine class.
        /// </summary>
        public LeftSpine()
        {
            // Starts in the non-minimized state; openContextMenu shows the display menu only while
            // Minimized is false.
            this.Minimized = false;

            // Creates the boxes and menu items; every statement below dereferences them, so this
            // call must come first.
            this.InitializeComponent();

            // In design mode no settings are read and no server settings are touched, so the
            // designer keeps every item checked and every box at its designer defaults.
            if (!UIUtils.DesignMode) {
                // Hides the two optional items when branding lacks the feature.
                menuItem_Display_TeamChat.Visible = this.CanUseTeamChatFeature;
                menuItem_Display_FileSync.Visible = this.CanUseFileSyncFeature;

                // Each chained assignment sets box visibility and check state from one value. The
                // designer leaves every item checked, so a stored false changes Checked, raises
                // CheckedChanged, and the handler writes that false back and hides the box again.
                menuItem_Display_Mail.Checked = controlSidebarBoxMailFolders.Visible =
                    Program.Settings.GetValue("ShowMailInLeftSpine", true);
                menuItem_Display_Calendar.Checked = controlSidebarBoxEventFolders.Visible =
                    Program.Settings.GetValue("ShowCalendarInLeftSpine", true);
                menuItem_Display_Tasks.Checked = controlSidebarBoxTaskFolders.Visible =
                    Program.Settings.GetValue("ShowTasksInLeftSpine", true);
                menuItem_Display_Contacts.Checked = controlSidebarBoxContacts.Visible =
                    Program.Settings.GetValue("ShowContactsInLeftSpine", true);
                // Widgets default to hidden: with no stored value, Checked goes from the
                // designer's true to false, so the handler stores ShowWidgetsInLeftSpine=false and
                // hides the box.
                menuItem_Display_Widgets.Checked = controlSidebarBoxWidgets.Visible =
                    Program.Settings.GetValue("ShowWidgetsInLeftSpine", false);

                // Shown only when the integration is installed, the common setting is on and
                // branding allows the feature; if any one is false, both the item and the box end
                // up off.
                menuItem_Display_TeamChat.Checked = controlSidebarBoxTeamChat.Visible =
                    ZaltaVexIntegration.IsTeamChatInstalled && UI.CommonSettings.ShowTeamChatInLeftSpine && this.CanUseTeamChatFeature;
                menuItem_Display_FileSync.Checked = controlSidebarBoxFileSync.Visible =
                    ZaltaVexIntegration.IsFileSyncInstalled && UI.CommonSettings.ShowFileSyncInLeftSpine && this.CanUseFileSyncFeature;

                // Each item is editable only if the server allows that setting, and a disabled
                // item still shows its current check state.
                menuItem_Display_Calendar.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowCalendarInLeftSpine");
                menuItem_Display_Contacts.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowContactsInLeftSpine");
                menuItem_Display_Mail.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowMailInLeftSpine");
                menuItem_Display_Tasks.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowTasksInLeftSpine");
                menuItem_Display_Widgets.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowWidgetsInLeftSpine");
                // Team chat and file sync additionally need the integration installed before the
                // user may toggle them.
                menuItem_Display_TeamChat.Enabled = ZaltaVexIntegration.IsTeamChatInstalled && ServerSettings.Instance.IsSettingAllowedToEdit("ShowTeamChatInLeftSpine");
                menuItem_Display_FileSync.Enabled = ZaltaVexIntegration.IsFileSyncInstalled && ServerSettings.Instance.IsSettingAllowedToEdit("ShowFileSyncInLeftSpine");

                // Lets a later server settings import re-apply the stored visibility values.
                ServerSettings.Instance.ServerSettingsImported += this.ServerSettings_Imported;
            }

            // Set before InitColors so this call goes past the initialized guard and applies
            // borders to the boxes.
            this.initialized = true;
            this.InitColors();
        }

        /// <summary>
        /// Handles the ServerSettingsImported event of the ServerSettings control.
        /// </summary>
        private void ServerSettings_Imported()
        {
            // The re-sync body runs only in this branch, marshalled onto the control's thread
            // through Marshalling.SafeInvoke.
            if (this.InvokeRequired)
            {
                Marshalling.SafeInvoke(this, new MethodInvoker(delegate
                {
                    // The current check state is the lookup default, so a missing key compares
                    // equal and leaves that item unchanged.
                    if (this.menuItem_Display_Calendar.Checked != Program.Settings.GetValue("ShowCalendarInLeftSpine", this.menuItem_Display_Calendar.Checked))
                    {
                        this.menuItem_Display_Calendar.Checked = Program.Settings.GetValue("ShowCalendarInLeftSpine", this.menuItem_Display_Calendar.Checked);
                        // The handler ignores its sender, so null is passed; it stores the setting
                        // and updates the box's visibility.
                        this.menuItem_Display_Calendar_CheckedChanged(null, EventArgs.Empty);
                    }

                    if (this.menuItem_Display_Contacts.Checked != Program.Settings.GetValue("ShowContactsInLeftSpine", this.menuItem_Display_Contacts.Checked))
                    {
                        this.menuItem_Display_Contacts.Checked = Program.Settings.GetValue("ShowContactsInLeftSpine", this.menuItem_Display_Contacts.Checked);
                        this.menuItem_Display_Contacts_CheckedChanged(null, EventArgs.Empty);
                    }

                    if (this.menuItem_Display_Mail.Checked != Program.Settings.GetValue("ShowMailInLeftSpine", this.menuItem_Display_Mail.Checked))
                    {
                        this.menuItem_Display_Mail.Checked = Program.Settings.GetValue("ShowMailInLeftSpine", this.menuItem_Display_Mail.Checked);
                        this.menuItem_Display_Mail_CheckedChanged(null, EventArgs.Empty);
                    }

                    if (this.menuItem_Display_Tasks.Checked != Program.Settings.GetValue("ShowTasksInLeftSpine", this.menuItem_Display_Tasks.Checked))
                    {
                        this.menuItem_Display_Tasks.Checked = Program.Settings.GetValue("ShowTasksInLeftSpine", this.menuItem_Display_Tasks.Checked);
                        this.menuItem_Display_Tasks_CheckedChanged(null, EventArgs.Empty);
                    }

                    if (this.menuItem_Display_Widgets.Checked != Program.Settings.GetValue("ShowWidgetsInLeftSpine", this.menuItem_Display_Widgets.Checked))
                    {
                        this.menuItem_Display_Widgets.Checked = Program.Settings.GetValue("ShowWidgetsInLeftSpine", this.menuItem_Display_Widgets.Checked);
                        this.menuItem_Display_Widgets_CheckedChanged(null, EventArgs.Empty);
                    }

                    // Team chat and file sync follow UI.CommonSettings instead of
                    // Program.Settings, and are skipped entirely when branding lacks the feature.
                    if (this.CanUseTeamChatFeature && this.menuItem_Display_TeamChat.Checked != UI.CommonSettings.ShowTeamChatInLeftSpine)
                    {
                        this.menuItem_Display_TeamChat.Checked = UI.CommonSettings.ShowTeamChatInLeftSpine;
                        this.menuItem_Display_TeamChat_CheckedChanged(null, EventArgs.Empty);
                    }

                    if (this.CanUseFileSyncFeature && this.menuItem_Display_FileSync.Checked != UI.CommonSettings.ShowFileSyncInLeftSpine)
                    {
                        this.menuItem_Display_FileSync.Checked = UI.CommonSettings.ShowFileSyncInLeftSpine;
                        this.menuItem_Display_FileSync_CheckedChanged(null, EventArgs.Empty);
                    }
                }), new object[0]);
            }
        }

        protected override void InitColors()
        {
            // The base class updates its colors first; the per-box border handling follows.
            base.InitColors();

            if (UIUtils.DesignMode) {
                return;
            }

            // Before the constructor finishes, the box updates are skipped.
            if (this.initialized)
            {
                // One theme flag sets PaintBorder on all seven boxes alike.
                bool showLeftSpineBorder = ThemeManager.Instance.ActiveTheme.ShowBorderAroundLeftSidebarBox;

                this.controlSidebarBoxContacts.PaintBorder = showLeftSpineBorder;
                this.controlSidebarBoxEventFolders.PaintBorder = showLeftSpineBorder;
                this.controlSidebarBoxMailFolders.PaintBorder = showLeftSpineBorder;
                this.controlSidebarBoxTaskFolders.PaintBorder = showLeftSpineBorder;
                this.controlSidebarBoxWidgets.PaintBorder = showLeftSpineBorder;

                this.controlSidebarBoxTeamChat.PaintBorder = showLeftSpineBorder;
                this.controlSidebarBoxFileSync.PaintBorder = showLeftSpineBorder;
            }

        }

        private void menuItem_Display_Mail_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for user clicks and also whenever the constructor or the import handler changes
            // Checked, so the stored value and the box visibility always follow the check state.
            Program.Settings.SetValue("ShowMailInLeftSpine", this.menuItem_Display_Mail.Checked);
            this.controlSidebarBoxMailFolders.Visible = this.menuItem_Display_Mail.Checked;
        }

        private void menuItem_Display_Calendar_CheckedChanged(object sender, EventArgs e)
        {
            Program.Settings.SetValue("ShowCalendarInLeftSpine", this.menuItem_Display_Calendar.Checked);
            this.controlSidebarBoxEventFolders.Visible = this.menuItem_Display_Calendar.Checked;
        }

        private void menuItem_Display_Tasks_CheckedChanged(object sender, EventArgs e)
        {
            Program.Settings.SetValue("ShowTasksInLeftSpine", this.menuItem_Display_Tasks.Checked);
            this.controlSidebarBoxTaskFolders.Visible = this.menuItem_Display_Tasks.Checked;
        }

        private void menuItem_Display_Contacts_CheckedChanged(object sender, EventArgs e)
        {
            Program.Settings.SetValue("ShowContactsInLeftSpine", this.menuItem_Display_Contacts.Checked);
            this.controlSidebarBoxContacts.Visible = this.menuItem_Display_Contacts.Checked;
        }

        private void menuItem_Display_Widgets_CheckedChanged(object sender, EventArgs e)
        {
            Program.Settings.SetValue("ShowWidgetsInLeftSpine", this.menuItem_Display_Widgets.Checked);
            this.controlSidebarBoxWidgets.Visible = this.menuItem_Display_Widgets.Checked;
        }

        private void menuItem_Display_TeamChat_CheckedChanged(object sender, EventArgs e)
        {
            // With the feature unavailable, nothing is stored and the box keeps the visibility the
            // constructor gave it.
            if (this.CanUseTeamChatFeature) {
                Program.Settings.SetValue("ShowTeamChatInLeftSpine", this.menuItem_Display_TeamChat.Checked);
                this.controlSidebarBoxTeamChat.Visible = this.menuItem_Display_TeamChat.Checked;
            }
        }

        private void menuItem_Display_FileSync_CheckedChanged(object sender, EventArgs e)
        {
            if (this.CanUseFileSyncFeature) {
                Program.Settings.SetValue("ShowFileSyncInLeftSpine", this.menuItem_Display_FileSync.Checked);
                this.controlSidebarBoxFileSync.Visible = this.menuItem_Display_FileSync.Checked;
            }
        }

        protected override void openContextMenu(Control control, Point location)
        {
            // While the sidebar is minimized, right-clicking shows no display menu.
            if (!this.Minimized)
            {
                this.contextMenuDisplay.Show(control, location);
            }
        }
    }
}
