using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.HtmlConversion;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Utils;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;

using RenriVel.Common.UI.Controls.ControlDataGrid;
namespace RenriVel.Common.UI.Controls.ControlDataGrid {
    public partial class ControlDataGrid : System.Windows.Forms.UserControl {

        private void editControl_Click(object sender, EventArgs e) {
            if (DateTime.Now - lastClickTime < new TimeSpan(0, 0, 0, 0, SystemInformation.DoubleClickTime)) {
                OnDoubleClick(e);
            }
        }

        private void handleVisibleItemsChange() {
            refreshingCachedItemList = true;
            if (UseGroupsInCurrentView) {
                saveCachedTopItemValues();
            }

            if (cacheVisibleItems) {
                refreshCachedItemsList();
            }
            refreshingCachedItemList = false;
        }

        private void refreshCachedItemsList() {
            if (!DrawingEnabled) {
                scrollbarsRefreshNeeded = true;
                return;
            }

            listCachedItems.Clear();
            if (columns.Count == 0) {
                return;
            }

            if (UseGroupsInCurrentView) {
                var groupItemIndex = cachedTopItemIndex;
                var group = cachedTopItemGroup;

                bool done = false;

                var itemIsGroup = (groupItemIndex == -1);
                int y = ContentVerticalStart - verticalLineOffset;

                if (group != null) {
                    while (!done) {
                        var visibleRectHeight = itemIsGroup ? CurrentGroupHeaderHeight : CurrentRowHeight;

                        if (!itemIsGroup)
                            listCachedItems.Add(group.DataSource[groupItemIndex]);

                        if (y + visibleRectHeight > Height) {
                            done = true;
                        } else {
                            if (itemIsGroup) {
                                if (group.IsExpanded) {
                                    itemIsGroup = false;
                                    groupItemIndex = 0;
                                } else {
                                    if (group.DisplayIndex < groups.Count - 1) {
                                        group = groups[group.DisplayIndex + 1];
                                    } else {
                                        done = true;
                                    }
                                }
                            } else {
                                if (groupItemIndex == group.RowCount - 1) {
                                    var nextGroupIndex = group.DisplayIndex + 1;

                                    if (nextGroupIndex < groups.Count) {
                                        group = groups[nextGroupIndex];
                                        itemIsGroup = true;
                                        groupItemIndex = -1;
                                    } else {
                                        done = true;
                                    }
                                } else {
                                    groupItemIndex++;
                                }
                            }
                        }

                        y += visibleRectHeight;
                    }
                }
            } else if (itemsCount > 0) {
                for (int i = vScrollBarCachedValue; i <= lastVisibleRow; i++) {
                    listCachedItems.Add(dataSource[i]);
                }
            }
        }

        public bool UseGroupsInCurrentView {
            get {
                if (!useGroups) {
                    return false;
                }

                if (!useSorting || handleGroupsAutomatically || (sortColumn != null && sortColumn.UseGroups)) {
                    return true;
                }

                return false;
            }
        }

