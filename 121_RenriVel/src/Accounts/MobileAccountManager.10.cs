using RenriVel.Mobile.Background.Certificates.Accounts;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Settings.ImportExport;
using RenriVel.Storage.Accounts;
using RenriVel.Stat;
using RenriVel.Storage.Stat;
using RenriVel.Storage.Versioned;
using RenriVel.Storage.Versioned.Accounts;
using RenriVel.Backup;
using RenriVel.Avatar;
using RenriVel.Storage.Avatar;
using RenriVel.Storage.Attachments;
using RenriVel.AccountSettings;
using RenriVel.Restrictions;
using RenriVel.Offline;
using RenriVel.Storage.AccountSettings;

namespace RenriVel.Accounts
{
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
    {
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            /// <summary>
            /// Takes the options the metadata is bound to and returns a new array on every call;
            /// nothing is cached here, so each call repeats all 69 CreatePropertyInfo calls and
            /// allocates fresh delegates. No entry sets Order, so array position alone decides the
            /// order in which the serializer visits members and writes keys. Inserting a property
            /// in the middle therefore shifts every later index, including the numbered
            /// IsGetNullable and IsSetNullable assignments that address slots by position.
            /// </summary>
            private static JsonPropertyInfo[] IceWarpArchiveImapAccountConfigurationPropInit(JsonSerializerOptions options)
            {
                // The length must equal the number of slots filled below, 0 through 68. Adding a
                // property without growing this array throws IndexOutOfRangeException at the first
                // write past index 68, and growing it without filling the new slot leaves a null
                // entry in the returned array.
                JsonPropertyInfo[] jsonPropertyInfos = new JsonPropertyInfo[69];

                // ReadOnly is declared on the archive configuration type, is virtual, and is
                // excluded with JsonIgnoreCondition.Always, so it needs neither getter nor setter.
                // The serializer never reads it when writing and never assigns it when reading,
                // whatever a JSON document holds under that key. Its entry still exists so the
                // member is known to the metadata and its attributes can be found through the
                // provider set below.
                JsonPropertyInfoValues<bool> readOnlyValues = new JsonPropertyInfoValues<bool>()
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

                // The attribute provider is deferred: GetProperty runs only when something asks
                // the resulting JsonPropertyInfo for its AttributeProvider, not while this array
                // is built. Public, NonPublic and Instance widen the search to any instance
                // property, while the bool return type and the empty index-parameter array pick
                // the ordinary non-indexer ReadOnly property. If that property's type ever differs
                // from bool, the lookup returns null instead of failing at build time.
                readOnlyValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration).GetProperty("ReadOnly", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                // CreatePropertyInfo turns the values record into a JsonPropertyInfo tied to these
                // options, so wherever a field was left null (converter, number handling, ignore
                // condition, JSON name) the options' settings fill the gap for this property.
                jsonPropertyInfos[0] = JsonMetadataServices.CreatePropertyInfo(options, readOnlyValues);

                // InboxPath is the other member declared directly on the archive type; unlike
                // ReadOnly it is non-virtual, has both accessors and takes part in reading and
                // writing. Its Converter is left null, so the string converter comes from the
                // options.
                JsonPropertyInfoValues<string> inboxPathValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration),
                    Converter = null
                };

