/*
 * Describes to System.Text.Json how a Webex account configuration maps to JSON, writes one
 * straight to a Utf8JsonWriter, and exposes cached type metadata for a Zoom account configuration.
 * WebexAccountConfigurationPropInit returns a table of 17 property descriptions. All but one are
 * declared on OnlineMeetingProviderConfigurationBase, and the ten marked
 * JsonIgnoreCondition.Always carry no getter or setter. WebexAccountConfigurationSerializeHandler
 * writes the seven remaining properties in the same order as the table, without consulting it.
 * Because the table and the handler are separate, a property added, removed or un-ignored in one
 * must be mirrored in the other, or the two ways of writing disagree.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Protocols.OnlineMeeting.Webex;
using RenriVel.Protocols.OnlineMeeting.Zoom;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager
{
    //===========================================================
    /// <summary>
    /// Implements an <see cref="IOnlineMeetingManager"/> responsible for operations with online meeting accounts.
    /// </summary>
    public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
    {
        //-----------------------------------------------------------
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            /// <summary>
            /// Builds the property list the serializer works from for WebexAccountConfiguration,
            /// for example when reading JSON, since the direct handler below only writes. Every
            /// entry is created against the same options, so settings such as a naming policy apply
            /// to each of them alike. Each entry names a CLR property and the type that declares
            /// it. It then has either accessors or an always-ignore rule.
            /// </summary>
            private static JsonPropertyInfo[] WebexAccountConfigurationPropInit(JsonSerializerOptions options)
            {
                // The size is fixed at 17, and every index from 0 to 16 is filled below. Adding a
                // property means raising this size as well, because writing properties[17] into
                // this array throws IndexOutOfRangeException.
                JsonPropertyInfo[] properties = new JsonPropertyInfo[17];

                // AccountName is the only entry declared on WebexAccountConfiguration itself. It
                // is virtual, has no accessors and is always ignored, so it never appears in
                // output and an incoming value is never stored. The attribute factory looks the
                // property up by exact name, public or not, with return type string and no index
                // parameters, so its attributes can be found when asked for.
                JsonPropertyInfoValues<string> info0 = new()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(WebexAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(WebexAccountConfiguration).GetProperty("AccountName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
                };
                // JsonPropertyName is null, so the JSON name comes from PropertyName as shaped by
                // options.
                properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
                // These flags mark the property as non-nullable on both get and set. Because the
                // entry is always ignored, its value never reaches the serializer, so the flags
                // have no effect on output here.
                properties[0].IsGetNullable = false;
                properties[0].IsSetNullable = false;

                // EnableLog is inherited and non-virtual, but like AccountName it is always
                // ignored and never crosses into JSON.
                JsonPropertyInfoValues<bool> info1 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("EnableLog", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
                };
                properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);

                // SyncServerVersion is the first of seven entries with real accessors and no
                // ignore rule. The static lambdas cast the untyped owner to
                // OnlineMeetingProviderConfigurationBase, so they work for any configuration
                // deriving from it, not only Webex. The direct handler writes this value with
                // WriteNumber.
                JsonPropertyInfoValues<long> info2 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerVersion", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long), System.Array.Empty<Type>(), null),
                };
                // The long type argument must match the JsonPropertyInfoValues<long> above, or the
                // getter and setter delegates do not fit.
                properties[2] = JsonMetadataServices.CreatePropertyInfo<long>(options, info2);

                // IsModifiedOnClient round-trips in both directions. Its getter feeds the output,
                // and its setter stores the value read back.
                JsonPropertyInfoValues<bool> info3 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("IsModifiedOnClient", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
                };
                properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

                // SyncServerId has a getter but a null Setter, so it is written out but the reader
                // has no setter in this metadata to store an incoming value with. After a round
                // trip the property keeps whatever the object was constructed with.
                JsonPropertyInfoValues<string> info4 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
                };
                properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

                // Credentials is a nested CredentialsConfiguration object whose own shape comes
                // from that type's metadata. The direct handler hands it to
                // CredentialsConfigurationSerializeHandler.
                JsonPropertyInfoValues<CredentialsConfiguration> info5 = new()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).Credentials,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).Credentials = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Credentials",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Credentials", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CredentialsConfiguration), System.Array.Empty<Type>(), null),
                };
                properties[5] = JsonMetadataServices.CreatePropertyInfo<CredentialsConfiguration>(options, info5);
                // Both sides are marked non-nullable. When the options enforce nullable
                // annotations, a null Credentials is therefore rejected instead of being written
                // or read as JSON null.
                properties[5].IsGetNullable = false;
                properties[5].IsSetNullable = false;

                // ProviderName is virtual on the base class and always ignored, so only its getter
                // nullability is recorded below.
                JsonPropertyInfoValues<string> info6 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProviderName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
                };
                properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
                properties[6].IsGetNullable = false;

                // ConfigurationUID round-trips as a string through its getter and setter.
                JsonPropertyInfoValues<string> info7 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ConfigurationUID", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
                };
                properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, info7);
                // As with Credentials, both directions are flagged non-nullable, so under
                // annotation checks a null ConfigurationUID fails rather than passing through.
                properties[7].IsGetNullable = false;
                properties[7].IsSetNullable = false;

                // From Enabled through CreationTime every entry is always ignored, with no
                // accessors. The JSON form of the account never carries any of these five values.
                JsonPropertyInfoValues<bool> info8 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
                };
                properties[8] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

                JsonPropertyInfoValues<bool> info9 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("DisabledByRestriction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
                };
                properties[9] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);

                JsonPropertyInfoValues<int> info10 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Priority", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), System.Array.Empty<Type>(), null),
                };
                properties[10] = JsonMetadataServices.CreatePropertyInfo<int>(options, info10);

                // AccountType is described as object, and its attribute factory returns null, so
                // no attributes are looked up for it. It is always ignored, so its value is never
                // read or written.
                JsonPropertyInfoValues<object> info11 = new()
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
                    AttributeProviderFactory = static () => null,
                };
                properties[11] = JsonMetadataServices.CreatePropertyInfo<object>(options, info11);

                // ProtocolName is always ignored. The non-nullable getter flag that follows
                // therefore has no effect on output.
                JsonPropertyInfoValues<string> info12 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProtocolName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
                };
                properties[12] = JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
                properties[12].IsGetNullable = false;

                // CreationTime is always ignored, so JSON carries no timestamp for the account,
                // and reading never sets one.
                JsonPropertyInfoValues<DateTime> info13 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("CreationTime", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(DateTime), System.Array.Empty<Type>(), null),
                };
                properties[13] = JsonMetadataServices.CreatePropertyInfo<DateTime>(options, info13);

                // AccountGroup round-trips through its getter and setter. Unlike ConfigurationUID
                // it has no nullability flags, so no annotation check applies to it.
                JsonPropertyInfoValues<string> info14 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("AccountGroup", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
                };
                properties[14] = JsonMetadataServices.CreatePropertyInfo<string>(options, info14);

                // TransientData, a string-to-object dictionary, is always ignored. Whatever it
                // holds stays out of the serialized account.
                JsonPropertyInfoValues<Dictionary<string, object>> info15 = new()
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
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("TransientData", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Dictionary<string, object>), System.Array.Empty<Type>(), null),
                };
                properties[15] = JsonMetadataServices.CreatePropertyInfo<Dictionary<string, object>>(options, info15);
                properties[15].IsGetNullable = false;

                // LastUsedMeetingProperties fills the last slot, 16. It round-trips, and its
                // nested shape is decided by the OnlineMeetingProperties metadata.
                JsonPropertyInfoValues<OnlineMeetingProperties> info16 = new()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                    Converter = null,
                    Getter = static obj => ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties,
                    Setter = static (obj, value) => ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "LastUsedMeetingProperties",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("LastUsedMeetingProperties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(OnlineMeetingProperties), System.Array.Empty<Type>(), null),
                };
                properties[16] = JsonMetadataServices.CreatePropertyInfo<OnlineMeetingProperties>(options, info16);

                // Entries come back in index order, and the non-ignored ones appear in the order
                // the handler writes them. That order is SyncServerVersion, IsModifiedOnClient,
                // SyncServerId, Credentials, ConfigurationUID, AccountGroup and
                // LastUsedMeetingProperties.
                return properties;
            }

            /// <summary>
            /// Writes a WebexAccountConfiguration as one JSON object, or as a JSON null, at
            /// whatever position the caller has the writer on. It does this directly, without going
            /// through the property table.
            /// </summary>
            private void WebexAccountConfigurationSerializeHandler(Utf8JsonWriter writer, WebexAccountConfiguration value)
            {
                // A null reference still produces a single valid JSON token. This matters when the
                // value is nested under a property name the caller already wrote.
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                // Every non-null path opens exactly one object here, and it is closed at the end
                // of the method.
                writer.WriteStartObject();

                // Only the seven non-ignored properties are written. The ten always-ignored ones,
                // such as AccountName, EnableLog and TransientData, are left out here as in the
                // table.
                writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
                writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
                writer.WriteString(PropName_SyncServerId, value.SyncServerId);
                // Inside an object, Utf8JsonWriter needs a property name before a nested value.
                // Removing this line makes the next write throw InvalidOperationException unless
                // the writer skips validation.
                writer.WritePropertyName(PropName_Credentials);
                // Credentials goes to the sibling handler on this context directly, so its null
                // handling and shape are decided there.
                CredentialsConfigurationSerializeHandler(writer, value.Credentials);
                writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
                writer.WriteString(PropName_AccountGroup, value.AccountGroup);
                writer.WritePropertyName(PropName_LastUsedMeetingProperties);
                // LastUsedMeetingProperties goes through JsonSerializer with the context's
                // OnlineMeetingProperties type info, so that type's own metadata decides its
                // shape. The WritePropertyName before it is needed for the same reason as for
                // Credentials.
                JsonSerializer.Serialize(writer, value.LastUsedMeetingProperties, OnlineMeetingProperties);

                // Closes the object opened above. A throw from a nested write leaves the object
                // open and the writer mid-document.
                writer.WriteEndObject();
            }

            /// <summary>
            /// On first read this asks Options for the ZoomAccountConfiguration metadata, casts it
            /// to the typed form and stores it in _ZoomAccountConfiguration. Later reads return the
            /// stored instance without asking Options again.
            /// </summary>
            public JsonTypeInfo<ZoomAccountConfiguration> ZoomAccountConfiguration => _ZoomAccountConfiguration ??= (JsonTypeInfo<ZoomAccountConfiguration>)Options.GetTypeInfo(typeof(ZoomAccountConfiguration));
        }
    }
}
