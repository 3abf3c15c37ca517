/*
 * Exposes a ControlDataGrid to UI Automation as a table, answering the Grid and Table pattern
 * requests itself. Column headers come from the grid's header provider. Cells are resolved through
 * the row item's provider and then that row's column provider.
 */
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation;

public class ControlDataGridTableAutomationProvider : ControlDataGridBaseAutomationProvider, ITableProvider, IGridProvider
{
    public override object? GetPatternProvider(int patternId)
    {
        // This one object serves both patterns; any other pattern falls through to the base
        // provider.
        if (patternId == GridPatternIdentifiers.Pattern.Id || patternId == TablePatternIdentifiers.Pattern.Id)
        {
            return this;
        }
        return base.GetPatternProvider(patternId);
    }

    public RowOrColumnMajor RowOrColumnMajor => System.Windows.Automation.RowOrColumnMajor.RowMajor;
    public IRawElementProviderSimple[] GetRowHeaders() => [];
    /// <summary>
    /// Columns for which the header provider returns null are skipped, so the array can be shorter
    /// than ColumnCount.
    /// </summary>
    public IRawElementProviderSimple[] GetColumnHeaders()
    {
        DataGridColumnHeaderAutomationProvider? provider = GetProviderForHeader();

        List<IRawElementProviderSimple> headers = [];
        foreach (DataGridColumn column in Owner.Columns)
        {
            IRawElementProviderFragment? columnHeaderProvider = provider.EnsureNotNull().GetProviderForObject(column);
            if (columnHeaderProvider != null)
            {
                headers.Add(columnHeaderProvider);
            }
        }

        return [.. headers];
    }

    public int RowCount => Owner.RowCount;
    public int ColumnCount => Owner.Columns.Count;

    /// <summary>
    /// Sub-item rows pick their column from SubItemsColumns rather than Columns. An out-of-range
    /// column, such as 5 when only 3 exist, gives null from ElementAtOrDefault, so the row's
    /// provider is returned instead of a cell.
    /// </summary>
    public IRawElementProviderSimple? GetItem(int row, int column)
    {
        object? item = Owner.DataSource[row];
        var provider = GetProviderForObject(item);

        DataGridItemAutomationProvider? gridItemProvider = provider as DataGridItemAutomationProvider;
        if (gridItemProvider != null)
        {
            DataGridColumn? gridColumn = (gridItemProvider.IsSubItem ? Owner.SubItemsColumns : Owner.Columns).ElementAtOrDefault(column);
            if (gridColumn != null)
            {
                provider = gridItemProvider.GetProviderForColumn(gridColumn);
            }
        }
        return provider;
    }

    public ControlDataGridTableAutomationProvider(ControlDataGrid owner) : base(owner, ControlType.Table)
    {
    }
}
