using System;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// A control with a remove ("x") button at its right end. The button raises ButtonClicked;
    /// while AllowRemove is set, it also takes the whole frame off its parent.
    /// </summary>
    public class ControlWithRemoveButton : ControlWithButton
    {
        public ControlWithRemoveButton(System.Windows.Forms.Control control)
            : base(control, "\u00D7")
        {
        }

        public bool AllowRemove { get; set; } = true;

        protected override void OnButtonClicked(EventArgs e)
        {
            base.OnButtonClicked(e);
            if (AllowRemove)
            {
                Parent?.Controls.Remove(this);
            }
        }
    }
}
