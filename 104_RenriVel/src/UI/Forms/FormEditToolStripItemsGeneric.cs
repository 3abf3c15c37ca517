/*
 * Edits which tool strip items from one or more loaders are shown and which stay available, using
 * two data grids that each get a leading icon column. OnLoad gathers the groups, the shown items,
 * the items at each loader's hidden position and each loader's default hidden items, leaving out
 * separators, and builds a comparer from them before calling refresh. The grid handlers supply
 * icons and text and draw a line wherever the group key changes between rows. Drag limits keep an
 * item inside its group's run in the shown grid. Saving passes both lists to every loader and
 * reloads it.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Utils;
using System.ComponentModel;
using System.Drawing;
using ToolStripItem = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem;

namespace RenriVel.UI.Forms;

public class FormEditToolStripItemsGeneric : FormEditItems<ToolStripItem>
{
    private List<ToolStripItemGroup>? groups;
    protected readonly ToolStripItemsLoader[]? itemsLoaders;
    private List<ToolStripItem>? itemsToShow;
    private List<ToolStripItem>? itemsToHide;
    private ToolStripItemComparer? comparer;
    [DefaultValue(true)]
    public bool UseGroups { get; set; } = true;

    /// <summary>
    /// Icon size scaled to the form's DPI; it is recomputed on load and on DPI change and read by
    /// DataGrid_CellNeedImage.
    /// </summary>
    private Size scaled16 = new Size(16, 16);

    /// <summary>
    /// Leaves itemsLoaders null, so OnLoad returns before loading anything or hooking the grid
    /// events.
    /// </summary>
    protected FormEditToolStripItemsGeneric()
    {
        setDataGridcolumns();
    }

    public FormEditToolStripItemsGeneric(ToolStripItemsLoader itemsLoader)
    {
        itemsLoaders = [itemsLoader];
        setDataGridcolumns();
    }

    public FormEditToolStripItemsGeneric(ToolStripItemsLoader[] itemsLoaders)
    {
        this.itemsLoaders = itemsLoaders;
        setDataGridcolumns();
    }

    /// <summary>
    /// Inserting at index 0 puts a fixed 24-pixel image column at the left of both grids; its
    /// images come from DataGrid_CellNeedImage.
    /// </summary>
    private void setDataGridcolumns()
    {
        // 
        // column1
        // 
        var column1 = new DataGridColumn("image", "image", 24);
        column1.UseFixedWidth = true;
        column1.UseBindingImages = true;
        column1.ContentVerticalAlign = VerticalAlignment.Center;
        dataGridAvailableItems.Columns.Insert(0, column1);
        // 
        // column2
        // 
        var column2 = new DataGridColumn("image", "image", 24);
        column2.UseFixedWidth = true;
        column2.UseBindingImages = true;
        column2.ContentVerticalAlign = VerticalAlignment.Center;
        dataGridShowItems.Columns.Insert(0, column2);
    }

    protected override void OnDpiChangedBeforeParent(EventArgs e)
    {
        base.OnDpiChangedBeforeParent(e);

        scaled16 = ScaleUtils.Scale(this, new Size(16, 16));
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        scaled16 = ScaleUtils.Scale(this, new Size(16, 16));

        // Without loaders the lists, comparer and grid handlers all stay unset.
        if (itemsLoaders is null)
        {
            return;
        }

        groups = new List<ToolStripItemGroup>();
        itemsToShow = new List<ToolStripItem>();
        itemsToHide = new List<ToolStripItem>();
        List<ToolStripItem> defaultItems = new List<ToolStripItem>();
        foreach (var loader in itemsLoaders)
        {
            // Groups are only collected when grouping is on and the loader has a tool strip, so
            // otherwise the comparer sees an empty group list.
            if (UseGroups && loader.ToolStrip is not null)
            {
                groups.AddRange(loader.ToolStrip.ItemGroups);
            }
            itemsToShow.AddRange(loader.Items.Where(item => item.Position == ToolStripItemPosition.ShowInToolStrip
                                                            && item is not ControlToolStripSeparator));
            itemsToHide.AddRange(loader.Items.Where(item => item.Position == loader.HiddenItemPosition
                                                            && item is not ControlToolStripSeparator));
            // Only the second out list of defaults is kept; within a group the comparer orders
            // items by their index in it.
            loader.GetDefaults(out _, out var defaults);
            defaultItems.AddRange(defaults);
        }

        comparer = new ToolStripItemComparer(groups, defaultItems);

        // With false, refreshInternal keeps the lists just collected instead of replacing them
        // with defaults.
        refresh(false);

        dataGridAvailableItems.MultiSelect = false;
        dataGridShowItems.MultiSelect = false;

        dataGridAvailableItems.DrawCell += dataGridAvailableItems_DrawCell;

        dataGridAvailableItems.CellNeedText += DataGrid_CellNeedText;
        dataGridShowItems.CellNeedText += DataGrid_CellNeedText;

        dataGridShowItems.DrawRow += dataGridShowItems_DrawRow;

        dataGridAvailableItems.CellNeedImage += DataGrid_CellNeedImage;
        dataGridShowItems.CellNeedImage += DataGrid_CellNeedImage;
    }

    /// <summary>
    /// Only buttons get an icon, and an ImageList takes precedence over a single Image. The image
    /// is inverted when the grid's background is dark and the item allows inversion.
    /// </summary>
    private void DataGrid_CellNeedImage(object? sender, DataGridCellNeedValueEventArgs e)
    {
        if (e.Column?.Name == "image"
            && e.BoundObject is ControlToolStripButton toolStripItem)
        {
            bool invertIfDarkColor = ((ControlDataGrid)sender!).BackColor.IsDarkColor() && toolStripItem.AllowImageInvert;

            if (toolStripItem.ImageList is not null)
            {
                e.Value = toolStripItem.ImageList?.GetSuitableImageForSize(scaled16, invertIfDarkColor);
            }
            else if (toolStripItem.Image is not null)
            {
                e.Value = invertIfDarkColor ? CommonPaintUtils.MakeInvertedImage(toolStripItem.Image) : toolStripItem.Image;
            }
        }
    }

    private void DataGrid_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
    {
        if (e.Column?.Name == "image")
        {
            return;
        }
        // Removes every ampersand, so "&Open" is shown as "Open".
        e.Value = ((string)e.Value!).Replace("&", "");
    }

    private void dataGridAvailableItems_DrawCell(object? sender, DrawDataGridCellEventArgs e)
    {
        // Row 0 has no previous row to compare with; later rows get a line on their top edge when
        // their group key differs from the row above.
        if (e.RowIndex > 0 && UseGroups)
        {
            var items = dataGridAvailableItems.DataSource.EnsureNotNull();
            if (((ToolStripItem)items[e.RowIndex - 1]!).GroupKey != ((ToolStripItem)e.BoundObject.EnsureNotNull()).GroupKey)
            {
                e.Graphics.DrawLine(Pens.Black, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Top);
            }
        }
    }

    private void dataGridShowItems_DrawRow(object? sender, DataGridOwnerDrawRowEventArgs e)
    {
        // Rows 0 and 1 never get a line; from row 2 on, a line is drawn on the top edge when the
        // group key differs from the row above.
        if (e.RowIndex > 1 && UseGroups)
        {
            var items = dataGridShowItems.DataSource.EnsureNotNull();
            if (((ToolStripItem)items[e.RowIndex - 1]!).GroupKey != ((ToolStripItem)e.BoundObject.EnsureNotNull()).GroupKey)
            {
                e.Graphics.DrawLine(Pens.Black, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Top);
            }
        }
    }

    /// <summary>
    /// Null until OnLoad or a defaults refresh builds it.
    /// </summary>
    protected override IComparer<ToolStripItem>? getComparer() => comparer;

    protected override void refreshInternal(bool defaults)
    {
        // Only a defaults refresh changes anything: both lists are rebuilt from every loader's
        // defaults minus separators, and the comparer is rebuilt so order within a group follows
        // the new hidden list.
        if (defaults)
        {
            List<ToolStripItem> visibleItems = [];
            List<ToolStripItem> hiddenItems = [];
            foreach (var itemsLoader in itemsLoaders!)
            {
                itemsLoader.GetDefaults(out var visible, out var hidden);
                visibleItems.AddRange(visible.Where(item => item is not ControlToolStripSeparator));
                hiddenItems.AddRange(hidden.Where(item => item is not ControlToolStripSeparator));
            }

            itemsToShow = visibleItems;
            itemsToHide = hiddenItems;

            comparer = new ToolStripItemComparer(groups, itemsToHide);
        }
    }

    protected override IEnumerable<ToolStripItem>? getItems() => itemsToShow;

    protected override IEnumerable<ToolStripItem>? getAvailableItems() => itemsToHide;

    /// <summary>
    /// Only buttons have text, with DisplayText used ahead of Text; other items get an empty
    /// string.
    /// </summary>
    protected override string getItemText(ToolStripItem item)
    {
        if (item is ControlToolStripButton)
        {
            if (!string.IsNullOrEmpty(item.DisplayText))
            {
                return item.DisplayText;
            }
            else
            {
                return item.Text!;
            }
        }
        return string.Empty;
    }

    protected override void save()
    {
        // Every loader receives the same combined lists and is then reloaded.
        foreach (var itemsLoader in itemsLoaders!)
        {
            itemsLoader.Save(ItemsToShow!, ItemsAvailable!);
            itemsLoader.Load();
        }
    }

    protected override void getDragBoundaries(List<ToolStripItem> items, out int minIndex, out int maxIndex)
    {
        // Both bounds stay -1 when there is nothing to drag or grouping is off. The limits come
        // from the group of the first item.
        minIndex = maxIndex = -1;
        if (items.Count > 0 && UseGroups)
        {
            ToolStripItem first = items[0];
            findGroupBounds(first.GroupKey, out minIndex, out maxIndex);

            // The dragged item's group has no rows in the shown grid, so the drop point is set
            // just after the nearest earlier group that does. For example, if that group ends at
            // row 4, both bounds become 5. If no earlier group is present, both become 0. If the
            // group is not in the list, both stay -1.
            if (minIndex == -1 && maxIndex == -1)
            {
                if (groups!.Count > 0)
                {
                    ToolStripItemGroup group = groups.FirstOrDefault(group => group.GroupName == first.GroupKey)!;
                    if (group is not null)
                    {
                        int groupIndex = groups.IndexOf(group);
                        if (groupIndex >= 0)
                        {
                            for (int i = groupIndex - 1; i >= 0; i--)
                            {
                                findGroupBounds(groups[i].GroupName, out _, out var maxIndexOfPrevious);
                                if (maxIndexOfPrevious != -1)
                                {
                                    maxIndex = (minIndex = maxIndexOfPrevious + 1);
                                    return;
                                }
                            }
                            maxIndex = (minIndex = 0);
                        }
                    }
                }
            }
            else
            {
                // Extends the range by one so an item can also be dropped after the group's last
                // row. Rows 3 to 5 give 3 to 6.
                maxIndex = maxIndex + 1;
            }
        }
    }

    /// <summary>
    /// Returns the first contiguous run of rows with this group key and stops at the first row
    /// after it with a different key. Both bounds are -1 when no row matches.
    /// </summary>
    private void findGroupBounds(string? groupName, out int minIndex, out int maxIndex)
    {
        minIndex = maxIndex = -1;
        for (int i = 0; i < dataGridShowItems.DataSource.Count; i++)
        {
            if (((ToolStripItem)dataGridShowItems.DataSource[i]!).GroupKey == groupName)
            {
                minIndex = maxIndex = i;
                for (int j = i + 1; j < dataGridShowItems.DataSource.Count; j++)
                {
                    if (((ToolStripItem)dataGridShowItems.DataSource[j]!).GroupKey == groupName)
                    {
                        maxIndex = j;
                        continue;
                    }
                    break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Orders items by the position of their group in the group list, then by their index in the
    /// item list.
    /// </summary>
    private class ToolStripItemComparer(List<ToolStripItemGroup>? groups, List<ToolStripItem>? items) : IComparer<ToolStripItem>
    {
        private readonly List<ToolStripItemGroup>? groups = groups;
        private readonly List<ToolStripItem>? items = items;

        public int Compare(ToolStripItem? x, ToolStripItem? y)
        {
            // 0 => X == Y
            // -1 => X < Y
            // 1 => X > Y

            if (x is null && y is null)
            {
                return 0;
            }
            if (x is null)
            {
                return -1;
            }
            if (y is null)
            {
                return 1;
            }

            // A key that matches no group keeps index 0 and so sorts with the first group. If a
            // name occurs more than once, the last index wins.
            int indexOfXGroup = 0, indexOfYGroup = 0;
            for (int i = 0; i < groups!.Count; i++)
            {
                if (groups[i].GroupName == x.GroupKey)
                {
                    indexOfXGroup = i;
                }
                if (groups[i].GroupName == y.GroupKey)
                {
                    indexOfYGroup = i;
                }
            }
            int res = indexOfXGroup.CompareTo(indexOfYGroup);
            if (res == 0)
            {
                // Items missing from the list get -1 and sort before listed items of the same
                // group.
                return items!.IndexOf(x).CompareTo(items.IndexOf(y));
            }
            return res;
        }
    }
}
