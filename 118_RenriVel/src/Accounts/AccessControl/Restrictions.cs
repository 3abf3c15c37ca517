/*
 * Wraps a Restriction flag value and checks an access control list against it. Each property tests
 * one flag bit. Check scans the entries in order and applies GrantOnly, or DenyBeforeGrant only
 * when GrantOnly is unset, then applies NoInvert on its own. ReadOnly is exposed but Check does
 * not read it.
 */
namespace RenriVel.Accounts.AccessControl;

/// <summary>
/// Represents restrictions that are applied to an ACL.
/// </summary>
public sealed class Restrictions
{
    /// <summary>
    /// Combined flags; any mix of bits is accepted as given.
    /// </summary>
    private readonly Restriction restrictions;

    public Restrictions(Restriction restrictions)
    {
        this.restrictions = restrictions;
    }

    /// <summary>
    /// Gets a value indicating if there can only be grants in the ACL.
    /// </summary>
    public bool GrantOnly
    {
        get { return (restrictions & Restriction.GrantOnly) != 0; }
    }

    public bool NoInvert
    {
        get { return (restrictions & Restriction.NoInvert) != 0; }
    }

    public bool DenyBeforeGrant
    {
        get { return (restrictions & Restriction.DenyBeforeGrant) != 0; }
    }

    public bool ReadOnly
    {
        get { return (restrictions & Restriction.ReadOnly) != 0; }
    }

    public bool Check(AccessControlList acl)
    {
        // A list with no deny entries also meets DenyBeforeGrant, so GrantOnly takes precedence.
        if (GrantOnly)
        {
            foreach (var ace in acl)
            {
                if (ace.Type == AccessControlType.Deny)
                {
                    return false;
                }
            }
        }
        else if (DenyBeforeGrant)
        {
            // Becomes true at the first grant. After that, any deny fails the check: deny, grant,
            // deny fails at the third entry, while deny, deny, grant passes.
            bool grantAllowed = false;
            foreach (var ace in acl)
            {
                if (ace.Type == AccessControlType.Deny && grantAllowed)
                {
                    return false;
                }
                if (ace.Type == AccessControlType.Grant)
                {
                    grantAllowed = true;
                }
            }
        }

        if (NoInvert)
        {
            foreach (var ace in acl)
            {
                // An inverted principal fails the check whatever the entry's type.
                if (ace.Principal.IsInverted)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
