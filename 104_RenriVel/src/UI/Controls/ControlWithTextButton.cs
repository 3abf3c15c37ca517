using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Text box with a small "..." button at its right end; a click on the button raises ButtonClicked
    /// (the contact editor opens the name details with it).
    /// </summary>
    public class ControlWithTextButton : ControlTextBoxWithControl
    {
        private readonly Button button;

        public ControlWithTextButton()
        {
            button = new Button { Text = "...", Width = 24, TabStop = false, FlatStyle = FlatStyle.Flat };
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) => OnButtonClicked(EventArgs.Empty);
            ContainedControl = button;
        }

        public bool ButtonVisible
        {
            get => button.Visible;
            set => button.Visible = value;
        }

        public event EventHandler ButtonClicked;

        protected virtual void OnButtonClicked(EventArgs e)
        {
            ButtonClicked?.Invoke(this, e);
        }
    }
}
