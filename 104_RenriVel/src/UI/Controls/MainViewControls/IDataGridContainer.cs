using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlSparkle;

namespace RenriVel.UI.Controls.MainViewControls
{
    /// <summary>
    /// Exposes the contained data grid.
    /// </summary>
    interface IDataGridContainer
    {
        ControlDataGrid DataGrid { get; }
    }
}
