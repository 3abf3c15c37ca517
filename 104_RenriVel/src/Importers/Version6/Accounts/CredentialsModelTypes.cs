/*
 * Credential choices numbered zero to two, the later two implicitly.
 */
namespace RenriVel.Import.Version6.Accounts
{
    public enum CredentialsModelTypes
    {
        UseAccountDefaults = 0,
        UseBindingAccount,
        Anonymous,
    }
}
