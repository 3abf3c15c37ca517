/*
 * Lets a handler return an item through the settable Item, which is null until a handler assigns
 * it.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridNeedItemToAddEventArgs : EventArgs
    {
        private object item;
        public object Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

    }
}
