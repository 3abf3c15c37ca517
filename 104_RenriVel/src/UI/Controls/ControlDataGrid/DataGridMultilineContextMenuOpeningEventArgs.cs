/*
 * Event data raised before a multiline context menu opens; it exposes the menu and two
 * handler-settable flags, Handled and Cancel, both false by default.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
  public class DataGridMultilineContextMenuOpeningEventArgs : EventArgs
  {
    private ContextMenuStrip contextMenu;

    public ContextMenuStrip ContextMenu
    {
      get { return contextMenu; }
    }

    public bool Handled
    {
      get;
      set;
    }

    public bool Cancel
    {
      get;
      set;
    }

    public DataGridMultilineContextMenuOpeningEventArgs(ContextMenuStrip contextMenu)
    {
      this.contextMenu = contextMenu;
    }
  }
}
