/*
 * Copies theme colour sets onto a data grid and a tab switcher, one property for each colour.
 * Nothing is computed; the only reuse is that disabled items and groups take the inactive
 * selection colours. Only the properties assigned here change, and the grid's other colours keep
 * their values. Each colour set is read without a check, so both sets must be non-null.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.TabColors;

namespace RenriVel.Common.UI.Themes
{
    public static partial class CommonThemeSetter
    {
        /// <summary>
        /// Copies a data grid colour set and a column header colour set onto the grid.
        /// </summary>
        public static void SetThemeForDataGrid(ControlDataGrid grid, IDataGridColors colors, IDataGridHeaderColors headerColors)
        {
            grid.BackColor = colors.Background;
            grid.ForeColor = colors.FontColor;
            grid.OddItemBackColor = colors.OddItemBackground;
            grid.GridColor = colors.GridColor;
            // Selection, focus and disabled fills are pairs of colours, the start colour going to
            // the property ending in 1 and the end colour to the one ending in 2.
            grid.SelectedItemBackColor1 = colors.SelectedItemBackgroundStart;
            grid.SelectedItemBackColor2 = colors.SelectedItemBackgroundEnd;
            // Disabled items and groups take the selected-but-inactive item colours.
            grid.DisabledItemBackColor1 = colors.SelectedItemBackgroundInactiveStart;
            grid.DisabledItemBackColor2 = colors.SelectedItemBackgroundInactiveEnd;
            grid.DisabledGroupBackColor1 = colors.SelectedItemBackgroundInactiveStart;
            grid.DisabledGroupBackColor2 = colors.SelectedItemBackgroundInactiveEnd;
            grid.FocusedItemBackColor1 = colors.FocusedItemBackgroundStart;
            grid.FocusedItemBackColor2 = colors.FocusedItemBackgroundEnd;
            grid.SelectedItemForeColor = colors.SelectedItemFontColor;
            grid.SelectedItemBorderColor = colors.SelectedItemBorder;
            grid.DisabledItemBorderColor = colors.DisabledItemBorder;
            grid.SelectedItemHighLightColor = colors.SelectedItemHighlightColor;
            // Rounded selection corners are switched by the colour set, not by the grid.
            grid.UseRoundCorners = colors.UseRoundedCornersForDatagridSelection;
            grid.HeaderBorderColor = headerColors.GridHeaderBorder;
            // The header takes three colours: start, middle and end go to HeaderBackColor1, 2 and
            // 3 in that order.
            grid.HeaderBackColor1 = headerColors.GridHeaderStart;
            grid.HeaderBackColor2 = headerColors.GridHeaderMiddle;
            grid.HeaderBackColor3 = headerColors.GridHeaderEnd;
        }

        /// <summary>
        /// Copies the active tab colours onto the tab switcher.
        /// </summary>
        public static void SetThemeForTabSwitcher(ControlPanelTabSwitcher tabSwitcher, ITabColors colors)
        {
            // Only two colours are copied; the tab foreground goes to the switcher's own
            // ForeColor.
            tabSwitcher.TabBackColor = colors.TabBackColor;
            tabSwitcher.ForeColor = colors.TabForeColor;
        }
    }
}
