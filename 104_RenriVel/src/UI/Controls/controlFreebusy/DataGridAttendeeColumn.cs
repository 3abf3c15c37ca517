/*
 * Column whose cell template is a DataGridAttendeeCell, so new rows get attendee cells.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls.controlFreebusy {
    public class DataGridAttendeeColumn : DataGridViewColumn {
        public DataGridAttendeeColumn()
            : base(new DataGridAttendeeCell()) {
        }
    }
}
