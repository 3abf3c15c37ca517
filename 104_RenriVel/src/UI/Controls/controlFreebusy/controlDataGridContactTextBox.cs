using System;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls.controlFreebusy {
    /// <summary>
    /// Contact textbox hosted as a grid editing control; it tracks its row and grid, and marks the
    /// cell dirty on every text change.
    /// </summary>
    public class controlDataGridContactTextBox : ControlContactTextBox, IDataGridViewEditingControl {
        private int rowIndex;
        private DataGridView dataGridView;
        private bool valueChanged;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle) {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        public DataGridView EditingControlDataGridView
        {
            get
            {
                return dataGridView;
            }
            set
            {
                dataGridView = value;
            }
        }

        /// <summary>
        /// While the suggestion list is shown, the committed value is a suggestion's detail string
        /// rather than the typed text.
        /// </summary>
        public object EditingControlFormattedValue {
            get {
                String strReturn;

                if (dataGrid.Visible) {
                    //if the suggestion list is on, first try to get the mouse is hoving upon one specific item
                    Point p = dataGrid.PointToClient(Control.MousePosition);
                    // The item under the mouse wins over the keyboard selection, so a click on a
                    // suggestion commits that suggestion.
                    if ((dataGrid.GetItem(p) as Suggestion) != null)
                        return (dataGrid.GetItem(p) as Suggestion).Detail;

                    //try to get the selected item on the suggestionlist if the mouse is hoving over nothing
                    foreach (Object obj in dataGrid.SelectedItems) {
                        strReturn = (obj as Suggestion).Detail;
                        return strReturn;//need the detail string
                    }

                    return "";
                } else {
                    return this.Text;
                }
            }
            // Values that are not strings, including null, are ignored and leave the text
            // unchanged.
            set {
                if (value is String) {
                    this.Text = (String)value;
                }
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return valueChanged;
            }
            set
            {
                valueChanged = value;
            }
        }

        /// <summary>
        /// Returning true keeps every key, including arrows and Enter, in this control so
        /// suggestion-list navigation is not taken over by the grid.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey) {
            return true;
        }

        public Cursor EditingPanelCursor
        {
            get
            {
                return base.Cursor;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// Prepares the currently selected cell for editing.
        /// </summary>
        /// <param name="selectAll">true to select all of the cell's content; otherwise, false.</param>
        public void PrepareEditingControlForEdit(bool selectAll) {
            // Only the width is matched to the cell; selectAll is not used.
            this.Width = dataGridView.CurrentCell.Size.Width;
        }

        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }
        //----------------------------------------------------
        public controlDataGridContactTextBox() : base() {
            // Settings suited to a single grid cell: no border, calendar addresses, and at most
            // five suggestions.
            this.DrawBorder = false;
            this.LookupAddressType = RenriVel.Accounts.AddressType.CalendarAddress;
            this.ExpandDistributionListAfterSuggestionSelected = true;
            this.MaxEntries = 5;
            // Suggestions are filled from contacts using the text typed so far by the contact text
            // box itself (OnSuggestionNeeded).
        }

        /// <summary>
        /// This runs on every text change, including setting Text from InitializeEditingControl,
        /// and needs EditingControlDataGridView to be set first.
        /// </summary>
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            valueChanged = true;
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
