/*
 * Exposes the data grid held by the implementer.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Controls.MainViewControls
{
    interface IDataGridContainer
    {
        ControlDataGrid DataGrid { get; }
    }
}
