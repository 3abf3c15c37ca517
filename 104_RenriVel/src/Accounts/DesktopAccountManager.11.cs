/*
 * Reads one JSON object into a `PublicFolderImapAccountConfiguration` by walking the tokens of a
 * `Utf8JsonReader` and assigning each recognised property by name. Plain values (booleans,
 * numbers, strings, dates, base64) are read straight from the reader. Nested and collection values
 * go either to the type metadata held by the supplied options or to the context's shared helpers
 * (`ReadEnum`, `ReadArray`, `ReadTimeSpan`, `ReadNotificationSettingCollection`,
 * `ReadCredentialsConfiguration`). The caller must place the reader on the object's opening brace;
 * on return the reader rests on the matching closing brace. Unknown properties are skipped, and
 * absent ones keep the values set by the constructor.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts.Mail;
using RenriVel.Imap.Base;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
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
using RenriVel.Schedule;

namespace RenriVel.Accounts;

/// <summary>
/// Represents an account manager with desktop client specific features.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{

    /// <summary>
    /// Registers every account configuration type for JSON source generation. The three nested
    /// `UnsupportedFields` types share one simple name, so each gets its own
    /// `TypeInfoPropertyName`; otherwise the generated metadata properties for them would clash.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(EmSyncAccountConfiguration))]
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
    [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        // Takes the reader by ref so the caller's reader moves past the whole object. Each case
        // that reads a value leaves the reader on that value's last token. This keeps the loop
        // below in step with the stream.
        private static PublicFolderImapAccountConfiguration Deserialize_RenriVel_Protocols_Imap_PublicFolderImapAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
        {
            // The precondition is enforced here: any token other than an opening brace, such as a
            // JSON array or a bare string, is rejected before an object is created.
            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            // Properties missing from the JSON are never assigned, so they keep whatever this
            // parameterless constructor sets.
            PublicFolderImapAccountConfiguration configuration = new PublicFolderImapAccountConfiguration();
            // Each pass handles one name/value pair. A pass starts on either a property name or
            // the closing brace of this object.
            while (reader.Read())
            {
                // Only this object's own closing brace can be seen here. Braces of nested objects
                // are consumed inside their cases or by `Skip`.
                if (reader.TokenType == JsonTokenType.EndObject)
                    return configuration;

                // Anything other than a property name at this point, for example a stray value,
                // means the object is malformed.
                if (reader.TokenType != JsonTokenType.PropertyName)
                    throw new JsonException();

                // Property names are matched exactly and case-sensitively by the switch below. For
                // example, `"host"` does not reach the `Host` case and falls through to the
                // default.
                string propertyName = reader.GetString();
                // Moves from the name to its value. A false return means the input ended after a
                // property name.
                if (!reader.Read())
                    throw new JsonException();

                switch (propertyName)
                {
                    case "Namespace":
                        // Uses the options' registered metadata for `Namespace`. The cast relies
                        // on `GetTypeInfo` returning the generic `JsonTypeInfo` for that exact
                        // type.
                        configuration.Namespace = JsonSerializer.Deserialize<Namespace>(ref reader, (JsonTypeInfo<Namespace>)options.GetTypeInfo(typeof(Namespace)));
                        break;
                    case "AutodetectDelegatedAccounts":
                        // Nullable boolean: a JSON `null` gives `null`, and `true` or `false` give
                        // the value. Any other token makes `GetBoolean` throw
                        // `InvalidOperationException`.
                        configuration.AutodetectDelegatedAccounts = reader.TokenType == JsonTokenType.Null ? null : reader.GetBoolean();
                        break;
                    case "AutodetectPublicFolders":
                        configuration.AutodetectPublicFolders = reader.TokenType == JsonTokenType.Null ? null : reader.GetBoolean();
                        break;
                    case "DelegatedAccountPaths":
                        // Path lists are read through the registered metadata for `PathMatch[]`.
                        // The same pattern is repeated for `PublicFolderPaths` and `IgnoredPaths`.
                        configuration.DelegatedAccountPaths = JsonSerializer.Deserialize<ImapAccountConfiguration.PathMatch[]>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
                        break;
                    case "PublicFolderPaths":
                        configuration.PublicFolderPaths = JsonSerializer.Deserialize<ImapAccountConfiguration.PathMatch[]>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
                        break;
                    case "UseMailCategories":
                        // Non-nullable booleans have no null guard, so a JSON `null` here throws
                        // `InvalidOperationException` rather than leaving the default.
                        configuration.UseMailCategories = reader.GetBoolean();
                        break;
                    case "IncludeInFilteredGlobalFolders":
                        configuration.IncludeInFilteredGlobalFolders = reader.GetBoolean();
                        break;
                    case "Host":
                        // String properties are guarded. A JSON `null` stores `null`, while a
                        // non-string token such as a number makes `GetString` throw.
                        configuration.Host = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        break;
                    case "Port":
                        // `GetInt32` needs a number token that fits an int. A quoted `"993"`
                        // throws `InvalidOperationException`, and `993.5` or `3000000000` throws
                        // `FormatException`.
                        configuration.Port = reader.GetInt32();
                        break;
                    case "SSL":
                        // How the enum is read, including whether names or numbers are accepted,
                        // depends on `ReadEnum`, not on this method.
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
                        // A JSON `null` yields a `null` owner list. Otherwise `ReadArray` calls
                        // the static lambda once per element, and that lambda returns each
                        // element's string.
                        configuration.SharedOwners = reader.TokenType == JsonTokenType.Null
                            ? null
                            : ReadArray<string>(ref reader, static (ref Utf8JsonReader itemReader, JsonSerializerOptions itemOptions) => itemReader.GetString(), options);
                        break;
                    case "ServerType":
                        configuration.ServerType = ReadEnum<ImapServerType>(ref reader);
                        break;
                    case "NotificationSettings":
                        // The null check is made here, so `ReadNotificationSettingCollection` is
                        // only reached with a non-null token.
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
                        // Delegated to the registered metadata, with no null guard here. A JSON
                        // `null` is left to that metadata to handle.
                        configuration.SilentErrorReporting = JsonSerializer.Deserialize<ImapAccountConfiguration.SilentErrorReportingConfiguration>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.SilentErrorReportingConfiguration>)options.GetTypeInfo(typeof(ImapAccountConfiguration.SilentErrorReportingConfiguration)));
                        break;
                    case "LimitedSyncEnabled":
                        configuration.LimitedSyncEnabled = reader.GetBoolean();
                        break;
                    case "LimitedSyncWindow":
                        // Unlike the guarded cases, a JSON `null` is passed on to `ReadTimeSpan`
                        // as is.
                        configuration.LimitedSyncWindow = ReadTimeSpan(ref reader);
                        break;
                    case "IgnoredPaths":
                        configuration.IgnoredPaths = JsonSerializer.Deserialize<ImapAccountConfiguration.PathMatch[]>(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
                        break;
                    case "MaximumMailSendingSize":
                        // Nullable 64-bit size: `null` stays `null`. Numbers outside the long
                        // range or with a fraction make `GetInt64` throw `FormatException`.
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
                    case "AccountName":
                        configuration.AccountName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        break;
                    case "Credentials":
                        // The options are passed on so that nested credential values resolve
                        // through the same metadata as this object.
                        configuration.Credentials = reader.TokenType == JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                        break;
                    case "Enabled":
                        configuration.Enabled = reader.GetBoolean();
                        break;
                    case "DisabledByRestriction":
                        configuration.DisabledByRestriction = reader.GetBoolean();
                        break;
                    case "Priority":
                        configuration.Priority = reader.GetInt32();
                        break;
                    case "EnableLog":
                        configuration.EnableLog = reader.GetBoolean();
                        break;
                    case "ContactProviderEnabled":
                        configuration.ContactProviderEnabled = reader.GetBoolean();
                        break;
                    case "CreationTime":
                        // `GetDateTime` accepts only a string in ISO 8601 form, such as
                        // `"2020-01-31T08:00:00Z"`. Other strings throw `FormatException`.
                        configuration.CreationTime = reader.GetDateTime();
                        break;
                    case "VersionString":
                        configuration.VersionString = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        break;
                    case "AvatarType":
                        // Nullable int: `null` stays `null`. A number token is read with the same
                        // range rules as `Port`.
                        configuration.AvatarType = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                        break;
                    case "Avatar":
                        // The avatar is stored in JSON as a base64 string and decoded to bytes.
                        // Text that is not valid base64 throws `FormatException`.
                        configuration.Avatar = reader.TokenType == JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                        break;
                    case "AccountGroup":
                        configuration.AccountGroup = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        break;
                    case "SyncServerVersion":
                        // This version counter is non-nullable, so a JSON `null` or a string value
                        // throws.
                        configuration.SyncServerVersion = reader.GetInt64();
                        break;
                    case "EmSyncPayloadFormatVersion":
                        // Nullable int, read the same way as `AvatarType`.
                        configuration.EmSyncPayloadFormatVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                        break;
                    case "IsModifiedOnClient":
                        configuration.IsModifiedOnClient = reader.GetBoolean();
                        break;
                    case "SyncServerId":
                        // Guarded like the other strings: a JSON `null` stores `null`.
                        configuration.SyncServerId = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                        break;
                    default:
                        // Unknown properties are tolerated. On an object or array, `Skip` moves to
                        // its matching end; on a plain value it does nothing, so the next pass
                        // starts on the following name.
                        reader.Skip();
                        break;
                }
            }

            // Reached only when the reader runs out of tokens before this object's closing brace,
            // for example with truncated input.
            throw new JsonException();
        }
    }
}
