/*
 * Converts JSON into three account configuration objects: mail, data-file and AirSync. It also
 * lists every configuration type, plus three unsupported-field types, for System.Text.Json source
 * generation on a nested context. Each Deserialize_ method walks a Utf8JsonReader token by token,
 * matches each property name to a setter on a freshly constructed object, and delegates lists,
 * dictionaries, enums, addresses and credentials to shared helpers such as ReadArray, ReadEnum and
 * ReadCredentialsConfiguration. Callers must leave the reader on the object's StartObject token. A
 * successful call returns with the reader resting on the matching EndObject, so the caller can
 * keep reading the surrounding document.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Security;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Account manager for desktop applications.
    /// </summary>
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Each attribute makes the context produce serialization metadata for the named type. The
        /// three UnsupportedFields types share one simple name, so TypeInfoPropertyName gives each
        /// a distinct metadata property name instead of letting them collide.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.EmSync.EmSyncAccountConfiguration))]
        [JsonSerializable(typeof(MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Slack.SlackAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.WebCal.WebCalAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            // Builds a MailAccountConfiguration from the current JSON object. A property absent
            // from the JSON keeps the value the parameterless constructor gave it. If a name
            // appears twice, the later value wins because each case simply assigns. Example:
            // {"Enabled":true,"Foo":[1,2],"Priority":5} sets Enabled to true, skips Foo with its
            // whole array, sets Priority to 5, then returns at the closing brace.
            private static MailAccountConfiguration Deserialize_RenriVel_Accounts_Mail_MailAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
            {
                // Precondition: the caller has already advanced onto the opening brace. A null or
                // scalar token here is rejected rather than producing an empty object.
                if (reader.TokenType != JsonTokenType.StartObject)
                {
                    throw new JsonException();
                }

                // The object is created before any property is read, so unset properties keep
                // their constructor defaults.
                MailAccountConfiguration obj0 = new MailAccountConfiguration();

                // Each pass consumes one property name and its value. Nested values are fully
                // consumed by the helpers or by Skip, so the next Read lands on the next name or
                // the closing brace.
                while (reader.Read())
                {
                    // This is the only normal exit. The reader is left on this object's EndObject,
                    // not past it, which is what an outer reader expects.
                    if (reader.TokenType == JsonTokenType.EndObject)
                    {
                        return obj0;
                    }

                    // Inside an object, anything other than a name or the closing brace means the
                    // JSON is malformed.
                    if (reader.TokenType != JsonTokenType.PropertyName)
                    {
                        throw new JsonException();
                    }

                    // Matching in the switch below is exact and case-sensitive. "enabled" would
                    // fall through to default and be skipped, and no naming policy from options is
                    // applied here.
                    string propertyName = reader.GetString();

                    // Moves from the name onto its value. Input that ends right after a property
                    // name is treated as malformed.
                    if (!reader.Read())
                    {
                        throw new JsonException();
                    }

                    switch (propertyName)
                    {
                        case "IncludeInGlobalOperations":
                            // GetBoolean accepts only true or false tokens. A JSON null or a
                            // quoted "true" makes it throw InvalidOperationException, so
                            // non-nullable flags must be written as literals.
                            obj0.IncludeInGlobalOperations = reader.GetBoolean();
                            break;

                        case "UseSeparateFolderTree":
                            obj0.UseSeparateFolderTree = reader.GetBoolean();
                            break;

                        case "ProviderName":
                            // Nullable string properties accept an explicit JSON null and store
                            // null.
                            obj0.ProviderName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "AdvancedParameters":
                            obj0.AdvancedParameters = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "ArchivingScope":
                            // Enum values are not null-checked here, so how a null or unknown
                            // value is handled depends entirely on ReadEnum.
                            obj0.ArchivingScope = ReadEnum<ArchivingScope>(ref reader);
                            break;

                        case "SigningEncryptionPresets":
                            // A null token leaves the dictionary null. Otherwise
                            // ReadDictionaryString reads a string-keyed object and parses each
                            // value with the passed ReadItem delegate, with options forwarded to
                            // it.
                            obj0.SigningEncryptionPresets = reader.TokenType == JsonTokenType.Null ? null : ReadDictionaryString<SigningEncryptionPreset>(ref reader, new ReadItem<SigningEncryptionPreset>(ReadFrom_RenriVel_Security_SigningEncryptionPreset), options);
                            break;

                        case "SignaturePresets":
                            // Uses the same dictionary pattern as the presets above, with a
                            // signature-specific item reader.
                            obj0.SignaturePresets = reader.TokenType == JsonTokenType.Null ? null : ReadDictionaryString<SignaturePreset>(ref reader, new ReadItem<SignaturePreset>(ReadFrom_RenriVel_Accounts_Mail_SignaturePreset), options);
                            break;

                        case "TemplatePresets":
                            obj0.TemplatePresets = reader.TokenType == JsonTokenType.Null ? null : ReadDictionaryString<TemplatePreset>(ref reader, new ReadItem<TemplatePreset>(ReadFrom_RenriVel_Accounts_Mail_TemplatePreset), options);
                            break;

                        case "CatchAllEnabled":
                            // Like every non-nullable flag, this throws on JSON null rather than
                            // falling back to false.
                            obj0.CatchAllEnabled = reader.GetBoolean();
                            break;

                        case "SaveToSent":
                            obj0.SaveToSent = reader.GetBoolean();
                            break;

                        case "AccountColor":
                            // AccountColor is a nullable int. GetInt32 throws FormatException for
                            // a number outside Int32 range, such as 3000000000, or for a
                            // fractional value like 1.5.
                            obj0.AccountColor = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                            break;

                        case "SaveSentReplyToOriginalFolder":
                            obj0.SaveSentReplyToOriginalFolder = reader.GetBoolean();
                            break;

                        case "AIUserSummary":
                            obj0.AIUserSummary = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "AIWritingStyle":
                            obj0.AIWritingStyle = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "GrantedScopes":
                            // A null token leaves the list null. Otherwise ReadArray reads a JSON
                            // array and turns each element into a string via
                            // ReadFrom_System_String.
                            obj0.GrantedScopes = reader.TokenType == JsonTokenType.Null ? null : ReadArray<string>(ref reader, new ReadItem<string>(ReadFrom_System_String), options);
                            break;

                        case "EmailAddress":
                            // A single address goes through ReadMailAddress directly, while the
                            // address lists below use ReadArray with the
                            // ReadFrom_RenriVel_Mail_MailAddress item reader.
                            obj0.EmailAddress = reader.TokenType == JsonTokenType.Null ? null : ReadMailAddress(ref reader);
                            break;

                        case "Aliases":
                            obj0.Aliases = reader.TokenType == JsonTokenType.Null ? null : ReadArray<MailAddress>(ref reader, new ReadItem<MailAddress>(ReadFrom_RenriVel_Mail_MailAddress), options);
                            break;

                        case "DontUseAliasesFromSubaccounts":
                            obj0.DontUseAliasesFromSubaccounts = reader.GetBoolean();
                            break;

                        case "AutoBcc":
                            // AutoBcc uses the same array-of-addresses reader as Aliases. An empty
                            // JSON array and null are kept distinct, because null short-circuits
                            // before ReadArray is called.
                            obj0.AutoBcc = reader.TokenType == JsonTokenType.Null ? null : ReadArray<MailAddress>(ref reader, new ReadItem<MailAddress>(ReadFrom_RenriVel_Mail_MailAddress), options);
                            break;

                        case "DefaultSchedulingFolderPath":
                            obj0.DefaultSchedulingFolderPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "DefaultTaskFolderPath":
                            obj0.DefaultTaskFolderPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "DefaultContactFolderPath":
                            obj0.DefaultContactFolderPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "Authentication":
                            // Authentication and NewMailNotification are enum-typed, so they go
                            // through ReadEnum without a null guard, as ArchivingScope does.
                            obj0.Authentication = ReadEnum<AuthenticationSource>(ref reader);
                            break;

                        case "NewMailNotification":
                            obj0.NewMailNotification = ReadEnum<NewMailNotification>(ref reader);
                            break;

                        // From AccountName through SyncServerId, the properties are those shared
                        // by all three readers in this class. They appear in the same order in
                        // each reader, so a change to one shared property must be repeated in all
                        // three.
                        case "AccountName":
                            obj0.AccountName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "Credentials":
                            // Credentials form a nested object. ReadCredentialsConfiguration
                            // receives options and must leave the reader on that object's closing
                            // token for the loop to continue correctly.
                            obj0.Credentials = reader.TokenType == JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                            break;

                        case "Enabled":
                            obj0.Enabled = reader.GetBoolean();
                            break;

                        case "DisabledByRestriction":
                            obj0.DisabledByRestriction = reader.GetBoolean();
                            break;

                        case "Priority":
                            // Priority is a plain int, so a JSON null here throws instead of
                            // yielding 0.
                            obj0.Priority = reader.GetInt32();
                            break;

                        case "EnableLog":
                            obj0.EnableLog = reader.GetBoolean();
                            break;

                        case "ContactProviderEnabled":
                            obj0.ContactProviderEnabled = reader.GetBoolean();
                            break;

                        case "CreationTime":
                            // GetDateTime requires a JSON string in ISO 8601 form. A number or any
                            // other string format throws FormatException.
                            obj0.CreationTime = reader.GetDateTime();
                            break;

                        case "VersionString":
                            obj0.VersionString = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "AvatarType":
                            obj0.AvatarType = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                            break;

                        case "Avatar":
                            // Avatar arrives as a base64 string and is decoded to a byte array.
                            // Invalid base64 throws FormatException.
                            obj0.Avatar = reader.TokenType == JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                            break;

                        case "AccountGroup":
                            obj0.AccountGroup = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "SyncServerVersion":
                            // SyncServerVersion is a non-nullable 64-bit value. A JSON null or a
                            // value beyond Int64 range throws.
                            obj0.SyncServerVersion = reader.GetInt64();
                            break;

                        case "EmSyncPayloadFormatVersion":
                            // This field is nullable, unlike SyncServerVersion above, so an
                            // explicit null is stored as null.
                            obj0.EmSyncPayloadFormatVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                            break;

                        case "IsModifiedOnClient":
                            obj0.IsModifiedOnClient = reader.GetBoolean();
                            break;

                        case "SyncServerId":
                            obj0.SyncServerId = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        default:
                        {
                            // Skip consumes the whole value, including any nested object or array.
                            // Properties that belong to other configuration types, or that this
                            // reader does not know, are ignored rather than breaking the read.
                            reader.Skip();
                            break;
                        }
                    }
                }

                // Reached only if the input ran out before this object's closing brace, as with
                // truncated JSON.
                throw new JsonException();
            }

            // Reads a DataFileAccountConfiguration with the same loop and contract as the mail
            // reader. Only the data-file path, the filtered-global-folders flag and the shared
            // account properties are recognised. Mail-specific names such as EmailAddress fall to
            // the default branch and are skipped.
            private static DataFileAccountConfiguration Deserialize_RenriVel_Accounts_DataFileAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
            {
                if (reader.TokenType != JsonTokenType.StartObject)
                {
                    throw new JsonException();
                }

                // Properties missing from the JSON keep whatever defaults the
                // DataFileAccountConfiguration constructor sets.
                DataFileAccountConfiguration obj0 = new DataFileAccountConfiguration();

                while (reader.Read())
                {
                    if (reader.TokenType == JsonTokenType.EndObject)
                    {
                        return obj0;
                    }

                    if (reader.TokenType != JsonTokenType.PropertyName)
                    {
                        throw new JsonException();
                    }

                    string propertyName = reader.GetString();

                    // The reader must advance from the name onto its value before the switch reads
                    // it. End of input here is malformed JSON.
                    if (!reader.Read())
                    {
                        throw new JsonException();
                    }

                    switch (propertyName)
                    {
                        case "DataFilePath":
                            // A null path is stored as null without further checks.
                            obj0.DataFilePath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "IncludeInFilteredGlobalFolders":
                            // Non-nullable flag: throws on JSON null or on any non-boolean token.
                            obj0.IncludeInFilteredGlobalFolders = reader.GetBoolean();
                            break;

                        case "AccountName":
                            obj0.AccountName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "Credentials":
                            // Credentials are parsed by the same helper as in the other two
                            // readers, so a credentials format change affects all three.
                            obj0.Credentials = reader.TokenType == JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                            break;

                        case "Enabled":
                            obj0.Enabled = reader.GetBoolean();
                            break;

                        case "DisabledByRestriction":
                            obj0.DisabledByRestriction = reader.GetBoolean();
                            break;

                        case "Priority":
                            obj0.Priority = reader.GetInt32();
                            break;

                        case "EnableLog":
                            obj0.EnableLog = reader.GetBoolean();
                            break;

                        case "ContactProviderEnabled":
                            obj0.ContactProviderEnabled = reader.GetBoolean();
                            break;

                        case "CreationTime":
                            // The same ISO 8601 rule as in the mail reader applies to
                            // CreationTime.
                            obj0.CreationTime = reader.GetDateTime();
                            break;

                        case "VersionString":
                            obj0.VersionString = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "AvatarType":
                            obj0.AvatarType = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                            break;

                        case "Avatar":
                            obj0.Avatar = reader.TokenType == JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                            break;

                        case "AccountGroup":
                            obj0.AccountGroup = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "SyncServerVersion":
                            // The same Int64 rule as in the mail reader applies here.
                            obj0.SyncServerVersion = reader.GetInt64();
                            break;

                        case "EmSyncPayloadFormatVersion":
                            obj0.EmSyncPayloadFormatVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                            break;

                        case "IsModifiedOnClient":
                            obj0.IsModifiedOnClient = reader.GetBoolean();
                            break;

                        case "SyncServerId":
                            obj0.SyncServerId = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        default:
                        {
                            // Unknown properties and their full values are discarded, so JSON
                            // written for a richer configuration type still loads here.
                            reader.Skip();
                            break;
                        }
                    }
                }

                // The input ended before the closing brace of this object.
                throw new JsonException();
            }

            // Reads an AirSyncAccountConfiguration using the same token loop as the other readers.
            // It adds server, binding, credentials-model, folder-path, policy, protocol-version,
            // calendar-address and notification properties ahead of the shared account properties.
            // The reader ends on the object's EndObject on success.
            private static Protocols.AirSync.AirSyncAccountConfiguration Deserialize_RenriVel_Protocols_AirSync_AirSyncAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
            {
                if (reader.TokenType != JsonTokenType.StartObject)
                {
                    throw new JsonException();
                }

                // Defaults for every property not present in the JSON come from this constructor.
                Protocols.AirSync.AirSyncAccountConfiguration obj0 = new Protocols.AirSync.AirSyncAccountConfiguration();

                while (reader.Read())
                {
                    if (reader.TokenType == JsonTokenType.EndObject)
                    {
                        return obj0;
                    }

                    // Any token other than a property name or the closing brace makes the object
                    // invalid.
                    if (reader.TokenType != JsonTokenType.PropertyName)
                    {
                        throw new JsonException();
                    }

                    string propertyName = reader.GetString();

                    if (!reader.Read())
                    {
                        throw new JsonException();
                    }

                    switch (propertyName)
                    {
                        case "Server":
                            // Server and the other string settings that follow accept null, which
                            // is stored as null.
                            obj0.Server = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "BindingConfigurationUID":
                            obj0.BindingConfigurationUID = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "AccountCredentialsModel":
                            // The credentials model is enum-typed and read through ReadEnum with
                            // no null guard.
                            obj0.AccountCredentialsModel = ReadEnum<CredentialsModelTypes>(ref reader);
                            break;

                        case "ContactsPath":
                            obj0.ContactsPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "CalendarPath":
                            obj0.CalendarPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "TasksPath":
                            obj0.TasksPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "PolicyKey":
                            obj0.PolicyKey = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "NegotiatedProtocolVersion":
                            // The negotiated protocol version is kept as a string, not parsed into
                            // a number.
                            obj0.NegotiatedProtocolVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "CalendarUserAddressSet":
                            // Read with the same string-array helper as GrantedScopes in the mail
                            // reader. Null leaves the property null rather than producing an empty
                            // list.
                            obj0.CalendarUserAddressSet = reader.TokenType == JsonTokenType.Null ? null : ReadArray<string>(ref reader, new ReadItem<string>(ReadFrom_System_String), options);
                            break;

                        case "NotificationSettings":
                            // Unlike the other collection readers,
                            // ReadNotificationSettingCollection is not given options, so any
                            // options-dependent behaviour does not reach it.
                            obj0.NotificationSettings = reader.TokenType == JsonTokenType.Null ? null : ReadNotificationSettingCollection(ref reader);
                            break;

                        case "AccountName":
                            obj0.AccountName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "Credentials":
                            // The same nested credentials reader as the other two configuration
                            // types.
                            obj0.Credentials = reader.TokenType == JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                            break;

                        case "Enabled":
                            obj0.Enabled = reader.GetBoolean();
                            break;

                        case "DisabledByRestriction":
                            obj0.DisabledByRestriction = reader.GetBoolean();
                            break;

                        case "Priority":
                            // A plain int, so JSON null or a fractional number throws here.
                            obj0.Priority = reader.GetInt32();
                            break;

                        case "EnableLog":
                            obj0.EnableLog = reader.GetBoolean();
                            break;

                        case "ContactProviderEnabled":
                            obj0.ContactProviderEnabled = reader.GetBoolean();
                            break;

                        case "CreationTime":
                            obj0.CreationTime = reader.GetDateTime();
                            break;

                        case "VersionString":
                            obj0.VersionString = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "AvatarType":
                            obj0.AvatarType = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                            break;

                        case "Avatar":
                            // Base64 decoding applies here too; malformed input throws
                            // FormatException.
                            obj0.Avatar = reader.TokenType == JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                            break;

                        case "AccountGroup":
                            obj0.AccountGroup = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        case "SyncServerVersion":
                            obj0.SyncServerVersion = reader.GetInt64();
                            break;

                        case "EmSyncPayloadFormatVersion":
                            obj0.EmSyncPayloadFormatVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
                            break;

                        case "IsModifiedOnClient":
                            obj0.IsModifiedOnClient = reader.GetBoolean();
                            break;

                        case "SyncServerId":
                            obj0.SyncServerId = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
                            break;

                        default:
                        {
                            // Properties that are not AirSync or shared account properties are
                            // skipped together with their nested content.
                            reader.Skip();
                            break;
                        }
                    }
                }

                // Reached only when the token stream ends inside this object.
                throw new JsonException();
            }
        }
    }
}
