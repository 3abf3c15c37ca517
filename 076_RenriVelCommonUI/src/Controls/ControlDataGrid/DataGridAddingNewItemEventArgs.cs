using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// The handler gets the item that was already created and reports back the item that was
    /// actually added, or sets FailedToAdd.
    /// </summary>
    public class DataGridAddingNewItemEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="itemToAdd"></param>
        public DataGridAddingNewItemEventArgs(object itemToAdd)
        {
            // Passed through as given, null included.
            ItemToAdd = itemToAdd;
        }

        /// <summary>
        /// Sets / gets item to add that was already created.
        /// </summary>
        public object ItemToAdd
        {
            // Read-only to handlers; AddedItem is the value they write back.
            get;private set;
        }

        /// <summary>
        /// Sets / gets added item
        /// </summary>
        public object AddedItem { get; set; }

        /// <summary>
        /// Sets / gets whether the item failed to be added
        /// </summary>
        public bool FailedToAdd { get; set; }
    }
}
