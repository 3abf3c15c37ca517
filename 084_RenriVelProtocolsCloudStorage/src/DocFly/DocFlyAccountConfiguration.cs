/*
 * Describes a DocFly account, whose name is fixed and whose account is a provider that answers
 * every share, upload or download request with an OperationException.
 */
using System;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.DocFly;

/// <summary>
/// Represents the DocFly account configuration data.
/// </summary>
public class DocFlyAccountConfiguration : CloudStorageProviderConfigurationBase
{
    /// <summary>
    /// The name is constant and never written to JSON; assigning it throws NotSupportedException.
    /// </summary>
    [JsonIgnore]
    public override string AccountName { get => "DocFly"; set => throw new NotSupportedException(); }

    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
        IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        // Only the interaction controller and this configuration are passed; the data stores and
        // binding account go unused.
        return new DocFlyCloudStorageProvider(interactionController, this);
    }
}
