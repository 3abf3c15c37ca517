/*
 * Event data for adding a grid item: it holds the item to add, fixed at construction, and a
 * writable AddedItem that stays null until assigned.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
	public class DataGridAddingNewItemEventArgs : EventArgs
	{
		private object itemToAdd;
    private object addedItem;

		public object ItemToAdd
		{
			get { return itemToAdd; }
		}

    public object AddedItem
    {
      get { return addedItem; }
      set { addedItem = value; }
    }

		public DataGridAddingNewItemEventArgs(object itemToAdd)
		{
			this.itemToAdd = itemToAdd;
		}
	}
}
