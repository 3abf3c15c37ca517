using RenriVel.UI.Controls.ControlSidebar;
namespace RenriVel.UI.Controls.LeftSpine;

/// <summary>
/// A sidebox for team chat that has no folder control.
/// </summary>
public class ControlSidebarBoxTeamChat : LeftSpineSidebarBox
{
    /// <summary>
    /// Initializes an instance of this class.
    /// </summary>
    public ControlSidebarBoxTeamChat() : base(null)
    {
    }

    /// <inheritdoc />
    public override RenriVel.UI.Controls.Folders.ControlFoldersBase ControlFolders => null;
}
