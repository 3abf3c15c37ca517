/*
 * Hand-written JSON readers for two account configuration types, kept inside a source-generated
 * serializer context alongside the registered metadata. Each reader walks one JSON object token by
 * token, fills a freshly constructed instance from the property names it knows, and passes any
 * other name to ReadAccountConfigurationProperty for the shared AccountConfiguration fields,
 * skipping the value if that also declines it. The reader must start on the object's StartObject
 * token. It returns on the matching EndObject and throws JsonException on structural errors or
 * input that ends early. Nested complex values go to JsonSerializer with type metadata looked up
 * through the supplied options.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts.Mail;
using RenriVel.Common.Instances;
using RenriVel.Common.Serializer;
using RenriVel.Contact;
using RenriVel.Extensions;
using RenriVel.Imap.Base;
using RenriVel.Protocols;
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
using RenriVel.Protocols.Matrix;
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
using RenriVel.Security.Credentials;
using RenriVel.Storage;
using RenriVel.Storage.Streams;
using RenriVel.Storage.Streams.Async;
using RenriVel.Streams;
using RenriVel.Streams.Async;
using RenriVel.Utils;
using RenriVel.Utils.Logging;
using RenriVel.Utils.Text;
using RenriVel.Utils.Text.Unicode;
using EventUnsupportedFields = RenriVel.Schedule.Event.UnsupportedFields;
using TaskUnsupportedFields = RenriVel.Schedule.Task.UnsupportedFields;

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Each attribute asks the source generator to emit metadata for one type. The three
        /// UnsupportedFields types share the simple name UnsupportedFields, so TypeInfoPropertyName
        /// gives each a distinct generated property name; without it the generated members would
        /// collide.
        /// </summary>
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
        [JsonSerializable(typeof(MatrixAccountConfiguration))]
        [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(EventUnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(TaskUnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            // Reads an ImageWaySettingsAccountConfiguration. Its only own property is
            // BindingConfigurationUID; every other name goes through the shared base-field reader
            // or is skipped.
            private static ImageWaySettingsAccountConfiguration Deserialize_RenriVel_Protocols_ImageWay_ImageWaySettingsAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
            {
                // The reader must already be positioned on the value's first token; any other
                // token, including Null, is rejected rather than yielding a null configuration.
                if (reader.TokenType != JsonTokenType.StartObject)
                    throw new JsonException();

                // The instance is created before any property is read, so properties missing from
                // the JSON keep whatever the constructor sets.
                var configuration = new ImageWaySettingsAccountConfiguration();
                while (reader.Read())
                {
                    // This test only sees this object's own EndObject, because every case below
                    // consumes its whole value and leaves the reader on that value's last token. A
                    // case that stopped partway through a nested value would break that invariant
                    // and mis-parse the rest of the object.
                    if (reader.TokenType == JsonTokenType.EndObject)
                        return configuration;
                    if (reader.TokenType != JsonTokenType.PropertyName)
                        throw new JsonException();

                    // Property names are matched with exact, case-sensitive string comparison, so
                    // "bindingConfigurationUID" would not hit its case and would fall through to
                    // the default branch.
                    string propertyName = reader.GetString();
                    // Moves from the property name onto its value token; false means the input
                    // ended between a name and its value.
                    if (!reader.Read())
                        throw new JsonException();

                    switch (propertyName)
                    {
                        case "BindingConfigurationUID":
                            configuration.BindingConfigurationUID = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        default:
                            // Unknown names are tolerated: Skip on a StartObject or StartArray
                            // jumps past the whole nested value to its end token, and on a
                            // primitive value it leaves the reader in place so the loop's next
                            // Read moves on.
                            if (!ReadAccountConfigurationProperty(ref reader, configuration, propertyName, options))
                                reader.Skip();
                            break;
                    }
                }
                // Reached only when Read returns false before this object's EndObject appears,
                // meaning the input was truncated.
                throw new JsonException();
            }

            // Reads an IceWarpArchiveImapAccountConfiguration with the same loop as the reader
            // above, adding the IMAP folder, server, tag, sync and notification properties. Any
            // name not listed is treated as a base AccountConfiguration field or skipped.
            private static IceWarpArchiveImapAccountConfiguration Deserialize_RenriVel_Protocols_Imap_IceWarpArchiveImapAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
            {
                if (reader.TokenType != JsonTokenType.StartObject)
                    throw new JsonException();

                var configuration = new IceWarpArchiveImapAccountConfiguration();
                while (reader.Read())
                {
                    if (reader.TokenType == JsonTokenType.EndObject)
                        return configuration;
                    if (reader.TokenType != JsonTokenType.PropertyName)
                        throw new JsonException();

                    string propertyName = reader.GetString();
                    if (!reader.Read())
                        throw new JsonException();

                    switch (propertyName)
                    {
                        case "InboxPath":
                            configuration.InboxPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "Namespace":
                            // Delegates the nested value to JsonSerializer using the JsonTypeInfo
                            // resolved from options. The options therefore have to resolve
                            // metadata for Namespace; the call consumes the whole nested value and
                            // ends on its last token, which keeps the loop's invariant.
                            configuration.Namespace = JsonSerializer.Deserialize<Namespace>(ref reader, (JsonTypeInfo<Namespace>)options.GetTypeInfo(typeof(Namespace)));
                            break;
                        case "AutodetectDelegatedAccounts":
                            // Nullable booleans check for the Null token first, so null is stored
                            // as null instead of making GetBoolean throw.
                            configuration.AutodetectDelegatedAccounts = reader.TokenType == JsonTokenType.Null ? null : reader.GetBoolean();
                            break;
                        case "AutodetectPublicFolders":
                            configuration.AutodetectPublicFolders = reader.TokenType == JsonTokenType.Null ? null : reader.GetBoolean();
                            break;
                        case "DelegatedAccountPaths":
                            // The same PathMatch array metadata lookup is repeated for
                            // DelegatedAccountPaths, PublicFolderPaths and IgnoredPaths.
                            configuration.DelegatedAccountPaths = JsonSerializer.Deserialize<ImapAccountConfiguration.PathMatch[]>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
                            break;
                        case "PublicFolderPaths":
                            configuration.PublicFolderPaths = JsonSerializer.Deserialize<ImapAccountConfiguration.PathMatch[]>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
                            break;
                        case "UseMailCategories":
                            // Non-nullable booleans call GetBoolean directly, so a JSON null or a
                            // string such as "true" here throws InvalidOperationException and
                            // aborts the whole read.
                            configuration.UseMailCategories = reader.GetBoolean();
                            break;
                        case "IncludeInFilteredGlobalFolders":
                            configuration.IncludeInFilteredGlobalFolders = reader.GetBoolean();
                            break;
                        case "Host":
                            configuration.Host = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "Port":
                            // GetInt32 throws FormatException when the number does not fit an
                            // Int32 or has a fractional part. For example 3000000000 exceeds
                            // 2147483647 and fails, while 993 is accepted.
                            configuration.Port = reader.GetInt32();
                            break;
                        case "SSL":
                            configuration.SSL = ReadEnum<TlsType>(ref reader);
                            break;
                        case "BindingConfigurationUID":
                            configuration.BindingConfigurationUID = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "AccountCredentialsModel":
                            configuration.AccountCredentialsModel = ReadEnum<CredentialsModelTypes>(ref reader);
                            break;
                        case "SentPath":
                            configuration.SentPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "DraftsPath":
                            configuration.DraftsPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "TrashPath":
                            configuration.TrashPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "SpamPath":
                            configuration.SpamPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "ArchivePath":
                            configuration.ArchivePath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "AllPath":
                            configuration.AllPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;
                        case "AutodetectFolderNames":
                            configuration.AutodetectFolderNames = reader.GetBoolean();
                            break;
                        case "CreateLocalizedSpecialFolders":
                            configuration.CreateLocalizedSpecialFolders = reader.GetBoolean();
                            break;
                        case "UseImapOutbox":
                            configuration.UseImapOutbox = reader.GetBoolean();
                            break;
                        case "SharedOwners":
                            // The null check comes before the array reader, so a JSON null stores
                            // null rather than an empty array. The per-element delegate reads each
                            // item with GetString, which leaves a null element as null.
                            configuration.SharedOwners = reader.TokenType == JsonTokenType.Null
                                ? null
                                : ReadArray<string>(ref reader, (ref Utf8JsonReader itemReader, JsonSerializerOptions itemOptions) => itemReader.GetString(), options);
                            break;
                        case "ServerType":
                            configuration.ServerType = ReadEnum<ImapServerType>(ref reader);
                            break;
                        case "NotificationSettings":
                            // A JSON null leaves NotificationSettings null; any other token is
                            // handed to ReadNotificationSettingCollection.
                            configuration.NotificationSettings = reader.TokenType == JsonTokenType.Null ? null : ReadNotificationSettingCollection(ref reader);
                            break;
                        case "ServerSupportsTags":
                            configuration.ServerSupportsTags = reader.GetBoolean();
                            break;
                        case "ShowLocalTagsOnly":
                            configuration.ShowLocalTagsOnly = reader.GetBoolean();
                            break;
                        case "HideTagImportantManualMode":
                            configuration.HideTagImportantManualMode = reader.GetBoolean();
                            break;
                        case "HideTagImportant":
                            configuration.HideTagImportant = reader.GetBoolean();
                            break;
                        case "SilentErrorReporting":
                            // The nested configuration is read through the resolver's metadata,
                            // the same way as Namespace above.
                            configuration.SilentErrorReporting = JsonSerializer.Deserialize<ImapAccountConfiguration.SilentErrorReportingConfiguration>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.SilentErrorReportingConfiguration>)options.GetTypeInfo(typeof(ImapAccountConfiguration.SilentErrorReportingConfiguration)));
                            break;
                        case "LimitedSyncEnabled":
                            configuration.LimitedSyncEnabled = reader.GetBoolean();
                            break;
                        case "LimitedSyncWindow":
                            configuration.LimitedSyncWindow = ReadTimeSpan(ref reader);
                            break;
                        case "IgnoredPaths":
                            configuration.IgnoredPaths = JsonSerializer.Deserialize<ImapAccountConfiguration.PathMatch[]>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
                            break;
                        case "MaximumMailSendingSize":
                            // The size is read as Int64, so values above Int32 range such as
                            // 5000000000 are accepted, and null stays null.
                            configuration.MaximumMailSendingSize = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt64();
                            break;
                        case "EnablePushNotificationsRemoteLogs":
                            configuration.EnablePushNotificationsRemoteLogs = reader.GetBoolean();
                            break;
                        case "SyncMessagesRaw":
                            configuration.SyncMessagesRaw = reader.GetBoolean();
                            break;
                        case "DisableHybridMode":
                            configuration.DisableHybridMode = reader.GetBoolean();
                            break;
                        case "UseThreadId":
                            configuration.UseThreadId = reader.GetBoolean();
                            break;
                        default:
                            // Names such as AccountName, Credentials or Priority are not listed
                            // above and reach the base reader here. Anything that reader also
                            // declines is skipped.
                            if (!ReadAccountConfigurationProperty(ref reader, configuration, propertyName, options))
                                reader.Skip();
                            break;
                    }
                }
                // As in the first reader, this runs only when the input ends before the object
                // closes.
                throw new JsonException();
            }

            // Assigns one base AccountConfiguration property when its name is recognised and
            // returns true. It returns false otherwise, leaving the reader untouched so the caller
            // can Skip. In both cases the reader stays on the value's last token, and the caller's
            // loop performs the next Read.
            private static bool ReadAccountConfigurationProperty(ref Utf8JsonReader reader, AccountConfiguration configuration, string propertyName, JsonSerializerOptions options)
            {
                switch (propertyName)
                {
                    case "AccountName":
                        configuration.AccountName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        return true;
                    case "Credentials":
                        // Credentials is the only base property parsed by a helper that also
                        // receives options. A JSON null stores null without calling it.
                        configuration.Credentials = reader.TokenType == JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                        return true;
                    case "Enabled":
                        configuration.Enabled = reader.GetBoolean();
                        return true;
                    case "DisabledByRestriction":
                        configuration.DisabledByRestriction = reader.GetBoolean();
                        return true;
                    case "Priority":
                        configuration.Priority = reader.GetInt32();
                        return true;
                    case "EnableLog":
                        configuration.EnableLog = reader.GetBoolean();
                        return true;
                    case "ContactProviderEnabled":
                        configuration.ContactProviderEnabled = reader.GetBoolean();
                        return true;
                    case "CreationTime":
                        // GetDateTime accepts only a JSON string in an ISO 8601 form and throws on
                        // anything else, including null, because CreationTime is read without a
                        // null check.
                        configuration.CreationTime = reader.GetDateTime();
                        return true;
                    case "VersionString":
                        configuration.VersionString = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        return true;
                    case "AvatarType":
                        // AvatarType and DravaNorPayloadFormatVersion are nullable integers, so an
                        // explicit JSON null clears them, while Priority above must be a number.
                        configuration.AvatarType = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                        return true;
                    case "Avatar":
                        // Avatar is read as a base64 string and decoded to bytes; invalid base64
                        // throws FormatException.
                        configuration.Avatar = reader.TokenType == JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                        return true;
                    case "AccountGroup":
                        configuration.AccountGroup = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        return true;
                    case "SyncServerVersion":
                        // Unlike the nullable integer fields, SyncServerVersion has no null check,
                        // so a JSON null here throws.
                        configuration.SyncServerVersion = reader.GetInt64();
                        return true;
                    case "DravaNorPayloadFormatVersion":
                        configuration.DravaNorPayloadFormatVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                        return true;
                    case "IsModifiedOnClient":
                        configuration.IsModifiedOnClient = reader.GetBoolean();
                        return true;
                    case "SyncServerId":
                        configuration.SyncServerId = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        return true;
                    default:
                        // Returning false tells the calling reader to skip the value, so
                        // unrecognised properties are ignored instead of failing deserialization.
                        return false;
                }
            }
        }
    }
}
