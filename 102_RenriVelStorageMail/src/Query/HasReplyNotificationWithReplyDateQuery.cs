using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Represents a query condition where any records have a <see
/// cref="MailReplyNotification"/> value.
/// </summary>
public class HasReplyNotificationWithReplyDateQuery : QueryCondition
{
    /// <summary>
    /// Create a new instance.
    /// </summary>
    public HasReplyNotificationWithReplyDateQuery()
    {
    }

    /// <summary>
    /// Reads the same properties as HasReplyNotificationQuery.
    /// </summary>
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        // This class does not override Equals or GetHashCode, so the base class decides equality.
        yield return "resetNotifications";
        yield return "flags";
    }
}
