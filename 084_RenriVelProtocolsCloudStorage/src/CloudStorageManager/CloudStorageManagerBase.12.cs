/*
 * Describes to System.Text.Json how to serialize a OneDrive account configuration, as part of the
 * account serializer context nested in the cloud storage manager. One static method builds 22
 * JsonPropertyInfo entries from the caller's options: three declared on
 * OneDriveAccountConfiguration, then nineteen declared on CloudStorageProviderConfigurationBase.
 * Eight entries have accessors and take part in JSON. The other fourteen are marked
 * IgnoreCondition.Always, so they are never written or read. Values are read and written through
 * static lambdas that cast the boxed instance, and reflection is used only in the lazy
 * attribute-provider factories. No state is kept, so each call returns a fresh array bound to the
 * options it was given.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.Cloud.GenericCloud;
using RenriVel.Protocols.CloudStorage.Cloud.GenericCloud;
using RenriVel.Protocols.CloudStorage.Cloud.OneDrive;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OneDrive.Service;
using RenriVel.Settings.Client;
using RenriVel.Storage.CloudStorage;
using RenriVel.Utils.Platform;
using Polyfill.Buffers;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        /// <summary>
        /// Every entry is created against the passed options, so converters for each property type
        /// are looked up from those options. Because JsonPropertyName is null everywhere, any
        /// naming policy in the options applies to the PropertyName values below. A caller using
        /// different options gets a different, independent array.
        /// </summary>
        private static JsonPropertyInfo[] OneDriveAccountConfigurationPropInit(JsonSerializerOptions options)
        {
            // The size must match the slots filled below: 3 OneDrive-level entries plus 19
            // base-level entries make 22. A smaller size throws IndexOutOfRangeException at the
            // first extra assignment. A larger size would return trailing null entries.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[22];

            // The generic argument must be the property's exact type, Secret<char>, or the typed
            // getter and setter delegates would not match. A null Converter means the converter
            // for Secret<char> is taken from the options. Both lambdas cast obj directly, so an
            // instance of another type throws InvalidCastException rather than being skipped.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<System.Buffers.Secret<char>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration)obj).OAuthRefreshToken,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration)obj).OAuthRefreshToken = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OAuthRefreshToken",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration)
                    .GetProperty("OAuthRefreshToken", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(System.Buffers.Secret<char>), Array.Empty<Type>(), null),
            });
            // With options.RespectNullableAnnotations enabled, a null returned by the getter makes
            // serialization throw instead of writing a JSON null. Without that option the flag has
            // no effect.
            properties[0].IsGetNullable = false;
            // Under the same option, a JSON null for OAuthRefreshToken is rejected during
            // deserialization instead of being assigned.
            properties[0].IsSetNullable = false;

            // AccountName is excluded in both directions by IgnoreCondition.Always. Its Getter and
            // Setter stay null because the serializer never calls them. IsVirtual records that the
            // property is virtual on the declaring type.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AccountName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration)
                    .GetProperty("AccountName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });
            // These flags only describe the property's annotations. While the entry is ignored
            // they change nothing in the JSON.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // PrivacyPolicyLink is another virtual string excluded from both directions. It is
            // never emitted, and a matching JSON member is skipped on read.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PrivacyPolicyLink",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration)
                    .GetProperty("PrivacyPolicyLink", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });
            // Only the get side is flagged here, unlike the pair set on AccountName. The set side
            // keeps its default.
            properties[2].IsGetNullable = false;

            // This is the first base-level entry. DeclaringType and the casts use
            // CloudStorageProviderConfigurationBase, so these accessors work on any instance
            // derived from it, including the OneDrive configuration.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::RenriVel.Accounts.CredentialsConfiguration>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static obj => ((CloudStorageProviderConfigurationBase)obj).Credentials,
                Setter = static (obj, value) => ((CloudStorageProviderConfigurationBase)obj).Credentials = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Credentials",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("Credentials", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::RenriVel.Accounts.CredentialsConfiguration), Array.Empty<Type>(), null),
            });
            // Credentials must be non-null when written and must not be set to null when read,
            // whenever nullable annotations are enforced by the options.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // ProviderRootPath is one of the round-tripped strings. It is written from the getter
            // and assigned back through the setter on read.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static obj => ((CloudStorageProviderConfigurationBase)obj).ProviderRootPath,
                Setter = static (obj, value) => ((CloudStorageProviderConfigurationBase)obj).ProviderRootPath = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProviderRootPath",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("ProviderRootPath", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });
            // Both flags are set, so ProviderRootPath gets the same null checks on write and read
            // as Credentials when annotations are enforced.
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // EnableLog is a bool and is ignored. Value-type entries get no nullability flags
            // because a bool cannot be null.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EnableLog",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("EnableLog", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            });

            // AcquireCredentialsOnProviderAdd is ignored as well. After deserialization it holds
            // whatever the object's construction leaves there, not anything from the JSON.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AcquireCredentialsOnProviderAdd",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("AcquireCredentialsOnProviderAdd", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            });

            // ProviderName is another virtual string excluded from JSON, declared on the base type
            // here rather than on the OneDrive type.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProviderName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("ProviderName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });
            // Only the get side is flagged, matching PrivacyPolicyLink.
            properties[7].IsGetNullable = false;

            // ConfigurationUID round-trips through its getter and setter.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static obj => ((CloudStorageProviderConfigurationBase)obj).ConfigurationUID,
                Setter = static (obj, value) => ((CloudStorageProviderConfigurationBase)obj).ConfigurationUID = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ConfigurationUID",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("ConfigurationUID", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });
            // Both directions are flagged non-null, so an enforced-annotation round trip rejects a
            // missing-as-null identifier instead of storing null.
            properties[8].IsGetNullable = false;
            properties[8].IsSetNullable = false;

            // Enabled is ignored, so the enabled state does not travel through this contract. A
            // serialize-then-deserialize cycle does not restore it.
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            });

            // DisabledByRestriction is excluded in the same way. It is neither written nor taken
            // from incoming JSON.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DisabledByRestriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("DisabledByRestriction", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            });

            // Priority is an int and is ignored. NumberHandling stays null since the value is
            // never read or written here.
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Priority",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("Priority", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null),
            });

            // AccountType is typed with its own enum but is ignored, so no enum converter is ever
            // used for it through this entry.
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::RenriVel.Accounts.AccountType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AccountType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("AccountType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::RenriVel.Accounts.AccountType), Array.Empty<Type>(), null),
            });

            // ProtocolName is an ignored string.
            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProtocolName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("ProtocolName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });
            // Only the get side is flagged, as with ProviderName.
            properties[13].IsGetNullable = false;

            // CreationTime is ignored. A round trip through this contract does not carry the
            // timestamp.
            properties[14] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CreationTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("CreationTime", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DateTime), Array.Empty<Type>(), null),
            });

            // Avatar is typed object? and ignored. Its factory returns null, so no attribute
            // lookup happens for it. Every other entry instead finds its PropertyInfo by name,
            // instance binding flags and exact property type.
            properties[15] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<object?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Avatar",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            });

            // AvatarType is a nullable int and is ignored. Being Nullable<int>, it needs no
            // reference nullability flags.
            properties[16] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AvatarType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("AvatarType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null),
            });

            // AccountGroup round-trips. No nullability flags are set, so null is accepted in both
            // directions even when annotations are enforced.
            properties[17] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static obj => ((CloudStorageProviderConfigurationBase)obj).AccountGroup,
                Setter = static (obj, value) => ((CloudStorageProviderConfigurationBase)obj).AccountGroup = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AccountGroup",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("AccountGroup", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });

            // TransientData is a Dictionary<string, object> and is ignored. No converter for
            // object values is needed for it.
            properties[18] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<Dictionary<string, object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TransientData",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("TransientData", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Dictionary<string, object>), Array.Empty<Type>(), null),
            });
            // Only the get side is flagged for this ignored dictionary.
            properties[18].IsGetNullable = false;

            // SyncServerVersion round-trips as a long. A null NumberHandling defers to the
            // options, so with default options a quoted value such as "42" is rejected and only a
            // bare JSON number like 42 is read.
            properties[19] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static obj => ((CloudStorageProviderConfigurationBase)obj).SyncServerVersion,
                Setter = static (obj, value) => ((CloudStorageProviderConfigurationBase)obj).SyncServerVersion = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SyncServerVersion",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("SyncServerVersion", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(long), Array.Empty<Type>(), null),
            });

            // IsModifiedOnClient round-trips as a bool through its getter and setter.
            properties[20] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static obj => ((CloudStorageProviderConfigurationBase)obj).IsModifiedOnClient,
                Setter = static (obj, value) => ((CloudStorageProviderConfigurationBase)obj).IsModifiedOnClient = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsModifiedOnClient",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("IsModifiedOnClient", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            });

            // SyncServerId has a getter but a null Setter. It is written during serialization, but
            // the serializer has nothing to call on read, so an incoming value is not assigned
            // through this entry.
            properties[21] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static obj => ((CloudStorageProviderConfigurationBase)obj).SyncServerId,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SyncServerId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CloudStorageProviderConfigurationBase)
                    .GetProperty("SyncServerId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            });

            // Of the 22 entries, 8 are written (0, 3, 4, 8, 17, 19, 20, 21) and 7 of those can be
            // read back, since SyncServerId has no setter. The other 14 are ignored in both
            // directions.
            return properties;
        }
    }
}
