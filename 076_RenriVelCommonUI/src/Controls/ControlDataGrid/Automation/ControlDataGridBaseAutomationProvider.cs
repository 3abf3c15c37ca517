/*
 * Exposes a data grid to UI Automation as a fragment root. Its children are the header row,
 * present only while column headers are shown and columns exist, then one element per data-source
 * item in source order. Header and item elements are built on demand, cached, and numbered from a
 * shared counter for their runtime ids. Item elements ask this root for their parent and siblings
 * through NavigateFromChild, passing either the header's marker object or their item. Hit tests,
 * focus and the Selection pattern are answered from the grid's own indices.
 */
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation;

/// <summary>
/// UI Automation root of a data grid: its children are the column header row (while it is shown)
/// followed by one element per data-source item; the grid's selection is its Selection pattern.
/// </summary>
public class ControlDataGridBaseAutomationProvider : UiaRootControlBase<ControlDataGrid>, IDataGridFragmentRoot, ISelectionProvider
{
    /// <summary>
    /// Stands for the header row where children name themselves to <see cref="NavigateFromChild"/>.
    /// </summary>
    private readonly object headerObject = new object();
    /// <summary>
    /// Built on first request and then kept, including across times when the header is hidden.
    /// </summary>
    private DataGridColumnHeaderAutomationProvider? headerProvider;
    /// <summary>
    /// One provider per item, kept while the item lives, so repeated navigation gives the same element.
    /// </summary>
    private readonly ConditionalWeakTable<object, DataGridItemAutomationProvider> itemProviders = new ConditionalWeakTable<object, DataGridItemAutomationProvider>();
    /// <summary>
    /// Incremented before each new provider is built, so the first element gets 1; a cached
    /// provider keeps its number.
    /// </summary>
    private int idCounter;

    public ControlDataGridBaseAutomationProvider(ControlDataGrid owner, ControlType controlType) : base(owner, controlType.Id)
    {
    }

    public override object? GetPatternProvider(int patternId)
    {
        if (patternId == SelectionPatternIdentifiers.Pattern.Id)
        {
            return this;
        }
        return base.GetPatternProvider(patternId);
    }

    /// <summary>
    /// Zero when the grid has no data source, which makes every index lookup below return null.
    /// </summary>
    private int ItemCount => Owner.DataSource?.Count ?? 0;

    /// <summary>
    /// The header row's element; null while the grid shows no column header.
    /// </summary>
    protected DataGridColumnHeaderAutomationProvider? GetProviderForHeader()
    {
        if (!Owner.ShowColumnHeader || Owner.Columns.Count == 0)
        {
            return null;
        }
        return headerProvider ??= new DataGridColumnHeaderAutomationProvider(this, Owner, headerObject, ++idCounter);
    }

    public IRawElementProviderFragment? GetProviderForObject(object obj)
    {
        // An object no longer in the data source yields no element, although its cached provider
        // stays in the table while the object lives.
        if (obj == null || Owner.DataSource == null || !Owner.DataSource.Contains(obj))
        {
            return null;
        }
        return itemProviders.GetValue(obj, item => new DataGridItemAutomationProvider(this, Owner, item, ++idCounter));
    }

    public IRawElementProviderFragment? GetProviderForObject(int dataSourceIndex)
    {
        if (dataSourceIndex < 0 || dataSourceIndex >= ItemCount)
        {
            return null;
        }
        return GetProviderForObject(Owner.DataSource[dataSourceIndex]);
    }

    public IRawElementProviderFragment? NavigateFromChild(NavigateDirection direction, object child)
    {
        if (direction == NavigateDirection.Parent)
        {
            return this;
        }
        if (child == headerObject)
        {
            // From the header only a next sibling exists: the first item, or null for an empty
            // source.
            return direction == NavigateDirection.NextSibling ? GetProviderForObject(0) : null;
        }
        int index = Owner.DataSource?.IndexOf(child) ?? -1;
        if (index < 0)
        {
            return null;
        }
        switch (direction)
        {
            case NavigateDirection.NextSibling:
                return GetProviderForObject(index + 1);
            case NavigateDirection.PreviousSibling:
                // The first item's previous sibling is the header row, which is null when no
                // header is shown. Past the last item, GetProviderForObject's range check returns
                // null.
                return index == 0 ? GetProviderForHeader() : GetProviderForObject(index - 1);
        }
        return null;
    }

    public override IRawElementProviderFragment? Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.FirstChild:
                // With no header the first child is item 0; with neither a header nor items, it is
                // null.
                return (IRawElementProviderFragment?)GetProviderForHeader() ?? GetProviderForObject(0);
            case NavigateDirection.LastChild:
                return GetProviderForObject(ItemCount - 1) ?? GetProviderForHeader();
        }
        return base.Navigate(direction);
    }

    public override IRawElementProviderFragment? ElementProviderFromPoint(double x, double y)
    {
        // UI Automation passes screen coordinates; they are truncated to whole pixels and made
        // client-relative.
        Point location = Owner.PointToClient(new Point((int)x, (int)y));
        if (location.Y < Owner.ShownColumnHeaderHeight)
        {
            // A point over the header area falls back to the root itself when no header element
            // exists.
            return (IRawElementProviderFragment?)GetProviderForHeader() ?? this;
        }
        // Rows are tested one by one, creating any missing item providers along the way. A point
        // below the last row falls back to the root.
        for (int i = 0; i < ItemCount; i++)
        {
            if (GetProviderForObject(i) is DataGridItemAutomationProvider item && item.GetClientBounds().Contains(location))
            {
                return item;
            }
        }
        return this;
    }

    public override IRawElementProviderFragment? GetFocus()
    {
        // A FocusedIndex outside the data source yields null, which means no focused child.
        return GetProviderForObject(Owner.FocusedIndex);
    }

    public bool CanSelectMultiple => Owner.MultiSelect;

    public bool IsSelectionRequired => false;

    public IRawElementProviderSimple[] GetSelection()
    {
        // Selected indices that map to no item are dropped rather than returned as null entries.
        return Owner.SelectedIndices.Select(i => GetProviderForObject(i)).Where(p => p != null).Cast<IRawElementProviderSimple>().ToArray();
    }
}
