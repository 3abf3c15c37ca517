using System;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.LeitzCloud;

/// <summary>
/// Represents the Leitz Cloud account configuration data; vBoxxCloud derives from it with its own name and host.
/// </summary>
public class LeitzCloudAccountConfiguration : CloudStorageProviderConfigurationBase
{
    private string serverHost = string.Empty;

    [JsonIgnore]
    public override string AccountName { get => "Leitz Cloud"; set => throw new NotSupportedException(); }

    /// <summary>
    /// Gets or sets the server host.
    /// </summary>
    public virtual string ServerHost
    {
        get => serverHost;
        set
        {
            if (serverHost == value)
            {
                return;
            }

            serverHost = value;
            OnPropertyChanged(nameof(ServerHost));
        }
    }

    /// <summary>
    /// The data stores and binding account are unused; the provider gets only the interaction
    /// controller and this configuration.
    /// </summary>
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
        IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new LeitzCloudCloudStorageProvider(interactionController, this);
    }
}
