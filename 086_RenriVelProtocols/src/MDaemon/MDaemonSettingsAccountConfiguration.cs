using RenriVel.Accounts;
using RenriVel.Mail;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.MDaemon;

/// <summary>
/// Setup for an MDaemon account that manages the mail server's user settings (automatic replies,
/// forwarding, aliases). It is bound to another account through BindingConfigurationUID, whose
/// credentials it uses, and creates an MDaemonSettingsAccount.
/// </summary>
public class MDaemonSettingsAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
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
            return "MDaemon";
        }
    }

    public override IAccount CreateAccount(Storage.Data.DataStore localDataStore,
        Storage.Data.DataStore roamingDataStore,
        IBindingAccount bindingAccount,
        IInteractionController interactionController)
    {
        return new MDaemonSettingsAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
    }

    private MailAddress[]? aliases;

    protected string bindingConfigurationUID = null!;

    /// <summary>
    /// This is the UID of the configuration this one is bound to. Setting the same value again
    /// raises no change notification.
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
    /// The account signs in with the credentials of the account it is bound to. The setter does
    /// nothing, so assigned values are dropped, and the property is kept out of the JSON form.
    /// </summary>
    [JsonIgnore]
    public CredentialsModelTypes AccountCredentialsModel { get => CredentialsModelTypes.UseBindingAccount; set { } }

    /// <summary>
    /// The addresses the server knows for the user. The getter never returns null: a null field
    /// reads as an empty array.
    /// </summary>
    public MailAddress[] Aliases
    {
        get
        {
            return this.aliases ?? [];
        }
        set
        {
            this.aliases = value;
            this.OnPropertyChanged(nameof(this.Aliases));
        }
    }

    /// <summary>
    /// The host name of the MDaemon server; its discovery document is read from
    /// https://ServerRoot/MDDP.
    /// </summary>
    public string ServerRoot { get; set; } = string.Empty;
}
