/*
 * Holds a mail account's server, license key and binding configuration identifier on top of the
 * base account configuration, and builds the runtime account from them. CreateAccount ignores both
 * data stores and passes this configuration object itself, with the binding account and
 * interaction controller, to the new account. Only BindingConfigurationUID raises a
 * property-change notification, and only when its value actually differs; Server and LicenseKey
 * change silently.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.ZaltaVex.Settings;

[TypeForwardedFrom("RenriVel, Version=8.2.0.0, PublicKeyToken=null")]
public class ZaltaVexSettingsAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
{
    private string server;
    
    private string key;

    
    protected string bindingConfigurationUID;

    /// <summary>
    /// Chains to the full constructor with an empty name and server, no credentials, enabled, and
    /// priority zero.
    /// </summary>
    public ZaltaVexSettingsAccountConfiguration() : this(string.Empty, string.Empty, CredentialsConfiguration.None, true, 0)
    {
    }

    public ZaltaVexSettingsAccountConfiguration(
        string accountName,
        string server,
        CredentialsConfiguration credentials, 
        bool enabled,
        int priority) : base(accountName, credentials, enabled, priority)
    {
        // The key is not taken here; it stays null until the LicenseKey property is set.
        this.server = server;
    }

    [JsonIgnore]
    public override AccountType AccountType => AccountType.Mail;

    [JsonIgnore]
    public override string ProtocolName => "IceWarp";

    public override IAccount CreateAccount(
        DataStore localDataStore,
        DataStore roamingDataStore,
        IBindingAccount bindingAccount,
        IInteractionController interactionController)
    {
        return new ZaltaVexSettingsAccount(bindingAccount, this, interactionController);
    }


    public string Server
    {
        get { return this.server; }
        set { this.server = value; }
    }

    public string LicenseKey
    {
        get { return key; }
        set { key = value; }
    }
    

    public string BindingConfigurationUID
    {
        get { return bindingConfigurationUID; }
        set
        {
            // Equal assignments return early, so listeners hear nothing; string equality here also
            // treats null to null as unchanged.
            if (bindingConfigurationUID == value)
            {
                return;
            }

            bindingConfigurationUID = value;
            OnPropertyChanged(nameof(BindingConfigurationUID));
        }
    }

    /// <summary>
    /// The getter always reports account defaults and the setter discards any value, so assigning
    /// another model has no effect.
    /// </summary>
    [JsonIgnore]
    public CredentialsModelTypes AccountCredentialsModel
    {
        get { return CredentialsModelTypes.UseAccountDefaults; }
        set { }
    }
}
