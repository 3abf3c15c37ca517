/*
 * Gives handlers the dragged item and the mouse button behind the drag, both fixed at construction
 * and read-only afterwards.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridItemDragEventArgs : EventArgs
    {
        private MouseButtons button;
        public MouseButtons Button
        {
            get
            {
                return button;
            }
        }

        private object item;
        public object Item
        {
            get
            {
                return item;
            }
        }

        /// <summary>
        /// The item is stored as given, null included.
        /// </summary>
        public DataGridItemDragEventArgs(MouseButtons button, object item)
        {
            this.button = button;
            this.item = item;
        }
    }
}
