namespace RenriVel.Protocols.Smtp;

using RenriVel;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

/// <summary>Contains all the necessary information in order to access a mail account via SMTP.</summary>
public sealed class SmtpAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfigurationWithHost, IAccountConfigurationWithAdvancedParameters, IClonableConfiguration
{
    /// <summary>Initializes a new instance of the <see cref="SmtpAccountConfiguration"/> class.</summary>
    public SmtpAccountConfiguration() : this(string.Empty, CredentialsConfiguration.None, true, 0, string.Empty, 0, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults)
    { }

    /// <summary>Initializes a new instance of the <see cref="SmtpAccountConfiguration"/> class.</summary>
    /// <param name="accountName">The name of the account.</param>
    /// <param name="credentials">The credentials for the account.</param>
    /// <param name="enabled">true le the account should be enable; false otherwise.</param>
    /// <param name="priority">The priority of the account. If empty, a priority will be assigned based in the order created.</param>
    /// <param name="host">The payload host.</param>
    /// <param name="port">The SMTP port.</param>
    /// <param name="sSL">The SSL option.</param>
    /// <param name="accountCredentialsModel">The account credentials model.<para/>If set to "UseAccountDefaults", the value of the property <see cref="SmtpAccountConfiguration.BindingConfigurationUID"/> will be ignored.</param>
    public SmtpAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority, string host, int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel)
        : base(accountName, credentials, enabled, priority)
    {
        // Fields are set directly, so construction raises no PropertyChanged.
        this.host = host;
        this.port = port;
        this.sSL = sSL;
        this.accountCredentialsModel = accountCredentialsModel;
    }

    /// <inheritdoc />
    public override string AccountName
    {
        get
        {
            var name = base.AccountName;
            // A null or empty stored name reads as Host, so the name follows the host until one is
            // set explicitly.
            return string.IsNullOrEmpty(name) ? Host : name;
        }
        set => base.AccountName = value;
    }

    /// <summary>Gets or sets the host name.</summary>
    /// <value>Payload server host name.</value>
    public string Host
    {
        get => this.host;
        set
        {
            // Assigning the current value does nothing and raises no change notification.
            if (this.host == value) return;
            this.host = value;
            OnPropertyChanged(nameof(Host));
        }
    }
    private string host;

    /// <summary>Gets or sets the port number.</summary>
    /// <value>Payload server port number.</value>
    public int Port
    {
        get => this.port;
        set
        {
            if (this.port == value) return;
            this.port = value;
            OnPropertyChanged(nameof(Port));
        }
    }
    private int port;

    /// <summary>Gets or sets the SSL option.</summary>
    /// <value>One of the <see cref="TlsType"/> values that represents the security encryption method to use.</value>
    public TlsType SSL
    {
        get => this.sSL;
        set
        {
            if (this.sSL == value) return;
            this.sSL = value;
            OnPropertyChanged(nameof(SSL));
        }
    }
    private TlsType sSL;

    /// <inheritdoc />
    [JsonIgnore]
    public int DefaultPort => 25;

    /// <inheritdoc />
    [JsonIgnore]
    public int DefaultSSLPort => 465;

    /// <see cref="IBindableAccountConfiguration"/>
    public string? BindingConfigurationUID
    {
        get => this.bindingConfigurationUID;
        set
        {
            if (this.bindingConfigurationUID == value) return;
            this.bindingConfigurationUID = value;
            OnPropertyChanged(nameof(BindingConfigurationUID));
        }
    }
    private string? bindingConfigurationUID;

    /// <see cref="IBindableAccountConfiguration"/>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    [DefaultValue(CredentialsModelTypes.UseAccountDefaults)]
    public CredentialsModelTypes AccountCredentialsModel
    {
        // The Never condition keeps this value in the JSON even when it equals UseAccountDefaults and default
        // values are otherwise left out.
        get => this.accountCredentialsModel;
        set
        {
            if (this.accountCredentialsModel == value) return;
            this.accountCredentialsModel = value;
            OnPropertyChanged(nameof(AccountCredentialsModel));
        }
    }
    private CredentialsModelTypes accountCredentialsModel;

    /// <inheritdoc />
    [JsonIgnore]
    public override AccountType AccountType => AccountType.Mail;

    /// <inheritdoc />
    [JsonIgnore]
    public override string ProtocolName => "SMTP";

    /// <inheritdoc />
    [JsonIgnore]
    public string AdvancedParameters
    {
        // A null value reads as an empty string.
        get => advancedParameters ?? string.Empty;
        set
        {
            // Dropping the cached split makes AdvancedParametersArgs split the new text on its
            // next read.
            advancedParametersArgs = null;
            advancedParameters     = value;
        }
    }
    private string? advancedParameters;

    /// <inheritdoc />
    [JsonIgnore]
    public IReadOnlyList<string> AdvancedParametersArgs
    {
        // Split on first read and cached until AdvancedParameters is set again; a null value is
        // split as an empty string.
        get => advancedParametersArgs ?? (advancedParametersArgs = (advancedParameters ?? string.Empty).SplitAsCommandLineArgs());
    }
    private IReadOnlyList<string>? advancedParametersArgs;

    /// <inheritdoc />
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        => new SmtpAccount(bindingAccount, this, interactionController);

    /// <summary>
    /// The interface Clone forwards to the typed copy.
    /// </summary>
    IAccountConfiguration IClonableConfiguration.Clone() => Clone();

    /// <summary>
    /// AccountName is read through its getter, so a clone of an account with no stored name gets
    /// the host as its explicit name and no longer follows Host. Credentials with { } gives the
    /// copy its own record instance.
    /// </summary>
    public SmtpAccountConfiguration Clone()
        => new SmtpAccountConfiguration(AccountName, Credentials with { }, Enabled, Priority, Host, Port, SSL, AccountCredentialsModel)
        {
            // The identifiers are copied as well, so the clone refers to the same configuration
            // and binding.
            EnableLog = EnableLog,
            ConfigurationUID = ConfigurationUID,
            BindingConfigurationUID = BindingConfigurationUID
        };
}
