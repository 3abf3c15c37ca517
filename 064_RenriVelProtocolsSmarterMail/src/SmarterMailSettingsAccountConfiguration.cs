using RenriVel.Accounts;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.SmarterMail;

/// <summary>
/// Setup for a SmarterMail account that reaches the server's own APIs for the settings the CAL API
/// lacks. It is bound to another account through BindingConfigurationUID and creates a
/// SmarterMailSettingsAccount.
/// </summary>
public class SmarterMailSettingsAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
{
    [JsonIgnore]
    public override AccountType AccountType
    {
        get
        {
            return AccountType.Mail;
        }
    }

    [JsonIgnore]
    public override string ProtocolName
    {
        get
        {
            return "SmarterMail";
        }
    }

    public override IAccount CreateAccount(Storage.Data.DataStore localDataStore,
        Storage.Data.DataStore roamingDataStore,
        IBindingAccount bindingAccount,
        IInteractionController interactionController)
    {
        return new SmarterMailSettingsAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
    }

    protected string bindingConfigurationUID = null!;

    /// <summary>
    /// This is the UID of the configuration this one is bound to.
    /// </summary>
    public string BindingConfigurationUID
    {
        get
        {
            return this.bindingConfigurationUID;
        }
        set
        {
            if (this.bindingConfigurationUID == value)
            {
                return;
            }

            this.bindingConfigurationUID = value;
            this.OnPropertyChanged(nameof(this.BindingConfigurationUID));
        }
    }

    /// <summary>
    /// The account signs in with the credentials of the account it is bound to.
    /// </summary>
    [JsonIgnore]
    public CredentialsModelTypes AccountCredentialsModel { get => CredentialsModelTypes.UseBindingAccount; set { } }

    /// <summary>
    /// The host name of the SmarterMail server; its APIs are reached at https://ServerRoot/.
    /// </summary>
    public string ServerRoot { get; set; } = string.Empty;
}
