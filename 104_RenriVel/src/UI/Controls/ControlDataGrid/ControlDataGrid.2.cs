/*
 * Supplies the scroll geometry of the data grid and keeps its row bookkeeping in step when the
 * bound collection adds or removes items. Rows are counted as visual rows: in a grouped view each
 * group adds a header row plus, when expanded, one row per item, so data source indexes are
 * converted through the group list. Pixel positions map to rows from vScrollBarCachedValue and
 * verticalLineOffset. The collection handler regroups first, then updates the counters, then
 * shifts selection, mark and focus, and only then repaints and scrolls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlScrollbar;

using RenriVel.Common.UI.Controls.ControlDataGrid;
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Datagrid control.
    /// </summary>
// ReSharper disable once ClassTooBig
public partial class ControlDataGrid:UserControl
{
    #region Properties


    /// <summary>
    /// Gets VerticalOffset.
    /// </summary>
    public int VerticalOffset { get { return verticalLineOffset; } }

    /// <summary>
    /// Maximum value of the vscrollbar.
    /// </summary>
    private int vScrollBarCachedMaximum
    { 
        // RowCount counts visual rows, so the maximum is the last visual row. An empty grid yields
        // 0 rather than -1: RowCount 10 gives 9, and RowCount 0 gives 0.
        get{return Math.Max(0,this.RowCount-1);}
    }

    /// <summary>
    /// Gets HorizontalOffset.
    /// </summary>
    private int horizontalOffset
    {
        get
        {
            // A hidden horizontal scrollbar means no horizontal scrolling, so the offset is 0
            // whatever the cached value holds.
            if (!this.hScrollBar.Visible) return 0;
            int retVal = 0;
            // Maximum - LargeChange + 1 is the highest value a WinForms scrollbar reaches by user
            // scrolling. At that point the offset becomes ContentWidth - totalAvailableWidth, so
            // the right edge of the last column meets the right edge of the view. Example: Maximum
            // 500 and LargeChange 101 give the threshold 400.
            if (this.hScrollBarCachedValue >= this.hScrollBar.Maximum-this.hScrollBar.LargeChange+1)
            {
                // scrolled to the end
                retVal = this.ContentWidth - this.totalAvailableWidth;
            }
            else
            {
                // Before the end, the cached scrollbar value is used directly as the pixel offset.
                return this.hScrollBarCachedValue;
            }
            return retVal;
        }
    }

    /// <summary>
    /// Efficiently computes big change value of hscrollbar.
    /// </summary>
    /// <returns></returns>
    private int calculateHScrollbarLargeChange()
    {
        // Adds whole leading column widths until the rest of the content fits into the available
        // width, and returns that rest plus one. Example: three 100 px columns (ContentWidth 300)
        // with 150 px available reach 100, then 200. At 200 the rest of 100 fits, so the result is
        // 101.
        int width = 0;
        for (int i = 0; width + totalAvailableWidth < this.ContentWidth && i < this.columns.Count; i++)
        {
            width += this.columns[i].Width;
        }
        return this.ContentWidth - width + 1;
    }

    /// <summary>
    /// Count of pixels of the visible client area.
    /// </summary>
    private int cellSpaceHeight
    {
        get
        {
            // The horizontal scrollbar takes the bottom of the control only while visible, and
            // ContentVerticalStart is where cells begin. A control shorter than both gives 0, not
            // a negative height.
            int hScrollBarHeight = this.hScrollBar.Visible ? this.hScrollBar.Height : 0;
            return Math.Max(0, this.Height - this.ContentVerticalStart - hScrollBarHeight);
        }
    }

    private int getRowByY(int y)
    {
        bool fullyVisible;
        // Uses the top row recorded by painting; the fully-visible flag is discarded.
        return getRowByY(y, true, -1, out fullyVisible);
    }

    /// <summary>
    /// Retrieves row which is on specified y-position.
    /// </summary>
    /// <param name="y"></param>
    /// <param name="useCachedTopValues">Use last recorded (by paintEvent) topItemIndex+visible yOffset.</param>
    /// <param name="topItem">Must be specified (absolute index, >= 0) if useCachedTopValues==false</param>
    /// <param name="fullyVisible">indicates, whether the row is fully visible.</param>
    /// <returns></returns>
    private int getRowByY(int y, bool useCachedTopValues, int topItem, out bool fullyVisible)
    {
        // Stays true on the non-grouped path, which never clears it.
        fullyVisible = true;
        // Positions above the cell area, such as on the column headers, hit no row.
        if (y < this.ContentVerticalStart) return -1;
        // A negative verticalLineOffset pushes the first row down, leaving a gap below
        // ContentVerticalStart that belongs to no row. The check applies only when topItem is -1,
        // so callers passing any other value skip it.
        if (topItem == -1 && this.verticalLineOffset < 0 && y < ContentVerticalStart - verticalLineOffset)
            return -1;

        // Grouped view: rows have two heights (group header and item row), so the row is found by
        // walking down from the top visual row sector by sector instead of by a single division.
        if (this.UseGroupsInCurrentView)
        {
            int abstractItemIndex;
            DataGridGroup group;
            int dataGridItemIndexInGroup;
            bool grpHeader;

            // abstractItemIndex is the visual row being examined. dataGridItemIndexInGroup is -1
            // for a group header and otherwise the item position inside the group.
            if (useCachedTopValues)
            {
                abstractItemIndex = this.vScrollBarCachedValue;
                dataGridItemIndexInGroup = this.cachedTopItemIndex;
                group = this.cachedTopItemGroup;
            }
            else
            {
                abstractItemIndex = topItem;
                // Resolves the absolute visual row topItem into its group and its position within
                // that group.
                this.findGraphicalObjectForGrouping(topItem, out group, out dataGridItemIndexInGroup);
            }
            // No group for the top row means there is nothing to hit.
            if (group == null) return -1;
            grpHeader = (dataGridItemIndexInGroup == -1);
            // The walk starts at the top of the first shown row, shifted up by verticalLineOffset.
            // It stops at the bottom edge given by the control height without the horizontal
            // scrollbar.
            int currentY = this.ContentVerticalStart - this.verticalLineOffset;
            int hdrHeight = this.CurrentGroupHeaderHeight;
            int rowHeight = this.CurrentRowHeight;
            int availableHeight = (this.Height - (this.hScrollBar.Visible ? this.hScrollBar.Height : 0));
            while (true)
            {
                int sectorHeight;
                sectorHeight = (grpHeader) ? hdrHeight : rowHeight;
                // On a hit, the row counts as fully visible only if its lower edge lies above the
                // bottom of the available height.
                if (y >= currentY && y < currentY + sectorHeight)
                {
                    fullyVisible = currentY + sectorHeight < availableHeight;
                    return abstractItemIndex;
                }
                else if (currentY+sectorHeight > availableHeight)
                {
                    // y not found until the bottom of the control (completely not visible).
                    return -1;
                }
                // From a header, an expanded group continues with its first item row. A collapsed
                // group continues with the next group's header, and past the last group there is
                // no row.
                if (grpHeader)
                {
                    if (group.IsExpanded)
                    {
                        grpHeader = false;
                        dataGridItemIndexInGroup = 0;
                    }
                    else
                    {
                        if (group.DisplayIndex < this.groups.Count - 1)
                        {
                            group = this.groups[group.DisplayIndex + 1];
                        }
                        else
                        {
                            // last group
                            return -1;
                        }
                    }
                    abstractItemIndex += 1;
                    currentY += sectorHeight;
                }
                else
                {
                    // Skips several item rows at once. Example: currentY 40, row height 20, y 105
                    // gives (105-40)/20 = 3 rows skipped. currentY becomes 100, and the next pass
                    // finds y inside 100..119.
                    int rowsToProceed = (y - currentY) / sectorHeight;

                    // A jump past the group end is cut to the rows left in the group, which lands
                    // exactly on the next group's header. While grpHeader is true the in-group
                    // index is not read; an expanded header later resets it to 0.
                    if (dataGridItemIndexInGroup + rowsToProceed >= group.RowCount)
                    {
                        rowsToProceed = group.RowCount - dataGridItemIndexInGroup;
                        if (group.DisplayIndex + 1 < this.groups.Count)
                        {
                            group = this.groups[group.DisplayIndex + 1];
                            grpHeader = true;
                            dataGridItemIndexInGroup = -1;
                        }
                        else
                        {
                            // The last group ends above y, so no row is there.
                            return -1;
                        }
                    }
                    dataGridItemIndexInGroup += rowsToProceed;
                    abstractItemIndex += rowsToProceed;
                    currentY += sectorHeight * rowsToProceed;
                }
            }
        }
        else
        {
            // Non-grouped: all rows share one height, so one division suffices. Example: top row
            // 10, ContentVerticalStart 20, verticalLineOffset 5, row height 18 and y 60 give 10 +
            // (60-20+5)/18 = 12.
            int row = vScrollBarCachedValue + (y - this.ContentVerticalStart + this.verticalLineOffset) /CurrentRowHeight;
            // A position below the last item hits no row.
            if (row < this.itemsCount) return row;
        }
        return -1;
    }

     /// <summary>
    /// Efficiently computes big change value for vscrollbar.
    /// </summary>
    /// <returns></returns>
    private int calculateVScrollBarLargeChange()
    {
        // Grouped view: counts how many sectors fit at the very end of the list. It walks backward
        // from the last visual row, subtracting each sector height from the control height, and
        // counts only sectors that fit completely.
        if (this.UseGroupsInCurrentView)
        {
            // number of full rows
            if (this.groups.Count == 0) return 1;
            int visibleRows = 0;
            DataGridGroup group = this.groups[this.groups.Count-1];
            int itemIndex;
            // The walk starts on the last item row of the last group if that group is expanded and
            // has items; otherwise it starts on that group's header.
            if (group.IsExpanded && group.DataSource.Count > 0)
            {
                itemIndex = group.DataSource.Count-1;
            }
            else
            {
                itemIndex = -1;
            }
            bool grpHeader = itemIndex == -1;
            int availableHeight = this.Height;
            while (true)
            {
                visibleRows++;
                int rowHeight = (grpHeader) ? this.CurrentGroupHeaderHeight : this.CurrentRowHeight;
                // The sector just counted no longer fits beside the column headers and the
                // horizontal scrollbar, so it is taken back out of the count.
                if (availableHeight < this.ContentVerticalStart + (this.hScrollBar.Visible ? this.hScrollBar.Height : 0) + rowHeight)
                {
                    return visibleRows-1;
                }

                if (grpHeader)
                {
                    // From a header the walk moves to the previous group. It goes to that group's
                    // last item row if the group is expanded and non-empty; otherwise it goes to
                    // its header, which the unchanged grpHeader flag keeps.
                    if (group.DisplayIndex > 0)
                    {
                        group = this.groups[group.DisplayIndex - 1];
                        if (group.IsExpanded && group.RowCount > 0)
                        {
                            itemIndex = group.RowCount - 1;
                            grpHeader = false;
                        }
                    }
                    else
                    {
                        // previous group not found (beginning)
                        return visibleRows-1;
                    }
                }
                else
                {
                    // From the first item row, the walk moves up to the header of the same group.
                    if (itemIndex == 0)
                    {
                        grpHeader = true;
                    }
                    else
                    {
                        itemIndex -= 1;
                    }
                }
                availableHeight -= rowHeight;
            }
        }
        else
        {
            // Non-grouped: the page size is the count of whole rows in the cell area, written to
            // the vertical scrollbar and returned. For example, 200 px of cell space and 18 px
            // rows give 11.
            return this.vScrollBar.LargeChange = this.cellSpaceHeight / this.CurrentRowHeight;
        }
    }

    /// <summary>
    /// Width of one item row.
    /// </summary>
    private int rowWidth
    {
        get
        {
            // Owner-drawn rows and auto-resized columns span exactly the visible width. Otherwise
            // a row is as wide as all columns together and may extend past the view.
            if (this.ownerDraw || this.automaticallyResizeColumnsToFit) return this.totalAvailableWidth;
            return this.ContentWidth;
            
        }
    }

    /// <summary>
    /// Gets or sets FirstVisibleColumnIndex.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int FirstVisibleColumnIndex
    {
        get
        {
            // Without columns the index is 0.
            if (this.columns.Count == 0) return 0;
            int cachedOffset = this.horizontalOffset;
            int x = 0;
            foreach (DataGridColumn column in this.columns)
            {
                // Returns the first column whose right edge lies past the horizontal offset.
                // Example: widths 100, 80, 120 and offset 150: the first column ends at 100 and
                // the second at 180 > 150, so the second column's Index is returned.
                if (x + column.Width > cachedOffset)
                {
                    return column.Index;
                }
                else
                {
                    x += column.Width;
                }
            }
            // An offset beyond all columns yields the last column.
            return this.columns.Count - 1;
        }
        set
        {
            // The offset is the summed width of the columns before index value. A value beyond the
            // column count gives the full content width, and 0 or less gives 0.
            int value2 = 0;
            for(int i=0;i<value && i<this.columns.Count;i++)
            {
                value2 += this.columns[i].Width;
            }
            // The scrollbar and its cached value are set together, so horizontalOffset reads the
            // new position at once. WinForms requires the value to lie between the scrollbar's
            // Minimum and Maximum.
            this.hScrollBar.Value = this.hScrollBarCachedValue = value2;
            this.InvalidateWithCheck();
        }
    }

    /// <summary>
    /// Gets ContentWidth.
    /// </summary>
    public int ContentWidth
    {
        get
        {
            // Multi-line rows and auto-resized columns always fit the available width, so the
            // content never scrolls horizontally in those modes.
            if (this.multiLine || this.automaticallyResizeColumnsToFit) return this.totalAvailableWidth;
            if (this.columns.Count == 0) return 0;
            int width=0;
            foreach (DataGridColumn column in this.columns)
            {
                width += column.Width;
            }
            return width;
        }
    }

    /// <summary>
    /// Gets preferred total content width by summing preferred widths of grid columns.
    /// </summary>
    private int preferedContentWidth
    {
        get
        {
            int width = 0;
            foreach (DataGridColumn column in this.columns)
            {
                // A column with a fixed width contributes that width; any other column contributes
                // its preferred width.
                if (column.UseFixedWidth)
                {
                    width += column.FixedWidth;
                }
                else
                {
                    width += column.PreferredWidth;
                }
            }
            return width;
        }
    }

    /// <summary>
    /// Gets or sets index of the item of the first visible row.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TopItemRow
    {
        get
        {
            // The top row is the cached vertical scrollbar value, counted in visual rows, so in a
            // grouped view it includes group headers.
            return this.vScrollBarCachedValue;
        }
        set
        {
            // A cell editor that is open is saved before the top row changes.
            if (this.currentOperation == DataGridOperation.CellEditing)
            {
                this.saveCurrentlyEditedValue();
            }
            this.vScrollBarCachedValue = value;
            this.refreshScrollbars();
        }
    }

    /// <summary>
    /// Gets data source index of the first visible row.
    /// </summary>
    public int TopItemIndex
    {
        // Converts the top visual row to a data source index through getDataSourceIndex.
        get { return this.getDataSourceIndex(this.TopItemRow); }
    }

    /// <summary>
    /// Gets index of the last visible item.
    /// </summary>
    private int lastVisibleRow
    {
        get { 
            if (this.UseGroupsInCurrentView)
            {
                // Grouped view: asks getRowByY for the row under the last pixel row above the
                // horizontal scrollbar. A result of -1, for instance when the list ends above that
                // pixel, falls back to the last visual row.
                int lr = getRowByY(this.ClientSize.Height-(this.hScrollBar.Visible ? this.hScrollBar.Height : 0)-1);
                if (lr == -1) return this.vScrollBarCachedMaximum;
                return lr;
            }
            else
            {
                // Non-grouped: the partly shown row at the bottom counts too. Example: top 0, 100
                // px of cell space, offset 0 and 20 px rows give row 5. That is lowered to
                // itemsCount - 1 if the list is shorter, and with no items it ends at -1.
                int row = vScrollBarCachedValue + (this.cellSpaceHeight + verticalLineOffset) / CurrentRowHeight;
                if (row >= this.itemsCount)
                {
                    while (row >= this.itemsCount)
                    {
                        row -= 1;
                    }
                    return row;
                }
                return row;
            }
        }
    }

    /// <summary>
    /// Gets index of the last fully visible item.
    /// </summary>
    private int lastFullyVisibleRow
    {
        get 
        {
            if (this.UseGroupsInCurrentView)
            {
                bool fullyVisible;
                // useCachedTopValues is true, so the topItem argument 0 is not used for the walk.
                // Because topItem is not -1, the gap check for a negative verticalLineOffset is
                // skipped too.
                int os = getRowByY(this.ClientSize.Height - (this.hScrollBar.Visible ? this.hScrollBar.Height : 0) - 1,
                    true, 0, out fullyVisible);
                // A row cut off by the bottom edge is replaced by the one above it. A result of -1
                // or less falls back to the last visual row.
                if (!fullyVisible) os--;
                if (os <= -1) return this.vScrollBarCachedMaximum;
                return os;
            }
            else
            {
                // Non-grouped: counts the whole rows that fit from the top row. Example: top 0,
                // 110 px of cell space and 20 px rows give 0 + 5 - 1 = 4, meaning rows 0 to 4. A
                // shorter list lowers the result to itemsCount - 1.
                int row = vScrollBarCachedValue + this.cellSpaceHeight / CurrentRowHeight - 1;
                if (row >= this.itemsCount)
                {
                    while (row >= this.itemsCount)
                    {
                        row -= 1;
                    }
                    return row;
                }
                return row;
            }
        }
    }

    /// <summary>
    /// Returns width in which the rows are drawn.
    /// </summary>
    private int totalAvailableWidth
    {
        get
        {
            // The vertical scrollbar takes width only when it is needed and the ScrollBars setting
            // allows a vertical bar.
            if (isVScrollBarNeeded())
            {
                if (ScrollBars == ScrollBars.Both || ScrollBars == ScrollBars.Vertical)
                {
                    return this.ClientSize.Width - this.vScrollBar.Width;                    
                }
            }
            return this.ClientSize.Width;
        }
    }
    #endregion
    #region Properties & fields

    /// <summary>
    /// True if no update is in progress and the grid can be drawn.
    /// </summary>
    private bool DrawingEnabled
    {
        get
        {
            // Drawing is allowed only while the update counter is zero.
            if (this.beginUpdateCounter == 0) return true;
            return false;
        }
    }
    #endregion
    #region handling of addition and removal
    /// <summary>
    /// Handles visible data changes (addition/removal).
    /// </summary>
    /// <param name="e">Event bound to datasource change</param>
    /// <param name="oldFocusedRowIndex">Index of focused row before change</param>
    /// <param name="checkCounts">True if counting of collectionView and gridView items is to be done</param>
    private void itemCollectionView_CollectionChanged_AddRemove<TItem>(
        RenriVel.Collections.NotifyCollectionChangedEventArgs<TItem> e,
        int oldFocusedRowIndex, 
        bool checkCounts)
    {
        #region variables
        // Runs in a fixed order: remember the focused row, convert the change positions to visual
        // rows, regroup, recount, update selection, mark and focus, repaint, then scroll. Later
        // steps rely on newItemsStart, oldItemsStart, addedItems and deletedItems all being visual
        // rows. In a grouped view, header rows created or removed here are counted in addedItems
        // and deletedItems.
        bool followsActiveRowIndex = false;
        bool autoscrollToEnd = false;
        bool wasSelected = false;
        // number of new rows (their group headers not counted for if grouping is used)
        int addedItems = 0;
        // number of deleted rows (their group headers not counted for if grouping is used)
        int deletedItems = 0;
        List<int> toBeSelectedIndexes = null;
        bool groupChange = false;
        int movedGroupItemIndex = -1;
        bool wasGroupHeaderSelected = false;
        DataGridGroup oldFocusedRowGroup = null;
        #endregion
        #region focused row preservation
        // Also a focused row cut by the bottom edge counts as one in view.
        bool focusedRowInView = this.focusedRow >= this.vScrollBarCachedValue && this.focusedRow <= this.lastVisibleRow;
        // followsActiveRowIndex makes a removal scroll the focused row back into view at the end,
        // if it was visible before.
        if (this.focusedRow >= 0 && this.IsRowVisible(this.focusedRow))
        {
            followsActiveRowIndex = true;
            if (this.UseGroupsInCurrentView)
            {
                // The focused row's group, and whether it was a header, are kept so the final
                // focus correction can leave a focused group header where it was.
                oldFocusedRowGroup = GetGroupForRowIndex(this.focusedRow);
                if (IsGroupHeader(this.focusedRow))
                {
                    wasGroupHeaderSelected = true;
                }
            }
        }
        #endregion
        #region calculating new & old positions
        // Positions arrive as data source indexes. In a grouped view the removal start is
        // converted to a visual row, which counts the headers before it.
        int oldItemsStart = e.OldStartingIndex;
        if (e.OldItems!=null && this.UseGroupsInCurrentView)
        {
            oldItemsStart = this.GetRowFromDataSourceIndex(e.OldStartingIndex, false);
        }
        int newItemsStart = e.NewStartingIndex;
        if (e.NewItems != null && this.UseGroupsInCurrentView)
        {
            // The added items are not in any group yet, so their first visual row is one past the
            // row of the data item before them. Inserting at index 0 gives row 1, just under the
            // first header, unless a new header is created at the top below.
            if (e.NewStartingIndex > 0)
            {
                newItemsStart = this.GetRowFromDataSourceIndex(e.NewStartingIndex - 1, false) + 1;
            }
            else
            {
                newItemsStart = 1;                
            }
        }
        #endregion

        #region scrollDownWithNewItems, autoscrollToEnd
        // autoscrollToEnd is set for any addition to an empty grid. It is also set for items
        // appended at index ItemsCount while the last row is in view in ascending order, and for
        // items inserted at index 0 while the view is at the top in descending order.
        if (e.Action == Collections.NotifyCollectionChangedAction.Add)
        {
            if (this.ItemsCount > 0)
            {
                if (this.SortOrder == SortOrder.Ascending && this.lastVisibleRow == LastRow && e.NewStartingIndex == this.ItemsCount)
                {
                    autoscrollToEnd = true;
                }
                else if (this.SortOrder == SortOrder.Descending && this.vScrollBarCachedValue == 0 && e.NewStartingIndex == 0)
                {
                    autoscrollToEnd = true;
                }
            }
            else
            {
                autoscrollToEnd = true;
            }
        }
        #endregion
        #region grouping - regroup
        if (this.UseGroupsInCurrentView)
        {
            if (e.Action == Collections.NotifyCollectionChangedAction.Add)
            {
                DataGridGroup group;
                DataGridNeedSortKeysEventArgs nskea = null;
                IComparer<RenriVel.Storage.SortKey> comparer = null;
                // A NeedSortKeys handler, when attached, supplies sort keys for the data items and
                // optionally a comparer. An item's first key is its group membership value.
                if (this.NeedSortKeys != null)
                {
                    nskea = new DataGridNeedSortKeysEventArgs();
                    this.NeedSortKeys(this, nskea);
                    comparer = nskea.Comparer;
                }
                // Inserting at the front either joins the first group, if its value fits, or
                // creates a new first group. The new group's header row is counted as added and
                // becomes the start of the new rows.
                if (e.NewStartingIndex == 0)
                {
                    object startMember;
                    if (NeedSortKeys != null)
                    {
                        startMember = nskea.SortKeys[e.NewStartingIndex].Keys[0];
                    }
                    else
                    {
                        startMember = this.GetCellValue(this.sortColumn.Index, this.dataSource[e.NewStartingIndex]);
                    }
                    if (groups.Count>0 && BelongsToGroup(this.groups[0], startMember, comparer, this.sortOrder) == 0)
                    {
                        group = this.groups[0];
                        
                    }
                    else
                    {
                        group = this.CreateGroup(startMember);
                        group.VirtualListStartIndex = 0;
                        this.groups.Insert(0, group);
                        addedItems++;
                        newItemsStart = 0; // visible header
                    }
                }
                else
                {
                    // Otherwise the walk starts in the group of the item just before the
                    // insertion.
                    group = GetGroupForDataSourceIndex(System.Math.Max(0, e.NewStartingIndex - 1));
                }
                // Each new item is read from the data source, which already holds it, and checked
                // against the current group. A value that fits stays there; otherwise it moves to
                // the next group if that one fits, or a new group is inserted after the current
                // one.
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    object value;
                    if (this.NeedSortKeys == null)
                    {
                        value = this.GetCellValue(this.sortColumn.Index, this.dataSource[e.NewStartingIndex + i]);
                    }
                    else
                    {
                        value = nskea.SortKeys[e.NewStartingIndex + i].Keys[0];
                    }
                    if (BelongsToGroup(group, value, comparer, this.sortOrder) != 0)
                    {
                        // create new group, move [i-th+1; virtualListStart+virtualListLength] items to a new one.
                        int indexOfNext = group.DisplayIndex+1;
                        if (indexOfNext < this.groups.Count && BelongsToGroup(this.groups[indexOfNext], value, comparer, this.sortOrder) == 0)
                        {
                            group = this.groups[indexOfNext];
                            // The next group gains the remaining new items at its front, so its
                            // start moves by the i items already placed before it. Example: groups
                            // A at 0..2 and B at 3..4, two items inserted at 3, the second fitting
                            // B. A grows to length 4, and B starts at 4 with length 3.
                            group.VirtualListStartIndex += i;
                            groupChange = true;
                            // movedGroupItemIndex records the visual row where items began to
                            // enter an existing later group; the selection update below reads it.
                            movedGroupItemIndex = newItemsStart + addedItems;
                        }
                        else
                        {
                            DataGridGroup newGroup = this.CreateGroup(value);
                            // The new group starts at the item's data source index, and its header
                            // counts as one added visual row.
                            newGroup.VirtualListStartIndex = e.NewStartingIndex + i;
                            this.groups.Insert(group.DisplayIndex + 1, newGroup);
                            group = newGroup;
                            addedItems++;
                        }
                    }
                    // Rows of a collapsed group are not shown, so only an expanded group adds a
                    // visible row per item.
                    group.VirtualListLength++;
                    if (group.IsExpanded)
                    {
                        // new group rows; if the count became equal to 1, hdr is counted too.
                        addedItems++;
                    }
                }
                // Groups after the last touched group start later by the full number of inserted
                // items. A group entered through the branch above already had its start moved by
                // i.
                for (int i = group.DisplayIndex+1;i<this.groups.Count;i++)
                {
                    // update indexes of other groups.
                    this.groups[i].VirtualListStartIndex += e.NewItems.Count;
                }
            }
            else
            {
                // Removal walks forward from the group holding the first removed item, taking from
                // each group as many items as remain to be removed. It starts at the removed
                // item's offset inside the first group and at 0 in later groups.
                DataGridGroup group = this.GetGroupForDataSourceIndex(e.OldStartingIndex);
                DataGridGroup origGroup = group;
                int modelValueofOrigGroupStart = e.OldStartingIndex - group.VirtualListStartIndex;
                int nextGroup = group.DisplayIndex;
                int colRemainingItemCount = 0;
                while (group != null)
                {
                    if (colRemainingItemCount < e.OldItems.Count)
                    {
                        int itemCount = Math.Min(
                            group.VirtualListLength - modelValueofOrigGroupStart,
                            e.OldItems.Count - colRemainingItemCount);
                        colRemainingItemCount += itemCount;
                        group.VirtualListLength -= itemCount;
                        if (group.IsExpanded)
                        {
                            deletedItems += itemCount;
                        }
                        // An emptied group is removed together with its header row; if it is the
                        // first group, oldItemsStart moves up by one so the removed range begins
                        // on that header. The group index is not advanced, since the removal moves
                        // the next group to the same index.
                        if (group.VirtualListLength == 0)
                        {
                            this.groups.Remove(group);
                            deletedItems++;
                            if (group == origGroup) oldItemsStart--;
                        }
                        else
                        {
                            // A later group that loses items but stays non-empty is reported as a
                            // group change for the selection update.
                            if (group != origGroup && itemCount>0)
                            {
                                // move selected items to different position.
                                groupChange = true;
                                movedGroupItemIndex = oldItemsStart + deletedItems-itemCount;
                            }
                            nextGroup++;
                        }
                    }
                    else
                    {
                        nextGroup++;
                    }
                    // Each following group starts earlier by the number of items removed so far.
                    // Example: groups A at 0..2 and B at 3..5, two items removed at 2. A keeps
                    // length 2; B's start becomes 2, then B loses one item and keeps length 2,
                    // covering 2..3.
                    if (nextGroup < this.groups.Count)
                    {
                        modelValueofOrigGroupStart = 0;
                        group = this.groups[nextGroup];
                        group.VirtualListStartIndex -= colRemainingItemCount;
                    }
                    else
                    {
                        group = null;
                    }
                }
            }
       }
        #endregion        
        else
        {
            #region count non-grouped 
            // Without grouping each data item is one visual row, so the counts are the sizes of
            // the changed lists.
            if (e.OldItems!=null)
            {
                deletedItems = e.OldItems.Count;
            }
            if (e.NewItems!=null)
            {
                addedItems = e.NewItems.Count;
            }
            #endregion
        }
        #region saving of selected rows
        // Whether the focused row was selected is read before the selection indexes shift, so the
        // selection can be restored at the row's new position.
        if (this.selectedRows.Contains(this.focusedRow))
        {
            wasSelected = true;
        }
        else
        {
            wasSelected = false;
        }
        #endregion
        #region update counters
        // itemsCount counts data items, while rowCount counts visual rows including group headers.
        if (e.OldItems != null)
        {
            itemsCount -= e.OldItems.Count;
        }
        if (e.NewItems != null)
        {
            itemsCount += e.NewItems.Count;
        }
        this.rowCount += addedItems - deletedItems;
        #endregion
        #region update scrollbars
        handleVisibleItemsChange();
        #endregion
        #region update selection
        if (this.selectedRows != null)
        {
            toBeSelectedIndexes = new List<int>();
            // An emptied data source drops the whole selection at once.
            if (this.dataSource.Count == 0)
            {
                this.selectedRows.Clear();
            }
            else
            {
                switch (e.Action)
                {
                    case Collections.NotifyCollectionChangedAction.Add:
                        // ShiftValues receives the insertion row and the number of added visual
                        // rows.
                        this.selectedRows.ShiftValues(newItemsStart, addedItems);
                        if (groupChange &&
                            movedGroupItemIndex != newItemsStart + newItemsStart &&
                            this.selectedRows.Contains(newItemsStart + newItemsStart))
                        {
                            this.selectedRows.Remove(newItemsStart + newItemsStart);
                            this.selectedRows.Add(movedGroupItemIndex);
                        }
                        break;
                    case Collections.NotifyCollectionChangedAction.Remove:
                        // On a removal that changed a later group, the row at oldItemsStart +
                        // deletedItems takes the selection state of movedGroupItemIndex. Then
                        // ShiftValues is called with the first row after the removed block and
                        // minus deletedItems.
                        if (groupChange)
                        {
                            if (this.selectedRows.Contains(movedGroupItemIndex))
                            {
                                this.selectedRows.Add(oldItemsStart + deletedItems);
                            }
                            else
                            {
                                this.selectedRows.Remove(oldItemsStart + deletedItems);
                            }
                        }
                        this.selectedRows.ShiftValues(oldItemsStart + deletedItems, -deletedItems);
                        break;
                    default:
                        // Only Add and Remove are handled; any other action throws
                        // NotImplementedException.
                        throw new NotImplementedException();
                }
            }
        }
        #endregion
        #region update marker
        // A selectionMark of -1 means there is no mark.
        if (this.selectionMark != -1)
        {
            int newMarkPosition = this.selectionMark;
            // A mark after the removed block moves up by the removed rows, and a mark at or after
            // the insertion row moves down by the added rows. Example: mark 10 with five rows
            // removed at 3 becomes 5.
            if (e.OldItems != null && newMarkPosition >= oldItemsStart && newMarkPosition >= oldItemsStart + deletedItems)
            {
                newMarkPosition -= deletedItems;
            }
            if (e.NewItems != null && newMarkPosition >= newItemsStart)
            {
                newMarkPosition += addedItems;
            }
            // The result is kept only if it names an existing row, and a mark that lay inside the
            // removed block goes to the block's start. Otherwise the mark stays as it was.
            if (newMarkPosition >= 0 && newMarkPosition <= this.LastRow && this.dataSource.Count > 0)
            {
                // marker not out of range.
                if (e.Action == Collections.NotifyCollectionChangedAction.Remove && this.selectionMark >= oldItemsStart && this.selectionMark < oldItemsStart + deletedItems)
                {
                    this.selectionMark = oldItemsStart;
                }
                else
                {
                    this.selectionMark = newMarkPosition;
                }
            }
        }
        #endregion
        #region update focused row
        // With hover selection, the focused row is not moved here.
        if (!this.hoverSelection)
        {
            if (e.OldItems != null && this.focusedRow >= oldItemsStart)
            {
                if (this.focusedRow < oldItemsStart + deletedItems)
                {
                    // An editor on a removed row is cancelled rather than saved.
                    if (e.Action == Collections.NotifyCollectionChangedAction.Remove && currentOperation == DataGridOperation.CellEditing)
                    {
                        this.cancelCurrentEditation();
                    }
                    // A focused row inside the removed block moves to the block's start, limited
                    // to the last visual row.
                    this.focusedRow = Math.Min(oldItemsStart, this.vScrollBarCachedMaximum);
                    if (this.UseGroupsInCurrentView && this.groups.Count>0)
                    {
                        if (this.focusedRow < this.LastRow)
                        {
                            // A focus landing on a group header that is followed by an item row
                            // moves to that item row, and the mark moves with it.
                            if (IsGroupHeader(this.focusedRow) && !IsGroupHeader(this.focusedRow + 1))
                            {
                                this.focusedRow += 1;
                                this.selectionMark += 1;
                            }
                        }
                    }
                }
                else
                {
                    // A focused row after the removed block moves up by the number of removed
                    // rows.
                    this.focusedRow -= deletedItems;
                }
            }
            if (e.NewItems != null && this.focusedRow >= newItemsStart)
            {
                this.focusedRow += addedItems;
            }
        }
        #endregion
        #region update marker & focused row & hovered row
        // With no data items left, nothing can be focused or hovered.
        if (itemsCount == 0)
        {
            this.focusedRow = -1;
            this.hoveredRow = -1;
        }
        else
        {
            // Both rows are clamped to the last visual row, since the row count has changed.
            this.focusedRow = Math.Min(this.focusedRow, this.LastRow);
            this.hoveredRow = Math.Min(this.hoveredRow, this.LastRow);
            if (this.UseGroupsInCurrentView)
            {
                if (this.groups.Count > 0 && this.focusedRow < this.LastRow)
                {
                    if (IsGroupHeader(this.focusedRow) && !IsGroupHeader(this.focusedRow + 1))
                    {
                        // The move from header to item row is skipped when the focus was already
                        // on this same group's header before the change.
                        if (!(wasGroupHeaderSelected && this.GetGroupForRowIndex(this.focusedRow).Equals(oldFocusedRowGroup)))
                        {
                            this.focusedRow += 1;
                            this.selectionMark += 1;
                        }
                    }
                }
            }
        }
        #endregion
        #region select if was selected
        // A focused row that was selected before the change is selected again at its new index.
        if (this.focusedRow != -1 && wasSelected)
        {
            this.selectedRows.Add(this.focusedRow);
        }
        #endregion
        #region mark recently added items as selected
        this.selectedRows.AddRange(toBeSelectedIndexes);
        #endregion
        #region update graphical rows
        if (e.Action == Collections.NotifyCollectionChangedAction.Add)
        {
            // add
            if (this.UseGroupsInCurrentView)
            {
                // New rows in a grouped view can also add headers and move every row below them,
                // so the whole control is repainted.
                this.InvalidateWithCheck();
            }
            else if (this.DrawingEnabled)
            {
                // Non-grouped additions repaint only the new rows that fall inside the shown
                // range. One extra row is included while verticalLineOffset is positive.
                for (int visualRow = e.NewStartingIndex; visualRow < e.NewStartingIndex + e.NewItems.Count; visualRow++)
                {
                    if (visualRow >= this.vScrollBarCachedValue) // changes below the first visible rows have no meaning
                    {
                        if (visualRow < this.vScrollBarCachedValue + this.VisibleRowsCount +
                            (this.verticalLineOffset > 0 ? 1 : 0))
                        {
                            this.InvalidateWithCheck(this.getRowBounds(visualRow));
                        }
                    }
                }
            }
        }
        else
        {
            // remove
            if (oldFocusedRowIndex >= 0 && this.focusedRow == -1 && this.LastRow > 0)
            {
                // If the removal left no focus but rows remain, the focus returns to its old
                // index, clamped to the last row, and that row is selected.
                this.focusedRow = Math.Min(oldFocusedRowIndex, this.LastRow);
                if (!this.selectedRows.Contains(this.focusedRow))
                {
                    this.selectedRows.Add(this.focusedRow);
                }
            }
            this.InvalidateWithCheck();
        }
        #endregion

        // The automatic height and scrolling steps run between BeginUpdate and
        // EndUpdateWithoutInvalidate, and refreshScrollbars follows once they are done.
        this.BeginUpdate();
        if (AutoHeight)
        {
            proceedAutoHeight();
        }
        if (e.Action == Collections.NotifyCollectionChangedAction.Add)
        {
            // scroll to the end if was visible
            if (this.scrollDownWithNewItems & autoscrollToEnd)
            {
                // Following new items goes to the last row in ascending order and to row 0 in
                // descending order, matching the positions autoscrollToEnd was set for.
                if (this.sortOrder == SortOrder.Ascending)
                {
                    this.EnsureVisibleRow(this.LastRow);
                }
                else
                {
                    this.EnsureVisibleRow(0);
                }
            }
            else if (this.vScrollBarCachedValue > e.NewStartingIndex + e.NewItems.Count - 1)
            {
                // Rows inserted wholly above the top row push the top down by their count.
                // Example: top 50 with five items inserted at 10 gives 50 > 14, so the top becomes
                // 55, limited to the last visual row.
                this.vScrollBarCachedValue = Math.Min(this.vScrollBarCachedValue + e.NewItems.Count, this.vScrollBarCachedMaximum);
            }
            else if (focusedRowInView)
            {
                // A focused row that was in view stays in view when rows come in above it.
                this.EnsureVisible();
            }
        }
        else
        {
            // After a removal the top row may lie past the new last row, so it is clamped to it.
            this.vScrollBarCachedValue = Math.Min(this.vScrollBarCachedValue, this.vScrollBarCachedMaximum);
            if (followsActiveRowIndex)
            {
                this.EnsureVisible();
            }
        }
        this.EndUpdateWithoutInvalidate();
        this.refreshScrollbars();
    }

    /// <summary>
    /// Creates new group handling members which have the given start value.
    /// </summary>
    /// <param name="member">start group member value</param>
    /// <returns>The group</returns>
    private DataGridGroup CreateGroup(object member)
    {
        string text;
        // The group text and membership value depend on the sort column's grouping mode.
        switch (this.sortColumn.GroupTextType)
        {
            case DataGridGroupTextType.FromToString:
            case DataGridGroupTextType.Callback:
                // Value-based groups are titled by ToString, so member must not be null here. An
                // empty text is replaced by the blank-items resource text, and the member itself
                // becomes the membership value with interval index -1.
                text = member.ToString();
                if (string.IsNullOrEmpty(text))
                {
                    text = RenriVel.Resources.UI.Controls_base.BlankItemsGroupText;
                }
                return new DataGridGroup(
                    text, 
                    DataGridGroupType.Virtual, 
                    member,
                    -1);
            case DataGridGroupTextType.ExactValues:
            case DataGridGroupTextType.Intervals:
                // Interval-based groups take their text from the interval that FindGroupInterval
                // picks. They use that interval's UpperBoundary as membership value and keep the
                // interval index for BelongsToGroup.
                int interval = this.FindGroupInterval(member);
                text = this.sortColumn.GroupIntervals[interval].Text;
                return new DataGridGroup(
                    text,
                    DataGridGroupType.Virtual,
                    this.sortColumn.GroupIntervals[interval].UpperBoundary,
                    interval);
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Computes whether the member belongs to the group, or eventually where does he belongs.
    /// </summary>
    /// <param name="group">The candidate group to keep the member.</param>
    /// <param name="member">The member in question.</param>
    /// <param name="comparer">Eventual comparer.</param>
    /// <param name="sortOrder">Ascending or descending order?</param>
    /// <returns>Integer which represents the fit; when greater than zero, then the group is too low (item goes in the next group);
    /// on zero, the group fits; less than zero = too high, the previous group has to be tested for fitness.</returns>
    private int BelongsToGroup(DataGridGroup group, object member, IComparer<RenriVel.Storage.SortKey> comparer, SortOrder sortOrder)
    {
        // Descending order flips the sign, so a positive result still means the item belongs to a
        // later group in display order.
        switch (sortOrder)
        {
            case SortOrder.Ascending:
                return this.BelongsToGroup(group, member, comparer);
            case SortOrder.Descending:
                return -this.BelongsToGroup(group, member, comparer);
            default:
                throw new NotImplementedException();
        }
    }

    private int BelongsToGroup(DataGridGroup group, object member, IComparer<RenriVel.Storage.SortKey> comparer)
    {
        Comparison<object> comparison;
        // Without a comparer from NeedSortKeys, values are compared by compareValues. With one,
        // both values are cast to SortKey, so membership values must then be sort keys too.
        if (comparer == null)
        {
            comparison = this.compareValues;
        }
        else
        {
            comparison = (o1, o2) => comparer.Compare((RenriVel.Storage.SortKey)o1, (RenriVel.Storage.SortKey)o2);
        }
        switch (this.sortColumn.GroupTextType)
        {
            case DataGridGroupTextType.FromToString:
            case DataGridGroupTextType.Callback:
                // Value groups accept only an equal value, and the sign tells which side the item
                // belongs to.
                return comparison(member, group.MembershipValue);
            case DataGridGroupTextType.Intervals:
                // Intervals: the group's UpperBoundary is exclusive, and the previous interval's
                // UpperBoundary is the inclusive lower limit. A null boundary has no upper limit,
                // and the first interval has no lower limit. Example: boundaries 10 and 20 with
                // the group at interval 1: 15 gives 0, 20 gives 1, 9 gives -1.
                if (group.MembershipValue != null && comparison(member, group.MembershipValue) >= 0)
                {
                    return 1;
                }
                if (group.GroupIntervalIndex > 0 &&
                    comparison(member, this.sortColumn.GroupIntervals[group.GroupIntervalIndex - 1].UpperBoundary) < 0)
                {
                    return -1;
                }
                return 0;
            case DataGridGroupTextType.ExactValues:
                // ExactValues: the same test with the limits shifted, so the group's own
                // UpperBoundary is inclusive and the previous one exclusive. With boundaries 10
                // and 20, 20 fits interval 1 and 10 does not.
                if (group.MembershipValue != null && comparison(member, group.MembershipValue) > 0)
                {
                    return 1;
                }
                if (group.GroupIntervalIndex > 0 &&
                    comparison(member, this.sortColumn.GroupIntervals[group.GroupIntervalIndex - 1].UpperBoundary) <= 0)
                {
                    return -1;
                }
                return 0;
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Just for debug usage to ensure, that counting and positions of the group has't been corrupted.
    /// </summary>
    private bool checkGroups(bool checkCounts)
    {
        // Checks that display indexes match list positions, that groups start one after another
        // without gaps, and that none is empty. With checkCounts the row counts must also add up
        // to the data source size. Outside a grouped view the result is true.
        if (this.UseGroupsInCurrentView)
        {
            int index = 0;
            for (int i = 0; i < groups.Count; i++)
            {
                if (this.groups[i].DisplayIndex != i) return false;
                if (this.groups[i].VirtualListStartIndex != index) return false;
                if (this.groups[i].RowCount == 0) return false;
                index += this.groups[i].RowCount;

            }
            if (checkCounts && index != this.dataSource.Count) return false;
        }
        return true;
    }

    #region comparers
    /// <summary>
    /// Compares two cell values of the sort column.
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    /// <returns>below zero if obj1 > obj2</returns>
    private int compareValues(object obj1, object obj2)
    {
        // A SortFieldCallback maps each value to a comparable key first; a value that is not
        // IComparable reaches the callback as null.
        if (this.sortColumn.SortFieldCallback != null)
        {
            return this.sortColumn.SortFieldCallback(obj1 as IComparable).CompareTo(this.sortColumn.SortFieldCallback(obj2 as IComparable));
        }
        IComparable comparableObjectOfDimCell = obj1 as IComparable;
        IComparable comparableObjectOfNewCell = obj2 as IComparable;
        if (comparableObjectOfDimCell != null)
        {
            // A long compared with another type converts the other value with Convert.ToInt64, so
            // numbers of different types compare numerically. A FormatException gets the column
            // name and the value's type and text added to its Data and is rethrown with its stack.
            // Other conversion exceptions pass through unchanged.
            if (obj1 is long && !(obj2 is long))
            {
                try
                {
                    comparableObjectOfNewCell = Convert.ToInt64(obj2);
                }
                catch (FormatException ex)
                {
                    ex.Data["SortColumn"] = this.sortColumn.Name;
                    ex.Data["Obj2Type"] = obj2?.GetType().FullName;
                    ex.Data["Obj2Value"] = obj2?.ToString();
                    throw;
                }
            }
            // The same conversion applies when only the second value is a long.
            if (obj2 is long && !(obj1 is long))
            {
                try
                {
                    comparableObjectOfDimCell = Convert.ToInt64(obj1);
                }
                catch (FormatException ex)
                {
                    ex.Data["SortColumn"] = this.sortColumn.Name;
                    ex.Data["Obj1Type"] = obj1?.GetType().FullName;
                    ex.Data["Obj1Value"] = obj1?.ToString();
                    throw;
                }
            }
            // Strings compare case-insensitively. Other values use their CompareTo, which returns
            // less than zero when obj1 sorts first.
            if (comparableObjectOfDimCell is string)
            {
                return string.Compare(comparableObjectOfDimCell as string, comparableObjectOfNewCell as string, true);
            }
            else
            {
                return comparableObjectOfDimCell.CompareTo(comparableObjectOfNewCell);
            }
        }
        // Values that are not IComparable compare by their ToString text. A null obj1 also reaches
        // this line, where ToString throws NullReferenceException.
        return obj1.ToString().CompareTo(obj2.ToString());
    }
    private static bool checkDateComparisonCompatibility(object o1, object o2)
    {
        // Two DateTime values are compatible when their Kind matches or either is Unspecified; Utc
        // against Local is not. A DateTime pairs only with another DateTime or null. A null first
        // value pairs with anything, and any other first value pairs with anything except a
        // DateTime.
        if (o1 is DateTime)
        {
            if (o2 is DateTime)
            {
                DateTime d1 = (DateTime)o1;
                DateTime d2 = (DateTime)o2;
                if (d1.Kind == d2.Kind) return true;
                return d1.Kind == DateTimeKind.Unspecified || d2.Kind == DateTimeKind.Unspecified;
            }
            return o2 == null;
        }
        else if (o1 == null)
        {
            return true;
        }
        return !(o2 is DateTime);
    }
    #endregion

    /// <summary>
    /// Returns all the selected group headers.
    /// </summary>
    /// <returns>Selected headers.</returns>
    private List<DataGridGroup> getSelectedGroups()
    {
        List<DataGridGroup> sGrps = new List<DataGridGroup>();
        // Each group occupies one header row plus its item rows when expanded, so header positions
        // follow by summation. Example: an expanded first group with three rows puts the next
        // header at row 4.
        int rowIndex = 0;
        foreach (DataGridGroup group in this.groups)
        {
            if (this.selectedRows.Contains(rowIndex))
            {
                sGrps.Add(group);
            }
            rowIndex++;
            if (group.IsExpanded)
            {
                rowIndex += group.RowCount;
            }
        }
        return sGrps;
    }

    /// <summary>
    /// Selects old selected group headers in recently joined group structure.
    /// </summary>
    /// <param name="selGroups">The selected groups to be restored.</param>
    private void restoreSelectedGroupGroupHeaders(List<DataGridGroup> selGroups)
    {
        // Uses the same header-row walk as getSelectedGroups on the current group list. Headers of
        // listed groups are selected and all other headers deselected, while item rows are left
        // alone. Groups are matched through List.Contains, that is by Equals.
        int rowIndex = 0;
        foreach (DataGridGroup group in this.groups)
        {
            if (selGroups.Contains(group))
            {
                if (!this.selectedRows.Contains(rowIndex))
                {
                    this.selectedRows.Add(rowIndex);
                }
            }
            else if (this.selectedRows.Contains(rowIndex))
            {
                this.selectedRows.Remove(rowIndex);
            }
            rowIndex += 1;
            if (group.IsExpanded)
            {
                rowIndex += group.RowCount;
            }
        }
    }
    #endregion
}
}
