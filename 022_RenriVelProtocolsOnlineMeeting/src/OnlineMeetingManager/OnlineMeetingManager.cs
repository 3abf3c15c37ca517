/*
 * Keeps one live provider object for each stored online-meeting account configuration, keyed by
 * that configuration's id. The constructor loads the saved collection, using a source-generated
 * JSON context to map stored type names to concrete configuration classes. If the setting is on,
 * it turns on logging for every loaded account, then builds providers for them. After that, the
 * CollectionChanged handler keeps the provider dictionary in step with adds and removes. Dispose
 * tears down the providers, then unhooks and disposes the collection.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting.GoToMeeting;
using RenriVel.Protocols.OnlineMeeting.KMeet;
using RenriVel.Protocols.OnlineMeeting.Meetn;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;
using RenriVel.Protocols.OnlineMeeting.NextcloudTalk;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.OnlineMeeting.Vivomeetings;
using RenriVel.Protocols.OnlineMeeting.Webex;
using RenriVel.Protocols.OnlineMeeting.Zoom;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

/// <summary>
/// Lets callers list the live providers, look one up by configuration id, and get blank
/// configurations to offer when adding an account.
/// </summary>
public interface IOnlineMeetingManager
{
    JsonConfigurationCollection<IOnlineMeetingAccountConfiguration> OnlineMeetingProvidersConfigurations { get; }

    List<IOnlineMeetingProvider> GetOnlineMeetingProviders();

    IOnlineMeetingProvider? GetOnlineMeetingProviderForConfigurationUid(string configurationId);

    IEnumerable<IOnlineMeetingAccountConfiguration> GetNewConfigurations();
}

public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
{
    public static string LogOnlineMeetingsSettingsKey = "LogOnlineMeeting";

    private readonly IInteractionController interactionController;
    private readonly DataStore dataStore;
    private readonly IMasterPasswordManager masterPasswordManager;
    /// <summary>
    /// Holds one provider per ConfigurationUID; storing a second configuration with the same id
    /// replaces the earlier entry.
    /// </summary>
    private readonly Dictionary<string, IOnlineMeetingProvider> providers = new();
    private readonly JsonConfigurationCollection<IOnlineMeetingAccountConfiguration> configurations;

    public JsonConfigurationCollection<IOnlineMeetingAccountConfiguration> OnlineMeetingProvidersConfigurations => configurations;

    public OnlineMeetingManager(
        IInteractionController interactionController,
        DataStore dataStore,
        IMasterPasswordManager masterPasswordManager,
        Settings.Settings settings
    )
    {
        this.interactionController = interactionController;
        this.dataStore = dataStore;
        this.masterPasswordManager = masterPasswordManager;

        // The collection is stored in the data store under the name "OnlineMeetingProviders", and
        // the master password manager is passed to it.
        configurations = new JsonConfigurationCollection<IOnlineMeetingAccountConfiguration>(
            dataStore, this.masterPasswordManager,
            "OnlineMeetingProviders",
            OnlineMeetingAccountJsonSourceGenerationContext.Default
        );

        // Adds and removes made after this point reach the dictionary through the handler;
        // configurations already loaded are handled by AddProviders below.
        configurations.CollectionChanged += Configurations_CollectionChanged;

        // Logging is switched on before any provider exists, so each provider is created from a
        // configuration that is already marked for logging.
        if (settings.LogOnlineMeeting)
        {
            foreach (var account in configurations)
            {
                account.EnableLog = true;
            }
        }

        AddProviders();
    }

    void AddProviders()
    {
        foreach (var config in configurations)
        {
            AddProvider(config);
        }
    }

    /// <summary>
    /// The data store is passed for two parameters and null for the third. If the created account
    /// is not an IOnlineMeetingProvider, nothing is stored and null is returned.
    /// </summary>
    IOnlineMeetingProvider? AddProvider(IOnlineMeetingAccountConfiguration configuration)
    {
        if (configuration.CreateAccount(dataStore, dataStore, null, interactionController) is not IOnlineMeetingProvider onlineMeetingProviderState)
        {
            return null;
        }

        providers[configuration.ConfigurationUID] = onlineMeetingProviderState;
        return onlineMeetingProviderState;
    }

    void Configurations_CollectionChanged(object? sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<IOnlineMeetingAccountConfiguration> e)
    {
        if (e.Action == RenriVel.Collections.NotifyCollectionChangedAction.Add)
        {
            // A null NewItems is treated as an empty sequence, so the loop does nothing.
            foreach (var item in e.NewItems ?? [])
            {
                var mproviderstate = AddProvider(item);

                // The && operator means credentials are requested only when a provider was
                // actually created. On any failure the configuration is removed from the
                // collection, but the provider that AddProvider stored stays in the dictionary
                // until a Remove notification for that item arrives.
                var isAcquired = mproviderstate != null && mproviderstate.AcquireOnlineMeeetingProviderCredentials();
                if (!isAcquired)
                    configurations.Remove(item);
            }
        }
        else if (e.Action == RenriVel.Collections.NotifyCollectionChangedAction.Remove)
        {
            foreach (var item in e.OldItems ?? [])
            {
                // Ids with no provider, such as configurations whose account creation failed, are
                // skipped.
                if (providers.ContainsKey(item.ConfigurationUID))
                {
                    providers.Remove(item.ConfigurationUID);
                }
            }
        }
    }

    public List<IOnlineMeetingProvider> GetOnlineMeetingProviders()
    {
        // ToList builds a new list, so a caller who changes it does not change the dictionary.
        return providers.Values.ToList();
    }

    public IOnlineMeetingProvider? GetOnlineMeetingProviderForConfigurationUid(string configurationId)
    {
        // This check is needed because Dictionary.TryGetValue throws on a null key; here a null id
        // simply yields null.
        if (configurationId is null)
            return null;

        if (providers.TryGetValue(configurationId, out var state))
            return state;

        return null;
    }

    /// <summary>
    /// This is an iterator, so nothing is built until the caller enumerates it. Each enumeration
    /// yields nine new configurations, each with a new id and timestamp, and enumerating twice
    /// gives eighteen distinct objects.
    /// </summary>
    public IEnumerable<IOnlineMeetingAccountConfiguration> GetNewConfigurations()
    {
        // One fresh configuration of each provider, with its own id; the settings page lists them under Add and
        // registers the one picked.
        yield return New<GoToMeetingAccountConfiguration>();
        yield return New<KMeetAccountConfiguration>();
        yield return New<MeetnAccountConfiguration>();
        yield return New<MicrosoftTeamsAccountConfiguration>();
        yield return New<NextCloudTalkAccountConfiguration>();
        yield return New<SmarterMailAccountConfiguration>();
        yield return New<VivomeetingsAccountConfiguration>();
        yield return New<WebexAccountConfiguration>();
        yield return New<ZoomAccountConfiguration>();

        // Requires a public parameterless constructor. The id is a 36-character Guid string such
        // as "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx", and the creation time is UTC.
        static T New<T>() where T : OnlineMeetingProviderConfigurationBase, new() =>
            new T { ConfigurationUID = Guid.NewGuid().ToString(), CreationTime = DateTime.UtcNow };
    }

    public void Dispose()
    {
        // Only providers that implement IDisposable are disposed; any others are just dropped from
        // the dictionary when it is cleared.
        foreach (var provider in providers.Values.OfType<IDisposable>())
        {
            provider.Dispose();
        }

        providers.Clear();

        // The handler is unhooked before the collection is disposed, so any notification raised
        // during disposal cannot add providers back after the dictionary was cleared.
        configurations.CollectionChanged -= Configurations_CollectionChanged;
        configurations.Dispose();
    }


    [JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
    [JsonSerializable(typeof(GoToMeetingAccountConfiguration))]
    [JsonSerializable(typeof(KMeetAccountConfiguration))]
    [JsonSerializable(typeof(MeetnAccountConfiguration))]
    [JsonSerializable(typeof(MicrosoftTeamsAccountConfiguration))]
    [JsonSerializable(typeof(NextCloudTalkAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(VivomeetingsAccountConfiguration))]
    [JsonSerializable(typeof(WebexAccountConfiguration))]
    [JsonSerializable(typeof(ZoomAccountConfiguration))]
    [JsonSerializable(typeof(OnlineMeetingProperties))]
    [JsonSerializable(typeof(Secret<char>))]
    private partial class OnlineMeetingAccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        /// <summary>
        /// Matches the exact full type name against the generated Create_ methods, which come from
        /// the JsonSerializable list above. Any other name, including the interface's own name,
        /// returns null.
        /// </summary>
        public JsonTypeInfo? GetAccountTypeInfo(string typeName, JsonSerializerOptions options)
        {
            return typeName switch
            {
                "RenriVel.Protocols.OnlineMeeting.GoToMeeting.GoToMeetingAccountConfiguration" => Create_GoToMeetingAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.KMeet.KMeetAccountConfiguration" => Create_KMeetAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.Meetn.MeetnAccountConfiguration" => Create_MeetnAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.MicrosoftTeamsAccountConfiguration" => Create_MicrosoftTeamsAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.NextcloudTalk.NextCloudTalkAccountConfiguration" => Create_NextCloudTalkAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration" => Create_SmarterMailAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.Vivomeetings.VivomeetingsAccountConfiguration" => Create_VivomeetingsAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.Webex.WebexAccountConfiguration" => Create_WebexAccountConfiguration(options),
                "RenriVel.Protocols.OnlineMeeting.Zoom.ZoomAccountConfiguration" => Create_ZoomAccountConfiguration(options),
                _ => null
            };
        }

        /// <summary>
        /// For example, a name ending in "Zoom.ZoomAccountConfiguration" selects the Zoom type info
        /// and deserializes the value at the reader's position into that class. An unknown name
        /// returns null and does not read anything.
        /// </summary>
        public object? DeserializeAccountConfiguration(string typeName, ref Utf8JsonReader reader, JsonSerializerOptions options)
            => GetAccountTypeInfo(typeName, options) is { } typeInfo ? JsonSerializer.Deserialize(ref reader, typeInfo) : null;
    }
}
