/*
 * Splits the column items of a freshly built ColumnConfig into two bindable lists, hidden items in
 * columnsListAvailable kept sorted by Text and shown items in columnsListShow kept in display
 * order, each bound to one of the two grids. Buttons, double clicks and drag and drop move items
 * between the lists, and the up and down buttons or a drag within the shown grid reorder the shown
 * list. While something is dragged over the shown grid, lastShowPaintIndex holds the insert row;
 * DragOver sets it, and the two side panels and the shown grid's row painting draw red markers at
 * that row. On OK the order of both lists is written back into the config as OrderPosition and
 * Show between BeginColumnsUpdate and EndColumnsUpdate.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlDataGrid;

#endregion

namespace RenriVel.UI.Forms
{
  /// <summary>
  /// Displays Column configuration form.
  /// </summary>
  public partial class formColumns : ThemeForm
  {
    #region Private Fields

    /// <summary>
    /// Columns list item comparer.
    /// </summary>
    IComparer<ColumnItem> comparer = new ColumnItemComparer();
    
    /// <summary>
    /// Current configuration.
    /// </summary>
    ColumnConfig config;
    
    /// <summary>
    /// Current Folder.
    /// </summary>
    Storage.Application.Folder folder;
    
    /// <summary>
    /// Current account default configuration.
    /// </summary>
    ColumnDefaultConfig columnDefaultConfig;
    
    /// <summary>
    /// Available columns list.
    /// </summary>
    BindableList<ColumnItem> columnsListAvailable = new BindableList<ColumnItem>();

    /// <summary>
    /// Displayed columns list.
    /// </summary>
    BindableList<ColumnItem> columnsListShow = new BindableList<ColumnItem>();

    /// <summary>
    /// Drag source data grid.
    /// </summary>
    ControlDataGrid dragSource;
    
    /// <summary>
    /// Last displayed insert cursor.
    /// </summary>
    int lastShowPaintIndex = -1;
    #endregion

    #region Public Constructors

    /// <summary>
    /// Creates a new instance of formColumns class.
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="columnDefaultConfig"></param>
    public formColumns( Storage.Application.Folder folder, ColumnDefaultConfig columnDefaultConfig)
    {
      InitializeComponent();

      // Each grid gets a single column bound to the item's Text property, and these columns must
      // exist before refresh binds the lists below.
      DataGridColumn columnName = new DataGridColumn("text", 50);
      columnName.Binding = "Text";
      dataGridAvailableColumns.Columns.Add(columnName);

      columnName = new DataGridColumn("text", 50);
      columnName.Binding = "Text";
      dataGridShowColumns.Columns.Add(columnName);

      this.folder = folder;
      this.columnDefaultConfig = columnDefaultConfig;
      refresh( false );
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Cancels the form on Esc.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      // KeyPreview is set on the form, so Escape reaches this override even when a grid has focus;
      // only a bare Escape closes, and any modifier lets the key through.
      if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
      {
        Close();
        e.Handled = true;
      }

      base.OnKeyDown(e);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Refreshes the column list.
    /// </summary>
    /// <param name="defaults">Reset to default settings.</param>
    private void refresh( bool defaults )
    {
      // Without a folder the configuration is built from the account defaults alone; the defaults
      // flag is passed through so the Default button can rebuild it from scratch.
      if ( folder == null )
      {
        config = new ColumnConfig(columnDefaultConfig, false, defaults);
      }
      else
      {
        config = new ColumnConfig(folder, columnDefaultConfig, false, defaults);
      }

      // Updates are suspended on both grids so clearing and refilling the bound lists repaints
      // once at EndUpdate.
      dataGridAvailableColumns.BeginUpdate();
      dataGridShowColumns.BeginUpdate();

      columnsListAvailable.Clear();
      columnsListShow.Clear();

      // Shown items keep the order the config enumerates them in, while hidden items are sorted
      // alphabetically right after.
      foreach ( ColumnItem item in config )
      {
        if ( item.Show )
        {
          columnsListShow.Add(item);
        }
        else
        {
          columnsListAvailable.Add( item );
        }
      }

      columnsListAvailable.Sort(comparer);
      dataGridAvailableColumns.SetDataSource<ColumnItem>(columnsListAvailable);
      dataGridShowColumns.SetDataSource<ColumnItem>(columnsListShow);

      dataGridAvailableColumns.EndUpdate();
      dataGridShowColumns.EndUpdate();

      // OK stays disabled while no column is shown, so the dialog can only be confirmed with at
      // least one visible column.
      buttonOk.Enabled = columnsListShow.Count > 0;
    }
    #endregion

    #region Event Handlers
    
    /// <summary>
    /// Resets the column configurations to default configuration.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonDefault_Click(object sender, EventArgs e)
    {
      refresh(true);
    }

    /// <summary>
    /// Moves the selected item up.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonMoveUp_Click(object sender, EventArgs e)
    {
      // The buttons are enabled only for a single consecutive selection, so the block is shifted
      // by moving the one item above it to just below it. Example: A B C D E with C and D selected
      // gives position 2; B is removed, leaving A C D E, and reinserted at 2 + 2 - 1 = 3, giving A
      // C D B E.
      if (dataGridShowColumns.SelectedItemsCount >= 1)
      {
        List<ColumnItem> selectedItems = new List<ColumnItem>();

        foreach (ColumnItem item in dataGridShowColumns.SelectedItems)
        {
          selectedItems.Add(item);
        }

        if (selectedItems.Count > 0)
        {
          // Nothing happens when the first selected item is already at the top.
          int position = columnsListShow.IndexOf(selectedItems[0]);

          if (position > 0)
          {
            ColumnItem itemBottom = columnsListShow[position - 1];
            columnsListShow.RemoveAt(position - 1);
            columnsListShow.Insert(position + selectedItems.Count - 1, itemBottom);
            dataGridShowColumns.EnsureVisible();
          }
        }
      }
    }

    /// <summary>
    /// Moves the selected item down.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonMoveDown_Click(object sender, EventArgs e)
    {
      // Mirror of moving up: the item just below the selection is moved to just above it. Example:
      // A B C D E with B and C selected gives position 2 for C; D is removed, leaving A B C E, and
      // reinserted at 2 - 2 + 1 = 1, giving A D B C E.
      if (dataGridShowColumns.SelectedItemsCount >= 1)
      {
        List<ColumnItem> selectedItems = new List<ColumnItem>();

        foreach (ColumnItem item in dataGridShowColumns.SelectedItems)
        {
          selectedItems.Add(item);
        }

        if (selectedItems.Count > 0)
        {
          int position = columnsListShow.IndexOf(selectedItems[selectedItems.Count - 1]);

          // Nothing happens when the last selected item is already at the bottom.
          if (position < columnsListShow.Count - 1)
          {
            ColumnItem itemTop = columnsListShow[position + 1];
            columnsListShow.RemoveAt(position + 1);
            columnsListShow.Insert(position - selectedItems.Count + 1, itemTop);
            dataGridShowColumns.EnsureVisible();
          }
        }
      }
    }

    /// <summary>
    /// Applies changes on OK button click.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btOk_Click(object sender, EventArgs e)
    {
      // Als eenmaal een sortering geweest is, maar de laatste is weggehaald, herstellen
      config.BeginColumnsUpdate();
      // zet de nieuwe configuratie
      int counter = 0;

      // Shown items are numbered from 1 in their displayed order and hidden items continue after
      // them. Example: three shown and two hidden columns get positions 1, 2, 3 and 4, 5.
      foreach (var item in columnsListShow)
      {
        item.OrderPosition = counter + 1;
        item.Show = true;
        counter++;
      }

      bool __sorted = false;

      foreach (var item in columnsListAvailable)
      {
        item.OrderPosition = counter + 1;
        item.Show = false;

        // Records whether any column being hidden carries a sort order.
        if (item.Sort != SortOrder.None)
        {
          __sorted = true;
        }

        counter++;
      }

      // In that case the first shown column is sorted ascending, so a sort order still exists
      // among the visible columns; with nothing shown this step is skipped.
      if (__sorted && columnsListShow.Count > 0 )
      {
        columnsListShow[0].Sort = SortOrder.Ascending;
      }

      config.EndColumnsUpdate();
    }

    /// <summary>
    ///  Adds the selected columns to the displayed columns list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      // The selection is copied into a list first so the bound lists can change without
      // enumerating the grid's live selection.
      if (dataGridAvailableColumns.SelectedItemsCount >= 1)
      {
        List<ColumnItem> selectedItems = new List<ColumnItem>();

        foreach (ColumnItem item in dataGridAvailableColumns.SelectedItems)
        {
          selectedItems.Add(item);
        }

        dataGridAvailableColumns.BeginUpdate();
        dataGridShowColumns.BeginUpdate();

        // Added columns are appended to the end of the shown list in selection order; removing
        // them leaves the available list in sorted order.
        foreach (ColumnItem item in selectedItems)
        {
          columnsListAvailable.Remove(item);
          columnsListShow.Add(item);
        }

        dataGridShowColumns.EndUpdate();
        dataGridAvailableColumns.EndUpdate();

        buttonOk.Enabled = columnsListShow.Count > 0;
      }
    }

    /// <summary>
    /// Removes the selected columns from the displayed columns list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonRemove_Click(object sender, EventArgs e)
    {
      if (dataGridShowColumns.SelectedItemsCount >= 1)
      {
        List<ColumnItem> selectedItems = new List<ColumnItem>();

        foreach (ColumnItem item in dataGridShowColumns.SelectedItems)
        {
          selectedItems.Add(item);
        }

        dataGridAvailableColumns.BeginUpdate();
        dataGridShowColumns.BeginUpdate();

        // Removed columns are appended to the available list and then re-sorted so that list stays
        // alphabetical.
        foreach (ColumnItem item in selectedItems)
        {
          columnsListShow.Remove(item);
          columnsListAvailable.Add(item);
        }

        columnsListAvailable.Sort(comparer);

        dataGridShowColumns.EndUpdate();
        dataGridAvailableColumns.EndUpdate();

        buttonOk.Enabled = columnsListShow.Count > 0;
      }
    }

    /// <summary>
    /// Moves clicked column to the displayed column list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridAvailableColumns_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
    {
      // A double-clicked hidden column is appended to the end of the shown list.
      ColumnItem item = e.BoundObject as ColumnItem;

      if (item != null)
      {
        columnsListAvailable.Remove(item);
        columnsListShow.Add( item );
      }
    }

    /// <summary>
    /// Removes clicked column from the displayed columns list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridShowColumns_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
    {
      // A double-clicked shown column goes back into the available list, which is re-sorted inside
      // its own update block.
      ColumnItem item = e.BoundObject as ColumnItem;

      if (item != null)
      {
        columnsListShow.Remove(item);

        dataGridAvailableColumns.BeginUpdate();
        columnsListAvailable.Add( item);
        columnsListAvailable.Sort(comparer);
        dataGridAvailableColumns.EndUpdate();
      }
    }

    /// <summary>
    /// Accepts dragged column items.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGrid_DragEnter(object sender, DragEventArgs e)
    {
      // Only data that holds a List of ColumnItem, the format dataGrid_ItemDrag starts with, is
      // accepted; anything else leaves the effect unset so no drop is offered.
      List<ColumnItem> itemList = e.Data.GetData( typeof( List<ColumnItem> ) ) as List<ColumnItem>;
      if (itemList != null)
      {
        e.Effect = e.AllowedEffect;
      }
    }

    /// <summary>
    /// Starts a drag drop.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
    {
      // The source grid is kept so the drop handlers can tell a reorder inside the shown grid from
      // a transfer between grids.
      dragSource = sender as ControlDataGrid;

      List<ColumnItem> selectedItems = new List<ColumnItem>();

      foreach ( ColumnItem item in dragSource.SelectedItems)
      {
        selectedItems.Add(item);
      }

      // The marker index is cleared before the drag; DoDragDrop blocks until the drop or cancel
      // has been handled.
      lastShowPaintIndex = -1;
      ((Control)sender).DoDragDrop(selectedItems, DragDropEffects.Move);
    }

    /// <summary>
    /// Moves the items to the available columns list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridAvailableColumns_DragDrop(object sender, DragEventArgs e)
    {
      // Dropping onto the available grid from itself is ignored, since that list is always
      // alphabetical.
      if (dataGridAvailableColumns == dragSource)
      {
        return;
      }

      dataGridAvailableColumns.BeginUpdate();
      int index = dataGridAvailableColumns.GetRow(dataGridAvailableColumns.PointToClient(new Point(e.X, e.Y)));
      List<ColumnItem> itemList = e.Data.GetData(typeof(List<ColumnItem>)) as List<ColumnItem>;

      List<Object> selectedItems = new List<Object>();

      // Each dragged item leaves the shown list for the available list; only after the last one is
      // the list sorted once and the whole dropped group selected and focused.
      for ( int counter = 0; counter < itemList.Count; counter++ )
      {
        ColumnItem item = itemList[counter] as ColumnItem;
        selectedItems.Add(item);

        columnsListShow.Remove(item);
        columnsListAvailable.Add(item);

        if (counter == itemList.Count - 1)
        {
          columnsListAvailable.Sort(comparer);

          dataGridAvailableColumns.SelectedItems = selectedItems;
          dataGridAvailableColumns.FocusedItem = item;
        }
      }

      dataGridAvailableColumns.EndUpdate();

      // The right-hand marker panel is repainted so the insert marker left by the drag is redrawn.
      panelDragShow2.Invalidate();
    }

    /// <summary>
    /// Moves the column to the new location.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridShowColumns_DragDrop(object sender, DragEventArgs e)
    {
      // GetRow returns the row under the drop point, or -1 when the point is past the rows, in
      // which case items are appended.
      int index = dataGridShowColumns.GetRow(dataGridShowColumns.PointToClient(new Point(e.X, e.Y)));
      List<ColumnItem> itemList = e.Data.GetData(typeof(List<ColumnItem>)) as List<ColumnItem>;

      List<object> selectedItems = new List<object>();

      for ( int counter = 0; counter < itemList.Count; counter++ )
      {
        ColumnItem column = itemList[counter] as ColumnItem;
        selectedItems.Add(column);

        // Items come out of whichever list the drag began in, so the same handler covers
        // reordering and adding.
        if (dataGridShowColumns == dragSource)
        {
          columnsListShow.Remove(column);
        }
        else
        {
          columnsListAvailable.Remove(column);
        }

        if (index == -1)
        {
          columnsListShow.Add(column);
        }
        else
        {
          // Offsetting by counter keeps the dropped items together in drag order, and Math.Min
          // clamps to the end of the list. Example: two items dropped from the available grid onto
          // row 1 go to positions 1 and 2.
          columnsListShow.Insert(Math.Min(index + counter, columnsListShow.Count), column);
        }

        if (counter == itemList.Count - 1)
        {
          dataGridShowColumns.SelectedItems = selectedItems;
          dataGridShowColumns.FocusedItem = column;
        }
      }

      // The marker is cleared and both side panels repainted so no indicator stays after the drop.
      lastShowPaintIndex = -1;

      panelDragShow.Invalidate();
      panelDragShow2.Invalidate();
    }

    /// <summary>
    /// Resets last paint index.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridShowColumns_DragLeave(object sender, EventArgs e)
    {
      lastShowPaintIndex = -1;
      panelDragShow.Invalidate();
      panelDragShow2.Invalidate();
      dataGridShowColumns.Invalidate();
    }

    /// <summary>
    /// Draws position indicator.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridShowColumns_DragOver(object sender, DragEventArgs e)
    {
      // Runs only when DragEnter accepted the data, so foreign drags draw no marker.
      if (e.Effect == e.AllowedEffect)
      {
        Point p = dataGridShowColumns.PointToClient(new Point(e.X, e.Y));

        int newIndex = dataGridShowColumns.GetRow(p);

        // Off the rows, a point above the grid maps to 0 and a point below maps to RowCount,
        // meaning after the last row. Example: with four rows, hovering below them gives index 4.
        if (newIndex == -1)
        {
          if (p.Y < 0)
          {
            newIndex = 0;
          }
          else
          {
            newIndex = dataGridShowColumns.RowCount;
          }
        }

        // The grid and both panels are repainted only when the insert index changes, not on every
        // mouse move.
        if (lastShowPaintIndex != newIndex)
        {
          lastShowPaintIndex = newIndex;
          dataGridShowColumns.Invalidate();
          panelDragShow.Invalidate();
          panelDragShow2.Invalidate();
        }
      }
    }

    /// <summary>
    /// Draws the column move indicator.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void panelDragShow2_Paint(object sender, PaintEventArgs e)
    {
      // This panel sits to the right of the shown grid; top turns the grid's row coordinates into
      // the panel's own. An index inside the grid marks that row's top edge, RowCount marks the
      // bottom of the last row, and with no rows y stays 0. Example: a row top of 42 with the grid
      // 20 pixels below the panel gives y = 62, then 63 after the shift.
      if (lastShowPaintIndex != -1)
      {
        var top = dataGridShowColumns.Top - panelDragShow2.Top;

        int y = 0;

        if ( lastShowPaintIndex < dataGridShowColumns.RowCount )
        {
          Rectangle rectangle = dataGridShowColumns.GetRowBoundaries(lastShowPaintIndex);

          y = rectangle.Top + top;
        }
        else if ( dataGridShowColumns.RowCount > 0 )
        {
          y = dataGridShowColumns.GetRowBoundaries(dataGridShowColumns.RowCount - 1).Bottom + top - 1;
        }

        y++;

        // A short stub and a small triangle with its tip at x = 1 point left toward the grid.
        e.Graphics.DrawLine( Pens.Red, 0, y, 2, y);

        using (Brush brush = new SolidBrush(Color.Red))
        {
          using (GraphicsPath path = new GraphicsPath())
          {
            path.AddLine(1, y, 4, y - 3);
            path.AddLine(4, y - 3, 4, y + 3);
            path.AddLine(4, y + 3, 1, y);

            e.Graphics.FillPath(brush, path);
          }
        }
      }
    }

    /// <summary>
    /// Draws the column move indicator.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void panelDragShow_Paint(object sender, PaintEventArgs e)
    {
      // Same position as for the right panel, but this panel sits left of the grid, so the marker
      // is drawn against its right edge with the triangle pointing right toward the grid.
      if ( lastShowPaintIndex != -1 )
      {
        var top = dataGridShowColumns.Top - panelDragShow.Top;

        int y = 0;

        if ( lastShowPaintIndex < dataGridShowColumns.RowCount )
        {
          Rectangle rectangle = dataGridShowColumns.GetRowBoundaries(lastShowPaintIndex);
          y = rectangle.Top + top;
        }
        else if ( dataGridShowColumns.RowCount > 0 )
        {
          y = dataGridShowColumns.GetRowBoundaries(dataGridShowColumns.RowCount - 1).Bottom + top - 1;
        }

        y++;

        e.Graphics.DrawLine(Pens.Red, panelDragShow.Width - 2, y, panelDragShow.Width, y);


        using (Brush brush = new SolidBrush(Color.Red))
        {
          using (GraphicsPath path = new GraphicsPath())
          {
            path.AddLine(panelDragShow.Width - 1, y, panelDragShow.Width - 4, y - 3);
            path.AddLine(panelDragShow.Width - 4, y - 3, panelDragShow.Width - 4, y + 3);
            path.AddLine(panelDragShow.Width - 4, y + 3, panelDragShow.Width - 1, y);

            e.Graphics.FillPath(brush, path);
          }
        }
      }
    }

    /// <summary>
    /// Owner draws the column list items.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridShowColumns_DrawRow(object sender, DataGridOwnerDrawRowEventArgs e)
    {
      // The background and first cell's text are drawn by hand with a one pixel offset, since the
      // grid is owner drawn.
      e.DrawBackground();

      string text = e.GetCellText(0);

      Rectangle r = e.Bounds;
      r.X += 1;
      r.Y += 1;

      TextRenderer.DrawText(e.Graphics, text, e.Font, r, dataGridShowColumns.ForeColor, TextFormatFlags.VerticalCenter);

      // A red line across the row's top edge joins the side panel markers; when the marker index
      // is RowCount the line goes along the bottom of the last row.
      if (lastShowPaintIndex == e.RowIndex)
      {
        e.Graphics.DrawLine(Pens.Red, 0, e.Bounds.Y, e.Bounds.Width, e.Bounds.Y);
      }
      else if ( e.RowIndex == dataGridShowColumns.RowCount - 1 && lastShowPaintIndex == dataGridShowColumns.RowCount )
      {
        e.Graphics.DrawLine(Pens.Red, 0, e.Bounds.Bottom - 1, e.Bounds.Width, e.Bounds.Bottom - 1);
      }
    }

    /// <summary>
    /// Enables or disables the move buttons.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridShowColumns_SelectedIndicesChanged(object sender, EventArgs e)
    {
      // The move buttons are enabled only when the selected indices form one run of consecutive
      // ascending numbers, ignoring -1 entries. Example: 2, 3, 4 enables them, 2, 4 disables them,
      // and an empty selection disables them.
      int start = -1;

      bool seqSel = true;

      foreach (int index in dataGridShowColumns.SelectedIndices)
      {
        if (index != -1)
        {
          if (start == -1)
          {
            start = index;
          }
          else if (start == index - 1)
          {
            start = index;
          }
          else
          {
            seqSel = false;
            break;
          }
        }
      }

      buttonUp.Enabled = buttonDown.Enabled = start == -1 ? false : seqSel;
    }
    #endregion


    /// <summary>
    /// Orders columns by their Text with string.CompareTo, which is culture-sensitive; a column
    /// whose Text is null as x throws here.
    /// </summary>
    private class ColumnItemComparer : IComparer<ColumnItem>
    {
      public ColumnItemComparer()
      {
      }

      public int Compare(ColumnItem x, ColumnItem y)
      {
        return x.Text.CompareTo(y.Text);
      }
    }
  }
}
