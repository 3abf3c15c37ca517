/*
 * Wraps a collection or set owned by a parent item so that each change is reported to that item.
 * Every mutating method calls BeginUpdate, changes the inner collection, calls UpdateField with
 * the stored field name, and then calls EndUpdate, in that order. The set wrapper also locks on
 * the inner set object for every read and write, so that object is the shared monitor. The parent
 * calls happen outside that lock. When the inner set is itself an ISynchronizedSet, bulk reads,
 * copies and iteration are handed to it.
 */
namespace RenriVel.Storage.Application;

using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Collections;
using RenriVel.Storage;

/// <summary>
/// Collection wrapper with no locking of its own. Reads go straight to the inner collection, and
/// changes are bracketed by the parent's update calls.
/// </summary>
public sealed class DependentImmutableValueCollection<TDependentItem>
	: ICollection<TDependentItem>
	where TDependentItem : class
{
	private readonly IInternalUpdatableItem parentItem;
	/// <summary>
	/// Name passed to UpdateField on the parent after each change, identifying which of the
	/// parent's fields this collection backs.
	/// </summary>
	private readonly string fieldName;
	private readonly ICollection<TDependentItem> collection;


	public DependentImmutableValueCollection(
		IInternalUpdatableItem parentItem,
		string fieldName,
		ICollection<TDependentItem> collection)
	{
		this.parentItem = parentItem;
		this.fieldName = fieldName;
		this.collection = collection;
	}

	public void Add(TDependentItem item)
	{
		// The parent is put into update mode before the change, so UpdateField and EndUpdate see
		// the collection already modified.
		this.parentItem.BeginUpdate();
		this.collection.Add(item);
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();
	}

	public void Clear()
	{
		this.parentItem.BeginUpdate();
		this.collection.Clear();
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();
	}

	public bool Contains(TDependentItem item) => this.collection.Contains(item);

	/// <summary>
	/// Writes items one after another from arrayIndex with no bounds check. An array too short for
	/// Count items makes the indexer throw partway through the copy.
	/// </summary>
	public void CopyTo(TDependentItem[] array, int arrayIndex)
	{
		foreach (TDependentItem item in this)
		{
			array[arrayIndex++] = item;
		}
	}

	public int Count => this.collection.Count;

	public bool IsReadOnly => this.collection.IsReadOnly;

	/// <returns><see langword="true" /> if <paramref name="item"/> was successfully removed from the <see cref="ICollection{T}" />; otherwise, <see langword="false" />. This method also returns <see langword="false" /> if <paramref name="item"/> is not found in the collection</returns>
	public bool Remove(TDependentItem item)
	{
		this.parentItem.BeginUpdate();
		bool result = this.collection.Remove(item);
		// UpdateField runs whether or not the item was found, so a miss is still reported as a
		// field change.
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();

		return result;
	}

	public IEnumerator<TDependentItem> GetEnumerator() => this.collection.GetEnumerator();

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
}

