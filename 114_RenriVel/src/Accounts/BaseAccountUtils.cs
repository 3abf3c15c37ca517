using System;
using System.Linq;
using RenriVel.Accounts.Mail;

namespace RenriVel.Accounts;

/// <summary>
/// Matching rules shared by the managed (MDM) configuration code.
/// </summary>
public static class BaseAccountUtils
{
    /// <summary>
    /// A managed configuration matches an existing one when both sign in with the same username,
    /// either on the binding configurations themselves or on a subaccount of the same protocol;
    /// usernames are compared without case and empty ones never match.
    /// </summary>
    public static bool MDMMatchAccountsByProtocolsOrCredentialsUsername(MailAccountConfiguration managed, MailAccountConfiguration existing)
    {
        if (SameUsername(managed.Credentials?.Username, existing.Credentials?.Username))
            return true;

        return managed.AccountConfigurations.Any(m => existing.AccountConfigurations.Any(e =>
            string.Equals(m.ProtocolName, e.ProtocolName, StringComparison.Ordinal) && SameUsername(m.Credentials?.Username, e.Credentials?.Username)));
    }

    private static bool SameUsername(string? a, string? b)
        => !string.IsNullOrWhiteSpace(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
}
