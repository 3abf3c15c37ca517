using System;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.OwnCloud;

/// <summary>
/// Represents the ownCloud account configuration data.
/// </summary>
public class OwnCloudAccountConfiguration : CloudStorageProviderConfigurationBase
{
    /// <summary>
    /// Gets the display name of the account.
    /// </summary>
    [JsonIgnore]
    public override string AccountName { get => "ownCloud"; set => throw new NotSupportedException(); }

    private string? serverHost;

    /// <summary>
    /// Gets or sets the server host.
    /// </summary>
    public string? ServerHost
    {
        get => serverHost;
        set
        {
            // This compares the incoming value before trimming, so setting "host/" while "host" is
            // stored still raises a change notification.
            if (serverHost == value)
            {
                return;
            }

            serverHost = value;

            // Only one trailing slash is removed, so "host//" is stored as "host/".
            if (serverHost != null && serverHost.EndsWith('/'))
            {
                serverHost = serverHost[..^1];
            }

            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The data stores and binding account are not used; the provider is built from these settings
    /// alone.
    /// </summary>
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
        IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new OwnCloudCloudStorageProvider(interactionController, this);
    }
}
