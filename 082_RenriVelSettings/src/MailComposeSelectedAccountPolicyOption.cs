/*
 * Enumerates compose account policies; no member has the value 2, and DoNotSelectAnyAccount is 3.
 */
namespace RenriVel.Settings;

public enum MailComposeSelectedAccountPolicyOption
{
    FallbackToDefaultAccount = 0,
    AlwaysUseDefaultAccount = 1,
    DoNotSelectAnyAccount = 3
}
