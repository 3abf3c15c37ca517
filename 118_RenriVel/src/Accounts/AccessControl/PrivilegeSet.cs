using System.Collections;

namespace RenriVel.Accounts.AccessControl;

/// <summary>
/// Represents a set of Privileges. A Privilege is identified by its namespace URI and its name.
/// Note that none functions of this class are thread-safe - it is the user responsibility to
/// synchronize the usage of this class.
/// </summary>
public sealed class PrivilegeSet : ICollection<Privilege>
{
    /// <summary>
    /// Kept sorted by NamespaceUri, then Name. Add, Contains, Remove and SetEquals all depend on
    /// that order.
    /// </summary>
    private readonly List<Privilege> innerList;
    private readonly PrivilegeComparer comparer;
    private readonly bool readOnly;

    /// <summary>
    /// The new set shares innerList with its source, so later changes to the source show through
    /// the read-only view.
    /// </summary>
    private PrivilegeSet(PrivilegeSet set, bool readOnly)
    {
        innerList = set.innerList;
        comparer = set.comparer;
        this.readOnly = readOnly;
    }

    public PrivilegeSet()
    {
        innerList = new List<Privilege>();
        comparer = new PrivilegeComparer();
        readOnly = false;
    }

    public PrivilegeSet(IEnumerable<Privilege> privileges)
    {
        innerList = new List<Privilege>();
        comparer = new PrivilegeComparer();
        readOnly = false;

        foreach (var item in privileges)
        {
            Add(item);
        }
    }

    public bool Add(Privilege item)
    {
        if (readOnly)
        {
            throw new NotSupportedException();
        }

        // When the item is not found, BinarySearch returns the bitwise complement of the insertion
        // point. ~index therefore inserts it in sorted position.
        int index = innerList.BinarySearch(item, comparer);
        if (index >= 0)
        {
            // A privilege with the same namespace and name is already present, so the stored one
            // is kept and false is returned.
            return false;
        }
        innerList.Insert(~index, item);
        return true;
    }

    /// <summary>
    /// Returns a read only copy of this Set.
    /// </summary>
    /// <returns>Read only instance of this Set.</returns>
    public PrivilegeSet AsReadOnly()
    {
        return new PrivilegeSet(this, true);
    }

    /// <summary>
    /// The explicit interface form drops the duplicate-indicating bool.
    /// </summary>
    void ICollection<Privilege>.Add(Privilege item)
    {
        Add(item);
    }

    public void Clear()
    {
        if (readOnly)
        {
            throw new NotSupportedException();
        }
        // Any read-only view made by AsReadOnly is emptied as well.
        innerList.Clear();
    }

    public bool Contains(Privilege item)
    {
        return innerList.BinarySearch(item, comparer) >= 0;
    }

    public void CopyTo(Privilege[] array, int arrayIndex)
    {
        innerList.CopyTo(array, arrayIndex);
    }

    public int Count
    {
        get { return innerList.Count; }
    }

    public bool IsReadOnly
    {
        get { return readOnly; }
    }

    public bool Remove(Privilege item)
    {
        if (readOnly)
        {
            throw new NotSupportedException();
        }

        int index = innerList.BinarySearch(item, comparer);
        if (index < 0)
        {
            return false;
        }
        innerList.RemoveAt(index);
        return true;
    }

    public IEnumerator<Privilege> GetEnumerator()
    {
        return innerList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Determines whether the current set contains a Privilege that are equal to another Privilege, 
    /// assuming that items are ordered by NamespaceUri and then by Name.
    /// </summary>
    /// <returns><c>True</c> if the collections are equal; otherwise, <c>false</c>.</returns>
    /// <param name="other">The collection to compare to the current.</param>
    /// <exception cref="System.ArgumentNullException">"<paramref name="other"/> is <c>null</c>"</exception>
    /// <remarks>This method expects items to be ordered by NamespaceUri and then by Name.</remarks>
    public bool SetEquals(PrivilegeSet other)
    {
        // Position-by-position comparison is valid because both lists use the same sort order.
        // Items are matched with Privilege.Equals, not with the comparer.
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        if (innerList.Count != other.Count)
        {
            return false;
        }

        using (IEnumerator<Privilege> enumerator = GetEnumerator())
        using (IEnumerator<Privilege> otherEnumerator = other.GetEnumerator())
        {
            while (enumerator.MoveNext() && otherEnumerator.MoveNext())
            {
                if (!enumerator.Current.Equals(otherEnumerator.Current))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public void UnionWith(PrivilegeSet other)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        if (readOnly)
        {
            throw new NotSupportedException();
        }

        // Goes through Add, so duplicates are skipped and the order is kept.
        foreach (var item in other)
        {
            Add(item);
        }
    }

    public void ExceptWith(PrivilegeSet other)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        if (readOnly)
        {
            throw new NotSupportedException();
        }

        // Items not present are ignored, since Remove returns false.
        foreach (var item in other)
        {
            Remove(item);
        }
    }

    /// <summary>
    /// A null privilege sorts before a non-null one. The strings are compared with
    /// string.CompareTo, which is culture-sensitive.
    /// </summary>
    private class PrivilegeComparer : IComparer<Privilege>
    {
        public int Compare(Privilege? x, Privilege? y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            int result = x.NamespaceUri.CompareTo(y.NamespaceUri);
            if (result != 0)
            {
                return result;
            }
            return x.Name.CompareTo(y.Name);
        }
    }
}
