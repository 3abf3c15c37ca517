/*
 * Provides a drop-down whose list is a data grid of checkable items, so that several items can be
 * ticked at once. The ids of the ticked items live in a set of strings. The checkbox column reads
 * and writes that set through SetItemSelected, while clicking a name or pressing Enter toggles
 * through OnDropDownClosed. Each real change goes through OnSelectionChanged, which rebuilds Text
 * and raises SelectionChanged. A checkbox click sets preventClose, which cancels the popup's next
 * Closing so the list stays open for more ticks.
 */
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RenriVel.UI.Controls;

public class ComboBoxCheckBoxMultiselect : ComboBoxWithDataGrid
{
  /// <summary>
  /// Items count as equal when their Ids match, whatever their names are.
  /// </summary>
  private class Comparer : EqualityComparer<IUICheckableItem>
  {
    public static Comparer Instance { get; } = new Comparer();

    public override bool Equals(IUICheckableItem? x, IUICheckableItem? y)
    {
      return string.Equals(x?.Id, y?.Id);
    }

    public override int GetHashCode([DisallowNull] IUICheckableItem obj)
    {
      return obj.Id.GetHashCode();
    }
  }

  /// <summary>
  /// Set by a checkbox click and reset by the Closing handler, which cancels that one close.
  /// </summary>
  private bool preventClose;
  /// <summary>
  /// Ids that are not present in items are still kept, and they appear as the raw id in Text.
  /// </summary>
  protected readonly HashSet<string> selectedItems = new();
  private IComparer<string>? selectedItemsComparer;
  /// <summary>
  /// True only while OnSelectionChanged assigns Text, because the Text setter drops every other
  /// write.
  /// </summary>
  private bool changingSelection;

  protected readonly BindableList<IUICheckableItem> items = new();

  public ComboBoxCheckBoxMultiselect()
  {
    CreateDataGrid();

    DataGrid.SetDataSource(items);

    popupHelper.Closing += PopupHelper_Closing;
  }

