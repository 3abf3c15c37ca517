/*
 * Inherits everything from ControlToolStripButtonMailAccounts and adds no behaviour of its own.
 */
namespace RenriVel.UI.Controls.ToolStripButtons
{
    public class ControlToolStripButtonScheduleAccounts
        : ControlToolStripButtonMailAccounts
    {
        public ControlToolStripButtonScheduleAccounts()
            : base()
        {

        }
    }
}
