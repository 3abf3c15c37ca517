using System;
using System.Windows.Forms;
using RenriVel.UI.Controls.Freebusy;

namespace RenriVel.UI.Controls.controlFreebusy {
    /// <summary>
    /// Represents a textbox cell in a <see cref="T:System.Windows.Forms.DataGridView"></see> that allows editing and can be autocompleted.
    /// </summary>
    public class DataGridAttendeeCell : DataGridViewTextBoxCell {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle) {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            controlDataGridContactTextBox editingControlTB = this.DataGridView.EditingControl as controlDataGridContactTextBox;

            // A cell holding anything other than an attendee, including null, starts editing with
            // an empty box.
            if (this.Value is FreebusyAttendees) {
                FreebusyAttendees attendee = (FreebusyAttendees) this.Value;

                if (attendee.Address.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                    editingControlTB.Text = attendee.Address.OriginalString.Substring(7);
                else
                    editingControlTB.Text = attendee.Address.OriginalString;
            } else
                editingControlTB.Text = String.Empty;
        }

        /// <summary>
        /// The grid creates or reuses an editing control of this type, which is why
        /// InitializeEditingControl can cast EditingControl to it.
        /// </summary>
        public override Type EditType
        {
            get
            {
                // Return the type of the editing contol that DataGridViewTextBoxCell uses.
                return typeof(controlDataGridContactTextBox);
            }
        }

        public override Type ValueType
        {
            get
            {
                // Return the type of the value that DataGridViewTextBoxCell contains.
                return typeof(string);
            }
        }
    }
}
