/*
 * Describes to System.Text.Json the JSON shape of IceWarpArchiveImapAccountConfiguration as an
 * ordered array of 81 property descriptors. The descriptors cover members declared on that type
 * and on ImapSubaccountConfiguration, ImapAccountConfiguration and AccountConfiguration. Each
 * descriptor holds a typed getter and setter lambda, the declaring type, an ignore rule, optional
 * nullability flags and a lazily run reflection callback that finds the matching property for
 * attribute lookups. Properties that are always ignored keep a slot but have no accessors, so they
 * are never read from or written to JSON. Because #nullable disable is in force, non-nullable
 * reference properties are marked by clearing IsGetNullable and IsSetNullable after each
 * descriptor is created. The descriptors are bound to the options object passed in and are rebuilt
 * on every call.
 */
namespace RenriVel.Accounts
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Converters;
    using System.Text.Json.Serialization.Metadata;
    using RenriVel.Mail.Classification;
    
    public sealed partial class DesktopAccountManager : AccountManager
    {
        #nullable disable

        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, RenriVel.IAccountJsonSerializerContext, IJsonTypeInfoResolver
        {
            /// <summary>
            /// Builds the array in a fixed order of declaring types. Slots 0 and 1 come from the
            /// archive type itself, slots 2 to 6 from ImapSubaccountConfiguration, slots 7 to 61
            /// from ImapAccountConfiguration, and slots 62 to 80 from AccountConfiguration. Every
            /// slot follows the same three steps: fill a JsonPropertyInfoValues&lt;T&gt;, attach an
            /// attribute-provider factory, then call JsonMetadataServices.CreatePropertyInfo with
            /// the caller's options. Each call allocates new descriptor objects, so results from
            /// different options instances are never shared.
            /// </summary>
            private static JsonPropertyInfo[] IceWarpArchiveImapAccountConfigurationPropInit(JsonSerializerOptions options)
            {
                // The length 81 must equal the number of slots filled below, indices 0 through 80.
                // If an entry is added without raising this number, the new assignment throws
                // IndexOutOfRangeException. If the number is raised without filling the slot, the
                // returned array holds a null element. No entry here sets an explicit order, so
                // properties are written to JSON in the order of this array.
                var properties = new JsonPropertyInfo[81];
                // ReadOnly is excluded from JSON in both directions. With IgnoreCondition Always
                // the serializer neither reads nor writes it, which is why Getter and Setter can
                // stay null without causing a failure. It still takes slot 0, so every index below
                // counts it. IsVirtual is true, matching a member that is overridable on the
                // archive type.
                var info0 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ReadOnly",
                    JsonPropertyName = null
                };
                // The factory only runs if something asks this property for its attribute
                // provider. It then searches public and non-public instance properties by name and
                // exact property type. The empty parameter-type array excludes indexers from the
                // match. If the property is renamed or its type changes and this string and typeof
                // are not updated to match, the lookup returns null and attribute-based
                // information is lost for this entry.
                info0.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration).GetProperty("ReadOnly", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                // CreatePropertyInfo binds the description to these options. Settings the entry
                // leaves null, such as NumberHandling and the JSON name, are taken from the
                // options. Settings the entry does fix, such as IgnoreCondition, override the
                // options for this property only.
                properties[0] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);
                // InboxPath is a read-write string declared on the archive type itself.
                // JsonPropertyName is null, so the JSON key is derived from PropertyName through
                // the options' naming policy. With no policy the key is InboxPath; with
                // JsonNamingPolicy.CamelCase it becomes inboxPath. The same derivation applies to
                // every entry in this array, since none of them sets JsonPropertyName.
                var info1 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration)obj).InboxPath,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration)obj).InboxPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "InboxPath",
                    JsonPropertyName = null
                };
                // The lookup uses the archive type because InboxPath is declared there. Entries
                // for base-type members look up the base type instead, so each factory has to name
                // the same type as its DeclaringType.
                info1.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration).GetProperty("InboxPath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
                // Clearing the getter flag records that InboxPath is declared non-nullable, which
                // #nullable disable hides from the type itself. When the options enable
                // RespectNullableAnnotations, writing an object whose InboxPath is null raises a
                // JsonException. With that option off, the flag has no effect and null is written
                // as JSON null.
                properties[1].IsGetNullable = false;
                // The setter flag governs reading separately from the getter flag. With both
                // cleared, a JSON null for InboxPath is rejected under RespectNullableAnnotations,
                // just as a null value is rejected on write. Entries such as ProtocolName at slot
                // 36 clear only the getter flag.
                properties[1].IsSetNullable = false;
                // Namespace is declared on ImapSubaccountConfiguration, so the getter and setter
                // cast the incoming object to that type rather than to the archive type. The cast
                // throws InvalidCastException for an object that is not convertible to it. Because
                // Converter is null, the JSON form of RenriVel.Imap.Base.Namespace comes from
                // whatever metadata the options resolve for that type.
                var info2 = new JsonPropertyInfoValues<RenriVel.Imap.Base.Namespace>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).Namespace,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).Namespace = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Namespace",
                    JsonPropertyName = null
                };
                // The lookup runs against ImapSubaccountConfiguration with the exact type
                // RenriVel.Imap.Base.Namespace. A change to either the declaring type or the
                // property's type must be reflected here for the lookup to keep finding the
                // property.
                info2.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("Namespace", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Imap.Base.Namespace), Array.Empty<Type>(), null);
                properties[2] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Imap.Base.Namespace>(options, info2);
                // AutodetectDelegatedAccounts appears twice in this array. Here it has
                // DeclaringType ImapSubaccountConfiguration; at slot 47 it has DeclaringType
                // ImapAccountConfiguration. Both records carry IsVirtual true, and that flag
                // together with the declaring type is what tells the two same-named records apart.
                // The getter casts to the subaccount type and then to ImapAccountConfiguration
                // before reading. Because the member is virtual, the read still reaches the
                // subaccount's own implementation. As bool?, JSON true, false and null all
                // round-trip, with null meaning no value.
                var info3 = new JsonPropertyInfoValues<bool?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectDelegatedAccounts,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectDelegatedAccounts = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AutodetectDelegatedAccounts",
                    JsonPropertyName = null
                };
                // The lookup here is made through ImapSubaccountConfiguration, so attributes are
                // read from the property as seen from that type. Slot 47 performs the same lookup
                // through ImapAccountConfiguration.
                info3.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("AutodetectDelegatedAccounts", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                properties[3] = JsonMetadataServices.CreatePropertyInfo<bool?>(options, info3);
                // AutodetectPublicFolders follows the same pattern as slot 3. It is cast through
                // the subaccount type to ImapAccountConfiguration and has a same-named twin at
                // slot 48 declared on the base type. Being bool?, it can hold three states:
                // absent, true or false.
                var info4 = new JsonPropertyInfoValues<bool?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectPublicFolders,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectPublicFolders = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AutodetectPublicFolders",
                    JsonPropertyName = null
                };
                info4.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("AutodetectPublicFolders", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                properties[4] = JsonMetadataServices.CreatePropertyInfo<bool?>(options, info4);
                // DelegatedAccountPaths is a PathMatch array, written as a JSON array of whatever
                // shape the options resolve for PathMatch. On reading, the serializer builds a new
                // array from the JSON elements and passes it to the setter, so the array held
                // before is replaced rather than appended to. A JSON null sets the property to
                // null. The same-named entry at slot 50 is declared on ImapAccountConfiguration.
                var info5 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).DelegatedAccountPaths,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).DelegatedAccountPaths = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DelegatedAccountPaths",
                    JsonPropertyName = null
                };
                info5.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("DelegatedAccountPaths", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                properties[5] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(options, info5);
                // PublicFolderPaths mirrors slot 5. It is a virtual PathMatch array reached
                // through a cast to ImapAccountConfiguration, and its base-type twin sits at slot
                // 51. IgnoredPaths at slot 49 has no subaccount-level counterpart in this array.
                var info6 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).PublicFolderPaths,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).PublicFolderPaths = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PublicFolderPaths",
                    JsonPropertyName = null
                };
                info6.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("PublicFolderPaths", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                properties[6] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(options, info6);
                // DefaultPort is always ignored, so nothing is emitted for it on write. A value
                // under this key in incoming JSON is not applied to the object. Only Port at slot
                // 12 carries a port number through JSON.
                var info7 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultPort",
                    JsonPropertyName = null
                };
                info7.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DefaultPort", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null);
                properties[7] = JsonMetadataServices.CreatePropertyInfo<int>(options, info7);
                // DefaultSSLPort is ignored in the same way as DefaultPort, so neither default
                // reaches the JSON document. Any value the object reports for either comes from
                // the object itself, not from saved data.
                var info8 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultSSLPort",
                    JsonPropertyName = null
                };
                info8.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DefaultSSLPort", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null);
                properties[8] = JsonMetadataServices.CreatePropertyInfo<int>(options, info8);
                // UseMailCategories is a non-nullable bool. A JSON null for it fails to read with
                // a JsonException, and a missing key leaves whatever value the object was
                // constructed with.
                var info9 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseMailCategories,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseMailCategories = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseMailCategories",
                    JsonPropertyName = null
                };
                info9.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("UseMailCategories", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[9] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);
                // IncludeInFilteredGlobalFolders is read and written as a plain JSON true or
                // false. When the key is absent, the setter is not called at all, so the object's
                // constructed value survives the read.
                var info10 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).IncludeInFilteredGlobalFolders,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).IncludeInFilteredGlobalFolders = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IncludeInFilteredGlobalFolders",
                    JsonPropertyName = null
                };
                info10.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("IncludeInFilteredGlobalFolders", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[10] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info10);
                // Host is a string declared on ImapAccountConfiguration. Slots 243 and 244 clear
                // both nullability flags, so under RespectNullableAnnotations neither a null Host
                // on write nor a JSON null on read is accepted.
                var info11 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Host,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Host = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Host",
                    JsonPropertyName = null
                };
                info11.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("Host", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[11] = JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
                // The getter flag covers the write direction for Host. A null Host is refused only
                // when the options turn on RespectNullableAnnotations.
                properties[11].IsGetNullable = false;
                properties[11].IsSetNullable = false;
                // Port is an int. A JSON number outside the Int32 range, for example 4294967296,
                // fails to read with a JsonException. Because NumberHandling is null, the options
                // decide whether a quoted value such as "993" is accepted. Under the default
                // strict handling it is rejected.
                var info12 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Port,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Port = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Port",
                    JsonPropertyName = null
                };
                info12.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("Port", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null);
                properties[12] = JsonMetadataServices.CreatePropertyInfo<int>(options, info12);
                // SSL has type TlsType and no converter of its own. Its JSON representation is
                // whatever the options resolve for TlsType, and a converter registered on the
                // options for that type applies here too.
                var info13 = new JsonPropertyInfoValues<TlsType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SSL,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SSL = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SSL",
                    JsonPropertyName = null
                };
                info13.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SSL", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(TlsType), Array.Empty<Type>(), null);
                properties[13] = JsonMetadataServices.CreatePropertyInfo<TlsType>(options, info13);
                // BindingConfigurationUID is a read-write string with neither nullability flag
                // cleared, so null is accepted in both directions even under
                // RespectNullableAnnotations. This differs from ConfigurationUID at slot 69, which
                // is ignored and marked non-nullable.
                var info14 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).BindingConfigurationUID,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).BindingConfigurationUID = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "BindingConfigurationUID",
                    JsonPropertyName = null
                };
                info14.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("BindingConfigurationUID", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[14] = JsonMetadataServices.CreatePropertyInfo<string>(options, info14);
                // IgnoreCondition Never forces AccountCredentialsModel to be written even when it
                // holds its type's default value. This holds even if the options set
                // DefaultIgnoreCondition to WhenWritingDefault or WhenWritingNull, so the key is
                // always present in the output.
                var info15 = new JsonPropertyInfoValues<CredentialsModelTypes>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AccountCredentialsModel,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AccountCredentialsModel = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountCredentialsModel",
                    JsonPropertyName = null
                };
                info15.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AccountCredentialsModel", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CredentialsModelTypes), Array.Empty<Type>(), null);
                properties[15] = JsonMetadataServices.CreatePropertyInfo<CredentialsModelTypes>(options, info15);
                // SentPath starts a run of six nullable string paths through AllPath at slot 21,
                // all with the same shape. A null value is written as JSON null unless the
                // options' DefaultIgnoreCondition drops nulls, and a JSON null on read sets the
                // property to null.
                var info16 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SentPath,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SentPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SentPath",
                    JsonPropertyName = null
                };
                info16.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SentPath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[16] = JsonMetadataServices.CreatePropertyInfo<string>(options, info16);
                // DraftsPath follows the SentPath pattern. It has no ignore rule and no
                // nullability flags, so every value, including null, is carried through JSON
                // unchanged.
                var info17 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DraftsPath,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DraftsPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DraftsPath",
                    JsonPropertyName = null
                };
                info17.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DraftsPath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[17] = JsonMetadataServices.CreatePropertyInfo<string>(options, info17);
                // TrashPath is another nullable string path. It is omitted from output only when
                // the options themselves skip null or default values.
                var info18 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).TrashPath,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).TrashPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "TrashPath",
                    JsonPropertyName = null
                };
                info18.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("TrashPath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[18] = JsonMetadataServices.CreatePropertyInfo<string>(options, info18);
                // SpamPath belongs to the same group of folder paths and round-trips as a plain
                // string or null.
                var info19 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SpamPath,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SpamPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SpamPath",
                    JsonPropertyName = null
                };
                info19.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SpamPath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[19] = JsonMetadataServices.CreatePropertyInfo<string>(options, info19);
                // ArchivePath is declared on ImapAccountConfiguration rather than on the archive
                // type, so it is reached through a cast to that base type like the other paths in
                // this run.
                var info20 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ArchivePath,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ArchivePath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ArchivePath",
                    JsonPropertyName = null
                };
                info20.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ArchivePath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[20] = JsonMetadataServices.CreatePropertyInfo<string>(options, info20);
                // AllPath is the last of the six path strings. After it the array returns to bool
                // settings at slots 22 to 24.
                var info21 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AllPath,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AllPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AllPath",
                    JsonPropertyName = null
                };
                info21.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AllPath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[21] = JsonMetadataServices.CreatePropertyInfo<string>(options, info21);
                // AutodetectFolderNames is a non-nullable bool. When the key is missing from the
                // JSON, the value is not overwritten.
                var info22 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectFolderNames,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectFolderNames = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AutodetectFolderNames",
                    JsonPropertyName = null
                };
                info22.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AutodetectFolderNames", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[22] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info22);
                // CreateLocalizedSpecialFolders is a plain bool accessed through
                // ImapAccountConfiguration. JSON null is rejected for it because bool cannot hold
                // null.
                var info23 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).CreateLocalizedSpecialFolders,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).CreateLocalizedSpecialFolders = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CreateLocalizedSpecialFolders",
                    JsonPropertyName = null
                };
                info23.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("CreateLocalizedSpecialFolders", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[23] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info23);
                // UseImapOutbox is read and written directly through its accessor lambdas, with no
                // converter or ignore rule involved.
                var info24 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseImapOutbox,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseImapOutbox = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseImapOutbox",
                    JsonPropertyName = null
                };
                info24.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("UseImapOutbox", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[24] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info24);
                // SharedOwners is a string array with no ignore rule. A null array is written as
                // JSON null, and an empty array is written as []. On read, the array is always
                // replaced by a newly built one.
                var info25 = new JsonPropertyInfoValues<string[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SharedOwners,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SharedOwners = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SharedOwners",
                    JsonPropertyName = null
                };
                info25.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SharedOwners", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string[]), Array.Empty<Type>(), null);
                properties[25] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info25);
                // ServerType uses the JSON form the options resolve for ImapServerType, since no
                // converter is attached to this entry.
                var info26 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapServerType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerType,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerType = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ServerType",
                    JsonPropertyName = null
                };
                info26.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ServerType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapServerType), Array.Empty<Type>(), null);
                properties[26] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.Imap.ImapServerType>(options, info26);
                // NotificationSettings is marked non-nullable by slots 533 and 534. Under
                // RespectNullableAnnotations, a null collection cannot be written and a JSON null
                // for it cannot be read. Its element layout comes from the metadata the options
                // resolve for NotificationSettingCollection.
                var info27 = new JsonPropertyInfoValues<NotificationSettingCollection>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).NotificationSettings,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).NotificationSettings = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "NotificationSettings",
                    JsonPropertyName = null
                };
                info27.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("NotificationSettings", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(NotificationSettingCollection), Array.Empty<Type>(), null);
                properties[27] = JsonMetadataServices.CreatePropertyInfo<NotificationSettingCollection>(options, info27);
                // Only the getter flag is set at this step; the next line covers reads. Both are
                // needed for the non-nullable rule to apply in both directions.
                properties[27].IsGetNullable = false;
                properties[27].IsSetNullable = false;
                // SupportsServerSearch is ignored in both directions. Any value the object exposes
                // for it is never persisted through this metadata.
                var info28 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SupportsServerSearch",
                    JsonPropertyName = null
                };
                info28.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SupportsServerSearch", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[28] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info28);
                // DefaultOfflineSynchronizationMode is described with the type object and has no
                // accessors. Because it is always ignored, the serializer never needs a typed
                // getter or setter for it, and the object typing has no effect on reading or
                // writing.
                var info29 = new JsonPropertyInfoValues<object>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultOfflineSynchronizationMode",
                    JsonPropertyName = null
                };
                // The factory returns null, so a request for this entry's attributes gets none.
                // Since the property is always ignored and has no accessors, reading and writing
                // never touch it.
                info29.AttributeProviderFactory = () => null;
                properties[29] = JsonMetadataServices.CreatePropertyInfo<object>(options, info29);
                // Capabilities has the same shape as slot 29: typed as object, always ignored,
                // with no accessors and an attribute factory that returns null.
                var info30 = new JsonPropertyInfoValues<object>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Capabilities",
                    JsonPropertyName = null
                };
                info30.AttributeProviderFactory = () => null;
                properties[30] = JsonMetadataServices.CreatePropertyInfo<object>(options, info30);
                // ProviderName is an ignored string. Unlike the object-typed ignored entries, it
                // has a working reflection lookup, so its attributes remain discoverable even
                // though it never appears in JSON.
                var info31 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ProviderName",
                    JsonPropertyName = null
                };
                info31.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ProviderName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[31] = JsonMetadataServices.CreatePropertyInfo<string>(options, info31);
                // ServerSupportsTags is persisted as a bool.
                var info32 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerSupportsTags,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerSupportsTags = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ServerSupportsTags",
                    JsonPropertyName = null
                };
                info32.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ServerSupportsTags", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[32] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info32);
                // ShowLocalTagsOnly is persisted as a bool, while ShowLocalTagsOnlyCanBeChanged in
                // the next slot is not persisted at all.
                var info33 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ShowLocalTagsOnly,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ShowLocalTagsOnly = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ShowLocalTagsOnly",
                    JsonPropertyName = null
                };
                info33.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ShowLocalTagsOnly", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[33] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info33);
                // ShowLocalTagsOnlyCanBeChanged is always ignored. Whatever value it reports comes
                // from the object at run time, never from stored JSON.
                var info34 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ShowLocalTagsOnlyCanBeChanged",
                    JsonPropertyName = null
                };
                info34.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ShowLocalTagsOnlyCanBeChanged", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[34] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info34);
                // AccountType is virtual and always ignored. It is never written, and no
                // AccountType key in incoming JSON is applied to the object.
                var info35 = new JsonPropertyInfoValues<AccountType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountType",
                    JsonPropertyName = null
                };
                info35.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AccountType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(AccountType), Array.Empty<Type>(), null);
                properties[35] = JsonMetadataServices.CreatePropertyInfo<AccountType>(options, info35);
                // ProtocolName is virtual, always ignored, and marked non-nullable only for
                // reading its value. Because the entry is ignored, the flag does not come into
                // play during normal serialization.
                var info36 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ProtocolName",
                    JsonPropertyName = null
                };
                info36.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ProtocolName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[36] = JsonMetadataServices.CreatePropertyInfo<string>(options, info36);
                // Only IsGetNullable is cleared here, unlike the paired flags on InboxPath or
                // Host. For an ignored property this flag does not change what reaches JSON.
                properties[36].IsGetNullable = false;
                // GmailSpecialTags is object-typed, always ignored, and has no accessors or
                // attribute provider. It contributes nothing to the JSON document.
                var info37 = new JsonPropertyInfoValues<object>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "GmailSpecialTags",
                    JsonPropertyName = null
                };
                info37.AttributeProviderFactory = () => null;
                properties[37] = JsonMetadataServices.CreatePropertyInfo<object>(options, info37);
                // The non-nullable getter mark has no effect during reads or writes, because the
                // entry is always ignored.
                properties[37].IsGetNullable = false;
                // HideTagImportantManualMode and HideTagImportant, in the next slot, are two
                // separate bools. Each is written and read on its own key.
                var info38 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportantManualMode,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportantManualMode = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HideTagImportantManualMode",
                    JsonPropertyName = null
                };
                info38.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("HideTagImportantManualMode", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[38] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info38);
                // HideTagImportant is a non-nullable bool that is read and written directly.
                var info39 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportant,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportant = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HideTagImportant",
                    JsonPropertyName = null
                };
                info39.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("HideTagImportant", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[39] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info39);
                // With WhenWritingNull, a null ShowNotificationsForLabels leaves the key out of
                // the output entirely, while an empty array is still written as []. On read, a
                // missing key leaves the constructed value in place, but an explicit JSON null
                // sets the property to null.
                var info40 = new JsonPropertyInfoValues<string[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ShowNotificationsForLabels,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ShowNotificationsForLabels = value,
                    IgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ShowNotificationsForLabels",
                    JsonPropertyName = null
                };
                info40.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ShowNotificationsForLabels", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string[]), Array.Empty<Type>(), null);
                properties[40] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info40);
                // SilentErrorReporting holds a nested SilentErrorReportingConfiguration object,
                // serialized through the metadata the options resolve for that type. Slots 789 and
                // 790 mark it non-nullable in both directions.
                var info41 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SilentErrorReporting,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SilentErrorReporting = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SilentErrorReporting",
                    JsonPropertyName = null
                };
                info41.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SilentErrorReporting", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration), Array.Empty<Type>(), null);
                properties[41] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration>(options, info41);
                // Under RespectNullableAnnotations, a null SilentErrorReporting fails on write
                // once this flag is cleared. The next line applies the same rule to JSON null on
                // read.
                properties[41].IsGetNullable = false;
                properties[41].IsSetNullable = false;
                // AdvancedParameters is an ignored string, yet both nullability flags are cleared.
                // Since the property never reaches JSON, those flags do not alter output or input.
                var info42 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AdvancedParameters",
                    JsonPropertyName = null
                };
                info42.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AdvancedParameters", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[42] = JsonMetadataServices.CreatePropertyInfo<string>(options, info42);
                properties[42].IsGetNullable = false;
                properties[42].IsSetNullable = false;
                var info43 = new JsonPropertyInfoValues<object>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AdvancedParametersArgs",
                    JsonPropertyName = null
                };
                info43.AttributeProviderFactory = () => null;
                properties[43] = JsonMetadataServices.CreatePropertyInfo<object>(options, info43);
                properties[43].IsGetNullable = false;
                // AccountConfigurations follows the same ignored, object-typed pattern, so nested
                // configurations listed under it are not part of this type's JSON.
                var info44 = new JsonPropertyInfoValues<object>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountConfigurations",
                    JsonPropertyName = null
                };
                info44.AttributeProviderFactory = () => null;
                properties[44] = JsonMetadataServices.CreatePropertyInfo<object>(options, info44);
                properties[44].IsGetNullable = false;
                // LimitedSyncEnabled is a bool stored alongside LimitedSyncWindow in the next
                // slot. Each is read and written independently.
                var info45 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncEnabled,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncEnabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "LimitedSyncEnabled",
                    JsonPropertyName = null
                };
                info45.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("LimitedSyncEnabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[45] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info45);
                // LimitedSyncWindow is the only entry here with its own converter. A new
                // RenriVel.Json.JsonTimeSpanConverter is passed to ExpandConverter together with
                // the options, and the result is cast to JsonConverter<TimeSpan>. If
                // ExpandConverter returned any other converter type, that cast would throw
                // InvalidCastException while this array is being built. A converter set on the
                // property takes precedence over any TimeSpan converter registered on the options.
                var info46 = new JsonPropertyInfoValues<TimeSpan>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = (JsonConverter<TimeSpan>)ExpandConverter(typeof(TimeSpan), new RenriVel.Json.JsonTimeSpanConverter(), options, true),
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncWindow,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncWindow = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "LimitedSyncWindow",
                    JsonPropertyName = null
                };
                info46.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("LimitedSyncWindow", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(TimeSpan), Array.Empty<Type>(), null);
                properties[46] = JsonMetadataServices.CreatePropertyInfo<TimeSpan>(options, info46);
                // This is the ImapAccountConfiguration record for AutodetectDelegatedAccounts;
                // slot 3 is the subaccount record. The getter casts straight to the base type, and
                // as a virtual member the call dispatches to the most-derived implementation of
                // the actual object.
                var info47 = new JsonPropertyInfoValues<bool?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectDelegatedAccounts,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectDelegatedAccounts = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AutodetectDelegatedAccounts",
                    JsonPropertyName = null
                };
                info47.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AutodetectDelegatedAccounts", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                properties[47] = JsonMetadataServices.CreatePropertyInfo<bool?>(options, info47);
                // AutodetectPublicFolders is declared on the base type here and pairs with slot 4.
                // Both records read the same virtual member.
                var info48 = new JsonPropertyInfoValues<bool?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectPublicFolders,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectPublicFolders = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AutodetectPublicFolders",
                    JsonPropertyName = null
                };
                info48.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AutodetectPublicFolders", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                properties[48] = JsonMetadataServices.CreatePropertyInfo<bool?>(options, info48);
                // IgnoredPaths is a virtual PathMatch array declared only on
                // ImapAccountConfiguration. Unlike DelegatedAccountPaths and PublicFolderPaths, it
                // has no record at subaccount level.
                var info49 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).IgnoredPaths,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).IgnoredPaths = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IgnoredPaths",
                    JsonPropertyName = null
                };
                info49.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("IgnoredPaths", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                properties[49] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(options, info49);
                // DelegatedAccountPaths is declared on the base type here and pairs with slot 5. A
                // JSON array read into it replaces the previous array whole.
                var info50 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DelegatedAccountPaths,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DelegatedAccountPaths = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DelegatedAccountPaths",
                    JsonPropertyName = null
                };
                info50.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DelegatedAccountPaths", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                properties[50] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(options, info50);
                // PublicFolderPaths is declared on the base type here and pairs with slot 6.
                var info51 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).PublicFolderPaths,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).PublicFolderPaths = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PublicFolderPaths",
                    JsonPropertyName = null
                };
                info51.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("PublicFolderPaths", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                properties[51] = JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(options, info51);
                // MaximumMailSendingSize is a long?. Values beyond Int32 range, such as
                // 3000000000, still fit, and JSON null means no value is set. It is the only
                // persisted member of the size-limit group; slots 53 to 55 are ignored.
                var info52 = new JsonPropertyInfoValues<long?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).MaximumMailSendingSize,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).MaximumMailSendingSize = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumMailSendingSize",
                    JsonPropertyName = null
                };
                info52.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumMailSendingSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long?), Array.Empty<Type>(), null);
                properties[52] = JsonMetadataServices.CreatePropertyInfo<long?>(options, info52);
                // MaximumTotalAttachmentsSize is always ignored. Any value it holds is not saved
                // to or loaded from JSON.
                var info53 = new JsonPropertyInfoValues<long?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumTotalAttachmentsSize",
                    JsonPropertyName = null
                };
                info53.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumTotalAttachmentsSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long?), Array.Empty<Type>(), null);
                properties[53] = JsonMetadataServices.CreatePropertyInfo<long?>(options, info53);
                // MaximumAttachmentSize is ignored in both directions, like the total-size entry
                // before it.
                var info54 = new JsonPropertyInfoValues<long?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumAttachmentSize",
                    JsonPropertyName = null
                };
                info54.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumAttachmentSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long?), Array.Empty<Type>(), null);
                properties[54] = JsonMetadataServices.CreatePropertyInfo<long?>(options, info54);
                // MaximumAttachments is an int? that is always ignored, so JSON cannot set it.
                var info55 = new JsonPropertyInfoValues<int?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumAttachments",
                    JsonPropertyName = null
                };
                info55.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumAttachments", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null);
                properties[55] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info55);
                // EnablePushNotificationsRemoteLogs is a plain bool that round-trips through JSON.
                var info56 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).EnablePushNotificationsRemoteLogs,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).EnablePushNotificationsRemoteLogs = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "EnablePushNotificationsRemoteLogs",
                    JsonPropertyName = null
                };
                info56.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("EnablePushNotificationsRemoteLogs", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[56] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info56);
                // SyncMessagesRaw is read and written as a bool. JSON null is rejected for it.
                var info57 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SyncMessagesRaw,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SyncMessagesRaw = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncMessagesRaw",
                    JsonPropertyName = null
                };
                info57.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SyncMessagesRaw", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[57] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info57);
                // DisableHybridMode is stored as a bool. When the key is absent from the JSON, the
                // object keeps its constructed value.
                var info58 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DisableHybridMode,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DisableHybridMode = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DisableHybridMode",
                    JsonPropertyName = null
                };
                info58.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DisableHybridMode", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[58] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info58);
                // UseThreadId is the last plain bool declared on ImapAccountConfiguration in this
                // array.
                var info59 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseThreadId,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseThreadId = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseThreadId",
                    JsonPropertyName = null
                };
                info59.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("UseThreadId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[59] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info59);
                // NotificationsClassificationBlacklist is an ImmutableHashSet of
                // MailClassification, written as a JSON array in the set's own enumeration order.
                // WhenWritingNull drops the key when the set is null. On read, duplicate elements
                // in the JSON array collapse into a single set member.
                var info60 = new JsonPropertyInfoValues<ImmutableHashSet<RenriVel.Mail.Classification.MailClassification>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).NotificationsClassificationBlacklist,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).NotificationsClassificationBlacklist = value,
                    IgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "NotificationsClassificationBlacklist",
                    JsonPropertyName = null
                };
                info60.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("NotificationsClassificationBlacklist", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ImmutableHashSet<RenriVel.Mail.Classification.MailClassification>), Array.Empty<Type>(), null);
                properties[60] = JsonMetadataServices.CreatePropertyInfo<ImmutableHashSet<RenriVel.Mail.Classification.MailClassification>>(options, info60);
                // CustomNotificationActions keeps each entry as a raw JsonElement, so the action
                // objects are stored and reproduced without being interpreted here. On read, the
                // serializer fills the IReadOnlyList with a List<JsonElement>. WhenWritingNull
                // omits the key when the list is null.
                var info61 = new JsonPropertyInfoValues<IReadOnlyList<JsonElement>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).CustomNotificationActions,
                    Setter = static (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).CustomNotificationActions = value,
                    IgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CustomNotificationActions",
                    JsonPropertyName = null
                };
                info61.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("CustomNotificationActions", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(IReadOnlyList<JsonElement>), Array.Empty<Type>(), null);
                properties[61] = JsonMetadataServices.CreatePropertyInfo<IReadOnlyList<JsonElement>>(options, info61);
                // AccountName starts the AccountConfiguration members at slots 62 to 80. It is
                // virtual and marked non-nullable in both directions by the next two lines, so
                // under RespectNullableAnnotations a missing name cannot be stored as JSON null.
                var info62 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).AccountName,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AccountName = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null
                };
                info62.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("AccountName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[62] = JsonMetadataServices.CreatePropertyInfo<string>(options, info62);
                properties[62].IsGetNullable = false;
                properties[62].IsSetNullable = false;
                // Credentials holds a CredentialsConfiguration object whose own layout comes from
                // the options. Both nullability flags are cleared below, so it is treated as
                // required to be non-null when RespectNullableAnnotations is on.
                var info63 = new JsonPropertyInfoValues<CredentialsConfiguration>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Credentials,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Credentials = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Credentials",
                    JsonPropertyName = null
                };
                info63.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Credentials", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CredentialsConfiguration), Array.Empty<Type>(), null);
                properties[63] = JsonMetadataServices.CreatePropertyInfo<CredentialsConfiguration>(options, info63);
                properties[63].IsGetNullable = false;
                properties[63].IsSetNullable = false;
                // Enabled is a non-virtual bool. DisabledByRestriction in the next slot is a
                // separate virtual bool, and the two are saved independently.
                var info64 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Enabled,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Enabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Enabled",
                    JsonPropertyName = null
                };
                info64.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[64] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info64);
                // DisabledByRestriction is virtual. Its getter and setter reach any override
                // through the AccountConfiguration cast.
                var info65 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).DisabledByRestriction,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).DisabledByRestriction = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DisabledByRestriction",
                    JsonPropertyName = null
                };
                info65.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("DisabledByRestriction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[65] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info65);
                // Priority is a virtual int. Numbers outside Int32 range fail to read, and a
                // quoted number is accepted only if the options' number handling allows it.
                var info66 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Priority,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Priority = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Priority",
                    JsonPropertyName = null
                };
                info66.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Priority", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null);
                properties[66] = JsonMetadataServices.CreatePropertyInfo<int>(options, info66);
                // EnableLog is a virtual bool that is read and written directly.
                var info67 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).EnableLog,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).EnableLog = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "EnableLog",
                    JsonPropertyName = null
                };
                info67.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("EnableLog", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[67] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info67);
                // ContactProviderEnabled is the last of the virtual bool settings on
                // AccountConfiguration.
                var info68 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).ContactProviderEnabled,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).ContactProviderEnabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ContactProviderEnabled",
                    JsonPropertyName = null
                };
                info68.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("ContactProviderEnabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[68] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info68);
                // ConfigurationUID is always ignored, so it is neither written nor restored from
                // JSON. Any identifier the object needs for it must come from outside this
                // metadata.
                var info69 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ConfigurationUID",
                    JsonPropertyName = null
                };
                info69.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("ConfigurationUID", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[69] = JsonMetadataServices.CreatePropertyInfo<string>(options, info69);
                // These flags mark ConfigurationUID as non-nullable, but as an ignored entry it
                // never takes part in reading or writing.
                properties[69].IsGetNullable = false;
                properties[69].IsSetNullable = false;
                // CreationTime is a DateTime with no converter, so it uses the serializer's
                // standard ISO 8601 text form. That form ends in Z for a UTC value, carries an
                // offset for a local value, and has no suffix for an unspecified kind, so the kind
                // survives a round trip only as far as that suffix allows.
                var info70 = new JsonPropertyInfoValues<DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).CreationTime,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).CreationTime = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CreationTime",
                    JsonPropertyName = null
                };
                info70.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("CreationTime", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(DateTime), Array.Empty<Type>(), null);
                properties[70] = JsonMetadataServices.CreatePropertyInfo<DateTime>(options, info70);
                // VersionString is the persisted string member. Version in the next slot is
                // object-typed and ignored, so only the string form reaches JSON.
                var info71 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).VersionString,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).VersionString = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "VersionString",
                    JsonPropertyName = null
                };
                info71.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("VersionString", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[71] = JsonMetadataServices.CreatePropertyInfo<string>(options, info71);
                var info72 = new JsonPropertyInfoValues<object>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Version",
                    JsonPropertyName = null
                };
                info72.AttributeProviderFactory = () => null;
                properties[72] = JsonMetadataServices.CreatePropertyInfo<object>(options, info72);
                properties[72].IsGetNullable = false;
                // AvatarType is an int?, so JSON null is a valid value for it and stores no avatar
                // type.
                var info73 = new JsonPropertyInfoValues<int?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).AvatarType,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AvatarType = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AvatarType",
                    JsonPropertyName = null
                };
                info73.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("AvatarType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null);
                properties[73] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info73);
                // Avatar is a byte array, which the serializer writes as a Base64 string rather
                // than a JSON array of numbers. For example, the bytes 1, 2, 3 become "AQID". A
                // null array is written as JSON null.
                var info74 = new JsonPropertyInfoValues<byte[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Avatar,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Avatar = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Avatar",
                    JsonPropertyName = null
                };
                info74.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Avatar", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(byte[]), Array.Empty<Type>(), null);
                properties[74] = JsonMetadataServices.CreatePropertyInfo<byte[]>(options, info74);
                // AccountGroup is a nullable string that round-trips unchanged.
                var info75 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).AccountGroup,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AccountGroup = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountGroup",
                    JsonPropertyName = null
                };
                info75.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("AccountGroup", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[75] = JsonMetadataServices.CreatePropertyInfo<string>(options, info75);
                // TransientData is a Dictionary<string, object> that is always ignored, so its
                // contents are never written and never restored.
                var info76 = new JsonPropertyInfoValues<Dictionary<string, object>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "TransientData",
                    JsonPropertyName = null
                };
                info76.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("TransientData", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Dictionary<string, object>), Array.Empty<Type>(), null);
                properties[76] = JsonMetadataServices.CreatePropertyInfo<Dictionary<string, object>>(options, info76);
                properties[76].IsGetNullable = false;
                // SyncServerVersion is a non-nullable long. A JSON null fails to read, and values
                // beyond Int32 range are accepted.
                var info77 = new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).SyncServerVersion,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).SyncServerVersion = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncServerVersion",
                    JsonPropertyName = null
                };
                info77.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("SyncServerVersion", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long), Array.Empty<Type>(), null);
                properties[77] = JsonMetadataServices.CreatePropertyInfo<long>(options, info77);
                // EmSyncPayloadFormatVersion is an int?, so its absence can be stored explicitly
                // as JSON null.
                var info78 = new JsonPropertyInfoValues<int?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).EmSyncPayloadFormatVersion,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).EmSyncPayloadFormatVersion = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "EmSyncPayloadFormatVersion",
                    JsonPropertyName = null
                };
                info78.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("EmSyncPayloadFormatVersion", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null);
                properties[78] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info78);
                // IsModifiedOnClient is a plain bool saved along with the other
                // AccountConfiguration fields.
                var info79 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).IsModifiedOnClient,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).IsModifiedOnClient = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IsModifiedOnClient",
                    JsonPropertyName = null
                };
                info79.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("IsModifiedOnClient", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                properties[79] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info79);
                // SyncServerId is the final entry and fills slot 80, the last index the array
                // length of 81 allows. The next two lines mark it non-nullable in both directions.
                var info80 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).SyncServerId,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).SyncServerId = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncServerId",
                    JsonPropertyName = null
                };
                info80.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("SyncServerId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                properties[80] = JsonMetadataServices.CreatePropertyInfo<string>(options, info80);
                properties[80].IsGetNullable = false;
                properties[80].IsSetNullable = false;
                // The array is returned without any check that every slot was filled. Each call
                // hands back a newly built array tied to the options passed in.
                return properties;
            }
        }
    }
}
