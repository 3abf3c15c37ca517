/*
 * Event data for a value about to change in a grid cell, holding row index, column, bound object
 * and old value, all fixed by the constructor.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
	public class DataGridValueChangingEventArgs : EventArgs
	{
		private int rowIndex;
		private DataGridColumn column;
		private object boundObject;

		public int RowIndex
		{
			get { return rowIndex; }
		}

		public DataGridColumn Column
		{
			get { return column; }
		}

		public object BoundObject
		{
			get { return boundObject; }
		}

		/// <summary>
		/// Holds the value before the change; the new value is not part of this type.
		/// </summary>
		public object OldValue
		{
			get;
			private set;
		}

		public DataGridValueChangingEventArgs(int rowIndex, DataGridColumn column, object boundObject, object oldValue)
		{
			this.rowIndex = rowIndex;
			this.column = column;
			this.boundObject = boundObject;
			this.OldValue = oldValue;
		}
	}
}
