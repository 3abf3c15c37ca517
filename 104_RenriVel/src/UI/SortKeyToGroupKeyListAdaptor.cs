/*
 * Presents a list of SortKey values as a read-only list of group keys without copying them. It
 * reads Keys[0] of each entry, or Keys[1] when ignoreFirstSortKey is set. Count, indexing and
 * enumeration follow the inner list live, and every mutating member throws NotSupportedException.
 */
#nullable enable
using System;
using System.Collections.Generic;
using RenriVel.Storage.Views;

namespace RenriVel.UI;

internal class SortKeyToGroupKeyListAdaptor : IList<object>
{
	private readonly bool ignoreFirstSortKey;
	private readonly IList<SortKey> innerList;

	public SortKeyToGroupKeyListAdaptor(IList<SortKey> innerList, bool ignoreFirstSortKey = false)
	{
		this.ignoreFirstSortKey = ignoreFirstSortKey;
		this.innerList = innerList;
	}

	public object this[int index]
	{
		get
		{
			SortKey sortKey = this.innerList[index];
			// With ignoreFirstSortKey set, each SortKey needs at least two keys; e.g. keys (date,
			// sender) yield sender.
			return this.ignoreFirstSortKey ? sortKey.Keys[1] : sortKey.Keys[0];
		}
		set
		{
			// Since this implementation is readonly
			throw new NotSupportedException();
		}
	}

	public int Count
	{
		get
		{
			return this.innerList.Count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return true;
		}
	}

	public void Add(object item)
	{
		throw new NotSupportedException();
	}

	public void Clear()
	{
		throw new NotSupportedException();
	}

	public bool Contains(object item)
	{
		return this.IndexOf(item) >= 0;
	}

	public void CopyTo(object[] array, int arrayIndex)
	{
		if (array == null)
		{
			throw new ArgumentNullException();
		}

		if (arrayIndex < 0)
		{
			throw new ArgumentOutOfRangeException("arrayIndex");
		}

		// All Count items must fit from arrayIndex onward; e.g. 3 items at index 2 need an array
		// of length 5 or more.
		if (arrayIndex + this.Count > array.Length)
		{
			throw new ArgumentException();
		}

		for (int i = 0; i < this.Count; i++)
		{
			array[arrayIndex + i] = this[i];
		}
	}

	public IEnumerator<object> GetEnumerator()
	{
		foreach (SortKey sortKey in this.innerList)
		{
			yield return this.ignoreFirstSortKey ? sortKey.Keys[1] : sortKey.Keys[0];
		}
	}

	/// <summary>
	/// A linear search with object.Equals, so boxed keys of equal value match and null finds the
	/// first null key; Contains relies on it.
	/// </summary>
	public int IndexOf(object item)
	{
		for (int i = 0; i < this.Count; i++)
		{
			if (Equals(this[i], item))
			{
				return i;
			}
		}

		return -1;
	}

	public void Insert(int index, object item)
	{
		throw new NotSupportedException();
	}

	public bool Remove(object item)
	{
		throw new NotSupportedException();
	}

	public void RemoveAt(int index)
	{
		throw new NotSupportedException();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
}
