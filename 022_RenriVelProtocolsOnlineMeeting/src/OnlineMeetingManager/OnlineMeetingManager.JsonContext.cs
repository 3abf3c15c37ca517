/*
 * Supplies System.Text.Json metadata for GoToMeeting account configurations, with explicit
 * accessors and ignore rules for each property instead of members found at run time. The cached
 * IOnlineMeetingAccountConfiguration type info is resolved through the context's Options.
 * GoToMeetingAccountConfigurationSerializeHandler is a fast path that writes one configuration
 * field by field. It hands Credentials to CredentialsConfigurationSerializeHandler and
 * LastUsedMeetingProperties to the OnlineMeetingProperties type info.
 * GoToMeetingAccountConfigurationPropInit builds the 17-entry property table used for
 * metadata-based reading and writing. The seven properties the fast path writes are exactly the
 * table's non-ignored entries, so the two members must change together.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Protocols.OnlineMeeting.GoToMeeting;
using RenriVel.Schedule.OnlineMeeting;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

public partial class OnlineMeetingManager
{
    partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        /// <summary>
        /// Resolves the type info through Options.GetTypeInfo on first use and keeps it in the
        /// backing field via ??=, so later reads skip the lookup. The cast assumes the options
        /// return a JsonTypeInfo of exactly this generic type; any other result throws
        /// InvalidCastException.
        /// </summary>
        public JsonTypeInfo<IOnlineMeetingAccountConfiguration> IOnlineMeetingAccountConfiguration
            => _IOnlineMeetingAccountConfiguration ??= (JsonTypeInfo<IOnlineMeetingAccountConfiguration>)Options.GetTypeInfo(typeof(IOnlineMeetingAccountConfiguration));

        #region GoToMeetingAccountConfiguration

        /// <summary>
        /// Writes one configuration as a JSON object in a fixed order: SyncServerVersion,
        /// IsModifiedOnClient, SyncServerId, Credentials, ConfigurationUID, AccountGroup,
        /// LastUsedMeetingProperties. The ten properties the table marks as always ignored are not
        /// written.
        /// </summary>
        private void GoToMeetingAccountConfigurationSerializeHandler(Utf8JsonWriter writer, GoToMeetingAccountConfiguration value)
        {
            // A null configuration becomes the JSON literal null and nothing else is written, so a
            // null reference never turns into an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // This must stay paired with the WriteEndObject at the end; returning between them
            // would leave the writer inside an unclosed object and the output would not be valid
            // JSON.
            writer.WriteStartObject();

            // SyncServerVersion is a long written as a JSON number; for example, a version of 42
            // appears as the bare number 42, not as the string "42".
            writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);

            writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);

            // WriteString emits the JSON literal null when SyncServerId is null, so a missing
            // server id is stored as null rather than an empty string.
            writer.WriteString(PropName_SyncServerId, value.SyncServerId);

            // The property name is written first and the nested handler then writes the value.
            // CredentialsConfigurationSerializeHandler must therefore write exactly one JSON
            // value, an object or null, for the output to stay valid.
            writer.WritePropertyName(PropName_Credentials);
            CredentialsConfigurationSerializeHandler(writer, value.Credentials);

            // ConfigurationUID and AccountGroup follow the same rule as SyncServerId: a null
            // string is written as JSON null.
            writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);

            writer.WriteString(PropName_AccountGroup, value.AccountGroup);

            // LastUsedMeetingProperties goes through JsonSerializer with this context's
            // OnlineMeetingProperties type info. Its shape therefore follows that type info rather
            // than a hand-written sequence here.
            writer.WritePropertyName(PropName_LastUsedMeetingProperties);
            JsonSerializer.Serialize(writer, value.LastUsedMeetingProperties, OnlineMeetingProperties);

            // Closes the object opened at the start, returning the writer to the depth it had when
            // the handler was entered.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds the property table for GoToMeetingAccountConfiguration that the serializer uses
        /// when it works through metadata rather than the fast-path handler, such as when reading
        /// JSON. Each entry gives the CLR name, value type, declaring type, accessors and ignore
        /// rule. Entries marked JsonIgnoreCondition.Always carry no accessors because they are
        /// never read or written. The other seven all have getters, and all but SyncServerId also
        /// have setters.
        /// </summary>
        private static JsonPropertyInfo[] GoToMeetingAccountConfigurationPropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of entries filled below, indices 0 through 16; any
            // slot left unfilled would stay null in the returned array.
            var propInfo = new JsonPropertyInfo[17];

            // AccountName is the only entry declared on GoToMeetingAccountConfiguration itself. It
            // is virtual and always ignored, so the account name is never part of this JSON.
            propInfo[0] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(GoToMeetingAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(GoToMeetingAccountConfiguration).GetProperty("AccountName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
                });
            // These flags record a non-nullable annotation; because the entry is always ignored,
            // they change nothing in what is written or read.
            propInfo[0].IsGetNullable = false;
            propInfo[0].IsSetNullable = false;

            // EnableLog is always ignored and has null accessors, as are ProviderName, Enabled,
            // DisabledByRestriction, Priority, AccountType, ProtocolName, CreationTime and
            // TransientData. They sit in the table but never appear in the JSON.
            propInfo[1] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "EnableLog",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("EnableLog", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), Array.Empty<Type>(), modifiers: null),
                });

            // The static lambdas cast the boxed instance to
            // OnlineMeetingProviderConfigurationBase, where this property is declared; the cast
            // works for a GoToMeetingAccountConfiguration because the property is inherited from
            // that base.
            propInfo[2] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).SyncServerVersion,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).SyncServerVersion = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncServerVersion",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerVersion", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(long), Array.Empty<Type>(), modifiers: null),
                });

            // IsModifiedOnClient is written as JSON true or false. When the input lacks the
            // property, the setter is not called and the instance keeps the value it already had.
            propInfo[3] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).IsModifiedOnClient,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).IsModifiedOnClient = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IsModifiedOnClient",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("IsModifiedOnClient", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), Array.Empty<Type>(), modifiers: null),
                });

            // SyncServerId has a getter but no setter, so it is written on serialization but
            // cannot be assigned from JSON through this metadata.
            propInfo[4] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).SyncServerId,
                    Setter = null!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncServerId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
                });

            // No converter is given, so the serializer resolves one for CredentialsConfiguration
            // from the context. The null! only silences the nullable warning and behaves the same
            // as null.
            propInfo[5] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<CredentialsConfiguration>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null!,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).Credentials,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).Credentials = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Credentials",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Credentials", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(CredentialsConfiguration), Array.Empty<Type>(), modifiers: null),
                });
            // Marking both directions non-nullable means that, when the options respect nullable
            // annotations, writing a null Credentials or reading a JSON null into it throws
            // instead of passing the null through.
            propInfo[5].IsGetNullable = false;
            propInfo[5].IsSetNullable = false;

            propInfo[6] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ProviderName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProviderName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
                });
            // Only getter nullability is recorded here, as also for ProtocolName and
            // TransientData; the entry is ignored, so the flag has no effect on output.
            propInfo[6].IsGetNullable = false;

            // ConfigurationUID is one of the seven serialized properties and has both accessors.
            propInfo[7] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).ConfigurationUID,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).ConfigurationUID = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ConfigurationUID",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ConfigurationUID", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
                });
            // With nullable annotations respected, a null ConfigurationUID fails on writing and a
            // JSON null fails on reading. AccountGroup has no such flags and accepts null both
            // ways.
            propInfo[7].IsGetNullable = false;
            propInfo[7].IsSetNullable = false;

            // Enabled, DisabledByRestriction and Priority are always ignored, so none of these
            // values is read from or written to this JSON.
            propInfo[8] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Enabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), Array.Empty<Type>(), modifiers: null),
                });

            propInfo[9] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DisabledByRestriction",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("DisabledByRestriction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), Array.Empty<Type>(), modifiers: null),
                });

            propInfo[10] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Priority",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Priority", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null),
                });

            // AccountType is typed as object and its attribute provider factory returns null, so
            // no reflection lookup is done and no custom attributes are available for it. Being
            // ignored, it takes no part in reading or writing.
            propInfo[11] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<object>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountType",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => null,
                });

            propInfo[12] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ProtocolName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProtocolName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
                });
            propInfo[12].IsGetNullable = false;

            // CreationTime is a DateTime but is ignored, so it is neither written to the JSON nor
            // restored from it.
            propInfo[13] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CreationTime",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("CreationTime", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(DateTime), Array.Empty<Type>(), modifiers: null),
                });

            // AccountGroup is serialized with both accessors. Without nullability flags, a null
            // group is written as JSON null, and a JSON null is assigned back as null.
            propInfo[14] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null!,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).AccountGroup,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).AccountGroup = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountGroup",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("AccountGroup", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
                });

            // TransientData is a Dictionary<string, object> that the Always ignore condition keeps
            // out of the JSON, so its contents are not restored when a configuration is read back.
            propInfo[15] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<Dictionary<string, object>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = null!,
                    Setter = null!,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "TransientData",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("TransientData", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(Dictionary<string, object>), Array.Empty<Type>(), modifiers: null),
                });
            propInfo[15].IsGetNullable = false;

            // LastUsedMeetingProperties is the last serialized entry. Its converter is resolved
            // from the context for OnlineMeetingProperties, the same type the fast-path handler
            // serializes with this context's OnlineMeetingProperties type info.
            propInfo[16] = JsonMetadataServices.CreatePropertyInfo(
            options,
                new JsonPropertyInfoValues<OnlineMeetingProperties>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null!,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "LastUsedMeetingProperties",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("LastUsedMeetingProperties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(OnlineMeetingProperties), Array.Empty<Type>(), modifiers: null),
                });

            // The entry order here is the order in which metadata-based serialization writes
            // properties. For the seven non-ignored entries it matches the fast-path handler:
            // SyncServerVersion first and LastUsedMeetingProperties last.
            return propInfo;
        }

        #endregion
    }
}
