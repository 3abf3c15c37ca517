/*
 * Shows a Jabber in-band registration form inside a Windows Forms control. It has two modes: a
 * predefined username/password block, or one table row per field of a RegistrationForm. LoadForm
 * clears the inner table and builds one FormField per field, and each FormField creates its own
 * input control and label in that table. ValidateForm and FillInResponse then walk the same
 * formFields list, so LoadForm must run before either is called. FillInResponse throws once
 * CreateStandardLoginControls has switched the control into standard-login mode.
 */
#region Using Directives

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Protocols.Jabber.Registration;
using RenriVel.UI.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ControlTextBox = RenriVel.Common.UI.Controls.ControlTextBox;

#endregion

namespace RenriVel.UI.Controls
{
    public class ControlJabberRegistrationForm : UserControl
    {
        /// <summary>
        /// One entry per field of the last loaded form, in field order, hidden fields included;
        /// null until LoadForm runs.
        /// </summary>
        private List<FormField> formFields;

        private IContainer components;
        private ToolTip tip;
        private ErrorProvider error;
        private TableLayoutPanelEx panelForm;
        private LabelEx labelInstructions;
        private TableLayoutPanelEx tableLayoutPanel;

        /// <summary>
        /// Set to true by CreateStandardLoginControls; nothing in this class sets it back to false.
        /// </summary>
        public bool IsStandardLoginScreen { get; private set; }

        public string Username
        {
            get
            {
                if (!IsStandardLoginScreen)
                    return string.Empty;

                // Relies on CreateStandardLoginControls having left the predefined block as the
                // only child of panelForm.
                return ((ControlPredefinedFormFields)panelForm.Controls[0]).Username;
            }
        }

        public string Password
        {
            get
            {
                if (!IsStandardLoginScreen)
                    return string.Empty;

                return ((ControlPredefinedFormFields)panelForm.Controls[0]).Password;
            }
        }

        public ControlJabberRegistrationForm()
        {
            InitializeComponent();
            labelInstructions.Font = FontCache.CreateFont(Font, FontStyle.Bold);
        }

        public void CreateStandardLoginControls(string instructions)
        {
            // Dropping the earlier rows and controls makes the predefined block child 0, which
            // Username and Password read through the cast on Controls[0].
            panelForm.Controls.ClearAndDispose();
            panelForm.RowStyles.Clear();

            labelInstructions.Text = instructions;
            var controlPredefinedFormFields = new ControlPredefinedFormFields { Dock = DockStyle.Top };

            panelForm.RowStyles.Add(new RowStyle());
            panelForm.Controls.Add(controlPredefinedFormFields);
            panelForm.SetCellPosition(controlPredefinedFormFields, new TableLayoutPanelCellPosition(0, 0));
            // Spans both columns, the label column 0 and the value column 1 that LoadForm rows
            // use.
            panelForm.SetColumnSpan(controlPredefinedFormFields, 2);

            // Only the children of the block's first child control are themed here.
            foreach (Control control in controlPredefinedFormFields.Controls[0].Controls)
            {
                ThemeSetter.SetThemeForControl(control);
            }

            IsStandardLoginScreen = true;
        }

        public void LoadForm(RegistrationForm registrationForm)
        {
            SuspendLayout();

            if (!registrationForm.InstructionsProvided)
            {
                // Without instructions the label is hidden rather than left showing earlier text.
                labelInstructions.Visible = false;
            }
            else
            {
                labelInstructions.Font = FontCache.CreateFont(Font, FontStyle.Bold);
                labelInstructions.Text = registrationForm.Instructions;
            }

            // Layout stays suspended while every row is added, so the table lays out once when
            // ResumeLayout(true) runs.
            panelForm.SuspendLayout();
            panelForm.Controls.ClearAndDispose();

            formFields = new List<FormField>();
            panelForm.RowStyles.Clear();

            int fieldIndex = 0;
            // The running index is the table row. A hidden field still uses up an index but adds
            // no row, so for fields [Text, Hidden, Password] the rows used are 0 and 2.
            foreach (Field field in registrationForm.Fields)
            {
                formFields.Add(new FormField(field, this, fieldIndex++));
            }

            panelForm.ResumeLayout(true);
            ResumeLayout(true);

            // The tab index equals the field count, hidden fields included; three fields give
            // TabIndex 3.
            panelForm.TabIndex = formFields.Count;

            // Puts focus on the last visible field. Hidden fields are skipped because they have no
            // control to focus.
            FormField lastFocusField =
                formFields
                    .LastOrDefault(f => !f.Hidden);

            lastFocusField?.Focus();
        }

