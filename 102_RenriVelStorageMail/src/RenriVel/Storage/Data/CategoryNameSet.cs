using RenriVel.Collections;
using System.Linq;

namespace RenriVel.Storage.Data;

/// <summary>
/// Represents a set of case-insensitive unique category names.
/// </summary>
/// <param name="valueMap">
/// The dictionary to use for initializing the category names, keys represent
/// category names and values represent their ids in the database, a value of
/// 0 represents a new entry that will not have its id initialized until
/// <see cref="Commit(Action{IReadOnlyList{ulong}}, Func{string, ulong}, List{string})"/> is called.
/// </param>
/// <exception cref="ArgumentNullException"/>
public class CategoryNameSet(Dictionary<string, ulong> valueMap) : ISynchronizedSet<string>
{
    /// <summary>
    /// The dictionary is used as given, so its own comparer decides whether names match
    /// case-insensitively; every member locks on this same instance.
    /// </summary>
    private readonly Dictionary<string, ulong> values = valueMap ?? throw new ArgumentNullException(nameof(valueMap));
    /// <summary>
    /// Database ids of removed names that have not yet been handed to Commit; an id of 0 is never
    /// added here.
    /// </summary>
    private readonly List<ulong> removedIds = [];
    /// <summary>
    /// Names matching removedIds, kept after Commit clears the ids so RemovedCategoryNames still
    /// reports the last batch until the next removal starts a new one.
    /// </summary>
    private readonly List<string> removedCategoryNames = [];

    /// <summary>
    /// Create a <see cref="CategoryNameSet"/> instance from an array of string
    /// values and a method to store any new ids, assuming that the values
    /// don't currently exist in a database.
    /// </summary>
    /// <param name="values">
    /// An array of database values to store.
    /// </param>
    /// <param name="storeValue">
    /// A method that accepts a string value and returns an id, possibly
    /// implicitly storing that value in a database.
    /// </param>
    /// <returns></returns>
    public static CategoryNameSet From(IEnumerable<string> values, Func<string, ulong> storeValue)
    {
        // Duplicates that differ only by case are stored once, and storeValue is called only for
        // the first spelling seen.
        Dictionary<string, ulong> map = new(StringComparer.OrdinalIgnoreCase);
        foreach (string value in values)
            if (!map.ContainsKey(value))
                map[value] = storeValue(value);

        return new CategoryNameSet(map);
    }

