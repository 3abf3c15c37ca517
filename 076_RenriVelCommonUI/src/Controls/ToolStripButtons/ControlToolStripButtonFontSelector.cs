/*
 * Wraps the font panel in a toolbar drop-down. The panel is created lazily and kept as one
 * instance. The button holds no state of its own: each property reads and writes the panel. The
 * panel's four change events are raised again as the button's events, so callers only subscribe to
 * the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.Common.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// Toolbar button whose drop-down is the font panel (<see cref="global::RenriVel.UI.Controls.ControlFontSelect"/>): font,
    /// size, text colour and highlight colour. The choices made in the panel are passed on by the
    /// button's events.
    /// </summary>
    public class ControlToolStripButtonFontSelector : ControlToolStripButtonDropDownBase
    {
        private global::RenriVel.UI.Controls.ControlFontSelect fontSelect;

        public event EventHandler SelectedFontChanged;

        public event EventHandler SelectedFontSizeChanged;

        public event EventHandler SelectedTextColorChanged;

        public event EventHandler SelectedTextBackColorChanged;

        /// <summary>
        /// The ??= calls createFontSelect only once, so the forwarding handlers are attached once
        /// and CreateDropDownControl returns the same panel each time.
        /// </summary>
        private global::RenriVel.UI.Controls.ControlFontSelect FontSelect => fontSelect ??= createFontSelect();

        /// <summary>
        /// Like the other three properties, this one reads and writes straight through to the
        /// panel. Setting one before the drop-down first opens creates the panel early, and the
        /// value then appears when the panel is shown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedFont
        {
            get { return FontSelect.SelectedFont; }
            set { FontSelect.SelectedFont = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float FontSize
        {
            get { return FontSelect.FontSize; }
            set { FontSelect.FontSize = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TextColor
        {
            get { return FontSelect.TextColor; }
            set { FontSelect.TextColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackgroundColor
        {
            get { return FontSelect.BackgroundColor; }
            set { FontSelect.BackgroundColor = value; }
        }

        protected override Control CreateDropDownControl()
        {
            return FontSelect;
        }

        private global::RenriVel.UI.Controls.ControlFontSelect createFontSelect()
        {
            var control = new global::RenriVel.UI.Controls.ControlFontSelect();
            // Each forwarder sends the event with the button as sender but passes the panel's
            // EventArgs through unchanged. Listeners therefore see the button as the source and
            // keep any event data. The button's events stay silent until the panel exists.
            control.SelectedFontChanged += (s, e) => SelectedFontChanged?.Invoke(this, e);
            control.SelectedFontSizeChanged += (s, e) => SelectedFontSizeChanged?.Invoke(this, e);
            control.SelectedTextColorChanged += (s, e) => SelectedTextColorChanged?.Invoke(this, e);
            control.SelectedTextBackColorChanged += (s, e) => SelectedTextBackColorChanged?.Invoke(this, e);
            return control;
        }
    }
}
