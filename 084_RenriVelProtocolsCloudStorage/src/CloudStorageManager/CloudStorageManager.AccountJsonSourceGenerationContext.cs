/*
 * Builds the System.Text.Json property metadata for LeitzCloudAccountConfiguration inside the
 * nested AccountJsonSourceGenerationContext of CloudStorageManager. The one method fills a 20-slot
 * array with one JsonPropertyInfo per property. Four of these properties are declared on
 * LeitzCloudAccountConfiguration and sixteen are inherited from
 * CloudStorageProviderConfigurationBase. Each entry is made by handing a JsonPropertyInfoValues
 * description and the caller's options to JsonMetadataServices.CreatePropertyInfo. Only
 * ServiceName, ServerHost, Credentials, ProviderRootPath, ConfigurationUID and AccountGroup get
 * getter and setter delegates, so only they are read and written. The other fourteen are marked
 * IgnoreCondition.Always with no accessors and stay out of the JSON both ways.
 */
using RenriVel.Accounts;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns the property list for LeitzCloudAccountConfiguration. Each entry is built from
        /// the given options, so any naming policy, number handling or converters set there apply
        /// to every entry. The method keeps no state between calls, so each call builds a fresh
        /// array.
        /// </summary>
        private static JsonPropertyInfo[] LeitzCloudAccountConfigurationPropInit(JsonSerializerOptions options)
        {
            // The size must equal the number of slots filled below, indices 0 through 19. If a
            // property is added without enlarging the array, the index goes out of range. If the
            // array is enlarged without filling the new slot, a null entry is left in the list.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[20];

            // ProviderName has no getter or setter and IgnoreCondition.Always, so it is never
            // written and any "ProviderName" key in incoming JSON is not applied.
            var info1 = new JsonPropertyInfoValues<System.String?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ProviderName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration.ProviderName), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // CreatePropertyInfo binds the description to the options. The resulting
            // JsonPropertyInfo becomes slot 0, the first property in this type's metadata.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Declares the getter as not returning null. When the options respect nullable
            // annotations, this lets the serializer reject a null, although the ignore condition
            // means the value is not read here.
            properties[0].IsGetNullable = false;

            // AccountName is handled like ProviderName: no accessors, always ignored, and present
            // only so the metadata covers every public property of the type.
            var info2 = new JsonPropertyInfoValues<System.String?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "AccountName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration.AccountName), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 1 keeps the declaration order of the type's own properties, ahead of the
            // inherited ones.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Both nullability flags are set to false for AccountName. When the options honour
            // nullable annotations, a null on either side counts as a violation, but the Always
            // ignore keeps this property out of play.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // ServiceName is the first entry with real accessors. The getter and setter cast the
            // boxed object to LeitzCloudAccountConfiguration and touch the property directly, so
            // no reflection is used at run time. The key written is "ServiceName", passed through
            // any naming policy in the options, because JsonPropertyName is null.
            var info3 = new JsonPropertyInfoValues<System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration)obj).ServiceName,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration)obj).ServiceName = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ServiceName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration.ServiceName), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Converter is null, so the string converter comes from the options' resolver and not
            // from this entry.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // With nullable annotations respected, writing a null ServiceName and reading a JSON
            // null into it are both rejected. Without that option, these flags do not change
            // behaviour.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // ServerHost is typed string? yet carries accessors and is written and read like
            // ServiceName. IsVirtual is true, which the library uses when it reconciles this
            // property with overrides of the same name.
            var info4 = new JsonPropertyInfoValues<System.String?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration)obj).ServerHost,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration)obj).ServerHost = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ServerHost",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration.ServerHost), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 3 is the last property declared on LeitzCloudAccountConfiguration itself. Slots
            // 4 to 19 describe members inherited from CloudStorageProviderConfigurationBase.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            // The nullability flags for ServerHost are both false even though its declared type is
            // string?. With annotations respected, a null host would therefore fail in both
            // directions.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // Credentials is a nested object of CredentialsConfiguration. With no converter given,
            // its own metadata is resolved from the options when this property is first serialized
            // or deserialized.
            var info5 = new JsonPropertyInfoValues<global::RenriVel.Accounts.CredentialsConfiguration>
            {
                // DeclaringType is the base class, and the getter casts to the base type, so the
                // same delegates work for a LeitzCloudAccountConfiguration instance or any other
                // derived configuration.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).Credentials,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).Credentials = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Credentials",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.Credentials), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Accounts.CredentialsConfiguration), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 4 places Credentials in the JSON right after ServerHost.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // ProviderRootPath is a non-nullable string that is read and written through
            // base-class accessors, following the same pattern as Credentials.
            var info6 = new JsonPropertyInfoValues<System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).ProviderRootPath,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).ProviderRootPath = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ProviderRootPath",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.ProviderRootPath), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Both nullability flags are false for ProviderRootPath, so with annotations
            // respected, a null root path is refused when saving and when loading.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            properties[5].IsGetNullable = false;
            properties[5].IsSetNullable = false;

            // EnableLog is a bool with IgnoreCondition.Always and no accessors. The value is never
            // stored, so after deserialization it keeps whatever the object's construction gave
            // it.
            var info7 = new JsonPropertyInfoValues<System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "EnableLog",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.EnableLog), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.Boolean), global::System.Array.Empty<global::System.Type>(), null),
            };

            // No nullability flags are set here, because a bool cannot be null.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // AcquireCredentialsOnProviderAdd is excluded in the same way: no accessors, always
            // ignored, and its value comes only from code outside the JSON.
            var info8 = new JsonPropertyInfoValues<System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "AcquireCredentialsOnProviderAdd",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.AcquireCredentialsOnProviderAdd), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.Boolean), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 7 registers AcquireCredentialsOnProviderAdd so the property list stays complete
            // while it has no effect on the output.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // PrivacyPolicyLink is a virtual nullable string that is always ignored. Being virtual
            // matters only if a derived type overrides it.
            var info9 = new JsonPropertyInfoValues<System.String?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "PrivacyPolicyLink",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.PrivacyPolicyLink), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 8 gets no nullability flags. Since the entry is ignored, the flags would have
            // no effect anyway.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // ConfigurationUID is one of the six values that round-trip. It is read and written
            // through base-class accessors under the key "ConfigurationUID".
            var info10 = new JsonPropertyInfoValues<System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).ConfigurationUID,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).ConfigurationUID = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ConfigurationUID",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.ConfigurationUID), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 9 sits after the ignored entries in slots 6 to 8, but only included properties
            // produce output. The written object therefore runs ServiceName, ServerHost,
            // Credentials, ProviderRootPath, ConfigurationUID, then AccountGroup.
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info10);
            // ConfigurationUID is declared non-null for both getting and setting. With annotations
            // respected, a payload with "ConfigurationUID": null fails to deserialize.
            properties[9].IsGetNullable = false;
            properties[9].IsSetNullable = false;

            // Enabled is always ignored, so whether an account is enabled is not kept in this JSON
            // form of the configuration.
            var info11 = new JsonPropertyInfoValues<System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.Enabled), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.Boolean), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 10 holds an entry that the serializer skips whenever it reads or writes.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // DisabledByRestriction is a bool with no accessors and IgnoreCondition.Always, so any
            // value in incoming JSON is dropped.
            var info12 = new JsonPropertyInfoValues<System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "DisabledByRestriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.DisabledByRestriction), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.Boolean), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 11 keeps the full set of public members described, even though this one is
            // never read or written.
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info12);

            // Priority is an int and is always ignored. NumberHandling stays at its default, but
            // because the property is skipped, no number handling applies to it.
            var info13 = new JsonPropertyInfoValues<System.Int32>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Priority",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.Priority), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.Int32), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 12 holds Priority, which has no getter or setter and so contributes nothing to
            // the output.
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info13);

            // AccountType is an enum from RenriVel.Accounts. It is ignored here, so no enum
            // converter is needed for it.
            var info14 = new JsonPropertyInfoValues<global::RenriVel.Accounts.AccountType>
            {
                // IsProperty set to true identifies the member as a property rather than a field.
                // The attribute factory below looks it up with GetProperty on that basis.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "AccountType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.AccountType), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Accounts.AccountType), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 13 is registered without nullability flags, because an enum value type cannot
            // hold null.
            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info14);

            // ProtocolName is a string that is always ignored and has no setter, so a
            // "ProtocolName" key in incoming JSON cannot change it.
            var info15 = new JsonPropertyInfoValues<System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ProtocolName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.ProtocolName), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 14 describes ProtocolName.
            properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info15);
            // Only the getter is flagged non-null here. IsSetNullable is left at whatever
            // CreatePropertyInfo chose, and since the entry is ignored, neither flag is checked in
            // practice.
            properties[14].IsGetNullable = false;

            // CreationTime is a DateTime and is always ignored, so any timestamp present in the
            // JSON is not applied.
            var info16 = new JsonPropertyInfoValues<System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "CreationTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.CreationTime), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.DateTime), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 15 registers CreationTime with no nullability flags, because DateTime is a
            // value type.
            properties[15] = JsonMetadataServices.CreatePropertyInfo(options, info16);

            // Avatar is a nullable byte array and is always ignored. The JSON therefore never
            // carries an encoded image payload for this property.
            var info17 = new JsonPropertyInfoValues<System.Byte[]?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Avatar",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.Avatar), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.Byte[]), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 16 holds Avatar, which is never serialized.
            properties[16] = JsonMetadataServices.CreatePropertyInfo(options, info17);

            // AvatarType is an int? that is always ignored. A nullable value type is described
            // with Nullable<int> both here and in the reflection lookup.
            var info18 = new JsonPropertyInfoValues<System.Nullable<System.Int32>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "AvatarType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.AvatarType), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.Nullable<System.Int32>), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 17 describes AvatarType, with no accessors attached.
            properties[17] = JsonMetadataServices.CreatePropertyInfo(options, info18);

            // AccountGroup is a nullable string with real accessors, and it is the last of the six
            // properties that round-trip. No nullability flags follow, so a null group is allowed
            // when writing and when reading.
            var info19 = new JsonPropertyInfoValues<System.String?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).AccountGroup,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase)obj).AccountGroup = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "AccountGroup",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.AccountGroup), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(System.String), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 18 holds AccountGroup, the final property included in the JSON.
            properties[18] = JsonMetadataServices.CreatePropertyInfo(options, info19);

            // TransientData is a dictionary of objects and is always ignored, so its entries never
            // reach the JSON.
            var info20 = new JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, object?>>
            {
                // The AttributeProviderFactory lambda is static and runs only when the library
                // asks for attributes. It finds the property by name among public and non-public
                // instance members, matching the return type and requiring no index parameters.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "TransientData",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase).GetProperty(nameof(global::RenriVel.Protocols.CloudStorage.CloudStorageProviderConfigurationBase.TransientData), global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.Dictionary<System.String, System.Object?>), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 19 fills the last index. A further property would need the array size raised to
            // 21.
            properties[19] = JsonMetadataServices.CreatePropertyInfo(options, info20);
            // Only the getter is marked non-null. Because the entry is ignored, the dictionary is
            // never read, so the flag has no effect during serialization.
            properties[19].IsGetNullable = false;

            // The caller receives the filled array in slot order, and no slot is null after the
            // sequence above.
            return properties;
        }
    }
}
