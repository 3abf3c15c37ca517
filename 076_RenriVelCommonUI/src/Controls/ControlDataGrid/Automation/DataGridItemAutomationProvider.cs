/*
 * Represents one data-grid row and its cells to UI Automation. A row element holds its item object
 * rather than an index, so its data-source position, grid row and bounds are looked up again on
 * each call and follow the item as the source changes. Cells are built per column on first request
 * and cached in the row. A row's parent and siblings come from the fragment root, and a cell's
 * from its row. The row's selection calls rewrite the grid's SelectedIndices and FocusedIndex, and
 * cell runtime ids extend the row's id with the cell's own number.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation;

/// <summary>
/// One data-source item (a row) of a data grid; its children are its cells, one per column (the
/// sub-items columns for the sub-items row under an expanded item).
/// </summary>
public class DataGridItemAutomationProvider : IRawElementProviderFragment, ISelectionItemProvider
{
    private readonly IDataGridFragmentRoot root;
    private readonly ControlDataGrid owner;
    private readonly object item;
    private readonly int id;
    /// <summary>
    /// Keyed by column object, so repeated navigation to the same cell returns the same element.
    /// </summary>
    private readonly Dictionary<DataGridColumn, DataGridCellAutomationProvider> cellProviders = new Dictionary<DataGridColumn, DataGridCellAutomationProvider>();

    public DataGridItemAutomationProvider(IDataGridFragmentRoot root, ControlDataGrid owner, object item, int id)
    {
        this.root = root;
        this.owner = owner;
        this.item = item;
        this.id = id;
    }

    private int DataSourceIndex => owner.DataSource?.IndexOf(item) ?? -1;

    /// <summary>
    /// Recomputed on every read; GetClientBounds treats a negative result as a row that is not
    /// shown.
    /// </summary>
    private int Row => owner.GetRowFromDataSourceIndex(DataSourceIndex, true);

    /// <summary>
    /// Whether the item is the sub-items row shown under the expanded item.
    /// </summary>
    public bool IsSubItem => owner.SubItemsExpandedItemRow >= 0 && owner.SubItemsColumns.Count > 0 && Row == owner.SubItemsExpandedItemRow + 1;

    /// <summary>
    /// A sub-items row lists the sub-items columns instead of the grid's columns, so its cells,
    /// name and bounds all come from that set.
    /// </summary>
    private DataGridColumnCollection Columns => IsSubItem ? owner.SubItemsColumns : owner.Columns;

    /// <summary>
    /// The row's bounds in the grid's client coordinates; empty when the row is not shown.
    /// </summary>
    internal Rectangle GetClientBounds()
    {
        int row = Row;
        if (row < 0 || Columns.Count == 0)
        {
            return Rectangle.Empty;
        }
        // The row spans from the first column's cell to the last column's; the union rectangle
        // also covers every column between them.
        return Rectangle.Union(owner.GetCellBounds(Columns[0], row, false), owner.GetCellBounds(Columns[Columns.Count - 1], row, false));
    }

    /// <summary>
    /// The element of this item's cell in <paramref name="column"/>.
    /// </summary>
    public IRawElementProviderFragment GetProviderForColumn(DataGridColumn column)
    {
        if (!cellProviders.TryGetValue(column, out DataGridCellAutomationProvider? provider))
        {
            // Numbers count up in the order cells are first requested, not in column order:
            // requesting the last column first gives it 1.
            provider = new DataGridCellAutomationProvider(this, owner, item, column, cellProviders.Count + 1);
            cellProviders[column] = provider;
        }
        return provider;
    }

    internal IRawElementProviderFragment? GetSiblingCell(DataGridColumn column, int offset)
    {
        // Out-of-range positions yield null: for the last column an offset of +1 gives Count, so
        // there is no next sibling.
        int index = Columns.IndexOf(column) + offset;
        return index >= 0 && index < Columns.Count ? GetProviderForColumn(Columns[index]) : null;
    }

    /// <summary>
    /// AppendRuntimeId asks UI Automation to prefix the host element's id; id is this row's number
    /// from the root's counter.
    /// </summary>
    internal int[] RuntimeId => new[] { AutomationInteropProvider.AppendRuntimeId, id };

    /// <summary>
    /// Empty until the grid has a window handle; otherwise the client bounds are converted to
    /// screen coordinates.
    /// </summary>
    public UiaRect BoundingRectangle => owner.IsHandleCreated ? RenriVel.Common.UI.Automation.Utils.ToUiaRect(owner.RectangleToScreen(GetClientBounds())) : UiaRect.Empty;

    public IRawElementProviderFragmentRoot FragmentRoot => root;

    public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

    public IRawElementProviderSimple? HostRawElementProvider => null;

    [return: MarshalAs(UnmanagedType.IUnknown)]
    public object? GetPatternProvider(int patternId)
    {
        return patternId == SelectionItemPatternIdentifiers.Pattern.Id ? this : null;
    }

    public object? GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return UiaControlTypeIds.UIA_DataItemControlTypeId;
        }
        // With no columns the item's ToString is used as its name.
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            // The item is named by its first column's text.
            return Columns.Count > 0 ? owner.GetCellText(Columns[0], item) : item.ToString();
        }
        if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
        {
            // A row that is not shown has empty bounds, which intersect nothing, so it reports
            // itself offscreen.
            return !owner.ClientRectangle.IntersectsWith(GetClientBounds());
        }
        return null;
    }

    public IRawElementProviderFragment? Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.FirstChild:
                return Columns.Count > 0 ? GetProviderForColumn(Columns[0]) : null;
            case NavigateDirection.LastChild:
                return Columns.Count > 0 ? GetProviderForColumn(Columns[Columns.Count - 1]) : null;
            default:
                // Parent and siblings are resolved by the root, which finds this item's position
                // in the data source.
                return root.NavigateFromChild(direction, item);
        }
    }

    public int[]? GetRuntimeId() => RuntimeId;

    public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() => null;

    public void SetFocus()
    {
        // Focus goes to the whole row; a cell's SetFocus forwards here.
        owner.FocusedIndex = DataSourceIndex;
    }

    public void Select()
    {
        // Replaces the whole selection with this row and moves focus to it.
        owner.SelectedIndices = new[] { DataSourceIndex };
        owner.FocusedIndex = DataSourceIndex;
    }

    public void AddToSelection()
    {
        // Distinct keeps the row from appearing twice when it is already selected.
        owner.SelectedIndices = owner.SelectedIndices.Append(DataSourceIndex).Distinct().ToArray();
    }

    public void RemoveFromSelection()
    {
        // Looked up once, because DataSourceIndex searches the data source on every read.
        int index = DataSourceIndex;
        owner.SelectedIndices = owner.SelectedIndices.Where(i => i != index).ToArray();
    }

    public bool IsSelected => owner.SelectedIndices.Contains(DataSourceIndex);

    /// <summary>
    /// The root is the container whose Selection pattern lists this row.
    /// </summary>
    public IRawElementProviderSimple? SelectionContainer => root;
}

/// <summary>
/// One cell of a data-grid item: named by the text the grid shows in it.
/// </summary>
public class DataGridCellAutomationProvider : IRawElementProviderFragment
{
    /// <summary>
    /// The owning row element: the cell's parent, siblings, fragment root, focus and runtime id all
    /// go through it.
    /// </summary>
    private readonly DataGridItemAutomationProvider parent;
    private readonly ControlDataGrid owner;
    private readonly object item;
    private readonly DataGridColumn column;
    private readonly int id;

    public DataGridCellAutomationProvider(DataGridItemAutomationProvider parent, ControlDataGrid owner, object item, DataGridColumn column, int id)
    {
        this.parent = parent;
        this.owner = owner;
        this.item = item;
        this.column = column;
        this.id = id;
    }

    public UiaRect BoundingRectangle
    {
        get
        {
            // The row is looked up afresh through the item's current index, the same way the row
            // element does it.
            int row = owner.GetRowFromDataSourceIndex(owner.DataSource?.IndexOf(item) ?? -1, true);
            // Empty until the grid has a handle, and also when the item's row is not shown.
            return owner.IsHandleCreated && row >= 0 ? RenriVel.Common.UI.Automation.Utils.ToUiaRect(owner.RectangleToScreen(owner.GetCellBounds(column, row, false))) : UiaRect.Empty;
        }
    }

    public IRawElementProviderFragmentRoot? FragmentRoot => parent.FragmentRoot;

    public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

    public IRawElementProviderSimple? HostRawElementProvider => null;

    /// <summary>
    /// Cells support no control patterns.
    /// </summary>
    [return: MarshalAs(UnmanagedType.IUnknown)]
    public object? GetPatternProvider(int patternId) => null;

    public object? GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return UiaControlTypeIds.UIA_DataItemControlTypeId;
        }
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return owner.GetCellText(column, item);
        }
        return null;
    }

    public IRawElementProviderFragment? Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.Parent:
                return parent;
            case NavigateDirection.NextSibling:
                return parent.GetSiblingCell(column, 1);
            case NavigateDirection.PreviousSibling:
                return parent.GetSiblingCell(column, -1);
            // A cell is a leaf, so first and last child are null.
            default:
                return null;
        }
    }

    /// <summary>
    /// A row id [AppendRuntimeId, 5] with this cell's number 2 gives [AppendRuntimeId, 5, 2]. The
    /// cell's number is unique only within its row.
    /// </summary>
    public int[]? GetRuntimeId() => parent.RuntimeId.Append(id).ToArray();

    public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() => null;

    public void SetFocus()
    {
        parent.SetFocus();
    }
}
