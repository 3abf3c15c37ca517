// AccessControlEntry, AccessControlList, PrincipalReference, Principal and PrivilegeDescription, as in
// 104_RenriVel/src/AccessControl/AccessControl.cs, in the namespace their current users name.
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RenriVel.Accounts.AccessControl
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

}