                // The getter receives the owner boxed as object and casts it to the archive type;
                // an object of any type that is not the archive type or derived from it throws
                // InvalidCastException here. The delegate is created on each call of this method
                // and held by the returned metadata.
                inboxPathValues.Getter = (obj) => ((RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration)obj).InboxPath;
                // The setter is what lets deserialization fill InboxPath on the instance being
                // built. Entries 49 to 51 show the other case: with Setter left null, the value is
                // written but an incoming value is not assigned.
                inboxPathValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration)obj).InboxPath = value;
                // A null IgnoreCondition defers to the options, so whether a null InboxPath is
                // left out on write depends on the options' DefaultIgnoreCondition rather than on
                // this entry.
                inboxPathValues.IgnoreCondition = null;
                // HasJsonInclude false records that the member carries no JsonInclude attribute;
                // that attribute matters only for non-public members, and every entry in this
                // method is marked IsPublic.
                inboxPathValues.HasJsonInclude = false;
                // No entry in this method is an extension-data member, so JSON keys matching none
                // of the 69 names follow the options' unmapped-member setting instead of being
                // gathered into a dictionary; TransientData, the only dictionary here, is ignored
                // outright.
                inboxPathValues.IsExtensionData = false;
                // A null NumberHandling means this entry inherits the options' setting; for a
                // string property it has no effect, but on numeric entries such as Port it decides
                // whether quoted numbers are accepted.
                inboxPathValues.NumberHandling = null;
                // PropertyName must match the CLR member name exactly, because the attribute
                // lookup below searches by this same text.
                inboxPathValues.PropertyName = "InboxPath";
                // With JsonPropertyName null, the JSON key is the PropertyName passed through the
                // options' naming policy, if one is set; for example a camel-case policy writes
                // InboxPath as inboxPath, while no policy keeps InboxPath.
                inboxPathValues.JsonPropertyName = null;

                // Every entry's factory repeats this lookup shape with its own name and type, so
                // renaming or retyping a property means changing the Getter, Setter, PropertyName,
                // generic argument and this lookup together; a mismatch here leaves the provider
                // returning null rather than breaking compilation.
                inboxPathValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration).GetProperty("InboxPath", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                // The returned JsonPropertyInfo can still be adjusted, as the next two lines do,
                // because the containing type metadata has not been locked yet; once it is locked
                // and in use, JsonPropertyInfo setters throw InvalidOperationException.
                jsonPropertyInfos[1] = JsonMetadataServices.CreatePropertyInfo(options, inboxPathValues);
                // IsGetNullable false records that InboxPath is declared as a non-nullable string.
                // When the options enforce nullable annotations, writing an object whose InboxPath
                // is null raises a JsonException; without that option the flag is not checked.
                jsonPropertyInfos[1].IsGetNullable = false;
                // IsSetNullable false is the reading side of the same rule: under enforced
                // nullable annotations, a JSON null for InboxPath fails with a JsonException
                // instead of being assigned.
                jsonPropertyInfos[1].IsSetNullable = false;

                // Namespace is declared on ImapSubaccountConfiguration and holds a
                // RenriVel.Imap.Base.Namespace value; with Converter null, the converter is
                // resolved from the options by that type, and the entry is non-virtual.
                JsonPropertyInfoValues<RenriVel.Imap.Base.Namespace> namespaceValues = new JsonPropertyInfoValues<RenriVel.Imap.Base.Namespace>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null
                };

                // The cast targets ImapSubaccountConfiguration, the declaring type recorded in the
                // initializer above, so any object of that type or a subtype passes it.
                namespaceValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).Namespace;
                namespaceValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).Namespace = value;
                namespaceValues.IgnoreCondition = null;
                namespaceValues.HasJsonInclude = false;
                namespaceValues.IsExtensionData = false;
                namespaceValues.NumberHandling = null;
                namespaceValues.PropertyName = "Namespace";
                namespaceValues.JsonPropertyName = null;

                // The lookup is done on ImapSubaccountConfiguration with the Namespace type as
                // required return type, matching DeclaringType; pointing it at the archive type
                // instead would still find an inherited public property, but the recorded
                // declaring type would then disagree with where the lookup ran.
                namespaceValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("Namespace", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Imap.Base.Namespace), Array.Empty<Type>(), null);
                jsonPropertyInfos[2] = JsonMetadataServices.CreatePropertyInfo(options, namespaceValues);

                // AutodetectDelegatedAccounts is a nullable bool, so the JSON can carry true,
                // false or null, and a stored null stays distinct from false after a round trip.
                // This entry is virtual with ImapSubaccountConfiguration as declaring type; the
                // same PropertyName appears again at index 43 with ImapAccountConfiguration as
                // declaring type.
                JsonPropertyInfoValues<bool?> autodetectDelegatedAccountsValues = new JsonPropertyInfoValues<bool?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null
                };

                // The owner is cast first to ImapSubaccountConfiguration and then to
                // ImapAccountConfiguration before the member is read, so it must satisfy both
                // casts; because the member is virtual, the implementation chosen is the one for
                // the object's runtime type.
                autodetectDelegatedAccountsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectDelegatedAccounts;
                // The setter goes through the same two casts, and a JSON null assigns null to the
                // nullable bool rather than being treated as false.
                autodetectDelegatedAccountsValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectDelegatedAccounts = value;
                autodetectDelegatedAccountsValues.IgnoreCondition = null;
                autodetectDelegatedAccountsValues.HasJsonInclude = false;
                autodetectDelegatedAccountsValues.IsExtensionData = false;
                autodetectDelegatedAccountsValues.NumberHandling = null;
                autodetectDelegatedAccountsValues.PropertyName = "AutodetectDelegatedAccounts";
                autodetectDelegatedAccountsValues.JsonPropertyName = null;

                autodetectDelegatedAccountsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("AutodetectDelegatedAccounts", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                // Index 3 and index 43 share this PropertyName; the two entries differ in
                // DeclaringType, in the cast chain of their delegates, and in their position in
                // the array.
                jsonPropertyInfos[3] = JsonMetadataServices.CreatePropertyInfo(options, autodetectDelegatedAccountsValues);

                // AutodetectPublicFolders follows the pattern of the entry before it: a virtual
                // nullable bool declared on ImapSubaccountConfiguration, with a twin declared on
                // ImapAccountConfiguration at index 44.
                JsonPropertyInfoValues<bool?> autodetectPublicFoldersValues = new JsonPropertyInfoValues<bool?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null
                };

                autodetectPublicFoldersValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectPublicFolders;
                autodetectPublicFoldersValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).AutodetectPublicFolders = value;
                autodetectPublicFoldersValues.IgnoreCondition = null;
                autodetectPublicFoldersValues.HasJsonInclude = false;
                autodetectPublicFoldersValues.IsExtensionData = false;
                autodetectPublicFoldersValues.NumberHandling = null;
                autodetectPublicFoldersValues.PropertyName = "AutodetectPublicFolders";
                autodetectPublicFoldersValues.JsonPropertyName = null;

                autodetectPublicFoldersValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("AutodetectPublicFolders", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                // A stored null writes the key with a JSON null value unless the options'
                // DefaultIgnoreCondition is WhenWritingNull or WhenWritingDefault, in which case
                // the key is left out; a missing key on read leaves the property as the new
                // instance already has it.
                jsonPropertyInfos[4] = JsonMetadataServices.CreatePropertyInfo(options, autodetectPublicFoldersValues);

                // DelegatedAccountPaths is an array of the nested PathMatch type. The array
                // converter comes from the options and writes each element through the metadata
                // the options hold for PathMatch, so the JSON form is a list whose items follow
                // that type's own shape.
                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]> delegatedAccountPathsValues = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null
                };

                // Reading returns whatever array the owner currently holds, through the same two
                // casts as the nullable-bool entries above; the serializer then writes each
                // element in order.
                delegatedAccountPathsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).DelegatedAccountPaths;
                delegatedAccountPathsValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).DelegatedAccountPaths = value;
                delegatedAccountPathsValues.IgnoreCondition = null;
                delegatedAccountPathsValues.HasJsonInclude = false;
                delegatedAccountPathsValues.IsExtensionData = false;
                delegatedAccountPathsValues.NumberHandling = null;
                delegatedAccountPathsValues.PropertyName = "DelegatedAccountPaths";
                delegatedAccountPathsValues.JsonPropertyName = null;

                delegatedAccountPathsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("DelegatedAccountPaths", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                // DelegatedAccountPaths reappears at index 46 declared on
                // ImapAccountConfiguration, matching the pairing already seen for the two nullable
                // bools.
                jsonPropertyInfos[5] = JsonMetadataServices.CreatePropertyInfo(options, delegatedAccountPathsValues);

                // PublicFolderPaths is the last of the five entries declared on
                // ImapSubaccountConfiguration; its twin on ImapAccountConfiguration sits at index
                // 47.
                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]> publicFolderPathsValues = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration),
                    Converter = null
                };

                publicFolderPathsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).PublicFolderPaths;
                // The setter replaces the whole array reference on read; it does not merge with
                // any array the instance already held.
                publicFolderPathsValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)(RenriVel.Protocols.Imap.ImapSubaccountConfiguration)obj).PublicFolderPaths = value;
                publicFolderPathsValues.IgnoreCondition = null;
                publicFolderPathsValues.HasJsonInclude = false;
                publicFolderPathsValues.IsExtensionData = false;
                publicFolderPathsValues.NumberHandling = null;
                publicFolderPathsValues.PropertyName = "PublicFolderPaths";
                publicFolderPathsValues.JsonPropertyName = null;

                publicFolderPathsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapSubaccountConfiguration).GetProperty("PublicFolderPaths", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                jsonPropertyInfos[6] = JsonMetadataServices.CreatePropertyInfo(options, publicFolderPathsValues);

                // From here through index 54 every entry is declared on ImapAccountConfiguration.
                // A plain bool such as UseMailCategories is written as JSON true or false, and
                // when the key is missing on read the value the new instance starts with is kept,
                // so defaults live in the configuration type rather than in this metadata.
                JsonPropertyInfoValues<bool> useMailCategoriesValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                // The values record is typed as JsonPropertyInfoValues<bool>, so the getter
                // returns a bool directly and the serializer passes the value to its bool
                // converter without going through object.
                useMailCategoriesValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseMailCategories;
                useMailCategoriesValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseMailCategories = value;
                useMailCategoriesValues.IgnoreCondition = null;
                useMailCategoriesValues.HasJsonInclude = false;
                useMailCategoriesValues.IsExtensionData = false;
                useMailCategoriesValues.NumberHandling = null;
                useMailCategoriesValues.PropertyName = "UseMailCategories";
                useMailCategoriesValues.JsonPropertyName = null;

                useMailCategoriesValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("UseMailCategories", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[7] = JsonMetadataServices.CreatePropertyInfo(options, useMailCategoriesValues);

                // Host is a non-virtual string; together with Port and SSL it describes the
                // connection, and among the three only Host gets nullability flags after creation.
                JsonPropertyInfoValues<string> hostValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                hostValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Host;
                hostValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Host = value;
                hostValues.IgnoreCondition = null;
                hostValues.HasJsonInclude = false;
                hostValues.IsExtensionData = false;
                hostValues.NumberHandling = null;
                hostValues.PropertyName = "Host";
                hostValues.JsonPropertyName = null;

                hostValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("Host", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[8] = JsonMetadataServices.CreatePropertyInfo(options, hostValues);
                // Host is one of six entries that are both serialized and flagged non-nullable in
                // both directions, along with InboxPath, NotificationSettings,
                // SilentErrorReporting, AccountName and Credentials. Under enforced nullable
                // annotations, a configuration whose Host is null cannot be written, and a JSON
                // null for Host cannot be read.
                jsonPropertyInfos[8].IsGetNullable = false;
                jsonPropertyInfos[8].IsSetNullable = false;

                // Port is an int with NumberHandling null, so it follows the options: under the
                // library's strict default it is written as a JSON number and a quoted number is
                // rejected on read unless the options allow reading numbers from strings.
                JsonPropertyInfoValues<int> portValues = new JsonPropertyInfoValues<int>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                // Reading into an int checks the range: a JSON value beyond it, such as
                // 3000000000, fails with a JsonException instead of wrapping to a negative number.
                portValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Port;
                portValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).Port = value;
                portValues.IgnoreCondition = null;
                portValues.HasJsonInclude = false;
                portValues.IsExtensionData = false;
                portValues.NumberHandling = null;
                portValues.PropertyName = "Port";
                portValues.JsonPropertyName = null;

                portValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("Port", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null);
                jsonPropertyInfos[9] = JsonMetadataServices.CreatePropertyInfo(options, portValues);

                // SSL holds a TlsType value whose converter is looked up from the options by that
                // type; the key is the literal text SSL unless the options' naming policy rewrites
                // it.
                JsonPropertyInfoValues<TlsType> sSLValues = new JsonPropertyInfoValues<TlsType>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                sSLValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SSL;
                sSLValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SSL = value;
                sSLValues.IgnoreCondition = null;
                sSLValues.HasJsonInclude = false;
                sSLValues.IsExtensionData = false;
                sSLValues.NumberHandling = null;
                sSLValues.PropertyName = "SSL";
                sSLValues.JsonPropertyName = null;

                sSLValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SSL", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(TlsType), Array.Empty<Type>(), null);
                jsonPropertyInfos[10] = JsonMetadataServices.CreatePropertyInfo(options, sSLValues);

                // BindingConfigurationUID is written and read normally, while ConfigurationUID on
                // AccountConfiguration at index 61 is ignored; they are separate members, and of
                // the two identifiers only this one appears in the JSON.
                JsonPropertyInfoValues<string> bindingConfigurationUIDValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                bindingConfigurationUIDValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).BindingConfigurationUID;
                bindingConfigurationUIDValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).BindingConfigurationUID = value;
                bindingConfigurationUIDValues.IgnoreCondition = null;
                bindingConfigurationUIDValues.HasJsonInclude = false;
                bindingConfigurationUIDValues.IsExtensionData = false;
                bindingConfigurationUIDValues.NumberHandling = null;
                bindingConfigurationUIDValues.PropertyName = "BindingConfigurationUID";
                bindingConfigurationUIDValues.JsonPropertyName = null;

                bindingConfigurationUIDValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("BindingConfigurationUID", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[11] = JsonMetadataServices.CreatePropertyInfo(options, bindingConfigurationUIDValues);

                // AccountCredentialsModel holds a CredentialsModelTypes value; unlike its
                // neighbours it gets an explicit ignore rule in the assignments below instead of
                // inheriting one from the options.
                JsonPropertyInfoValues<CredentialsModelTypes> accountCredentialsModelValues = new JsonPropertyInfoValues<CredentialsModelTypes>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                accountCredentialsModelValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AccountCredentialsModel;
                accountCredentialsModelValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AccountCredentialsModel = value;
                // JsonIgnoreCondition.Never appears only on this entry in the whole method. It
                // overrides any DefaultIgnoreCondition in the options, so AccountCredentialsModel
                // is written even when it holds its type's default value, where other members
                // would be dropped under WhenWritingDefault.
                accountCredentialsModelValues.IgnoreCondition = JsonIgnoreCondition.Never;
                accountCredentialsModelValues.HasJsonInclude = false;
                accountCredentialsModelValues.IsExtensionData = false;
                accountCredentialsModelValues.NumberHandling = null;
                accountCredentialsModelValues.PropertyName = "AccountCredentialsModel";
                accountCredentialsModelValues.JsonPropertyName = null;

                accountCredentialsModelValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AccountCredentialsModel", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CredentialsModelTypes), Array.Empty<Type>(), null);
                jsonPropertyInfos[12] = JsonMetadataServices.CreatePropertyInfo(options, accountCredentialsModelValues);

                // SentPath opens a run of six folder-path strings ending with AllPath at index 18.
                // All are declared on ImapAccountConfiguration with both accessors, no ignore rule
                // and no nullability flags, so whether a null path is written or accepted depends
                // only on the options.
                JsonPropertyInfoValues<string> sentPathValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                sentPathValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SentPath;
                sentPathValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SentPath = value;
                sentPathValues.IgnoreCondition = null;
                sentPathValues.HasJsonInclude = false;
                sentPathValues.IsExtensionData = false;
                sentPathValues.NumberHandling = null;
                sentPathValues.PropertyName = "SentPath";
                sentPathValues.JsonPropertyName = null;

                sentPathValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SentPath", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                // Indices 13 to 18 follow the order SentPath, DraftsPath, TrashPath, SpamPath,
                // ArchivePath, AllPath, which is also the order of those keys in written JSON,
                // since no entry sets Order.
                jsonPropertyInfos[13] = JsonMetadataServices.CreatePropertyInfo(options, sentPathValues);

                JsonPropertyInfoValues<string> draftsPathValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                draftsPathValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DraftsPath;
                draftsPathValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DraftsPath = value;
                draftsPathValues.IgnoreCondition = null;
                draftsPathValues.HasJsonInclude = false;
                draftsPathValues.IsExtensionData = false;
                draftsPathValues.NumberHandling = null;
                draftsPathValues.PropertyName = "DraftsPath";
                draftsPathValues.JsonPropertyName = null;

                draftsPathValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DraftsPath", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                // DraftsPath uses exactly the same settings as SentPath; only the member it reads
                // and writes differs.
                jsonPropertyInfos[14] = JsonMetadataServices.CreatePropertyInfo(options, draftsPathValues);

                JsonPropertyInfoValues<string> trashPathValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                trashPathValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).TrashPath;
                trashPathValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).TrashPath = value;
                trashPathValues.IgnoreCondition = null;
                trashPathValues.HasJsonInclude = false;
                trashPathValues.IsExtensionData = false;
                trashPathValues.NumberHandling = null;
                trashPathValues.PropertyName = "TrashPath";
                trashPathValues.JsonPropertyName = null;

                trashPathValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("TrashPath", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[15] = JsonMetadataServices.CreatePropertyInfo(options, trashPathValues);

                JsonPropertyInfoValues<string> spamPathValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                spamPathValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SpamPath;
                spamPathValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SpamPath = value;
                spamPathValues.IgnoreCondition = null;
                spamPathValues.HasJsonInclude = false;
                spamPathValues.IsExtensionData = false;
                spamPathValues.NumberHandling = null;
                spamPathValues.PropertyName = "SpamPath";
                spamPathValues.JsonPropertyName = null;

                spamPathValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SpamPath", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                // SpamPath is stored at index 16, between TrashPath and ArchivePath, keeping the
                // folder paths contiguous in the array.
                jsonPropertyInfos[16] = JsonMetadataServices.CreatePropertyInfo(options, spamPathValues);

                JsonPropertyInfoValues<string> archivePathValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                archivePathValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ArchivePath;
                archivePathValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ArchivePath = value;
                archivePathValues.IgnoreCondition = null;
                archivePathValues.HasJsonInclude = false;
                archivePathValues.IsExtensionData = false;
                archivePathValues.NumberHandling = null;
                archivePathValues.PropertyName = "ArchivePath";
                archivePathValues.JsonPropertyName = null;

                archivePathValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ArchivePath", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[17] = JsonMetadataServices.CreatePropertyInfo(options, archivePathValues);

                JsonPropertyInfoValues<string> allPathValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                allPathValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AllPath;
                allPathValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AllPath = value;
                allPathValues.IgnoreCondition = null;
                allPathValues.HasJsonInclude = false;
                allPathValues.IsExtensionData = false;
                allPathValues.NumberHandling = null;
                allPathValues.PropertyName = "AllPath";
                allPathValues.JsonPropertyName = null;

                allPathValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AllPath", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                // AllPath closes the folder-path run; the next three entries are plain bools
                // controlling folder naming and the outbox.
                jsonPropertyInfos[18] = JsonMetadataServices.CreatePropertyInfo(options, allPathValues);

                // AutodetectFolderNames, CreateLocalizedSpecialFolders and UseImapOutbox are
                // ordinary settable flags with nothing overridden in their metadata; each
                // round-trips as JSON true or false.
                JsonPropertyInfoValues<bool> autodetectFolderNamesValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                autodetectFolderNamesValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectFolderNames;
                autodetectFolderNamesValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectFolderNames = value;
                autodetectFolderNamesValues.IgnoreCondition = null;
                autodetectFolderNamesValues.HasJsonInclude = false;
                autodetectFolderNamesValues.IsExtensionData = false;
                autodetectFolderNamesValues.NumberHandling = null;
                autodetectFolderNamesValues.PropertyName = "AutodetectFolderNames";
                autodetectFolderNamesValues.JsonPropertyName = null;

                autodetectFolderNamesValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AutodetectFolderNames", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[19] = JsonMetadataServices.CreatePropertyInfo(options, autodetectFolderNamesValues);

                JsonPropertyInfoValues<bool> createLocalizedSpecialFoldersValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                createLocalizedSpecialFoldersValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).CreateLocalizedSpecialFolders;
                createLocalizedSpecialFoldersValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).CreateLocalizedSpecialFolders = value;
                createLocalizedSpecialFoldersValues.IgnoreCondition = null;
                createLocalizedSpecialFoldersValues.HasJsonInclude = false;
                createLocalizedSpecialFoldersValues.IsExtensionData = false;
                createLocalizedSpecialFoldersValues.NumberHandling = null;
                createLocalizedSpecialFoldersValues.PropertyName = "CreateLocalizedSpecialFolders";
                createLocalizedSpecialFoldersValues.JsonPropertyName = null;

                createLocalizedSpecialFoldersValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("CreateLocalizedSpecialFolders", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[20] = JsonMetadataServices.CreatePropertyInfo(options, createLocalizedSpecialFoldersValues);

                JsonPropertyInfoValues<bool> useImapOutboxValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                useImapOutboxValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseImapOutbox;
                useImapOutboxValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseImapOutbox = value;
                useImapOutboxValues.IgnoreCondition = null;
                useImapOutboxValues.HasJsonInclude = false;
                useImapOutboxValues.IsExtensionData = false;
                useImapOutboxValues.NumberHandling = null;
                useImapOutboxValues.PropertyName = "UseImapOutbox";
                useImapOutboxValues.JsonPropertyName = null;

                useImapOutboxValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("UseImapOutbox", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[21] = JsonMetadataServices.CreatePropertyInfo(options, useImapOutboxValues);

                // SharedOwners is a string array; the options supply the array converter, so the
                // JSON form is a list of strings, and an absent key on read leaves the instance's
                // current array untouched.
                JsonPropertyInfoValues<string[]> sharedOwnersValues = new JsonPropertyInfoValues<string[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                sharedOwnersValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SharedOwners;
                sharedOwnersValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SharedOwners = value;
                sharedOwnersValues.IgnoreCondition = null;
                sharedOwnersValues.HasJsonInclude = false;
                sharedOwnersValues.IsExtensionData = false;
                sharedOwnersValues.NumberHandling = null;
                sharedOwnersValues.PropertyName = "SharedOwners";
                sharedOwnersValues.JsonPropertyName = null;

                sharedOwnersValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SharedOwners", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string[]), Array.Empty<Type>(), null);
                jsonPropertyInfos[22] = JsonMetadataServices.CreatePropertyInfo(options, sharedOwnersValues);

                // ServerType is a RenriVel.Protocols.Imap.ImapServerType value converted by
                // whatever the options resolve for that type; nothing in this entry changes how it
                // is represented.
                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapServerType> serverTypeValues = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapServerType>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                serverTypeValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerType;
                serverTypeValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerType = value;
                serverTypeValues.IgnoreCondition = null;
                serverTypeValues.HasJsonInclude = false;
                serverTypeValues.IsExtensionData = false;
                serverTypeValues.NumberHandling = null;
                serverTypeValues.PropertyName = "ServerType";
                serverTypeValues.JsonPropertyName = null;

                serverTypeValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ServerType", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapServerType), Array.Empty<Type>(), null);
                jsonPropertyInfos[23] = JsonMetadataServices.CreatePropertyInfo(options, serverTypeValues);

                // NotificationSettings holds a NotificationSettingCollection, handled by the
                // converter the options resolve for that type, and the two flags below make a null
                // collection an error under enforced nullable annotations.
                JsonPropertyInfoValues<NotificationSettingCollection> notificationSettingsValues = new JsonPropertyInfoValues<NotificationSettingCollection>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                notificationSettingsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).NotificationSettings;
                notificationSettingsValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).NotificationSettings = value;
                notificationSettingsValues.IgnoreCondition = null;
                notificationSettingsValues.HasJsonInclude = false;
                notificationSettingsValues.IsExtensionData = false;
                notificationSettingsValues.NumberHandling = null;
                notificationSettingsValues.PropertyName = "NotificationSettings";
                notificationSettingsValues.JsonPropertyName = null;

                notificationSettingsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("NotificationSettings", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(NotificationSettingCollection), Array.Empty<Type>(), null);
                jsonPropertyInfos[24] = JsonMetadataServices.CreatePropertyInfo(options, notificationSettingsValues);
                // With both flags false, a JSON document that sets NotificationSettings to null
                // fails to read under enforced annotations, instead of replacing the collection
                // with null.
                jsonPropertyInfos[24].IsGetNullable = false;
                jsonPropertyInfos[24].IsSetNullable = false;

                // SupportsServerSearch is the first of four consecutive ignored members, through
                // ProviderName at index 28. Each has Getter and Setter null and IgnoreCondition
                // Always, so none is ever written, and a JSON key with one of these names is not
                // applied on read.
                JsonPropertyInfoValues<bool> supportsServerSearchValues = new JsonPropertyInfoValues<bool>()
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

                supportsServerSearchValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SupportsServerSearch", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[25] = JsonMetadataServices.CreatePropertyInfo(options, supportsServerSearchValues);

                // DefaultOfflineSynchronizationMode, typed as
                // RenriVel.Storage.Application.OfflineSynchronizationMode, is ignored in the same
                // way; its entry records only the name, the type and the declaring type.
                JsonPropertyInfoValues<RenriVel.Storage.Application.OfflineSynchronizationMode> defaultOfflineSynchronizationModeValues = new JsonPropertyInfoValues<RenriVel.Storage.Application.OfflineSynchronizationMode>()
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

                defaultOfflineSynchronizationModeValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DefaultOfflineSynchronizationMode", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Storage.Application.OfflineSynchronizationMode), Array.Empty<Type>(), null);
                jsonPropertyInfos[26] = JsonMetadataServices.CreatePropertyInfo(options, defaultOfflineSynchronizationModeValues);

                // Capabilities is typed as the IImapCapabilities interface and is excluded, so
                // reading never has to create or fill an implementation of that interface through
                // this metadata.
                JsonPropertyInfoValues<RenriVel.Imap.Base.IImapCapabilities> capabilitiesValues = new JsonPropertyInfoValues<RenriVel.Imap.Base.IImapCapabilities>()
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

                capabilitiesValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("Capabilities", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Imap.Base.IImapCapabilities), Array.Empty<Type>(), null);
                jsonPropertyInfos[27] = JsonMetadataServices.CreatePropertyInfo(options, capabilitiesValues);

                // ProviderName is an ignored string; unlike ProtocolName at index 33, no
                // nullability flag is set on it after creation.
                JsonPropertyInfoValues<string> providerNameValues = new JsonPropertyInfoValues<string>()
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

                providerNameValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ProviderName", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[28] = JsonMetadataServices.CreatePropertyInfo(options, providerNameValues);

                // ServerSupportsTags and ShowLocalTagsOnly, the next entry, are written and read
                // normally, while ShowLocalTagsOnlyCanBeChanged at index 31 is ignored, so of the
                // three tag-related flags only the first two persist.
                JsonPropertyInfoValues<bool> serverSupportsTagsValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                serverSupportsTagsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerSupportsTags;
                serverSupportsTagsValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ServerSupportsTags = value;
                serverSupportsTagsValues.IgnoreCondition = null;
                serverSupportsTagsValues.HasJsonInclude = false;
                serverSupportsTagsValues.IsExtensionData = false;
                serverSupportsTagsValues.NumberHandling = null;
                serverSupportsTagsValues.PropertyName = "ServerSupportsTags";
                serverSupportsTagsValues.JsonPropertyName = null;

                serverSupportsTagsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ServerSupportsTags", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[29] = JsonMetadataServices.CreatePropertyInfo(options, serverSupportsTagsValues);

                JsonPropertyInfoValues<bool> showLocalTagsOnlyValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                showLocalTagsOnlyValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ShowLocalTagsOnly;
                showLocalTagsOnlyValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).ShowLocalTagsOnly = value;
                showLocalTagsOnlyValues.IgnoreCondition = null;
                showLocalTagsOnlyValues.HasJsonInclude = false;
                showLocalTagsOnlyValues.IsExtensionData = false;
                showLocalTagsOnlyValues.NumberHandling = null;
                showLocalTagsOnlyValues.PropertyName = "ShowLocalTagsOnly";
                showLocalTagsOnlyValues.JsonPropertyName = null;

                showLocalTagsOnlyValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ShowLocalTagsOnly", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[30] = JsonMetadataServices.CreatePropertyInfo(options, showLocalTagsOnlyValues);

                // ShowLocalTagsOnlyCanBeChanged is excluded like the ignored entries above; its
                // line-wrapped lookup below differs from the others in layout only.
                JsonPropertyInfoValues<bool> showLocalTagsOnlyCanBeChangedValues = new JsonPropertyInfoValues<bool>()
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

                showLocalTagsOnlyCanBeChangedValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ShowLocalTagsOnlyCanBeChanged",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[31] = JsonMetadataServices.CreatePropertyInfo(options, showLocalTagsOnlyCanBeChangedValues);

                // AccountType and ProtocolName, the next entry, are the two virtual members of
                // ImapAccountConfiguration that are ignored; being virtual makes no difference
                // here because no accessor exists to dispatch through.
                JsonPropertyInfoValues<AccountType> accountTypeValues = new JsonPropertyInfoValues<AccountType>()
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

                accountTypeValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AccountType", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(AccountType), Array.Empty<Type>(), null);
                jsonPropertyInfos[32] = JsonMetadataServices.CreatePropertyInfo(options, accountTypeValues);

                JsonPropertyInfoValues<string> protocolNameValues = new JsonPropertyInfoValues<string>()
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

                protocolNameValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("ProtocolName", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[33] = JsonMetadataServices.CreatePropertyInfo(options, protocolNameValues);
                // Only IsGetNullable is set for ProtocolName; since the property is ignored, the
                // serializer never calls a getter this flag would check, so the flag only records
                // the member's declared non-nullable type.
                jsonPropertyInfos[33].IsGetNullable = false;

                // The special-tags entry at index 34 holds a nested configuration type of
                // ImapAccountConfiguration and is ignored like the entries before it, with only
                // its getter flagged non-nullable below.
                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.GmailSpecialTagsConfiguration> gmailSpecialTagsValues = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.GmailSpecialTagsConfiguration>()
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

                gmailSpecialTagsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("GmailSpecialTags", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.GmailSpecialTagsConfiguration), Array.Empty<Type>(), null);
                jsonPropertyInfos[34] = JsonMetadataServices.CreatePropertyInfo(options, gmailSpecialTagsValues);
                jsonPropertyInfos[34].IsGetNullable = false;

                // HideTagImportantManualMode and HideTagImportant are two independent settable
                // bools; each has its own getter and setter pair, so restoring one never touches
                // the other in this metadata.
                JsonPropertyInfoValues<bool> hideTagImportantManualModeValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                hideTagImportantManualModeValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportantManualMode;
                hideTagImportantManualModeValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportantManualMode = value;
                hideTagImportantManualModeValues.IgnoreCondition = null;
                hideTagImportantManualModeValues.HasJsonInclude = false;
                hideTagImportantManualModeValues.IsExtensionData = false;
                hideTagImportantManualModeValues.NumberHandling = null;
                hideTagImportantManualModeValues.PropertyName = "HideTagImportantManualMode";
                hideTagImportantManualModeValues.JsonPropertyName = null;

                hideTagImportantManualModeValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("HideTagImportantManualMode",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[35] = JsonMetadataServices.CreatePropertyInfo(options, hideTagImportantManualModeValues);

                JsonPropertyInfoValues<bool> hideTagImportantValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                hideTagImportantValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportant;
                hideTagImportantValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).HideTagImportant = value;
                hideTagImportantValues.IgnoreCondition = null;
                hideTagImportantValues.HasJsonInclude = false;
                hideTagImportantValues.IsExtensionData = false;
                hideTagImportantValues.NumberHandling = null;
                hideTagImportantValues.PropertyName = "HideTagImportant";
                hideTagImportantValues.JsonPropertyName = null;

                hideTagImportantValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("HideTagImportant",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[36] = JsonMetadataServices.CreatePropertyInfo(options, hideTagImportantValues);

                // SilentErrorReporting holds the nested SilentErrorReportingConfiguration type, so
                // its value is written through the converter the options resolve for that nested
                // type, and the flags below forbid a null value under enforced annotations.
                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration> silentErrorReportingValues = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                silentErrorReportingValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SilentErrorReporting;
                silentErrorReportingValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SilentErrorReporting = value;
                silentErrorReportingValues.IgnoreCondition = null;
                silentErrorReportingValues.HasJsonInclude = false;
                silentErrorReportingValues.IsExtensionData = false;
                silentErrorReportingValues.NumberHandling = null;
                silentErrorReportingValues.PropertyName = "SilentErrorReporting";
                silentErrorReportingValues.JsonPropertyName = null;

                silentErrorReportingValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SilentErrorReporting",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration), Array.Empty<Type>(), null);
                jsonPropertyInfos[37] = JsonMetadataServices.CreatePropertyInfo(options, silentErrorReportingValues);
                jsonPropertyInfos[37].IsGetNullable = false;
                jsonPropertyInfos[37].IsSetNullable = false;

                // AdvancedParameters is ignored yet flagged non-nullable in both directions.
                // AdvancedParametersArgs after it is ignored too, so neither the string nor the
                // IReadOnlyList<string> member reaches the JSON, and the flags are never checked.
                JsonPropertyInfoValues<string> advancedParametersValues = new JsonPropertyInfoValues<string>()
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

                advancedParametersValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AdvancedParameters", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[38] = JsonMetadataServices.CreatePropertyInfo(options, advancedParametersValues);
                jsonPropertyInfos[38].IsGetNullable = false;
                jsonPropertyInfos[38].IsSetNullable = false;

                JsonPropertyInfoValues<IReadOnlyList<string>> advancedParametersArgsValues = new JsonPropertyInfoValues<IReadOnlyList<string>>()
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

                advancedParametersArgsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AdvancedParametersArgs", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(IReadOnlyList<string>), Array.Empty<Type>(), null);
                jsonPropertyInfos[39] = JsonMetadataServices.CreatePropertyInfo(options, advancedParametersArgsValues);
                // As with ProtocolName, only the getter side is flagged, and it has no effect on
                // serialization because the entry is ignored.
                jsonPropertyInfos[39].IsGetNullable = false;

                // AccountConfigurations, an IBindableList<IAccountConfiguration>, is excluded, so
                // the configurations held in that list are not serialized as part of this object
                // through this metadata.
                JsonPropertyInfoValues<RenriVel.Collections.IBindableList<IAccountConfiguration>> accountConfigurationsValues = new JsonPropertyInfoValues<RenriVel.Collections.IBindableList<IAccountConfiguration>>()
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

                accountConfigurationsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AccountConfigurations", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Collections.IBindableList<IAccountConfiguration>), Array.Empty<Type>(), null);
                jsonPropertyInfos[40] = JsonMetadataServices.CreatePropertyInfo(options, accountConfigurationsValues);
                jsonPropertyInfos[40].IsGetNullable = false;

                // LimitedSyncEnabled at index 41 and LimitedSyncWindow at index 42 are read and
                // written independently, so a stored window survives a round trip even while the
                // flag is false.
                JsonPropertyInfoValues<bool> limitedSyncEnabledValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                limitedSyncEnabledValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncEnabled;
                limitedSyncEnabledValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncEnabled = value;
                limitedSyncEnabledValues.IgnoreCondition = null;
                limitedSyncEnabledValues.HasJsonInclude = false;
                limitedSyncEnabledValues.IsExtensionData = false;
                limitedSyncEnabledValues.NumberHandling = null;
                limitedSyncEnabledValues.PropertyName = "LimitedSyncEnabled";
                limitedSyncEnabledValues.JsonPropertyName = null;

                limitedSyncEnabledValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("LimitedSyncEnabled", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[41] = JsonMetadataServices.CreatePropertyInfo(options, limitedSyncEnabledValues);

                // LimitedSyncWindow is the only entry in this method with a non-null Converter. A
                // new JsonTimeSpanConverter is passed to ExpandConverter along with the options
                // and true, and the result is cast to JsonConverter<TimeSpan>; that cast throws
                // InvalidCastException while this array is being built if the returned converter
                // is not for TimeSpan. The chosen converter replaces the options' own TimeSpan
                // handling for this property only.
                JsonPropertyInfoValues<TimeSpan> limitedSyncWindowValues = new JsonPropertyInfoValues<TimeSpan>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = (JsonConverter<TimeSpan>)ExpandConverter(
                    typeof(TimeSpan),
                    new RenriVel.Json.JsonTimeSpanConverter(),
                    options,
                    true)
                };

                // The TimeSpan passes through the getter and setter as a plain value; its text
                // form in JSON is decided by the converter set above, not by the getter or setter.
                limitedSyncWindowValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncWindow;
                limitedSyncWindowValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).LimitedSyncWindow = value;
                limitedSyncWindowValues.IgnoreCondition = null;
                limitedSyncWindowValues.HasJsonInclude = false;
                limitedSyncWindowValues.IsExtensionData = false;
                limitedSyncWindowValues.NumberHandling = null;
                limitedSyncWindowValues.PropertyName = "LimitedSyncWindow";
                limitedSyncWindowValues.JsonPropertyName = null;

                limitedSyncWindowValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("LimitedSyncWindow", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(TimeSpan), Array.Empty<Type>(), null);
                jsonPropertyInfos[42] = JsonMetadataServices.CreatePropertyInfo(options, limitedSyncWindowValues);

                // Entries 43 to 47 are the ImapAccountConfiguration declarations: the two nullable
                // bools reuse the names of indexes 3 and 4, IgnoredPaths is new, and the two path
                // arrays reuse the names of indexes 5 and 6. The suffix 0 on these locals only
                // keeps them distinct from the earlier locals of the same name.
                JsonPropertyInfoValues<bool?> autodetectDelegatedAccountsValues0 = new JsonPropertyInfoValues<bool?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                // Here the owner is cast straight to ImapAccountConfiguration, without the
                // intermediate ImapSubaccountConfiguration cast used at index 3, so any
                // ImapAccountConfiguration passes.
                autodetectDelegatedAccountsValues0.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectDelegatedAccounts;
                autodetectDelegatedAccountsValues0.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectDelegatedAccounts = value;
                autodetectDelegatedAccountsValues0.IgnoreCondition = null;
                autodetectDelegatedAccountsValues0.HasJsonInclude = false;
                autodetectDelegatedAccountsValues0.IsExtensionData = false;
                autodetectDelegatedAccountsValues0.NumberHandling = null;
                autodetectDelegatedAccountsValues0.PropertyName = "AutodetectDelegatedAccounts";
                autodetectDelegatedAccountsValues0.JsonPropertyName = null;

                autodetectDelegatedAccountsValues0.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AutodetectDelegatedAccounts", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                // This entry and index 3 carry the same PropertyName and JSON key, so a maintainer
                // renaming the member has to change both entries.
                jsonPropertyInfos[43] = JsonMetadataServices.CreatePropertyInfo(options, autodetectDelegatedAccountsValues0);

                JsonPropertyInfoValues<bool?> autodetectPublicFoldersValues0 = new JsonPropertyInfoValues<bool?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                autodetectPublicFoldersValues0.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectPublicFolders;
                autodetectPublicFoldersValues0.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).AutodetectPublicFolders = value;
                autodetectPublicFoldersValues0.IgnoreCondition = null;
                autodetectPublicFoldersValues0.HasJsonInclude = false;
                autodetectPublicFoldersValues0.IsExtensionData = false;
                autodetectPublicFoldersValues0.NumberHandling = null;
                autodetectPublicFoldersValues0.PropertyName = "AutodetectPublicFolders";
                autodetectPublicFoldersValues0.JsonPropertyName = null;

                autodetectPublicFoldersValues0.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("AutodetectPublicFolders", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool?), Array.Empty<Type>(), null);
                jsonPropertyInfos[44] = JsonMetadataServices.CreatePropertyInfo(options, autodetectPublicFoldersValues0);

                // IgnoredPaths, despite its name, takes part in serialization: IgnoreCondition is
                // null and both accessors are set, so the PathMatch array is written and read like
                // the two path lists that follow.
                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]> ignoredPathsValues = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                ignoredPathsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).IgnoredPaths;
                ignoredPathsValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).IgnoredPaths = value;
                ignoredPathsValues.IgnoreCondition = null;
                ignoredPathsValues.HasJsonInclude = false;
                ignoredPathsValues.IsExtensionData = false;
                ignoredPathsValues.NumberHandling = null;
                ignoredPathsValues.PropertyName = "IgnoredPaths";
                ignoredPathsValues.JsonPropertyName = null;

                ignoredPathsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("IgnoredPaths", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                jsonPropertyInfos[45] = JsonMetadataServices.CreatePropertyInfo(options, ignoredPathsValues);

                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]> delegatedAccountPathsValues0 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                delegatedAccountPathsValues0.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DelegatedAccountPaths;
                delegatedAccountPathsValues0.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).DelegatedAccountPaths = value;
                delegatedAccountPathsValues0.IgnoreCondition = null;
                delegatedAccountPathsValues0.HasJsonInclude = false;
                delegatedAccountPathsValues0.IsExtensionData = false;
                delegatedAccountPathsValues0.NumberHandling = null;
                delegatedAccountPathsValues0.PropertyName = "DelegatedAccountPaths";
                delegatedAccountPathsValues0.JsonPropertyName = null;

                delegatedAccountPathsValues0.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("DelegatedAccountPaths", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                jsonPropertyInfos[46] = JsonMetadataServices.CreatePropertyInfo(options, delegatedAccountPathsValues0);

                JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]> publicFolderPathsValues0 = new JsonPropertyInfoValues<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                publicFolderPathsValues0.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).PublicFolderPaths;
                publicFolderPathsValues0.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).PublicFolderPaths = value;
                publicFolderPathsValues0.IgnoreCondition = null;
                publicFolderPathsValues0.HasJsonInclude = false;
                publicFolderPathsValues0.IsExtensionData = false;
                publicFolderPathsValues0.NumberHandling = null;
                publicFolderPathsValues0.PropertyName = "PublicFolderPaths";
                publicFolderPathsValues0.JsonPropertyName = null;

                publicFolderPathsValues0.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("PublicFolderPaths", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]), Array.Empty<Type>(), null);
                jsonPropertyInfos[47] = JsonMetadataServices.CreatePropertyInfo(options, publicFolderPathsValues0);

                // MaximumMailSendingSize is a nullable long with both accessors; unlike the three
                // limits after it, a value in the JSON is assigned on read, and a JSON null
                // restores it as null rather than zero.
                JsonPropertyInfoValues<long?> maximumMailSendingSizeValues = new JsonPropertyInfoValues<long?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                maximumMailSendingSizeValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).MaximumMailSendingSize;
                maximumMailSendingSizeValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).MaximumMailSendingSize = value;
                maximumMailSendingSizeValues.IgnoreCondition = null;
                maximumMailSendingSizeValues.HasJsonInclude = false;
                maximumMailSendingSizeValues.IsExtensionData = false;
                maximumMailSendingSizeValues.NumberHandling = null;
                maximumMailSendingSizeValues.PropertyName = "MaximumMailSendingSize";
                maximumMailSendingSizeValues.JsonPropertyName = null;

                maximumMailSendingSizeValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumMailSendingSize", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long?), Array.Empty<Type>(), null);
                jsonPropertyInfos[48] = JsonMetadataServices.CreatePropertyInfo(options, maximumMailSendingSizeValues);

                // MaximumTotalAttachmentsSize starts a run of three entries whose initializer sets
                // Getter and Setter to null with no ignore rule, after which only a Getter is
                // assigned. Without a Setter, the value is written out but a value in incoming
                // JSON is not assigned to the instance.
                JsonPropertyInfoValues<long?> maximumTotalAttachmentsSizeValues = new JsonPropertyInfoValues<long?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumTotalAttachmentsSize",
                    JsonPropertyName = null
                };

                // Assigning the getter after the initializer replaces the null set there; the
                // Setter keeps its null.
                maximumTotalAttachmentsSizeValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).MaximumTotalAttachmentsSize;
                maximumTotalAttachmentsSizeValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumTotalAttachmentsSize",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long?), Array.Empty<Type>(), null);
                jsonPropertyInfos[49] = JsonMetadataServices.CreatePropertyInfo(options, maximumTotalAttachmentsSizeValues);

                // MaximumAttachmentSize repeats that write-only pattern for a nullable long.
                JsonPropertyInfoValues<long?> maximumAttachmentSizeValues = new JsonPropertyInfoValues<long?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumAttachmentSize",
                    JsonPropertyName = null
                };

                maximumAttachmentSizeValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).MaximumAttachmentSize;
                maximumAttachmentSizeValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumAttachmentSize",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long?), Array.Empty<Type>(), null);
                jsonPropertyInfos[50] = JsonMetadataServices.CreatePropertyInfo(options, maximumAttachmentSizeValues);

                // MaximumAttachments is the one nullable int of these three write-only limits;
                // like the other two it is written when present and not assigned from JSON on
                // read.
                JsonPropertyInfoValues<int?> maximumAttachmentsValues = new JsonPropertyInfoValues<int?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumAttachments",
                    JsonPropertyName = null
                };

                maximumAttachmentsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).MaximumAttachments;
                maximumAttachmentsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("MaximumAttachments",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null);
                jsonPropertyInfos[51] = JsonMetadataServices.CreatePropertyInfo(options, maximumAttachmentsValues);

                // EnablePushNotificationsRemoteLogs, SyncMessagesRaw and UseThreadId close the
                // ImapAccountConfiguration block as three plain settable bools.
                JsonPropertyInfoValues<bool> enablePushNotificationsRemoteLogsValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                enablePushNotificationsRemoteLogsValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).EnablePushNotificationsRemoteLogs;
                enablePushNotificationsRemoteLogsValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).EnablePushNotificationsRemoteLogs = value;
                enablePushNotificationsRemoteLogsValues.IgnoreCondition = null;
                enablePushNotificationsRemoteLogsValues.HasJsonInclude = false;
                enablePushNotificationsRemoteLogsValues.IsExtensionData = false;
                enablePushNotificationsRemoteLogsValues.NumberHandling = null;
                enablePushNotificationsRemoteLogsValues.PropertyName = "EnablePushNotificationsRemoteLogs";
                enablePushNotificationsRemoteLogsValues.JsonPropertyName = null;

                enablePushNotificationsRemoteLogsValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("EnablePushNotificationsRemoteLogs",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[52] = JsonMetadataServices.CreatePropertyInfo(options, enablePushNotificationsRemoteLogsValues);

                JsonPropertyInfoValues<bool> syncMessagesRawValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                syncMessagesRawValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SyncMessagesRaw;
                syncMessagesRawValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).SyncMessagesRaw = value;
                syncMessagesRawValues.IgnoreCondition = null;
                syncMessagesRawValues.HasJsonInclude = false;
                syncMessagesRawValues.IsExtensionData = false;
                syncMessagesRawValues.NumberHandling = null;
                syncMessagesRawValues.PropertyName = "SyncMessagesRaw";
                syncMessagesRawValues.JsonPropertyName = null;

                syncMessagesRawValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("SyncMessagesRaw", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[53] = JsonMetadataServices.CreatePropertyInfo(options, syncMessagesRawValues);

                JsonPropertyInfoValues<bool> useThreadIdValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration),
                    Converter = null
                };

                useThreadIdValues.Getter = (obj) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseThreadId;
                useThreadIdValues.Setter = (obj, value) => ((RenriVel.Protocols.Imap.ImapAccountConfiguration)obj).UseThreadId = value;
                useThreadIdValues.IgnoreCondition = null;
                useThreadIdValues.HasJsonInclude = false;
                useThreadIdValues.IsExtensionData = false;
                useThreadIdValues.NumberHandling = null;
                useThreadIdValues.PropertyName = "UseThreadId";
                useThreadIdValues.JsonPropertyName = null;

                useThreadIdValues.AttributeProviderFactory = () => typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration).GetProperty("UseThreadId", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[54] = JsonMetadataServices.CreatePropertyInfo(options, useThreadIdValues);

                // From index 55 to the end every entry is declared on AccountConfiguration.
                // Because these come last in the array, base-class members are written after all
                // the IMAP-specific keys.
                JsonPropertyInfoValues<string> accountNameValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                // AccountName is virtual, so this getter, though it casts only to
                // AccountConfiguration, runs the implementation supplied by the owner's runtime
                // type; the JSON still has the single key AccountName.
                accountNameValues.Getter = (obj) => ((AccountConfiguration)obj).AccountName;
                accountNameValues.Setter = (obj, value) => ((AccountConfiguration)obj).AccountName = value;
                accountNameValues.IgnoreCondition = null;
                accountNameValues.HasJsonInclude = false;
                accountNameValues.IsExtensionData = false;
                accountNameValues.NumberHandling = null;
                accountNameValues.PropertyName = "AccountName";
                accountNameValues.JsonPropertyName = null;

                accountNameValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("AccountName", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[55] = JsonMetadataServices.CreatePropertyInfo(options, accountNameValues);
                // AccountName and Credentials, next, are the two base-class members flagged
                // non-nullable in both directions; under enforced annotations an account whose
                // name is null cannot be written.
                jsonPropertyInfos[55].IsGetNullable = false;
                jsonPropertyInfos[55].IsSetNullable = false;

                // Credentials holds a CredentialsConfiguration, written through the converter the
                // options resolve for that type; it is a settable, non-virtual member.
                JsonPropertyInfoValues<CredentialsConfiguration> credentialsValues = new JsonPropertyInfoValues<CredentialsConfiguration>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                credentialsValues.Getter = (obj) => ((AccountConfiguration)obj).Credentials;
                credentialsValues.Setter = (obj, value) => ((AccountConfiguration)obj).Credentials = value;
                credentialsValues.IgnoreCondition = null;
                credentialsValues.HasJsonInclude = false;
                credentialsValues.IsExtensionData = false;
                credentialsValues.NumberHandling = null;
                credentialsValues.PropertyName = "Credentials";
                credentialsValues.JsonPropertyName = null;

                credentialsValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Credentials", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CredentialsConfiguration), Array.Empty<Type>(), null);
                jsonPropertyInfos[56] = JsonMetadataServices.CreatePropertyInfo(options, credentialsValues);
                jsonPropertyInfos[56].IsGetNullable = false;
                jsonPropertyInfos[56].IsSetNullable = false;

                // Enabled and DisabledByRestriction are stored as separate bools, so the JSON
                // keeps both, and restoring one never recomputes the other in this metadata.
                JsonPropertyInfoValues<bool> enabledValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                enabledValues.Getter = (obj) => ((AccountConfiguration)obj).Enabled;
                enabledValues.Setter = (obj, value) => ((AccountConfiguration)obj).Enabled = value;
                enabledValues.IgnoreCondition = null;
                enabledValues.HasJsonInclude = false;
                enabledValues.IsExtensionData = false;
                enabledValues.NumberHandling = null;
                enabledValues.PropertyName = "Enabled";
                enabledValues.JsonPropertyName = null;

                enabledValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Enabled", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[57] = JsonMetadataServices.CreatePropertyInfo(options, enabledValues);

                JsonPropertyInfoValues<bool> disabledByRestrictionValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                disabledByRestrictionValues.Getter = (obj) => ((AccountConfiguration)obj).DisabledByRestriction;
                disabledByRestrictionValues.Setter = (obj, value) => ((AccountConfiguration)obj).DisabledByRestriction = value;
                disabledByRestrictionValues.IgnoreCondition = null;
                disabledByRestrictionValues.HasJsonInclude = false;
                disabledByRestrictionValues.IsExtensionData = false;
                disabledByRestrictionValues.NumberHandling = null;
                disabledByRestrictionValues.PropertyName = "DisabledByRestriction";
                disabledByRestrictionValues.JsonPropertyName = null;

                disabledByRestrictionValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("DisabledByRestriction", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[58] = JsonMetadataServices.CreatePropertyInfo(options, disabledByRestrictionValues);

                // Priority is a virtual int carried as is: a stored 2 is written as the JSON
                // number 2 and read back into the same member through the virtual setter.
                JsonPropertyInfoValues<int> priorityValues = new JsonPropertyInfoValues<int>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                priorityValues.Getter = (obj) => ((AccountConfiguration)obj).Priority;
                priorityValues.Setter = (obj, value) => ((AccountConfiguration)obj).Priority = value;
                priorityValues.IgnoreCondition = null;
                priorityValues.HasJsonInclude = false;
                priorityValues.IsExtensionData = false;
                priorityValues.NumberHandling = null;
                priorityValues.PropertyName = "Priority";
                priorityValues.JsonPropertyName = null;

                priorityValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Priority", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null);
                jsonPropertyInfos[59] = JsonMetadataServices.CreatePropertyInfo(options, priorityValues);

                JsonPropertyInfoValues<bool> enableLogValues = new JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                enableLogValues.Getter = (obj) => ((AccountConfiguration)obj).EnableLog;
                enableLogValues.Setter = (obj, value) => ((AccountConfiguration)obj).EnableLog = value;
                enableLogValues.IgnoreCondition = null;
                enableLogValues.HasJsonInclude = false;
                enableLogValues.IsExtensionData = false;
                enableLogValues.NumberHandling = null;
                enableLogValues.PropertyName = "EnableLog";
                enableLogValues.JsonPropertyName = null;

                enableLogValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("EnableLog", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null);
                jsonPropertyInfos[60] = JsonMetadataServices.CreatePropertyInfo(options, enableLogValues);

                // ConfigurationUID is ignored yet carries both nullability flags; with no accessor
                // these flags are never checked, and the identifier is not part of this JSON.
                JsonPropertyInfoValues<string> configurationUIDValues = new JsonPropertyInfoValues<string>()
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

                configurationUIDValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("ConfigurationUID", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[61] = JsonMetadataServices.CreatePropertyInfo(options, configurationUIDValues);
                jsonPropertyInfos[61].IsGetNullable = false;
                jsonPropertyInfos[61].IsSetNullable = false;

                // CreationTime is a DateTime handled by the options' built-in converter, which
                // writes ISO 8601 text: a UTC value gets a trailing Z, a local value gets its
                // offset, and an unspecified-kind value gets no suffix.
                JsonPropertyInfoValues<DateTime> creationTimeValues = new JsonPropertyInfoValues<DateTime>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                creationTimeValues.Getter = (obj) => ((AccountConfiguration)obj).CreationTime;
                creationTimeValues.Setter = (obj, value) => ((AccountConfiguration)obj).CreationTime = value;
                creationTimeValues.IgnoreCondition = null;
                creationTimeValues.HasJsonInclude = false;
                creationTimeValues.IsExtensionData = false;
                creationTimeValues.NumberHandling = null;
                creationTimeValues.PropertyName = "CreationTime";
                creationTimeValues.JsonPropertyName = null;

                creationTimeValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("CreationTime", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(DateTime), Array.Empty<Type>(), null);
                jsonPropertyInfos[62] = JsonMetadataServices.CreatePropertyInfo(options, creationTimeValues);

                // VersionString is the version member that is written and read; the Version member
                // at index 64 is ignored, so through this metadata only the string persists.
                JsonPropertyInfoValues<string> versionStringValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                versionStringValues.Getter = (obj) => ((AccountConfiguration)obj).VersionString;
                versionStringValues.Setter = (obj, value) => ((AccountConfiguration)obj).VersionString = value;
                versionStringValues.IgnoreCondition = null;
                versionStringValues.HasJsonInclude = false;
                versionStringValues.IsExtensionData = false;
                versionStringValues.NumberHandling = null;
                versionStringValues.PropertyName = "VersionString";
                versionStringValues.JsonPropertyName = null;

                versionStringValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("VersionString", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[63] = JsonMetadataServices.CreatePropertyInfo(options, versionStringValues);

                JsonPropertyInfoValues<Version> versionValues = new JsonPropertyInfoValues<Version>()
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

                versionValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Version", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Version), Array.Empty<Type>(), null);
                jsonPropertyInfos[64] = JsonMetadataServices.CreatePropertyInfo(options, versionValues);
                // The getter-only flag on the ignored Version member records its non-nullable type
                // and is never checked.
                jsonPropertyInfos[64].IsGetNullable = false;

                // AvatarType is a nullable int kept next to the Avatar bytes; a JSON null restores
                // it as null rather than zero.
                JsonPropertyInfoValues<int?> avatarTypeValues = new JsonPropertyInfoValues<int?>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                avatarTypeValues.Getter = (obj) => ((AccountConfiguration)obj).AvatarType;
                avatarTypeValues.Setter = (obj, value) => ((AccountConfiguration)obj).AvatarType = value;
                avatarTypeValues.IgnoreCondition = null;
                avatarTypeValues.HasJsonInclude = false;
                avatarTypeValues.IsExtensionData = false;
                avatarTypeValues.NumberHandling = null;
                avatarTypeValues.PropertyName = "AvatarType";
                avatarTypeValues.JsonPropertyName = null;

                avatarTypeValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("AvatarType", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null);
                jsonPropertyInfos[65] = JsonMetadataServices.CreatePropertyInfo(options, avatarTypeValues);

                // Avatar is a byte array, which the options' built-in converter writes as one
                // Base64 string: for example 3 bytes become 4 characters and 4 bytes become 8, the
                // last two being padding.
                JsonPropertyInfoValues<byte[]> avatarValues = new JsonPropertyInfoValues<byte[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                avatarValues.Getter = (obj) => ((AccountConfiguration)obj).Avatar;
                avatarValues.Setter = (obj, value) => ((AccountConfiguration)obj).Avatar = value;
                avatarValues.IgnoreCondition = null;
                avatarValues.HasJsonInclude = false;
                avatarValues.IsExtensionData = false;
                avatarValues.NumberHandling = null;
                avatarValues.PropertyName = "Avatar";
                avatarValues.JsonPropertyName = null;

                avatarValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("Avatar", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(byte[]), Array.Empty<Type>(), null);
                jsonPropertyInfos[66] = JsonMetadataServices.CreatePropertyInfo(options, avatarValues);

                // AccountGroup is a plain settable string and the last entry that takes part in
                // serialization.
                JsonPropertyInfoValues<string> accountGroupValues = new JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null
                };

                accountGroupValues.Getter = (obj) => ((AccountConfiguration)obj).AccountGroup;
                accountGroupValues.Setter = (obj, value) => ((AccountConfiguration)obj).AccountGroup = value;
                accountGroupValues.IgnoreCondition = null;
                accountGroupValues.HasJsonInclude = false;
                accountGroupValues.IsExtensionData = false;
                accountGroupValues.NumberHandling = null;
                accountGroupValues.PropertyName = "AccountGroup";
                accountGroupValues.JsonPropertyName = null;

                accountGroupValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("AccountGroup", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null);
                jsonPropertyInfos[67] = JsonMetadataServices.CreatePropertyInfo(options, accountGroupValues);

                // TransientData, a Dictionary<string, object>, is excluded, so whatever it holds
                // is neither written nor restored through this metadata.
                JsonPropertyInfoValues<Dictionary<string, object>> transientDataValues = new JsonPropertyInfoValues<Dictionary<string, object>>()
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

                transientDataValues.AttributeProviderFactory = () => typeof(AccountConfiguration).GetProperty("TransientData", System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Dictionary<string, object>), Array.Empty<Type>(), null);
                jsonPropertyInfos[68] = JsonMetadataServices.CreatePropertyInfo(options, transientDataValues);
                // As with the other ignored entries, this getter-only flag mirrors the declared
                // type and is never checked.
                jsonPropertyInfos[68].IsGetNullable = false;
                // The array returns with all 69 slots filled; the numbered IsGetNullable and
                // IsSetNullable lines refer to these same positions, so reordering blocks means
                // updating those indexes too.
                return jsonPropertyInfos;
            }
        }
    }
}
