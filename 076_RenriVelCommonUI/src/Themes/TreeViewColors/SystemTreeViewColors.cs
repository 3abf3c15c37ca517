/*
 * Supplies fixed tree-view colours: text and background follow the current system colours, the
 * selection and the show-more node use constant RGB values, and images are gray.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes.TreeViewColors
{
    /// <summary>
    /// Only the getters are overridden. Values assigned through ReadFrom or ReadXml go into the
    /// base properties' storage, while every read still returns the values below.
    /// </summary>
    public class SystemTreeViewColors : CustomTreeViewColors
    {
        /// <summary>
        /// SystemColors is read at each get, so these values follow changes to the system colour
        /// scheme.
        /// </summary>
        public override Color FirstLevelForeground => SystemColors.ControlText;

        public override Color Foreground => SystemColors.ControlText;

        public override Color Background => SystemColors.ControlLightLight;

        public override Color SelectedInactiveItemForeground => SystemColors.ControlText;

        public override Color SelectedItemForeground => SystemColors.ControlText;

        /// <summary>
        /// FromArgb with three arguments gives full opacity, alpha 255.
        /// </summary>
        public override Color SelectedItemBackgroundStart => Color.FromArgb(248, 251, 255);

        public override Color SelectedItemBackgroundEnd => Color.FromArgb(227, 240, 255);

        public override Color SelectedItemBorder => Color.FromArgb(132, 172, 221);

        public override Color SelectedInactiveItemBackgroundStart => Color.FromArgb(249, 249, 249);

        public override Color SelectedInactiveItemBackgroundEnd => Color.FromArgb(230, 230, 230);

        public override Color SelectedInactiveItemBorder => Color.FromArgb(210, 210, 210);

        public override bool UseRoundedCornersForSelection => true;

        public override Color NodeShowMoreForeground => Color.FromArgb(17, 82, 156);

        public override Color UnselectableNodeForeground => SystemColors.GrayText;

        public override Color ItemImageColor => Color.Gray;

        public override Color SelectedItemImageColor => Color.Gray;

        public override Color SelectedInactiveItemImageColor => Color.Gray;
    }
}
