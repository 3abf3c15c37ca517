/*
 * Describes the kinds of push-registration change as a closed set of records: adding or removing
 * given accounts with per-account tags, removing all accounts for a Firebase token, syncing a
 * collection of accounts, and setting or revoking a Firebase token. The add and remove variants
 * share a base that pairs each account with the tag at the same index.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using RenriVel.Accounts.Mail;
using RenriVel.Push.Api.Contracts;

namespace RenriVel.Accounts.Push;

internal abstract record RegistrationChange;

internal abstract record AddOrRemoveAccountsRegistrationChange : RegistrationChange
{
    protected AddOrRemoveAccountsRegistrationChange(IAccount[] accounts, string[] tags)
    {
        // Tags is a parallel array, and AggregateTags reads Tags[index] by account position, so
        // the lengths must match.
        if (accounts.Length != tags.Length)
            throw new ArgumentException("The number of tags must match the number of accounts.", nameof(tags));

        Accounts = accounts;
        Tags = tags;
    }

    public IAccount[] Accounts { get; }
    public string[] Tags { get; }

    /// <summary>
    /// For example, accounts a@x and b@y with tags t1 and t2 give "a@x: t1, b@y: t2".
    /// </summary>
    public string AggregateTags() => string.Join(", ", this.Accounts.Select((account, index) => $"{GetAccountEmail(account)}: {Tags[index]}"));

    private static string GetAccountEmail(IAccount account)
    {
        // Uses the account name when there is no bound mail account or its configuration is not a
        // MailAccountConfiguration.
        if (AccountUtils.GetBindingAccount<MailAccount>(account)?.Configuration is MailAccountConfiguration email)
        {
            return email.EmailAddress.Address;
        }
        else
        {
            return account.Configuration.AccountName;
        }
    }
};

internal record AddAccountsRegistrationChange(IAccount[] Accounts, string[] Tags) : AddOrRemoveAccountsRegistrationChange(Accounts, Tags);
internal record RemoveAccountsRegistrationChange(IAccount[] Accounts, string[] Tags) : AddOrRemoveAccountsRegistrationChange(Accounts, Tags);

internal record RemoveAllAccountsRegistrationChange(string FirebaseToken, string Tag) : RegistrationChange;
internal record SyncAccountsRegistrationChange(IReadOnlyCollection<IAccount> Accounts, string Tag) : RegistrationChange;

internal record SetFirebaseTokenRegistrationChange(string FirebaseToken, string Tag) : RegistrationChange;
internal record RevokeFirebaseTokenRegistrationChange(string Tag) : RegistrationChange;
