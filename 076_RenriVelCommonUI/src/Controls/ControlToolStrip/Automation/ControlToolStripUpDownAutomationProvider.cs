using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlToolStrip.Automation;

/// <summary>
/// Adds required accessibility values to the <see cref="ControlToolStripUpDown"/>'s default provider.
/// </summary>
public class ControlToolStripUpDownAutomationProvider : UiaRootControlBase<ControlToolStripUpDown>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ControlToolStripUpDownAutomationProvider"/> class.
    /// </summary>
    /// <param name="upDown">The owner <see cref="ControlToolStripUpDown"/>.</param>
    public ControlToolStripUpDownAutomationProvider(ControlToolStripUpDown upDown) : base(upDown, 50016)
    {
    }
}
