/*
 * Carries the data for a menu update as public fields: the toolbar buttons, a file item and its
 * new-file button, a form, a native menu and a disposing flag.
 */
using AppKit;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.Common.UI.Forms
{
    public class MenuUpdateEventArgs : EventArgs
    {
        public IEnumerable<ControlToolStripButton> ToolStripButtons;
        public ToolStripItem FileItem;
        public ControlToolStripButton FileNewButton;
        public Form Form;
        public NSMenu Menu;
        public bool Disposing;
    }
}
