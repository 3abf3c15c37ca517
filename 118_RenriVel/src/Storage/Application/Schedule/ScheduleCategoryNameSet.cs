/*
 * Presents an item's category names as a lock-guarded string set. Reads use the item's own
 * DataObject.CategoryNames; when DataObject is null they fall back to the CategoryNames of the
 * item's parentItem, cast to Item, and when that is null too they return an empty or default
 * answer. Every mutator except ReplaceWith writes only to DataObject.CategoryNames and wraps the
 * change as BeginUpdate, a locked edit, UpdateField("categoryNames") and then EndUpdate on the
 * item. System.Threading.Lock is reentrant, so Clear and ReplaceWith can call Count, Clear and
 * UnionWith while already holding it.
 */
namespace RenriVel.Storage.Application.Schedule;

public class ScheduleCategoryNameSet<TItem>(TItem parentItem) : RenriVel.Collections.ISynchronizedSet<string>
	where TItem : ScheduleItem<TItem>, IItemCreation<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>, ICategorizableItem, new ()
{
	private readonly System.Threading.Lock _lock = new ();
	private readonly TItem parentItem = parentItem;

	public System.Collections.Generic.IEqualityComparer<string>? Comparer {
		get {
			using var scope = _lock.EnterScope ();
			// No own data object: report the comparer of the parent item's shared category set, or
			// null when there is no parent.
			if (this.parentItem.DataObject == null)
				return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames.Comparer;
			// A comparer is only known for a concrete HashSet; any other ISet kind yields null.
			if (this.parentItem.DataObject.CategoryNames is System.Collections.Generic.HashSet<string> set)
				return set.Comparer;
			return null;
		}
	}
	public int Count {
		get {
			using var scope = _lock.EnterScope ();
			if (this.parentItem.DataObject == null) {
				var parent = (Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem;
				// Without an own data object the count is the parent's, and 0 when there is no
				// parent.
				return parent == null ? 0 : parent.CategoryNames.Count;
			}
			return this.parentItem.DataObject.CategoryNames.Count;
		}
	}

	public System.Collections.Generic.IEnumerator<string> GetEnumerator ()
	{
		using var _ = _lock.EnterScope ();
		// The lock covers only obtaining the enumerator; enumeration itself runs after the lock is
		// released.
		return GetSet ()?.GetEnumerator () ?? Enumerable.Empty<string>().GetEnumerator ();
	}

	public bool Remove (string item)
	{
		// BeginUpdate is called before taking the lock, so the item's update bracket is not made
		// while holding this set's lock.
		this.parentItem.BeginUpdate ();
		bool returnValue;
		using (var scope = _lock.EnterScope ()) {
			// Mutators require DataObject to be set; unlike reads they have no parent fallback.
			returnValue = this.parentItem.DataObject!.CategoryNames.Remove (item);
		}
		// The field is flagged as updated even when Remove returned false and nothing changed.
		this.parentItem.UpdateField ("categoryNames");
		this.parentItem.EndUpdate ();
		return returnValue;
	}
	public bool Add (string item)
	{
		this.parentItem.BeginUpdate ();
		bool returnValue;
		using (var scope = _lock.EnterScope ()) {
			returnValue = this.parentItem.DataObject!.CategoryNames.Add (item);
		}
		this.parentItem.UpdateField ("categoryNames");
		this.parentItem.EndUpdate ();
		return returnValue;
	}
	void System.Collections.Generic.ICollection<string>.Add (string item)
	{
		// The ICollection form discards the bool telling whether the name was new.
		Add (item);
	}
	public void Clear ()
	{
		// Empty-set fast path: returning here skips the BeginUpdate/EndUpdate pair entirely.
		bool cleared = false;
		using (var scope = _lock.EnterScope ()) {
			if (Count == 0)
				return;
		}
		this.parentItem.BeginUpdate ();
		using (var scope = _lock.EnterScope ()) {
			// Count is checked again because the lock was released between the first check and
			// BeginUpdate.
			if (Count > 0) {
				cleared = true;
				this.parentItem.DataObject!.CategoryNames.Clear ();
			}
		}
		// UpdateField only runs when something was removed, but EndUpdate always runs to close the
		// BeginUpdate above.
		if (cleared)
			this.parentItem.UpdateField ("categoryNames");
		this.parentItem.EndUpdate ();
	}
	public bool Contains (string item)
	{
		using var _ = _lock.EnterScope ();
		return GetSet ()?.Contains (item) ?? false;
	}
	public void CopyTo (string[] array, int arrayIndex)
	{
		using var scope = _lock.EnterScope ();
		var set = GetSet ();
		if (set == null)
			return;
		set.CopyTo (array, arrayIndex);
	}
	public bool IsReadOnly => false;
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}
	private System.Collections.Generic.ISet<string>? GetSet ()
	{
		// Shared by the read members, which already hold the lock; null means neither DataObject
		// nor a parent item is there.
		if (this.parentItem.DataObject == null)
			return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames;
		return this.parentItem.DataObject.CategoryNames;
	}

	public void ExceptWith (System.Collections.Generic.IEnumerable<string> other)
	{
		this.parentItem.BeginUpdate ();
		using (var scope = _lock.EnterScope ()) {
			// As with Remove, the field is flagged afterwards whether or not any name was actually
			// removed.
			this.parentItem.DataObject!.CategoryNames.ExceptWith (other);
		}
		this.parentItem.UpdateField ("categoryNames");
		this.parentItem.EndUpdate ();
	}
	public void IntersectWith (System.Collections.Generic.IEnumerable<string> other)
	{
		this.parentItem.BeginUpdate ();
		using (var scope = _lock.EnterScope ()) {
			this.parentItem.DataObject!.CategoryNames.IntersectWith (other);
		}
		this.parentItem.UpdateField ("categoryNames");
		this.parentItem.EndUpdate ();
	}
	public bool IsProperSubsetOf (System.Collections.Generic.IEnumerable<string> other)
	{
		using var _ = _lock.EnterScope ();
		// With no set to test, each set comparison below answers false.
		return GetSet ()?.IsProperSubsetOf (other) ?? false;
	}
	public bool IsProperSupersetOf (System.Collections.Generic.IEnumerable<string> other)
	{
		using var _ = _lock.EnterScope ();
		return GetSet ()?.IsProperSupersetOf (other) ?? false;
	}
	public bool IsSubsetOf (System.Collections.Generic.IEnumerable<string> other)
	{
		using var _ = _lock.EnterScope ();
		return GetSet ()?.IsSubsetOf (other) ?? false;
	}
	public bool IsSupersetOf (System.Collections.Generic.IEnumerable<string> other)
	{
		using var _ = _lock.EnterScope ();
		return GetSet ()?.IsSupersetOf (other) ?? false;
	}
	public bool Overlaps (System.Collections.Generic.IEnumerable<string> other)
	{
		using var _ = _lock.EnterScope ();
		return GetSet ()?.Overlaps (other) ?? false;
	}
	public bool SetEquals (System.Collections.Generic.IEnumerable<string> other)
	{
		using var _ = _lock.EnterScope ();
		return GetSet ()?.SetEquals (other) ?? false;
	}
	public void SymmetricExceptWith (System.Collections.Generic.IEnumerable<string> other)
	{
		this.parentItem.BeginUpdate ();
		using (var scope = _lock.EnterScope ()) {
			this.parentItem.DataObject!.CategoryNames.SymmetricExceptWith (other);
		}
		this.parentItem.UpdateField ("categoryNames");
		this.parentItem.EndUpdate ();
	}
	public void UnionWith (System.Collections.Generic.IEnumerable<string> other)
	{
		this.parentItem.BeginUpdate ();
		using (var scope = _lock.EnterScope ()) {
			// A synchronized source is enumerated through its own ForEach rather than directly;
			// for another instance of this class that call takes that instance's lock while this
			// lock is held.
			if (other is RenriVel.Collections.ISynchronizedSet<string> otherSet)
				otherSet.ForEach (otherItem => this.parentItem.DataObject!.CategoryNames.Add (otherItem));
			else
				this.parentItem.DataObject!.CategoryNames.UnionWith (other);
		}
		this.parentItem.UpdateField ("categoryNames");
		this.parentItem.EndUpdate ();
	}
	public System.Collections.Generic.HashSet<string> ToHashSet (System.Collections.Generic.IEqualityComparer<string> comparer)
	{
		using var scope = _lock.EnterScope ();
		// Returns a new set built with the given comparer; with no source at all it is an empty
		// set using that comparer.
		if (this.parentItem.DataObject == null)
			return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames.ToHashSet(comparer) ?? new System.Collections.Generic.HashSet<string>(comparer);
		return this.parentItem.DataObject.CategoryNames.ToHashSet(comparer);
	}
	public string[] ToArray ()
	{
		using var scope = _lock.EnterScope ();
		if (this.parentItem.DataObject == null)
			return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames.ToArray() ?? Array.Empty<string>();
		return this.parentItem.DataObject.CategoryNames.ToArray ();
	}
	public System.Collections.Generic.List<string> ToList ()
	{
		using var scope = _lock.EnterScope ();
		if (this.parentItem.DataObject == null)
			return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames.ToList() ?? new System.Collections.Generic.List<string>();
		return this.parentItem.DataObject.CategoryNames.ToList ();
	}
	public System.Collections.Generic.List<U> ToList<U>(System.Func<string, U> select)
	{
		using var scope = _lock.EnterScope ();
		if (this.parentItem.DataObject == null)
			return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames.ToList(select) ?? new System.Collections.Generic.List<U>();
		// Projects each name through select and collects the results in a new list.
		return this.parentItem.DataObject.CategoryNames.Select(select).ToList ();
	}
	public void ForEach (System.Action<string> action)
	{
		// The action runs while the lock is held, so an action that calls back into this set on
		// the same thread re-enters the lock.
		using var scope = _lock.EnterScope ();
		if (this.parentItem.DataObject == null) {
			var sharedCategories = ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames;
			if (sharedCategories != null)
				sharedCategories.ForEach(action);
		} else if (this.parentItem.DataObject.CategoryNames is RenriVel.Collections.ISynchronizedSet<string> categories) {
			categories.ForEach (action);
		} else {
			foreach (var cat in this.parentItem.DataObject.CategoryNames)
				action (cat);
		}
	}
	public void ReplaceWith (System.Collections.Generic.IEnumerable<string> collection)
	{
		using var scope = _lock.EnterScope ();
		// Unlike the other mutators, the parent branch writes to the parent item's shared category
		// set instead of doing nothing.
		if (this.parentItem.DataObject == null) {
			var sharedCategories = ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames;
			if (sharedCategories != null)
				sharedCategories.ReplaceWith(collection);
		} else {
			// Clear and UnionWith each make their own BeginUpdate/EndUpdate round, so replacing
			// can produce two update notifications.
			Clear ();
			UnionWith (collection);
		}
	}
	public bool All (System.Func<string, bool> predicate)
	{
		using var scope = _lock.EnterScope ();
		if (this.parentItem.DataObject == null)
			return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames.All(predicate) ?? true;
		return this.parentItem.DataObject.CategoryNames.All (predicate);
	}
	public bool Contains (string item, System.Collections.Generic.IEqualityComparer<string> comparer)
	{
		using var scope = _lock.EnterScope ();
		if (this.parentItem.DataObject == null)
			return ((Item<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>?)this.parentItem.parentItem)?.CategoryNames.Contains(item, comparer) ?? false;
		// This is a LINQ linear scan using the given comparer, not the set's own lookup; with
		// StringComparer.OrdinalIgnoreCase, "Work" matches a stored "work".
		return this.parentItem.DataObject.CategoryNames.Contains (item, comparer);
	}
}
