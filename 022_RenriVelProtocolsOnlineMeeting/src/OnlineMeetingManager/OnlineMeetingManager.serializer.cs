/*
 * Tells System.Text.Json how to turn a KMeetAccountConfiguration into JSON, using a serializer
 * context nested in the manager class and registered for IOnlineMeetingAccountConfiguration. The
 * property-initializer method builds one metadata entry per property, each with typed getter and
 * setter delegates, so values are read and written without reflection over members; reflection
 * stays only inside lazy attribute-provider factories. Many base-class properties are marked to be
 * ignored always, so only account identity, sync state, credentials, grouping and the last meeting
 * settings reach the JSON. The serialize handler is a fast path that writes those same kept
 * properties straight to a Utf8JsonWriter, in the order the metadata lists them.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.OnlineMeeting.KMeet;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager
{
    public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
    {
        [JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            /// <summary>
            /// Returns the full property list for KMeetAccountConfiguration under the given
            /// options, which are passed to every CreatePropertyInfo call so each entry is bound to
            /// them. The serialize handler below writes the kept entries in the same sequence as
            /// this array. Adding a property to the model means growing the array, adding an entry
            /// here and adding a matching write in the handler, or the metadata path and the fast
            /// path will produce different JSON.
            /// </summary>
            private static JsonPropertyInfo[] KMeetAccountConfigurationPropInit(JsonSerializerOptions options)
            {
                // Eighteen slots, each index from 0 through 17 filled exactly once below; a slot
                // left unfilled would stay null in the returned array.
                JsonPropertyInfo[] properties = new JsonPropertyInfo[18];

                // AccountName as declared on KMeetAccountConfiguration itself, with IsVirtual true
                // and casts to that type. The GetProperty overload in the attribute factory passes
                // a return type of string and an empty parameter-type array, so it matches only a
                // non-indexed string property named AccountName.
                JsonPropertyInfoValues<string> propInfo1 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(KMeetAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((KMeetAccountConfiguration)obj).AccountName!,
                    Setter = static (obj, value) => ((KMeetAccountConfiguration)obj).AccountName = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(KMeetAccountConfiguration).GetProperty("AccountName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
                };
                // Turns the description into a JsonPropertyInfo<string> bound to these options;
                // the nullability flags can only be set on the object this call returns, so they
                // follow it.
                properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo1);
                // These two flags are consulted when the options enable
                // RespectNullableAnnotations; a null AccountName is then rejected both when
                // writing and when reading.
                properties[0].IsGetNullable = false;
                properties[0].IsSetNullable = false;

                // A second AccountName entry, this time declared on
                // OnlineMeetingProviderConfigurationBase, under the same property name as slot 0;
                // its attribute lookup uses the plain name-and-flags GetProperty call.
                JsonPropertyInfoValues<string> propInfo2 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).AccountName!,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).AccountName = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("AccountName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                // The same non-null rules as slot 0, applied to the base declaration.
                properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo2);
                properties[1].IsGetNullable = false;
                properties[1].IsSetNullable = false;

                // EnableLog is marked JsonIgnoreCondition.Always, so no getter or setter is
                // supplied: the serializer never reads it from an object or fills it from JSON,
                // and the handler below leaves it out. ProviderName, Enabled,
                // DisabledByRestriction, Priority, AccountType, ProtocolName, CreationTime and
                // TransientData follow the same pattern.
                JsonPropertyInfoValues<bool> propInfo3 = new JsonPropertyInfoValues<bool>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("EnableLog", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                // A bool entry gets no nullability flags because a bool cannot hold null.
                properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo3);

                // SyncServerVersion is a long with NumberHandling null, so it travels as a plain
                // JSON number; for example 42 is written as 42, not "42", and under options
                // without string-number reading a quoted value in input is not accepted.
                JsonPropertyInfoValues<long> propInfo4 = new JsonPropertyInfoValues<long>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerVersion", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, propInfo4);

                // IsModifiedOnClient round-trips as JSON true or false through the typed getter
                // and setter.
                JsonPropertyInfoValues<bool> propInfo5 = new JsonPropertyInfoValues<bool>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("IsModifiedOnClient", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo5);

                // SyncServerId has a getter but a null Setter, so it is written out but this entry
                // gives the serializer no way to assign it when reading JSON back.
                JsonPropertyInfoValues<string> propInfo6 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).SyncServerId,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncServerId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                // Unlike AccountName, no nullability flags are set for SyncServerId, so a null
                // value is not rejected even when nullable annotations are respected.
                properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo6);

                // Credentials is a nested CredentialsConfiguration object; the null-forgiving
                // operators in the lambdas only affect nullable analysis, while the run-time
                // non-null rule comes from the flags set after creation.
                JsonPropertyInfoValues<RenriVel.Accounts.CredentialsConfiguration> propInfo7 = new JsonPropertyInfoValues<RenriVel.Accounts.CredentialsConfiguration>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).Credentials!,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).Credentials = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Credentials",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Credentials", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                // Both directions are non-nullable, so with RespectNullableAnnotations enabled a
                // configuration without credentials cannot be written and input with
                // "Credentials": null cannot be read.
                properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<RenriVel.Accounts.CredentialsConfiguration>(options, propInfo7);
                properties[6].IsGetNullable = false;
                properties[6].IsSetNullable = false;

                // ProviderName is virtual and always ignored; only the get side is flagged below,
                // and since the property is never read for JSON the flag does not change the
                // output.
                JsonPropertyInfoValues<string> propInfo8 = new JsonPropertyInfoValues<string>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProviderName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo8);
                properties[7].IsGetNullable = false;

                // ConfigurationUID is kept in the JSON and, by the flags below, must be non-null
                // in both directions when nullable annotations are respected.
                JsonPropertyInfoValues<string> propInfo9 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).ConfigurationUID,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).ConfigurationUID = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ConfigurationUID",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ConfigurationUID", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo9);
                properties[8].IsGetNullable = false;
                properties[8].IsSetNullable = false;

                // Enabled and DisabledByRestriction are always ignored, so the enabled state of an
                // account is not part of this JSON and is not restored from it.
                JsonPropertyInfoValues<bool> propInfo10 = new JsonPropertyInfoValues<bool>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo10);

                JsonPropertyInfoValues<bool> propInfo11 = new JsonPropertyInfoValues<bool>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("DisabledByRestriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo11);

                // Priority likewise stays out of the JSON; its int value is neither written nor
                // read.
                JsonPropertyInfoValues<int> propInfo12 = new JsonPropertyInfoValues<int>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Priority", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo12);

                // AccountType is described as object, and its attribute factory returns null
                // instead of looking the property up, so no custom attributes are reported for it;
                // being always ignored, it needs no typed accessors.
                JsonPropertyInfoValues<object> propInfo13 = new JsonPropertyInfoValues<object>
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
                    AttributeProviderFactory = static () => null
                };
                properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, propInfo13);

                JsonPropertyInfoValues<string> propInfo14 = new JsonPropertyInfoValues<string>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProtocolName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo14);
                properties[13].IsGetNullable = false;

                // CreationTime is ignored as well, so an account read back through this metadata
                // does not take its creation time from the JSON.
                JsonPropertyInfoValues<DateTime> propInfo15 = new JsonPropertyInfoValues<DateTime>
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("CreationTime", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<DateTime>(options, propInfo15);

                // AccountGroup carries no nullability flags, so null is allowed in both directions
                // and comes out as JSON null.
                JsonPropertyInfoValues<string> propInfo16 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).AccountGroup,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).AccountGroup = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountGroup",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("AccountGroup", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo16);

                // TransientData, a string-to-object dictionary, is always ignored, so none of its
                // entries ever reach the JSON.
                JsonPropertyInfoValues<Dictionary<string, object>> propInfo17 = new JsonPropertyInfoValues<Dictionary<string, object>>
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
                    PropertyName = "TransientData",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("TransientData", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                // Only the get side is flagged non-nullable for TransientData, matching the other
                // ignored reference-type entries.
                properties[16] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<Dictionary<string, object>>(options, propInfo17);
                properties[16].IsGetNullable = false;

                // LastUsedMeetingProperties is the last kept property; its value is a nested
                // OnlineMeetingProperties object, which the handler writes through a separate
                // serializer call rather than inline writes.
                JsonPropertyInfoValues<RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties> propInfo18 = new JsonPropertyInfoValues<RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties!,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "LastUsedMeetingProperties",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("LastUsedMeetingProperties", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)
                };
                properties[17] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>(options, propInfo18);

                // All 18 entries are returned, ignored ones included, because each entry carries
                // its own ignore condition and the serializer applies it per entry.
                return properties;
            }

            /// <summary>
            /// Writes one KMeetAccountConfiguration as a JSON object holding only the eight
            /// properties not marked ignored, in the metadata's order. It writes nothing before or
            /// after the value and does not flush, so the caller owns the writer and decides where
            /// the value sits, for example right after a property name written by an enclosing
            /// object.
            /// </summary>
            private void KMeetAccountConfigurationSerializeHandler(Utf8JsonWriter writer, KMeetAccountConfiguration value)
            {
                // A null configuration becomes a single JSON null and the method returns before
                // any object is opened, so the writer stays balanced for the caller.
                if (value is null)
                {
                    writer.WriteNullValue();
                    return;
                }

                // Every write from here to WriteEndObject lands inside this one object; leaving
                // the method early after this point would leave the writer with an unclosed
                // object.
                writer.WriteStartObject();
                // AccountName is written once even though the metadata lists it in two slots; a
                // null string passed to WriteString is written as JSON null.
                writer.WriteString(PropName_AccountName, value.AccountName!);
                // The long goes out as a bare number; for example a version of 1024 yields
                // "SyncServerVersion":1024.
                writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
                writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
                // SyncServerId is written here even though its metadata entry has no setter, so
                // reading this JSON back through that metadata does not restore it.
                writer.WriteString(PropName_SyncServerId, value.SyncServerId!);
                // The name and the value are written by separate calls; the next call must produce
                // exactly one JSON value to follow this name, or the object becomes invalid.
                writer.WritePropertyName(PropName_Credentials);
                // Credentials are handed to CredentialsConfigurationSerializeHandler on the same
                // writer; any change there that writes more or less than one value breaks the
                // surrounding object.
                CredentialsConfigurationSerializeHandler(writer, value.Credentials!);
                writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID!);
                // AccountGroup may be null here, and then it comes out as JSON null.
                writer.WriteString(PropName_AccountGroup, value.AccountGroup!);
                writer.WritePropertyName(PropName_LastUsedMeetingProperties);
                // The nested meeting properties go through JsonSerializer with the context's
                // OnlineMeetingProperties member, writing one value after the name just written.
                JsonSerializer.Serialize(writer, value.LastUsedMeetingProperties!, OnlineMeetingProperties);
                // Closes the object opened above, leaving the writer at the same depth it had on
                // entry.
                writer.WriteEndObject();
            }
        }
    }
}