public sealed class DependentImmutableValueSet<TDependentItem>
	: ISynchronizedSet<TDependentItem>
	where TDependentItem : class
{
	private readonly IInternalUpdatableItem parentItem;
	private readonly string fieldName;
	private readonly ISet<TDependentItem> set;
	/// <summary>
	/// Cached result of casting the inner set to ISynchronizedSet, or null when the set does not
	/// implement it. Methods below branch on it instead of repeating the type test.
	/// </summary>
	private readonly ISynchronizedSet<TDependentItem>? syncedSet;


	public DependentImmutableValueSet(
		IInternalUpdatableItem parentItem,
		string fieldName,
		ISet<TDependentItem> set)
	{
		this.parentItem = parentItem;
		this.fieldName = fieldName;
		this.set = set;
		this.syncedSet = set as ISynchronizedSet<TDependentItem>;
	}

	void ICollection<TDependentItem>.Add(TDependentItem item) => this.Add(item);

	public void Clear()
	{
		// A quick check under the lock returns early for an empty set, so the parent is not put
		// into update mode at all.
		lock (this.set)
		{
			if (this.set.Count == 0)
			{
				return;
			}
		}

		bool cleared = false;
		this.parentItem.BeginUpdate();

		// The count is checked again because another thread may have emptied the set between the
		// first lock and this one. UpdateField is only reported when this call actually removed
		// items, but EndUpdate always pairs with BeginUpdate.
		lock (this.set)
		{
			if (this.set.Count > 0)
			{
				cleared = true;
				this.set.Clear();
			}
		}

		if(cleared)
		{
			this.parentItem.UpdateField(this.fieldName);
		}
		this.parentItem.EndUpdate();
	}

	public bool Contains(TDependentItem item)
	{
		lock (this.set)
		{
			return this.set.Contains(item);
		}
	}

	public void CopyTo(TDependentItem[] array, int arrayIndex)
	{
		lock (this.set)
		{
			foreach (var item in this.set)
			{
				array[arrayIndex++] = item;
			}
		}
	}

	public IEqualityComparer<TDependentItem>? Comparer
	{
		get
		{
			lock (this.set)
			{
				// Only ISynchronizedSet and HashSet expose a comparer here, and any other ISet
				// gives null.
				return this.set is ISynchronizedSet<TDependentItem> syncedSet ? syncedSet.Comparer
					: this.set is HashSet<TDependentItem> hashSet ? hashSet.Comparer
					: null;
			}
		}
	}

	/// <inheritdoc cref="ICollection{T}.Count"/>
	/// <value>The number of items in the <see cref="ICollection{T}" />.</value>
	public int Count
	{
		get
		{
			lock (this.set)
			{
				return this.set.Count;
			}
		}
	}

	/// <inheritdoc cref="ICollection{T}.IsReadOnly" />
	/// <value><see langword="true" /> if the <see cref="ICollection{T}" /> is read-only; otherwise, <see langword="false" />.</value>
	public bool IsReadOnly
	{
		get
		{
			lock (this.set)
			{
				return this.set.IsReadOnly;
			}
		}
	}

	/// <returns><see langword="true" /> if <paramref name="item"/> was successfully removed from the <see cref="ICollection{T}" />; otherwise, <see langword="false" />. This method also returns <see langword="false" /> if <paramref name="item"/> is not found in the collection</returns>
	public bool Remove(TDependentItem item)
	{
		this.parentItem.BeginUpdate();
		bool result;
		lock (this.set)
		{
			result = this.set.Remove(item);
		}
		// As with Add, the field is reported even when the set was unchanged, e.g. removing an
		// item that is not present.
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();

		return result;
	}

	/// <inheritdoc cref="ISet{T}.Add(T)"/>
	public bool Add(TDependentItem item)
	{
		this.parentItem.BeginUpdate();
		bool result;
		lock (this.set)
		{
			result = this.set.Add(item);
		}
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();

		return result;
	}

	/// <inheritdoc cref="ISet{T}.ExceptWith(IEnumerable {T})"/>
	public void ExceptWith(IEnumerable<TDependentItem> other)
	{
		this.parentItem.BeginUpdate();
		lock (this.set)
		{
			this.set.ExceptWith(other);
		}
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();
	}

	/// <inheritdoc cref="ISet{T}.IntersectWith(IEnumerable {T})"/>
	public void IntersectWith(IEnumerable<TDependentItem> other)
	{
		this.parentItem.BeginUpdate();
		lock (this.set)
		{
			this.set.IntersectWith(other);
		}
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();
	}

	/// <inheritdoc cref="ISet{T}.IsProperSubsetOf(IEnumerable {T})"/>
	public bool IsProperSubsetOf(IEnumerable<TDependentItem> other)
	{
		lock (this.set)
		{
			return this.set.IsProperSubsetOf(other);
		}
	}

	/// <inheritdoc cref="ISet{T}.IsProperSupersetOf(IEnumerable {T})"/>
	public bool IsProperSupersetOf(IEnumerable<TDependentItem> other)
	{
		lock (this.set)
		{
			return this.set.IsProperSupersetOf(other);
		}
	}

	/// <inheritdoc cref="ISet{T}.IsSubsetOf(IEnumerable {T})"/>
	public bool IsSubsetOf(IEnumerable<TDependentItem> other)
	{
		lock (this.set)
		{
			return this.set.IsSubsetOf(other);
		}
	}

	/// <inheritdoc cref="ISet{T}.IsSupersetOf(IEnumerable {T})"/>
	public bool IsSupersetOf(IEnumerable<TDependentItem> other)
	{
		lock (this.set)
		{
			return this.set.IsSupersetOf(other);
		}
	}

	/// <inheritdoc cref="ISet{T}.Overlaps(IEnumerable {T})"/>
	public bool Overlaps(IEnumerable<TDependentItem> other)
	{
		lock (this.set)
		{
			return this.set.Overlaps(other);
		}
	}

	/// <inheritdoc cref="ISet{T}.SetEquals(IEnumerable {T})"/>
	public bool SetEquals(IEnumerable<TDependentItem> other)
	{
		lock (this.set)
		{
			// For another wrapper, both inner sets are locked (this one first) so neither can
			// change during the comparison.
			if (other is DependentImmutableValueSet<TDependentItem> dependentOtherSet)
			{
				lock (dependentOtherSet.set)
				{
					return this.set.SetEquals(dependentOtherSet.set);
				}
			}
			else if (other is ISynchronizedSet<TDependentItem> synchronizedOtherSet)
			{
				// Equal counts plus every element of the other set being found here decides
				// equality. For example, {a,b} against {a,c}: the counts are 2 and 2, c is not
				// contained, so the result is false. An empty pair returns true without iterating.
				if (this.set.Count != synchronizedOtherSet.Count)
				{
					return false;
				}

				if (this.set.Count == 0)
				{
					return true;
				}

				bool result = true;

				// The loop does not stop at the first miss. It visits every element and only
				// clears the flag.
				synchronizedOtherSet.ForEach(v =>
				{
					if (!this.set.Contains(v))
					{
						result = false;
					}
				});

				return result;
			}
			else
			{
				return this.set.SetEquals(other);
			}
		}
	}

	/// <inheritdoc cref="ISet{T}.SymmetricExceptWith(IEnumerable {T})"/>
	public void SymmetricExceptWith(IEnumerable<TDependentItem> other)
	{
		this.parentItem.BeginUpdate();
		lock (this.set)
		{
			this.set.SymmetricExceptWith(other);
		}
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();
	}

	/// <inheritdoc cref="ISet{T}.UnionWith(IEnumerable {T})"/>
	public void UnionWith(IEnumerable<TDependentItem> other)
	{
		this.parentItem.BeginUpdate();
		lock (this.set)
		{
			// A synchronized source is read through its own ForEach, adding one item at a time,
			// instead of being enumerated directly.
			if (other is ISynchronizedSet<TDependentItem> synchronizedOtherSet)
			{
				synchronizedOtherSet.ForEach(otherItem =>
				{
					this.set.Add(otherItem);
				});
			}
			else
			{
				this.set.UnionWith(other);
			}
		}
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();
	}

	public IEnumerator<TDependentItem> GetEnumerator()
	{
		lock (this.set)
		{
			if (this.set.Count == 0)
			{
				// An empty set hands back a shared empty enumerator instead of copying.
				return Enumerable.Empty<TDependentItem>().GetEnumerator();
			}
			else if (this.syncedSet is not null)
			{
				return this.syncedSet.GetEnumerator();
			}
			else
			{
				// Without a synchronized set, a copy made under the lock is enumerated, so later
				// changes to the set do not affect a caller who iterates after the lock is
				// released.
				return ((IEnumerable<TDependentItem>)this.set.ToArray()).GetEnumerator();
			}
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

	public HashSet<TDependentItem> ToHashSet(IEqualityComparer<TDependentItem> comparer)
	{
		// The field is read into a local once, and the same object is locked and queried.
		var set = this.set;

		lock (set)
		{
			return this.syncedSet is not null
				? this.syncedSet.ToHashSet(comparer)
				: set.ToHashSet(comparer);
		}
	}

	public TDependentItem[] ToArray()
	{
		var set = this.set;
		lock (set)
		{
			return this.syncedSet is not null
				? this.syncedSet.ToArray()
				: set.ToArray();
		}
	}

	public List<TDependentItem> ToList()
	{
		var set = this.set;
		lock (set)
		{
			return this.syncedSet is not null
				? this.syncedSet.ToList()
				: set.ToList();
		}
	}

	public List<U> ToList<U>(Func<TDependentItem, U> select)
	{
		var set = this.set;
		lock (set)
		{
			return this.syncedSet is not null
				? this.syncedSet.ToList(select)
				: set.Select(select).ToList();
		}
	}

	/// <inheritdoc cref="ISynchronizedSet{T}.ForEach(Action{T})" />
	/// <param name="action">Action to call with every element of the collection. Value parameter of the action is immutable.</param>
	public void ForEach(Action<TDependentItem> action)
	{
		var set = this.set;
		// The action runs while the lock is held, so other threads touching this set wait until
		// every item has been visited.
		lock (set)
		{
			if (this.syncedSet is not null)
			{
				this.syncedSet.ForEach(action);
			}
			else
			{
				foreach (var item in set)
				{
					action(item);
				}
			}
		}
	}

	public void ReplaceWith(IEnumerable<TDependentItem> other)
	{
		this.parentItem.BeginUpdate();
		// Clearing and refilling happen under one lock, so other readers that take the lock never
		// see the empty in-between state. The parent gets a single UpdateField for the whole
		// replacement.
		lock (this.set)
		{
			this.set.Clear();

			if (other is ISynchronizedSet<TDependentItem> synchronizedOtherSet)
			{
				synchronizedOtherSet.ForEach(otherItem =>
				{
					this.set.Add(otherItem);
				});
			}
			else
			{
				this.set.UnionWith(other);
			}
		}
		this.parentItem.UpdateField(this.fieldName);
		this.parentItem.EndUpdate();
	}

	/// <inheritdoc cref="System.Linq.Enumerable.All{T}(IEnumerable {T}, Func {T, bool})"/>
	public bool All(Func<TDependentItem, bool> predicate)
	{
		lock (this.set)
		{
			return this.syncedSet is not null
				? this.syncedSet.All(predicate)
				: this.set.All(predicate);
		}
	}

	/// <inheritdoc cref="System.Linq.Enumerable.Contains{T}(IEnumerable {T}, T, IEqualityComparer{T})"/>
	public bool Contains(TDependentItem item, IEqualityComparer<TDependentItem> comparer)
	{
		lock (this.set)
		{
			// Membership is tested with the given comparer through LINQ instead of the set's own
			// comparer.
			return this.set.Contains(item, comparer);
		}
	}
}
