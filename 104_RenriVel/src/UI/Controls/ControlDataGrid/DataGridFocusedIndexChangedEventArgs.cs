/*
 * Event data recording where a focused-index change came from, as a FocusedIndexChangedOrigin
 * value fixed at construction and only readable.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
  public class DataGridFocusedIndexChangedEventArgs : EventArgs
  {
    private FocusedIndexChangedOrigin origin;

    public FocusedIndexChangedOrigin Origin
    {
      get { return origin; }
    }

    public DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin origin)
    {
      this.origin = origin;
    }
  }
}
