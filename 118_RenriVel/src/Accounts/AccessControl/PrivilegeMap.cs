/*
 * Indexes a tree of privileges for lookup and finds which privileges aggregate a given one. The
 * constructor keeps the given roots in order, then walks every aggregated child recursively into
 * one flat dictionary keyed "namespaceUri:name", so lookups also reach nested privileges; a later
 * privilege with the same key replaces an earlier one. Aggregation searches start only from the
 * roots and walk downward.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Accounts.AccessControl;

/// <summary>
/// Maps privileges to their expansions.
/// </summary>
public sealed class PrivilegeMap
{
    /// <summary>
    /// Top-level privileges in constructor order; only these start aggregation searches.
    /// </summary>
    private readonly List<Privilege> privileges;
    /// <summary>
    /// Every privilege reachable from the roots, so nested ones can be found by key.
    /// </summary>
    private readonly Dictionary<string, Privilege> allPrivileges;

    public PrivilegeMap(params Privilege[] privileges)
    {
        this.privileges = new List<Privilege>(privileges);
        allPrivileges = new Dictionary<string, Privilege>();
        AddToAllPrivileges(this.privileges);
    }

    private void AddToAllPrivileges(IEnumerable<Privilege> privileges)
    {
        foreach (var privilege in privileges)
        {
            // Namespace "ns" with name "read" is stored under "ns:read"; TryGetPrivilegeByName and
            // the indexer rely on this same key.
            allPrivileges[privilege.NamespaceUri + ":" + privilege.Name] = privilege;
            if (privilege.IsAggregated)
            {
                AddToAllPrivileges(privilege.AggregatedPrivileges);
            }
        }
    }

    private IEnumerable<Privilege> GetAggregatingPrivileges(Privilege rootPrivilege, Privilege searchedPrivilege)
    {
        foreach (var privilege in rootPrivilege.AggregatedPrivileges)
        {
            // A match yields this aggregate once, and the remaining children of this aggregate and
            // their subtrees are not visited.
            if (privilege.Equals(searchedPrivilege))
            {
                yield return rootPrivilege;
                break;
            }

            // Earlier children are searched depth-first before later ones. Example: with A
            // containing B and B containing C, searching C from A yields B.
            if (privilege.IsAggregated)
            {
                foreach (var aggregatingPrivilege in GetAggregatingPrivileges(privilege, searchedPrivilege))
                {
                    yield return aggregatingPrivilege;
                }
            }
        }
    }

    public IEnumerable<Privilege> GetAggregatingPrivileges(Privilege searchedPrivilege, bool includeRoot = false)
    {
        foreach (var rootPrivilege in privileges)
        {
            // Roots that aggregate nothing are skipped, so a root is never matched against the
            // searched privilege itself.
            if (rootPrivilege.IsAggregated)
            {
                bool anyFound = false;
                foreach (var privilege in GetAggregatingPrivileges(rootPrivilege, searchedPrivilege))
                {
                    anyFound = true;
                    yield return privilege;
                }
                // The root comes after the aggregates found beneath it. In the A, B, C example,
                // includeRoot yields B and then A.
                if (anyFound && includeRoot)
                {
                    yield return rootPrivilege;
                }
            }
        }
    }

    public bool TryGetPrivilegeByName(string namespaceUri, string name, [NotNullWhen(true)] out Privilege? privilege)
    {
        return allPrivileges.TryGetValue(namespaceUri + ":" + name, out privilege);
    }

    public IEnumerable<Privilege> Privileges
    {
        get { return privileges.AsReadOnly(); }
    }

    public IEnumerable<Privilege> AllPrivileges
    {
        get { return allPrivileges.Values; }
    }

    public Privilege this[string name]
    {
        // Takes the joined key, such as "ns:read", and throws KeyNotFoundException when the key is
        // absent.
        get { return allPrivileges[name]; }
    }
}