       internal void refreshGroupMemberships() {
            if(refreshDataBindingInfos && dataSource!=null) refreshDataBindingProperties(); //we have to do refresh the data binding properties before displaying the data, otherwise the first call of getItemGroup() will return wrong results.

            if (!UseGroupsInCurrentView ||  dataSource == null) {
                groups.Clear();
            } else if (handleGroupsAutomatically && !String.IsNullOrEmpty(groupBinding)) {
                BeginUpdate();
                groups.Clear();
                if (dataSource != null) {
                    for (int i = 0; i < dataSource.Count; i++) {
                        object newItemGroup;
                        var item = dataSource[i];
                        if (bindingGroupPropertyInfo != null)
                            newItemGroup = bindingGroupPropertyInfo.GetValue(item, null);
                        else
                            newItemGroup = getPropertyValue(item, groupBinding);

                        var itemGroupFound = groups.FindGroupByMemberShip(newItemGroup);
                        if (itemGroupFound == null) {
                            var newGroup = new DataGridGroup(newItemGroup.ToString(), DataGridGroupType.Normal, newItemGroup, -1);
                            groups.Add(newGroup);
                            newGroup.DataSource.Add(item);
                        } else
                            itemGroupFound.DataSource.Add(item);
                    }
                    if (sortGroups) {
                        groups.Sort();
                    }
                }
                EndUpdate();
            } else {
                groups.Clear();

                DataGridGroup group = null;
                DataGridNeedSortKeysEventArgs dataGridNeedSortKeysEvent = null;
                IComparer<RenriVel.Storage.SortKey> comparer = null;
                if (NeedSortKeys != null) {
                    dataGridNeedSortKeysEvent = new DataGridNeedSortKeysEventArgs();
                    NeedSortKeys(this, dataGridNeedSortKeysEvent);
                    comparer = dataGridNeedSortKeysEvent.Comparer;
                }
                for (int i = 0; i < dataSource.Count; i++) {
                    object cellValue;
                    if (NeedSortKeys == null)
                        cellValue = GetCellValue(sortColumn.Index, dataSource[i]);
                    else
                        cellValue = dataGridNeedSortKeysEvent.SortKeys[i].Keys[0];

                    if (@group == null || BelongsToGroup(@group, cellValue, comparer, sortOrder) != 0) {
                        group = CreateGroup(cellValue);
                        group.VirtualListStartIndex = i;
                        groups.Add(group);
                    }
                    group.VirtualListLength++;
                }
            }

            if (groups.Count > 0) {
                cachedTopItemGroup = groups[0];
            } else {
                cachedTopItemGroup = null;
            }

            cachedTopItemIndex = 0;

            if (dataSource != null) {
                rowCount = dataSource.Count + groups.Count;
            } else {
                rowCount = 0;
            }

            refreshScrollbars();
        }

        private bool findGraphicalObjectForGrouping(int rowIndex, out DataGridGroup group, out int subIndex) {
            var currentIndex = 0;
            group = null;
            subIndex = -1;

            foreach (DataGridGroup g in groups) {
                if (g.RowCount == 0)
                    continue;

                if (rowIndex <= currentIndex) {
                    group = g;
                    subIndex = -1;
                    return true;
                }

                if (g.IsExpanded) {
                    if (currentIndex + g.RowCount >= rowIndex) {
                        group = g;
                        subIndex = rowIndex - currentIndex - 1;
                        return true;
                    }
                    currentIndex += g.RowCount;
                }

                currentIndex++;
            }

            return false;
        }

        private int getDataSourceIndex(int index) {
            var currentIndex = 0;
            var dataSourceIndex = 0;

            foreach (DataGridGroup group in groups) {
                if (index == currentIndex) {
                    return -1;
                }

                ++currentIndex;
                if (group.IsExpanded) {
                    if (currentIndex + group.RowCount > index) {
                        return dataSourceIndex + (index - currentIndex);
                    }
                    currentIndex += group.RowCount;
                }

                dataSourceIndex += group.RowCount;
            }

            throw new Exception("Group indices are corrupted");
        }

        private int getGroupHeaderRow(DataGridGroup group) {
            int headerIndex = 0;
            foreach (DataGridGroup g in groups) {
                if (g == group) {
                    return headerIndex;
                }
                headerIndex++;
                if (g.IsExpanded) {
                    headerIndex += g.RowCount;
                }
            }

            throw new Exception("Group indices are corrupted");
        }

