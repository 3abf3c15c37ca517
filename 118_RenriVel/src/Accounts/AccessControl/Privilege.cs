using System.Globalization;

namespace RenriVel.Accounts.AccessControl;

/// <summary>
/// An access right, identified by its namespace URI and name, as in WebDAV ACL (RFC 3744). An
/// aggregate privilege stands for the privileges it contains; an abstract privilege cannot be put
/// into an access control entry on its own.
/// </summary>
public sealed class Privilege
{
    private readonly PrivilegeDescription description;

    public Privilege(string namespaceUri, string name, PrivilegeDescription description, bool isAbstract, params Privilege[] aggregatedPrivileges)
    {
        NamespaceUri = namespaceUri;
        Name = name;
        this.description = description;
        IsAbstract = isAbstract;
        AggregatedPrivileges = new PrivilegeSet(aggregatedPrivileges ?? []).AsReadOnly();
    }

    public string NamespaceUri { get; }

    public string Name { get; }

    public bool IsAbstract { get; }

    /// <summary>
    /// The privileges this one contains directly.
    /// </summary>
    public PrivilegeSet AggregatedPrivileges { get; }

    public bool IsAggregated => AggregatedPrivileges.Count > 0;

    /// <summary>
    /// The privileges this one contains, directly or through the privileges it contains.
    /// </summary>
    public PrivilegeSet AllAggregatedPrivileges
    {
        get
        {
            var all = new PrivilegeSet();
            foreach (var privilege in AggregatedPrivileges)
            {
                all.Add(privilege);
                if (privilege.IsAggregated) all.UnionWith(privilege.AllAggregatedPrivileges);
            }

            return all;
        }
    }

    /// <summary>
    /// The description, or the name when there is none; the description has one language only, so
    /// the culture asked for does not change it.
    /// </summary>
    public string GetDescription(CultureInfo culture) => description?.Description ?? Name;

    public override bool Equals(object? obj) => obj is Privilege other && NamespaceUri == other.NamespaceUri && Name == other.Name;

    public override int GetHashCode() => (NamespaceUri?.GetHashCode() ?? 0) ^ (Name?.GetHashCode() ?? 0);

    public override string ToString() => NamespaceUri + Name;
}
