/*
 * Supplies a base for online meeting provider account configurations. It implements the account,
 * OAuth and sync interfaces with fixed values and setters that do nothing, so a subclass only has
 * to provide AccountName and CreateAccount. Equality and hashing depend only on AccountName and
 * Credentials. Credentials and LastUsedMeetingProperties raise PropertyChanged only when their
 * value actually changes. TransientData is a lazily created dictionary that is kept out of
 * serialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using RenriVel.Storage.Schedule;

namespace RenriVel.Protocols.OnlineMeeting;

public abstract class OnlineMeetingProviderConfigurationBase : IOnlineMeetingAccountConfiguration
{
    /// <summary>
    /// These explicit interface members report fixed values, and their setters discard whatever is
    /// assigned.
    /// </summary>
    bool global::RenriVel.Accounts.IAccountConfiguration.ContactProviderEnabled { get => false; set { } }
    string[] global::RenriVel.Accounts.IAccountConfigurationWithOAuth.GrantedScopes { get => []; set { } }
    Uri? global::RenriVel.Accounts.IAccountConfigurationWithOAuth.LoginUri => null;
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.OAuthAccessTokenDoesNotExpire => false;
    /// <summary>
    /// Token refresh always fails with a null result, which trivially satisfies the
    /// NotNullWhen(true) contract.
    /// </summary>
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, CancellationToken cancellationToken,
        [NotNullWhen(true)]out OAuthResult? oauthResult)
    {
        oauthResult = default;
        return false;
    }
    int? global::RenriVel.Sync.IEmSyncEntity.EmSyncPayloadFormatVersion
    {
        get => null;
        set { }
    }
    // Meeting provider configurations are not synchronized: the sync members read as never synchronized.
    long global::RenriVel.Sync.IEmSyncEntity.SyncServerVersion { get => 0; set { } }
    bool global::RenriVel.Sync.IEmSyncEntity.IsModifiedOnClient { get => false; set { } }
    /// <summary>
    /// The sync id reuses ConfigurationUID, so it is the empty-GUID string until a UID is assigned.
    /// </summary>
    string global::RenriVel.Sync.IEmSyncEntity.SyncServerId => ConfigurationUID;

    private CredentialsConfiguration credentials;
    [NonSerialized]
    private Dictionary<string, object> transientData;
    private RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties? lastUsedMeetingProperties;

    protected OnlineMeetingProviderConfigurationBase()
    {
        // Credentials starts as CredentialsConfiguration.None, so Equals and GetHashCode begin
        // with a defined value.
        credentials = CredentialsConfiguration.None;
    }

    public override bool Equals(object d)
    {
        // An object that does not implement the interface casts to null and therefore compares
        // unequal.
        return Equals(d as IOnlineMeetingAccountConfiguration);
    }

    public bool Equals(IOnlineMeetingAccountConfiguration d)
    {
        if (d == null)
            return false;

        // ConfigurationUID is not compared, so two configurations with the same name and
        // credentials are equal even if their UIDs differ.
        return AccountName == d.AccountName &&
            Credentials == d.Credentials;
    }

    public override int GetHashCode()
    {
        // The hash uses the same two members as Equals, keeping equal objects hashed alike.
        return HashCode.Combine(
            AccountName,
            Credentials.GetHashCode());
    }

    public abstract string AccountName { get; set; }

    public CredentialsConfiguration Credentials
    {
        get { return credentials; }
        set
        {
            // Returning early on an unchanged value means listeners are only notified of real
            // changes.
            if (credentials == value)
                return;

            credentials = value;
            OnPropertyChanged(nameof(Credentials));
        }
    }

    [JsonIgnore]
    public bool EnableLog { get; set; }

    [JsonIgnore]
    public virtual string ProviderName
    {
        // Subclasses may override this; by default the provider name is the account name.
        get { return AccountName; }
    }

    [JsonIgnore]
    public bool Enabled
    {
        // Enabled always reads true, and assigning false has no effect.
        get { return true; }
        set { }
    }

    [JsonIgnore]
    public bool DisabledByRestriction
    {
        get { return false; }
        set { }
    }

    [JsonIgnore]
    public int Priority
    {
        get { return 0; }
        set { }
    }

    [JsonIgnore]
    public AccountType AccountType
    {
        get { return AccountType.OnlineMeeting; }
    }

    [JsonIgnore]
    public string ProtocolName
    {
        get { return "OnlineMeeting"; }
    }

    /// <summary>
    /// Until it is assigned, every instance shares the empty-GUID string as its UID.
    /// </summary>
    public string ConfigurationUID { get; set; } = Guid.Empty.ToString();

    [JsonIgnore]
    public DateTime CreationTime { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
        // The null-conditional call means raising the event with no subscribers does nothing.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Priority is fixed at 0, so the priority batching calls have nothing to do.
    /// </summary>
    public void BeginPriorityUpdate()
    {
    }

    public void EndPriorityUpdate()
    {
    }

    /// <summary>
    /// Each subclass builds its concrete account from the settings and cache stores.
    /// </summary>
    public abstract IAccount CreateAccount(DataStore settings, DataStore cache, IBindingAccount parentAccount, IInteractionController interactionHandler);

    public string AccountGroup
    {
        get { return null; }
        set { }
    }

    // Kept from the other copy of this class (OnlineMeetingProviderConfigurationBase.cs).
    public RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties? LastUsedMeetingProperties
    {
        get
        {
            return lastUsedMeetingProperties;
        }
        set
        {
            // As with Credentials, assigning an equal value raises no notification.
            if (lastUsedMeetingProperties == value)
                return;

            lastUsedMeetingProperties = value;
            OnPropertyChanged(nameof(LastUsedMeetingProperties));
        }
    }

    [JsonIgnore]
    public Dictionary<string, object> TransientData
    {
        // The dictionary is created on first read and then reused; attributes keep it out of
        // persisted data.
        get { return transientData ??= new(); }
    }
}
