using System;

namespace RenriVel.IM;

public class ItemReaction
{
    public ItemReaction(ulong contactId, string userUin, string name, string customUrl)
    {
        ContactId = contactId;
        UserUin = userUin;
        Name = name;
        ShortName = name;
        CustomUrl = customUrl;

        //Remove skin tone from emoji name
        string[] parts = name.Split("::");
        // For example, "smile::tone2" gives ShortName "smile" and SkinTone "tone2". Any text after
        // a second "::" is dropped.
        if (parts.Length > 1)
        {
            ShortName = parts[0];
            SkinTone = parts[1];
        }
    }

    /// <summary>
    /// ID of the contact/chat
    /// </summary>
    public ulong ContactId { get; }

    /// <summary>
    /// UIN of the user who reacted
    /// </summary>
    public string UserUin { get; }

    public string Name { get; }

    public string ShortName { get; }

    public string? SkinTone { get; }

    /// <summary>
    /// In case of custom emojii (from URL), load from this URL
    /// </summary>
    public string? CustomUrl { get; }

    /// <summary>
    /// Two reactions count as the same when user, short name and skin tone match. ContactId,
    /// CustomUrl and the full Name are ignored.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(UserUin, ShortName, SkinTone);
    public override bool Equals(object? obj) => GetHashCode() == obj?.GetHashCode();
    public static bool operator ==(ItemReaction? left, ItemReaction? right)
    {
        if (left is null) return right is null;
        return left.Equals(right);
    }
    public static bool operator !=(ItemReaction? left, ItemReaction? right) => !(left == right);

    public override string ToString()
    {
        return Name;
    }
}
