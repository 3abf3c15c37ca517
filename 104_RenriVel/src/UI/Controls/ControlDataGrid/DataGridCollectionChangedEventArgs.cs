/*
 * Event data that hands a grid's collection to handlers as an IList reference, set once and then
 * only readable.
 */
using System;
using System.Collections;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
	public class DataGridCollectionChangedEventArgs : EventArgs
	{
		private IList collection;

		public IList Collection
		{
			get { return collection; }
		}

		public DataGridCollectionChangedEventArgs(IList collection)
		{
			this.collection = collection;
		}
	}
}
