using System;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.NextCloud;

/// <summary>
/// Represents the Nextcloud account configuration data. Nextcloud serves the ownCloud sharing (OCS) and
/// WebDAV interfaces, so the ownCloud configuration and provider serve it under its own name.
/// </summary>
public class NextCloudAccountConfiguration : OwnCloudAccountConfiguration
{
    /// <summary>
    /// Gets the display name of the account.
    /// </summary>
    [JsonIgnore]
    public override string AccountName { get => "Nextcloud"; set => throw new NotSupportedException(); }

    /// <summary>
    /// The data stores and binding account are not used; the provider is built from these settings
    /// alone.
    /// </summary>
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
        IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new NextCloudCloudStorageProvider(interactionController, this);
    }
}
