/*
 * Get-only colors for a tree view: general and first-level text, background, and separate schemes
 * for the selected item in an active and an inactive tree, plus colors for the 'More...' node,
 * unselectable nodes and item images. No member carries a Group attribute, only Descriptions.
 */
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.Common.UI.Themes.TreeViewColors
{
	public interface ITreeViewColors
	{
		[Description("Text color for the first-level text in a tree structure")]
		Color FirstLevelForeground { get; }

		[Description("Text color of a tree structure")]
		Color Foreground { get; }

		[Description("Background color of a tree structure")]
		Color Background { get; }

		[Description("Text color for the selected item in a tree structure when it is not active")]
		Color SelectedInactiveItemForeground { get; }

		[Description("Text color for the selected item in a tree structure")]
		Color SelectedItemForeground { get; }

		/// <summary>
		/// Selected and selected-inactive items each have a gradient pair, a border and a text
		/// color, so both states must be filled in full for the selection to look consistent.
		/// </summary>
		[Description("Starting color of the gradient used as a background for the selected item in a tree structure")]
		Color SelectedItemBackgroundStart { get; }

		[Description("Ending color of the gradient used as a background for the selected item in a tree structure")]
		Color SelectedItemBackgroundEnd { get; }

		[Description("Color of the border line for the selected item in a tree structure")]
		Color SelectedItemBorder { get; }

		[Description("Starting color of the gradient used as a background for the selected item in a tree structure when it is not active")]
		Color SelectedInactiveItemBackgroundStart { get; }

		[Description("Ending color of the gradient used as a background for the selected item in a tree structure when it is not active")]
		Color SelectedInactiveItemBackgroundEnd { get; }

		[Description("Color of the border line for the selected item in a tree structure when it is not active")]
		Color SelectedInactiveItemBorder { get; }

		/// <summary>
		/// This is the single bool member; it decides the corner shape of the selection background
		/// and does not change any color.
		/// </summary>
		[Description("Specifies if a background for selected items in a tree structure should be drawn with rounded corners")]
		bool UseRoundedCornersForSelection { get; }

		[Description("Text color for the 'More...' node in a tree structure")]
		Color NodeShowMoreForeground { get; }

		[Description("Text color for unselectable nodes in a tree structure")]
		Color UnselectableNodeForeground { get; }

        /// <summary>
        /// Image colors follow the same three states as item text: normal, selected, and selected
        /// while the tree is not active.
        /// </summary>
        [Description("Color of images for items in a tree structure")]
        Color ItemImageColor { get; }

        [Description("Color of images for selected items in a tree structure")]
        Color SelectedItemImageColor { get; }

        [Description("Color of images for selected items in a tree structure when it is not active")]
        Color SelectedInactiveItemImageColor { get; }
	}
}
