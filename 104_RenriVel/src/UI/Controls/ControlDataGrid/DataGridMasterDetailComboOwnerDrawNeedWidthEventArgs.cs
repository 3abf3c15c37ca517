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

    /// <summary>
    /// Handlers set this to report the drop-down width they need; it starts at 0.
    /// </summary>
    public int PreferredWidth
    {
      get;
      set;
    }

    public DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs(DataGridColumn column, object dataObject)
    {
      this.Column = column;
      this.DataObject = dataObject;
    }
  }
}
