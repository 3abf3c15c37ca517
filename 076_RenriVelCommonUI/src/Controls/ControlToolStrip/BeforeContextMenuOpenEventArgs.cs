/*
 * Carries the context menu about to open and the tool strip item it is for, with a settable Cancel
 * flag that an event handler can set.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip;

public class BeforeContextMenuOpenEventArgs : EventArgs
{
    private readonly ToolStripItem selectedItem;
    private readonly ContextMenuStrip contextMenu;

    public ToolStripItem SelectedItem => selectedItem;

    public ContextMenuStrip ContextMenu => contextMenu;

    public bool Cancel { get; set; }

    public BeforeContextMenuOpenEventArgs(ContextMenuStrip contextMenu, ToolStripItem selectedItem)
    {
        this.selectedItem = selectedItem;
        this.contextMenu = contextMenu;
    }
}
