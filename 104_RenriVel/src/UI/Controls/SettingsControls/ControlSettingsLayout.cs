/*
 * Maps the layout settings for the mail panel and the sidebar onto two groups of three radio
 * buttons, and back again. LoadSettings reads Program.Settings and checks one radio in each group.
 * SaveSettingsInternal reads which radios are checked and writes the matching enum values back, so
 * the two methods must stay mirror images. GetAllowedControls gives the base class a table from
 * setting names to the radios that show them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Settings;

namespace RenriVel.UI.Controls.SettingsControls;

public partial class ControlSettingsLayout : ControlSettingsBase
{
    public ControlSettingsLayout()
    {
        InitializeComponent();
    }

    public override void LoadSettings()
    {
        // Hidden is tested before Bottom, and any value other than Hidden or Bottom falls through
        // to the left radio, which SaveSettingsInternal writes back as MailPanelPosition.Right.
        bool isMailPanelVisible = Program.Settings.MailPanelPositionOptions != MailPanelPosition.Hidden;
        bool isMailPanelOnTheBottom =
            Program.Settings.MailPanelPositionOptions == MailPanelPosition.Bottom;
        if (!isMailPanelVisible)
            radio_Layout_MessagePanelOff.Checked = true;
        else if (isMailPanelOnTheBottom)
            radio_Layout_MessageOnTheBottom.Checked = true;
        else
            radio_Layout_MessageOnTheLeft.Checked = true;

        // The sidebar uses the same three-way choice: Minimized, for example, is visible and
        // minimized, so the minimized radio is checked, while any value other than Hidden or
        // Minimized shows as expanded.
        bool isSidebarVisible = Program.Settings.SidebarStateOptions != SidebarState.Hidden;
        bool sidebarIsMinimized =
            Program.Settings.SidebarStateOptions == SidebarState.Minimized;
        if (!isSidebarVisible)
            radio_Layout_SidebarHidden.Checked = true;
        else if (sidebarIsMinimized)
            radio_Layout_SidebarMinimized.Checked = true;
        else
            radio_Layout_SidebarExpanded.Checked = true;
    }

    public override void SaveSettingsInternal()
    {
        // Reverses LoadSettings: the hidden radio is tested first, then minimized, and anything
        // else, including no radio checked, saves Expanded.
        bool isSidebarVisible = !radio_Layout_SidebarHidden.Checked;
        bool sidebarIsMinimized = radio_Layout_SidebarMinimized.Checked;
        if (!isSidebarVisible)
            Program.Settings.SidebarStateOptions = SidebarState.Hidden;
        else if (sidebarIsMinimized)
            Program.Settings.SidebarStateOptions = SidebarState.Minimized;
        else
            Program.Settings.SidebarStateOptions = SidebarState.Expanded;

        // With neither the Off nor the Bottom radio checked, the mail panel is saved as Right.
        bool isMailPanelVisible = !radio_Layout_MessagePanelOff.Checked;
        bool isMailPanelOnTheBottom = radio_Layout_MessageOnTheBottom.Checked;
        if (!isMailPanelVisible)
            Program.Settings.MailPanelPositionOptions = MailPanelPosition.Hidden;
        else if (isMailPanelOnTheBottom)
            Program.Settings.MailPanelPositionOptions = MailPanelPosition.Bottom;
        else
            Program.Settings.MailPanelPositionOptions = MailPanelPosition.Right;
    }

    protected override Dictionary<string, Control[]> GetAllowedControls()
    {
        // Each radio group is listed under two setting names, so either name maps to all three
        // radios of its group.
        Dictionary<string, Control[]> allowedControls = [];
        allowedControls.Add("MailPanelOnBottom",
        [
            radio_Layout_MessageOnTheBottom,
            radio_Layout_MessageOnTheLeft,
            radio_Layout_MessagePanelOff
        ]);
        allowedControls.Add("ShowMailPanel", [
            radio_Layout_MessageOnTheBottom,
            radio_Layout_MessageOnTheLeft,
            radio_Layout_MessagePanelOff
        ]);
        allowedControls.Add("SidebarMinimized", [
            radio_Layout_SidebarExpanded,
            radio_Layout_SidebarMinimized,
            radio_Layout_SidebarHidden
        ]);
        allowedControls.Add("SidebarVisible", [
            radio_Layout_SidebarExpanded,
            radio_Layout_SidebarMinimized,
            radio_Layout_SidebarHidden
        ]);
        return allowedControls;
    }
}
