/*
 * Reports itself as a mail account with protocol name "GarviLix" and hands itself to each
 * GarviLixSettingsAccount that CreateAccount builds. It also stores the server root and a list of
 * alias mail addresses. BindingConfigurationUID and Aliases raise a change notification when set;
 * ServerRoot does not.
 */
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols.GarviLix.Classes;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.GarviLix;

/// <summary>
/// Setup for a GarviLix account that manages mail server user settings. It is bound to another
/// account through BindingConfigurationUID and creates a GarviLixSettingsAccount.
/// </summary>
public class GarviLixSettingsAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
{
    public override AccountType AccountType
    {
        get
        {
            return AccountType.Mail;
        }
    }
    public override string ProtocolName
    {
        get
        {
            return "GarviLix";
        }
    }


    public override IAccount CreateAccount(Storage.Data.DataStore localDataStore,
        Storage.Data.DataStore roamingDataStore,
        IBindingAccount bindingAccount,
        IInteractionController interactionController)
    {
        return new GarviLixSettingsAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
    }


    private MailAddress[]? aliases;


    /// <summary>
    /// Stays null until a value is assigned, so the getter can return null for a new configuration.
    /// </summary>
    protected string bindingConfigurationUID = null!;

    public string BindingConfigurationUID
    {
        get
        {
            return this.bindingConfigurationUID;
        }
        set
        {
            // Assigning the same value again raises no change notification.
            if (this.bindingConfigurationUID == value)
            {
                return;
            }

            this.bindingConfigurationUID = value;
            this.OnPropertyChanged(nameof(this.BindingConfigurationUID));
        }
    }



    /// <summary>
    /// Always reports the account defaults. Values assigned to it are discarded, and it is left out
    /// of JSON serialization.
    /// </summary>
    [JsonIgnore]
    public CredentialsModelTypes AccountCredentialsModel { get => CredentialsModelTypes.UseAccountDefaults; set { } }

    public MailAddress[] Aliases
    {
        get
        {
            // A null backing field is returned as an empty array, so callers never get null.
            return this.aliases ?? [];
        }
        set
        {
            // Any value is stored as given, null included, and the notification fires even if the
            // array is unchanged.
            this.aliases = value;
            this.OnPropertyChanged(nameof(this.Aliases));
        }
    }

    /// <summary>
    /// Unlike the properties above, changing this raises no change notification.
    /// </summary>
    public string ServerRoot { get; set; } = string.Empty;
}