        public int GetRowFromDataSourceIndex(int index, bool onlyExact) {
            if (!UseGroupsInCurrentView) {
                return index;
            }
            if (handleGroupsAutomatically) {
                var currentIndex = 0;
                foreach (DataGridGroup group in groups) {
                    ++currentIndex;
                    if (group.IsExpanded) {
                        foreach (var item in group.DataSource) {
                            if (item.Equals(dataSource[index])) {
                                return currentIndex;
                            }
                            currentIndex++;
                        }
                    }
                }
                return -1;
            }

            var rowIndex = 0;
            var groupStartIndex = 0;

            foreach (DataGridGroup group in groups) {
                ++rowIndex;
                if (group.IsExpanded) {
                    if (groupStartIndex + group.RowCount > index) {
                        return rowIndex + (index - groupStartIndex);
                    }
                    rowIndex += group.RowCount;
                } else if (groupStartIndex + group.RowCount >= index) {
                    if (onlyExact) {
                        return -1;
                    }
                    return rowIndex - 1;
                }

                groupStartIndex += group.RowCount;
            }

            throw new Exception("Group indices are corrupted");
        }

        public DataGridGroup GetGroupForRowIndex(int index) {
            if (!UseGroups || index == -1) {
                return null;
            }

            var currentIndex = 0;

            foreach (DataGridGroup group in groups) {
                if (index == currentIndex) {
                    return group;
                }

                ++currentIndex;
                if (group.IsExpanded) {
                    if (currentIndex + group.RowCount > index) {
                        return group;
                    }
                    currentIndex += group.RowCount;
                }
            }

            throw new Exception("Group indices are corrupted");
        }

        public DataGridGroup GetGroupForDataSourceIndex(int index) {
            foreach (var group in groups) {
                if (index >= group.VirtualListStartIndex && index < group.VirtualListStartIndex + group.VirtualListLength) {
                    return group;
                }
            }
            return null;
        }

        public DataGridGroup GetItemGroup(object item) {
            foreach (var group in groups) {
                foreach (var groupItem in group.DataSource) {
                    if (groupItem.Equals(item)) {
                        return group;
                    }
                }
            }

            return null;
        }

        public int FindGroupInterval(object o) {
            var it = (IComparable) o;

            for (int i = 0; i < sortColumn.GroupIntervals.Count; i++) {
                var upperBoundary = sortColumn.GroupIntervals[i].UpperBoundary;

                if (sortColumn.GroupIntervals[i].UpperBoundary == null) {
                    return i;
                }

                if ((sortColumn.GroupTextType == DataGridGroupTextType.Intervals && compareValues(it, upperBoundary) < 0) ||
                    (sortColumn.GroupTextType == DataGridGroupTextType.ExactValues && compareValues(it, upperBoundary) <= 0)) {
                    return i;
                }

            }
            throw new ArgumentException("Wrong group intervals");
        }

        public void Collapse(DataGridGroup group) {
            if (group.IsExpanded) {
                var focusChangeOccured = false;

                BeginUpdate();

                group.IsExpanded = false;

                selectedRows.Clear();
                var groupIndex = getGroupHeaderRow(group);
                if (focusedRow > groupIndex) {
                    if (focusedRow < groupIndex + group.RowCount) {
                        focusedRow -= focusedRow - groupIndex;
                        focusChangeOccured = true;
                    } else {
                        focusedRow -= group.RowCount;
                    }
                }
                selectionMark = focusedRow;

                if(focusedRow != -1)
                    selectedRows.Add(focusedRow);

                rowCount -= group.RowCount;
                refreshScrollbars();

                if (cacheVisibleItems) {
                    refreshCachedItemsList();
                }

                EnsureVisible();

                EndUpdate();

                if (focusChangeOccured && FocusedIndexChanged != null)
                    FocusedIndexChanged(this, new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Internal));
            }
        }

        public void Collapse(int index) {
            if (!UseGroupsInCurrentView || index < 0 || index > LastRow) {
                return;
            }

            DataGridGroup group;
            int groupsubIndex;

            if (!findGraphicalObjectForGrouping(index, out group, out groupsubIndex)) {
                return;
            }

            Collapse(group);
        }

        public void Collapse() {
            Collapse(focusedRow);
        }

