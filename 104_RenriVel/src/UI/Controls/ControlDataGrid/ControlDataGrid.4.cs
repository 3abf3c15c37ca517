/*
 * Handles the grid's keyboard and mouse-wheel navigation and the context menu that picks the sort
 * column. The wheel handler turns accumulated wheel deltas into a new horizontal or vertical
 * scroll position and updates the cached scrollbar values. The key handlers (GoUp, GoDown, PageUp,
 * PageDown, FocusNextCell and the left/right pair) move focusedRow, columnIndexBeingSelected or
 * hoveredRow, then rebuild selectedRows around the selectionMark anchor according to Shift,
 * Control and multiSelect. After a move they call EnsureVisible and then either repaint only the
 * affected row bounds or run handleVisibleItemsChange. When grouping is active, IsGroupHeader
 * decides whether a step lands on, skips or expands a group header.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    using Common.UI;
    using Common.UI.Controls;
    using Common.UI.Controls.ControlScrollbar;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using UI;

    /// <summary>
    /// Represents a data grid that can display a list of data.
    /// </summary>
    public partial class ControlDataGrid : UserControl
    {
        /// <summary>
        /// Builds and shows the sort-column menu at the mouse position. MultilineContextMenuOpening
        /// runs first so subscribers can cancel the menu or set Handled and fill it themselves.
        /// Otherwise the menu is rebuilt with one item per column, and the item for the current
        /// sort column is checked.
        /// </summary>
        private void openMultilineContextMenu()
        {
            // The args carry the menu strip itself, so a handler that sets Handled can put its own
            // items into the same strip that is shown afterwards.
            DataGridMultilineContextMenuOpeningEventArgs e = new DataGridMultilineContextMenuOpeningEventArgs(contextMenuStripMultilineSortColumns);

            if (MultilineContextMenuOpening != null)
                MultilineContextMenuOpening(this, e);

            // Cancel stops before the menu is shown. Handled skips only the rebuild below, so the
            // strip is still shown with whatever items a handler left in it.
            if (e.Cancel)
                return;

            if (!e.Handled)
            {
                // Clearing first keeps the items from an earlier opening from piling up, because
                // every opening adds a fresh item for each column.
                contextMenuStripMultilineSortColumns.Items.Clear();
                foreach (DataGridColumn column in columns)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(column.Text);
                    // The column object is kept in Tag so multilineColumnMenuItem_Click can get it
                    // back from the clicked item.
                    item.Tag = column;
                    item.Click += multilineColumnMenuItem_Click;

                    if (column == sortColumn)
                        item.Checked = true;

                    contextMenuStripMultilineSortColumns.Items.Add(item);
                }
            }

            Cursor = Cursors.Default;
            contextMenuStripMultilineSortColumns.Show(MousePosition);
        }

        /// <summary>
        /// Applies a sort-column choice from the menu. Clicking the checked item (the current sort
        /// column) flips the order between ascending and descending. Clicking any other item makes
        /// that column the sort column, in ascending order. For example, sorted by Name ascending:
        /// clicking Name gives Name descending, clicking Date gives Date ascending.
        /// </summary>
        private void multilineColumnMenuItem_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem item)
            {
                // The previous column and order are captured before any change, so SortChanged can
                // report both the old and the new state.
                DataGridColumn oldSortColumn = sortColumn;
                SortOrder oldSortOrder = sortOrder;

                // When no sort column is set yet, no order or column changes and neither sort
                // event is raised. The grid is still repainted below.
                if (sortColumn != null)
                {
                    // SortChanging is raised before the fields change, and SortChanged after,
                    // carrying the old and new column and order.
                    SortChanging?.Invoke(this, EventArgs.Empty);

                    if (item.Checked)
                    {
                        if (sortOrder == SortOrder.Ascending)
                            sortOrder = SortOrder.Descending;
                        else
                            sortOrder = SortOrder.Ascending;
                    }
                    else
                    {
                        sortOrder = SortOrder.Ascending;
                        sortColumn = (DataGridColumn)item.Tag;
                    }

                    SortChanged?.Invoke(this, new DataGridSortChangedEventArgs(oldSortColumn, oldSortOrder, sortColumn, sortOrder));
                }

                InvalidateWithCheck();
            }
        }

        /// <summary>
        /// Determines whether the specified row is a group header.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="group">The group.</param>
        /// <returns>true if the specified row is a group header; otherwise, false.</returns>
        public bool IsGroupHeader(int rowIndex, out DataGridGroup group)
        {
            // group is set to null first so callers get null whenever grouping is off in the
            // current view.
            group = null;

            if (UseGroupsInCurrentView)
            {
                // findGraphicalObjectForGrouping maps a displayed row to its group and to the
                // item's position inside that group. A header row has no item position.
                if (findGraphicalObjectForGrouping(rowIndex, out group, out int groupItemIndex))
                {
                    // An item index of -1 marks the group's own header row. Any other index is a
                    // data row inside the group, and group then still holds the group that owns
                    // it.
                    if (groupItemIndex == -1)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Determines whether the specified row is a group header.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <returns>true if the specified row is a group header; otherwise, false.</returns>
        public bool IsGroupHeader(int rowIndex)
        {
            // Convenience overload that throws away the group found by the two-argument version.
            return IsGroupHeader(rowIndex, out DataGridGroup group);
        }

        /// <summary>
        /// Raises the <see cref="E:MouseWheel" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel events reported to the right of or below the control's size are ignored.
            if (e.X > Width || e.Y > Height)
                return;

            toolTipHelper.Hide();

            // No scrolling happens while a cell is being edited, so the editor is not left behind
            // a scrolled row.
            if (currentOperation != DataGridOperation.CellEditing)
            {
                // Shift with the wheel scrolls horizontally, in whole columns.
                if (Control.ModifierKeys == Keys.Shift)
                {
                    // Deltas are added up because one wheel notch is 120 units and high-resolution
                    // wheels send smaller steps. The sign is flipped so that wheel-up (positive
                    // delta) moves left. Example: delta 120 with 3 scroll lines gives deltaLines =
                    // -3.
                    horizontalScrollDelta += e.Delta;
                    int deltaLines = -(horizontalScrollDelta * SystemInformation.MouseWheelScrollLines / 120);
                    // Only the part that did not make a whole notch is kept for the next event.
                    horizontalScrollDelta %= 120;

                    // The new horizontal value is the summed width of all columns before the
                    // target first column, so scrolling snaps to column edges. Example:
                    // FirstVisibleColumnIndex 5 and deltaLines -3 sum the widths of columns 0 and
                    // 1.
                    int width = 0;
                    for (int i = 0; (i < FirstVisibleColumnIndex + deltaLines) && (i < columns.Count); i++)
                        width += columns[i].Width;

                    // The value is clamped between Minimum and Maximum - LargeChange + 1, the
                    // largest value the thumb can reach with a page-sized thumb.
                    if (width < hScrollBar.Minimum)
                        width = hScrollBar.Minimum;
                    else if (width > hScrollBar.Maximum - hScrollBar.LargeChange + 1)
                        width = Math.Min(hScrollBar.Maximum, hScrollBar.Maximum - hScrollBar.LargeChange + 1);

                    // Nothing is refreshed when the clamped value equals the current one, for
                    // example when already at the left or right edge.
                    if (hScrollBarCachedValue != width)
                    {
                        // The cached value is written together with the scrollbar so later code
                        // that reads hScrollBarCachedValue sees the new position.
                        hScrollBar.Value = hScrollBarCachedValue = width;

                        refreshScrollbars();
                        handleVisibleItemsChange();
                        InvalidateWithCheck();
                    }
                }
                else
                {
                    verticalScrollDelta += e.Delta;
                    int deltaLines;

                    // Rows up to 60 pixels high scroll by the system's lines-per-notch setting.
                    // When that setting is not positive, one notch moves by the count of fully
                    // visible rows (lastFullyVisibleRow - TopItemRow + 1), which is about a page.
                    if (CurrentRowHeight <= 60)
                    {
                        if (SystemInformation.MouseWheelScrollLines > 0)
                            deltaLines = verticalScrollDelta * SystemInformation.MouseWheelScrollLines / 120;
                        else
                            deltaLines = (lastFullyVisibleRow - TopItemRow + 1) * verticalScrollDelta / 120;
                    }
                    else
                    {
                        // Taller rows move exactly one row per event in the delta's direction,
                        // whatever the delta's size.
                        deltaLines = verticalScrollDelta < 0 ? -1 : 1;
                    }

                    verticalScrollDelta %= 120;

                    // vScrollBarCachedValue holds the top row index. Subtracting makes a positive
                    // (upward) delta move toward row 0. Example: top row 10, deltaLines 3 gives
                    // top row 7.
                    int rowIndex = vScrollBarCachedValue - deltaLines;

                    // The top row is clamped between the scrollbar Minimum and the last start
                    // position that still fills a page, Maximum - LargeChange + 1.
                    if (rowIndex < vScrollBar.Minimum)
                        rowIndex = vScrollBar.Minimum;
                    else if (rowIndex > vScrollBarCachedMaximum - vScrollBarCachedLargeChange + 1)
                    {
                        rowIndex = Math.Min(vScrollBarCachedMaximum, vScrollBarCachedMaximum - vScrollBarCachedLargeChange + 1);
                        // When the clamp jumps to the bottom from more than a page away, the
                        // partial-row offset is dropped so the new position starts on a row edge.
                        if (vScrollBarCachedMaximum - vScrollBarCachedValue > vScrollBarCachedLargeChange)
                            verticalLineOffset = 0;
                    }

                    if (vScrollBarCachedValue != rowIndex)
                    {
                        // A negative line offset is cleared when scrolling upward, so the new top
                        // row is drawn from its top edge.
                        if (verticalLineOffset < 0 && rowIndex < vScrollBarCachedValue)
                            verticalLineOffset = 0;
                        vScrollBarCachedValue = rowIndex;

                        refreshScrollbars();
                        handleVisibleItemsChange();
                        InvalidateWithCheck();
                    }
                    else if (vScrollBarCachedValue == vScrollBar.Minimum && verticalLineOffset > 0)
                    {
                        verticalLineOffset = 0;
                        InvalidateWithCheck();
                    }

                    // The content moved under a pointer that stayed still, so the hovered row is
                    // worked out again from the pointer's Y position and the change is reported.
                    int hoveredRowCached = hoveredRow;
                    hoveredRow = getRowByY(e.Location.Y);
                    OnHoveredRowChanged(hoveredRowCached, hoveredRow);
                }
            }
        }

        /// <summary>
        /// Records which group and which item inside it sit at the current top row
        /// (vScrollBarCachedValue), storing them in cachedTopItemGroup and cachedTopItemIndex.
        /// </summary>
        private void saveCachedTopItemValues()
        {
            findGraphicalObjectForGrouping(vScrollBarCachedValue, out cachedTopItemGroup, out cachedTopItemIndex);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            KeyEventArgs e = new KeyEventArgs(keyData);

            // Ctrl+V matches only with Control as the sole modifier, so Ctrl+Shift+V does not
            // paste. Shift+Insert only tests that Shift is held, so other modifiers may be held
            // along with it.
            if ((e.KeyCode == Keys.V && e.Modifiers == Keys.Control) || (e.KeyCode == Keys.Insert && e.Shift))
            {
                // If Paste returns false, the key goes on to ProcessCommandKeys and then to the
                // base handling, as any other key would.
                if (Paste())
                    return true;
            }

            // Subscribers get every command key here, and setting Handled stops the key from
            // reaching the base handling.
            if (ProcessCommandKeys != null)
            {
                ProcessCommandKeys(this, e);
                if (e.Handled)
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Saves the changes and ends the editing.
        /// </summary>
        public virtual bool SaveChangesAndEndEditing()
        {
            // Returns false without doing anything when no cell is being edited.
            if (currentOperation == DataGridOperation.CellEditing)
            {
                SaveChanges();

                // The pending add-item row becomes a real item only when the add-item row has
                // focus and its item was changed. Otherwise only the cell's value is saved.
                if (isAddItemRowFocused && itemToAddWasModified)
                    AddNewItemFromAddItemRow(true);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancels the editing or the adding of a row.
        /// </summary>
        public virtual bool CancelEditingOrAddingARow()
        {
            // The add-item row is cleared even when no cell edit is in progress. The return value
            // reports only whether an edit was cancelled.
            if (isAddItemRowFocused)
                ClearAddItemRow();

            if (currentOperation == DataGridOperation.CellEditing)
            {
                CancelChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Focuses the next cell.
        /// </summary>
        /// <param name="keyData">The data about the pressed key.</param>
        /// <returns></returns>
        public virtual bool FocusNextCell(Keys keyData)
        {
            // Moves the cell cursor as Tab and Shift+Tab do: along the selectable columns of the
            // focused row, then on to the next or previous row. It acts only while a cell is
            // selected or being edited, and a cell being edited is saved first. Returns false when
            // cell-level moves do not apply (a group header, or full-row select while grouping).
            if (currentOperation == DataGridOperation.CellSelected || currentOperation == DataGridOperation.CellEditing)
            {
                if (currentOperation == DataGridOperation.CellEditing)
                    SaveChanges();

                if (Control.ModifierKeys == Keys.Shift)
                {
                    // Cell-by-cell moves are allowed when not grouping, or when full-row select is
                    // off and the focused row is not a group header. A focusedRow below 0 (nothing
                    // focused) also passes.
                    if (!UseGroupsInCurrentView || (!fullRowSelect && (focusedRow < 0 || (!IsGroupHeader(FocusedRow)))))
                    {
                        // The starting column is kept so the code can tell afterwards whether the
                        // search found a selectable column to the left.
                        int columnIndexBeingSelectedCached = columnIndexBeingSelected;
                        for (int i = columnIndexBeingSelected - 1; i >= 0; i--)
                        {
                            if (columns[i].AllowSelection)
                            {
                                columnIndexBeingSelected = i;
                                // Only the focused row is repainted, since only the cell highlight
                                // inside it moved.
                                InvalidateWithCheck(getRowBounds(focusedRow));
                                break;
                            }
                        }

                        // No selectable column remains to the left, so the cursor goes to the
                        // previous row's last selectable column.
                        if (columnIndexBeingSelected == columnIndexBeingSelectedCached)
                        {
                            if (focusedRow > 0)
                            {
                                focusedRow--;

                                // Moving to another row this way leaves only that row selected.
                                selectedRows.Clear();
                                selectedRows.Add(focusedRow);

                                for (int i = columns.Count - 1; i >= 0; i--)
                                {
                                    if (columns[i].AllowSelection)
                                    {
                                        columnIndexBeingSelected = i;
                                        break;
                                    }
                                }

                                EnsureVisible();
                            }
                            else
                            {
                                // At the first row the key goes to the base dialog-key handling,
                                // and its result is returned directly.
                                return base.ProcessDialogKey(keyData); // jump to the previous control
                            }
                        }

                        // If the index ended where it started (for example when the row has only
                        // one selectable column), the last column is scrolled into view. Otherwise
                        // the new column is.
                        EnsureVisibleColumn(columnIndexBeingSelected == columnIndexBeingSelectedCached ? columns.Count - 1 : columnIndexBeingSelected);

                        InvalidateWithCheck();
                        return true;
                    }
                }
                else
                {
                    if (!UseGroupsInCurrentView || (!fullRowSelect && (focusedRow < 0 || (!IsGroupHeader(FocusedRow)))))
                    {
                        // Forward counterpart of the branch above: it searches right, wraps to the
                        // first selectable column of the next row, and leaves the control after
                        // the last row.
                        int columnIndexBeingSelectedCached = columnIndexBeingSelected;
                        for (int i = columnIndexBeingSelected + 1; i < columns.Count; i++)
                        {
                            if (columns[i].AllowSelection)
                            {
                                columnIndexBeingSelected = i;
                                InvalidateWithCheck(getRowBounds(focusedRow));
                                break;
                            }
                        }

                        if (columnIndexBeingSelected == columnIndexBeingSelectedCached)
                        {
                            // rowCount - 1 is the last row, so moving on from it hands the key to
                            // the base dialog-key handling.
                            if (focusedRow < rowCount - 1)
                            {
                                focusedRow++;

                                selectedRows.Clear();
                                selectedRows.Add(focusedRow);

                                for (int i = 0; i < columns.Count; i++)
                                {
                                    if (columns[i].AllowSelection)
                                    {
                                        columnIndexBeingSelected = i;
                                        break;
                                    }
                                }

                                EnsureVisible();
                            }
                            else
                            {
                                return base.ProcessDialogKey(keyData); // jump to the next control
                            }
                        }

                        EnsureVisibleColumn(columnIndexBeingSelected == columnIndexBeingSelectedCached ? columns.Count - 1 : columnIndexBeingSelected);

                        InvalidateWithCheck();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Collapses the or go to the left.
        /// </summary>
        /// <returns>true if the key event should be swallowed, otherwise false.</returns>
        public virtual bool CollapseOrGoToTheLeft()
        {
            // In Browsing mode, Left collapses a group only when grouping is on and group headers
            // may be selected.
            if (currentOperation == DataGridOperation.Browsing)
            {
                if (UseGroupsInCurrentView && allowGroupHeaderSelection)
                    Collapse();
            }
            else if (currentOperation == DataGridOperation.CellSelected)
            {
                // With grouping, a focused header or full-row select turns Left into a collapse
                // (if header selection is allowed) instead of a column move.
                if (UseGroupsInCurrentView && (fullRowSelect || (focusedRow >= 0 && (IsGroupHeader(FocusedRow)))))
                {
                    if (allowGroupHeaderSelection)
                        Collapse();
                }
                else
                {
                    int columnIndexBeingSelectedCached = columnIndexBeingSelected;
                    for (int i = columnIndexBeingSelected - 1; i >= 0; i--)
                    {
                        if (columns[i].AllowSelection)
                        {
                            columnIndexBeingSelected = i;
                            InvalidateWithCheck(getRowBounds(focusedRow));
                            // After a move to a selectable column on the left, the method returns
                            // false at once. All other paths return true.
                            return false;
                        }
                    }

                    // This line is reached only when no selectable column lies to the left, so the
                    // index is unchanged and column 0 is scrolled into view.
                    EnsureVisibleColumn(columnIndexBeingSelected == columnIndexBeingSelectedCached ? 0 : columnIndexBeingSelected);
                }
            }

            return true;
        }

        /// <summary>
        /// Expands the or go to the right.
        /// </summary>
        /// <returns>true if the key event should be swallowed, otherwise false.</returns>
        public virtual bool ExpandOrGoToTheRight()
        {
            if (currentOperation == DataGridOperation.Browsing)
            {
                // Unlike collapsing, expanding in Browsing mode does not depend on
                // allowGroupHeaderSelection.
                if (UseGroupsInCurrentView)
                    Expand();
            }
            else if (currentOperation == DataGridOperation.CellSelected)
            {
                if (UseGroupsInCurrentView && (fullRowSelect || (focusedRow >= 0 && IsGroupHeader(FocusedRow))))
                {
                    Expand();
                }
                else
                {
                    // Moves to the next selectable column to the right. If there is none, the
                    // index stays the same and the last column is scrolled into view. The method
                    // returns true in every case.
                    int columnIndexBeingSelectedCached = columnIndexBeingSelected;
                    for (int i = columnIndexBeingSelected + 1; i < columns.Count; i++)
                    {
                        if (columns[i].AllowSelection)
                        {
                            columnIndexBeingSelected = i;
                            InvalidateWithCheck(getRowBounds(focusedRow));
                            break;
                        }
                    }

                    EnsureVisibleColumn(columnIndexBeingSelected == columnIndexBeingSelectedCached ? columns.Count - 1 : columnIndexBeingSelected);
                }
            }

            return true;
        }

        /// <summary>
        /// Moves up one row. In hoverSelection mode only the hover highlight moves. Otherwise
        /// focus, selection and the selection anchor are updated by the rules below. The method
        /// always returns true and records keyData for the next call.
        /// </summary>
        public virtual bool GoUp(Keys keyData)
        {
            int hoveredRowCached = hoveredRow;

            // In hover mode the focus and the selection are left untouched. When EnsureVisible
            // returns false, only the two rows whose highlight changed are repainted.
            if (hoverSelection)
            {
                if (hoveredRow > 0)
                {
                    hoveredRow--;

                    if (!EnsureVisible())
                    {
                        InvalidateWithCheck(getRowBounds(hoveredRow));
                        InvalidateWithCheck(getRowBounds(hoveredRow + 1));
                    }
                    else
                        handleVisibleItemsChange();
                }
            }
            else
            {
                // With nothing focused and the add-item row not active, Up starts at the bottom.
                // If the last row is a group header and headers cannot be selected, that group is
                // expanded first.
                if (focusedRow == -1 && !isAddItemRowFocused)
                {
                    if (ItemsCount > 0)
                    {
                        if (!allowGroupHeaderSelection && IsGroupHeader(LastRow))
                            Expand(LastRow);

                        focusedRow = LastRow;
                        // BeginUpdate and EndUpdate group the clear-and-add into one change to
                        // selectedRows. selectionMark becomes the anchor for later Shift ranges.
                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(focusedRow);
                        selectionMark = focusedRow;
                        selectedRows.EndUpdate();

                        if (!EnsureVisible())
                        {
                            InvalidateWithCheck(getRowBounds(focusedRow));
                        }
                        else
                            handleVisibleItemsChange();

                        OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                    }
                }
                else if (focusedRow == 0 && showAddItemRow && !isAddItemRowFocused)
                {
                    focusedRow = -1;
                    clearSelectedIndicesAndTagDirtyRows();
                    isAddItemRowFocused = true;

                    createNewItemToAdd();

                    InvalidateWithCheck();
                    OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                }
                else if (focusedRow > 0)
                {
                    bool isExpanded = false;

                    // A cell edit in progress is saved before focus leaves the row.
                    if (currentOperation == DataGridOperation.CellEditing)
                        saveCurrentlyEditedValue();

                    if (UseGroupsInCurrentView)
                    {
                        if (IsGroupHeader(focusedRow))
                        {
                            focusedRow--; // select it
                        }
                        else if (focusedRow > 1 && IsGroupHeader(focusedRow - 1) && !IsGroupHeader(focusedRow - 2))
                        {
                            isExpanded = true;
                            focusedRow -= 2;
                        }
                        else if (!allowGroupHeaderSelection && focusedRow > 1 && IsGroupHeader(focusedRow - 1))
                        {
                            // The two rows above are headers and headers cannot be selected. The
                            // group is looked up before Expand changes the row layout, and the new
                            // focusedRow depends on whether several groups may stay expanded.
                            DataGridGroup previousGroup = GetGroupForRowIndex(focusedRow - 2);
                            Expand(focusedRow - 2); // expand the previous group and select its last row
                            if (allowMultipleExpandedGroups)
                                focusedRow -= 2;
                            else
                                focusedRow = focusedRow + previousGroup.RowCount - 1;
                        }
                        else if (allowGroupHeaderSelection || focusedRow > 1)
                        {
                            focusedRow--; // select it
                        }
                        else
                        {
                            // focusedRow > 0 and all above occurs only for the 2nd row if there is at least one group header,
                            // but there is no way to select a group header because both allowGroupHeaderSelection and allowMultipleExpandedGroups are false
                            // if this happens the first and the only row in the first group should be selected and visible
                            EnsureVisibleRow(0);
                        }
                    }
                    else
                    {
                        focusedRow--; // select it
                    }

                    // Shift with multiSelect: if the previous key was also this one, the range
                    // grows or shrinks one step around selectionMark. Otherwise setSelectionRange
                    // rebuilds it from the anchor. Example: mark 5, focus 5, Shift+Up makes focus
                    // 4 and selection {4,5}.
                    if ((Control.ModifierKeys & Keys.Shift) != 0 && multiSelect)
                    {
                        if (lastKeyDownData == keyData)
                        {
                            if (focusedRow < selectionMark)
                            {
                                // After a two-row step over a header, the row just below the
                                // header is dropped when it is still selected from the other side
                                // of the anchor.
                                if (isExpanded && focusedRow == selectionMark - 1 && selectedRows.Contains(focusedRow + 2))
                                    selectedRows.Remove(focusedRow + 2);
                                if (!selectedRows.Contains(focusedRow))
                                    selectedRows.Add(focusedRow);
                            }
                            else
                            {
                                // Focus is at or below the anchor, so moving up shrinks the range:
                                // the row just left is removed, plus the skipped rows after a
                                // two-row step.
                                if (isExpanded)
                                {
                                    if (selectedRows.Contains(focusedRow + 1))
                                        selectedRows.Remove(focusedRow + 1);
                                    selectedRows.Remove(focusedRow + 2);
                                }

                                selectedRows.Remove(focusedRow + 1);
                            }
                        }
                        else
                        {
                            setSelectionRange(focusedRow);
                        }
                    }
                    else if ((Control.ModifierKeys & Keys.Control) != 0 && multiSelect)
                    {
                        // Control with multiSelect moves only the focus, so the earlier focused
                        // row stays selected.
                        InvalidateWithCheck(); // refresh the scroll since the previous focused row will still be selected
                    }
                    else
                    {
                        // Without modifiers the selection becomes just the new row, which is also
                        // the new anchor.
                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(focusedRow);
                        selectionMark = focusedRow;
                        selectedRows.EndUpdate();
                    }

                    // When EnsureVisible returns false, only the old and new focus rows are
                    // repainted. Otherwise handleVisibleItemsChange runs and the partial-row
                    // offset is reset.
                    if (!EnsureVisible())
                    {
                        InvalidateWithCheck(getRowBounds(focusedRow));
                        InvalidateWithCheck(getRowBounds(focusedRow + 1));
                    }
                    else
                    {
                        handleVisibleItemsChange();
                        verticalLineOffset = 0;
                    }

                    // Shift triggers a synchronous Refresh so a range of several rows is redrawn
                    // at once.
                    if ((Control.ModifierKeys & Keys.Shift) != 0)
                        Refresh();

                    OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                }

                // In keyboard mode the hover highlight follows the focus.
                hoveredRow = focusedRow;
            }

            OnHoveredRowChanged(hoveredRowCached, hoveredRow);
            // keyData is stored so the next Shift move can tell whether it continues the same run
            // of key presses.
            lastKeyDownData = keyData;

            return true;
        }

        /// <summary>
        /// Moves down one row. It mirrors GoUp: hover-only movement in hoverSelection mode,
        /// otherwise focus, selection and anchor updates. It also commits or clears the add-item
        /// row when leaving it.
        /// </summary>
        public virtual bool GoDown(Keys keyData)
        {
            int hoveredRowCached = hoveredRow;

            if (hoverSelection)
            {
                // The hover limit here is itemsCount - 1, while the focus branch below uses
                // LastRow.
                if (hoveredRow < itemsCount - 1)
                {
                    hoveredRow++;

                    if (!EnsureVisible())
                    {
                        InvalidateWithCheck(getRowBounds(hoveredRow));
                        InvalidateWithCheck(getRowBounds(hoveredRow - 1));
                    }
                    else
                        handleVisibleItemsChange();
                }
            }
            else
            {
                // Down starts from nothing or from the add-item row. A modified add-item row is
                // added as an item first; an unmodified one is cleared.
                if (focusedRow == -1 || isAddItemRowFocused)
                {
                    if (ItemsCount > 0)
                    {
                        if (isAddItemRowFocused)
                        {
                            if (itemToAddWasModified)
                                AddNewItemFromAddItemRow(false);
                            else
                                ClearAddItemRow();
                        }

                        // When headers cannot be selected and LastRow is a group header, group 0
                        // is expanded and row 1 gets focus. Otherwise row 0 gets focus.
                        if (!allowGroupHeaderSelection && IsGroupHeader(LastRow))
                        {
                            Expand(0); // expand first group and focus its first row
                            focusedRow = 1;
                        }
                        else
                        {
                            focusedRow = 0;
                        }

                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(focusedRow);
                        selectionMark = focusedRow;
                        selectedRows.EndUpdate();

                        if (!EnsureVisible())
                        {
                            InvalidateWithCheck(getRowBounds(focusedRow));
                        }
                        else
                            handleVisibleItemsChange();

                        OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                    }
                }
                else if (focusedRow >= 0 && focusedRow < LastRow)
                {
                    if (currentOperation == DataGridOperation.CellEditing)
                        saveCurrentlyEditedValue();

                    bool isCollapsed = false;

                    if (UseGroupsInCurrentView)
                    {
                        if (IsGroupHeader(focusedRow))
                        {
                            focusedRow++; // select it
                        }
                        else if (focusedRow < LastRow - 1 && IsGroupHeader(focusedRow + 1) && !IsGroupHeader(focusedRow + 2))
                        {
                            focusedRow += 2;
                            isCollapsed = true;
                        }
                        else if (!allowGroupHeaderSelection && focusedRow < LastRow && IsGroupHeader(focusedRow + 1))
                        {
                            Expand(focusedRow + 1);
                            if (allowMultipleExpandedGroups)
                                focusedRow += 2;
                        }
                        else
                        {
                            focusedRow++; // select it
                        }
                    }
                    else
                    {
                        focusedRow++; // select it
                    }

                    if ((Control.ModifierKeys & Keys.Shift) != 0 && multiSelect)
                    {
                        // Continuing a Shift+Down run changes the range one step around
                        // selectionMark. A different previous key rebuilds the range with
                        // setSelectionRange.
                        if (lastKeyDownData == keyData)
                        {
                            if (focusedRow > selectionMark)
                            {
                                // Mirror of GoUp: after a two-row step, the row just above the
                                // header is dropped when it still belongs to the other side of the
                                // anchor.
                                if (isCollapsed && focusedRow == selectionMark + 1 && selectedRows.Contains(focusedRow - 2))
                                    selectedRows.Remove(focusedRow - 2);
                                if (!selectedRows.Contains(focusedRow))
                                    selectedRows.Add(focusedRow);
                            }
                            else
                            {
                                // Focus is at or above the anchor, so moving down shrinks the
                                // range by removing the row just left, plus the skipped rows after
                                // a two-row step.
                                if (isCollapsed)
                                {
                                    if (selectedRows.Contains(focusedRow - 1))
                                        selectedRows.Remove(focusedRow - 1);
                                    selectedRows.Remove(focusedRow - 2);
                                }

                                selectedRows.Remove(focusedRow - 1);
                            }
                        }
                        else
                        {
                            setSelectionRange(focusedRow);
                        }
                    }
                    else if ((Control.ModifierKeys & Keys.Control) != 0 && multiSelect)
                    {
                        InvalidateWithCheck(); // refresh the scroll since the previous focused row will still be selected
                    }
                    else
                    {
                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(focusedRow);
                        selectionMark = focusedRow;
                        selectedRows.EndUpdate();
                    }

                    // The repaint pairs the new focus row with the row above it, which is where
                    // the focus came from in a one-row step.
                    if (!EnsureVisible())
                    {
                        InvalidateWithCheck(getRowBounds(focusedRow));
                        InvalidateWithCheck(getRowBounds(focusedRow - 1));
                    }
                    else
                        handleVisibleItemsChange();

                    if ((Control.ModifierKeys & Keys.Shift) != 0)
                        Refresh();

                    OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                }

                hoveredRow = focusedRow;
            }

            OnHoveredRowChanged(hoveredRowCached, hoveredRow);
            lastKeyDownData = keyData;

            return true;
        }

        /// <summary>
        /// Moves up about a page, VisibleRowsCount - 1 rows, so one row of the old page stays on
        /// screen. Example: hovered or focused row 30 with 10 visible rows moves to 21.
        /// </summary>
        public virtual bool PageUp(Keys keyData)
        {
            int hoveredRowCached = hoveredRow;

            if (hoverSelection)
            {
                if (hoveredRow > 0)
                {
                    // In hover mode the target is clamped at row 0. Here handleVisibleItemsChange
                    // and a full repaint run only when EnsureVisible returns false.
                    int newFocusedIndex = hoveredRow - VisibleRowsCount + 1;

                    if (newFocusedIndex < 0)
                        newFocusedIndex = 0;

                    hoveredRow = newFocusedIndex;

                    if (!EnsureVisible())
                    {
                        handleVisibleItemsChange();
                        InvalidateWithCheck();
                    }
                }
            }
            else
            {
                // Page Up from row 0 enters the add-item row in the same way as Up does.
                if (focusedRow == 0 && showAddItemRow && !isAddItemRowFocused)
                {
                    focusedRow = -1;
                    clearSelectedIndicesAndTagDirtyRows();
                    isAddItemRowFocused = true;

                    createNewItemToAdd();

                    InvalidateWithCheck();
                    OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                }
                else if (focusedRow > 0)
                {
                    int beforeFocusRow = focusedRow;
                    // Example: focus 5 with 10 visible rows gives -4, which is clamped to row 0
                    // and also clears the partial-row offset.
                    int newFocusedIndex = focusedRow - VisibleRowsCount + 1;

                    if (newFocusedIndex < 0)
                    {
                        newFocusedIndex = 0;
                        verticalLineOffset = 0;
                    }

                    if (currentOperation == DataGridOperation.CellEditing)
                        saveCurrentlyEditedValue();

                    bool expanded = false;
                    // When grouping is on and headers cannot be selected, a target in another
                    // group expands that group and sets expanded; focusedRow is not changed in
                    // that case. A target in the same group that falls on its header moves one row
                    // down to a data row.
                    if (UseGroupsInCurrentView && !allowGroupHeaderSelection)
                    {
                        DataGridGroup groupBeforeFocusRow = GetGroupForRowIndex(focusedRow);
                        DataGridGroup groupForNewFocusedIndex = GetGroupForRowIndex(newFocusedIndex);

                        if (groupBeforeFocusRow != groupForNewFocusedIndex)
                        {
                            Expand(newFocusedIndex);
                            expanded = true;
                        }
                        else
                        {
                            if (IsGroupHeader(newFocusedIndex))
                                newFocusedIndex++;

                            focusedRow = newFocusedIndex;
                        }
                    }
                    else
                    {
                        focusedRow = newFocusedIndex;
                    }

                    // Continuing a Shift+Page Up run walks the rows from the target up to the old
                    // focus. Rows at or above the anchor are added, and rows below it are removed,
                    // except the new focus row.
                    if ((Control.ModifierKeys & Keys.Shift) != 0 && multiSelect)
                    {
                        if (lastKeyDownData == keyData)
                        {
                            for (int i = newFocusedIndex; i <= beforeFocusRow; i++)
                            {
                                if (i <= selectionMark)
                                {
                                    if (!selectedRows.Contains(i))
                                        selectedRows.Add(i);
                                }
                                else
                                {
                                    if (i != newFocusedIndex)
                                        selectedRows.Remove(i);
                                }
                            }
                        }
                        else
                        {
                            setSelectionRange(focusedRow);
                        }
                    }
                    else if (!expanded)
                    {
                        selectionMark = focusedRow;
                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(newFocusedIndex);
                        selectedRows.EndUpdate();
                        InvalidateWithCheck();
                    }

                    if (EnsureVisible())
                    {
                        verticalLineOffset = 0; // if the scroll bar thumbnail is at the bottom, the diplayed lineseems to be in focus even if it is partially scrolled out
                        handleVisibleItemsChange();

                        InvalidateWithCheck();
                    }

                    // Shift with multiSelect redraws at once with Refresh; other cases only queue
                    // a repaint.
                    if ((Control.ModifierKeys & Keys.Shift) != 0 && multiSelect)
                        Refresh();
                    else
                        InvalidateWithCheck();

                    // No focus-changed event is raised when the step only expanded a group.
                    if (!expanded)
                        OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                }

                hoveredRow = focusedRow;
            }

            OnHoveredRowChanged(hoveredRowCached, hoveredRow);
            lastKeyDownData = keyData;

            return true;
        }

        /// <summary>
        /// Moves down about a page, VisibleRowsCount - 1 rows, mirroring PageUp. Example: focus 0
        /// with 10 visible rows moves to row 9, capped at LastRow.
        /// </summary>
        public virtual bool PageDown(Keys keyData)
        {
            int hoveredRowCached = hoveredRow;

            if (hoverSelection)
            {
                if (hoveredRow < itemsCount - 1)
                {
                    // In hover mode the target is capped at itemsCount - 1.
                    int newFocusedIndex = hoveredRow + VisibleRowsCount - 1;

                    if (newFocusedIndex >= itemsCount)
                        newFocusedIndex = itemsCount - 1;

                    hoveredRow = newFocusedIndex;

                    if (!EnsureVisible())
                    {
                        handleVisibleItemsChange();
                        InvalidateWithCheck();
                    }
                }
            }
            else
            {
                // This branch runs only when the add-item row has focus. The add-item row is
                // cleared, not committed, and focus goes to row 0.
                if (focusedRow == -1 && isAddItemRowFocused)
                {
                    if (ItemsCount > 0)
                    {
                        if (isAddItemRowFocused)
                            ClearAddItemRow();

                        focusedRow = 0;

                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(focusedRow);
                        selectionMark = focusedRow;
                        selectedRows.EndUpdate();

                        if (!EnsureVisible())
                        {
                            InvalidateWithCheck(getRowBounds(focusedRow));
                        }
                        else
                            handleVisibleItemsChange();

                        OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                    }
                }
                else if (focusedRow >= 0 && focusedRow < LastRow)
                {
                    int beforeFocusRow = focusedRow;
                    int newFocusedIndex = focusedRow + VisibleRowsCount - 1;

                    if (newFocusedIndex >= LastRow)
                        newFocusedIndex = LastRow;

                    if (currentOperation == DataGridOperation.CellEditing)
                        saveCurrentlyEditedValue();

                    bool expanded = false;
                    // Same group rule as PageUp: a target in another group is expanded without
                    // moving focus, and a target on a header moves one row down.
                    if (UseGroupsInCurrentView && !allowGroupHeaderSelection)
                    {
                        DataGridGroup groupBeforeFocusRow = GetGroupForRowIndex(focusedRow);
                        DataGridGroup groupForNewFocusedIndex = GetGroupForRowIndex(newFocusedIndex);

                        if (groupBeforeFocusRow != groupForNewFocusedIndex)
                        {
                            Expand(newFocusedIndex);
                            expanded = true;
                        }
                        else
                        {
                            if (IsGroupHeader(newFocusedIndex))
                                newFocusedIndex++;

                            focusedRow = newFocusedIndex;
                        }
                    }
                    else
                        focusedRow = newFocusedIndex;

                    if ((Control.ModifierKeys & Keys.Shift) != 0 && multiSelect)
                    {
                        if (lastKeyDownData == keyData)
                        {
                            for (int i = newFocusedIndex; i <= beforeFocusRow; i++)
                            {
                                if (i > selectionMark)
                                {
                                    if (!selectedRows.Contains(i))
                                        selectedRows.Add(i);
                                }
                                else
                                {
                                    selectedRows.Remove(i);
                                }
                            }
                        }
                        else
                        {
                            setSelectionRange(focusedRow);
                        }
                    }
                    else if (!expanded)
                    {
                        // Without Shift, and when nothing was expanded, the selection collapses to
                        // the target row, which becomes the anchor.
                        selectionMark = focusedRow;
                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(newFocusedIndex);
                        selectedRows.EndUpdate();
                        InvalidateWithCheck();
                    }

                    if (EnsureVisible())
                    {
                        handleVisibleItemsChange();
                        // After scrolling with grouping on, focus moves further down to the last
                        // fully visible row when that row lies below it. The anchor is reset to it
                        // unless a Shift multi-select is in progress, and the range is rebuilt.
                        if (UseGroupsInCurrentView)
                        {
                            // The field is read once into a local before it is compared and
                            // assigned.
                            int lastFullyVisibleRow = this.lastFullyVisibleRow;
                            if (lastFullyVisibleRow > focusedRow)
                            {
                                focusedRow = lastFullyVisibleRow;

                                if ((Control.ModifierKeys & Keys.Shift) == 0 || !multiSelect)
                                    selectionMark = lastFullyVisibleRow;

                                setSelectionRange(focusedRow);
                            }
                        }

                        InvalidateWithCheck();
                    }

                    if ((Control.ModifierKeys & Keys.Shift) != 0 && multiSelect)
                        Refresh();
                    else
                        InvalidateWithCheck();

                    // As in PageUp, expanding a group does not count as a focus change.
                    if (!expanded)
                        OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                }

                hoveredRow = focusedRow;
            }

            // The hover change is reported with its value from before the key press.
            OnHoveredRowChanged(hoveredRowCached, hoveredRow);

            return true;
        }
    }
}
