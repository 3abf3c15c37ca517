namespace RenriVel.Accounts;

/// <summary>
/// An operation could not run because the account is offline; carries why it is offline.
/// </summary>
public class AccountOfflineException : AccountException
{
    public OfflineReason OfflineReason { get; }

    public AccountOfflineException(IAccount account, OfflineReason offlineReason)
        : base(account, $"The account {account.Configuration?.AccountName} is offline ({offlineReason}).")
    {
        OfflineReason = offlineReason;
    }
}