        public void CollapseAllButFocused() {
            if (UseGroupsInCurrentView) {
                if (focusedRow != -1) {
                    DataGridGroup group;
                    int groupIndex;
                    if (findGraphicalObjectForGrouping(focusedRow, out group, out groupIndex)) {
                        BeginUpdate();
                        foreach (var g in groups) {
                            if (g != group) {
                                Collapse(g);
                            } else {
                                Expand(g);
                            }
                        }
                        EndUpdate();
                    }
                } else {
                    CollapseAll();
                }
            }
        }

        public void Expand(DataGridGroup group) {
            BeginUpdate();
            if (!group.IsExpanded) {
                group.IsExpanded = true;
                var groupIndex = getGroupHeaderRow(group);
                if (focusedRow > groupIndex) {
                    selectedRows.Clear();
                    focusedRow += group.RowCount;
                    selectionMark = focusedRow;
                    if(focusedRow != -1)
                        selectedRows.Add(focusedRow);
                }

                rowCount += group.RowCount;
                refreshScrollbars();
            }

            if (cacheVisibleItems) {
                refreshCachedItemsList();
            }

            EndUpdate();
        }

        public void Expand(int index) {
            if (!UseGroupsInCurrentView || index < 0 || index > LastRow) {
                return;
            }

            var wasKeyboardHandledEvent = false;

            BeginUpdate();
            DataGridGroup group;
            int groupsubIndex;
            if (findGraphicalObjectForGrouping(index, out group, out groupsubIndex) && groupsubIndex == -1 && !group.IsExpanded) {
                if (!allowMultipleExpandedGroups) {
                    foreach (var g in groups) {
                        if (g.IsExpanded && g != group) {
                            g.IsExpanded = false;
                            if (allowGroupHeaderSelection) {
                                selectedRows.Clear();

                                if (getGroupHeaderRow(group) != focusedRow) {
                                    focusedRow = getGroupHeaderRow(group);
                                    selectionMark = focusedRow;

                                    if(focusedRow != -1)
                                        selectedRows.Add(focusedRow);

                                    wasKeyboardHandledEvent = true;
                                    break;
                                }

                            }
                        }
                    }
                }

                group.IsExpanded = true;
                var groupIndex = getGroupHeaderRow(group);
                if (allowMultipleExpandedGroups) {
                    if (focusedRow > groupIndex) {
                        selectedRows.Clear();
                        focusedRow += group.RowCount;
                        selectionMark = focusedRow;
                        if(focusedRow != -1)
                            selectedRows.Add(focusedRow);
                    }
                } else {
                    selectedRows.Clear();
                    if (allowGroupHeaderSelection) {
                        focusedRow = groupIndex;
                    } else {
                        focusedRow = groupIndex + 1;
                    }
                    selectionMark = focusedRow;
                    if(focusedRow != -1)
                        selectedRows.Add(focusedRow);
                    wasKeyboardHandledEvent = true;
                }
                rowCount = dataSource.Count == 0 ? 0 : calculateVScrollBarMaximum() + 1;
                refreshScrollbars();
            }

            if (cacheVisibleItems) {
                refreshCachedItemsList();
            }

            EndUpdate();
            if (wasKeyboardHandledEvent && FocusedIndexChanged != null)
                FocusedIndexChanged(this, new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Internal));
        }

        public void Expand() {
            Expand(focusedRow);
        }

        public void CollapseAll() {
            if (!UseGroupsInCurrentView) {
                return;
            }

            var index = 0;
            var changedFocus = -1;

            foreach (var group in groups) {
                index++;
                if (group.IsExpanded) {
                    index += group.RowCount;
                    group.IsExpanded = false;
                }

                if (changedFocus < 0 && focusedRow < index) {
                    changedFocus = group.DisplayIndex;
                }
            }
            rowCount = groups.Count;
            selectedRows.BeginUpdate();
            if (FocusedRow >= 0) {
                selectedRows.Set(changedFocus);
            } else {
                selectedRows.Clear();
            }
            FocusedRow = changedFocus;
            selectedRows.EndUpdate();
            refreshScrollbars();

            if (cacheVisibleItems) {
                refreshCachedItemsList();
            }
        }

        public void ExpandAll() {
            if (!allowMultipleExpandedGroups) {
                return;
            }

            if (!UseGroupsInCurrentView) {
                return;
            }

            var index = 0;
            var changedFocus = FocusedRow;

            foreach (var group in groups) {
                index++;
                if (!group.IsExpanded) {
                    group.IsExpanded = true;
                    if (changedFocus >= index)
                        changedFocus += group.RowCount;
                }
                index += group.RowCount;
            }
            rowCount = groups.Count + dataSource.Count;
            selectedRows.BeginUpdate();
            if (FocusedRow >= 0) {
                selectedRows.Set(changedFocus);
            } else {
                selectedRows.Clear();
            }
            FocusedRow = changedFocus;
            selectedRows.EndUpdate();
            refreshScrollbars();

            if (cacheVisibleItems) {
                refreshCachedItemsList();
            }

        }

        public string Export(ExportFormat format, bool exportHeaders) {
            if (SelectedItemsCount > 0) {
                return Export(SelectedItems, columns, format, exportHeaders);
            }
            return Export(new ArrayList(DataSource).ToArray(), columns, format, exportHeaders);
        }

        public string Export(IEnumerable<object> items, ExportFormat format, bool exportHeaders) {
            return Export(items, columns, format, exportHeaders);
        }

        public string Export(IEnumerable<object> items, IEnumerable<DataGridColumn> columns, ExportFormat format, bool exportHeaders) {
            switch (format) {
                case ExportFormat.CSV:
                    return ExportToCSV(items, columns, exportHeaders);
                case ExportFormat.HTML:
                case ExportFormat.HTMLFragment:
                    return ExportToHTML(items, columns, exportHeaders, (format == ExportFormat.HTML));
                default:
                    return string.Empty;
            }
        }

        public void ExportWithGUI(ExportFormat format, bool exportHeaders) {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog()) {
                var filename = string.Empty;
                var filter = string.Empty;
                var ext = string.Empty;
                switch (format) {
                    case ExportFormat.CSV:
                        filename = "export";
                        ext = "csv";
                        filter = "csv files (*.csv)|*.csv";
                        break;

                    case ExportFormat.HTML:
                        filename = "export";
                        ext = "htm";
                        filter = "HTML Files (*.htm)|*.htm";


                        break;
                }

                saveFileDialog.FileName = filename;
                saveFileDialog.Filter = filter;
                saveFileDialog.DefaultExt = ext;
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                    //save data

                    try {
                        Cursor.Current = Cursors.WaitCursor;
                        System.IO.File.WriteAllText(saveFileDialog.FileName, this.Export(format, exportHeaders), Encoding.UTF8);
                        Cursor.Current = Cursors.Default;
                    } catch (SystemException exc) {
                        Cursor.Current = Cursors.Default;
                        RenriVel.Common.UI.MessageBox.Show(String.Format(Controls_base.ErrorOccurredWhenExportingTableData, exc.Message), Controls_base.ExportError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
        }

        private string ExportToCSV(IEnumerable<object> items, IEnumerable<DataGridColumn> columns, bool exportHeaders) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            bool firstCol;
            bool firstRow = true;

            if (exportHeaders) {
                firstCol = true;
                foreach (var c in columns) {
                    if (!firstCol) {
                        sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    } else {
                        firstCol = false;
                    }
                    sb.Append(encodeCSVString(c.Text));
                }
                sb.Append("\r\n");
            }

            foreach (var item in items) {
                firstCol = true;
                if (!firstRow) {
                    sb.Append("\r\n");
                } else {
                    firstRow = false;
                }

                foreach (var c in columns) {
                    if (!firstCol) {
                        sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    } else {
                        firstCol = false;
                    }

                    sb.Append(encodeCSVString(GetCellText(c.Index, item)));
                }
            }

            return sb.ToString();
        }

        private string ExportToHTML(IEnumerable<object> items, IEnumerable<DataGridColumn> columns, bool exportHeaders, bool fullHtml) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (fullHtml) {
                sb.Append(
                    string.Format(
                        "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" /><title>{0} {1}</title></head><body><table>",
                        Application.ProductName,
                        Controls_base.TableDataExport));
            } else {
                sb.Append("<table>");
            }

            if (exportHeaders) {
                sb.Append("<tr>");
                foreach (var c in columns) {
                    sb.Append("<th>");
                    sb.Append(c.Text.HtmlEscape());
                    sb.Append("</th>");
                }
                sb.Append("</tr>");
            }

            foreach (var item in items) {
                sb.Append("<tr>");

                var font = getFontForBoundObject(item);
                Color color = getFontColorForBoundObject(item);
                bool bold = font.Bold;
                bool italic = font.Italic;
                bool stroked = font.Strikeout;
                bool underline = font.Underline;

                var changeColor = color != ForeColor;

                foreach (var c in columns) {
                    sb.Append("<td>");
                    if (bold) sb.Append("<b>");
                    if (italic) sb.Append("<i>");
                    if (stroked) sb.Append("<strike>");
                    if (underline) sb.Append("<u>");
                    if (changeColor) sb.Append(string.Format("<font color=\"{0}\">", System.Drawing.ColorTranslator.ToHtml(color)));
                    sb.Append(GetCellText(c, item).HtmlEscape());
                    if (changeColor) sb.Append("</font>");
                    if (underline) sb.Append("</u>");
                    if (stroked) sb.Append("</strike>");
                    if (italic) sb.Append("</i>");
                    if (bold) sb.Append("</b>");
                    sb.Append("</td>");
                }

                sb.Append("</tr>");
            }

            if (fullHtml) {
                sb.Append("</table></body></html>");
            } else {
                sb.Append("</table>");
            }

            return sb.ToString();
        }

        private string encodeCSVString(string str) {
            var listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            if (str.Contains("\"") ||
                str.Contains(",") ||
                (!String.IsNullOrEmpty(listSeparator) && str.Contains(listSeparator)) ||
                str.Contains("\n")
                ) {
                //need to be in quotes and need to be duplicated (actually the string "" should be written as """""")
                return "\"" + str.Replace("\"", "\"\"") + "\"";
            }
            return str;
        }

        protected override void OnDragOver(DragEventArgs drgevent) {
            var clientCoordinates = PointToClient(new Point(drgevent.X, drgevent.Y));
            if (DragDropScrollEnabled && clientCoordinates.Y <= DRAGDROPSCROLLHEIGHT) {
                vScrollBarCachedValue = Math.Max(0, vScrollBarCachedValue - 1);
                refreshScrollbars();
                Refresh();
            } else if (DragDropScrollEnabled && clientCoordinates.Y >= Height - DRAGDROPSCROLLHEIGHT) {
                vScrollBarCachedValue = Math.Min(vScrollBarCachedMaximum, vScrollBarCachedValue + 1);
                refreshScrollbars();
                Refresh();
            }
            base.OnDragOver(drgevent);
        }

        private void timerDoubleClick_Tick(object sender, EventArgs e) {
            if (editColumnOnTimerTick && columnIndexBeingSelected >= 0 && columnIndexBeingSelected < columns.Count) {
                if ((lastClickedRow >= 0 && lastClickedRow == focusedRow) || (lastClickedRow == -1 && isAddItemRowFocused && currentOperation != DataGridOperation.CellEditing)) {

                    //select only cell on mouse location or focused row - otherwise timer will select cell on wrong position
                    object item;
                    if (lastClickedRow == -1 && isAddItemRowFocused) {
                        item = itemToAdd;
                    } else {
                        item = getBoundObject(lastClickedRow);
                    }
                    enterEditMode(columns[columnIndexBeingSelected], item, GetCellValueForceBinding(columnIndexBeingSelected, item, columns[columnIndexBeingSelected].Binding), lastClickLocation, '\0', EditModeEnterSource.MouseClick);
                    editColumnOnTimerTick = false;
                }
            }
            timerDoubleClick.Stop();
        }

        private void timerAnimation_Tick(object sender, EventArgs e) {
            if (DateTime.Now > lastAdditionTimeStamp + new TimeSpan(500)) {
                timerAnimation.Stop();
            }
            InvalidateWithCheck();
        }

        private void timerTouchScroll_Tick(object sender, EventArgs e) {
            if (verticalLineOffset < 0) {
                verticalLineOffset += 10;
                if (verticalLineOffset > 0) {
                    verticalLineOffset = 0;
                }
                refreshScrollbars();
                handleVisibleItemsChange();
                InvalidateWithCheck();
            } else if ((vScrollBarCachedValue >= vScrollBarCachedMaximum - vScrollBarCachedLargeChange && verticalLineOffset > 0)
                || (!vScrollBar.Visible && verticalLineOffset > 0)) { //in otherwise first row in datagrid cannot bee seen, because this timer destroy headers after mouse move
                verticalLineOffset -= 10;
                if (verticalLineOffset < 0) {
                    verticalLineOffset = 0;
                }
                refreshScrollbars();
                handleVisibleItemsChange();
                InvalidateWithCheck();
            }

            if (verticalLineOffset == 0) {
                timerTouchScroll.Stop();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                disposeInternal();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlDataGrid));
            this.hScrollBar = new RenriVel.Common.UI.Controls.ControlScrollbar.ControlHScrollBar();
            this.contextMenuStripMultilineSortColumns = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.vScrollBar = new RenriVel.Common.UI.Controls.ControlScrollbar.ControlVScrollBar();
            this.timerScroll = new System.Windows.Forms.Timer(this.components);
            this.timerDoubleClick = new System.Windows.Forms.Timer(this.components);
            this.timerAnimation = new System.Windows.Forms.Timer(this.components);
            this.timerTouchScroll = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // hScrollBar
            // 
            resources.ApplyResources(this.hScrollBar, "hScrollBar");
            this.hScrollBar.LargeChange = 0;
            this.hScrollBar.Maximum = 0;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // contextMenuStripMultilineSortColumns
            // 
            this.contextMenuStripMultilineSortColumns.Name = "contextMenuStripMultilineSortColumns";
            resources.ApplyResources(this.contextMenuStripMultilineSortColumns, "contextMenuStripMultilineSortColumns");
            // 
            // toolTip
            // 
            this.toolTip.ShowAlways = true;
            // 
            // vScrollBar
            // 
            resources.ApplyResources(this.vScrollBar, "vScrollBar");
            this.vScrollBar.LargeChange = 0;
            this.vScrollBar.Maximum = 0;
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            this.vScrollBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.vScrollBar_MouseMove);
            // 
            // timerScroll
            // 
            this.timerScroll.Interval = 1;
            this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
            // 
            // timerDoubleClick
            // 
            this.timerDoubleClick.Tick += new System.EventHandler(this.timerDoubleClick_Tick);
            // 
            // timerAnimation
            // 
            this.timerAnimation.Interval = 30;
            this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
            // 
            // timerTouchScroll
            // 
            this.timerTouchScroll.Interval = 30;
            this.timerTouchScroll.Tick += new System.EventHandler(this.timerTouchScroll_Tick);
            // 
            // ControlDataGrid
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.hScrollBar);
            resources.ApplyResources(this, "$this");
            this.Name = "ControlDataGrid";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
