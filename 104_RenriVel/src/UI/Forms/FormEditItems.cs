/*
 * Provides a two-list editor in which the user moves items of type T between an available list and
 * a shown list, and reorders the shown list. Both lists are BindableList instances bound to two
 * data grids; buttons, double clicks and drag and drop all move items between them. A subclass
 * supplies the items, their text, their sort order, optional index limits for the shown list and
 * the save action. The limits are fetched into shared fields before each move and read again by
 * the drag over, drop and paint handlers. The shown grid also paints a marker line at the row
 * where a drag would insert.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Forms
{
	public abstract class FormEditItems<T> : FormEditItemsBase where T : class
	{
		/// <summary>
		/// Grid that started the current drag, so a drop handler can tell a move within one list
		/// from a move between lists.
		/// </summary>
		private ControlDataGrid? dragSource = null;

		/// <summary>
		/// Index limits for inserting into the shown list, filled by getDragBoundaries before each
		/// move; -1 means no limit on that side.
		/// </summary>
		private int dragBoundariesMaxIndex = 0;
		private int dragBoundariesMinIndex = 0;

		private readonly BindableList<T> itemsListAvailable = new BindableList<T>();
		private readonly BindableList<T> itemsListShow = new BindableList<T>();

		/// <summary>
		/// Row index where the drop marker is painted, or -1 for no marker; it equals RowCount when
		/// the marker sits below the last row.
		/// </summary>
		private int lastShowPaintIndex = -1;

		public IList<T> ItemsToShow { get => itemsListShow; }

		public IList<T> ItemsAvailable { get => itemsListAvailable; }

		protected abstract IEnumerable<T> getItems();

		protected abstract IEnumerable<T> getAvailableItems();

		protected abstract string getItemText(T? item);

		protected abstract void save();

		/// <summary>
		/// The shown grid gets the drag over, drag leave and after paint handlers that draw the
		/// insertion marker, while the available grid only accepts drops.
		/// </summary>
		public FormEditItems()
		{
			dataGridShowItems.SelectedIndicesChanged += dataGridShowItems_SelectedIndicesChanged;
			dataGridShowItems.CellDoubleClicked += dataGridShowItems_CellDoubleClicked;
			dataGridShowItems.CellNeedText += dataGridItems_CellNeedText;
			dataGridShowItems.AfterPaint += DataGridShowItems_AfterPaint;

			dataGridShowItems.ItemDrag += dataGrid_ItemDrag;

			dataGridShowItems.DragDrop += dataGridShowItems_DragDrop;
			dataGridShowItems.DragEnter += dataGrid_DragEnter;
			dataGridShowItems.DragOver += dataGridShowItems_DragOver;
			dataGridShowItems.DragLeave += dataGridShowItems_DragLeave;

			dataGridAvailableItems.CellDoubleClicked += dataGridAvailableItems_CellDoubleClicked;
			dataGridAvailableItems.CellNeedText += dataGridItems_CellNeedText;

			dataGridAvailableItems.ItemDrag += dataGrid_ItemDrag;
			dataGridAvailableItems.DragDrop += dataGridAvailableItems_DragDrop;
			dataGridAvailableItems.DragEnter += dataGrid_DragEnter;

			buttonDefault.Click += buttonDefault_Click;
			buttonAdd.Click += buttonAdd_Click;
			buttonRemove.Click += buttonRemove_Click;
			buttonDown.Click += buttonMoveDown_Click;
			buttonUp.Click += buttonMoveUp_Click;
			buttonOk.Click += btOk_Click;
		}

		/// <summary>
		/// refreshInternal runs first so a subclass can prepare its state before getItems and
		/// getAvailableItems are read. Only the available list is sorted; the shown list keeps the
		/// order that getItems returns.
		/// </summary>
		protected void refresh(bool defaults)
		{
			refreshInternal(defaults);

			dataGridAvailableItems.BeginUpdate();
			dataGridShowItems.BeginUpdate();

			itemsListAvailable.Clear();
			itemsListShow.Clear();

			foreach (T itemToShow in getItems())
			{
				itemsListShow.Add(itemToShow);
			}

			foreach (T availableItem in getAvailableItems())
			{
				itemsListAvailable.Add(availableItem);
			}

			itemsListAvailable.Sort(getComparer());

			dataGridAvailableItems.SetDataSource(itemsListAvailable, null);
			dataGridShowItems.SetDataSource(itemsListShow, null);

			dataGridAvailableItems.EndUpdate();
			dataGridShowItems.EndUpdate();

			buttonOk.Enabled = itemsListShow.Count > 0;
		}

		/// <summary>
		/// The default comparer returns -1 for every pair.
		/// </summary>
		protected virtual IComparer<T> getComparer()
		{
			return new DummyComparer();
		}

		protected virtual void refreshInternal(bool defaults)
		{
		}

		/// <summary>
		/// The default sets both limits to -1, so an item may go anywhere in the shown list.
		/// </summary>
		protected virtual void getDragBoundaries(List<T> items, out int minIndex, out int maxIndex)
		{
			minIndex = -1;
			maxIndex = -1;
		}

		private void buttonDefault_Click(object sender, System.EventArgs e)
		{
			refresh(true);
		}

		/// <summary>
		/// The row just above the selected block is taken out and put back directly below it. With
		/// A B C D and C D selected, currentIndex is 2: removing B gives A C D, and inserting at
		/// 2+2-1=3 gives A C D B. The up and down buttons are only enabled for a run of consecutive
		/// rows.
		/// </summary>
		private void buttonMoveUp_Click(object sender, EventArgs e)
		{
			if (dataGridShowItems.SelectedItemsCount >= 1)
			{
				var items = new List<T>();

				foreach (T item in dataGridShowItems.SelectedItems)
				{
					items.Add(item);
				}

				// check we have something to move
				if (items.Count > 0)
				{
					getDragBoundaries(items, out dragBoundariesMinIndex, out dragBoundariesMaxIndex);

					int currentIndex = itemsListShow.IndexOf(items[0]);
					if (currentIndex > 0)
					{
						// in case of some restriction, we want to see at least some valid index is within the boundaries
						if ((dragBoundariesMinIndex == -1 || currentIndex > dragBoundariesMinIndex))
						{
							var itemToMove = itemsListShow[currentIndex - 1];
							itemsListShow.RemoveAt(currentIndex - 1);

							itemsListShow.Insert(currentIndex + items.Count - 1, itemToMove);
							dataGridShowItems.EnsureVisible();
						}
					}
				}
			}
		}

		/// <summary>
		/// The row just below the selected block is taken out and put back at the block's first
		/// index. With A B C D and A B selected, currentIndex is 1: removing C gives A B D, and
		/// inserting at 1-2+1=0 gives C A B D.
		/// </summary>
		private void buttonMoveDown_Click(object sender, EventArgs e)
		{
			if (dataGridShowItems.SelectedItemsCount >= 1)
			{
				var items = new List<T>();

				foreach (T item in dataGridShowItems.SelectedItems)
				{
					items.Add(item);
				}

				// check we have something to move
				if (items.Count > 0)
				{
					getDragBoundaries(items, out dragBoundariesMinIndex, out dragBoundariesMaxIndex);

					int currentIndex = itemsListShow.IndexOf(items[items.Count - 1]);
					if (currentIndex < (itemsListShow.Count - 1))
					{
						// in case of some restriction, we want to see at least some valid index is within the boundaries
						if ((dragBoundariesMaxIndex == -1 || currentIndex < dragBoundariesMaxIndex - 1))
						{
							var itemToMove = itemsListShow[currentIndex + 1];
							itemsListShow.RemoveAt(currentIndex + 1);

							itemsListShow.Insert(currentIndex - items.Count + 1, itemToMove);
							dataGridShowItems.EnsureVisible();
						}
					}
				}
			}
		}

		private void btOk_Click(object sender, EventArgs e)
		{
			save();
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			if (dataGridAvailableItems.SelectedItemsCount >= 1)
			{
				var items = new List<T>();

				foreach (T item in dataGridAvailableItems.SelectedItems)
				{
					items.Add(item);
				}

				dataGridAvailableItems.BeginUpdate();
				dataGridShowItems.BeginUpdate();

				getDragBoundaries(items, out dragBoundariesMinIndex, out dragBoundariesMaxIndex);

				// New items go to the end of the shown list, clamped into the limits. With 5 items
				// shown and a maximum of 3, insertion starts at index 3 and the items follow one
				// after another.
				int index = itemsListShow.Count;

				if (dragBoundariesMinIndex >= 0)
				{
					index = Math.Max(index, dragBoundariesMinIndex);
				}

				if (dragBoundariesMaxIndex >= 0)
				{
					index = Math.Min(index, dragBoundariesMaxIndex);
				}

				for (int i = 0; i < items.Count; i++)
				{
					T itemToAdd = items[i];

					itemsListAvailable.Remove(itemToAdd);
					itemsListShow.Insert(index + i, itemToAdd);
				}

				dataGridShowItems.EndUpdate();
				dataGridAvailableItems.EndUpdate();

				// The OK button tracks MinimumItemsCount here, while refresh only checks for a
				// non-empty list.
				buttonOk.Enabled = itemsListShow.Count >= MinimumItemsCount;
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			if (dataGridShowItems.SelectedItemsCount >= 1)
			{
				var items = new List<T>();

				foreach (T item in dataGridShowItems.SelectedItems)
				{
					items.Add(item);
				}

				dataGridAvailableItems.BeginUpdate();
				dataGridShowItems.BeginUpdate();

				foreach (T item in items)
				{
					itemsListShow.Remove(item);
					itemsListAvailable.Add(item);
				}

				// Returned items are re-sorted so the available list stays in the comparer's
				// order.
				itemsListAvailable.Sort(getComparer());

				dataGridShowItems.EndUpdate();
				dataGridAvailableItems.EndUpdate();

				buttonOk.Enabled = itemsListShow.Count >= MinimumItemsCount;
			}
		}

		/// <summary>
		/// Uses the same end-of-list-then-clamp placement as the Add button, for one item.
		/// </summary>
		private void dataGridAvailableItems_CellDoubleClicked(object? sender, DataGridCellClickedEventArgs e)
		{
			if (e.BoundObject is T item)
			{
				itemsListAvailable.Remove(item);

				getDragBoundaries(new List<T> { item }, out dragBoundariesMinIndex, out dragBoundariesMaxIndex);

				int index = itemsListShow.Count;

				if (dragBoundariesMinIndex >= 0)
				{
					index = Math.Max(index, dragBoundariesMinIndex);
				}

				if (dragBoundariesMaxIndex >= 0)
				{
					index = Math.Min(index, dragBoundariesMaxIndex);
				}

				itemsListShow.Insert(index, item);

				buttonOk.Enabled = itemsListShow.Count >= MinimumItemsCount;
			}
		}

		private void dataGridShowItems_CellDoubleClicked(object? sender, DataGridCellClickedEventArgs e)
		{
			if (e.BoundObject is T item)
			{
				itemsListShow.Remove(item);

				dataGridAvailableItems.BeginUpdate();
				itemsListAvailable.Add(item);
				itemsListAvailable.Sort(getComparer());
				dataGridAvailableItems.EndUpdate();

				buttonOk.Enabled = itemsListShow.Count >= MinimumItemsCount;
			}
		}

		/// <summary>
		/// Only a List&lt;T&gt; payload, as built by dataGrid_ItemDrag, gets a drop effect;
		/// dataGridShowItems_DragOver checks this effect before it draws the marker.
		/// </summary>
		private void dataGrid_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetData(typeof(List<T>)) is List<T>)
			{
				e.Effect = e.AllowedEffect;
			}
		}

		/// <summary>
		/// The payload is a fresh List&lt;T&gt; of the selected items, and it is the format that
		/// DragEnter and the drop handlers read back. Limits are fetched once here and used for the
		/// whole drag.
		/// </summary>
		private void dataGrid_ItemDrag(object? sender, DataGridItemDragEventArgs e)
		{
			// set local var for validity check in handling
			dragSource = (ControlDataGrid)sender!;

			var data = new List<T>();

			foreach (T item in dragSource.SelectedItems)
			{
				data.Add(item);
			}

			lastShowPaintIndex = -1;

			// determine boundaries
			getDragBoundaries(data, out dragBoundariesMinIndex, out dragBoundariesMaxIndex);

			// start the drag & drop operation
			((Control)sender!).DoDragDrop(data, DragDropEffects.Move);
		}

		private void dataGridAvailableItems_DragDrop(object? sender, DragEventArgs e)
		{
			// A drop from the available grid onto itself is ignored.
			if (dataGridAvailableItems == dragSource)
			{
				return;
			}

			dataGridAvailableItems.BeginUpdate();

			var data = (List<T>)e.Data.GetData(typeof(List<T>)).EnsureNotNull();

			var selectItems = new List<object>();
			for (int i = 0; i < data!.Count; i++)
			{
				T item = data![i];

				selectItems.Add(item);

				itemsListShow.Remove(item);
				itemsListAvailable.Add(item);

				// Sorting and selecting wait until the last item, so the dropped items end up
				// selected and the last one focused after the single sort.
				if (i == data.Count - 1)
				{
					itemsListAvailable.Sort(getComparer());
					dataGridAvailableItems.SelectedItems = selectItems;
					dataGridAvailableItems.FocusedItem = item;
				}
			}

			dataGridAvailableItems.EndUpdate();
		}

		private void dataGridShowItems_DragDrop(object? sender, DragEventArgs e)
		{
			// which row is the data to be inserted into
			int insertIndex = dataGridShowItems.GetRow(dataGridShowItems.PointToClient(new Point(e.X, e.Y)));

			if (dragBoundariesMaxIndex >= 0)
			{
				insertIndex = insertIndex == -1 ? dragBoundariesMaxIndex : Math.Min(insertIndex, dragBoundariesMaxIndex);
			}
			if (dragBoundariesMinIndex >= 0 && insertIndex != -1)
			{
				insertIndex = Math.Max(insertIndex, dragBoundariesMinIndex);
			}

			// get the data from the eventargs
			var data = (List<T>)e.Data.GetData(typeof(List<T>)).EnsureNotNull();

			var selectItems = new List<object>();
			for (int i = 0; i < data!.Count; i++)
			{
				T item = data![i];

				selectItems.Add(item);

				// When an item moves within the shown list from above the target row, removing it
				// shifts the target up by one. Dragging A from 0 onto row 3 of A B C D leaves B C
				// D, and inserting at 3-1=2 gives B C A D.
				bool sameDataGrid = false;
				if (dataGridShowItems == dragSource)
				{
					sameDataGrid = itemsListShow.IndexOf(item) < insertIndex;
					itemsListShow.Remove(item);
				}
				else
				{
					itemsListAvailable.Remove(item);
				}

				if (insertIndex == -1)
				{
					itemsListShow.Add(item);
				}
				else
				{
					itemsListShow.Insert(insertIndex + i + (sameDataGrid ? -1 : 0), item);
				}

				if (i == data.Count - 1)
				{
					dataGridShowItems.SelectedItems = selectItems;
					dataGridShowItems.FocusedItem = item;
				}
			}

			// Clears the marker once the drop has been applied.
			lastShowPaintIndex = -1;
		}

		private void dataGridShowItems_DragLeave(object? sender, EventArgs e)
		{
			lastShowPaintIndex = -1;
			dataGridShowItems.Invalidate();
		}

		/// <summary>
		/// The marker index is the row under the cursor, or 0 above the grid and RowCount below its
		/// rows, clamped into the limits. The grid is only repainted when this index changes.
		/// </summary>
		private void dataGridShowItems_DragOver(object? sender, DragEventArgs e)
		{
			if (e.Effect == e.AllowedEffect)
			{
				Point point = dataGridShowItems.PointToClient(new Point(e.X, e.Y));

				int currentShowPaintIndex = dataGridShowItems.GetRow(point);

				if (currentShowPaintIndex == -1)
				{
					currentShowPaintIndex = point.Y < 0 ? 0 : dataGridShowItems.RowCount;
				}

				if (dragBoundariesMinIndex >= 0)
				{
					currentShowPaintIndex = Math.Max(currentShowPaintIndex, dragBoundariesMinIndex);
				}

				if (dragBoundariesMaxIndex >= 0)
				{
					currentShowPaintIndex = Math.Min(currentShowPaintIndex, dragBoundariesMaxIndex);
				}

				if (lastShowPaintIndex != currentShowPaintIndex)
				{
					lastShowPaintIndex = currentShowPaintIndex;
					dataGridShowItems.Invalidate();
				}
			}
		}

		private void DataGridShowItems_AfterPaint(object? sender, PaintEventArgs e)
		{
			if (lastShowPaintIndex >= 0)
			{
				int height;

				// At RowCount the marker goes on the bottom edge of the last row; otherwise it
				// goes on the top edge of the target row.
				if (lastShowPaintIndex == dataGridShowItems.RowCount)
				{
					Rectangle boundaries = dataGridShowItems.GetRowBoundaries(lastShowPaintIndex - 1);
					height = boundaries.Bottom - 1;
				}
				else
				{
					Rectangle boundaries = dataGridShowItems.GetRowBoundaries(lastShowPaintIndex);
					height = boundaries.Y;
				}

				if (height >= 0)
				{
					var lastSmoothingMode = e.Graphics.SmoothingMode;
					e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

					// The line is two pixels scaled to the form and the circle is three line
					// widths across. If Scale returns 2, the circle is 6 wide and the line starts
					// at x=9.
					int lineWidth = ScaleUtils.Scale(this, 2);
					int markerWidth = lineWidth * 3;

					// make the mark from top down when mouse on top of the list
					if (height == 0)
					{
						height += markerWidth - 1;
					}

					using var arrow = new Pen(ForeColor, lineWidth);
					e.Graphics.DrawLine(arrow, markerWidth + markerWidth / 2, height - lineWidth / 2 - 0.5f, DisplayRectangle.Right, height - lineWidth / 2 - 0.5f);
					e.Graphics.DrawEllipse(arrow, new RectangleF(markerWidth / 2, height - markerWidth / 2 - lineWidth / 2 - 0.5f, markerWidth, markerWidth));

					e.Graphics.SmoothingMode = lastSmoothingMode;
				}
			}
		}

		/// <summary>
		/// Reads the selected rows in the order they are listed. Rows 2,3,4 enable the up and down
		/// buttons, rows 2,4 disable them, and an empty selection disables them too.
		/// </summary>
		private void dataGridShowItems_SelectedIndicesChanged(object? sender, EventArgs e)
		{
			// only consecutive listed indices can be moved
			// since this is result of a mouse click selection this will stop only one item from walking the list ...

			int index = -1;
			bool consecutive = true;

			foreach (int row in dataGridShowItems.SelectedIndices)
			{
				if (row != -1)
				{
					if (index == -1)
					{
						index = row;
					}
					else if (index == row - 1)
					{
						index = row;
					}
					else
					{
						consecutive = false;
						break;
					}
				}
			}

			buttonUp.Enabled = buttonDown.Enabled = (index != -1 && consecutive);
		}

		/// <summary>
		/// Both grids share this handler, and a bound object that is not a T reaches getItemText as
		/// null.
		/// </summary>
		private void dataGridItems_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
		{
			e.Value = getItemText(e.BoundObject as T);
		}

		private class DummyComparer : IComparer<T>
		{
			public int Compare(T? x, T? y)
			{
				return -1;
			}
		}
	}
}
