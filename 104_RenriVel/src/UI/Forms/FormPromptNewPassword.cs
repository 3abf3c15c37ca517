/*
 * A dialog that takes a new password typed twice. On OK it stores the text in Password and closes
 * with DialogResult.OK only if both boxes match and the text reaches MinLength; otherwise it shows
 * a warning and stays open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public partial class FormPromptNewPassword : BorderlessBaseForm
    {
        [DefaultValue(0)]
        public int MinLength { get; set; }

        [DefaultValue("")]
        public string Password { get; set; } = string.Empty;

        public FormPromptNewPassword()
        {
            InitializeComponent();
            // At runtime the minimum is 8 even though the DefaultValue attribute says 0, so a
            // caller that wants another limit sets MinLength after construction.
            MinLength = 8;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // Returning without setting DialogResult keeps the dialog open, because button_OK has
            // no DialogResult of its own.
            if (!text_Password1.Text.Equals(text_Password2.Text))
            {
                MessageBox.Show(this, Resources.UI.Forms.PasswordNotMatch, Resources.UI.Forms.PasswordNotMatchTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // For example, with MinLength 8 a matching 7-character entry is rejected here.
            if (text_Password1.Text.Length < MinLength)
            {
                MessageBox.Show(this, string.Format(Resources.UI.Forms.PasswordNotMinLength, MinLength), Resources.UI.Forms.PasswordNotMinLengthTitle, 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Password = text_Password1.Text;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

    }
}
