/*
 * Keeps a sorted, read-only list view of items: a list of sort keys kept in comparer order, plus a
 * dictionary from each key's Value to the key it is currently stored under. A derived class
 * supplies CreateSortKey, loads the initial keys through SetSortKeys, and then passes source
 * change events to UpdateAndNotify. UpdateAndNotify applies those events to the sorted list in
 * runs of adjacent positions and raises one CollectionChanged event per run. Readers use the
 * indexer, enumerator, IndexOf, Contains and Count, all of which need SetSortKeys to have run
 * first, because the key list starts out null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Collections;

namespace RenriVel.Storage.Views
{
    public abstract class BaseCollectionView<TItem> : ICollectionView<TItem>
    {
        /// <summary>
        /// Lets derived classes reach the queue built around the dispatcher given to the
        /// constructor.
        /// </summary>
        protected UIDispatcherQueue DispatcherQueue { get { return dispatcherQueue; } }

        /// <summary>
        /// Created in the constructor and disposed in Dispose, so this class owns its lifetime.
        /// </summary>
        private readonly UIDispatcherQueue dispatcherQueue;
        private readonly IComparer<SortKey> comparer;
        /// <summary>
        /// Sort keys in ascending comparer order. No two entries share a Value. Stays null until
        /// SetSortKeys is called.
        /// </summary>
        private List<SortKey> sortedIds;
        /// <summary>
        /// Maps each included item's key Value to the SortKey it currently sits under in sortedIds.
        /// UpdateAndNotify compares fresh keys against these entries to tell whether an item moved,
        /// and the consistency check expects this map and sortedIds to hold the same count.
        /// </summary>
        private Dictionary<object, SortKey> valuesIncluded;

        /// <summary>
        /// Must return a key whose Value identifies the item the same way across calls. Every
        /// lookup in valuesIncluded depends on this.
        /// </summary>
        public abstract SortKey CreateSortKey(TItem item);
        /// <summary>
        /// Has the same signature as UpdateAndNotify.
        /// </summary>
        protected delegate void UpdateAndNotifyDelegate(NotifyCollectionChangedEventArgs<TItem> changeEvent);

        /// <summary>
        /// Only the dispatcher queue and an empty map are set up here. The key list waits for
        /// SetSortKeys.
        /// </summary>
        protected BaseCollectionView(IUIDispatcher dispatcher, IComparer<SortKey> comparer)
        {
            dispatcherQueue = new UIDispatcherQueue(dispatcher);
            valuesIncluded = new Dictionary<object, SortKey>();

            this.comparer = comparer;
        }

        /// <summary>
        /// The list must already be sorted by the comparer. It is kept by reference rather than
        /// copied, so later inserts, removals and Dispose also change the caller's list.
        /// </summary>
        protected void SetSortKeys(List<SortKey> list)
        {
            sortedIds = list;

            // A duplicate Value in the list makes Dictionary.Add throw, which enforces one key per
            // item.
            valuesIncluded = new Dictionary<object, SortKey>(list.Count);
            foreach (SortKey key in list)
                valuesIncluded.Add(key.Value, key);

            // A Reset is raised because the entire contents may have changed.
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Derived classes and callers use this comparer to order SortKey values the same way the
        /// view does.
        /// </summary>
        public IComparer<SortKey> SortKeyComparer
        {
            get { return comparer; }
        }

        /// <summary>
        /// A read-only wrapper over the live list. It is not a snapshot, so it reflects later
        /// updates.
        /// </summary>
        public IList<SortKey> SortKeys
        {
            get { return sortedIds.AsReadOnly(); }
        }

        /// <summary>
        /// Each value packs two EnumerateType codes. The outer sampling mode sits in bits 2 and 3,
        /// and the inner mode in bits 0 and 1. For example, NLog is Full(3) &lt;&lt; 2 | Log(2) =
        /// 14, which decodes back to outer Full and inner Log.
        /// </summary>
        public enum SortKeysCheckType
        {
            Const_CountOnly = (int)EnumerateType.None << 2 | (int)EnumerateType.None,
            Const = (int)EnumerateType.Const << 2 | (int)EnumerateType.Const,
            Log = (int)EnumerateType.Log << 2 | (int)EnumerateType.Const,
            LogSquare = (int)EnumerateType.Log << 2 | (int)EnumerateType.Log,
            NLog = (int)EnumerateType.Full << 2 | (int)EnumerateType.Log,
            NSquare_Full = (int)EnumerateType.Full << 2 | (int)EnumerateType.Full,
        }
        /// <summary>
        /// Selects how many positions subsetEnumerate yields. The numeric values 0 to 3 fit in the
        /// two bits each that SortKeysCheckType gives them.
        /// </summary>
        private enum EnumerateType
        {
            None,
            Const,
            Log,
            Full,
        }
        /// <summary>
        /// Defaults to the LogSquare mode: sampled outer positions, each with a sampled set of
        /// inner comparisons.
        /// </summary>
        private bool SortKeysCheckConsistency()
        {
            return SortKeysCheckConsistency(SortKeysCheckType.LogSquare);
        }

        /// <summary>
        /// Returns false on the first broken rule. It checks that the map and list counts match,
        /// that neighbours are strictly increasing, that index order agrees in sign with key order
        /// for random pairs, that each listed key has a map entry comparing equal, and, only in
        /// Full outer mode, that no Value repeats. The sampled modes are probabilistic and can pass
        /// on a list that a full check would reject.
        /// </summary>
        internal bool SortKeysCheckConsistency(SortKeysCheckType type)
        {
            if (sortedIds.Count != valuesIncluded.Count)
                return false;

            // Decodes the packed mode. For Log = 2 << 2 | 1 = 9: 9 >> 2 = 2 (Log) and 9 & 3 = 1
            // (Const).
            var outerEnumerateType = (EnumerateType)((int)type >> 2);
            var innerEnumerateType = (EnumerateType)((int)type & 3);

            // The count-only mode stops after the size comparison above.
            if (type != SortKeysCheckType.Const_CountOnly)
            {
                var random = new Random();
                var checkUniqueness = new Dictionary<object, object>();

                // Sampled indices are drawn with replacement, so some positions may be checked
                // twice while others are skipped.
                foreach (int index in subsetEnumerate(random, sortedIds.Count, outerEnumerateType))
                {
                    // Check ordering
                    if (index + 1 < sortedIds.Count && comparer.Compare(sortedIds[index], sortedIds[index + 1]) >= 0)
                        return false;

                    // Each inner pass draws a fresh random position to compare against the current
                    // index. The inner mode only sets how many such draws are made.
                    foreach (int equivalentIndex in subsetEnumerate(random, sortedIds.Count, innerEnumerateType))
                    {
                        // Check equivalent succession
                        int otherIndex = random.Next(sortedIds.Count);
                        // Both signs are 0 when the draw lands on index itself. Otherwise, a key
                        // at a later position must compare greater and one at an earlier position
                        // must compare smaller.
                        if (Math.Sign(otherIndex.CompareTo(index)) != Math.Sign(comparer.Compare(sortedIds[otherIndex], sortedIds[index])))
                            return false;
                    }

                    // Check internal consistency between lists
                    SortKey key;
                    // The stored key must exist for this Value and sort equal to the listed key.
                    // Otherwise the list and the map disagree.
                    if (!valuesIncluded.TryGetValue(sortedIds[index].Value, out key) || comparer.Compare(sortedIds[index], key) != 0)
                        return false;

                    // Check uniqueness
                    if (outerEnumerateType == EnumerateType.Full)
                    {
                        // Uniqueness is only provable when every position is visited, so this
                        // check runs only in Full outer mode.
                        if (checkUniqueness.ContainsKey(sortedIds[index].Value))
                            return false;

                        checkUniqueness.Add(sortedIds[index].Value, null);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Yields positions in the range 0 to max - 1. If the requested count reaches max, it
        /// yields each position once in order. Otherwise it yields that many random positions,
        /// which may repeat.
        /// </summary>
        private IEnumerable<int> subsetEnumerate(Random random, int max, EnumerateType type)
        {
            // Const has no case of its own, so it keeps this default of 10 draws.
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
                    // Uses the natural log of the list size, but never fewer than 10 draws. A list
                    // of 1000 gives (int)ln 1000 = 6, so 10 is used. The log only exceeds 10 once
                    // the list holds more than about 60,000 keys.
                    toEnumerate = Math.Max((int)Math.Log(sortedIds.Count), toEnumerate);
                    break;
            }

            // For lists of at most toEnumerate keys, every position is visited instead of
            // sampling.
            if (toEnumerate >= max)
            {
                for (int i = 0; i < max; i++)
                    yield return i;
            }
            else
            {
                for (int i = 0; i < toEnumerate; i++)
                    yield return random.Next(max);
            }
        }

        /// <summary>
        /// Applies one source change to sortedIds and valuesIncluded and raises an event for each
        /// run of adjacent positions it touches. Replace and Move events are read from OldItems
        /// only, and each item is sorted into unchanged, re-sorted, newly hidden or newly visible.
        /// Every other action runs removals from OldItems first and then additions from NewItems.
        /// Items that need to be added or removed because of filtering are collected and handled by
        /// recursive Add and Remove calls at the end.
        /// </summary>
        protected void UpdateAndNotify(NotifyCollectionChangedEventArgs<TItem> changeEvent)
        {
            // Items that were absent but now pass the filter. They are added through a recursive
            // Add call after the switch.
            List<TItem> notifyAdd = new List<TItem>();
            // Items present in the view that the filter now hides. Their map entries are left in
            // place so that the recursive Remove call can find them.
            List<TItem> notifyRemove = new List<TItem>();

            switch (changeEvent.Action)
            {
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    List<KeyValuePair<SortKey, TItem>> unmovedKeys = new List<KeyValuePair<SortKey, TItem>>(changeEvent.OldItems.Count);
                    List<ItemKeysTuple> movedKeys = new List<ItemKeysTuple>(changeEvent.OldItems.Count);

                    foreach (TItem item in changeEvent.OldItems)
                    {
                        // The item's key is rebuilt from its current state and compared with the
                        // key it is stored under.
                        var sortKey = CreateSortKey(item);

                        SortKey oldKey;
                        if (valuesIncluded.TryGetValue(sortKey.Value, out oldKey))
                        {
                            // A hidden item is neither moved nor replaced here. Only the later
                            // Remove call handles it.
                            if (IsFilteredOutItem(item))
                                notifyRemove.Add(item);
                            else if (comparer.Compare(sortKey, oldKey) != 0)
                            {
                                movedKeys.Add(new ItemKeysTuple(item, sortKey, oldKey));
                                // The map entry is taken out now and re-added under the new key
                                // while the moves are applied.
                                valuesIncluded.Remove(sortKey.Value);
                            }
                            else if (changeEvent.Action == NotifyCollectionChangedAction.Replace)
                            {
                                unmovedKeys.Add(new KeyValuePair<SortKey, TItem>(oldKey, item));
                                valuesIncluded.Remove(sortKey.Value);
                            }
                        }
                        else if (!IsFilteredOutItem(item))
                            notifyAdd.Add(item);
                    }

                    // Handle unmoved keys
                    if (unmovedKeys.Count > 0)
                    {
                        // Ascending order lets each binary search start at the previous position
                        // and lets runs be found by checking the next slot.
                        unmovedKeys.Sort(new KeyItemPairComparer(comparer, false));

                        int prevLastIndex = 0;
                        int replaceInterval = 0;
                        int index = 0;

                        for (int i = 0; i < unmovedKeys.Count; i++)
                        {
                            var pair = unmovedKeys[i];

                            // Restores the entry removed above. The stored key keeps its old
                            // position, since it compares equal to the new one.
                            valuesIncluded.Add(pair.Key.Value, pair.Key);

                            if (replaceInterval > 0)
                            {
                                // Check for same key: break it up into a new range
                                if (sortedIds[index + replaceInterval].Value.Equals(pair.Key.Value))
                                {
                                    replaceInterval++;
                                    continue;
                                }
                                else
                                {
                                    var replaceRange = unmovedKeys.GetRange(prevLastIndex, replaceInterval);

                                    if (CollectionChanged != null)
                                    {
                                        // The same list is passed as both the new and the old
                                        // items, because the item instances are kept and only
                                        // their content changed.
                                        var itemList = new List<TItem>(replaceRange.Select(x => x.Value));
                                        CollectionChanged(this,
                                            new NotifyCollectionChangedEventArgs<TItem>(
                                                NotifyCollectionChangedAction.Replace,
                                                itemList, itemList, index));
                                    }

                                    index += replaceInterval;
                                }
                            }

                            // Searches only from the current position to the end. This relies on
                            // the ascending sort and on the key being present.
                            index = sortedIds.BinarySearch(index, sortedIds.Count - index, pair.Key, comparer);
                            prevLastIndex = i;
                            replaceInterval = 1;
                        }

                        // Raises the Replace event for the last run, which the loop leaves open.
                        if (replaceInterval > 0)
                        {
                            var replaceRange = unmovedKeys.GetRange(prevLastIndex, replaceInterval);

                            if (CollectionChanged != null)
                            {
                                var itemList = new List<TItem>(replaceRange.Select(x => x.Value));
                                CollectionChanged(this,
                                    new NotifyCollectionChangedEventArgs<TItem>(
                                        NotifyCollectionChangedAction.Replace,
                                        itemList, itemList, index));
                            }
                        }
                    }

                    // Handle moved keys
                    if (movedKeys.Count > 0)
                    {
                        // Processed in order of old position, so a run can be extended by checking
                        // the slot after the current run.
                        movedKeys.Sort(new ItemKeysTupleOldKeyComparer(comparer, false));

                        int prevLastIndex = 0;
                        int moveInterval = 0;

                        // These denote actual positions of moved keys, factoring in 
                        // decrementation due to removed keys.
                        int removeIndex = 0;
                        // Before a run is flushed, insertIndex is measured in the list that still
                        // holds the run at its old slots.
                        int insertIndex = 0;

                        for (int i = 0; i < movedKeys.Count; i++)
                        {
                            var tuple = movedKeys[i];

                            // The item's map entry now points at its new key, even though the list
                            // still holds the old key until the run is flushed.
                            valuesIncluded.Add(tuple.Value, tuple.NewKey);

                            if (moveInterval > 0)
                            {
                                int expectedInsertIndex = insertIndex;
                                // When the expected insert point lands on the slot right after the
                                // run's old keys, it is moved one further on. That slot would
                                // shift after the run is removed.
                                if (expectedInsertIndex == removeIndex + moveInterval)
                                    expectedInsertIndex++;

                                // The run grows only if this item's old key directly follows the
                                // run, its new key sorts above the previous item's new key, and
                                // the new key still falls before the key at the expected insert
                                // point or at the list's end. Together these keep the moved keys
                                // contiguous at both their old and their new positions.
                                if (sortedIds[removeIndex + moveInterval].Value.Equals(tuple.Value) && comparer.Compare(movedKeys[i - 1].NewKey, tuple.NewKey) < 0)
                                {
                                    if ((expectedInsertIndex < sortedIds.Count && comparer.Compare(tuple.NewKey, sortedIds[expectedInsertIndex]) < 0) || expectedInsertIndex >= sortedIds.Count)
                                    {
                                        moveInterval++;
                                        insertIndex = expectedInsertIndex;
                                        continue;
                                    }
                                }

                                // Flushes the current run: removes its old keys, then inserts its
                                // new keys in order.
                                var moveRange = movedKeys.GetRange(prevLastIndex, moveInterval);

                                sortedIds.RemoveRange(removeIndex, moveInterval);
                                // Removing a range in front of the insert point shifts that point
                                // left by the run length.
                                if (removeIndex < insertIndex)
                                    insertIndex -= moveInterval;

                                // For keys [1,2,3,4,5] where 2 becomes 4.5, removeIndex 1 and
                                // insertIndex 4 become a removal leaving [1,3,4,5] and an
                                // insertion at 3, giving [1,3,4,4.5,5].
                                sortedIds.InsertRange(insertIndex, moveRange.Select(x => x.NewKey));

                                if (CollectionChanged != null)
                                {
                                    // The new position is passed first and the old position
                                    // second.
                                    CollectionChanged(this,
                                        new NotifyCollectionChangedEventArgs<TItem>(
                                            NotifyCollectionChangedAction.Move,
                                            new List<TItem>(moveRange.Select(x => x.Item)),
                                            insertIndex, removeIndex));
                                }
                            }

                            // Searches for the old key, which still sits in the list because this
                            // item has not been moved yet.
                            removeIndex = sortedIds.BinarySearch(tuple.OldKey, comparer);

                            // The new key is not in the list, so the complement of the search
                            // result is its insertion point in the list as it now stands.
                            insertIndex = ~sortedIds.BinarySearch(tuple.NewKey, comparer);
                            // If the insert point equals the old slot, it is moved past it. The
                            // removeIndex < insertIndex adjustment then subtracts the run length,
                            // which brings the insert back to the old slot.
                            if (insertIndex == removeIndex)
                                insertIndex++;

                            prevLastIndex = i;
                            moveInterval = 1;
                        }

                        // Flushes the run the loop leaves open, in the same way as above.
                        if (moveInterval > 0)
                        {
                            var moveRange = movedKeys.GetRange(prevLastIndex, moveInterval);

                            sortedIds.RemoveRange(removeIndex, moveInterval);
                            if (removeIndex < insertIndex)
                                insertIndex -= moveInterval;

                            sortedIds.InsertRange(insertIndex, moveRange.Select(x => x.NewKey));

                            if (CollectionChanged != null)
                            {
                                CollectionChanged(this,
                                    new NotifyCollectionChangedEventArgs<TItem>(
                                        NotifyCollectionChangedAction.Move,
                                        new List<TItem>(moveRange.Select(x => x.Item)),
                                        insertIndex, removeIndex));
                            }
                        }
                    }
                    break;

                default:
                    // Handle removed items
                    if (changeEvent.OldItems != null)
                    {
                        // Only items whose Value is in the map are removed. Unknown or already
                        // hidden items are skipped with no event.
                        var oldKeys = new List<KeyValuePair<SortKey, TItem>>(changeEvent.OldItems.Count);

                        foreach (TItem item in changeEvent.OldItems)
                        {
                            var sortKey = CreateSortKey(item);

                            SortKey oldKey;
                            if (valuesIncluded.TryGetValue(sortKey.Value, out oldKey))
                            {
                                valuesIncluded.Remove(sortKey.Value);
                                oldKeys.Add(new KeyValuePair<SortKey, TItem>(oldKey, item));
                            }
                        }

                        // Descending order removes from the end of the list first, so positions
                        // found earlier are not shifted by later removals.
                        oldKeys.Sort(new KeyItemPairComparer(comparer, true));

                        // Execute list removal
                        List<TItem> removedPartial = new List<TItem>();

                        int prevIndex = 0;
                        // Limits each binary search to the part in front of the last removed
                        // range, because every remaining key sorts lower.
                        int from = sortedIds.Count;

                        foreach (var pair in oldKeys)
                        {
                            if (removedPartial.Count > 0)
                            {
                                // Extends the run when the key just before the run matches. For
                                // [a,b,c,d,e] removing d, c and a: d is found at 3, c at slot 2
                                // extends the run, then a differs from b at slot 1. So [c,d] is
                                // removed at 2, and a is found within [0,2) and removed at 0.
                                if (sortedIds[prevIndex - removedPartial.Count].Equals(pair.Key))
                                {
                                    removedPartial.Add(pair.Value);
                                    continue;
                                }
                                else
                                {
                                    from = prevIndex - removedPartial.Count + 1;
                                    sortedIds.RemoveRange(from, removedPartial.Count);

                                    if (CollectionChanged != null)
                                    {
                                        // Removals were collected from high to low, so they are
                                        // reversed to match the list order in the event.
                                        removedPartial.Reverse();
                                        CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, removedPartial, from));
                                    }
                                    removedPartial.Clear();
                                }
                            }

                            // Assumes the key is present. A negative result would throw in the
                            // range arithmetic when the run is flushed.
                            prevIndex = sortedIds.BinarySearch(0, from, pair.Key, comparer);
                            removedPartial.Add(pair.Value);
                        }

                        // Flushes the run the loop leaves open.
                        if (removedPartial.Count > 0)
                        {
                            from = prevIndex - removedPartial.Count + 1;
                            sortedIds.RemoveRange(from, removedPartial.Count);

                            if (CollectionChanged != null)
                            {
                                removedPartial.Reverse();
                                CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, removedPartial, from));
                            }
                            removedPartial.Clear();
                        }
                    }

                    // Handle added items
                    if (changeEvent.NewItems != null)
                    {
                        var unsortedKeys = new List<KeyValuePair<SortKey, TItem>>(changeEvent.NewItems.Count);
                        foreach (TItem item in changeEvent.NewItems)
                        {
                            var key = CreateSortKey(item);
                            // Skips items whose Value is already present, including a second copy
                            // within the same event, and items the filter hides.
                            if (!valuesIncluded.ContainsKey(key.Value) && !IsFilteredOutItem(item))
                            {
                                valuesIncluded.Add(key.Value, key);
                                unsortedKeys.Add(new KeyValuePair<SortKey, TItem>(key, item));
                            }
                        }

                        // Ascending order lets each search start at the last insert point and lets
                        // neighbouring additions share one insert position.
                        unsortedKeys.Sort(new KeyItemPairComparer(comparer, false));

                        int prevLastIndex = 0;
                        int insertInterval = 0;
                        int index = 0;

                        for (int i = 0; i < unsortedKeys.Count; i++)
                        {
                            var pair = unsortedKeys[i];

                            if (insertInterval > 0)
                            {
                                // New keys that all sort before the same existing key form one
                                // run. For [10,20,30] adding 5, 7 and 25: 5 and 7 both go before
                                // 10 and are inserted together at 0. Then 25 is found from index 2
                                // and inserted at 4.
                                if (index >= sortedIds.Count || comparer.Compare(pair.Key, sortedIds[index]) < 0)
                                {
                                    insertInterval++;
                                    continue;
                                }

                                var insertRange = unsortedKeys.GetRange(prevLastIndex, insertInterval);
                                sortedIds.InsertRange(index, insertRange.Select(x => x.Key));

                                if (CollectionChanged != null)
                                {
                                    CollectionChanged(this,
                                        new NotifyCollectionChangedEventArgs<TItem>(
                                            NotifyCollectionChangedAction.Add,
                                            new List<TItem>(insertRange.Select(x => x.Value)), index));
                                }

                                // Moves past the keys just inserted, so the next search starts
                                // behind them.
                                index += insertInterval;
                            }

                            // The key is absent, so the complement gives the slot before the first
                            // larger key, searching only from index onward.
                            index = ~sortedIds.BinarySearch(index, sortedIds.Count - index, pair.Key, comparer);
                            prevLastIndex = i;
                            insertInterval = 1;
                        }

                        // Inserts and announces the final run.
                        if (insertInterval > 0)
                        {
                            var insertRange = unsortedKeys.GetRange(prevLastIndex, insertInterval);
                            sortedIds.InsertRange(index, insertRange.Select(x => x.Key));

                            if (CollectionChanged != null)
                            {
                                CollectionChanged(this,
                                    new NotifyCollectionChangedEventArgs<TItem>(
                                        NotifyCollectionChangedAction.Add,
                                        new List<TItem>(insertRange.Select(x => x.Value)), index));
                            }
                        }
                    }
                    break;
            }

            // Notify appropriately for items that are filtered out
            if (notifyAdd.Count > 0)
                UpdateAndNotify(new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Add, notifyAdd));
            if (notifyRemove.Count > 0)
                UpdateAndNotify(new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, notifyRemove));
        }

        /// <summary>
        /// Returning true hides an item. The base view includes every item.
        /// </summary>
        protected virtual bool IsFilteredOutItem(TItem item)
        {
            return false;
        }

        /// <summary>
        /// The default assumes the key's Value is the item itself. Any other Value type makes the
        /// cast throw, so derived classes that store identifiers must override this.
        /// </summary>
        public virtual TItem GetValueFromSortKey(SortKey key)
        {
            return (TItem)(object)key.Value;
        }

        public virtual void Resort()
        {
        }

        /// <summary>
        /// sortedIds is the list given to SetSortKeys, so clearing it also empties the caller's
        /// list.
        /// </summary>
        public virtual void Dispose()
        {
            dispatcherQueue.Dispose();

            sortedIds.Clear();
            valuesIncluded.Clear();
        }

        #region Comparer implementations for item/key reordering
        /// <summary>
        /// Orders pairs by their SortKey alone. The reverse flag negates the result for the
        /// descending removal order.
        /// </summary>
        private class KeyItemPairComparer : Comparer<KeyValuePair<SortKey, TItem>>
        {
            private IComparer<SortKey> keyComparer;
            private bool reverse;

            public KeyItemPairComparer(IComparer<SortKey> keyComparer, bool reverse)
            {
                this.keyComparer = keyComparer;
                this.reverse = reverse;
            }

            public override int Compare(KeyValuePair<SortKey, TItem> x, KeyValuePair<SortKey, TItem> y)
            {
                if (!reverse)
                    return keyComparer.Compare(x.Key, y.Key);

                return -keyComparer.Compare(x.Key, y.Key);
            }
        }

        /// <summary>
        /// Carries an item being re-sorted, with both keys. NewKey and OldKey share one Value,
        /// because the old key was found by the new key's Value.
        /// </summary>
        private class ItemKeysTuple
        {
            private TItem item;
            private SortKey newKey, oldKey;

            public ItemKeysTuple(TItem item, SortKey newKey, SortKey oldKey)
            {
                this.item = item;
                this.newKey = newKey;
                this.oldKey = oldKey;
            }

            public TItem Item { get { return item; } }
            public SortKey NewKey { get { return newKey; } }
            public SortKey OldKey { get { return oldKey; } }
            public object Value { get { return OldKey.Value; } }
        }

        /// <summary>
        /// Orders re-sorted items by their old positions so that runs can be found in the current
        /// list.
        /// </summary>
        private class ItemKeysTupleOldKeyComparer : Comparer<ItemKeysTuple>
        {
            private IComparer<SortKey> keyComparer;
            private bool reverse;

            public ItemKeysTupleOldKeyComparer(IComparer<SortKey> keyComparer, bool reverse)
            {
                this.keyComparer = keyComparer;
                this.reverse = reverse;
            }

            public override int Compare(ItemKeysTuple x, ItemKeysTuple y)
            {
                if (!reverse)
                    return keyComparer.Compare(x.OldKey, y.OldKey);

                return -keyComparer.Compare(x.OldKey, y.OldKey);
            }
        }
        #endregion

        #region IEnumerable<TItem> Members

        public event EventHandler<NotifyCollectionChangedEventArgs<TItem>> CollectionChanged;

        /// <summary>
        /// Copies the keys first, so changes to the view during enumeration do not break the loop.
        /// Items are resolved one at a time as the loop advances.
        /// </summary>
        public IEnumerator<TItem> GetEnumerator()
        {
            var keys = this.sortedIds.ToArray();
            foreach (var key in keys)
                yield return GetValueFromSortKey(key);
        }

        #endregion

        #region IList<TItem> Members

        /// <summary>
        /// Searches with the stored key rather than a fresh one, because the item's current key may
        /// differ from the one it is sorted under until an update arrives. Items not in the map
        /// give -1.
        /// </summary>
        public int IndexOf(TItem item)
        {
            SortKey key;
            if (valuesIncluded.TryGetValue(CreateSortKey(item).Value, out key))
            {
                var bsearch = sortedIds.BinarySearch(key, comparer);
                return bsearch;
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
                // Only the upper bound is checked here. A negative index is rejected by the list's
                // own indexer.
                if (index >= sortedIds.Count)
                    throw new IndexOutOfRangeException();

                return GetValueFromSortKey(sortedIds[index]);
            }
            // The view is read-only, so every mutator throws.
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region ICollection<TItem> Members

        public void Add(TItem item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A constant-time check by Value that ignores position and sort order.
        /// </summary>
        public bool Contains(TItem item)
        {
            return valuesIncluded.ContainsKey(CreateSortKey(item).Value);
        }

        /// <summary>
        /// Follows enumeration order. The target array must have room for Count items from
        /// arrayIndex on.
        /// </summary>
        public void CopyTo(TItem[] array, int arrayIndex)
        {
            foreach (TItem item in this)
                array[arrayIndex++] = item;
        }

        public int Count
        {
            // Throws until SetSortKeys has supplied the list.
            get { return sortedIds.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(TItem item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator shares the snapshot enumeration above.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
