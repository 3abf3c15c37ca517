/*
 * Shows a two-column grid of caption and text box pairs for account, contact and free-text values,
 * and exposes each box's current text through read-only properties. Each constructor first builds
 * the grid through InitializeComponent. It then calls hideNonUsedFields, which removes every row
 * whose caption name matches none of the requested field words and collapses that row to zero
 * height. The parameterless constructor keeps only the username and password rows.
 */
using RenriVel.Common.UI.Themes;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    public partial class ControlPredefinedFormFields : UserControl
    {
        #region Properties
        public string Username
        {
            get { return textUsername.Text; }
        }

        public string Nick
        {
            get { return textNick.Text; }
        }

        public string Password
        {
            get { return textPassword.Text; }
        }

        public string JName
        {
            get { return textName.Text; }
        }

        public string FirstName
        {
            get { return textFirstName.Text; }
        }

        public string LastName
        {
            get { return textLastName.Text; }
        }

        public string Email
        {
            get { return textEmail.Text; }
        }

        public string Address
        {
            get { return textAddress.Text; }
        }

        public string City
        {
            get { return textCity.Text; }
        }

        public string State
        {
            get { return textState.Text; }
        }

        public string Zip
        {
            get { return textZip.Text; }
        }

        public string Phone
        {
            get { return textPhone.Text; }
        }

        public string Url
        {
            get { return textURL.Text; }
        }

        public string Date
        {
            get { return textDate.Text; }
        }

        public string Misc
        {
            get { return textMisc.Text; }
        } 
        #endregion

        #region Override Properties
        /// <summary>
        /// Replaces the control's own Text, so reading Text returns what is typed in the text row
        /// rather than a caption of the user control.
        /// </summary>
        public override string Text
        {
            get { return textText.Text; }
        } 
        #endregion

        public string Key
        {
            get { return textKey.Text; }
        } 
        #region Constructor
        public ControlPredefinedFormFields()
        {
            InitializeComponent();

            List<string> list = new List<string>();
            list.Add("username");
            list.Add("password");

            hideNonUsedFields(list);
        }
        #endregion

        /// <summary>
        /// Matching is by substring on the lowercased label name, so entries must be lowercase. For
        /// example, "name" keeps the Username, Name, FirstName and LastName rows, because
        /// "labelusername" contains "name", while "Name" keeps none of them. An empty list removes
        /// every label row, and a null list throws when the first label row is checked.
        /// </summary>
        private void hideNonUsedFields(List<string> fields)
        {
            for (int i = 0; i < tableLayoutPanel.RowCount; i++)
            {
                Control c = tableLayoutPanel.GetControlFromPosition(0, i);

                // Rows whose first cell is empty or holds something other than a Label are left as
                // they are.
                if (c is Label)
                {
                    bool keep = false;
                    foreach (string s in fields)
                    {
                        if (c.Name.ToLower().Contains(s))
                        {
                            keep = true;
                            break;
                        }
                    }

                    if (!keep)
                    {
                        Control c1 = tableLayoutPanel.GetControlFromPosition(0, i);
                        Control c2 = tableLayoutPanel.GetControlFromPosition(1, i);
                        // The caption and its text box are taken out of the grid and disposed. The
                        // null checks cover a row with no control in one of its cells.
                        tableLayoutPanel.Controls.Remove(c1);
                        tableLayoutPanel.Controls.Remove(c2);
                        c1?.Dispose();
                        c2?.Dispose();
                        // Removing the controls does not free the row's space; an absolute height
                        // of 0 makes the row take none, so the remaining rows close up.
                        tableLayoutPanel.RowStyles[i].SizeType = SizeType.Absolute;
                        tableLayoutPanel.RowStyles[i].Height = 0;
                    }
                }
            }
        }

        public ControlPredefinedFormFields(List<string> fields)
        {
            InitializeComponent();
            hideNonUsedFields(fields);
        }

        private void ControlPredefinedFormFields_Load(object sender, EventArgs e)
        {          
        }
    }
}
