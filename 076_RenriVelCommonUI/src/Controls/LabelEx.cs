using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's label: a <see cref="Label"/> that also carries the text alignment used by the
    /// macOS build of the forms (<see cref="MacAlignment"/>); Windows and Mono lay it out as a plain label.
    /// </summary>
    public class LabelEx : Label
    {
        /// <summary>
        /// Horizontal text alignment for the macOS build of the forms.
        /// </summary>
        public enum MacTextAlignment
        {
            Left,
            Center,
            Right,
            Justified,
            Natural,
        }

        [DefaultValue(MacTextAlignment.Natural)]
        public MacTextAlignment MacAlignment { get; set; } = MacTextAlignment.Natural;

        /// <summary>
        /// Whether the text is drawn without clipping to its line box, so glyphs that rise above
        /// the line (emoji) are not cut off inside the label.
        /// </summary>
        [DefaultValue(false)]
        public bool NoClipping { get; set; }

        /// <summary>The distance in pixels from the label's top to the baseline of its first line.</summary>
        public float GetBaselineOffset()
        {
            var family = Font.FontFamily;
            return Padding.Top + Font.Height * (float)family.GetCellAscent(Font.Style) / family.GetLineSpacing(Font.Style);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!NoClipping || UseMnemonic && Text.IndexOf('&') >= 0)
            {
                base.OnPaint(e);
                return;
            }

            var bounds = new System.Drawing.Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            TextRenderer.DrawText(e.Graphics, Text, Font, bounds, Enabled ? ForeColor : System.Drawing.SystemColors.GrayText,
                TextFormatFlags.NoClipping | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);
        }
    }
}
