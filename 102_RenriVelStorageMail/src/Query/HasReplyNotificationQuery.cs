using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Represents a query condition where any records have a <see
/// cref="MailReplyNotification"/> value.
/// </summary>
public class HasReplyNotificationQuery : QueryCondition
{
    /// <summary>
    /// <see langword="true"/> to exclude records that don't have a repeated
    /// reply, otherwise <see langword="false" />.
    /// </summary>
    public bool UnrepliedOnly { get; private set; }

    /// <summary>
    /// Create a new instance that has an optional value to only match records
    /// that have no repeated reply in its notifications.
    /// </summary>
    /// <param name="unrepliedOnly">
    /// <see langword="true"/> to exclude records that don't have a repeated
    /// reply, otherwise <see langword="false" />, the default.
    /// </param>
    public HasReplyNotificationQuery(bool unrepliedOnly = false)
    {
        UnrepliedOnly = unrepliedOnly;
    }

    /// <summary>
    /// The unrepliedOnly option does not change which properties are read; the same two fields are
    /// used either way.
    /// </summary>
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        yield return "resetNotifications";
        yield return "flags";
    }

    /// <summary>
    /// All instances with the same UnrepliedOnly value are equal, which matches the hash.
    /// </summary>
    public override int GetHashCode()
        => UnrepliedOnly.GetHashCode();
    public override bool Equals(object? obj)
    {
        return obj is HasReplyNotificationQuery query &&
            query.UnrepliedOnly == UnrepliedOnly;
    }
}
