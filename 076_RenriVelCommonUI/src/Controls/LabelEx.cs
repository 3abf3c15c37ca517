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
    }
}
