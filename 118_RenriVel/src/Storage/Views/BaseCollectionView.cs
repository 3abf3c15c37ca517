/*
 * Keeps a read-only list view whose items are ordered by sort keys. A sorted list of keys gives
 * each item its index, and a dictionary from each key's Value to the stored key gives fast
 * membership checks. SetSortKeys installs a whole pre-sorted key list and raises one Reset. After
 * that, UpdateAndNotify applies change events by grouping the affected items into contiguous runs,
 * so that each run changes the list once and raises one Add, Remove, Replace or Move event.
 * Subclasses supply CreateSortKey and may override GetValueFromSortKey. SetSortKeys must run
 * before anything reads the list, because the constructor leaves it null.
 */
using RenriVel.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.Views
{
    /// <summary>
    /// An immutable collection of items that supports random read only access to items in <typeparamref name="TItem"/>
    /// types. It retrieves items by their "Sort key" which represent them in a sorted list in the collection. A
    /// collection can have more than one sort key representing it, with a comparer used to define how to sort them.
    /// An example for "Sort key" could be a <see cref="T:KeyValuePair"/> with the value as the item id.
    /// </summary>
    /// <typeparam name="TItem">The item type</typeparam>
    public abstract class BaseCollectionView<TItem> : ICollectionView<TItem>, IBindableList, ICollection
    {
        private readonly IUIDispatcher dispatcher;
        /// <summary>
        /// Created from the dispatcher in the constructor, exposed to subclasses through
        /// DispatcherQueue and disposed in Dispose.
        /// </summary>
        private readonly UIDispatcherQueue dispatcherQueue;

        /// <summary>
        /// Defines the order of sortedIds; every binary search and run check in UpdateAndNotify
        /// relies on it, and keys that compare as 0 are treated as occupying the same position.
        /// </summary>
        private readonly IComparer<SortKey> comparer;
        /// <summary>
        /// Keys in strictly ascending comparer order, one per item, where a key's index is its
        /// item's index. It stays null until SetSortKeys, which adopts the caller's list rather
        /// than copying it, so later updates and Dispose change that same list.
        /// </summary>
        private List<SortKey> sortedIds;
        /// <summary>
        /// Set by Dispose; UpdateAndNotify checks it after every event it raises and returns at
        /// once, since a handler may dispose the view and clear both collections mid-update.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Maps each key's Value to the exact SortKey stored in sortedIds, so the stored key can be
        /// found from a freshly created key even when the item's position has changed; between
        /// updates it holds one entry per element of sortedIds.
        /// </summary>
        private Dictionary<object, SortKey> valuesIncluded;

        /// <summary>
        /// Leaves sortedIds unset; a subclass has to call SetSortKeys before the view is read or
        /// updated.
        /// </summary>
        protected BaseCollectionView(IUIDispatcher dispatcher, IComparer<SortKey> comparer)
        {
            this.dispatcher = dispatcher;
            this.dispatcherQueue = new UIDispatcherQueue(dispatcher);
            this.valuesIncluded = new Dictionary<object, SortKey>();
            this.comparer = comparer;
        }

        /// <summary>
        /// The list must already be sorted by the comparer with distinct Values: Dictionary.Add
        /// throws ArgumentException on a repeated Value, leaving valuesIncluded partly built while
        /// sortedIds already points at the new list.
        /// </summary>
        protected void SetSortKeys(List<SortKey> list)
        {
            this.sortedIds = list;
            this.valuesIncluded = new Dictionary<object, SortKey>(list.Count);
            foreach (SortKey k in list)
            {
                this.valuesIncluded.Add(k.Value, k);
            }

            // Subscribers get a single Reset notification and are expected to read the whole list
            // again.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Lets subclasses schedule work on the queue that Dispose shuts down.
        /// </summary>
        protected UIDispatcherQueue DispatcherQueue
        {
            get { return dispatcherQueue; }
        }

        public IComparer<SortKey> SortKeyComparer
        {
            get
            {
                return this.comparer;
            }
        }

        /// <summary>
        /// Returns a read-only wrapper over the live list rather than a copy, so it reflects later
        /// updates; it throws NullReferenceException before SetSortKeys has run.
        /// </summary>
        public IList<SortKey> SortKeys
        {
            get
            {
                return this.sortedIds.AsReadOnly();
            }
        }

        /// <summary>
        /// Default check visits a logarithmic number of positions and makes a logarithmic number of
        /// random comparisons at each.
        /// </summary>
        internal bool SortKeysCheckConsistency()
        {
            return SortKeysCheckConsistency(SortKeysCheckType.LogSquare);
        }

        /// <summary>
        /// Returns false on the first broken rule: list and dictionary counts differ, adjacent keys
        /// are not strictly ascending, a random pair's index order disagrees with its key order, a
        /// list key's Value maps to a key that does not compare equal, or, when every index is
        /// visited, a Value repeats.
        /// </summary>
        internal bool SortKeysCheckConsistency(SortKeysCheckType type)
        {
            if (this.sortedIds.Count != this.valuesIncluded.Count)
            {
                return false;
            }

            // type packs two EnumerateType values: bits 2-3 choose which indices i are visited,
            // and bits 0-1 choose how many random comparisons each gets. LogSquare is (2 << 2) | 2
            // = 10, which decodes to Log and Log; NSquare_Full is 15, which decodes to Full and
            // Full.
            EnumerateType checkType = (EnumerateType)((int)type >> 2);
            EnumerateType sortType = (EnumerateType)((int)type & (int)EnumerateType.Full);

            // Const_CountOnly is 0, so only the count comparison above applies.
            if (type != SortKeysCheckType.Const_CountOnly)
            {
                // An unseeded Random means two runs on the same list may inspect different
                // positions.
                var rand = new Random();
                var ids = new HashSet<IComparable>();

                // subsetEnumerate may yield an index more than once; the duplicate-Value check
                // runs only when checkType is Full, where each index comes exactly once.
                foreach (int i in this.subsetEnumerate(rand, this.sortedIds.Count, checkType))
                {
                    // Adjacent keys must compare strictly less; equality fails too, because two
                    // keys may not share a position.
                    if (i + 1 < this.sortedIds.Count && this.comparer.Compare(this.sortedIds[i], this.sortedIds[i + 1]) >= 0)
                    {
                        return false;
                    }

                    // j only counts passes; each pass compares i against a freshly drawn random
                    // index.
                    foreach (int j in this.subsetEnumerate(rand, this.sortedIds.Count, sortType))
                    {
                        int item = rand.Next(this.sortedIds.Count);

                        // The sign of the index difference must match the sign of the key
                        // comparison: item 3 against i 7 needs a negative comparer result, and
                        // item equal to i needs 0.
                        if (Math.Sign(item.CompareTo(i)) != Math.Sign(this.comparer.Compare(this.sortedIds[item], this.sortedIds[i])))
                        {
                            return false;
                        }
                    }

                    // The dictionary must hold this key's Value and map it to a key comparing
                    // equal, which catches an entry left pointing at an outdated key.
                    if (!this.valuesIncluded.TryGetValue(this.sortedIds[i].Value, out SortKey value) || this.comparer.Compare(this.sortedIds[i], value) != 0)
                    {
                        return false;
                    }

                    if (checkType == EnumerateType.Full)
                    {
                        if (ids.Contains(this.sortedIds[i].Value))
                        {
                            return false;
                        }

                        ids.Add(this.sortedIds[i].Value);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses how many indices in [0, max) to produce: 10 by default (Const), none for None,
        /// max for Full, and for Log the larger of 10 and the truncated natural log of the list
        /// count, which passes 10 only for lists of roughly 60,000 keys or more. When that count
        /// reaches max, each index is yielded once in order; otherwise that many random indices
        /// come back, repeats allowed. With max 5 and Log, 10 &gt;= 5, so 0 to 4 are yielded; with
        /// max 100, ln 100 is about 4.6, so 10 random indices are yielded.
        /// </summary>
        private IEnumerable<int> subsetEnumerate(Random random, int max, EnumerateType type)
        {
            int toEnumerate = 10;
            switch (type)
            {
                case EnumerateType.None:
                    toEnumerate = 0;
                    break;

                case EnumerateType.Full:
                    toEnumerate = max;
                    break;

                case EnumerateType.Log:
                    toEnumerate = Math.Max((int)Math.Log(this.sortedIds.Count), toEnumerate);
                    break;
            }

            if (toEnumerate >= max)
            {
                for (int i = 0; i < max; i++)
                {
                    yield return i;
                }
            }
            else
            {
                for (int i = 0; i < toEnumerate; i++)
                {
                    yield return random.Next(max);
                }
            }
        }

        /// <summary>
        /// Matches the signature of UpdateAndNotify.
        /// </summary>
        protected delegate void UpdateAndNotifyDelegate(NotifyCollectionChangedEventArgs<TItem> changeEvent);

        /// <summary>
        /// Updates the collection list according to the changed parameter and raises <see cref="CollectionChanged"/>.
        /// Change moves, replaces and removes must comply with <see cref="SortKeyComparer"/>'s order assuming the item
        /// will have the new SortKey after such event.
        ///
        /// Must be called on UI thread.
        /// </summary>
        protected void UpdateAndNotify(NotifyCollectionChangedEventArgs<TItem> changeEvent)
        {
            // Buffers the current run of removed items in the default branch; it is cleared after
            // every flush.
            var resetItems = new List<TItem>();

            // OldItems of a Move or Replace whose Value is not in the view are collected here and
            // re-applied as an Add at the end.
            var failedItems = new List<TItem>();

            // Move and Replace re-key items already in the view; any other action removes OldItems
            // and then adds NewItems.
            switch (changeEvent.Action)
            {
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Replace:
                    // Items whose new key compares equal to their stored key keep their index and
                    // are reported as Replace.
                    List<KeyValuePair<SortKey, TItem>> moveOldKeys = new List<KeyValuePair<SortKey, TItem>>(changeEvent.OldItems?.Count ?? 0);

                    // Items whose key order changed must be taken out of sortedIds and reinserted,
                    // and are reported as Move.
                    List<ItemKeysTuple> moveInternalReplaceKeys = new List<ItemKeysTuple>(changeEvent.OldItems?.Count ?? 0);

                    foreach (TItem item in changeEvent.OldItems ?? Array.Empty<TItem>())
                    {
                        // The new key reflects the item's current state; its Value must match the
                        // stored one for the item to be found.
                        SortKey newKey = this.CreateSortKey(item);

                        if (this.valuesIncluded.TryGetValue(newKey.Value, out SortKey oldKey))
                        {
                            // The comparer result, not the action named in the event, decides
                            // between an in-place replace and a move.
                            if (comparer.Compare(newKey, oldKey) != 0)
                            {
                                moveInternalReplaceKeys.Add(new ItemKeysTuple(item, newKey, oldKey));
                                // The entry is re-added while the runs below are walked, so the
                                // dictionary briefly lacks these items; no event is raised in
                                // between.
                                this.valuesIncluded.Remove(newKey.Value);
                            }
                            else
                            {
                                moveOldKeys.Add(new KeyValuePair<SortKey, TItem>(oldKey, item));
                                this.valuesIncluded.Remove(newKey.Value);
                            }
                        }
                        else
                        {
                            failedItems.Add(item);
                        }
                    }

                    if (moveOldKeys.Count > 0)
                    {
                        // Ascending order by stored key lets a run be detected by checking the
                        // next slot in sortedIds.
                        moveOldKeys.Sort(new KeyItemPairComparer(this.comparer, false));

                        // oldStartIndex is the run's first position in moveOldKeys, keysInARow its
                        // length, and lastNewIndex its first index in sortedIds.
                        int oldStartIndex = 0;
                        int keysInARow = 0;
                        int lastNewIndex = 0;
                        for (int i = 0; i < moveOldKeys.Count; i++)
                        {
                            var c = moveOldKeys[i];

                            // Re-adds the stored key, not the new one; since the two compare
                            // equal, sortedIds is left untouched by a Replace.
                            this.valuesIncluded.Add(c.Key.Value, c.Key);

                            if (keysInARow > 0)
                            {
                                // The run continues only if the slot just after it holds this
                                // item's Value, meaning the two items sit side by side.
                                if (this.sortedIds[lastNewIndex + keysInARow].Value.Equals(c.Key.Value))
                                { 
                                    keysInARow++;
                                    continue;
                                }

                                var keysToReplace = moveOldKeys.GetRange(oldStartIndex, keysInARow);

                                if (this.CollectionChanged != null)
                                {
                                    List<TItem> resets = new List<TItem>(keysToReplace.Select(x => x.Value));

                                    // The same items are passed as both old and new items because
                                    // each stays at its index.
                                    this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Replace, resets, resets, lastNewIndex));

                                    // A handler may have disposed the view; stop before touching
                                    // the cleared lists.
                                    if (this.isDisposed)
                                    {
                                        return;
                                    }
                                }

                                // Moves past the finished run so the next search starts after it.
                                lastNewIndex += keysInARow;
                            }

                            // reset
                            lastNewIndex = this.sortedIds.BinarySearch(lastNewIndex, this.sortedIds.Count - lastNewIndex, c.Key, this.comparer);

                            // lastNewIndex was just found by a binary search that starts at the
                            // end of the previous run, which is enough because keys arrive in
                            // ascending order; the current item opens a new run of length one.
                            oldStartIndex = i;
                            keysInARow = 1;
                        }

                        // last "walk" notification
                        if (keysInARow > 0)
                        {
                            // Flushes the run still open after the loop; unlike the flushes inside
                            // the loop, this one wraps the handler call.
                            var keysToReplace = moveOldKeys.GetRange(oldStartIndex, keysInARow);

                            // Captures the subscriber list before the call so it can be compared
                            // with the list afterwards if a handler throws.
                            var handler = this.CollectionChanged;

                            if (handler != null)
                            {
                                try
                                {
                                    List<TItem> resets = new List<TItem>(keysToReplace.Select(x => x.Value));

                                    handler(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Replace, resets, resets, lastNewIndex));

                                    if (this.isDisposed)
                                    {
                                        return;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Records each subscriber's target and method, before and
                                    // after the call, in the exception's Data so the report shows
                                    // any change to the subscriber list; throw; then rethrows with
                                    // the original stack trace.
                                    e.Data["CollectionChangedBefore"] = handler == null ? "null" : handler.GetInvocationList().Aggregate(string.Empty, (s, d) => s + d.Target?.ToString() + d.Method.ToString() + " \n");
                                    e.Data["CollectionChangedNow"] = this.CollectionChanged == null ? "null" : this.CollectionChanged.GetInvocationList().Aggregate(string.Empty, (s, d) => s + d.Target?.ToString() + d.Method.ToString() + " \n");

                                    throw;
                                }
                            }
                        }
                    }

                    if (moveInternalReplaceKeys.Count > 0)
                    {
                        // Sorting by old key ascending places items that sat next to each other
                        // before the change next to each other in this list.
                        moveInternalReplaceKeys.Sort(new ItemKeysTupleOldKeyComparer(this.comparer, false));

                        int oldStartIndex = 0;
                        int keysInARow = 0;
                        // oldCollectionIndex is where the current run starts in sortedIds;
                        // newCollectionIndex is its insertion point, computed against the list
                        // that still contains the run.
                        int oldCollectionIndex = 0;
                        int newCollectionIndex = 0;
                        for (int i = 0; i < moveInternalReplaceKeys.Count; i++)
                        {
                            var c = moveInternalReplaceKeys[i];

                            // Maps the unchanged Value to the new key ahead of sortedIds being
                            // updated to hold it.
                            this.valuesIncluded.Add(c.Value, c.NewKey);

                            List<TItem> resets;

                            if (keysInARow > 0)
                            {
                                // If the run's insertion point is the slot right after the run,
                                // that slot holds this item's own old key, so the upper bound is
                                // taken from the element after it.
                                int newCollectionIndexComparable = newCollectionIndex;

                                if (newCollectionIndexComparable == oldCollectionIndex + keysInARow)
                                {
                                    newCollectionIndexComparable = newCollectionIndex + 1;
                                }

                                // Three conditions extend the run: this item sits right after the
                                // run in sortedIds, its new key is above the previous item's new
                                // key, and it is still below the element the run is inserted
                                // before, so the whole run lands as one block in the same order.
                                if (this.sortedIds[oldCollectionIndex + keysInARow].Value.Equals(c.Value)
                                    && comparer.Compare(moveInternalReplaceKeys[i - 1].NewKey, c.NewKey) < 0
                                    && (newCollectionIndexComparable >= this.sortedIds.Count || comparer.Compare(c.NewKey, this.sortedIds[newCollectionIndexComparable]) < 0))
                                {
                                    keysInARow++;
                                    newCollectionIndex = newCollectionIndexComparable;
                                    continue;
                                }

                                var keysToReplace = moveInternalReplaceKeys.GetRange(oldStartIndex, keysInARow);

                                // Removing the run first shifts every later index down by its
                                // length, which is why a later insertion point is adjusted.
                                this.sortedIds.RemoveRange(oldCollectionIndex, keysInARow);

                                // Example: keys [10,20,30,40], with 20 re-keyed to 35, give old
                                // index 1 and insertion point 3. Removal leaves [10,30,40], 1 < 3
                                // turns 3 into 2, and the insert gives [10,30,35,40], reported as
                                // a move from 1 to 2.
                                if (oldCollectionIndex < newCollectionIndex)
                                {
                                    newCollectionIndex -= keysInARow;
                                }

                                this.sortedIds.InsertRange(newCollectionIndex, keysToReplace.Select(x => x.NewKey));

                                resets = new List<TItem>(keysToReplace.Select(x => x.Item));

                                // Passes newCollectionIndex before oldCollectionIndex, both as the
                                // flush just applied them.
                                this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Move, resets, newCollectionIndex, oldCollectionIndex));

                                if (this.isDisposed)
                                {
                                    return;
                                }
                            }

                            // The old key is present, so its index is returned. The new key is
                            // expected to compare unequal to every stored key, so the complement
                            // of the result is its insertion point in the list that still holds
                            // the old key.
                            oldCollectionIndex = this.sortedIds.BinarySearch(c.OldKey, this.comparer);

                            newCollectionIndex = ~this.sortedIds.BinarySearch(c.NewKey, this.comparer);

                            // Equal indices mean the new key fits just before the item's own old
                            // slot. Moving one past it keeps the bound check above from comparing
                            // against that stale key, and after removal the subtraction brings it
                            // back (old 1, new 1 becomes 2, minus 1 gives 1).
                            if (newCollectionIndex == oldCollectionIndex)
                            {
                                newCollectionIndex++;
                            }

                            oldStartIndex = i;
                            keysInARow = 1;
                        }

                        // last "walk" notification
                        if (keysInARow > 0)
                        {
                            // Flushes the last open run in the same way as inside the loop.
                            var keysToReplace = moveInternalReplaceKeys.GetRange(oldStartIndex, keysInARow);

                            this.sortedIds.RemoveRange(oldCollectionIndex, keysInARow);

                            if (oldCollectionIndex < newCollectionIndex)
                            {
                                newCollectionIndex -= keysInARow;
                            }

                            this.sortedIds.InsertRange(newCollectionIndex, keysToReplace.Select(x => x.NewKey));

                            List<TItem> resets = new List<TItem>(keysToReplace.Select(x => x.Item));

                            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Move, resets, newCollectionIndex, oldCollectionIndex));

                            if (this.isDisposed)
                            {
                                return;
                            }
                        }
                    }
                    break;

                // Removals run before additions, so an item listed in both OldItems and NewItems
                // is taken out and then put back under its current key.
                default:
                    if (changeEvent.OldItems != null)
                    {
                        List<KeyValuePair<SortKey, TItem>> oldKeys = new List<KeyValuePair<SortKey, TItem>>(changeEvent.OldItems.Count);

                        // Items whose Value is not in the view are skipped without error.
                        foreach (TItem item in changeEvent.OldItems)
                        {
                            SortKey key = this.CreateSortKey(item);

                            if (this.valuesIncluded.TryGetValue(key.Value, out SortKey listKey))
                            {
                                this.valuesIncluded.Remove(key.Value);
                                oldKeys.Add(new KeyValuePair<SortKey, TItem>(listKey, item));
                            }
                        }

                        // Descending order means each removal shifts only indices above the
                        // remaining keys, so positions found for the rest stay valid.
                        oldKeys.Sort(new KeyItemPairComparer(this.comparer, true));

                        int startIndex = 0;
                        // Bounds the next search, because every remaining key lies below the last
                        // removed run.
                        int removeIndex = this.sortedIds.Count;

                        for (int i = 0; i < oldKeys.Count; i++)
                        {
                            var c = oldKeys[i];

                            // The run extends downward: the slot just below it must hold this key,
                            // compared with Equals rather than the comparer.
                            if (resetItems.Count > 0)
                            {
                                // remove in a row
                                if (this.sortedIds[startIndex - resetItems.Count].Equals(c.Key))
                                {
                                    resetItems.Add(c.Value);
                                    continue;
                                }

                                // The run covers startIndex down to startIndex - count + 1;
                                // startIndex 7 with 3 items removes indices 5 to 7.
                                removeIndex = startIndex - resetItems.Count + 1;

                                this.sortedIds.RemoveRange(removeIndex, resetItems.Count);

                                if (this.CollectionChanged != null)
                                {
                                    // Items were collected from the highest index down; reversing
                                    // lists them in list order from removeIndex. This is skipped
                                    // when nobody listens, since the buffer is cleared anyway.
                                    resetItems.Reverse();

                                    this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, resetItems, removeIndex));

                                    if (this.isDisposed)
                                    {
                                        return;
                                    }
                                }
                                resetItems.Clear();
                            }

                            // approach optimised per use - binary search at this time since future items most likely
                            // exist in their earlier positions. Don't have to search the whole list since it's sorted.
                            startIndex = this.sortedIds.BinarySearch(0, removeIndex, c.Key, this.comparer);
                            // This item opens a new run at startIndex, found by the search above
                            // within the part of the list below the last removal.
                            resetItems.Add(c.Value);
                        }

                        if (resetItems.Count > 0)
                        {
                            removeIndex = startIndex - resetItems.Count + 1;

                            this.sortedIds.RemoveRange(removeIndex, resetItems.Count);

                            if (this.CollectionChanged != null)
                            {
                                resetItems.Reverse();

                                this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, resetItems, removeIndex));

                                if (this.isDisposed)
                                {
                                    return;
                                }
                            }

                            resetItems.Clear();
                        }
                    }

                    // Additions run after removals, so the indices they report refer to the list
                    // after those removals.
                    if (changeEvent.NewItems != null)
                    {
                        List<KeyValuePair<SortKey, TItem>> newKeys = new List<KeyValuePair<SortKey, TItem>>(changeEvent.NewItems.Count);

                        foreach (TItem item in changeEvent.NewItems)
                        {
                            SortKey key = this.CreateSortKey(item);

                            // Items whose Value is already present are ignored, including a repeat
                            // within the same NewItems.
                            if (!this.valuesIncluded.ContainsKey(key.Value))
                            {
                                this.valuesIncluded.Add(key.Value, key);
                                newKeys.Add(new KeyValuePair<SortKey, TItem>(key, item));
                            }
                        }

                        // Ascending order lets each search start where the previous block ended.
                        // With stored keys [10,20,30] and new keys [5,7,25], 5 and 7 both fall
                        // before 10 and are inserted together at 0, giving [5,7,10,20,30]. The
                        // search for 25 then starts at 2 and yields 4, so 25 is added alone at
                        // index 4.
                        newKeys.Sort(new KeyItemPairComparer(this.comparer, false));

                        int keysStartIndex = 0;
                        int keysInARow = 0;
                        int startIndex = 0;

                        for (int i = 0; i < newKeys.Count; i++)
                        {
                            var c = newKeys[i];

                            if (keysInARow > 0)
                            {
                                // A key joins the run while it stays below the element at the
                                // insertion point, or while that point is at the end of the list,
                                // so the run lands as one contiguous block.
                                if (startIndex >= this.sortedIds.Count || comparer.Compare(c.Key, this.sortedIds[startIndex]) < 0)
                                {
                                    // insert in a row
                                    keysInARow++;
                                    continue;
                                }

                                var keysToInsert = newKeys.GetRange(keysStartIndex, keysInARow);

                                this.sortedIds.InsertRange(startIndex, keysToInsert.Select(x => x.Key));

                                // One Add is raised per block, at the index where the block now
                                // starts.
                                this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Add, new List<TItem>(keysToInsert.Select(x => x.Value)), startIndex));

                                if (this.isDisposed)
                                {
                                    return;
                                }

                                // since the int indexer can be called right after this event, the second insert has to take that into consideration
                                startIndex += keysInARow;
                            }

                            // approach optimised per use - binary search at this time
                            startIndex = ~this.sortedIds.BinarySearch(startIndex, this.sortedIds.Count - startIndex, c.Key, this.comparer);
                            // The search runs from startIndex to the end; for a key absent from
                            // the list, BinarySearch returns the complement of the next larger
                            // element's index, so ~ gives the insertion point.
                            keysStartIndex = i;
                            keysInARow = 1;
                        }

                        if (keysInARow > 0)
                        {
                            var keysToInsert = newKeys.GetRange(keysStartIndex, keysInARow);

                            this.sortedIds.InsertRange(startIndex, keysToInsert.Select(x => x.Key));

                            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Add, new List<TItem>(keysToInsert.Select(x => x.Value)), startIndex));

                            if (this.isDisposed)
                            {
                                return;
                            }
                        }
                    }
                    break;
            }

            // Items that a Move or Replace could not find are added as new items, in a separate
            // call with its own events.
            if (failedItems.Count > 0)
            {
                UpdateAndNotify(new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Add, failedItems));
            }

            if (resetItems.Count > 0)
            {
                UpdateAndNotify(new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, resetItems));
            }
        }

        /// <summary>
        /// Raised once per applied run, and once on SetSortKeys; a handler that disposes the view
        /// ends the update in progress.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs<TItem>>? CollectionChanged;

        /// <summary>
        /// Orders (key, item) pairs by key only; reverse negates the result to give descending
        /// order.
        /// </summary>
        private class KeyItemPairComparer : Comparer<KeyValuePair<SortKey, TItem>>
        {
            private readonly IComparer<SortKey> keyComparer;
            private readonly bool reverse;

            public KeyItemPairComparer(IComparer<SortKey> keyComparer, bool reverse)
            {
                this.keyComparer = keyComparer;
                this.reverse = reverse;
            }

            public override int Compare(KeyValuePair<SortKey, TItem> x, KeyValuePair<SortKey, TItem> y)
            {
                if (this.reverse)
                {
                    return -this.keyComparer.Compare(x.Key, y.Key);
                }
                else
                {
                    return this.keyComparer.Compare(x.Key, y.Key);
                }
            }
        }

        /// <summary>
        /// Pairs an item with the key it holds in the list and the key it should move to.
        /// </summary>
        private class ItemKeysTuple
        {
            private readonly TItem item;
            private readonly SortKey newKey;
            private readonly SortKey oldKey;

            public ItemKeysTuple(TItem item, SortKey newKey, SortKey oldKey)
            {
                this.item = item;
                this.newKey = newKey;
                this.oldKey = oldKey;
            }

            public TItem Item { get { return this.item; } }

            public SortKey NewKey { get { return newKey; } }

            public SortKey OldKey { get { return oldKey; } }

            /// <summary>
            /// Comes from the old key; it equals the new key's Value under the dictionary's
            /// equality, because the item was found under it.
            /// </summary>
            public object? Value
            {
                get
                {
                    return this.OldKey.Value;
                }
            }
        }

        /// <summary>
        /// Orders tuples by old key, with nulls first and the same optional reversal.
        /// </summary>
        private class ItemKeysTupleOldKeyComparer : Comparer<ItemKeysTuple>
        {
            private readonly IComparer<SortKey> keyComparer;
            private readonly bool reverse;

            public ItemKeysTupleOldKeyComparer(IComparer<SortKey> keyComparer, bool reverse)
            {
                this.keyComparer = keyComparer;
                this.reverse = reverse;
            }

            public override int Compare(ItemKeysTuple? x, ItemKeysTuple? y)
            {
                // Reference equality, including both being null, counts as equal.
                if (x == y)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }

                if (this.reverse)
                {
                    return -this.keyComparer.Compare(x.OldKey, y.OldKey);
                }
                else
                {
                    return this.keyComparer.Compare(x.OldKey, y.OldKey);
                }
            }
        }

        /// <summary>
        /// Create a <see cref="SortKey"/> that fits where the value would be in the list according to the
        /// <see cref="SortKeyComparer"/>.
        /// </summary>
        public abstract SortKey CreateSortKey(TItem item);

        /// <summary>
        /// Retrieve a value from a SortKey, meaning that the returned value is related to the SortKey in a way that's
        /// usable to whomever using this class.
        /// </summary>
        public virtual TItem GetValueFromSortKey(SortKey key)
        {
            // The default assumes each key's Value is the item itself; the cast throws when Value
            // is not a TItem.
            return (TItem)(object)key.Value;
        }

        /// <summary>
        /// Refresh the sort keys and check if there are sequential items needed to be swapped now.
        /// Items should be added normally along the way if the sort is broken in a linked list style.
        /// </summary>
        public virtual void Resort()
        {
        }

        /// <summary>
        /// Frees resources
        /// </summary>
        public virtual void Dispose()
        {
            // The queue is disposed first, then both collections are cleared. Because sortedIds is
            // the list given to SetSortKeys, that caller's list is emptied too. The flag is what
            // an UpdateAndNotify further up the stack checks after each event.
            this.dispatcherQueue.Dispose();

            this.sortedIds.Clear();
            this.valuesIncluded.Clear();

            this.isDisposed = true;
        }

        #region ICollection<TItem>

        /// <summary>
        /// Finds the stored key through the item's current Value, then binary searches with that
        /// stored key, so the item is found even if its current key would sort elsewhere; returns
        /// -1 unless the stored key's value equals the item.
        /// </summary>
        public int IndexOf(TItem item)
        {
            if (this.valuesIncluded.TryGetValue(this.CreateSortKey(item).Value, out SortKey listKey))
            {
                int index = this.sortedIds.BinarySearch(listKey, this.comparer);

                if (object.Equals(this.GetValueFromSortKey(listKey), item))
                {
                    return index;
                }
            }

            return -1;
        }

        public void Insert(int index, TItem item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public TItem this[int index]
        {
            get
            {
                // Only the upper bound is checked here; a negative index reaches the list's own
                // indexer, which throws ArgumentOutOfRangeException.
                if (index >= this.sortedIds.Count)
                {
                    throw new IndexOutOfRangeException();
                }

                return this.GetValueFromSortKey(this.sortedIds[index]);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void Add(TItem item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same lookup and equality test as IndexOf, without the search.
        /// </summary>
        public bool Contains(TItem item)
        {
            if (this.valuesIncluded.TryGetValue(this.CreateSortKey(item).Value, out SortKey listKey)
                && object.Equals(this.GetValueFromSortKey(listKey), item))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes Count items starting at arrayIndex without its own bounds check; a short array
        /// fails on its own indexer.
        /// </summary>
        public void CopyTo(TItem[] array, int arrayIndex)
        {
            foreach (var item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        public int Count { get { return this.sortedIds.Count; } }

        /// <summary>
        /// Every mutator throws NotSupportedException; contents change only through SetSortKeys and
        /// UpdateAndNotify.
        /// </summary>
        public bool IsReadOnly { get { return true; } }

        /// <summary>
        /// Returns a new adapter on each call.
        /// </summary>
        public IList AsNonGeneric() => new NonGenericListAdapter<TItem>(this);

        public bool Remove(TItem item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            // Snapshots the keys so an update during enumeration does not invalidate it; items are
            // still resolved one at a time as enumeration proceeds.
            SortKey[] keys = this.sortedIds.ToArray();
            foreach (SortKey value in keys)
            {
                yield return GetValueFromSortKey(value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection

        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The view itself serves as the lock object; nothing in this class takes that lock.
        /// </summary>
        object ICollection.SyncRoot
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Same as the generic CopyTo, but uses Array.SetValue, which throws if an item does not
        /// fit the array's element type.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            foreach (var item in this)
            {
                array.SetValue(item, index++);
            }
        }

        #endregion

        /// <summary>
        /// Each value packs a visit strategy in bits 2-3 and a per-visit comparison strategy in
        /// bits 0-1, both EnumerateType values: Const is 5, Log 9, LogSquare 10, NLog 14,
        /// NSquare_Full 15. The names give the rough cost; NLog, for example, visits every index
        /// with a logarithmic number of comparisons at each.
        /// </summary>
        public enum SortKeysCheckType {
            Const_CountOnly = 0,
            Const = ((int)EnumerateType.Const << 2) | (int)EnumerateType.Const,
            Log = ((int)EnumerateType.Log << 2) | (int)EnumerateType.Const,
            LogSquare = ((int)EnumerateType.Log << 2) | (int)EnumerateType.Log,
            NLog = ((int)EnumerateType.Full << 2) | (int)EnumerateType.Log,
            NSquare_Full = ((int)EnumerateType.Full << 2) | (int)EnumerateType.Full
        }

        /// <summary>
        /// Sample sizes for subsetEnumerate: none, 10, the larger of 10 and ln of the count, or
        /// every index. Full is 3, so it also serves as the two-bit mask.
        /// </summary>
        private enum EnumerateType { None = 0, Const = 1, Log = 2, Full = 3 }
    }
}
