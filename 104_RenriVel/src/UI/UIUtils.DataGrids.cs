using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Applies the list appearance settings to a grid outside the main window's item lists:
        /// flat grid lines when the user wants them, then the common styles.
        /// </summary>
        public static void SetDataGridStyleFromSettings(ControlDataGrid grid)
        {
            grid.GridStyle = Program.Settings.ShowGridLinesInLists ? ControlDataGrid.GridStyleFormat.RowsAndColumns : ControlDataGrid.GridStyleFormat.None;
            SetCommonDataGridStyles(grid);
        }

        /// <summary>
        /// The list appearance settings every grid shares: alternating row colour.
        /// </summary>
        public static void SetCommonDataGridStyles(ControlDataGrid grid)
        {
            grid.UseOddItemBackColor = Program.Settings.UseAlternatingColorInLists;
        }
    }
}
