/*
 * Adds nothing to the mail-account drop-down and inherits its behaviour unchanged.
 */
namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonScheduleAccounts : ControlToolStripButtonMailAccounts
    {
        public ControlToolStripButtonScheduleAccounts()
            : base()
        { }
    }
}
