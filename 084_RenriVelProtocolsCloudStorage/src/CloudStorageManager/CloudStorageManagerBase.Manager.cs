// The body of the cloud storage manager, which the first commit names (ICloudStorageManager, the constructor
// DesktopCloudStorageManager calls, the account JSON context) but does not hold; written after its sibling
// OnlineMeetingManager (022): configurations kept in a JsonConfigurationCollection, one provider per
// configuration keyed by ConfigurationUID, the default provider named by the DefaultCloudStorageProvider setting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Security;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase
{
    protected readonly IInteractionController interactionController;
    protected readonly DataStore dataStore;
    protected readonly IMasterPasswordManager masterPasswordManager;
    protected readonly Settings.Settings settings;
    /// <summary>
    /// Maps ConfigurationUID to the provider made from that configuration; a configuration whose
    /// CreateAccount yields no ICloudStorageProvider has no entry here.
    /// </summary>
    private readonly Dictionary<string, ICloudStorageProvider> providers = new();
    private readonly JsonConfigurationCollection<ICloudStorageAccountConfiguration> configurations;

    protected CloudStorageManagerBase(
        IInteractionController interactionController,
        DataStore dataStore,
        IMasterPasswordManager masterPasswordManager,
        Settings.Settings settings)
    {
        this.interactionController = interactionController;
        this.dataStore = dataStore;
        this.masterPasswordManager = masterPasswordManager;
        this.settings = settings;

        // The configurations are read back from the data store here, so the loops below already
        // see every stored configuration.
        configurations = new JsonConfigurationCollection<ICloudStorageAccountConfiguration>(
            dataStore, masterPasswordManager,
            "CloudStorageProviders",
            CloudStorageAccountJsonSourceGenerationContext.Default);

        // Log flags are set before any provider exists, because the provider base asks the
        // interaction controller for its protocol log in its own constructor; flags set after the
        // loop below would come too late for the stored providers.
        if (settings.LogCloudStorage)
        {
            foreach (var configuration in configurations)
            {
                configuration.EnableLog = true;
            }
        }

        // Stored configurations get their providers without any credential prompt, since the
        // change handler is not subscribed yet.
        foreach (var configuration in configurations)
        {
            AddProvider(configuration);
        }

        // Subscribed last, so loading does not run the add handling; from here on, adds and
        // removes keep the providers in step with the collection.
        configurations.CollectionChanged += Configurations_CollectionChanged;
    }

    public JsonConfigurationCollection<ICloudStorageAccountConfiguration> CloudStorageProvidersConfigurations => configurations;

    public ICloudStorageAccountConfiguration DefaultConfiguration
    {
        // Null when the setting is unset or no stored configuration carries that UID.
        get => configurations.FirstOrDefault(c => c.ConfigurationUID == settings.DefaultCloudStorageProvider);
        // Assigning null clears the setting.
        set => settings.DefaultCloudStorageProvider = value?.ConfigurationUID;
    }

    /// <summary>
    /// Null when the setting is unset or no provider is registered under that UID.
    /// </summary>
    public ICloudStorageProvider DefaultProvider
        => GetCloudStorageProviderForConfigurationUid(settings.DefaultCloudStorageProvider);

    private ICloudStorageProvider AddProvider(ICloudStorageAccountConfiguration configuration)
    {
        // Both data store arguments get the same store, and no binding account is passed.
        if (configuration.CreateAccount(dataStore, dataStore, null, interactionController) is not ICloudStorageProvider provider)
        {
            return null;
        }

        // The indexer overwrites any provider already held under the same UID.
        providers[configuration.ConfigurationUID] = provider;
        return provider;
    }

    private void Configurations_CollectionChanged(object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<ICloudStorageAccountConfiguration> e)
    {
        if (e.Action == RenriVel.Collections.NotifyCollectionChangedAction.Add)
        {
            foreach (var item in e.NewItems ?? [])
            {
                var provider = AddProvider(item);

                // A provider asks for its credentials when added, unless the configuration says
                // otherwise; one that gets none is taken out again.
                if (provider == null || (item.AcquireCredentialsOnProviderAdd && !provider.AcquireCredentials()))
                {
                    // When the collection reports this removal, the Remove branch below drops and
                    // disposes the provider that AddProvider just registered.
                    configurations.Remove(item);
                }
                else if (DefaultConfiguration == null)
                {
                    // The first provider added becomes the default one, which the composer offers
                    // for large attachments.
                    DefaultConfiguration = item;
                }
            }
        }
        else if (e.Action == RenriVel.Collections.NotifyCollectionChangedAction.Remove)
        {
            // A null OldItems counts as no items.
            foreach (var item in e.OldItems ?? [])
            {
                // Removed configurations that never got a provider are skipped.
                if (providers.TryGetValue(item.ConfigurationUID, out var provider))
                {
                    providers.Remove(item.ConfigurationUID);
                    (provider as IDisposable)?.Dispose();
                }
            }
        }
    }

    public List<ICloudStorageProvider> GetCloudStorageProviders()
    {
        // Returns a new list, so callers cannot change the provider map through it.
        return providers.Values.ToList();
    }

    public ICloudStorageProvider GetCloudStorageProviderForConfigurationUid(string configurationUid)
    {
        // Checked first because Dictionary.TryGetValue throws on a null key.
        if (configurationUid is null)
            return null;

        return providers.TryGetValue(configurationUid, out var provider) ? provider : null;
    }

    public ICloudStorageProvider GetCloudStorageProviderForFilePath(string fullFilePath)
    {
        // Takes the first provider that claims the path, in the dictionary's enumeration order, or
        // null. With the base check, a root of C:\Cloud becomes C:\Cloud\, so C:\Cloud\a.txt
        // matches and C:\Cloudy\a.txt does not.
        return providers.Values.FirstOrDefault(p => p.IsFileInCloudStorage(fullFilePath));
    }

    public void ClearSavedCredentials()
    {
        foreach (var provider in providers.Values)
        {
            // Only the credentials are dropped; the configurations and providers stay.
            provider.ClearSavedCredentials();
        }
    }

    public abstract IEnumerable<ICloudStorageAccountConfiguration> FindDefaultConfigurations();

    /// <summary>
    /// Runs once per profile (CloudStorageProvidersInitialized): adds the configurations found on this
    /// computer that are not stored yet, without asking for credentials.
    /// </summary>
    public void FindAndStoreDefaultConfigurations()
    {
        if (settings.CloudStorageProvidersInitialized)
            return;

        foreach (var configuration in FindDefaultConfigurations())
        {
            // Configurations already in the collection are skipped, so a second find adds no
            // duplicates.
            if (!configurations.Contains(configuration))
            {
                // Set before Add because the add handler reads it; the provider is kept without a
                // prompt and may still become the default.
                configuration.AcquireCredentialsOnProviderAdd = false;
                configurations.Add(configuration);
            }
        }

        // Set even when nothing was found, so the search does not run again for this profile.
        settings.CloudStorageProvidersInitialized = true;
    }

    public void Dispose()
    {
        // Providers that do not implement IDisposable are only dropped from the map.
        foreach (var provider in providers.Values.OfType<IDisposable>())
        {
            provider.Dispose();
        }

        providers.Clear();

        // Unsubscribed before the collection is disposed, so no later change event reaches the
        // handler once the providers are gone.
        configurations.CollectionChanged -= Configurations_CollectionChanged;
        configurations.Dispose();
    }

    private partial class CloudStorageAccountJsonSourceGenerationContext
    {
        public JsonTypeInfo GetAccountTypeInfo(string typeName, JsonSerializerOptions options)
        {
            // Matches only the full type name of each configuration. Any other name yields null.
            return typeName switch
            {
                "RenriVel.Protocols.CloudStorage.DocFly.DocFlyAccountConfiguration" => Create_DocFlyAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration" => Create_DropboxAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration" => Create_GoogleDriveAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.IceWarp.IceWarpAccountConfiguration" => Create_IceWarpAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration" => Create_LeitzCloudAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration" => Create_NextCloudAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration" => Create_OneDriveAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.OwnCloud.OwnCloudAccountConfiguration" => Create_OwnCloudAccountConfiguration(options),
                "RenriVel.Protocols.CloudStorage.VBoxxCloud.VboxxCloudAccountConfiguration" => Create_VboxxCloudAccountConfiguration(options),
                _ => null
            };
        }

        /// <summary>
        /// For an unknown type name nothing is read from the reader and the result is null.
        /// </summary>
        public object DeserializeAccountConfiguration(string typeName, ref Utf8JsonReader reader, JsonSerializerOptions options)
            => GetAccountTypeInfo(typeName, options) is { } typeInfo ? JsonSerializer.Deserialize(ref reader, typeInfo) : null;
    }
}
