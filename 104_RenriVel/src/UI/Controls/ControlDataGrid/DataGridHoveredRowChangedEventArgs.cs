/*
 * Event data pairing the previous and the new hovered row indexes; both are set once by the
 * constructor and have private setters.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
  public class DataGridHoveredRowChangedEventArgs : EventArgs
  {
    public int OldHoveredRow
    {
      get;
      private set;
    }

    public int HoveredRow
    {
      get;
      private set;
    }

    public DataGridHoveredRowChangedEventArgs(int oldHoveredRow, int hoveredRow)
    {
      this.OldHoveredRow = oldHoveredRow;
      this.HoveredRow = hoveredRow;
    }
  }
}
