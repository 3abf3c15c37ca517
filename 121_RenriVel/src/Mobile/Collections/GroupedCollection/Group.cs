/*
 * Presents a contiguous slice of a shared IBindableList as its own list, so one flat list can be
 * shown as several named groups. Every read and write maps a group-relative index to Start plus
 * that index in the shared list. Start and Count are set from outside, and none of these methods
 * change them. CollectionChanged fires only when the owner calls RaiseCollectionChanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using RenriVel.Collections;

namespace RenriVel.Mobile.Collections.GroupedCollection;

public class Group<T> : IEnumerable<T>, IEnumerable, IList, ICollection, IList<T>, ICollection<T>, INotifyCollectionChanged where T : class
{
	public string Name { get; set; }
	public int Start { get; set; }
	public object GroupKey { get; }
	/// <summary>
	/// Shared with other groups over the same list; this group covers only the items from Start up
	/// to, but not including, Start + Count.
	/// </summary>
	internal IBindableList<T> bindableList;

	public event NotifyCollectionChangedEventHandler CollectionChanged;

	public Group(IBindableList<T> bindableList, object groupKey, int startIndex)
	{
		this.bindableList = bindableList;
		Start = startIndex;
		GroupKey = groupKey;
	}

	internal void RaiseCollectionChanged(NotifyCollectionChangedEventArgs e)
	{
		CollectionChanged?.Invoke(this, e);
	}

	public IEnumerator<T> GetEnumerator()
	{
		// Start + Count is re-read on every pass, so if the owner changes Count during enumeration
		// the loop follows the new value.
		for (int i = Start; i < Start + Count; i++)
		{
			yield return bindableList[i];
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	T IList<T>.this[int index]
	{
		get
		{
			return bindableList[Start + index];
		}
		set
		{
			bindableList[Start + index] = value;
		}
	}

	public object this[int index]
	{
		get
		{
			return bindableList[Start + index];
		}

		set
		{
			// Values that are not a T are dropped silently instead of throwing.
			var correctValue = value as T;

			if (correctValue != null)
			{
				bindableList[Start + index] = correctValue;
			}
		}
	}

	public bool IsFixedSize => false;

	public bool IsReadOnly => false;

	public int Count { get; set; }

	public bool IsSynchronized => false;

	public object SyncRoot => this;

	public int Add(object value)
	{
		var correctValue = value as T;

		if (correctValue != null)
		{
			Add(correctValue);
			// Returns the index in the shared list, not in the group: with Start 5 and Count 3
			// this gives 7.
			return Start + Count - 1;
		}

		return -1;
	}

	public void Add(T item)
	{
		// Inserts right after the group's last item, at shared index Start + Count.
		bindableList.Insert(Start + Count, item);
	}

	public void Clear()
	{
		// Count is captured once because each removal shifts the following items down, so removing
		// at Start repeatedly empties the slice: with Start 3 and Count 2, shared index 3 is
		// removed twice.
		int recordCount = Count;

		for (var i = 0; i < recordCount; ++i)
		{
			bindableList.RemoveAt(Start);
		}
	}

	public void Insert(int index, object value)
	{
		var correctValue = value as T;

		if (correctValue != null)
		{
			Insert(index, correctValue);
		}
	}

	public void Insert(int index, T item)
	{
		bindableList.Insert(Start + index, item);
	}

	public void Remove(object value)
	{
		var correctValue = value as T;

		if (correctValue != null)
		{
			Remove(correctValue);
		}
	}

	public bool Remove(T item)
	{
		// Delegates to the shared list as a whole, so the match is not limited to this group's
		// range.
		return bindableList.Remove(item);
	}

	public void RemoveAt(int index)
	{
		bindableList.RemoveAt(Start + index);
	}

	public int IndexOf(object value)
	{
		var correctValue = value as T;

		if (correctValue != null)
		{
			return IndexOf(correctValue);
		}

		return -1;
	}

	public int IndexOf(T item)
	{
		// Returns a group-relative index, found by comparing each slot with object.Equals.
		for (var i = 0; i < Count; ++i)
		{
			if (object.Equals(this[i], item))
			{
				return i;
			}
		}

		return -1;
	}

	public bool Contains(object value)
	{
		var correctValue = value as T;
		return (correctValue != null && Contains(correctValue));
	}

	public bool Contains(T item)
	{
		using (var enumerator = GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.Equals(item))
				{
					return true;
				}
			}
		}

		return false;
	}

	public void CopyTo(System.Array array, int index)
	{
		for (var i = 0; i < Count; ++i)
		{
			// Writes to index + i in the target, so the array needs room for Count items starting
			// at index.
			array.SetValue(this[i], index + i);
		}
	}

	public void CopyTo(T[] array, int arrayIndex)
	{
		for (var i = 0; i < Count; ++i)
		{
			array.SetValue(this[i], arrayIndex + i);
		}
	}
}
