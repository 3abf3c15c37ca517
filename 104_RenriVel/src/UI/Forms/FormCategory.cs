/*
 * Edits a category's name, RGB colour, key shortcut and item-kind flags in one dialog built
 * entirely in code. The caller sets the properties and Enable... switches before showing it, then
 * reads the same properties back after an OK result. Colour and shortcut live in private fields
 * whose setters mirror them into the colour button and the read-only shortcut box, while the name
 * and the five kinds are read straight from their controls. OK closes the dialog only after a
 * non-blank name passes every ValidateResult handler; Cancel closes it at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.MSGraph;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Dialog that edits one category (tag) of the categories manager: its name, colour, shortcut
    /// and the kinds of items (mails, events, contacts, tasks, notes) it applies to. Each part can
    /// be turned off by the caller (Enable...). On OK the caller's ValidateResult handlers may
    /// refuse the values (Valid = false), and the dialog then stays open.
    /// </summary>
    public class FormCategory : BorderlessBaseForm
    {
        /// <summary>Arguments of <see cref="ValidateResult"/>: a handler sets Valid to false to keep the dialog open.</summary>
        public class ValidationEventArgs : EventArgs
        {
            /// <summary>
            /// Starts true, so with no handler attached OK closes the dialog; all handlers share
            /// this one object, so the last handler to write Valid decides.
            /// </summary>
            public bool Valid { get; set; } = true;
        }

        private readonly TextBox textName;
        private readonly Button buttonColor;
        private readonly TextBox textShortcut;
        private readonly CheckBox checkMail;
        private readonly CheckBox checkEvent;
        private readonly CheckBox checkContact;
        private readonly CheckBox checkTask;
        private readonly CheckBox checkNote;
        private readonly Label labelShortcut;
        /// <summary>
        /// RGB in the low 24 bits with no alpha byte, or null for no colour; it is written only
        /// through the Color setter so the button stays in step.
        /// </summary>
        private int? color;
        /// <summary>
        /// Holds the full key data including modifier flags, e.g. Keys.K | Keys.Control for Ctrl+K;
        /// Keys.None means no shortcut.
        /// </summary>
        private Keys shortcut;

        /// <param name="newCategory">Whether the dialog creates a category rather than edits one; decides the title.</param>
        public FormCategory(bool newCategory)
        {
            Text = newCategory ? Resources.UI.Controls_base.AddTag : Resources.UI_base.Tag;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;

            // Two columns: labels sized to their content on the left, controls taking the
            // remaining width on the right.
            var layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                AutoSize = true,
                Padding = new Padding(10),
            };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            textName = new TextBox { Dock = DockStyle.Fill };
            layout.Controls.Add(new Label { Text = Resources.UI.Forms.CategoriesColumnName, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(textName, 1, 0);

            buttonColor = new Button { Width = 60, FlatStyle = FlatStyle.Flat, Anchor = AnchorStyles.Left };
            buttonColor.Click += buttonColor_Click;
            // The colour button sits in the right column of row 1, between the name in row 0 and
            // the shortcut in row 2.
            layout.Controls.Add(buttonColor, 1, 1);

            labelShortcut = new Label { Text = Resources.UI.Forms.Shortcut, AutoSize = true, Anchor = AnchorStyles.Left };
            // Read-only so typing never inserts text, and ShortcutsEnabled off so the box's own
            // clipboard shortcuts don't act on keys meant as the category shortcut.
            textShortcut = new TextBox { Dock = DockStyle.Fill, ReadOnly = true, ShortcutsEnabled = false };
            textShortcut.KeyDown += textShortcut_KeyDown;
            layout.Controls.Add(labelShortcut, 0, 2);
            layout.Controls.Add(textShortcut, 1, 2);

            checkMail = new CheckBox { Text = Resources.UI.Forms.Mail, AutoSize = true };
            checkEvent = new CheckBox { Text = Resources.UI.Forms.Calendar, AutoSize = true };
            checkContact = new CheckBox { Text = Resources.UI.Forms.Contacts, AutoSize = true };
            checkTask = new CheckBox { Text = Resources.UI.Forms.Tasks, AutoSize = true };
            checkNote = new CheckBox { Text = Resources.UI.Forms.Notes, AutoSize = true };
            // The five check boxes fill rows 3 to 7 of the right column, which leaves row at 8 for
            // the button bar.
            int row = 3;
            foreach (var check in new[] { checkMail, checkEvent, checkContact, checkTask, checkNote })
            {
                layout.Controls.Add(check, 1, row++);
            }

            // Right-to-left flow puts the first added button, Cancel, at the far right with OK to
            // its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
            // OK carries no DialogResult, so pressing it (or Enter, through AcceptButton) only
            // runs buttonOk_Click, which decides whether the dialog closes.
            var buttonOk = new Button { Text = Resources.UI.Forms.Ok, AutoSize = true };
            buttonOk.Click += buttonOk_Click;
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            layout.Controls.Add(buttons, 0, row);
            layout.SetColumnSpan(buttons, 2);

            Controls.Add(layout);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(340, 300);
            // color is still null here, so the button starts showing the empty-set sign on the
            // window background.
            UpdateColorButton();
        }

        /// <summary>Raised on OK; the dialog closes only when every handler leaves Valid set.</summary>
        public event EventHandler<ValidationEventArgs> ValidateResult;

        /// <summary>The account the category belongs to; decides which colours are offered.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAccountWithCategoriesManagement Account { get; set; }

        /// <summary>The colour as RGB without alpha; null for no colour.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int? Color
        {
            get => color;
            set
            {
                color = value;
                UpdateColorButton();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayName
        {
            get => textName.Text;
            set => textName.Text = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Keys Shortcut
        {
            get => shortcut;
            set
            {
                shortcut = value;
                // KeysConverter turns the flag combination into readable text; Keys.None gives an
                // empty box instead of a name for None.
                textShortcut.Text = value == Keys.None ? string.Empty : new KeysConverter().ConvertToString(value);
            }
        }

        /// <summary>
        /// Toggles ReadOnly, not Enabled, so a locked name is still shown normally and can be
        /// selected.
        /// </summary>
        public bool EnableNameEdit { get => !textName.ReadOnly; set => textName.ReadOnly = !value; }

        /// <summary>
        /// The getter reads only the text box; the setter switches the label together with it.
        /// </summary>
        public bool EnableShortcut { get => textShortcut.Enabled; set => textShortcut.Enabled = labelShortcut.Enabled = value; }

        /// <summary>
        /// Each Use/Enable pair maps straight to one check box's Checked and Enabled state; the
        /// form keeps no copy of its own.
        /// </summary>
        public bool UseMail { get => checkMail.Checked; set => checkMail.Checked = value; }
        public bool EnableMail { get => checkMail.Enabled; set => checkMail.Enabled = value; }
        public bool UseEvent { get => checkEvent.Checked; set => checkEvent.Checked = value; }
        public bool EnableEvent { get => checkEvent.Enabled; set => checkEvent.Enabled = value; }
        public bool UseContact { get => checkContact.Checked; set => checkContact.Checked = value; }
        public bool EnableContact { get => checkContact.Enabled; set => checkContact.Enabled = value; }
        public bool UseTask { get => checkTask.Checked; set => checkTask.Checked = value; }
        public bool EnableTask { get => checkTask.Enabled; set => checkTask.Enabled = value; }
        public bool UseNote { get => checkNote.Checked; set => checkNote.Checked = value; }
        public bool EnableNote { get => checkNote.Enabled; set => checkNote.Enabled = value; }

        private void UpdateColorButton()
        {
            // OR-ing in a full alpha byte makes the stored RGB opaque for display, e.g. 0x3366CC
            // becomes 0xFF3366CC.
            buttonColor.BackColor = color.HasValue ? System.Drawing.Color.FromArgb(unchecked((int)0xff000000) | color.Value) : SystemColors.Window;
            buttonColor.Text = color.HasValue ? string.Empty : "\u2205";
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            // Gmail and Exchange keep only their own preset colours; local tags take any colour.
            using FormLocalLabelColorPicker picker = Account is GdataAccount ? new FormGmailLabelColorPicker()
                : (object)Account is ExchangeAccount or MSGraphAccount ? new FormEWSLabelColorPicker()
                : new FormLocalLabelColorPicker();
            // The picker gets the current colour as opaque, or Transparent when none is set, which
            // the code below reads back as no colour.
            picker.SelectedColor = color.HasValue ? System.Drawing.Color.FromArgb(unchecked((int)0xff000000) | color.Value) : System.Drawing.Color.Transparent;
            if (picker.ShowDialog(this) == DialogResult.OK)
            {
                // Transparent or Empty from the picker clears the colour; otherwise the alpha byte
                // is masked off, e.g. 0xFF3366CC becomes 0x3366CC. Going through the Color
                // property also repaints the button.
                Color = picker.SelectedColor != System.Drawing.Color.Transparent && picker.SelectedColor != System.Drawing.Color.Empty
                    ? picker.SelectedColor.ToArgb() & ~unchecked((int)0xff000000)
                    : null;
            }
        }

        private void textShortcut_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press is swallowed, so the box only ever shows the text written by the
            // Shortcut setter.
            e.SuppressKeyPress = true;
            // Delete and Backspace clear the shortcut; a lone modifier is not a shortcut.
            if (e.KeyCode is Keys.Delete or Keys.Back)
            {
                Shortcut = Keys.None;
            }
            else if (e.KeyCode is not (Keys.ControlKey or Keys.ShiftKey or Keys.Menu or Keys.Tab or Keys.Escape or Keys.Enter))
            {
                // The test is on KeyCode alone, so Enter, Tab or Escape are ignored even with
                // modifiers held; pressing K while Ctrl is down stores KeyData, Keys.K |
                // Keys.Control.
                Shortcut = e.KeyData;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only name makes OK do nothing, leaving the dialog open without
            // a message.
            if (string.IsNullOrWhiteSpace(DisplayName))
            {
                return;
            }

            var args = new ValidationEventArgs();
            // Without subscribers the null-conditional call is skipped and Valid keeps its default
            // true.
            ValidateResult?.Invoke(this, args);
            if (args.Valid)
            {
                // Setting DialogResult is what closes the modal dialog.
                DialogResult = DialogResult.OK;
            }
        }
    }
}
