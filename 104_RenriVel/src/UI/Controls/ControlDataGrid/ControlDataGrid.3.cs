/*
 * Turns mouse movement, leave and release on the grid into column resizing, column
 * drag-reordering, row dragging, hover highlighting, tooltips, header clicks and sort changes.
 * OnMouseMove drops points outside the control and repeated positions, then passes the event to
 * performMouseMove. performMouseMove picks a branch from currentOperation and from state recorded
 * when the button went down: lastClickLocation, columnIndexBeingClicked and the baseline columns
 * in columnsBeforeColumnResize. OnMouseUp ends the operation that was started, raises the matching
 * events, and clears columnIndexBeingClicked. The hover fields (lastMouseHoveredRow/Column,
 * lastToolTipRow/Column, columnIndexBeingHovered, hoveredRow) are shared by these handlers, so
 * only changed regions are repainted and a tooltip is not re-shown for the same cell.
 */
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing.Imaging;
using System;
using System.Drawing;
using System.Collections.Generic;
using RenriVel.Common.UI;
using RenriVel.Streams;
 
using RenriVel.Common.UI.Controls.ControlDataGrid;
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public partial class ControlDataGrid : UserControl
    {
        /// <summary>
        /// Handles one move in exactly one of five ways: an active column resize, starting a column
        /// reorder once a header press passes the drag threshold, continuing a reorder, a
        /// left-button row drag, or plain hovering, with header and body handled separately. During
        /// a resize, widths come from the baseline in columnsBeforeColumnResize plus the total
        /// pointer travel since the click. They are not built up move by move, so repeated moves do
        /// not add up rounding errors.
        /// </summary>
        void performMouseMove(MouseEventArgs e)
        {
            if (currentOperation == DataGridOperation.ColumnResizing)
            {
                if (!automaticallyResizeColumnsToFit)
                {
                    // The new width is the baseline width plus the horizontal distance moved since
                    // the click. Example: baseline 100, click at X=300, pointer now at X=340 gives
                    // 140. Pointer at X=220 gives 20, which is raised to minimumColumnWidth if
                    // that is larger.
                    int newWidth = columnsBeforeColumnResize[columnIndexBeingResized].Width + e.X - lastClickLocation.X;

                    if (newWidth < minimumColumnWidth)
                    {
                        columns[columnIndexBeingResized].Width = minimumColumnWidth;
                    }
                    else
                    {
                        columns[columnIndexBeingResized].Width = newWidth;
                    }
                    
                    if(currentOperation == DataGridOperation.CellEditing)
                    repositionEditControl();
                }
                else
                {
                    // In fit mode only PreferredWidth values are changed, and ResizeColumnsToFit
                    // then sets the columns from them. Dragging the last column's edge does
                    // nothing here, because that branch is skipped and the code only repaints.
                    if (columnIndexBeingResized < columns.Count - 1)
                    {
                        int newWidth = 0;

                        newWidth = columnsBeforeColumnResize[columnIndexBeingResized].Width + e.X - lastClickLocation.X;

                        if (newWidth < minimumColumnWidth)
                        {
                            // The column is too narrow, so its preference is scaled by
                            // minimumColumnWidth / baseline width, which gives the preference that
                            // matches the minimum pixel width. Example: preference 50, width 100,
                            // minimum 20 gives 50 × 0.2 = 10.
                            columns[columnIndexBeingResized].PreferredWidth = (int)(columnsBeforeColumnResize[columnIndexBeingResized].PreferredWidth * ((float)minimumColumnWidth / (float)columnsBeforeColumnResize[columnIndexBeingResized].Width));

                            // Sums the baseline preferences of every column after the one being
                            // resized. This sum is the divisor used to share out the preference
                            // the resized column gives up. Fixed-width columns are counted here,
                            // unlike in the last branch.
                            int totalColumnsAfterColumnBeingResizedPreferedWidth = 0;                          
                            for(int ind = columnIndexBeingResized + 1; ind < columns.Count; ind++)
                            {
                                totalColumnsAfterColumnBeingResizedPreferedWidth += columnsBeforeColumnResize[ind].PreferredWidth;                                
                            }

                            // The preference given up by the resized column. With the example
                            // above this is 50 − 10 = 40.
                            int totalLostWidthPrefererence = columnsBeforeColumnResize[columnIndexBeingResized].PreferredWidth - columns[columnIndexBeingResized].PreferredWidth;
                            
                            for (int ind = columnIndexBeingResized + 1; ind < columns.Count; ind++)
                            {
                                // Each following column gets a share of the lost preference that
                                // matches its own baseline preference. Example: following
                                // preferences 30 and 10 (sum 40) share 40 as 30 and 10, so they
                                // become 60 and 20. Math.Max keeps the result from going below
                                // zero.
                                columns[ind].PreferredWidth = Math.Max(0, columnsBeforeColumnResize[ind].PreferredWidth + (int)(((float)columnsBeforeColumnResize[ind].PreferredWidth / (float)totalColumnsAfterColumnBeingResizedPreferedWidth) * totalLostWidthPrefererence));
                            }
                        }
                        else if (e.X > this.Width - (columns.Count - columnIndexBeingResized) * minimumColumnWidth)
                        {
                            // Reached when the pointer lies past Width minus one minimum width for
                            // the resized column and for each column after it. Example: Width 500,
                            // five columns, resizing index 1 gives 4 × 20 = 80, so the threshold
                            // is X > 420. Every following column is set to the preference that
                            // matches the minimum width, using the resized column's
                            // preference-to-pixel ratio. The resized column's own preference is
                            // not changed in this branch.
                            int minimumPreferedWidth = (int)(columnsBeforeColumnResize[columnIndexBeingResized].PreferredWidth * ((float)minimumColumnWidth / (float)columnsBeforeColumnResize[columnIndexBeingResized].Width));

                            for (int ind = columnIndexBeingResized + 1; ind < columns.Count; ind++)
                            {
                                columns[ind].PreferredWidth = Math.Max(0, minimumPreferedWidth);
                            }
                        }
                        else
                        {
                            // Baseline pixel and preference totals of the following columns that
                            // are not fixed width. They are the divisors for the proportional
                            // shares computed below.
                            int totalColumnsAfterColumnBeingResizedWidth = 0;                            
                            int totalColumnsAfterColumnBeingResizedPreferedWidth = 0;                                                     
                            for(int ind = columnIndexBeingResized + 1; ind < columns.Count; ind++)
                            {
                                if (!columnsBeforeColumnResize[ind].UseFixedWidth)
                                {
                                   totalColumnsAfterColumnBeingResizedWidth += columnsBeforeColumnResize[ind].Width;
                                   totalColumnsAfterColumnBeingResizedPreferedWidth += columnsBeforeColumnResize[ind].PreferredWidth;
                                }
                            }

                            // Pixels the resized column gives up. The value is positive when it
                            // shrinks and negative when it grows. Example: baseline 100, newWidth
                            // 140 gives −40.
                            int totalLostOrEarnedWidth = columnsBeforeColumnResize[columnIndexBeingResized].Width - newWidth;
                            // Pixel budget shared by the resized column and the non-fixed columns
                            // after it: the sum of their baseline widths.
                            int totalNecessaryWidth = 0;
                            for (int ind = columnIndexBeingResized; ind < columns.Count; ind++)
                            {
                                if (!columnsBeforeColumnResize[ind].UseFixedWidth)
                                    totalNecessaryWidth += columnsBeforeColumnResize[ind].Width;
                            }

                            // Works out each following column's width after its proportional share
                            // of the change. For each one that would fall below the minimum, takes
                            // minimumColumnWidth out of the budget to set it aside. Example:
                            // followers 150 and 30 (sum 180) with −40 give 150 − 33 = 117 and 30 −
                            // 6 = 24. With a minimum of 25, the second is clamped and 25 is set
                            // aside.
                            for (int ind = columnIndexBeingResized + 1; ind < columns.Count; ind++)
                            {
                                if (!columnsBeforeColumnResize[ind].UseFixedWidth)
                                    if (Math.Max(0, columnsBeforeColumnResize[ind].Width + (int)(((float)columnsBeforeColumnResize[ind].Width / (float)totalColumnsAfterColumnBeingResizedWidth) * totalLostOrEarnedWidth)) < minimumColumnWidth)
                                        totalNecessaryWidth -= minimumColumnWidth;
                            }
                                
                            // totalPreferedWidth holds pixel widths even though it is named for
                            // preferences. Together with the preference sum, it gives the
                            // preference units per pixel over all non-fixed columns.
                            int totalPreferedWidth = 0;
                            int totalColumnsBeforeColumnResizedPreferedWidth = 0;
                            foreach (DataGridColumn column in columnsBeforeColumnResize)
                            {
                                if (!column.UseFixedWidth)
                                {
                                    totalPreferedWidth += column.Width;
                                    totalColumnsBeforeColumnResizedPreferedWidth += column.PreferredWidth;
                                }
                            }
                            // Example: preferences totalling 300 over widths totalling 600 give
                            // 0.5 preference units per pixel.
                            float relationBetweenPrefAndSize = (float)totalColumnsBeforeColumnResizedPreferedWidth / (float)totalPreferedWidth;
                            // Turns the pixel budget into preference units. The loop below
                            // subtracts each non-clamped follower's new preference from it, and
                            // whatever is left goes to the resized column.
                            int newWidthForColumns = (int)(totalNecessaryWidth * relationBetweenPrefAndSize);

                            for (int ind = columnIndexBeingResized + 1; ind < columns.Count; ind++)
                            {
                                if (!columnsBeforeColumnResize[ind].UseFixedWidth)
                                {
                                    // Repeats the projection from the budget loop, so the same
                                    // columns that had the minimum set aside are the ones clamped
                                    // here.
                                    if (Math.Max(0, columnsBeforeColumnResize[ind].Width + (int)(((float)columnsBeforeColumnResize[ind].Width / (float)totalColumnsAfterColumnBeingResizedWidth) * totalLostOrEarnedWidth)) < minimumColumnWidth)
                                    {
                                        // A clamped column gets the minimum-width preference
                                        // worked out from the resized column's ratio, not its own.
                                        // It is not subtracted from newWidthForColumns, because
                                        // its pixels were already set aside from the budget.
                                        columns[ind].PreferredWidth = (int)(columnsBeforeColumnResize[columnIndexBeingResized].PreferredWidth * ((float)minimumColumnWidth / (float)columnsBeforeColumnResize[columnIndexBeingResized].Width));                                     
                                    }
                                    else
                                    {
                                        // Adds this column's proportional share of the lost or
                                        // gained pixels, converted to preference units with
                                        // relationBetweenPrefAndSize, then takes the result out of
                                        // the remaining budget.
                                        columns[ind].PreferredWidth = Math.Max(0, columnsBeforeColumnResize[ind].PreferredWidth + (int)(((float)columnsBeforeColumnResize[ind].PreferredWidth / (float)totalColumnsAfterColumnBeingResizedPreferedWidth) * totalLostOrEarnedWidth * relationBetweenPrefAndSize));
                                        newWidthForColumns -= columns[ind].PreferredWidth;
                                    }
                                }
                            }

                            // The resized column gets the leftover preference unless it is fixed
                            // width. For a fixed-width column the leftover is simply dropped.
                            if (!columns[columnIndexBeingResized].UseFixedWidth)
                                columns[columnIndexBeingResized].PreferredWidth = newWidthForColumns;
                        }
                        
                       // Runs after each of the three fit-mode branches, so the changed
                       // preferences take effect on this same move.
                       ResizeColumnsToFit();
                    }
                }
                // Repaints the whole control on every resize move, in both sizing modes.
                InvalidateWithCheck();
            }
            else if (currentOperation != DataGridOperation.ColumnReordering && columnIndexBeingClicked >= 0 && lastMouseButtonsClicked == MouseButtons.Left && !multiLine)
            { 
                // Requires a left-button press on a header, no multiline mode, and movement of at
                // least the system drag size. The horizontal distance has horizontalOffset
                // subtracted, but the vertical one uses raw Y. Because of the short-circuit &&,
                // BeforeColumnReordering is asked only after the threshold is passed. If a handler
                // cancels, it is asked again on each later move.
                if ((Math.Abs(lastClickLocation.X - e.X - horizontalOffset) >= SystemInformation.DragSize.Width || Math.Abs(lastClickLocation.Y - e.Y) >= SystemInformation.DragSize.Height)
                    && !isCancelledBy(BeforeColumnReordering, columns[columnIndexBeingClicked]))
                {
                    // saveCurrentlyEditedValue is called before the operation switches away from
                    // any editing state.
                    saveCurrentlyEditedValue();

                    // The buffer for the dragged column is made before currentOperation changes.
                    // After that, the ColumnReordering branch below only needs to track the
                    // pointer position and repaint.
                    createColumnBeingReorderedBuffer(columns[columnIndexBeingClicked]);
                    currentOperation = DataGridOperation.ColumnReordering;

                    lastMousePosition = new Point(e.X, e.Y);

                    toolTipHelper.Hide();

                    InvalidateWithCheck();
                }
            }
            else if (currentOperation == DataGridOperation.ColumnReordering)
            {
                lastMousePosition = new Point(e.X, e.Y);
                InvalidateWithCheck();
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Row drag threshold, using raw coordinates without horizontalOffset.
                if (Math.Abs(lastClickLocation.X - e.X) >= SystemInformation.DragSize.Width || Math.Abs(lastClickLocation.Y - e.Y) >= SystemInformation.DragSize.Height)
                {
                    if (!multilineHeaderBeingClicked)
                    {
                        // The row is taken from the press position, not the current pointer.
                        // ItemDrag is raised only if the press landed on a row and a handler is
                        // attached.
                        int row = getRowByY(lastClickLocation.Y);

                        if (!(row < 0) && ItemDrag != null)
                        {
                            // Before the drag is reported, adds the rows under any selected group
                            // header to the selection, so the drag carries the whole group.
                            SelectRowsOfSelectedGroupHeaders();
                            ItemDrag(this, new DataGridItemDragEventArgs(e.Button, FocusedItem));
                        }
                    }
                }
            }
            else
            {
                // Hover over the header strip, limited to the horizontal span of the columns.
                if (e.Y < ShownColumnHeaderHeight && e.X < totalAvailableWidth)
                {
                    if (multiLine)
                    {
                        checkMultilineHoveredCaptionStates();
                    }
                    else
                    {
                        // Walks the columns in collection order, starting at -horizontalOffset and
                        // adding up widths. Both ends are inclusive, so a point on a shared edge
                        // hits the earlier column. columnIndexBeingHovered stores the hit column's
                        // DisplayIndex. The header strip is repainted only when that index
                        // changes.
                        int colX = -horizontalOffset;
                        // columnHoverNotSet becomes true when some column contains X. If none
                        // does, the hovered index is reset to −1 below.
                        bool columnHoverNotSet = false;
                        foreach (DataGridColumn col in columns)
                        {
                            if (e.X >= colX && e.X <= colX + col.Width)
                            {
                                columnHoverNotSet = true;

                                if (columnIndexBeingHovered != col.DisplayIndex)
                                {
                                    columnIndexBeingHovered = col.DisplayIndex;
                                    InvalidateWithCheck(new Rectangle(0, 0, Width, ShownColumnHeaderHeight));
                                }

                                break;
                            }
                            colX += col.Width;
                        }

                        if (!columnHoverNotSet && columnIndexBeingHovered != -1)
                        {
                            columnIndexBeingHovered = -1;
                            InvalidateWithCheck(new Rectangle(0, 0, Width, ShownColumnHeaderHeight));
                        }

                        bool cursorShouldBeChanged = false;

                        // Looks for the right edge of any non-fixed column within
                        // ±columnResizeTolerance. Example: with tolerance 3 and an edge at 150, X
                        // from 147 to 153 counts.
                        colX = -horizontalOffset;
                        foreach (DataGridColumn col in columns)
                        {
                            colX += col.Width;
                            if (!col.UseFixedWidth && e.X >= colX - columnResizeTolerance && e.X <= colX + columnResizeTolerance)
                            {
                                cursorShouldBeChanged = true;
                                break;
                            }
                        }

                        // cursorBeforeResizing is saved only when switching to SizeWE, so moving
                        // back off the edge restores the cursor that was in use before. The resize
                        // cursor is not shown while one of the grid's context menus is open.
                        if (cursorShouldBeChanged && !isSomeContextMenuShown())
                        {
                            if (this.Cursor != Cursors.SizeWE)
                            {
                                cursorBeforeResizing = Cursor;
                                Cursor = Cursors.SizeWE;
                            }

                        }
                        else if (this.Cursor != cursorBeforeResizing)
                        {
                            this.Cursor = cursorBeforeResizing;
                        }

                        int columnIndex = getColumnIndex(e.Location, true);

                        // No header tooltip is shown while a cell is being edited.
                        if (headerToolTipMode != ToolTipMode.Never && currentOperation != DataGridOperation.CellEditing)
                        {
                            Rectangle displayRectangle = this.DisplayRectangle;
                            if (displayRectangle.Contains(e.Location) && columnIndex > -1)
                            {
                                // The tooltip is shown or updated only when the previous target
                                // was a body row or a different header column. This avoids
                                // re-showing it on every pixel inside the same header.
                                if (lastToolTipRow != -1 || columnIndex != lastToolTipColumn)
                                {
                                    // Uses the column's ToolTipText if it has one, otherwise the
                                    // header caption.
                                    string showedString = !string.IsNullOrEmpty(columns[columnIndex].ToolTipText) ? columns[columnIndex].ToolTipText : columns[columnIndex].Text;

                                    Font font = this.Font;
                                    Rectangle cellBounds = GetCellBounds(columns[columnIndex], 0, false);
                                    Rectangle clientCellBounds = getClientCellBounds(columns[columnIndex], 0, false);

                                    if (headerToolTipMode == ToolTipMode.Always)
                                    {
                                        toolTipHelper.Show(trimToolTipText(showedString), e.X, e.Y);
                                    }
                                    else if (headerToolTipMode == ToolTipMode.ForLongTextsOnly)
                                    {
                                        // The text is measured as one line with no size limit,
                                        // padding or prefix handling. The tooltip appears only if
                                        // that width is larger than the header cell.
                                        if (TextRenderer.MeasureText(showedString, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width > cellBounds.Width)
                                        {
                                            toolTipHelper.Show(trimToolTipText(showedString), e.X, e.Y);
                                        }
                                        else
                                        {
                                            toolTipHelper.Hide();
                                        }
                                    }
                                    else if (headerToolTipMode == ToolTipMode.UseCallback)
                                    {
                                        // Header callback arguments use row −1 and no bound
                                        // object. The default action is ShowWhenLongOriginalText.
                                        DataGridNeedToolTipEventArgs args = new DataGridNeedToolTipEventArgs(cellBounds, clientCellBounds, font, columns[columnIndex], -1, null, showedString, CustomToolTipAction.ShowWhenLongOriginalText);

                                        if (HeaderNeedToolTip != null)
                                            HeaderNeedToolTip(this, args);

                                        // If the callback returns empty text, the tooltip is
                                        // hidden.
                                        if (!string.IsNullOrEmpty(args.Text))
                                        {
                                            if (args.Action == CustomToolTipAction.Show)
                                            {
                                                toolTipHelper.Show(trimToolTipText(args.Text), e.X, e.Y);
                                            }
                                            else if (args.Action == CustomToolTipAction.ShowWhenLongOriginalText || args.Action == CustomToolTipAction.ShowWhenLongNewText)
                                            {
                                                // ShowWhenLongOriginalText tests the width of the
                                                // original caption, and ShowWhenLongNewText tests
                                                // the returned text. In both cases the returned text
                                                // is what gets displayed.
                                                if (TextRenderer.MeasureText(args.Action == CustomToolTipAction.ShowWhenLongOriginalText ? showedString : args.Text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width > cellBounds.Width)
                                                {
                                                    toolTipHelper.Show(trimToolTipText(args.Text), e.X, e.Y);
                                                }
                                                else
                                                {
                                                    toolTipHelper.Hide();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            toolTipHelper.Hide();
                                        }
                                    }
                                }
                            }
                        }

                        // Records row −1 for header hovering. The first move into the body then
                        // counts as a row change and a tooltip change.
                        lastMouseHoveredRow = lastToolTipRow = -1;
                        lastMouseHoveredColumn = lastToolTipColumn = columnIndex;
                    }
                }
                else
                {
                    if (multiLine)
                    {
                        checkMultilineHoveredCaptionStates();
                    }

                    // Clears the header highlight when the pointer comes down from the header.
                    // lastMouseHoveredRow of −1 means the previous move was not over a row.
                    if (columnIndexBeingHovered != -1 && lastMouseHoveredRow == -1)
                    {
                        columnIndexBeingHovered = -1;
                        InvalidateWithCheck(new Rectangle(0, 0, Width, ShownColumnHeaderHeight));
                    }

                    int rowIndex, columnIndex;

                    // A point to the right of the last column counts as no cell.
                    if (e.X > totalAvailableWidth)
                    {
                        rowIndex = columnIndex = -1;
                    }
                    else if (multiLine)
                    {
                        getMultilineRowAndColumnIndex(e.Location, out rowIndex, out columnIndex);
                    }
                    else
                    {
                        rowIndex = getRowByY(e.Y);
                        columnIndex = getColumnIndex(e.Location, true);
                    }

                    // When hoverSelection is on, repaints both the old and the new hovered row.
                    // OnHoveredRowChanged receives the old and the new index in that order.
                    if (rowIndex != lastMouseHoveredRow)
                    {
                        if (hoverSelection)
                        {
                            InvalidateWithCheck(getRowBounds(hoveredRow));
                            InvalidateWithCheck(getRowBounds(rowIndex));
                        }

                        int tempHoveredRow = hoveredRow;
                        hoveredRow = rowIndex;

                        OnHoveredRowChanged(tempHoveredRow, hoveredRow);
                    }

                    // When the cell under the pointer changes, repaints the previous tooltip row,
                    // the new row and the focused row.
                    if (rowIndex != lastToolTipRow || columnIndex != lastToolTipColumn)
                    {
                        InvalidateWithCheck(getRowBounds(lastToolTipRow));
                        InvalidateWithCheck(getRowBounds(rowIndex));
                        InvalidateWithCheck(getRowBounds(focusedRow));
                    }

                    // No content tooltip is shown for the row being edited, or when the mode is
                    // Never.
                    if (!(currentOperation == DataGridOperation.CellEditing && rowIndex == focusedRow)
                        && contentToolTipMode != ToolTipMode.Never)
                    {
                        Rectangle displayRectangle = this.DisplayRectangle;

                        if (displayRectangle.Contains(e.Location))
                        {
                            if (rowIndex != lastToolTipRow || columnIndex != lastToolTipColumn)
                            {
                                if (rowIndex > -1 && columnIndex > -1)
                                {
                                    // A row without a bound object hides the tooltip. Otherwise
                                    // the text and font come from that object.
                                    object boundObject = getBoundObject(rowIndex);

                                    if (boundObject == null)
                                    {
                                        toolTipHelper.Hide();
                                    }
                                    else
                                    {
                                        string text = GetCellText(columnIndex, boundObject);

                                        Font font = getFontForBoundObject(boundObject);
                                        Rectangle cellBounds, clientCellBounds;

                                        // In multiline mode the cell bounds are derived from the
                                        // row bounds, and the client bounds are set to the same
                                        // rectangle.
                                        if (multiLine)
                                        {
                                            cellBounds = getMultilineCellBounds(columns[columnIndex], rowIndex, getRowBounds(rowIndex));
                                            clientCellBounds = cellBounds;
                                        }
                                        else
                                        {
                                            cellBounds = GetCellBounds(columns[columnIndex], rowIndex, true);
                                            clientCellBounds = getClientCellBounds(columns[columnIndex], rowIndex, false);
                                        }

                                        Point toolTipLocation;

                                        // Placement of the tooltip anchor: TextOnly cells use the
                                        // top-left corner. Columns with binding images shift right
                                        // by the first image's scaled width and down by its
                                        // unscaled height. All other modes shift by a fixed amount
                                        // passed through Scale.
                                        if (columns[columnIndex].DisplayMode == DataGridColumn.DisplayModeType.TextOnly)
                                        {
                                            toolTipLocation = new Point(cellBounds.Location.X, cellBounds.Location.Y);
                                        }
                                        else if (columns[columnIndex].UseBindingImages && columns[columnIndex].BindingImages.Values.Count > 0)
                                        {
                                            Bitmap cellImage = null;
                                            // Takes the first image from the dictionary's values.
                                            // Only its size is used.
                                            foreach (Bitmap image in columns[columnIndex].BindingImages.Values)
                                            {
                                                cellImage = image;
                                                break;
                                            }
                                            toolTipLocation = new Point(cellBounds.Location.X + DisplaySettingsManager.Instance.Scale(cellImage.Width), cellBounds.Location.Y + cellImage.Height);
                                        }
                                        else
                                        {
                                            toolTipLocation = new Point(cellBounds.Location.X + DisplaySettingsManager.Instance.Scale(20), cellBounds.Location.Y + DisplaySettingsManager.Instance.Scale(20));
                                        }

                                        // In Always and ForLongTextsOnly modes, columns that use
                                        // binding images never show a content tooltip.
                                        if (contentToolTipMode == ToolTipMode.Always)
                                        {
                                            if (!columns[columnIndex].UseBindingImages)
                                                toolTipHelper.Show(trimToolTipText(text), toolTipLocation.X, toolTipLocation.Y);
                                            else
                                                toolTipHelper.Hide();
                                        }
                                        else if (contentToolTipMode == ToolTipMode.ForLongTextsOnly)
                                        {
                                            if (!columns[columnIndex].UseBindingImages)
                                            {
                                                if (TextRenderer.MeasureText(text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width > cellBounds.Width)
                                                    toolTipHelper.Show(trimToolTipText(text), toolTipLocation.X, toolTipLocation.Y);
                                                else
                                                    toolTipHelper.Hide();
                                            }
                                            else
                                            {
                                                toolTipHelper.Hide();
                                            }
                                        }
                                        else if (contentToolTipMode == ToolTipMode.UseCallback)
                                        {
                                            // Same callback protocol as for the header, but with
                                            // the real row and bound object. Here Ignore also
                                            // hides the tooltip.
                                            DataGridNeedToolTipEventArgs args = new DataGridNeedToolTipEventArgs(cellBounds, clientCellBounds, font, columns[columnIndex], rowIndex, boundObject, text, CustomToolTipAction.ShowWhenLongOriginalText);

                                            if (CellNeedToolTip != null)
                                                CellNeedToolTip(this, args);

                                            if (!string.IsNullOrEmpty(args.Text))
                                            {
                                                if (args.Action == CustomToolTipAction.Ignore)
                                                {
                                                    toolTipHelper.Hide();
                                                }
                                                else if (args.Action == CustomToolTipAction.Show)
                                                {
                                                    toolTipHelper.Show(trimToolTipText(args.Text), toolTipLocation.X, toolTipLocation.Y);
                                                }
                                                else if (args.Action == CustomToolTipAction.ShowWhenLongOriginalText || args.Action == CustomToolTipAction.ShowWhenLongNewText)
                                                {
                                                    if (TextRenderer.MeasureText(args.Action == CustomToolTipAction.ShowWhenLongOriginalText ? text : args.Text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width > cellBounds.Width)
                                                    {
                                                        toolTipHelper.Show(
                                                                trimToolTipText(args.Text), toolTipLocation.X, toolTipLocation.Y);
                                                    }
                                                    else
                                                    {
                                                        toolTipHelper.Hide();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                toolTipHelper.Hide();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    toolTipHelper.Hide();
                                }
                            }
                        }
                        else
                        {
                            toolTipHelper.Hide();
                        }
                    }
                    else
                    {
                        toolTipHelper.Hide();
                    }

                    // Hover images depend on the column under the pointer. So when the hovered
                    // column changes and either the old or the new column uses them, both the old
                    // and the new row are repainted.
                    if (lastMouseHoveredColumn != columnIndex)
                    {
                        if ((columnIndex >= 0 && columns[columnIndex].UseBindingHoverImages) || (lastMouseHoveredColumn >= 0 && columns[lastMouseHoveredColumn].UseBindingHoverImages))
                        {
                            if (lastMouseHoveredRow >= 0)
                                InvalidateWithCheck(getRowBounds(lastMouseHoveredRow));

                            if (rowIndex >= 0)
                                InvalidateWithCheck(getRowBounds(rowIndex));
                        }
                    }

                    // Stores the current cell as both the hover and the tooltip position. The next
                    // move compares against these values.
                    lastMouseHoveredRow = lastToolTipRow = rowIndex;
                    lastMouseHoveredColumn = lastToolTipColumn = columnIndex;

                    // Over the body the resize cursor is not needed, so the saved cursor is
                    // restored.
                    if (Cursor == Cursors.SizeWE)
                    {
                        Cursor = cursorBeforeResizing;
                    }
                }
            }
        }

        /// <summary>
        /// Default limits: 200 characters in total, and a break point no more than 20 characters
        /// before the end.
        /// </summary>
        string trimToolTipText(string toolTipText)
        {
           return trimToolTipText(toolTipText, 200, 20);
        }

        /// <summary>
        /// Text shorter than maxLength is returned unchanged. Otherwise the cut is made at the last
        /// space or semicolon in the first maxLength characters, or at maxLength itself if that
        /// break is at or before maxLength − maxWordLength or there is no break. Then "…" is added.
        /// Example with 200/20: a space at 190 gives 190 characters plus "…". A space at 150, or
        /// none, gives 200 characters plus "…". Text of exactly 200 characters is also cut.
        /// toolTipText must not be null.
        /// </summary>
        string trimToolTipText(string toolTipText, int maxLength, int maxWordLength)
        {
            if (toolTipText.Length >= maxLength)
            {
                int lastIndexOfWhiteSpace = toolTipText.Substring(0, maxLength).LastIndexOfAny(new char[] { ' ', ';' });

                int lastIndex = lastIndexOfWhiteSpace;

                if (lastIndexOfWhiteSpace <= maxLength - maxWordLength)
                    lastIndex = maxLength;

                return string.Format("{0}…", toolTipText.Substring(0, lastIndex));
            }
            else
            {
                return toolTipText;
            }
        }

        /// <summary>
        /// Reads the cursor position directly instead of from event arguments, so it also works
        /// from OnMouseLeave. The else-if chain makes at most one change per call. Moving straight
        /// from the field caption to the order caption sets order-hovered and clears field-hovered
        /// together. The header is repainted only if a flag changed.
        /// </summary>
        void checkMultilineHoveredCaptionStates()
        {
            if (multiLine)
            {
                Point mousePosition = PointToClient(Cursor.Position);

                bool invalidate = false;

                if (!multilineSortFieldCaptionHovered && multilineSortFieldCaptionBounds.Contains(mousePosition))
                {
                    multilineSortFieldCaptionHovered = true;
                    multilineSortOrderCaptionHovered = false;
                    invalidate = true;
                }
                else if (!multilineSortOrderCaptionHovered && multilineSortOrderCaptionBounds.Contains(mousePosition))
                {
                    multilineSortOrderCaptionHovered = true;
                    multilineSortFieldCaptionHovered = false;
                    invalidate = true;
                }
                else if (multilineSortFieldCaptionHovered && !multilineSortFieldCaptionBounds.Contains(mousePosition))
                {
                    multilineSortFieldCaptionHovered = false;
                    invalidate = true;
                }
                else if (multilineSortOrderCaptionHovered && !multilineSortOrderCaptionBounds.Contains(mousePosition))
                {
                    multilineSortOrderCaptionHovered = false;
                    invalidate = true;
                }

                if (invalidate)
                    InvalidateWithCheck(new Rectangle(0, 0, Width, ShownColumnHeaderHeight));
            }
        }

        /// <summary>
        /// For each expanded group, treats the row just before its first data row as the group
        /// header. If that row is selected, the group's RowCount rows after it are added to
        /// selectedRows. Example: first data row 11 with row 10 selected and RowCount 3 adds rows
        /// 11, 12 and 13. New rows are collected separately and added once at the end, without
        /// duplicates. Returns true if any row was added, and false when groups are not in use.
        /// </summary>
        public bool SelectRowsOfSelectedGroupHeaders()
        {
            bool selected = false;

            if (UseGroupsInCurrentView)
            {
                List<int> rowsToSelect = new List<int>();

                foreach (DataGridGroup group in groups)
                {
                    if (group.IsExpanded)
                    {
                        int actualRow = GetRowFromDataSourceIndex(group.VirtualListStartIndex, true);

                        bool selectAll = false;

                        if (selectedRows.Contains(actualRow - 1))
                        {
                            selectAll = true;
                        }

                        if (selectAll)
                        {
                            for (int rowIndex = 0; rowIndex < group.RowCount; rowIndex++)
                            {
                                if (!selectedRows.Contains(actualRow + rowIndex) && !rowsToSelect.Contains(actualRow + rowIndex))
                                {
                                    rowsToSelect.Add(actualRow + rowIndex);
                                    selected = true;
                                }
                            }
                        }
                    }
                }

                selectedRows.AddRange(rowsToSelect);
            }

            return selected;
        }

        /// <summary>
        /// Uses the same test as SelectRowsOfSelectedGroupHeaders. It checks whether the row before
        /// each expanded group is in selectedRows and adds the group's rows when it is. It returns
        /// true only if something was added.
        /// </summary>
        public bool SelectRowsOfFocusedGroupHeaders()
        {
            bool selected = false;

            if (UseGroupsInCurrentView)
            {
                List<int> rowsToSelect = new List<int>();

                foreach (DataGridGroup group in groups)
                {
                    if (group.IsExpanded)
                    {
                        int actualRow = GetRowFromDataSourceIndex(group.VirtualListStartIndex, true);

                        bool selectAll = false;

                        if (selectedRows.Contains(actualRow - 1))
                        {
                            selectAll = true;
                        }

                        if (selectAll)
                        {
                            for (int rowIndex = 0; rowIndex < group.RowCount; rowIndex++)
                            {
                                if (!selectedRows.Contains(actualRow + rowIndex) && !rowsToSelect.Contains(actualRow + rowIndex))
                                {
                                    rowsToSelect.Add(actualRow + rowIndex);
                                    selected = true;
                                }
                            }
                        }
                    }
                }

                selectedRows.AddRange(rowsToSelect);
            }
            return selected;
        } // SelectRowsOfFocusedGroupHeaders

        /// <summary>
        /// The same header-row rule applied to one group, with no check of UseGroupsInCurrentView.
        /// A collapsed group, or one whose header row is not selected, adds nothing and returns
        /// false.
        /// </summary>
        public bool SelectGroupRows(DataGridGroup group)
        {
            bool selected = false;
            List<int> rowsToSelect = new List<int>();

            if (group.IsExpanded)
            {
                int actualRow = GetRowFromDataSourceIndex(group.VirtualListStartIndex, true);

                bool selectAll = false;

                if (selectedRows.Contains(actualRow - 1))
                {
                    selectAll = true;
                }

                if (selectAll)
                {
                    for (int rowIndex = 0; rowIndex < group.RowCount; rowIndex++)
                    {
                        if (!selectedRows.Contains(actualRow + rowIndex) && !rowsToSelect.Contains(actualRow + rowIndex))
                        {
                            rowsToSelect.Add(actualRow + rowIndex);
                            selected = true;
                        }
                    }
                }
            }

            selectedRows.AddRange(rowsToSelect);

            return selected;

       } // SelectGroupRows

        /// <summary>
        /// True if any of the three context menus is not null and visible. Used to keep the resize
        /// cursor from appearing while a menu is open.
        /// </summary>
        bool isSomeContextMenuShown()
        {
            if (ContextMenuStrip != null && ContextMenuStrip.Visible)
            {
                return true;
            }

            if (NoDataContextMenuStrip != null && NoDataContextMenuStrip.Visible)
            {
                return true;
            }

            if (ColumnHeaderContextMenuStrip != null && ColumnHeaderContextMenuStrip.Visible)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The base method runs first, so MouseMove subscribers are always notified. The grid's own
        /// handling skips points outside its client size, which can arrive while the mouse is
        /// captured during a drag. It also skips events that repeat the last position.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Rectangle screen = new Rectangle(new Point(0, 0), Size);

            if (!screen.Contains(e.Location))
            {
                return;
            }

            if (lastMouseLocation != e. Location)
            {
                performMouseMove(e);
                lastMouseLocation = e.Location;
            }
        }

        /// <summary>
        /// Resets lastClickLocation to (−1, −1) and clears the hovered header column, repainting
        /// either the header strip or the last hovered row. The tooltip is hidden only if the
        /// pointer really lies outside the display rectangle.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            lastClickLocation = new Point(-1, -1);

            checkMultilineHoveredCaptionStates();

            if (lastMouseHoveredColumn != -1)
            {
                columnIndexBeingHovered = -1;
                if (lastMouseHoveredRow == -1)
                {
                    InvalidateWithCheck(new Rectangle(0, 0, Width, ShownColumnHeaderHeight));
                }
                else
                {
                    InvalidateWithCheck(getRowBounds(lastMouseHoveredRow));
                }
            }

            Rectangle displayRectangle = this.DisplayRectangle;
            if (!displayRectangle.Contains(PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y))))
            {
                toolTipHelper.Hide();
            }

            resetHover();
        }

        /// <summary>
        /// lastClickedRow is updated only when at least the system double-click time has passed
        /// since the previous release. So the second release of a double-click keeps the row from
        /// the first one.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            int rowIndex = getRowByY(e.Y);

            if (DateTime.Now - lastClickTime >= new TimeSpan(0, 0, 0, 0, SystemInformation.DoubleClickTime))
            {
                lastClickedRow = rowIndex;
            }

            switch (e.Button)
            {
                case MouseButtons.Left:
                    // Ends a resize. It refreshes the scrollbars, scrolls the column after the
                    // resized one into view, and returns to CellSelected or Browsing depending on
                    // whether a cell is selected. ColumnResized receives the column captured
                    // before these calls.
                    if (currentOperation == DataGridOperation.ColumnResizing)
                    {
                        DataGridColumn resizedColumn = columns[columnIndexBeingResized];
                        refreshScrollbars();
                        EnsureVisibleColumn(columnIndexBeingResized + 1);

                        if (columnIndexBeingSelected >= 0)
                        {
                            currentOperation = DataGridOperation.CellSelected;
                        }
                        else
                        {
                            currentOperation = DataGridOperation.Browsing;
                        }

                        if (ColumnResized != null)
                        {
                            ColumnResized(this, new DataGridColumnResizedEventArgs(resizedColumn));
                        }
                    }
                    else if (currentOperation == DataGridOperation.ColumnReordering)
                    {
                        // DisplayIndex changes only if the drop happens over the header strip or
                        // during a gesture. The operation is still reset and ColumnReordered is
                        // still raised, with the previous index, even when the column did not
                        // move.
                        int columnIndexForColumnReordering = getColumnIndexForColumnReordering(e.Location);

                        DataGridColumn reorderedColumn = columns[columnIndexBeingClicked];
                        int prev = reorderedColumn.DisplayIndex;

                        if (handlingGesture || e.Y >= 0 && e.Y < ShownColumnHeaderHeight)
                        {
                            columns[columnIndexBeingClicked].DisplayIndex = columnIndexForColumnReordering;
                        }

                        if (columnIndexBeingSelected >= 0)
                        {
                            currentOperation = DataGridOperation.CellSelected;
                        }
                        else
                        {
                            currentOperation = DataGridOperation.Browsing;
                        }

                        InvalidateWithCheck();

                        if (ColumnReordered != null)
                        {
                            ColumnReordered(this, new DataGridColumnReorderedEventArgs(reorderedColumn, prev));
                        }
                    }
                    else if (columnIndexBeingClicked >= 0)
                    {
                        // A release on the header raises ColumnHeaderClicked, toggles the header
                        // checkbox if the column has one, and then changes the sort if sorting is
                        // on and BeforeSortChanging does not cancel.
                        if (e.Y >= 0 && e.Y < ShownColumnHeaderHeight)
                        {
                           if(ColumnHeaderClicked != null)
                            {
                                ColumnHeaderClicked(this, new DataGridColumnHeaderClickedEventArgs((columns[columnIndexBeingClicked]), MouseButtons.Left));
                            }

                            if (columns[columnIndexBeingClicked].ShowHeaderCheckBox)
                            {
                                toggleHeaderCheckBox(columns[columnIndexBeingClicked]);
                            }

                            if (useSorting && !isCancelledBy(BeforeSortChanging, columns[columnIndexBeingClicked]))
                            {
                                if (currentOperation == DataGridOperation.CellEditing)
                                {
                                    saveCurrentlyEditedValue();
                                }

                                if (SortChanging != null)
                                {
                                    SortChanging(this, EventArgs.Empty);
                                }

                                DataGridColumn oldColumn = sortColumn;
                                SortOrder oldSortOrder = sortOrder;

                                // Clicking the current sort column flips the order. Any order
                                // other than Ascending, including None, becomes Ascending.
                                if (sortColumn != null && columnIndexBeingClicked == sortColumn.DisplayIndex)
                                {
                                    //if sort is applied on the same column, sort order will change
                                    if (sortOrder == System.Windows.Forms.SortOrder.Ascending)
                                    {
                                        sortOrder = System.Windows.Forms.SortOrder.Descending;
                                    }
                                    else
                                    {
                                        sortOrder = System.Windows.Forms.SortOrder.Ascending;
                                    }
                                }
                                else
                                {
                                    //if sort is applied on the other column, we will get current data grid column and use callback for defaulted sort order (ascending in common case)
                                    sortColumn = columns[columnIndexBeingClicked];

                                    // The NeedSortOrder handler sees the old column and order, the
                                    // new column, and the still-unchanged order. It may replace
                                    // both the order and the column. Without a handler the order
                                    // is Ascending.
                                    if (NeedSortOrder != null)
                                    {
                                        DataGridNeedSortOrderEventArgs needSortOrderEventArgs = new DataGridNeedSortOrderEventArgs(oldColumn, oldSortOrder, sortColumn, sortOrder);
                                        NeedSortOrder(this, needSortOrderEventArgs);

                                        sortOrder = needSortOrderEventArgs.NewSortOrder;
                                        sortColumn = needSortOrderEventArgs.NewSortColumn;
                                    }
                                    else
                                    {
                                        sortOrder = SortOrder.Ascending;
                                    }
                                }

                                // SortChanged is raised only after both sortColumn and sortOrder
                                // have their final values. SortChanging was raised before either
                                // changed.
                                if (SortChanged != null)
                                {
                                    DataGridSortChangedEventArgs sortChangedEventArgs = new DataGridSortChangedEventArgs(oldColumn, oldSortOrder, sortColumn, sortOrder);
                                    SortChanged(this, sortChangedEventArgs);
                                }
                            }
                        }
                        else if (mouseClickAlreadyHandled && columnIndexBeingClicked != -1 && columns[columnIndexBeingClicked].IsButton)
                        {
                            int columnIndex;

                            if (multiLine)
                            {
                                getMultilineRowAndColumnIndex(e.Location, out rowIndex, out columnIndex);
                            }
                            else
                            {
                                columnIndex = getColumnIndex(e.Location, true);
                            }

                            if (columnIndex == columnIndexBeingClicked && CellClicked != null)
                            {
                                if (columns[columnIndexBeingClicked] != null)
                                {
                                    Rectangle cellBounds = GetCellBounds(columns[columnIndexBeingClicked], rowIndex, false);
                                    CellClicked(this, new DataGridCellClickedEventArgs(columns[columnIndexBeingClicked], rowIndex,
                                        cellBounds, getRowBounds(rowIndex), MouseButtons.Left, getBoundObject(rowIndex), new Point(e.Location.X - cellBounds.X, e.Location.Y - cellBounds.Y)));
                                }
                                else if (rowIndex >= 0 && MultiLine)
                                {
                                    Rectangle rowBounds = getRowBounds(rowIndex);

                                    CellClicked(this, new DataGridCellClickedEventArgs(columns[columnIndexBeingClicked], rowIndex,
                                        rowBounds, rowBounds, MouseButtons.Left, getBoundObject(rowIndex),
                                        new Point(e.Location.X - rowBounds.X, e.Location.Y - rowBounds.Y)));
                                }
                            }
                        }

                        InvalidateWithCheck();
                    }
                    else
                    {
                        // A body click not handled at mouse-down, and not on any header, is
                        // handled now as a mouse-up click.
                        if ( !mouseClickAlreadyHandled && !multilineHeaderBeingClicked && columnIndexBeingClicked == -1)
                        {
                            handleMouseClick(e, MouseClickSource.MouseUp);
                        }
                    }
                    break;
                case MouseButtons.Right:
                    if (MouseButtons.HasFlag(MouseButtons.Left)) // пока ЛКМ нажата, ПКМ игнорится
                    {
                        return;
                    }

                    // A header right-click counts only if the pointer moved less than 5 pixels on
                    // both axes. Then editing is saved, the grid returns to Browsing,
                    // ColumnHeaderClicked is raised (with a null column for the multiline header),
                    // and the header menu opens at the cursor. break skips the general click
                    // handling below. A moved press falls through to it instead.
                    if (columnIndexBeingClicked >= 0 || multilineHeaderBeingClicked)
                    {
                        bool cancelled = Math.Abs(lastClickLocation.X - e.X) >= 5 || Math.Abs(lastClickLocation.Y - e.Y) >= 5;

                        if(!cancelled)
                        {
                            saveCurrentlyEditedValue();

                            currentOperation = DataGridOperation.Browsing;

                            InvalidateWithCheck();

                            if(ColumnHeaderClicked != null)
                            {
                                ColumnHeaderClicked(this, new DataGridColumnHeaderClickedEventArgs(multilineHeaderBeingClicked ? null : columns[columnIndexBeingClicked], MouseButtons.Right));
                            }

                            if (e.Button == MouseButtons.Right && columnHeaderContextMenuStrip != null)
                            {
                                // Resets the cursor and hides the tooltip so neither shows over
                                // the menu.
                                Cursor = Cursors.Default;
                                toolTipHelper.Hide();
                                columnHeaderContextMenuStrip.Show(Cursor.Position);
                            }
                            break;
                        }
                    }

                    if (!mouseClickAlreadyHandled)
                    {
                        handleMouseClick(e, MouseClickSource.MouseUp);
                    }
                    break;
            }

            // Clears the multiline header press flag and repaints so the header's pressed look
            // goes away.
            if (multiLine)
            {
                if (multilineHeaderBeingClicked)
                {
                    multilineHeaderBeingClicked = false;
                    InvalidateWithCheck();
                }
            }

            // Clears the press state. lastClickTime is stamped at release, and the double-click
            // test on the next release uses it. base.OnMouseUp runs last, so MouseUp subscribers
            // see the grid after this processing.
            columnIndexBeingClicked = -1;
            lastClickTime = DateTime.Now;

            base.OnMouseUp(e);
        } // OnMouseUp
    }
}
