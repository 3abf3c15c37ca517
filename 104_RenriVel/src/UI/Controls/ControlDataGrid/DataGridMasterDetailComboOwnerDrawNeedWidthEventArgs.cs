/*
 * Event data asking for a preferred width for an owner-drawn master/detail combo cell: Column is
 * fixed, DataObject and PreferredWidth are writable, and the longer constructor also supplies a
 * Graphics and a maximum width.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
  public class DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs : EventArgs
  {
    public DataGridColumn Column
    {
      get;
      private set;
    }

    public object DataObject
    {
      get;
      set;
    }

    public int PreferredWidth
    {
      get;
      set;
    }

    /// <summary>
    /// Graphics to measure with, and the widest the cell may be.
    /// </summary>
    public System.Drawing.Graphics Graphics { get; }

    public int MaximumWidth { get; }

    public DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs(System.Drawing.Graphics graphics, DataGridColumn column, object dataObject, int maximumWidth)
      : this(column, dataObject)
    {
      this.Graphics = graphics;
      this.MaximumWidth = maximumWidth;
    }

    /// <summary>
    /// The four-argument constructor chains to this one; used alone, it leaves Graphics null and
    /// MaximumWidth zero.
    /// </summary>
    public DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs(DataGridColumn column, object dataObject)
    {
      this.Column = column;
      this.DataObject = dataObject;
    }
  }
}
