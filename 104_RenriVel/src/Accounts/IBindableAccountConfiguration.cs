namespace RenriVel.Accounts
{
    /// <summary>
    ///     Interface that provides configuration fields/properties 
    ///     for bindable accounts.
    /// </summary>
    public interface IBindableAccountConfiguration : IAccountConfiguration
    {
        /// <summary>
        ///     Configuration UID of the bound configuration
        /// </summary>
        string BindingConfigurationUID { get; set; }
        /// <summary>
        ///     Gets or sets credentials model of usage
        /// </summary>
        CredentialsModelTypes AccountCredentialsModel { get; set; }
    }
}
