/*
 * Lists how a bindable account gets credentials: account defaults, a binding account, or
 * anonymous.
 */
namespace RenriVel.BinaryAccountConfiguration.Dto
{
    public enum CredentialsModelTypes
    {
        UseAccountDefaults,
        UseBindingAccount,

        Anonymous
    }
}