        /// <summary>
        /// Returns one Field per FormField, in order. Hidden fields send back their original
        /// values, and Fixed fields send null values because their rich text box is neither a text
        /// box nor a panel.
        /// </summary>
        public List<Field> FillInResponse()
        {
            if (IsStandardLoginScreen)
                throw new InvalidOperationException();

            var validatedForm = new List<Field>();
            foreach (FormField f in formFields)
            {
                validatedForm.Add(f.FillInResponse());
            }

            return validatedForm;
        }

        public bool ValidateForm()
        {
            // All stops at the first field that fails, so only that field gets an error mark on
            // this pass.
            return formFields.All(f => f.Validate());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlJabberRegistrationForm));
            tip = new ToolTip(components);
            error = new ErrorProvider(components);
            panelForm = new TableLayoutPanelEx();
            labelInstructions = new LabelEx();
            tableLayoutPanel = new TableLayoutPanelEx();
            ((ISupportInitialize)error).BeginInit();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // error
            // 
            error.ContainerControl = this;
            // 
            // panelForm
            // 
            resources.ApplyResources(panelForm, "panelForm");
            panelForm.Name = "panelForm";
            // 
            // labelInstructions
            // 
            resources.ApplyResources(labelInstructions, "labelInstructions");
            labelInstructions.Name = "labelInstructions";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(labelInstructions, 0, 0);
            tableLayoutPanel.Controls.Add(panelForm, 0, 1);
            tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // ControlJabberRegistrationForm
            // 
            Controls.Add(tableLayoutPanel);
            resources.ApplyResources(this, "$this");
            Name = "ControlJabberRegistrationForm";
            ((ISupportInitialize)error).EndInit();
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Holds one registration field together with the control and label built for it, and reads
        /// the user's value back out of that control.
        /// </summary>
        private class FormField
        {
            private readonly ControlJabberRegistrationForm Form;
            private readonly Field RegistrationField;
            public bool Hidden { get; private set; }

            /// <summary>
            /// A field with no Required value counts as optional.
            /// </summary>
            private bool Required => RegistrationField.Required != null ? RegistrationField.Required.Value : false;

            private readonly Control Control;
            private readonly Label Label;

            public FormField(Field field, ControlJabberRegistrationForm form, int fieldIndex)
            {
                RegistrationField = field;
                Form = form;

                SizeF scale = ScaleUtils.GetScaleFactor(Form);
                // A minimum height of 26 pixels is scaled to the form's DPI scale factor.
                Size minimumSize = ScaleUtils.Scale(scale, new Size(0, 26));

                switch (field.FieldType)
                {
                    case FieldType.Hidden:
                        Hidden = true;
                        // Returns before any control, label or row style is created, so Control
                        // stays null for hidden fields.
                        return;
                    case FieldType.Text:
                        ControlTextBox.ControlTextBox textbox = new ControlTextBox.ControlTextBox { MinimumSize = minimumSize };
                        // Multiple values are joined as lines. GetValueFromControl later splits
                        // them again and drops empty lines, so ["a", "", "b"] comes back as ["a",
                        // "b"].
                        textbox.Text = string.Join(Environment.NewLine, field.Values);

                        ControlTextBox.ControlTextBox txtMessage = textbox;
                        Panel pnl = null;

                        // Only media whose type starts with "image" (any case) is decoded; data
                        // that Image.FromStream rejects with ArgumentException is skipped.
                        foreach (FieldMedia media in field.Media.Where(f => f.MediaType.StartsWith("image", StringComparison.OrdinalIgnoreCase)))
                        {
                            Image image = null;

                            try
                            {
                                using (MemoryStream ms = new MemoryStream(media.Data))
                                {
                                    image = Image.FromStream(ms);
                                }
                            }
                            catch (ArgumentException)
                            { }

                            if (image != null)
                            {
                                PictureBox pbox = new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize };
                                // The flow panel is created only when the first image decodes, so
                                // the images come first and the text box is added after them.
                                if (pnl == null)
                                    pnl = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight };

                                pnl.Controls.Add(pbox);
                            }
                        }