    public bool Add(string item)
    {
        lock (values)
        {
            // A new name is stored with id 0, which marks it as unsaved until Commit assigns its
            // id.
            return values.TryAdd(item, 0UL);
        }
    }
    void ICollection<string>.Add(string item) => Add(item);
    public void Clear()
    {
        lock (values)
        {
            if (values.Count == 0) return;

            // Only names with a database id need deleting; unsaved entries (id 0) are just
            // dropped. removedCategoryNames is left unchanged here.
            removedIds.AddRange(values.Values.Where(v => v != 0));
            values.Clear();
        }
    }
    public bool Contains(string item)
    {
        lock (values)
        {
            return values.ContainsKey(item);
        }
    }
    public void CopyTo(string[] array, int arrayIndex)
    {
        lock (values)
        {
            foreach (string name in values.Keys)
                array[arrayIndex++] = name;
        }
    }
    public IEqualityComparer<string> Comparer => values.Comparer;
    public int Count
    {
        get
        {
            lock (values)
                return values.Count;
        }
    }
    public bool IsReadOnly => false;
    public bool Remove(string item)
    {
        lock (values)
        {
            if (values.TryGetValue(item, out var id))
            {
                if (id != 0)
                {
                    // When no removal is pending, the previous batch of names has already been
                    // committed, so its names are dropped before a new batch starts.
                    if (removedIds.Count == 0) removedCategoryNames.Clear();
                    removedIds.Add(id);
                    removedCategoryNames.Add(item);
                }

                return values.Remove(item);
            }

            return false;
        }
    }
    public IEnumerator<string> GetEnumerator()
    {
        lock (values)
        {
            // Both branches return a snapshot, so callers can enumerate without holding the lock
            // while the set changes.
            if (values.Count == 0) return Enumerable.Empty<string>().GetEnumerator();

            return ((IEnumerable<string>)values.Keys.ToArray()).GetEnumerator();
        }
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Calls <paramref name="removeIds"/> with the removed ids and clears the
    /// list of removed ids, then calls <paramref name="saveValue"/> for any
    /// new category names in the set.
    /// </summary>
    /// <param name="removeIds">
    /// An action to remove the removed ids from its database.
    /// </param>
    /// <param name="saveValue">
    /// A method that accepts a string value and returns an id, possibly
    /// implicitly storing that value in a database.
    /// </param>
    /// <param name="tempStringList">
    /// A temporary string list used to collect the new category names.
    /// </param>
    /// <exception cref="ArgumentNullException"/>
    public void Commit(Action<IReadOnlyList<ulong>> removeIds, Func<string, ulong> saveValue, List<string> tempStringList)
    {
        lock (values)
        {
            if (removedIds.Count > 0)
            {
                // Deletions run before inserts, so a name that was removed and then added again is
                // deleted under its old id and saved with a new one.
                removeIds(removedIds);
                removedIds.Clear();
            }

            // The caller's list is appended to without being cleared first, so it should be empty
            // on entry; names it already holds are saved too.
            tempStringList.AddRange(values.Where(v => v.Value == 0).Select(v => v.Key));
            if (tempStringList.Count > 0)
                foreach (string name in tempStringList)
                    values[name] = saveValue(name);
        }
    }

    public IEnumerable<string> RemovedCategoryNames
    {
        get
        {
            lock (values)
                return [.. removedCategoryNames];
        }
    }

    /// <summary>
    /// Removes all existing category names from the set that are not in
    /// <paramref name="newNames"/>.
    /// Adds any category names in <paramref name="newNames"/> that don't
    /// already exist in the set to it, so that it becomes the union of the set
    /// and <paramref name="newNames"/>.
    /// </summary>
    /// <param name="newNames">
    /// The category names to use as the main source. The set will become the
    /// set union of its members and the category names in
    /// <paramref name="newNames"/>.
    /// </param>
    /// <param name="tempList">
    /// A temporary list used to collect the category names to remove.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if changes were made, otherwise <see langword="false"/>.
    /// </returns>
    public bool Replace(HashSet<string> newNames, List<string> tempList)
    {
        bool changed = false;
        lock (values)
        {
            // Names found here are removed from newNames, which leaves only the names still to
            // add, so the caller's HashSet is changed by this call.
            foreach ((string name, _) in values)
                if (!newNames.Remove(name)) tempList.Add(name);

            if (tempList.Count > 0)
            {
                changed = true;
                // Cleared before the loop, so a batch that is not yet committed keeps its earlier
                // names.
                if (removedIds.Count == 0) removedCategoryNames.Clear();
                foreach (string name in tempList)
                {
                    ulong id = values[name];
                    values.Remove(name);
                    if (id != 0)
                    {
                        removedIds.Add(id);
                        removedCategoryNames.Add(name);
                    }
                }
            }

            if (newNames.Count > 0)
            {
                changed = true;
                foreach (string name in newNames)
                    values[name] = 0;
            }
        }

        return changed;
    }

    /// <summary>
    /// Replaces any values in the set that are in the dictionary's keys with
    /// the corresponding value from the dictionary.
    /// </summary>
    /// <param name="oldToNew">
    /// The dictionary to use in the replacement.
    /// </param>
    /// <param name="tempOld">
    /// A temporary list used to collect the category names to replace.
    /// </param>
    /// <param name="tempNew">
    /// A temporary list used to collect the replacement category names.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if changes were made, otherwise <see langword="false"/>.
    /// </returns>
    public bool Replace(Dictionary<string, string> oldToNew, List<string> tempOld, List<string> tempNew)
    {
        bool changed = false;
        lock (values)
        {
            // Example: with {"a","b"} and a map of "a" to "c", tempOld gets "a" and tempNew gets
            // "c"; "a" is removed with its id and "c" is added unsaved.
            foreach ((string name, _) in values)
                if (oldToNew.TryGetValue(name, out string? match))
                {
                    tempOld.Add(name);
                    tempNew.Add(match);
                }
            if (tempOld.Count > 0)
            {
                changed = true;
                if (removedIds.Count == 0) removedCategoryNames.Clear();
                foreach (string name in tempOld)
                {
                    ulong id = values[name];
                    values.Remove(name);
                    if (id != 0)
                    {
                        removedIds.Add(id);
                        removedCategoryNames.Add(name);
                    }
                }
            }

            if (tempNew.Count > 0)
            {
                changed = true;
                // A replacement that already exists is reset to 0 and its id is not kept in
                // removedIds, so Commit saves it again.
                foreach (string name in tempNew)
                    values[name] = 0;
            }
        }

        return changed;
    }

    private ISet<string> GetSet()
    {
        lock (values)
            return new HashSet<string>(values.Keys, StringComparer.OrdinalIgnoreCase);
    }

    public void ExceptWith(IEnumerable<string> other)
    {
        lock (values)
        {
            foreach (string name in other)
                if (values.TryGetValue(name, out ulong id))
                {
                    if (id != 0)
                    {
                        if (removedIds.Count == 0) removedCategoryNames.Clear();
                        removedIds.Add(id);
                        removedCategoryNames.Add(name);
                    }
                    values.Remove(name);
                }
        }
    }
    public void IntersectWith(IEnumerable<string> other)
    {
        lock (values)
        {
            // Names to drop are copied into a list before the loop so the dictionary is not
            // changed while the query still reads its keys.
            foreach (string name in values.Keys.Except(other, StringComparer.OrdinalIgnoreCase).ToList())
                if (values.TryGetValue(name, out ulong id))
                {
                    if (id != 0)
                    {
                        if (removedIds.Count == 0) removedCategoryNames.Clear();
                        removedIds.Add(id);
                        removedCategoryNames.Add(name);
                    }
                    values.Remove(name);
                }
        }
    }
    /// <summary>
    /// These checks work on a case-insensitive copy taken under the lock, so they do not hold the
    /// lock while reading other.
    /// </summary>
    public bool IsProperSubsetOf(IEnumerable<string> other) => GetSet().IsProperSubsetOf(other);
    public bool IsProperSupersetOf(IEnumerable<string> other) => GetSet().IsProperSupersetOf(other);
    public bool IsSubsetOf(IEnumerable<string> other) => GetSet().IsSubsetOf(other);
    public bool IsSupersetOf(IEnumerable<string> other)
    {
        lock (values)
        {
            foreach (string name in other)
                if (!values.ContainsKey(name)) return false;
        }

        return true;
    }
    public bool Overlaps(IEnumerable<string> other)
    {
        lock (values)
        {
            foreach (string name in other)
                if (values.ContainsKey(name)) return true;
        }

        return false;
    }
    public bool SetEquals(IEnumerable<string> other)
    {
        lock (values)
        {
            if (other is CategoryNameSet set)
            {
                // Both sets are locked in turn; two threads comparing a pair of sets in opposite
                // order could each hold one lock and wait on the other.
                lock (set.values)
                {
                    if (values.Count != set.values.Count) return false;
                    if (values.Count == 0) return true;

                    foreach (string name in set.values.Keys)
                        if (!values.ContainsKey(name))
                            return false;
                    return true;
                }
            }
            else if (other is ISynchronizedSet<string> syncSet)
            {
                // Counts come from two separate lock scopes, so the other set can change between
                // the count check and the ForEach.
                if (values.Count != ((ICollection<string>)syncSet).Count) return false;
                if (values.Count == 0) return true;

                bool eq = true;
                syncSet.ForEach(v => { if (!values.ContainsKey(v)) eq = false; });
                return eq;
            }
            else
            {
                // other is enumerated twice, once for the count and once for membership;
                // duplicates in other can make the counts differ even when the sets hold the same
                // names.
                if (values.Count != other.Count()) return false;
                if (values.Count == 0) return true;

                foreach (string name in other)
                    if (!values.ContainsKey(name))
                        return false;
                return true;
            }
        }
    }
    public void SymmetricExceptWith(IEnumerable<string> other)
    {
        lock (values)
        {
            // Uses this set's comparer, so differences in case alone do not count as separate
            // items.
            HashSet<string> otherSet = new(other, values.Comparer);
            List<string> removals = values.Keys.Where(k => otherSet.Contains(k)).ToList();
            List<string> additions = otherSet.Where(item => !values.ContainsKey(item)).ToList();
            foreach (string name in removals)
            {
                ulong id = values[name];
                if (id != 0)
                {
                    if (removedIds.Count == 0) removedCategoryNames.Clear();
                    removedIds.Add(id);
                    removedCategoryNames.Add(name);
                }
                values.Remove(name);
            }

            foreach (string item in additions)
                values.Add(item, 0);
        }
    }
    public void UnionWith(IEnumerable<string> other)
    {
        lock (values)
        {
            if (other is CategoryNameSet set)
            {
                lock (set.values)
                {
                    foreach (string name in set.values.Keys)
                        values.TryAdd(name, 0UL);
                    return;
                }
            }

            if (other is ISynchronizedSet<string> syncSet)
            {
                syncSet.ForEach(item => { values.TryAdd(item, 0UL); });
                return;
            }

            foreach (string item in other)
                values.TryAdd(item, 0UL);
        }
    }
    public HashSet<string> ToHashSet(IEqualityComparer<string>? comparer)
    {
        lock (values)
            return new HashSet<string>(values.Keys, comparer);
    }
    public string[] ToArray()
    {
        lock (values)
            return values.Keys.ToArray();
    }
    public List<string> ToList()
    {
        lock (values)
            return values.Keys.ToList();
    }
    public List<U> ToList<U>(Func<string, U> select)
    {
        lock (values)
            return values.Keys.Select(select).ToList();
    }
    public void ForEach(Action<string> action)
    {
        lock (values)
        {
            foreach (string name in values.Keys)
                action(name);
        }
    }
    public void ReplaceWith(IEnumerable<string> other)
    {
        lock (values)
        {
            // Every saved id is queued for deletion, even for names that are added back below;
            // those come back as new entries with id 0. removedCategoryNames is left unchanged.
            removedIds.AddRange(values.Values.Where(v => v != 0));
            values.Clear();

            if (other is CategoryNameSet set)
            {
                lock (set.values)
                {
                    foreach (string name in set.values.Keys)
                        values.TryAdd(name, 0UL);
                    return;
                }
            }

            if (other is ISynchronizedSet<string> syncSet)
            {
                syncSet.ForEach(item => { values.TryAdd(item, 0UL); });
                return;
            }

            foreach (string item in other)
                values.TryAdd(item, 0UL);
        }
    }
    public bool All(Func<string, bool> predicate)
    {
        lock (values)
            return values.Keys.All(predicate);
    }
    public bool Contains(string item, IEqualityComparer<string>? comparer)
    {
        lock (values)
            return values.Keys.Contains(item, comparer);
    }
}
