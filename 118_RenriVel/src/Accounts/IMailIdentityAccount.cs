/*
 * An account that exposes its mail identities as addresses.
 */
using RenriVel.Mail;
using System.Collections.Generic;

namespace RenriVel.Accounts;

public interface IMailIdentityAccount : IAccount
{
    IEnumerable<MailAddress> Identities { get; }
}
