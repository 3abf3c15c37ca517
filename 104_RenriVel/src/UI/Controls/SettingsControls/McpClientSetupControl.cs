using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// The panel of a settings page that sets up an MCP client. ControlSettingsBase counts it as a
/// setting control that never marks the page dirty; it has no members of its own yet.
/// </summary>
public class McpClientSetupControl : UserControl
{
}
