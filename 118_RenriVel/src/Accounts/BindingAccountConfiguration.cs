using System;
using System.Linq;
using RenriVel.Collections;
using RenriVel.Mail;

namespace RenriVel.Accounts;

/// <summary>
/// Configuration of an account that owns a mail identity (address, aliases, automatic Bcc, default
/// folders) and binds the configurations of its sub-accounts.
/// </summary>
public abstract class BindingAccountConfiguration : AccountConfiguration, IBindingAccountConfiguration
{
    private MailAddress emailAddress = new MailAddress(string.Empty, string.Empty);
    private MailAddress[] aliases = Array.Empty<MailAddress>();
    private bool useAliasesFromSubaccounts = true;
    private MailAddress[] autoBcc = Array.Empty<MailAddress>();
    private string? defaultSchedulingFolderPath;
    private string? defaultTaskFolderPath;
    private string? defaultContactFolderPath;
    private AuthenticationSource authentication;
    private NewMailNotification newMailNotification;
    private readonly IBindableList<IAccountConfiguration> accountConfigurations = new BindableList<IAccountConfiguration>();

    /// <summary>Used by the JSON serializer.</summary>
    protected BindingAccountConfiguration()
    {
        accountConfigurations.CollectionChanged += AccountConfigurations_CollectionChanged;
    }

    protected BindingAccountConfiguration(string accountName, string personName, string address, AuthenticationSource authentication, CredentialsConfiguration credentials, bool enabled, int priority)
        : base(accountName, credentials, enabled, priority)
    {
        emailAddress = new MailAddress(personName, address);
        this.authentication = authentication;
        accountConfigurations.CollectionChanged += AccountConfigurations_CollectionChanged;
    }

    public MailAddress EmailAddress
    {
        get => emailAddress;
        set { emailAddress = value; OnPropertyChanged(nameof(EmailAddress)); }
    }

    public MailAddress[] Aliases
    {
        get => aliases ?? Array.Empty<MailAddress>();
        set { aliases = value; OnPropertyChanged(nameof(Aliases)); }
    }

    public bool UseAliasesFromSubaccounts
    {
        get => useAliasesFromSubaccounts;
        set { useAliasesFromSubaccounts = value; OnPropertyChanged(nameof(UseAliasesFromSubaccounts)); }
    }

    public MailAddress[] AutoBcc
    {
        get => autoBcc ?? Array.Empty<MailAddress>();
        set { autoBcc = value; OnPropertyChanged(nameof(AutoBcc)); }
    }

    public string? DefaultSchedulingFolderPath
    {
        get => defaultSchedulingFolderPath;
        set { defaultSchedulingFolderPath = value; OnPropertyChanged(nameof(DefaultSchedulingFolderPath)); }
    }

    public string? DefaultTaskFolderPath
    {
        get => defaultTaskFolderPath;
        set { defaultTaskFolderPath = value; OnPropertyChanged(nameof(DefaultTaskFolderPath)); }
    }

    public string? DefaultContactFolderPath
    {
        get => defaultContactFolderPath;
        set { defaultContactFolderPath = value; OnPropertyChanged(nameof(DefaultContactFolderPath)); }
    }

    public AuthenticationSource Authentication
    {
        get => authentication;
        set { authentication = value; OnPropertyChanged(nameof(Authentication)); }
    }

    /// <summary>
    /// The configurations of the bound sub-accounts; they are added and removed through the list.
    /// </summary>
    public NewMailNotification NewMailNotification
    {
        get => newMailNotification;
        set { newMailNotification = value; OnPropertyChanged(nameof(NewMailNotification)); }
    }

    [System.Text.Json.Serialization.JsonIgnore]
    public IBindableList<IAccountConfiguration> AccountConfigurations => accountConfigurations;

    /// <summary>
    /// The sub-account configurations as they are saved with the binding account, each with its type
    /// name; reading them back fills <see cref="AccountConfigurations"/>.
    /// </summary>
    [System.Text.Json.Serialization.JsonInclude]
    [System.Text.Json.Serialization.JsonPropertyName("AccountConfigurations")]
    [System.Text.Json.Serialization.JsonConverter(typeof(Json.SubAccountConfigurationsConverter))]
    public IAccountConfiguration[] SavedAccountConfigurations
    {
        get => accountConfigurations.ToArray();
        set
        {
            accountConfigurations.Clear();
            foreach (var configuration in value ?? Array.Empty<IAccountConfiguration>())
                accountConfigurations.Add(configuration);
        }
    }

    /// <summary>
    /// A change of a sub-account's configuration is a change of this one, so it is saved with it.
    /// </summary>
    private void AccountConfigurations_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccountConfiguration> e)
    {
        foreach (var configuration in e.OldItems ?? Array.Empty<IAccountConfiguration>())
            configuration.PropertyChanged -= SubAccount_PropertyChanged;
        foreach (var configuration in e.NewItems ?? Array.Empty<IAccountConfiguration>())
            configuration.PropertyChanged += SubAccount_PropertyChanged;
        OnPropertyChanged(nameof(AccountConfigurations));
    }

    private void SubAccount_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => OnPropertyChanged(nameof(AccountConfigurations));

    /// <summary>
    /// A binding account offers what its sub-accounts offer together.
    /// </summary>
    public override AccountType AccountType => accountConfigurations.Aggregate((AccountType)0, (type, configuration) => type | configuration.AccountType);
}