                        if (pnl != null)
                        {
                            // With images, the panel becomes the field's control.
                            // GetValueFromControl recurses into it; the picture boxes yield null,
                            // so the text box's lines are what gets returned.
                            Control = pnl;
                            txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            txtMessage.MinimumSize = ScaleUtils.Scale(scale, new Size(150, 26));
                            pnl.Controls.Add(txtMessage);

                            ThemeSetter.SetThemeForControl(txtMessage);
                        }
                        else
                        {
                            Control = txtMessage;
                        }

                        break;
                    case FieldType.Password:
                        ControlTextBox.ControlTextBox textboxPassword = new ControlTextBox.ControlTextBox { MinimumSize = minimumSize };
                        textboxPassword.Text = string.Join(Environment.NewLine, field.Values);
                        // Same line-joined prefill as a text field, with the characters masked.
                        textboxPassword.UseSystemPasswordChar = true;
                        Control = textboxPassword;

                        break;
                    case FieldType.Fixed:
                        // A Fixed field is display text: URLs are detected, and the handlers below
                        // resize the box to fit, open clicked links, swallow key presses and pass
                        // focus on.
                        RichTextBox lbl = new RichTextBox
                        {
                            DetectUrls = true,
                        };

                        lbl.Text = string.Join("\r\n", field.Values);

                        lbl.ScrollBars = RichTextBoxScrollBars.None;
                        lbl.BorderStyle = BorderStyle.None;
                        lbl.BackColor = SystemColors.Control;
                        lbl.AcceptsTab = false;
                        lbl.AutoSize = false;
                        lbl.MinimumSize = new Size(0, 20);

                        lbl.Resize += LblResize;
                        lbl.LinkClicked += rich_LinkClicked;
                        lbl.KeyPress += rich_KeyPress;
                        lbl.GotFocus += rich_GotFocus;

                        Control = lbl;
                        break;
                }

                Control.Dock = DockStyle.Top;
                // The margin is scaled the same way as the sizes above.
                Control.Margin = ScaleUtils.Scale(ScaleUtils.GetScaleFactor(form), new Padding(3, 10, 20, 3));

                form.panelForm.RowStyles.Add(new RowStyle());
                form.panelForm.Controls.Add(Control);
                // The value control goes in column 1 and the label in column 0, both on row
                // fieldIndex.
                form.panelForm.SetCellPosition(Control, new TableLayoutPanelCellPosition(1, fieldIndex));

                if (field.Description != null)
                {
                    Form.tip.SetToolTip(Control, field.Description);
                }

                // A label is added only when the field's label is not the empty string.
                if (field.Label != string.Empty)
                {
                    Label = new Label
                    {
                        Text = field.Label + ":",
                        AutoSize = true,
                        Margin = ScaleUtils.Scale(scale, new Padding(3, 10, 3, 3))
                    };

                    if (field.Required != null)
                    {
                        if (field.Required.Value)
                        {
                            // Required fields get " *" after the colon, so a label "User" shows as
                            // "User: *".
                            Label.Text += " *";
                            form.error.SetIconAlignment(Label, ErrorIconAlignment.MiddleLeft);
                        }
                    }
                    form.panelForm.Controls.Add(Label);
                    form.panelForm.SetCellPosition(Label, new TableLayoutPanelCellPosition(0, fieldIndex));
                }

