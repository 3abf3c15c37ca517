using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RenriVel.AccessControl
{
    /// <summary>
    /// Represents an access control entry for a specific principal and access type (allow or deny).
    /// </summary>
    public sealed class AccessControlEntry
    {
        /// <summary>
        /// Entries are immutable after construction; Privileges returns a read-only view and
        /// AllPrivileges a fresh copy, so nothing outside can change what an entry carries.
        /// </summary>
        private readonly PrincipalReference principal;
        private readonly AccessControlType type;
        private readonly PrivilegeSet privileges;
        private readonly bool isProtected;
        private readonly string inheritedFrom;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlEntry"/> class.
        /// </summary>
        /// <param name="principal">The principal this entry grants access to.</param>
        /// <param name="type">The access control type.</param>
        /// <param name="privileges">The privileges granted to this principal.</param>
        /// <param name="isProtected">Whether inheritance is blocked.</param>
        /// <param name="inheritedFrom">The name of the source the inheritance comes from.</param>
        public AccessControlEntry(
            PrincipalReference principal,
            AccessControlType type,
            IEnumerable<Privilege> privileges,
            bool isProtected,
            string inheritedFrom)
        {
            if (principal == null) throw new System.ArgumentNullException("principal");
            if (privileges == null) throw new System.ArgumentNullException("privileges");

            this.principal = principal;
            this.type = type;
            // The caller's sequence is copied into a new set sorted by namespace then name, and a
            // later privilege with the same namespace and name as an earlier one is dropped.
            // Changes to the source afterwards do not reach this entry.
            this.privileges = new PrivilegeSet(privileges);
            this.isProtected = isProtected;
            // inheritedFrom is not checked and may be null.
            this.inheritedFrom = inheritedFrom;
        }

        /// <summary>
        /// Gets the referenced principal.
        /// </summary>
        public PrincipalReference Principal
        {
            get { return principal; }
        }

        /// <summary>
        /// Gets the access control type. <see cref="AccessControlType.Grant"/> means
        /// privileges will be granted, <see cref="AccessControlType.Deny"/> means privileges
        /// will be denied.
        /// </summary>
        public AccessControlType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets the privileges carried by this entry.
        /// </summary>
        public PrivilegeSet Privileges
        {
            // Each call wraps the same inner list in a read-only view, so Add, Remove, Clear,
            // UnionWith and ExceptWith throw NotSupportedException on what callers get back.
            get { return privileges.AsReadOnly(); }
        }

        /// <summary>
        /// Gets a new <see cref="PrivilegeSet"/> containing all the privileges carried by
        /// this entry, including all the privileges carried by all carried aggregated privileges.
        /// </summary>
        public PrivilegeSet AllPrivileges
        {
            get
            {
                // A writable copy is needed because UnionWith throws on a read-only set; the
                // entry's own privileges stay untouched.
                var set = new PrivilegeSet(privileges);
                foreach (var privilege in privileges)
                {
                    if (privilege.IsAggregated)
                    {
                        // Add skips anything already present, so a privilege reached through
                        // several aggregates appears once.
                        set.UnionWith(privilege.AllAggregatedPrivileges);
                    }
                }
                // The set is rebuilt on every access, so repeated reads return different
                // instances.
                return set.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this entry blocks inheritance.
        /// </summary>
        public bool IsProtected
        {
            get { return isProtected; }
        }

        /// <summary>
        /// Gets the name of the item from which the access entry was inherited.
        /// </summary>
        public string InheritedFrom
        {
            get { return inheritedFrom; }
        }
    }

    /// <summary>
    /// Represents an access control list.
    /// </summary>
    public class AccessControlList : List<AccessControlEntry>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlList"/> class.
        /// </summary>
        /// <param name="aces">The elements of the access control list.</param>
        public AccessControlList(IEnumerable<AccessControlEntry> aces)
            : base(aces)
        { }
    }

    /// <summary>
    /// Describes a reference to a principal entity.
    /// </summary>
    /// <remarks>
    /// Unlike <see cref="Principal"/> class, this class provides references for uniquely-identifiable entities
    /// <i>and</i> for "special" entities at the same time. Special entities do not have a common,
    /// unique URI-like ID set (this means the concept of "unique ID" is context sensitive), that is,
    /// "Owner" can mean "the user that created a resource" in one case, but can mean "the user that runs
    /// the fax machine" in a differenct service. Special entities are also context sensitive, so using
    /// an unknown special entity could lead to an error condition at runtime.
    /// </remarks>
    public sealed class PrincipalReference
    {
        private readonly PrincipalReferenceType type;
        /// <summary>
        /// Set only by the Principal overloads, so it is non-null only for Uri references built
        /// from a non-null principal.
        /// </summary>
        private readonly Principal referencedPrincipal;
        private readonly bool isInverted;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrincipalReference"/> class.
        /// </summary>
        /// <param name="type">The type of principal entity to reference.</param>
        /// <param name="isInverted">Specifies whether the target to be referenced should not be included
        /// in the use of the given principal reference.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="type"/> is <c>Uri</c>.</exception>
        /// <seealso cref="PrincipalReference(Principal, bool)"/>
        public PrincipalReference(PrincipalReferenceType type, bool isInverted)
        {
            // Uri can only come from the Principal overloads, so the type-only overloads never
            // produce a Uri reference.
            if (type == PrincipalReferenceType.Uri) throw new ArgumentOutOfRangeException("type");
            this.type = type;
            this.isInverted = isInverted;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrincipalReference"/> class.
        /// </summary>
        /// <param name="referencedPrincipal">The principal to reference.</param>
        /// <param name="isInverted">Specifies whether the target to be referenced should not be included
        /// in the use of the given principal reference.</param>
        public PrincipalReference(Principal referencedPrincipal, bool isInverted)
        {
            this.type = PrincipalReferenceType.Uri;
            this.referencedPrincipal = referencedPrincipal;
            this.isInverted = isInverted;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrincipalReference"/> class.
        /// </summary>
        /// <param name="type">The type of principal entity to reference.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="type"/> is <c>Uri</c>.</exception>
        /// <seealso cref="PrincipalReference(Principal, bool)"/>
        public PrincipalReference(PrincipalReferenceType type)
            : this(type, false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrincipalReference"/> class.
        /// </summary>
        /// <param name="referencedPrincipal">The principal to reference.</param>
        public PrincipalReference(Principal referencedPrincipal)
            : this(referencedPrincipal, false)
        { }

        /// <summary>
        /// Gets the type of principal entity referenced.
        /// </summary>
        public PrincipalReferenceType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets the referenced principal.
        /// </summary>
        public Principal ReferencedPrincipal
        {
            get { return referencedPrincipal; }
        }

        /// <summary>
        /// Gets a boolean value indicated whether this reference is "inverted", that is, whether the principal is <i>not</i> included in the reference.
        /// </summary>
        public bool IsInverted
        {
            get { return isInverted; }
        }

        /// <summary>
        /// Gets the display name of the referenced principal.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (type)
                {
                    case PrincipalReferenceType.Uri:
                        // Only Uri references take their name from the principal; all other types
                        // use fixed English labels.
                        return referencedPrincipal.DisplayName;
                    case PrincipalReferenceType.Authenticated:
                        return "Authenticated";
                    case PrincipalReferenceType.Unauthenticated:
                        return "Unauthenticated";
                    case PrincipalReferenceType.All:
                        return "All";
                    case PrincipalReferenceType.Owner:
                        return "Owner";
                    case PrincipalReferenceType.Group:
                        return "Group";
                    case PrincipalReferenceType.Self:
                        return "Self";
                    default:
                        // Values outside the listed cases give an empty name instead of throwing.
                        return string.Empty;
                }
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as PrincipalReference;
            if (other == null) return false;
            if (type != other.type) return false;
            // References of the same non-Uri type are always equal. IsInverted is never compared,
            // so an inverted and a plain reference to the same target are equal.
            if (type != PrincipalReferenceType.Uri) return true;
            return referencedPrincipal.Equals(other.referencedPrincipal);
        }

        public override int GetHashCode()
        {
            // Must stay in step with Equals: the principal's hash for Uri references, the type's
            // hash otherwise, with IsInverted left out.
            if (type == PrincipalReferenceType.Uri) return referencedPrincipal.GetHashCode();
            return type.GetHashCode();
        }
    }

    /// <summary>
    /// Represents a principal entity that is referenced by a <see cref="PrincipalReference"/>.
    /// </summary>
    public sealed class Principal
    {
        private readonly string uniqueId;
        private readonly string displayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="Principal"/> class.
        /// </summary>
        /// <param name="uniqueId">The unique ID of this entity.</param>
        /// <param name="displayName">The entity's display name.</param>
        public Principal(string uniqueId, string displayName)
        {
            if (uniqueId == null) throw new ArgumentNullException("uniqueId");
            if (displayName == null) throw new ArgumentNullException("displayName");

            this.uniqueId = uniqueId;
            this.displayName = displayName;
        }

        /// <summary>
        /// Gets the unique ID of this entity.
        /// </summary>
        public string UniqueId
        {
            get { return uniqueId; }
        }

        /// <summary>
        /// Gets this entity's display name.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as Principal;
            if (other == null) return false;
            // Identity is the unique ID alone, compared ordinally and case-sensitively; principals
            // with the same ID but different display names are equal.
            return UniqueId.Equals(other.UniqueId);
        }

        public override int GetHashCode()
        {
            // Must use only UniqueId, as Equals does.
            return UniqueId.GetHashCode();
        }
    }

    /// <summary>
    /// Provides a localizable description of a privilege.
    /// </summary>
    public sealed class PrivilegeDescription
    {
        private readonly System.Globalization.CultureInfo culture;
        private readonly string description;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivilegeDescription"/> class.
        /// </summary>
        /// <param name="language">The language of the description, using the IETF standard.</param>
        /// <param name="description">The description in this language.</param>
        public PrivilegeDescription(string language, string description)
            : this(System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag(language), description)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivilegeDescription"/> class.
        /// </summary>
        /// <param name="culture">The language of the description.</param>
        /// <param name="description">The description in this language.</param>
        public PrivilegeDescription(System.Globalization.CultureInfo culture, string description)
        {
            // Neither argument is checked, so Culture and Description can be null when built
            // through this overload.
            this.culture = culture;
            this.description = description;
        }

        /// <summary>
        /// Gets the language of this privilege description.
        /// </summary>
        public System.Globalization.CultureInfo Culture
        {
            get { return culture; }
        }

        /// <summary>
        /// Gets the description of the privilege in this language.
        /// </summary>
        public string Description
        {
            get { return description; }
        }
    }

    /// <summary>
    /// Represents a set of available <see cref="Privilege"/>s.
    /// </summary>
    /// <remarks>
    /// Services that support access control implement a <see cref="PrivilegeMap"/> to specify which
    /// kinds of privileges they make available. Services may use the same set for different resources
    /// or allow different maps to be returned for each resource. Of course, not
    /// all of these privileges are applicable to all resources; attempting to grant a privilege that
    /// does not make sense for a given resource
    /// </remarks>
    public sealed class PrivilegeMap
    {
        /// <summary>
        /// Top-level privileges only, in the order given; Privileges and GetAggregatingPrivileges
        /// start from these.
        /// </summary>
        private readonly List<Privilege> privileges;
        /// <summary>
        /// Every privilege at any depth, keyed by namespace URI, a colon, then name.
        /// </summary>
        private readonly Dictionary<string, Privilege> allPrivileges;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivilegeMap"/> class.
        /// </summary>
        /// <param name="privileges">The privileges in this map.</param>
        public PrivilegeMap(IEnumerable<Privilege> privileges)
        {
            this.privileges = new List<Privilege>(privileges);
            this.allPrivileges = new Dictionary<string, Privilege>();

            AddToAllPrivileges(this.privileges);
        }
        
        private void AddToAllPrivileges(IEnumerable<Privilege> privileges)
        {
            foreach (var privilege in privileges)
            {
                // A null namespace concatenates as empty, giving a key such as ":read". When two
                // privileges share a key, the one reached later in this depth-first walk replaces
                // the earlier one.
                allPrivileges[privilege.NamespaceUri + ':' + privilege.Name] = privilege;

                if (privilege.IsAggregated)
                {
                    // The recursion has no depth limit or visited check, so the aggregation tree
                    // must be finite and free of cycles.
                    AddToAllPrivileges(privilege.AggregatedPrivileges);
                }
            }
        }

        private IEnumerable<Privilege> GetAggregatingPrivileges(Privilege rootPrivilege, Privilege searchedPrivilege)
        {
            foreach (var aggregated in rootPrivilege.AggregatedPrivileges)
            {
                // Matching uses Privilege.Equals, not the namespace-and-name key used by the
                // lookups in this map.
                if (aggregated.Equals(searchedPrivilege))
                {
                    // Only the nearest aggregate holding the privilege is yielded, and its
                    // remaining children are skipped. Its own ancestors are not yielded.
                    yield return rootPrivilege;
                    yield break;
                }

                // Reached only while no earlier child matched; the search goes deeper to find a
                // direct parent further down.
                if (aggregated.IsAggregated)
                {
                    foreach (var item in GetAggregatingPrivileges(aggregated, searchedPrivilege))
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all aggregating privileges that include the given privilege, directly or indirectly.
        /// </summary>
        /// <param name="searchedPrivilege">The privilege to search.</param>
        /// <returns>A collection of <see cref="Privilege"/>s.</returns>
        public IEnumerable<Privilege> GetAggregatingPrivileges(Privilege searchedPrivilege)
        {
            foreach (var privilege in privileges)
            {
                // A top-level privilege that aggregates nothing cannot contain the searched one.
                if (!privilege.IsAggregated) continue;

                // A parent reachable from several top-level entries is yielded once per entry, so
                // the result can hold duplicates.
                foreach (var item in GetAggregatingPrivileges(privilege, searchedPrivilege))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Attempts to get a privilege by its namespace URI and name.
        /// </summary>
        /// <param name="namespaceUri">The namespace URI of the privilege, or <c>null</c> for an unqualified privilege.</param>
        /// <param name="name">The name of the privilege.</param>
        /// <param name="privilege">Receives the <see cref="Privilege"/> if found.</param>
        public bool TryGetPrivilegeByName(string namespaceUri, string name, out Privilege privilege)
        {
            // The key is built exactly as in AddToAllPrivileges: namespace "urn:x" with name
            // "read" looks up "urn:x:read", and a null namespace looks up ":read".
            return allPrivileges.TryGetValue(namespaceUri + ':' + name, out privilege);
        }

        /// <summary>
        /// Gets the top-level privileges.
        /// </summary>
        public IEnumerable<Privilege> Privileges
        {
            get { return privileges.AsReadOnly(); }
        }

        /// <summary>
        /// Gets all the privileges in this map, including all top-level privileges and all aggregated privileges.
        /// </summary>
        public IEnumerable<Privilege> AllPrivileges
        {
            // Values of the key map, so a privilege replaced by a later one with the same key is
            // not listed.
            get { return allPrivileges.Values; }
        }

        /// <summary>
        /// Gets a privilege by its qualified name.
        /// </summary>
        /// <param name="name">The qualified name of the privilege (<em>{uri}:name</em> notation).</param>
        public Privilege this[string name]
        {
            // Throws KeyNotFoundException for an unknown name; TryGetPrivilegeByName avoids that
            // when absence is expected.
            get { return allPrivileges[name]; }
        }
    }

    /// <summary>
    /// Represents a list of <see cref="Privilege"/>s.
    /// </summary>
    public sealed class PrivilegeSet : ICollection<Privilege>
    {
        /// <summary>
        /// Always kept sorted by comparer. Add, Remove and Contains rely on BinarySearch over it,
        /// and SetEquals relies on both sets sharing this order.
        /// </summary>
        private readonly List<Privilege> innerList;
        private readonly PrivilegeComparer comparer;
        private readonly bool readOnly;

        private class PrivilegeComparer : IComparer<Privilege>
        {
            public int Compare(Privilege x, Privilege y)
            {
                // Two privileges with the same namespace and name count as the same entry whatever
                // else differs. string.CompareTo orders by the current culture.
                int result = x.NamespaceUri.CompareTo(y.NamespaceUri);

                if (result != 0) return result;

                return x.Name.CompareTo(y.Name);
            }
        }

        /// <summary>
        /// The view shares the source's list instead of copying it, so later changes to the source
        /// show through the read-only view.
        /// </summary>
        private PrivilegeSet(PrivilegeSet set, bool readOnly)
        {
            this.innerList = set.innerList;
            this.comparer = set.comparer;
            this.readOnly = readOnly;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivilegeSet"/> class.
        /// </summary>
        public PrivilegeSet()
        {
            this.innerList = new List<Privilege>();
            this.comparer = new PrivilegeComparer();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivilegeSet"/> class.
        /// </summary>
        /// <param name="privileges">An enumerable sequence of privileges to add to this set.</param>
        public PrivilegeSet(IEnumerable<Privilege> privileges)
        {
            this.innerList = new List<Privilege>();
            this.comparer = new PrivilegeComparer();

            foreach (var privilege in privileges)
            {
                this.Add(privilege);
            }
        }

        /// <summary>
        /// Adds a privilege to this set.
        /// </summary>
        /// <param name="item">The privilege to add.</param>
        /// <returns><c>true</c> if the privilege was added to this set, or <c>false</c> if this set already contains a privilege with the same namespace and local name.</returns>
        /// <exception cref="System.NotSupportedException">This object is in a read-only state.</exception>
        public bool Add(Privilege item)
        {
            if (readOnly) throw new System.NotSupportedException();

            // BinarySearch returns the index when found, or the bitwise complement of the
            // insertion point: in [a, c], searching b gives ~1 = -2.
            int index = innerList.BinarySearch(item, comparer);

            // An existing entry with the same namespace and name is kept and the new one dropped.
            if (index >= 0) return false;

            // ~index turns the complement back into the insertion point (~-2 = 1), which keeps the
            // list sorted.
            innerList.Insert(~index, item);

            return true;
        }

        /// <summary>
        /// Gets a new <see cref="PrivilegeSet"/> backed by this set but protected from modifications.
        /// </summary>
        public PrivilegeSet AsReadOnly()
        {
            return new PrivilegeSet(this, true);
        }

        /// <summary>
        /// The interface version discards the result, so a duplicate is ignored without notice; a
        /// read-only set still throws.
        /// </summary>
        void ICollection<Privilege>.Add(Privilege item)
        {
            this.Add(item);
        }

        /// <summary>
        /// Removes all privileges from this set.
        /// </summary>
        /// <exception cref="System.NotSupportedException">This object is in a read-only state.</exception>
        public void Clear()
        {
            if (readOnly) throw new System.NotSupportedException();

            innerList.Clear();
        }

        /// <summary>
        /// Determines whether a privilege is set.
        /// </summary>
        /// <param name="item">The privilege to search for.</param>
        public bool Contains(Privilege item)
        {
            // Membership is by namespace and name through the comparer, not by Privilege.Equals.
            int index = innerList.BinarySearch(item, comparer);
            return index >= 0;
        }

        /// <summary>
        /// Copies the entire <see cref="PrivilegeSet"/> to a compatible one-dimensional array, starting at a particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied. The
        /// <see cref="Array"/> must have zero-based indexing.</param>
        /// <param name="arrayIndex">The 0-based index on <paramref name="array"/> where copying begins.</param>
        public void CopyTo(Privilege[] array, int arrayIndex)
        {
            // Items come out in sorted order, not in the order they were added.
            innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of <see cref="Privileges"/> contained in this set.
        /// </summary>
        public int Count
        {
            get { return innerList.Count; }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this set is operating as read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return readOnly; }
        }

        /// <summary>
        /// Removes a privilege.
        /// </summary>
        /// <param name="item">The object to remove from the set.</param>
        /// <returns><c>true</c> if <paramref name="item"/> was successfully removed from the set; otherwise,
        /// <c>false</c>. This method also returns false if <paramref name="item"/> is not found
        /// in the original set.</returns>
        public bool Remove(Privilege item)
        {
            if (readOnly) throw new System.NotSupportedException();

            // The match is found by namespace and name, so a different instance with the same pair
            // is removed.
            int index = innerList.BinarySearch(item, comparer);

            if (index < 0) return false;

            innerList.RemoveAt(index);

            return true;
        }

        /// <inheritdoc cref="List{T}.GetEnumerator" />
        public IEnumerator<Privilege> GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Determines whether this object and the other object contain the same privileges.
        /// The order of both sets does not affect the comparison.
        /// </summary>
        /// <param name="other">The object to compare.</param>
        /// <seealso cref="Privilege.Equals(Privilege)"/>
        public bool SetEquals(PrivilegeSet other)
        {
            if (other == null) throw new ArgumentNullException("other");

            // With equal counts checked first, the pairwise walk below covers both sets
            // completely.
            if (innerList.Count != other.Count) return false;

            using (var ourEnumerator = this.GetEnumerator())
            using (var otherEnumerator = other.GetEnumerator())
            {
                // Both lists share one sort order, so equal sets line up position by position;
                // each pair is then compared with Privilege.Equals.
                while (ourEnumerator.MoveNext() && otherEnumerator.MoveNext())
                {
                    if (!ourEnumerator.Current.Equals(otherEnumerator.Current))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Modifies the current <see cref="PrivilegeSet"/> object so that it contains all the privileges that were present in itself,
        /// the specified privilege set, or both.
        /// </summary>
        /// <param name="other">The set to compare to the current <see cref="PrivilegeSet"/> object.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="other"/> is <c>null</c>.</exception>
        /// <exception cref="System.NotSupportedException">This set is read-only.</exception>
        public void UnionWith(PrivilegeSet other)
        {
            if (other == null) throw new ArgumentNullException("other");
            // A null argument is reported before the read-only state.
            if (readOnly) throw new NotSupportedException();

            foreach (var item in other)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Removes all privileges in the specified collection from the current <see cref="PrivilegeSet"/> object.
        /// </summary>
        /// <param name="other">The privileges to remove from this set.</param>
        public void ExceptWith(PrivilegeSet other)
        {
            if (other == null) throw new ArgumentNullException("other");
            if (readOnly) throw new NotSupportedException();

            foreach (var item in other)
            {
                // Items not in this set are passed over without error.
                this.Remove(item);
            }
        }
    }

    /// <summary>
    /// Describes the level of restrictions on ACEs allowed, useful both when checking and generating ACLs.
    /// </summary>
    public sealed class Restrictions
    {
        /// <summary>
        /// Each property tests one bit, so one Restriction value can carry several restrictions at
        /// once.
        /// </summary>
        private readonly Restriction restrictions;

        /// <summary>
        /// Initializes a new instance of the <see cref="Restrictions"/> class.
        /// </summary>
        /// <param name="restrictions">The restrictions for this object.</param>
        public Restrictions(Restriction restrictions)
        {
            this.restrictions = restrictions;
        }

        /// <summary>
        /// Gets a boolean value indicating whether every ACE is required to be <see cref="AccessControlType.Grant"/>.
        /// </summary>
        public bool GrantOnly
        {
            get { return (restrictions & Restriction.GrantOnly) != 0; }
        }

        /// <summary>
        /// Gets a boolean value indicating whether inverted references are allowed.
        /// </summary>
        public bool NoInvert
        {
            get { return (restrictions & Restriction.NoInvert) != 0; }
        }

        /// <summary>
        /// Gets a boolean value indicating whether all deny entries must come before all grant entries.
        /// </summary>
        public bool DenyBeforeGrant
        {
            get { return (restrictions & Restriction.DenyBeforeGrant) != 0; }
        }

        /// <summary>
        /// Gets a boolean value indicating whether read-only entries are allowed.
        /// </summary>
        public bool ReadOnly
        {
            get { return (restrictions & Restriction.ReadOnly) != 0; }
        }

        /// <summary>
        /// Checks whether an access control list meets the restriction settings.
        /// </summary>
        /// <param name="acl">The access control list to check.</param>
        /// <returns><c>true</c> if the access control list meets the restrictions, <c>false</c> otherwise.</returns>
        public bool Check(AccessControlList acl)
        {
            // GrantOnly rejects every Deny entry, which already rules out any deny-after-grant
            // order, so DenyBeforeGrant is only checked without it.
            if (GrantOnly)
            {
                foreach (var ace in acl)
                {
                    if (ace.Type == AccessControlType.Deny)
                        return false;
                }
            }
            else if (DenyBeforeGrant)
            {
                // Turns true at the first Grant; any Deny after that fails. Deny, Grant, Deny
                // fails; Deny, Deny, Grant passes.
                bool found = false;

                foreach (var ace in acl)
                {
                    if (ace.Type == AccessControlType.Deny && found)
                    {
                        return false;
                    }

                    if (ace.Type == AccessControlType.Grant)
                    {
                        found = true;
                    }
                }
            }

            // Applied whichever of the checks above ran.
            if (NoInvert)
            {
                foreach (var ace in acl)
                {
                    if (ace.Principal.IsInverted)
                        return false;
                }
            }

            // An empty list meets every restriction. The ReadOnly flag takes no part in this
            // check.
            return true;
        }
    }
}
