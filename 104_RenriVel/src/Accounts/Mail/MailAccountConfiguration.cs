/*
 * Holds the serializable settings of a mail account: global-operation inclusion, sent-mail
 * handling, folder-tree sharing, security profile, provider, AI assistant texts, advanced
 * parameters, archiving scope, catch-all and colour. Most setters raise PropertyChanged, many only
 * when the value really changes, so listeners can react to edits. The signing, signature and
 * template preset dictionaries are created on first access and handed out wrapped in an
 * ObservableDictionary whose change events raise PropertyChanged. Signature and template lookups
 * fall back from the requested address to the account's own address and then to empty Guids.
 * CreateAccount builds the MailAccount for this configuration, and CreateFromCalDavConfiguration
 * derives one from a CalDAV account and binds that account to it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Protocols.CalDav;
using RenriVel.Security;
using RenriVel.Utils.Text;

#endregion

namespace RenriVel.Accounts.Mail;

[Serializable]
public sealed class MailAccountConfiguration : BindingAccountConfiguration, IAccountWithArchivingConfiguration, IAccountConfigurationWithArchivingScope, IOAuthConfiguration, IAccountConfigurationWithOAuth, IAccountConfigurationWithAdvancedParameters
{
    // A mail account whose provider signs in with OAuth (ProviderName): the tokens are refreshed at the provider's
    // token address (Credentials), so the configuration refreshes none itself and keeps no login address of its own.
    string[] global::RenriVel.Accounts.IAccountConfigurationWithOAuth.GrantedScopes { get; set; } = [];
    Uri? global::RenriVel.Accounts.IAccountConfigurationWithOAuth.LoginUri => null;
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.OAuthAccessTokenDoesNotExpire => false;
    /// <summary>
    /// Always reports failure with a null result, so a caller must treat the refresh as failed and
    /// never read oauthResult.
    /// </summary>
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, System.Threading.CancellationToken cancellationToken,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out OAuthResult? oauthResult)
    {
        oauthResult = default;
        return false;
    }

    /// <summary>
    /// Reads always return false and assignments are discarded, so a mail configuration never
    /// enables the contact provider.
    /// </summary>
    bool global::RenriVel.Accounts.IAccountConfiguration.ContactProviderEnabled { get => false; set { } }
    /// <summary>
    /// Always null, and assignments are ignored.
    /// </summary>
    int? global::RenriVel.Sync.IEmSyncEntity.EmSyncPayloadFormatVersion
    {
        get => null;
        set { }
    }

    #region Fields

    bool includeInGlobalOperations;

    /// <summary>
    /// Keyed by email address; it stays null until the SigningEncryptionPresets property first
    /// creates it.
    /// </summary>
    Dictionary<string, SigningEncryptionPreset> signingEncryptionPreset;

    Dictionary<string, SignaturePreset> signaturePresets;

    Dictionary<string, TemplatePreset> templatePresets;

    bool useSeparateFolderTree;

    bool catchAllEnabled;

    Guid securityProfile;

    #endregion
    #region Configuration

    public MailAccountConfiguration()
    { }

    public MailAccountConfiguration(string accountName, string personName, string address,
        AuthenticationSource authentication, CredentialsConfiguration credentials,
        bool enabled, bool includeInGlobalOperations, int priority)
        : base(accountName, personName, address, authentication, credentials, enabled, priority)
    {
        this.includeInGlobalOperations = includeInGlobalOperations;
    }

    public bool IncludeInGlobalOperations
    {
        get { return includeInGlobalOperations; }
        set
        {
            includeInGlobalOperations = value;
            OnPropertyChanged("IncludeInGlobalOperations");
        }
    }

    /// <summary>
    /// Defaults to true, so a new configuration saves sent mail unless this is turned off.
    /// </summary>
    bool saveToSent = true;
    public bool SaveToSent
    {
        get { return saveToSent; }
        set
        {
            if (saveToSent != value)
            {
                saveToSent = value;
                OnPropertyChanged(nameof(SaveToSent));
            }
        }
    }

    public bool SaveSentReplyToOriginalFolder { get; set; }

    /// <summary>
    /// With OAuth, the user name is taken from the preferred_username of the access token.
    /// </summary>
    public bool OAuthEmailAddressAsUsername { get; set; }

    public bool UseSeparateFolderTree
    {
        get { return useSeparateFolderTree; }
        set
        {
            if (useSeparateFolderTree != value)
            {
                useSeparateFolderTree = value;
                OnPropertyChanged("UseSeparateFolderTree");
            }
        }
    }

    public Guid SecurityProfileID
    {
        get { return securityProfile; }
        set
        {
            if (securityProfile != value)
            {
                securityProfile = value;
                OnPropertyChanged(nameof(securityProfile));
            }
        }
    }

    string providerName;
    public string ProviderName
    {
        get { return providerName; }
        set
        {
            providerName = value;
            OnPropertyChanged("ProviderName");
        }
    }

    /// <summary>What the AI assistant is told about the account's user; older data has none.</summary>
    [OptionalField]
    string aiUserSummary;
    public string AIUserSummary
    {
        get { return aiUserSummary; }
        set
        {
            aiUserSummary = value;
            OnPropertyChanged(nameof(AIUserSummary));
        }
    }

    /// <summary>The user's writing style the AI assistant writes in; older data has none.</summary>
    [OptionalField]
    string aiWritingStyle;
    public string AIWritingStyle
    {
        get { return aiWritingStyle; }
        set
        {
            aiWritingStyle = value;
            OnPropertyChanged(nameof(AIWritingStyle));
        }
    }

    /// <summary>
    /// OptionalField lets data serialized before this field existed load with null, which the
    /// getter turns into an empty string.
    /// </summary>
    [OptionalField]
    string advancedParameters;
    /// <summary>
    /// The parsed form is not serialized; it is null after loading and after each change of
    /// AdvancedParameters, and is rebuilt on the next read of AdvancedParametersArgs.
    /// </summary>
    [NonSerialized]
    IReadOnlyList<string> advancedParametersArgs;
    public string AdvancedParameters
    {
        get { return advancedParameters ?? string.Empty; }
        set
        {
            if (advancedParameters != value)
            {
                advancedParametersArgs = null;
                advancedParameters = value;
                OnPropertyChanged(nameof(AdvancedParameters));
            }
        }
    }
    public IReadOnlyList<string> AdvancedParametersArgs
    {
        //lazy
        get => advancedParametersArgs ?? (advancedParametersArgs = AdvancedParameters.SplitAsCommandLineArgs());
    }

    ArchivingScope archivingScope;
    public ArchivingScope ArchivingScope
    {
        get { return archivingScope; }
        set
        {
            if (archivingScope != value)
            {
                archivingScope = value;
                OnPropertyChanged("ArchivingScope");
            }
        }
    }

    /// <summary>
    /// Archiving is on unless its scope is None.
    /// </summary>
    public bool ArchivingEnabled => ArchivingScope != ArchivingScope.None;

    #endregion
    #region AccountType

    /// <summary>
    /// The reserved IDs give the same types as MailAccount.AccountType, but without the Local flag
    /// and without the Archive bit that MailAccount adds for separate folder trees.
    /// </summary>
    public override AccountType AccountType
    {
        get
        {
            if (ConfigurationUID == "Local Folders" || ConfigurationUID == "Search Folders")
            {
                return AccountType.Archive | AccountType.Contact | AccountType.Calendar | AccountType.Note;
            }
            else if (ConfigurationUID == "Archive")
            {
                return AccountType.Archive;
            }
            else
            {
                return base.AccountType;
            }
        }
    }

    #endregion
    #region SigningEncryptionPresets

    /// <summary>
    /// Each read creates a new observable wrapper and subscribes the handler to it, so an edit made
    /// through the returned dictionary raises PropertyChanged for "SigningEncryptionPresets".
    /// </summary>
    internal IDictionary<string, SigningEncryptionPreset> SigningEncryptionPresets
    {
        get
        {
            if (signingEncryptionPreset == null)
            {
                signingEncryptionPreset = new Dictionary<string, SigningEncryptionPreset>();
            }

            var observableSecuritySettings = new ObservableDictionary<string, SigningEncryptionPreset>(signingEncryptionPreset);
            observableSecuritySettings.CollectionChanged += SigningEncryptionDictionary_CollectionChanged;

            return observableSecuritySettings;
        }
    }

    #endregion
    #region SignaturePresets

    /// <summary>
    /// Created on first read; each read returns a fresh observable wrapper whose change event
    /// raises PropertyChanged.
    /// </summary>
    public IDictionary<string, SignaturePreset> SignaturePresets
    {
        get
        {
            if (signaturePresets == null)
            {
                signaturePresets = new Dictionary<string, SignaturePreset>();
            }

            var observableSecuritySettings = new ObservableDictionary<string, SignaturePreset>(signaturePresets);
            observableSecuritySettings.CollectionChanged += delegate
            {
                OnPropertyChanged(nameof(signaturePresets));
            };

            return observableSecuritySettings;
        }
    }

    #endregion

    #region GetSignaturePresetForEmailAddress

    /// <summary>
    /// Reads the field directly, so no dictionary is created. An unknown address is retried once
    /// with the account's own address; that second call stops, because its argument equals
    /// EmailAddress.Address. For example, "alias@x" with no entry and the own address present
    /// returns the own address's preset, and if both are missing all three Guids are empty.
    /// </summary>
    public SignaturePreset GetSignaturePresetForEmailAddress(string emailAddress)
    {
        if (signaturePresets == null)
        {
            return new SignaturePreset(Guid.Empty, Guid.Empty, Guid.Empty);
        }
        else if (!signaturePresets.ContainsKey(emailAddress))
        {
            return emailAddress != EmailAddress.Address ?
                GetSignaturePresetForEmailAddress(EmailAddress.Address) :
                new SignaturePreset(Guid.Empty, Guid.Empty, Guid.Empty);
        }
        return signaturePresets[emailAddress];
    }

    #endregion
    #region TemplatePresets

    /// <summary>
    /// Created on first read, and wrapped like SignaturePresets so that edits raise
    /// PropertyChanged.
    /// </summary>
    public IDictionary<string, TemplatePreset> TemplatePresets
    {
        get
        {
            if (templatePresets == null)
            {
                templatePresets = new Dictionary<string, TemplatePreset>();
            }

            var observableSecuritySettings = new ObservableDictionary<string, TemplatePreset>(templatePresets);
            observableSecuritySettings.CollectionChanged += delegate
            {
                OnPropertyChanged(nameof(templatePresets));
            };

            return observableSecuritySettings;
        }
    }

    #endregion

    #region GetTemplatePresetForEmailAddress

    /// <summary>
    /// Uses the same fallback as GetSignaturePresetForEmailAddress: the requested address, then the
    /// account's own address, then a preset of empty Guids.
    /// </summary>
    public TemplatePreset GetTemplatePresetForEmailAddress(string emailAddress)
    {
        if (templatePresets == null)
        {
            return new TemplatePreset(Guid.Empty, Guid.Empty, Guid.Empty);
        }
        else if (!templatePresets.ContainsKey(emailAddress))
        {
            return emailAddress != EmailAddress.Address ?
                GetTemplatePresetForEmailAddress(EmailAddress.Address) :
                new TemplatePreset(Guid.Empty, Guid.Empty, Guid.Empty);
        }
        return templatePresets[emailAddress];
    }

    #endregion

    #region Events

    private void SigningEncryptionDictionary_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<KeyValuePair<string, SigningEncryptionPreset>> e)
    {
        OnPropertyChanged("SigningEncryptionPresets");
    }

    #endregion

    /// <summary>
    /// A mail account binds the accounts of its protocols and has no protocol of its own.
    /// </summary>
    public override string ProtocolName => string.Empty;

    #region CreateAccount

    /// <summary>
    /// The interaction controller given here is passed on to MailAccount, which obtains its own
    /// controller for this configuration from it.
    /// </summary>
    public override IAccount CreateAccount(RenriVel.Storage.Data.DataStore localDataStore, RenriVel.Storage.Data.DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new MailAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
    }

    /// <summary>
    /// A CalDAV user name that does not parse as a mail address gives the address of
    /// MailAddress.Invalid. The new configuration uses stored authentication, shares the CalDAV
    /// credentials and is included in global operations.
    /// </summary>
    public static MailAccountConfiguration CreateFromCalDavConfiguration(CalDavAccountConfiguration calDavAccountConfiguration)
    {
        if (!MailAddress.TryCreate(calDavAccountConfiguration.Credentials.Username, out MailAddress address))
        {
            address = MailAddress.Invalid;
        }

        MailAccountConfiguration mailAccountConfiguration = new(calDavAccountConfiguration.AccountName,
            calDavAccountConfiguration.DisplayName, address.Address, AuthenticationSource.Stored,
            calDavAccountConfiguration.Credentials, calDavAccountConfiguration.Enabled,
            true, calDavAccountConfiguration.Priority);

        // Changes the caller's CalDAV configuration: it is bound to the new mail configuration
        // through the ConfigurationUID assigned during construction.
        calDavAccountConfiguration.BindingConfigurationUID = mailAccountConfiguration.ConfigurationUID;
        return mailAccountConfiguration;
    }

    #endregion

    public bool CatchAllEnabled
    {
        get { return catchAllEnabled; }
        set
        {
            if (catchAllEnabled != value)
            {
                catchAllEnabled = value;
                OnPropertyChanged(nameof(CatchAllEnabled));
            }
        }
    }

    /// <summary>
    /// Null means the account has no colour; the value is read as ARGB.
    /// </summary>
    private int? accountColor;

    /// <summary>
    /// The ARGB colour of the account's window headers; null when the account has none.
    /// </summary>
    public int? AccountColor
    {
        get { return accountColor; }
        set
        {
            if (accountColor != value)
            {
                accountColor = value;
                OnPropertyChanged(nameof(AccountColor));
            }
        }
    }

    #region IOAuthConfiguration Members

    /// <summary>
    /// The getter returns the refresh token revealed from Credentials; the setter assigns the
    /// credentials returned by SetOAuthRefreshToken back to the Credentials property.
    /// </summary>
    string IOAuthConfiguration.OAuthRefreshToken
    {
        get { return Credentials.RevealOAuthRefreshToken(); }
        set { Credentials = Credentials.SetOAuthRefreshToken(value); }
    }

    #endregion
}
