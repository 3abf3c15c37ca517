using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// A frame that holds one control (usually a text box) with a small button at its right end;
    /// a click on the button raises ButtonClicked. The contact text box aligns its suggestion
    /// popup with this frame when it sits in one.
    /// </summary>
    public class ControlWithButton : UserControl
    {
        private readonly Button button;

        public ControlWithButton(Control control, string buttonText)
        {
            Control = control;
            button = new Button { Text = buttonText, Width = 24, Dock = DockStyle.Right, TabStop = false, FlatStyle = FlatStyle.Flat };
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) => OnButtonClicked(EventArgs.Empty);
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            Controls.Add(button);
        }

        /// <summary>The control the frame holds.</summary>
        public Control Control { get; }

        public bool ButtonVisible
        {
            get => button.Visible;
            set => button.Visible = value;
        }

        public event EventHandler? ButtonClicked;

        protected virtual void OnButtonClicked(EventArgs e)
        {
            ButtonClicked?.Invoke(this, e);
        }
    }
}
