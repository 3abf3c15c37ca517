/*
 * Event data for loading a cell value into an edit control: row index, column, bound object and
 * the hosting Control are read-only, while Value starts as the value passed in.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
  public class DataGridLoadingValueForEditEventArgs : EventArgs
  {
    private int rowIndex;
    private DataGridColumn column;
    private object boundObject;
    private object value;
    private Control control;

    public int RowIndex
    {
      get { return rowIndex; }
    }

    public DataGridColumn Column
    {
      get { return column; }
    }

    public object BoundObject
    {
      get { return boundObject; }
    }

    /// <summary>
    /// The only writable member, so a handler may replace the initial value given to the
    /// constructor.
    /// </summary>
    public object Value
    {
      get { return value; }
      set { this.value = value; }
    }

    public Control Control
    {
      get { return control; }
    }

    public DataGridLoadingValueForEditEventArgs(int rowIndex, DataGridColumn column, object boundObject, object value, Control control)
    {
      this.rowIndex = rowIndex;
      this.column = column;
      this.boundObject = boundObject;
      this.value = value;
      this.control = control;
    }
  }
}
