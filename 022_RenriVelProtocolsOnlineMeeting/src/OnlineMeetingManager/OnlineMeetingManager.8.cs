/*
 * Describes to System.Text.Json, property by property, how a MicrosoftTeamsAccountConfiguration
 * object is read and written, as part of the manager's serializer context. One static method
 * builds a fixed array of nineteen property descriptors from the given options: three declared on
 * MicrosoftTeamsAccountConfiguration and sixteen on OnlineMeetingProviderConfigurationBase. Each
 * descriptor carries typed getter and setter delegates, an ignore condition and a lazy attribute
 * lookup. After the array is built, the method marks some entries as non-nullable by their index.
 * Nine entries take part in reading or writing, and the other ten are always ignored.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Schedule;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Authentication;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager
{
    public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
    {

        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
        {
            /// <summary>
            /// Takes the serializer options so that each JsonMetadataServices.CreatePropertyInfo
            /// call binds its descriptor to them. Every entry leaves Converter null, so the
            /// converter for each property type is resolved from these options. Every entry also
            /// leaves NumberHandling null, so number parsing follows the options. For example, with
            /// default options a JSON value of 42 for SyncServerVersion, a long, sets 42. The
            /// quoted string "42" is rejected unless the options allow reading numbers from
            /// strings. The method keeps no state: each call makes a new array and new descriptors.
            /// </summary>
            private static JsonPropertyInfo[] MicrosoftTeamsAccountConfigurationPropInit(JsonSerializerOptions options)
            {
                // The array length must equal the number of initializers, so adding or removing a
                // property means changing the 19 as well, and the indices used below shift with
                // it. Entries whose IgnoreCondition is Always have no Getter or Setter, so they
                // are never read from an object or assigned while reading. ProviderName from the
                // derived type and SyncServerId have only a Getter: they are written, but cannot
                // be assigned when reading. Each AttributeProviderFactory finds the property by
                // exact name, type and an empty index list. AccountType's factory returns null and
                // offers no attributes.
                JsonPropertyInfo[] properties = new JsonPropertyInfo[19]
                {
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = true,
                        DeclaringType = typeof(MicrosoftTeamsAccountConfiguration),
                        Converter = null,
                        Getter = null,
                        Setter = null,
                        IgnoreCondition = JsonIgnoreCondition.Always,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "AccountName",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(MicrosoftTeamsAccountConfiguration).GetProperty("AccountName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = true,
                        DeclaringType = typeof(MicrosoftTeamsAccountConfiguration),
                        Converter = null,
                        Getter = (object obj) => ((MicrosoftTeamsAccountConfiguration)obj).ProviderName,
                        Setter = null,
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "ProviderName",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(MicrosoftTeamsAccountConfiguration).GetProperty("ProviderName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(MicrosoftTeamsAccountConfiguration),
                        Converter = null,
                        Getter = (object obj) => ((MicrosoftTeamsAccountConfiguration)obj).EmailAddress,
                        Setter = delegate (object obj, string value)
                        {
                            ((MicrosoftTeamsAccountConfiguration)obj).EmailAddress = value;
                        },
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "EmailAddress",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(MicrosoftTeamsAccountConfiguration).GetProperty("EmailAddress", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("EnableLog", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<long>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                        Converter = null,
                        Getter = (object obj) => ((OnlineMeetingProviderConfigurationBase)obj).SyncServerVersion,
                        Setter = delegate (object obj, long value)
                        {
                            ((OnlineMeetingProviderConfigurationBase)obj).SyncServerVersion = value;
                        },
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "SyncServerVersion",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerVersion", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(long), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                        Converter = null,
                        Getter = (object obj) => ((OnlineMeetingProviderConfigurationBase)obj).IsModifiedOnClient,
                        Setter = delegate (object obj, bool value)
                        {
                            ((OnlineMeetingProviderConfigurationBase)obj).IsModifiedOnClient = value;
                        },
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "IsModifiedOnClient",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("IsModifiedOnClient", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                        Converter = null,
                        Getter = (object obj) => ((OnlineMeetingProviderConfigurationBase)obj).SyncServerId,
                        Setter = null,
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "SyncServerId",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("SyncServerId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<CredentialsConfiguration>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                        Converter = null,
                        Getter = (object obj) => ((OnlineMeetingProviderConfigurationBase)obj).Credentials,
                        Setter = delegate (object obj, CredentialsConfiguration value)
                        {
                            ((OnlineMeetingProviderConfigurationBase)obj).Credentials = value;
                        },
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "Credentials",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Credentials", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(CredentialsConfiguration), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProviderName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                        Converter = null,
                        Getter = (object obj) => ((OnlineMeetingProviderConfigurationBase)obj).ConfigurationUID,
                        Setter = delegate (object obj, string value)
                        {
                            ((OnlineMeetingProviderConfigurationBase)obj).ConfigurationUID = value;
                        },
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "ConfigurationUID",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ConfigurationUID", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("DisabledByRestriction", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("Priority", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<object>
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
                        AttributeProviderFactory = () => null
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("ProtocolName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<DateTime>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("CreationTime", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DateTime), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                        Converter = null,
                        Getter = (object obj) => ((OnlineMeetingProviderConfigurationBase)obj).AccountGroup,
                        Setter = delegate (object obj, string value)
                        {
                            ((OnlineMeetingProviderConfigurationBase)obj).AccountGroup = value;
                        },
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "AccountGroup",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("AccountGroup", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<Dictionary<string, object>>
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
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("TransientData", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Dictionary<string, object>), Array.Empty<Type>(), null)
                    }),
                    JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<OnlineMeetingProperties>
                    {
                        IsProperty = true,
                        IsPublic = true,
                        IsVirtual = false,
                        DeclaringType = typeof(OnlineMeetingProviderConfigurationBase),
                        Converter = null,
                        Getter = (object obj) => ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties,
                        Setter = delegate (object obj, OnlineMeetingProperties value)
                        {
                            ((OnlineMeetingProviderConfigurationBase)obj).LastUsedMeetingProperties = value;
                        },
                        IgnoreCondition = null,
                        HasJsonInclude = false,
                        IsExtensionData = false,
                        NumberHandling = null,
                        PropertyName = "LastUsedMeetingProperties",
                        JsonPropertyName = null,
                        AttributeProviderFactory = () => typeof(OnlineMeetingProviderConfigurationBase).GetProperty("LastUsedMeetingProperties", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(OnlineMeetingProperties), Array.Empty<Type>(), null)
                    })
                };
                // Index 0 is AccountName on the derived type. The serializer checks IsGetNullable
                // and IsSetNullable only when the options enable RespectNullableAnnotations. In
                // that case, a false value makes writing a null from the getter, or reading a JSON
                // null into the setter, throw a JsonException. AccountName is always ignored and
                // has no delegates, so neither flag changes what is read or written for it. The
                // flags are set here, before returning, because a JsonPropertyInfo can no longer
                // be changed once the type info that holds it is locked for use.
                properties[0].IsGetNullable = false;
                // The set side of AccountName is marked too, even though its descriptor supplies
                // no Setter delegate. While the ignore condition stays Always, nothing is assigned
                // to AccountName during reading, so this flag has nothing to check.
                properties[0].IsSetNullable = false;
                // Index 1 is the derived ProviderName, which has a getter and no setter. With
                // RespectNullableAnnotations on, serializing a configuration whose ProviderName
                // returns null throws instead of writing "ProviderName": null. There is no
                // set-side flag, and the value is never assigned while reading, because the
                // descriptor has no Setter.
                properties[1].IsGetNullable = false;
                // Index 7 is Credentials, a CredentialsConfiguration object read through its
                // getter and replaced through its setter. With RespectNullableAnnotations on,
                // writing a configuration whose Credentials is null throws. When it is off, the
                // remaining options alone decide how a null Credentials is written.
                properties[7].IsGetNullable = false;
                // The matching set flag makes a JSON input of "Credentials": null fail instead of
                // assigning null through the setter, again only when RespectNullableAnnotations is
                // enabled. A Credentials key that is missing from the input is not checked by this
                // flag. In that case the property keeps whatever value the object was constructed
                // with.
                properties[7].IsSetNullable = false;
                // Index 8 is the base-class ProviderName, a second entry with the same JSON name
                // as index 1. It is always ignored and has no getter, so any ProviderName that
                // reaches JSON comes from index 1's getter, which casts to
                // MicrosoftTeamsAccountConfiguration. Like the flags on index 0, this one changes
                // nothing while the ignore condition stays Always.
                properties[8].IsGetNullable = false;
                // Index 9 is ConfigurationUID, a string that is both read and written. Worked case
                // with RespectNullableAnnotations on: an object whose ConfigurationUID is null
                // fails on write, because of this get flag. By contrast, index 16, AccountGroup,
                // carries no flags, so an AccountGroup of null is written without error.
                properties[9].IsGetNullable = false;
                // This set flag makes the input {"ConfigurationUID": null} fail on read, while
                // {"AccountGroup": null} is accepted and assigns null. EmailAddress, SyncServerId
                // and LastUsedMeetingProperties are also left unmarked, so they accept null
                // wherever they are read or written.
                properties[9].IsSetNullable = false;
                // Index 14 is ProtocolName. It is always ignored and has no delegates, so this get
                // flag has no effect on output or input as long as that holds. Only its get side
                // is marked.
                properties[14].IsGetNullable = false;
                // Index 17 is TransientData, a Dictionary of string to object that is always
                // ignored. Whatever this flag says, its contents never reach JSON and are not
                // restored on reading. The flags are applied only after the whole array exists,
                // because each descriptor is first created by CreatePropertyInfo and then
                // adjusted. Moving an entry in the initializer above without updating these
                // indices would attach the flags to a different property.
                properties[17].IsGetNullable = false;
                return properties;
            }
        }
    }
}
