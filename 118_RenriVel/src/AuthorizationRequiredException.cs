/*
 * Account-bound exception that passes the account and optional message straight to
 * AccountException.
 */
using RenriVel.Accounts;

using System.Diagnostics.CodeAnalysis;

namespace RenriVel;

public class AuthorizationRequiredException : AccountException
{
    public AuthorizationRequiredException(IAccount account, string? message) : base(account, message)
    {

    }
}
