using RenriVel.Accounts.Mail;
using RenriVel.Calendar;
using RenriVel.Contact;
using RenriVel.Diagnostics.Logging;
using RenriVel.Im;
using RenriVel.Indexer;
using RenriVel.Indexer.Mail;
using RenriVel.Import;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.DravaNor;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Settings;
using RenriVel.Utils.Text;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Channels;


namespace RenriVel.Accounts
{
    /// <summary>
    /// Manages the account system
    /// </summary>
    public sealed partial class DesktopAccountManager : AccountManager
    {
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(DravaNorAccountConfiguration))]
        [JsonSerializable(typeof(MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        [JsonSerializable(typeof(AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(CalDavAccountConfiguration))]
        [JsonSerializable(typeof(ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpSettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpChatAccountConfiguration))]
        [JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(ImapAccountConfiguration))]
        [JsonSerializable(typeof(JabberAccountConfiguration))]
        [JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))]
        [JsonSerializable(typeof(MSGraphAccountConfiguration))]
        [JsonSerializable(typeof(OabAccountConfiguration))]
        [JsonSerializable(typeof(Pop3AccountConfiguration))]
        [JsonSerializable(typeof(RocketChatAccountConfiguration))]
        [JsonSerializable(typeof(SlackAccountConfiguration))]
        [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(SmtpAccountConfiguration))]
        [JsonSerializable(typeof(TeamsAccountConfiguration))]
        [JsonSerializable(typeof(WebCalAccountConfiguration))]
        [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
        [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        [GeneratedCode("System.Text.Json.SourceGeneration", "10.0.15.3008")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
        {
            private static JsonPropertyInfo[] SmarterMailSettingsAccountConfigurationPropInit(JsonSerializerOptions options)
            {
                JsonPropertyInfo[] properties = new JsonPropertyInfo[27];

                JsonPropertyInfoValues<AccountType> info0 = new JsonPropertyInfoValues<AccountType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(SmarterMailSettingsAccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((SmarterMailSettingsAccountConfiguration)obj).AccountType,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountType",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(SmarterMailSettingsAccountConfiguration).GetProperty("AccountType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(AccountType), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[0] = JsonMetadataServices.CreatePropertyInfo<AccountType>(options, info0);

                JsonPropertyInfoValues<string> info1 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(SmarterMailSettingsAccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((SmarterMailSettingsAccountConfiguration)obj).ProtocolName,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ProtocolName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(SmarterMailSettingsAccountConfiguration).GetProperty("ProtocolName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
                properties[1].IsGetNullable = false;

                JsonPropertyInfoValues<string> info2 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(SmarterMailSettingsAccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((SmarterMailSettingsAccountConfiguration)obj).ServerRoot,
                    Setter = static (obj, value) => ((SmarterMailSettingsAccountConfiguration)obj).ServerRoot = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ServerRoot",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(SmarterMailSettingsAccountConfiguration).GetProperty("ServerRoot", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
                properties[2].IsGetNullable = false;
                properties[2].IsSetNullable = false;

                JsonPropertyInfoValues<string?> info3 = new JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(SmarterMailSettingsAccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((SmarterMailSettingsAccountConfiguration)obj).BindingConfigurationUID,
                    Setter = static (obj, value) => ((SmarterMailSettingsAccountConfiguration)obj).BindingConfigurationUID = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "BindingConfigurationUID",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(SmarterMailSettingsAccountConfiguration).GetProperty("BindingConfigurationUID", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);

                JsonPropertyInfoValues<CredentialsModelTypes> info4 = new JsonPropertyInfoValues<CredentialsModelTypes>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(SmarterMailSettingsAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountCredentialsModel",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(SmarterMailSettingsAccountConfiguration).GetProperty("AccountCredentialsModel", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(CredentialsModelTypes), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[4] = JsonMetadataServices.CreatePropertyInfo<CredentialsModelTypes>(options, info4);

                JsonPropertyInfoValues<global::RenriVel.Mail.MailAddress[]> info5 = new JsonPropertyInfoValues<global::RenriVel.Mail.MailAddress[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(SmarterMailSettingsAccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((SmarterMailSettingsAccountConfiguration)obj).Aliases,
                    Setter = static (obj, value) => ((SmarterMailSettingsAccountConfiguration)obj).Aliases = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Aliases",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(SmarterMailSettingsAccountConfiguration).GetProperty("Aliases", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Mail.MailAddress[]), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[5] = JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Mail.MailAddress[]>(options, info5);
                properties[5].IsGetNullable = false;
                properties[5].IsSetNullable = false;

                JsonPropertyInfoValues<string> info6 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).AccountName,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AccountName = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("AccountName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
                properties[6].IsGetNullable = false;
                properties[6].IsSetNullable = false;

                JsonPropertyInfoValues<CredentialsConfiguration> info7 = new JsonPropertyInfoValues<CredentialsConfiguration>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).Credentials,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Credentials = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Credentials",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Credentials", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(CredentialsConfiguration), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[7] = JsonMetadataServices.CreatePropertyInfo<CredentialsConfiguration>(options, info7);
                properties[7].IsGetNullable = false;
                properties[7].IsSetNullable = false;

                JsonPropertyInfoValues<bool> info8 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).Enabled,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Enabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Enabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[8] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

                JsonPropertyInfoValues<bool> info9 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).DisabledByRestriction,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).DisabledByRestriction = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DisabledByRestriction",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("DisabledByRestriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[9] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);

                JsonPropertyInfoValues<int> info10 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).Priority,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Priority = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Priority",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Priority", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[10] = JsonMetadataServices.CreatePropertyInfo<int>(options, info10);

                JsonPropertyInfoValues<bool> info11 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).EnableLog,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).EnableLog = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "EnableLog",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("EnableLog", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[11] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info11);

                JsonPropertyInfoValues<bool> info12 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).ContactProviderEnabled,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).ContactProviderEnabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ContactProviderEnabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("ContactProviderEnabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[12] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info12);

                JsonPropertyInfoValues<string?> info13 = new JsonPropertyInfoValues<string?>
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
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("ConfigurationUID", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[13] = JsonMetadataServices.CreatePropertyInfo<string>(options, info13);
                properties[13].IsGetNullable = false;
                properties[13].IsSetNullable = false;

                JsonPropertyInfoValues<AccountType> info14 = new JsonPropertyInfoValues<AccountType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountType",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("AccountType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(AccountType), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[14] = JsonMetadataServices.CreatePropertyInfo<AccountType>(options, info14);

                JsonPropertyInfoValues<string> info15 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ProtocolName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("ProtocolName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[15] = JsonMetadataServices.CreatePropertyInfo<string>(options, info15);
                properties[15].IsGetNullable = false;

                JsonPropertyInfoValues<DateTime> info16 = new JsonPropertyInfoValues<DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).CreationTime,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).CreationTime = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CreationTime",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("CreationTime", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(DateTime), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[16] = JsonMetadataServices.CreatePropertyInfo<DateTime>(options, info16);

                JsonPropertyInfoValues<string> info17 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).VersionString,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).VersionString = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "VersionString",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("VersionString", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[17] = JsonMetadataServices.CreatePropertyInfo<string>(options, info17);

                JsonPropertyInfoValues<object?> info18 = new JsonPropertyInfoValues<object?>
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
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => null,
                };
                properties[18] = JsonMetadataServices.CreatePropertyInfo<object>(options, info18);
                properties[18].IsGetNullable = false;

                JsonPropertyInfoValues<int?> info19 = new JsonPropertyInfoValues<int?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).AvatarType,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AvatarType = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AvatarType",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("AvatarType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int?), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[19] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info19);

                JsonPropertyInfoValues<byte[]> info20 = new JsonPropertyInfoValues<byte[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).Avatar,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Avatar = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Avatar",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Avatar", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(byte[]), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[20] = JsonMetadataServices.CreatePropertyInfo<byte[]>(options, info20);

                JsonPropertyInfoValues<string> info21 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).AccountGroup,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AccountGroup = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountGroup",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("AccountGroup", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[21] = JsonMetadataServices.CreatePropertyInfo<string>(options, info21);

                JsonPropertyInfoValues<Dictionary<string, object?>> info22 = new JsonPropertyInfoValues<Dictionary<string, object?>>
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
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("TransientData", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(Dictionary<string, object?>), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[22] = JsonMetadataServices.CreatePropertyInfo<Dictionary<string, object?>>(options, info22);
                properties[22].IsGetNullable = false;

                JsonPropertyInfoValues<long> info23 = new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).SyncServerVersion,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).SyncServerVersion = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncServerVersion",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("SyncServerVersion", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(long), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[23] = JsonMetadataServices.CreatePropertyInfo<long>(options, info23);

                JsonPropertyInfoValues<int?> info24 = new JsonPropertyInfoValues<int?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).DravaNorPayloadFormatVersion,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).DravaNorPayloadFormatVersion = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DravaNorPayloadFormatVersion",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("DravaNorPayloadFormatVersion", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int?), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[24] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info24);

                JsonPropertyInfoValues<bool> info25 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).IsModifiedOnClient,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).IsModifiedOnClient = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IsModifiedOnClient",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("IsModifiedOnClient", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[25] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info25);

                JsonPropertyInfoValues<string> info26 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static (obj) => ((AccountConfiguration)obj).SyncServerId,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).SyncServerId = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SyncServerId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("SyncServerId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                properties[26] = JsonMetadataServices.CreatePropertyInfo<string>(options, info26);
                properties[26].IsGetNullable = false;
                properties[26].IsSetNullable = false;

                return properties;
            }
        }
    }
}
