using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Represents a condition where a query's mail is in the specified
/// account(s).
/// </summary>
public class AccountIdQuery : ListQuery<string>
{
    /// <summary>
    /// Creates a new instance matches all records that are in the specified
    /// account.
    /// </summary>
    /// <param name="accountId">
    /// An account id.
    /// </param>
    public AccountIdQuery(string accountId) :
        base("account", accountId)
    { }

    /// <summary>
    /// Creates a new instance matches all records that are in the specified
    /// account.
    /// </summary>
    /// <param name="accountIds">
    /// Any number of account ids.
    /// </param>
    public AccountIdQuery(IReadOnlyCollection<string> accountIds) :
        base("account", accountIds)
    { }
}
