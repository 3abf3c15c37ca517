/*
 * A public folder entry with an id, a display name, a has-children flag and a subscription flag,
 * all set once.
 */
namespace RenriVel.Accounts;

public class PublicFolder
{
    public PublicFolder(string uniqueId, string displayName, bool hasChildren, bool isSubscribedTo)
    {
        UniqueId = uniqueId;
        DisplayName = displayName;
        HasChildren = hasChildren;
        IsSubscribedTo = isSubscribedTo;
    }

    public string UniqueId { get; private set; }

    public string DisplayName { get; private set; }

    public bool HasChildren { get; private set; }

    public bool IsSubscribedTo { get; private set; }
}
