namespace RenriVel.Accounts
{
    /// <summary>
    ///     Available credentials usecases
    /// </summary>
    public enum CredentialsModelTypes
    {
        /// <summary>
        ///     This account is using own credentials
        /// </summary>
        UseAccountDefaults,
        /// <summary>
        ///     This account is pointed to account as
        ///     a subaccount that uses it's credentials
        /// </summary>
        UseBindingAccount,
        /// <summary>
        ///     Use anonymous user. Used in some special
        ///     cases of CalDav.
        /// </summary>
        Anonymous
    }
}
