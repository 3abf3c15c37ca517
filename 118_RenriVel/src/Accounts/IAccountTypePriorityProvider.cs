namespace RenriVel.Accounts;

/// <summary>
/// Flags hold the set of active types only. The priority order itself is not carried in the value.
/// </summary>
public interface IAccountTypePriorityProvider
{
    /// <summary>
    /// Gets the current active account types as represented by the current priority order setting.
    /// </summary>
    AccountType PriorityAccountTypes { get; }
}
