/*
 * Declares the colors a datagrid theme supplies, split into two interfaces: IDataGridColors for
 * rows, group rows, selection, focus and grid lines, and IDataGridHeaderColors for column headers.
 * Only the group-row members at the top of IDataGridColors carry Group(ThemeGroup.Groups), and the
 * other members have a Description but no Group attribute. All members are get-only. Most visual
 * states are gradients with Start/End stops, and the header interface uses three stops (Start,
 * Middle, End) for each state, so changing how a state looks means supplying every stop of it.
 */
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.Common.UI.Themes.DataGridColors
{
	public interface IDataGridColors
	{
		/// <summary>
		/// Group rows have normal, selected and focused gradients. Only normal and selected have
		/// their own foreground, and the border and items-count colors exist only for the normal
		/// state.
		/// </summary>
		[Description("Starting color of the gradient used as the background for groups shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsBackgroundStart { get; }

		[Description("Ending color of the gradient used as the background for groups shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsBackgroundEnd { get; }

		[Description("Color of the text for a group shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsForeground { get; }

		[Description("Color of a border line for groups shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsBorder { get; }

		[Description("Color of the items count text in a group shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsItemsCount { get; }

		[Description("Starting color of the gradient used as the background for selected groups shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsSelectedBackgroundStart { get; }

		[Description("Ending color of the gradient used as the background for selected groups shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsSelectedBackgroundEnd { get; }

		[Description("Color of the text for a selected group shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsSelectedForeground { get; }

		[Description("Starting color of the gradient used as the background for a focused group shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsFocusedBackgroundStart { get; }

		[Description("Ending color of the gradient used as the background for a focused group shown in datagrid")]
		[Group(ThemeGroup.Groups)]
		Color GroupsFocusedBackgroundEnd { get; }

		/// <summary>
		/// From here on, members have no Group attribute, unlike the group-row colors above, so
		/// they are not tagged as ThemeGroup.Groups.
		/// </summary>
		[Description("Background color of a datagrid")]
		Color Background { get; }

		[Description("Font color in a datagrid")]
		Color FontColor { get; }

		/// <summary>
		/// Only odd items get a background of their own, and no member is declared for even items.
		/// </summary>
		[Description("Alternating background color for the odd items in a datagrid")]
		Color OddItemBackground { get; }

		/// <summary>
		/// Selected rows have an active gradient and a separate inactive gradient for when the
		/// datagrid is not active, and an implementation must supply both pairs.
		/// </summary>
		[Description("Starting color of the gradient used as a background for the selected items in datagrid")]
		Color SelectedItemBackgroundStart { get; }

		[Description("Ending color of the gradient used as a background for the selected items in datagrid")]
		Color SelectedItemBackgroundEnd { get; }

		[Description("Starting color of the gradient used as a background for the selected items in datagrid when the datagrid is not active")]
		Color SelectedItemBackgroundInactiveStart { get; }

		[Description("Ending color of the gradient used as a background for the selected items in datagrid when the datagrid is not active")]
		Color SelectedItemBackgroundInactiveEnd { get; }

		/// <summary>
		/// Sub items repeat the row scheme with their own normal, selected, inactive and focused
		/// gradients, independent of the item-level pairs above.
		/// </summary>
		[Description("Starting color of the gradient used as a background for sub items in datagrid ")]
		Color SubItemsBackgroundStart { get; }

		[Description("Ending color of the gradient used as a background for sub items in datagrid")]
		Color SubItemsBackgroundEnd { get; }

		[Description("Starting color of the gradient used as a background for the selected sub items in datagrid ")]
		Color SubItemsSelectedBackgroundStart { get; }

		[Description("Ending color of the gradient used as a background for the selected sub items in datagrid")]
		Color SubItemsSelectedBackgroundEnd { get; }

		[Description("Starting color of the gradient used as a background for the selected sub items in datagrid when the datagrid is not active")]
		Color SubItemsBackgroundInactiveStart { get; }

		[Description("Ending color of the gradient used as a background for the selected sub items in datagrid when the datagrid is not active")]
		Color SubItemsBackgroundInactiveEnd { get; }

		[Description("Starting color of the gradient used as a background for the focused sub item in datagrid")]
		Color SubItemsFocusedBackgroundStart { get; }

		[Description("Starting color of the gradient used as a background for the focused sub item in datagrid")]
		Color SubItemsFocusedBackgroundEnd { get; }

		[Description("Starting color of the gradient used as a background for the focused item in datagrid")]
		Color FocusedItemBackgroundStart { get; }

		[Description("Ending color of the gradient used as a background for the focused item in datagrid")]
		Color FocusedItemBackgroundEnd { get; }

		/// <summary>
		/// Selected rows have one border color for the active grid, and DisabledItemBorder's
		/// description ties it to selected items of an inactive grid.
		/// </summary>
		[Description("Color of the border line for the selected items in datagrid")]
		Color SelectedItemBorder { get; }

		[Description("Color of the border line for the selected items in datagrid when the datagrid is not active")]
		Color DisabledItemBorder { get; }

		[Description("Color of the text for the selected items in datagrid")]
		Color SelectedItemFontColor { get; }

		[Description("Color of the grid lines")]
		Color GridColor { get; }

		/// <summary>
		/// The add-item line has a line color and a text color, and its descriptions limit it to
		/// datagrids that allow adding items directly.
		/// </summary>
		[Description("Color of the line in datagrids that allow adding new items directly (contacts, events and tasks)")]
		Color AddItemLineColor { get; }

		[Description("Color of text in the line in that allow adding new items directly (contacts, events and tasks)")]
		Color AddItemLineForeColor { get; }

		/// <summary>
		/// This is one of the few non-color members; true asks for rounded selection corners, while
		/// SelectedItemHighlightColor below adds a separate highlight color for selected rows.
		/// </summary>
		[Description("Specifies if a background for selected items in a datagrid should be drawn with rounded corners")]
		bool UseRoundedCornersForDatagridSelection { get; }

		[Description("Specifies the highlight background color for selected datagrid rows")]
		Color SelectedItemHighlightColor { get; }

		[Description("Specifies the border color for Folder name and RSVP rectangle")]
		Color FolderNameRSVPBorderColor { get; }
	}

	/// <summary>
	/// Column header colors are kept apart from IDataGridColors, so a type can supply header colors
	/// without row colors, and none of these members carry a Group attribute.
	/// </summary>
	public interface IDataGridHeaderColors
	{
		/// <summary>
		/// Each header state (normal, hovered, pressed) needs all three stops, and this single
		/// bottom-border color is shared by all states because only one border member exists.
		/// </summary>
		[Description("Color of the bottom border in the datagrid column headers")]
		Color GridHeaderBorder { get; }

		[Description("Starting color of the gradient used for the column headers in datagrid")]
		Color GridHeaderStart { get; }

		[Description("Middle color of the gradient used for the column headers in datagrid")]
		Color GridHeaderMiddle { get; }

		[Description("Ending color of the gradient used for the column headers in datagrid")]
		Color GridHeaderEnd { get; }

		[Description("Starting color of the gradient used for the column headers in datagrid when the mouse is over")]
		Color GridHeaderHoveredStart { get; }

		[Description("Middle color of the gradient used for the column headers in datagrid when the mouse is over")]
		Color GridHeaderHoveredMiddle { get; }

		[Description("Ending color of the gradient used for the column headers in datagrid when the mouse is over")]
		Color GridHeaderHoveredEnd { get; }

		[Description("Starting color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header")]
		Color GridHeaderPressedStart { get; }

		[Description("Middle color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header")]
		Color GridHeaderPressedMiddle { get; }

		[Description("Ending color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header")]
		Color GridHeaderPressedEnd { get; }

		/// <summary>
		/// Plain header text has one color, and the multiline mode adds separate colors for the
		/// sorted column name and the 'select' text, each with a hovered variant.
		/// </summary>
		[Description("Color of the text shown in the datagrid column headers")]
		Color GridHeaderFontColor { get; }

		[Description("Color of the sorted column name shown in the multiline mode datagrid header")]
		Color GridMultilineHeaderSortFontColor { get; }

		[Description("Color of the sorted column name shown in the multiline mode datagrid header when mouse is over")]
		Color GridMultilineHeaderSortHoveredFontColor { get; }

		[Description("Color of the 'select' text shown in the multiline mode datagrid header")]
		Color GridMultilineHeaderSelectFontColor { get; }

		[Description("Color of the 'select' text in the multiline mode datagrid header when mouse is over")]
		Color GridMultilineHeaderSelectHoveredFontColor { get; }
	}
}