  public void SetSource(IEnumerable<IUICheckableItem> items, IEnumerable<string> selectedItems)
  {
    this.items.Clear();
    foreach (var item in items)
    {
      this.items.Add(item);
    }

    // Items are replaced first so OnSelectionChanged can find display names. If the ids equal the
    // old set, the setter returns early and Text keeps its earlier names.
    SelectedItems = selectedItems;
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IComparer<string>? SelectedItemsComparer
  {
    get => selectedItemsComparer;
    set
    {
      // Only a different comparer triggers a repaint, and Text is not re-sorted until the next
      // selection change.
      if (ReferenceEquals(selectedItemsComparer, value))
      {
        return;
      }

      selectedItemsComparer = value;
      DataGrid.Invalidate();
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IEnumerable<string> SelectedItems
  {
    // Returns a copy, so callers cannot change the set through it.
    get => selectedItems.ToArray();
    set
    {
      // SetEquals ignores order and duplicates, so {"a","b"} against ["b","a","a"] returns early
      // with no event. A null value throws here.
      if (selectedItems.SetEquals(value))
      {
        return;
      }

      selectedItems.Clear();
      foreach (var item in value)
      {
        selectedItems.Add(item);
      }

      DataGrid.Invalidate();
      OnSelectionChanged();
    }
  }

  public BindableList<IUICheckableItem> Items => items;

  public void ClearSelection()
  {
    if (selectedItems.Count == 0)
    {
      return;
    }

    selectedItems.Clear();
    DataGrid.Invalidate();
    OnSelectionChanged();
  }

  public void Clear()
  {
    // Items are always emptied, but the event is raised only if something had been ticked.
    bool changed = selectedItems.Count != 0;
    selectedItems.Clear();
    items.Clear();
    DataGrid.Invalidate();

    if (changed)
    {
      OnSelectionChanged();
    }
  }

  protected override bool CanShowDropDown()
  {
    return true;
  }

  public override string? Text
  {
    get => base.Text;
    [param: AllowNull]
    set
    {
      // Writes from outside OnSelectionChanged are ignored, so only the joined selection can
      // become the box text.
      if (!changingSelection)
      {
        return;
      }

      base.Text = value;
    }
  }

  /// <summary>
  /// Ticks or clears <paramref name="item"/>; adding an id already present or removing one that is
  /// absent changes nothing, so no SelectionChanged is raised in that case.
  /// </summary>
  protected void SetItemSelected(IUICheckableItem item, bool value)
  {
    // Add and Remove return false when the set is unchanged, which skips the repaint and the
    // event.
    if (value ? selectedItems.Add(item.Id) : selectedItems.Remove(item.Id))
    {
      DataGrid.Invalidate();
      OnSelectionChanged();
    }
  }

  /// <summary>
  /// Called when the list closes on a click on an item's name; toggles that item.
  /// </summary>
  protected virtual void OnDropDownClosed(IUICheckableItem selectedItem)
  {
    SetItemSelected(selectedItem, !selectedItems.Contains(selectedItem.Id));
  }

  /// <summary>
  /// The text of an item in the list and in the box.
  /// </summary>
  protected virtual string GetItemText(IUICheckableItem item) => item.DisplayName;

  public event EventHandler<EventArgs>? SelectionChanged;
  protected virtual void OnSelectionChanged()
  {
    changingSelection = true;
    // Example: with ids {"b","a"} and a null comparer, the default string order gives a, b. If "a"
    // has the name Apple and "b" is not in items, Text becomes "Apple, b".
    Text = string.Join(", ", selectedItems
                             .OrderBy(s => s, selectedItemsComparer)
                             .Select(id => items.FirstOrDefault(i => i.Id == id) is { } item ? GetItemText(item) : id));
    changingSelection = false;
    Invalidate(false);

    SelectionChanged?.Invoke(this, EventArgs.Empty);
  }

  private void CreateDataGrid()
  {
    DataGrid.AutoHeight = false;
    UseLetterLookup = false;
    BeforeDropDown += ComboBoxCategory_BeforeDropDown;
    DropDownClosed += ComboBoxCategory_DropDownClosed;
    DataGrid.CellClicked += DataGrid_CellClicked;

    DataGrid.BeginUpdate();
    DataGrid.Columns.Clear();
    DataGrid.EditableMode = ControlDataGrid.EditableModeType.All;
    // The checkbox column is never narrower than 24 pixels.
    var column = new DataGridColumn("checkbox", string.Empty, Math.Max(24, DataGrid.GetPreferredCheckboxColumnWidth()))
    {
      UseFixedWidth = true,
      DisplayMode = DataGridColumn.DisplayModeType.CheckBox,
      HorizontalAlign = HorizontalAlignment.Center,
      ContentHorizontalAlign = HorizontalAlignment.Center,
      EditMode = EditModeType.ReadOnly,
      ContentVerticalAlign = VerticalAlignment.Stretch
    };

    // A tick counts as selected only when the new value equals boxed true, so null or false clears
    // the item. Rows are editable only when Enabled is true.
    column.SetBindingCheckBox<IUICheckableItem>(item => selectedItems.Contains(item.Id),
                                                item => item.Enabled,
                                                (item, value) => SetItemSelected(item, Equals(value, true)));
    DataGrid.Columns.Add(column);

    column = new DataGridColumn("item", string.Empty, 200);
    column.SetBinding<IUICheckableItem>(item => GetItemText(item));
    DataGrid.Columns.Add(column);

    DataGrid.EndUpdate();
  }

  /// <summary>
  /// Enter hands the focused item to OnDropDownClosed (which toggles it) instead of committing a choice.
  /// </summary>
  protected override void OnBeforeDropDownClosedByKeyboard(KeyEventArgs e)
  {
    if (e.KeyCode == Keys.Enter)
    {
      if (DataGrid.FocusedItem is IUICheckableItem item)
      {
        OnDropDownClosed(item);
      }
    }
  }

  private void DataGrid_CellClicked(object? sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
  {
    // Clicking the name closes the list and hands the item to OnDropDownClosed, which toggles it.
    if (e.Column?.Name == "item")
    {
      if (e.BoundObject is IUICheckableItem item)
      {
        HideDropDown(ToolStripDropDownCloseReason.ItemClicked);
        OnDropDownClosed(item);
        return;
      }
    }

    if (e.Column?.Name == "checkbox")
    {
      // Stops the popup from closing on this click, and clears focus and grid selection so the row
      // is not shown as chosen.
      preventClose = true;
      DataGrid.FocusedItem = null;
      DataGrid.SelectedItems = Array.Empty<IUICheckableItem>();
    }
  }

  private void PopupHelper_Closing(object? sender, ToolStripDropDownClosingEventArgs e)
  {
    if (preventClose)
    {
      e.Cancel = true;
      preventClose = false;
    }
  }

  private void ComboBoxCategory_BeforeDropDown(object? sender, EventArgs e)
  {
    DataGrid.HoveredItem = null;
    DataGrid.SelectedItems = selectedItems.Select(c => (object)c).ToArray();
    DataGrid.FocusedItem = null;
    if (!DataGrid.AutoHeight)
    {
      var form = Parent is not null ? FindForm() : null;
      // Height is capped at 80% of the form height, or at 160 without a form. Example: 12 rows of
      // 20 want 240, so a 500-high form allows 400 and gives 240, while having no form gives 160.
      int maximum = form is not null ? (int)(form.Size.Height * 0.8f) : 160;
      int wanted = DataGrid.CurrentRowHeight * DataGrid.ItemsCount;
      DataGrid.Height = Math.Min(maximum, wanted);

    }
  }

  private void ComboBoxCategory_DropDownClosed(object? sender, EventArgs e)
  {
    DataGrid.FocusedItem = null;
  }
}
