/*
 * Adds underline colours for the normal, hover, checked and pressed states to the inherited button
 * colour set.
 */
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes.ToolStripColors;

namespace RenriVel.Common.UI.Themes
{
    public class CustomUnderlinedButtonColors : CustomButtonColors, IButtonUnderlinedColors
    {
        public Color ButtonUnderline { get; set; }

        public Color ButtonHoverUnderline { get; set; }

        public Color ButtonCheckedUnderline { get; set; }

        public Color ButtonPressedUnderline { get; set; }

        /// <summary>
        /// Hides the base Clone with a shallow MemberwiseClone typed as the underlined interface,
        /// so the four Color values are copied with it.
        /// </summary>
        public new IButtonUnderlinedColors Clone()
        {
            return MemberwiseClone() as IButtonUnderlinedColors;
        }
    }
}
