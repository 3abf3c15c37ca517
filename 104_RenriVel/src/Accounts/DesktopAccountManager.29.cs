/*
 * Turns account configuration objects into JSON and supplies the per-type metadata the serializer
 * needs for them, inside a JsonSerializerContext nested in DesktopAccountManager.
 * CalDavAccountConfigurationSerializeHandler writes a CalDAV configuration directly to a
 * Utf8JsonWriter. It hands nested values either to sibling handlers or to JsonSerializer.Serialize
 * with a cached JsonTypeInfo. Each cached property resolves its metadata once through
 * Options.GetTypeInfo and keeps it in a backing field. The Create_ methods build that metadata,
 * preferring any runtime converter registered on the options over the built-in behaviour.
 */
using RenriVel.Mail;
using RenriVel.Storage;

using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

#nullable enable

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    // ReSharper disable InconsistentNaming

    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        /// <summary>
        /// Writes one CalDAV account configuration as a single JSON object in a fixed property
        /// order. The CalDAV-specific members come first and the members read through
        /// AccountConfiguration come last. A reader that depends on order would see
        /// UseClientScheduling between DefaultNotesPath and DefaultNotesPriority.
        /// </summary>
        private void CalDavAccountConfigurationSerializeHandler(Utf8JsonWriter writer, Protocols.CalDav.CalDavAccountConfiguration? value)
        {
            // A null configuration becomes the JSON literal null rather than an empty object, and
            // nothing else is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // The cast reads AccountName as declared on AccountConfiguration, so a same-named
            // member hidden on the CalDAV type would not be used here. The same holds for every
            // later cast to AccountConfiguration.
            writer.WriteString(PropName_AccountName, ((AccountConfiguration)value).AccountName);
            writer.WriteString(PropName_Host, value.Host);
            writer.WriteBoolean(PropName_UseSrvBootstrap, value.UseSrvBootstrap);
            writer.WriteBoolean(PropName_FinishedBootstrap, value.FinishedBootstrap);
            writer.WriteString(PropName_PrincipalUri, value.PrincipalUri);
            writer.WriteString(PropName_ScheduleInboxUri, value.ScheduleInboxUri);
            writer.WriteString(PropName_ScheduleOutboxUri, value.ScheduleOutboxUri);
            writer.WriteString(PropName_DisplayName, value.DisplayName);
            writer.WritePropertyName(PropName_CalendarUserAddressSet);
            // String arrays are delegated to the shared array handler instead of being written
            // inline, so they are formatted the same way wherever they appear.
            StringArraySerializeHandler(writer, value.CalendarUserAddressSet);
            writer.WritePropertyName(PropName_HomeSet);
            StringArraySerializeHandler(writer, value.HomeSet);
            writer.WritePropertyName(PropName_DavOptionsMask);
            // The mask is written with the same DavOptions metadata as the options value itself.
            // Both therefore go through the string enum converter set up in Create_DavOptions
            // unless a runtime converter overrides it.
            JsonSerializer.Serialize(writer, value.DavOptionsMask, DavOptions);
            writer.WritePropertyName(PropName_DavOptions);
            JsonSerializer.Serialize(writer, value.DavOptions, DavOptions);
            writer.WritePropertyName(PropName_AllowOptions);
            JsonSerializer.Serialize(writer, value.AllowOptions, AllowOptions);
            writer.WritePropertyName(PropName_HackOptions);
            JsonSerializer.Serialize(writer, value.HackOptions, HackOptions);
            writer.WritePropertyName(PropName_UnsupportedEventFields);
            JsonSerializer.Serialize(writer, value.UnsupportedEventFields, EventUnsupportedFields);
            writer.WritePropertyName(PropName_UnsupportedTaskFields);
            JsonSerializer.Serialize(writer, value.UnsupportedTaskFields, TaskUnsupportedFields);
            writer.WritePropertyName(PropName_UnsupportedContactFields);
            JsonSerializer.Serialize(writer, value.UnsupportedContactFields, ContactUnsupportedFields);
            writer.WritePropertyName(PropName_MaximumAllowedFields);
            // The nested string-to-(string-to-int) dictionary is written by its own handler, which
            // follows the property name written just above.
            DictionaryStringDictionaryStringInt32SerializeHandler(writer, value.MaximumAllowedFields);
            writer.WriteBoolean(PropName_ReadOnly, value.ReadOnly);
            writer.WriteString(PropName_BindingConfigurationUID, value.BindingConfigurationUID);
            writer.WritePropertyName(PropName_AccountCredentialsModel);
            // Each WritePropertyName must be followed by exactly one value. Here that value comes
            // from JsonSerializer.Serialize with the CredentialsModelTypes metadata.
            JsonSerializer.Serialize(writer, value.AccountCredentialsModel, CredentialsModelTypes);
            writer.WriteString(PropName_DefaultCalendarPath, value.DefaultCalendarPath);
            writer.WritePropertyName(PropName_DefaultCalendarPriority);
            JsonSerializer.Serialize(writer, value.DefaultCalendarPriority, DefaultFolderPriority);
            writer.WriteString(PropName_DefaultTasksPath, value.DefaultTasksPath);
            writer.WritePropertyName(PropName_DefaultTasksPriority);
            JsonSerializer.Serialize(writer, value.DefaultTasksPriority, DefaultFolderPriority);
            writer.WriteString(PropName_DefaultContactsPath, value.DefaultContactsPath);
            writer.WritePropertyName(PropName_DefaultContactsPriority);
            JsonSerializer.Serialize(writer, value.DefaultContactsPriority, DefaultFolderPriority);
            writer.WriteString(PropName_DefaultNotesPath, value.DefaultNotesPath);
            writer.WriteBoolean(PropName_UseClientScheduling, value.UseClientScheduling);
            writer.WritePropertyName(PropName_DefaultNotesPriority);
            JsonSerializer.Serialize(writer, value.DefaultNotesPriority, DefaultFolderPriority);
            writer.WritePropertyName(PropName_NotificationSettings);
            JsonSerializer.Serialize(writer, value.NotificationSettings, NotificationSettingCollection);
            writer.WriteBoolean(PropName_OnlineMeetingEnabled, value.OnlineMeetingEnabled);
            writer.WriteBoolean(PropName_SupportsDateInTaskDueDate, value.SupportsDateInTaskDueDate);
            writer.WritePropertyName(PropName_Credentials);
            // Credentials are written by a handler called directly rather than through
            // JsonSerializer.Serialize.
            CredentialsConfigurationSerializeHandler(writer, ((AccountConfiguration)value).Credentials);
            writer.WriteBoolean(PropName_Enabled, ((AccountConfiguration)value).Enabled);
            writer.WriteBoolean(PropName_DisabledByRestriction, ((AccountConfiguration)value).DisabledByRestriction);
            writer.WriteNumber(PropName_Priority, ((AccountConfiguration)value).Priority);
            writer.WriteBoolean(PropName_EnableLog, ((AccountConfiguration)value).EnableLog);
            writer.WriteBoolean(PropName_ContactProviderEnabled, ((AccountConfiguration)value).ContactProviderEnabled);
            writer.WriteString(PropName_CreationTime, ((AccountConfiguration)value).CreationTime);
            writer.WriteString(PropName_VersionString, ((AccountConfiguration)value).VersionString);
            writer.WritePropertyName(PropName_AvatarType);
            // AvatarType goes through the nullable Int32 metadata, so a missing value becomes JSON
            // null rather than a number.
            JsonSerializer.Serialize(writer, ((AccountConfiguration)value).AvatarType, NullableInt32);
            // The avatar bytes are stored as a Base64 JSON string.
            writer.WriteBase64String(PropName_Avatar, ((AccountConfiguration)value).Avatar);
            writer.WriteString(PropName_AccountGroup, ((AccountConfiguration)value).AccountGroup);
            writer.WriteNumber(PropName_SyncServerVersion, ((AccountConfiguration)value).SyncServerVersion);
            writer.WritePropertyName(PropName_EmSyncPayloadFormatVersion);
            // EmSyncPayloadFormatVersion uses the same nullable Int32 path as AvatarType.
            JsonSerializer.Serialize(writer, ((AccountConfiguration)value).EmSyncPayloadFormatVersion, NullableInt32);
            writer.WriteBoolean(PropName_IsModifiedOnClient, ((AccountConfiguration)value).IsModifiedOnClient);
            writer.WriteString(PropName_SyncServerId, ((AccountConfiguration)value).SyncServerId);
            // Closes the object opened by WriteStartObject. Returning early on an exception would
            // leave the writer mid-object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access the metadata is resolved from Options and stored in _DavOptions. Later
        /// calls return the stored instance without asking Options again.
        /// </summary>
        public JsonTypeInfo<Protocols.CalDav.DavOptions> DavOptions
         =>
            _DavOptions ??= (JsonTypeInfo<Protocols.CalDav.DavOptions>)Options.GetTypeInfo(typeof(Protocols.CalDav.DavOptions));

        /// <summary>
        /// Builds DavOptions metadata. A converter for DavOptions registered at runtime on the
        /// options wins. Otherwise values are written as enum names through JsonStringEnumConverter
        /// instead of as numbers.
        /// </summary>
        private JsonTypeInfo<Protocols.CalDav.DavOptions> Create_DavOptions(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Protocols.CalDav.DavOptions>(options, out JsonTypeInfo<Protocols.CalDav.DavOptions> jsonTypeInfo))
            {
                // ExpandConverter adapts the string enum converter to the given options before it
                // is wrapped as value metadata.
                JsonConverter converter = ExpandConverter(typeof(Protocols.CalDav.DavOptions), new JsonStringEnumConverter<Protocols.CalDav.DavOptions>(), options, true);

                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Protocols.CalDav.DavOptions>(options, converter);
            }
            // This is set in both branches, so metadata taken from a runtime converter is also
            // attributed to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Shared by the four default-folder priority properties in the CalDAV handler, so all of
        /// them are resolved and cached once.
        /// </summary>
        public JsonTypeInfo<Protocols.CalDav.DefaultFolderPriority> DefaultFolderPriority
         =>
            _DefaultFolderPriority ??= (JsonTypeInfo<Protocols.CalDav.DefaultFolderPriority>)Options.GetTypeInfo(typeof(Protocols.CalDav.DefaultFolderPriority));

        /// <summary>
        /// Follows the same rule as Create_DavOptions: a runtime converter takes precedence, and
        /// otherwise priorities are written as enum names.
        /// </summary>
        private JsonTypeInfo<Protocols.CalDav.DefaultFolderPriority> Create_DefaultFolderPriority(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Protocols.CalDav.DefaultFolderPriority>(options, out JsonTypeInfo<Protocols.CalDav.DefaultFolderPriority> jsonTypeInfo))
            {
                JsonConverter converter = ExpandConverter(typeof(Protocols.CalDav.DefaultFolderPriority), new JsonStringEnumConverter<Protocols.CalDav.DefaultFolderPriority>(), options, true);

                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Protocols.CalDav.DefaultFolderPriority>(options, converter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<Protocols.CalDav.HackOptions> HackOptions
         =>
            _HackOptions ??= (JsonTypeInfo<Protocols.CalDav.HackOptions>)Options.GetTypeInfo(typeof(Protocols.CalDav.HackOptions));

        /// <summary>
        /// HackOptions also follows the same pattern, so these values appear as names in the stored
        /// JSON.
        /// </summary>
        private JsonTypeInfo<Protocols.CalDav.HackOptions> Create_HackOptions(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Protocols.CalDav.HackOptions>(options, out JsonTypeInfo<Protocols.CalDav.HackOptions> jsonTypeInfo))
            {
                JsonConverter converter = ExpandConverter(typeof(Protocols.CalDav.HackOptions), new JsonStringEnumConverter<Protocols.CalDav.HackOptions>(), options, true);

                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Protocols.CalDav.HackOptions>(options, converter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Lazily resolves and caches object metadata for the EmSync configuration, in the same way
        /// as the enum metadata above.
        /// </summary>
        public JsonTypeInfo<Protocols.EmSync.EmSyncAccountConfiguration> EmSyncAccountConfiguration
         =>
            _EmSyncAccountConfiguration ??= (JsonTypeInfo<Protocols.EmSync.EmSyncAccountConfiguration>)Options.GetTypeInfo(typeof(Protocols.EmSync.EmSyncAccountConfiguration));

        /// <summary>
        /// Builds object metadata for the EmSync configuration, unless a runtime converter for that
        /// type is registered on the options.
        /// </summary>
        private JsonTypeInfo<Protocols.EmSync.EmSyncAccountConfiguration> Create_EmSyncAccountConfiguration(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Protocols.EmSync.EmSyncAccountConfiguration>(options, out JsonTypeInfo<Protocols.EmSync.EmSyncAccountConfiguration> jsonTypeInfo))
            {
                // Instances are created through the parameterless constructor, and no constructor
                // parameters are bound. Properties are described by
                // EmSyncAccountConfigurationPropInit, and writing goes through
                // EmSyncAccountConfigurationSerializeHandler.
                JsonObjectInfoValues<Protocols.EmSync.EmSyncAccountConfiguration> objectInfo = new()
                {
                    ObjectCreator = static () => new Protocols.EmSync.EmSyncAccountConfiguration(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EmSyncAccountConfigurationPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(Protocols.EmSync.EmSyncAccountConfiguration).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<System.Type>(), null),
                    SerializeHandler = EmSyncAccountConfigurationSerializeHandler
                };

                // Combines the creator, property initializer and serialize handler into typed
                // object metadata bound to the given options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Protocols.EmSync.EmSyncAccountConfiguration>(options, objectInfo);
                // With no number handling set on the type, the setting from the options applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // Marks this context as the source of the metadata in both branches, as the enum
            // factories do.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }

    // ReSharper restore InconsistentNaming
}