                ThemeSetter.SetThemeForControl(Control);
            }

            public void Focus()
            {
                if (Control != null)
                {
                    Control.Focus();
                }
            }

            /// <summary>
            /// The value the form field control
            /// </summary>
            public string[] Value
            {
                get
                {
                    return GetValueFromControl(Control);
                }
            }

            /// <summary>
            /// Lookup order: with no control, the field's original values; for a text box, its
            /// lines split on CR or LF with empty entries removed ("a\r\nb" gives ["a", "b"]); for
            /// a panel, the first child that yields a non-null result; otherwise null.
            /// </summary>
            public string[] GetValueFromControl(Control control)
            {
                if (control == null)
                    return RegistrationField.Values.ToArray();

                ControlTextBox.ControlTextBox txtBox = control as ControlTextBox.ControlTextBox;
                if (txtBox != null)
                {
                    return txtBox.Text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                }

                Panel pnl = control as Panel;
                if (pnl != null)
                {
                    foreach (Control childControl in pnl.Controls)
                    {
                        string[] value = GetValueFromControl(childControl);

                        if (value != null)
                            return value;
                    }
                }

                return null;
            }

            /// <summary>
            /// Is the data in the field valid?
            /// </summary>
            public bool Validate()
            {
                // Hidden fields have no control, so they always pass.
                if (Control == null)
                    return true;

                if (!Required)
                    return true;

                // A required field fails when it yields no values or only blank lines; the error
                // provider then marks the control with "Required".
                if (Value == null || Value.Length == 0)
                {
                    Form.error.SetError(Control, "Required");
                    return false;
                }

                return true;
            }

            private void LblResize(object sender, EventArgs e)
            {
                RichTextBox txt = (RichTextBox)sender;
                // Keeping the box's width and zeroing the height makes MeasureText wrap the text
                // to that width and report the needed height; 4 pixels are added as padding. This
                // sets Height inside its own Resize handler, and the next pass measures the same
                // height again.
                Size size = txt.Size;
                size.Height = 0;
                int height2 = TextRenderer.MeasureText(txt.Text, txt.Font, size).Height + 4;
                txt.Height = height2;
            }

            /// <summary>
            /// Fill in the form fields response.
            /// </summary>
            public Field FillInResponse()
            {
                // Keeps the original type and name and takes its values from the control, using
                // the same lookup rules as Value.
                return new Field(RegistrationField.FieldType, RegistrationField.Name, GetValueFromControl(Control));
            }

            private void rich_LinkClicked(object sender, LinkClickedEventArgs e)
            {
                try
                {
                    // Any SystemException from opening the link is caught and ignored.
                    if (e.LinkText != null)
                        UIUtils.OpenUrl(e.LinkText);
                }
                catch (SystemException)
                { }
            }

            /// <summary>
            /// Disable keyboard input.
            /// </summary>
            private void rich_KeyPress(object sender, KeyPressEventArgs e)
            {
                // Marking every key press handled stops typing into the display text.
                e.Handled = true;
            }

            /// <summary>
            /// Don't get focus, instead seek to next control.
            /// </summary>
            private void rich_GotFocus(object sender, EventArgs e)
            {
                RichTextBox richTextBox = (RichTextBox)sender;
                // Walks forward in tab order from this box, skipping controls that can't take
                // focus and panels. It stops at null or when the walk wraps back to this box.
                Control control = Form.GetNextControl(richTextBox, true);

                while (control != null && control != richTextBox && (!control.CanFocus || control is Panel))
                {
                    control = Form.GetNextControl(control, true);
                }

                if (control != null && control != richTextBox)
                    control.Focus();
            }
        }
    }
}
