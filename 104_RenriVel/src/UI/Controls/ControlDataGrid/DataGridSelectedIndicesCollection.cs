/*
 * Keeps a ControlDataGrid's selected row indices as a sorted list, which the binary searches in
 * IndexOf, Contains, Add and Remove rely on. Most changing calls repaint the owner grid and raise
 * CollectionChanged. BeginUpdate and EndUpdate nest through a counter: changes made inside a batch
 * only set a pending flag, and one event is raised when the counter returns to zero. ShiftIndices
 * moves the selection when rows are inserted or removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenriVel.Utils;
using RenriVel.Resources;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
	public class DataGridSelectedIndicesCollection : IList<Int32>
	{
		ControlDataGrid owner;
		List<Int32> selectedIndices;

		public DataGridSelectedIndicesCollection(ControlDataGrid controlDataGrid)
		{
			owner = controlDataGrid;
			selectedIndices = new List<Int32>();
		}

		#region IList<int> Members

		public Int32 IndexOf(Int32 item)
		{
			// BinarySearch returns a negative complement for a missing value, which Math.Max turns
			// into -1; e.g. [2,5,9] searched for 7 returns -3, giving -1.
			return Math.Max(selectedIndices.BinarySearch(item), -1);
		}

		public void Insert(Int32 index, Int32 item)
		{
			selectedIndices.Insert(index, item);
			changeCollection();
		}

		public void RemoveAt(Int32 index)
		{
			selectedIndices.RemoveAt(index);
			owner.Invalidate();
			changeCollection();
		}

		public Int32 this[Int32 index]
		{
			get
			{
				if (selectedIndices == null || index < 0 || index >= selectedIndices.Count)
				{
					throw new ArgumentOutOfRangeException("index", string.Format(RenriVel.Resources.UI.Controls_base.InvalidArgumentIndex0IsNotValid, index));
				}

				return selectedIndices[index];
			}
			set
			{
				// Selected indices cannot be replaced in place; callers must Remove and Add.
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Only indices above fromIndex move. Going forward they grow by shift; going back, an
		/// index that would fall below fromIndex is removed. E.g. fromIndex 3, shift 2: 4 is
		/// removed, 7 becomes 5. Neither the repaint nor the event is triggered here.
		/// </summary>
		internal void ShiftIndices(Int32 fromIndex, Int32 shift, bool forward)
		{
			List<Int32> removingSelections = new List<Int32>();
			for (Int32 i = 0; i < selectedIndices.Count; i++)
			{
				if (selectedIndices[i] > fromIndex)
				{
					if (forward)
					{
						selectedIndices[i] += shift;
					}
					else
					{
						if (selectedIndices[i] - shift < fromIndex)
						{
							removingSelections.Add(selectedIndices[i]);
						}
						else
						{
							selectedIndices[i] -= shift;
						}
					}
				}
			}

			// Removals are collected first and applied after the loop, because removing inside the
			// indexed loop would skip the next entry.
			foreach (Int32 removingSelection in removingSelections)
			{
				selectedIndices.Remove(removingSelection);
			}
		}

		#endregion // IList<Int32> Ilist inteface

		#region ICollection<Int32> members

		public void Add(Int32 item)
		{
			// A missing value's complement is its sorted insert position, e.g. [2,9] with 5 gives
			// ~1, so 5 is inserted at 1. A duplicate is not added but still triggers the repaint
			// and the event.
			Int32 index = selectedIndices.BinarySearch(item);
			if (index < 0)
			{
				index = ~index;
				selectedIndices.Insert(index, item);
			}
			owner.Invalidate();
			changeCollection();
		}

		public void AddRange(IList<Int32> items)
		{
			// Appending then sorting keeps the order, but duplicates in items are kept.
			selectedIndices.AddRange(items);
			selectedIndices.Sort();
			owner.Invalidate();
			changeCollection();
		}

		public void Clear()
		{
			selectedIndices.Clear();
			owner.Invalidate();
			changeCollection();
		}

		public bool Contains(Int32 searchIndex)
		{
			return selectedIndices.BinarySearch(searchIndex) >= 0;
		}

		public void CopyTo(Int32[] array, Int32 arrayIndex)
		{
			selectedIndices.CopyTo(array, arrayIndex);
		}

		public Int32 Count
		{
			get
			{
				return selectedIndices.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Remove(Int32 item)
		{
			Int32 index = selectedIndices.BinarySearch(item);
			if (index >= 0)
			{
				selectedIndices.RemoveAt(index);
				owner.Invalidate();
				changeCollection();
				return true;
			}
			return false;
		}

		public void CopyFrom(Int32[] array)
		{
			// Replaces the whole list without repainting the owner.
			selectedIndices = new List<Int32>(array);
			selectedIndices.Sort();
			changeCollection();
		}

		#endregion // ICollection<Int32> ICollection inteface

		#region IEnumerable<Int32> members

		public IEnumerator<Int32> GetEnumerator()
		{
			return selectedIndices.GetEnumerator();
		}

		#endregion // IEnumerable<Int32> IEnumerable inteface

		#region IEnumerable members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return selectedIndices.GetEnumerator();
		}

		#endregion // IEnumerable IEnumerable inteface

		#region Collection Change Event

		public event EventHandler<EventArgs> CollectionChanged;

		bool collectionChanged;
		Int32 updating;

		protected void changeCollection()
		{
			collectionChanged = true;
			processChanges();
		}

		protected void processChanges()
		{
			if (collectionChanged && updating == 0)
			{
				collectionChanged = false;
				OnCollectionChange(EventArgs.Empty);
			}
		}

		public void BeginUpdate()
		{
			updating++;
		}

		/// <summary>
		/// Each EndUpdate must pair with a BeginUpdate; a pending change is raised only when the
		/// counter is back at zero.
		/// </summary>
		public void EndUpdate()
		{
			updating--;
			processChanges();
		}

		public virtual void OnCollectionChange(EventArgs e)
		{
			if (CollectionChanged != null)
			{
				CollectionChanged(this, e);
			}
		}

		#endregion // Collection Change Event
	}
}
