/*
 * Creates the colour panel only when it is first needed and then keeps that one instance. The
 * drop-down and the Color property both go through ColorSelect, so they always work on the same
 * panel. Reading or setting Color before the drop-down has opened therefore builds the panel
 * early.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlFontSelect;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.Common.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// Toolbar button whose drop-down is the colour panel (<see cref="ControlFontColorSelect"/>);
    /// a colour chosen there closes the drop-down and is reported by <see cref="ColorChanged"/>.
    /// </summary>
    public class ControlToolStripButtonFontColorSelector : ControlToolStripButtonDropDownBase
    {
        private ControlFontColorSelect colorSelect;

        public event EventHandler ColorChanged;

        /// <summary>
        /// The ??= runs createColorSelect only on the first access, so the event handler is
        /// attached exactly once.
        /// </summary>
        private ControlFontColorSelect ColorSelect => colorSelect ??= createColorSelect();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color
        {
            get { return ColorSelect.SelectedColor; }
            set { ColorSelect.SelectedColor = value; }
        }

        protected override Control CreateDropDownControl()
        {
            return ColorSelect;
        }

        private ControlFontColorSelect createColorSelect()
        {
            var control = new ControlFontColorSelect();
            // The drop-down is hidden before ColorChanged is raised, so listeners run after it has
            // closed. The null-conditional skips hiding when DropDown is null.
            control.SelectedColorChanged += (s, e) =>
            {
                DropDown?.Hide();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            };
            return control;
        }
    }
}
