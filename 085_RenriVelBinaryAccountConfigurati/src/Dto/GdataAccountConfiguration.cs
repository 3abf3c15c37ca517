/*
 * Shared base for the Gdata account kinds. It holds the binding configuration UID and reports
 * every instance's credentials model as UseBindingAccount.
 */
using System.Formats.Nrbf;
using RenriVel.Accounts;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public abstract class GdataAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
{
    /// <summary>
    /// Protected so subclasses can name it with nameof when reading it from their own record,
    /// because the base record constructor does not read it.
    /// </summary>
    protected string? bindingConfigurationUID;
    private CredentialsModelTypes accountCredentialsModel;

    /// <summary>
    /// Passes an empty password with passwordIsSet false.
    /// </summary>
    protected GdataAccountConfiguration(string accountName, string userName, bool enabled, int priority) : base(accountName, userName, "", false, enabled, priority) { }

    protected GdataAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context) { }

    public string? BindingConfigurationUID
    {
        get => bindingConfigurationUID;
        set => bindingConfigurationUID = value;
    }

    /// <summary>
    /// Returns UseBindingAccount for every instance.
    /// </summary>
    public CredentialsModelTypes AccountCredentialsModel => CredentialsModelTypes.UseBindingAccount;
}
