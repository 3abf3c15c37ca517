/*
 * Turns JSON objects into five account configuration types by walking a Utf8JsonReader token by
 * token. Each deserializer starts on the object's StartObject, creates a default instance and
 * reads property-name/value pairs. It assigns the names it knows, skips the others and returns at
 * the object's EndObject. Malformed structure or truncated input raises JsonException. Nested
 * values are read by the shared helpers ReadCredentialsConfiguration, ReadArray, ReadEnum and
 * ReadNotificationSettingCollection, which take the same reader by ref, so every read advances one
 * shared position. The typed JsonTypeInfo properties sit beside these methods on the same context
 * class.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Get-only metadata property; with no setter it can be assigned only during construction.
        /// CredentialsModelTypes is also the enum type that the chat deserializer reads through
        /// ReadEnum.
        /// </summary>
        public JsonTypeInfo<CredentialsModelTypes> CredentialsModelTypes { get; }

        /// <summary>
        /// OnlineStatus is the second enum read through ReadEnum, for the chat account's
        /// UserStatus.
        /// </summary>
        public JsonTypeInfo<RenriVel.IM.OnlineStatus> OnlineStatus { get; }

        /// <summary>
        /// MailAddress is the item type of the Gdata settings Aliases array. Those items are read
        /// through JsonSerializer.Deserialize with the passed options, not through this property
        /// directly.
        /// </summary>
        public JsonTypeInfo<RenriVel.Mail.MailAddress> MailAddress { get; }

        /// <summary>
        /// These configuration properties carry the same types that the static Deserialize_*
        /// methods below build by hand.
        /// </summary>
        public JsonTypeInfo<GdataCalendarAccountConfiguration> GdataCalendarAccountConfiguration { get; }

        public JsonTypeInfo<GdataContactsAccountConfiguration> GdataContactsAccountConfiguration { get; }

        public JsonTypeInfo<GdataSettingsAccountConfiguration> GdataSettingsAccountConfiguration { get; }

        public JsonTypeInfo<IceWarpChatAccountConfiguration> IceWarpChatAccountConfiguration { get; }

        public JsonTypeInfo<IceWarpSettingsAccountConfiguration> IceWarpSettingsAccountConfiguration { get; }

        /// <summary>
        /// Precondition: the reader is on the object's StartObject. On return the reader rests on
        /// that object's EndObject, so a caller's next Read moves past the whole object.
        /// </summary>
        private static GdataCalendarAccountConfiguration Deserialize_RenriVel_Protocols_Gdata_GdataCalendarAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, JsonSerializerOptions options)
        {
            // A null token or a scalar here is rejected at once, so callers that allow a null
            // configuration must check for JsonTokenType.Null before calling.
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // Starts from the parameterless constructor, so any property missing from the JSON
            // keeps whatever default that constructor gives it.
            var result = new GdataCalendarAccountConfiguration();

            // Each pass handles one name/value pair. If Read returns false, the input ended before
            // the closing brace and control falls to the throw at the end.
            while (reader.Read())
            {
                // The first EndObject seen at this level belongs to this object. Each case leaves
                // the reader on the last token of its value: the scalar itself, or the end token
                // that a helper or Skip stops on.
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                // Only a property name may follow a completed value inside an object; any other
                // token means the reader is out of step.
                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                // GetString returns the unescaped name. Matching in the switch is ordinal and
                // case-sensitive, so "enabled" would not match "Enabled" and would be skipped as
                // unknown.
                string? propertyName = reader.GetString();

                // Moves onto the value token. False here means the input stopped between a name
                // and its value.
                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                // If a name appears twice, both cases run and the later value overwrites the
                // earlier one.
                switch (propertyName)
                {
                    case "DefaultCalendarId":
                        // A JSON null becomes a null string. Any other non-string token makes
                        // GetString throw InvalidOperationException rather than JsonException.
                        result.DefaultCalendarId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "DefaultTasksId":
                        result.DefaultTasksId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "DisableHTMLSupportForEvents":
                        // Boolean properties have no null branch: GetBoolean accepts only true or
                        // false, so null, "true" or 1 make it throw InvalidOperationException.
                        result.DisableHTMLSupportForEvents = reader.GetBoolean();
                        break;

                    case "OnlineMeetingEnabled":
                        result.OnlineMeetingEnabled = reader.GetBoolean();
                        break;

                    case "BindingConfigurationUID":
                        result.BindingConfigurationUID = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AccountName":
                        result.AccountName = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "Credentials":
                        // Credentials is read by a shared helper, which must stop on the last
                        // token of the credentials value so the loop's next Read lands on the
                        // following property name.
                        result.Credentials = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                        break;

                    case "Enabled":
                        result.Enabled = reader.GetBoolean();
                        break;

                    case "DisabledByRestriction":
                        result.DisabledByRestriction = reader.GetBoolean();
                        break;

                    case "Priority":
                        // GetInt32 throws FormatException for numbers outside Int32 or with a
                        // fraction. For example, 3000000000 and 1.5 both fail, while 7 is stored
                        // as 7.
                        result.Priority = reader.GetInt32();
                        break;

                    case "EnableLog":
                        result.EnableLog = reader.GetBoolean();
                        break;

                    case "ContactProviderEnabled":
                        result.ContactProviderEnabled = reader.GetBoolean();
                        break;

                    case "CreationTime":
                        // GetDateTime needs a JSON string in ISO 8601 form; other strings throw
                        // FormatException, and non-string tokens throw InvalidOperationException.
                        result.CreationTime = reader.GetDateTime();
                        break;

                    case "VersionString":
                        result.VersionString = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AvatarType":
                        // A nullable int: a JSON null stores null, a number is read as Int32 with
                        // the same range rules as Priority.
                        result.AvatarType = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "Avatar":
                        // The value is base64 text decoded to bytes. For example, "AQID" yields
                        // the three bytes 1, 2, 3. Invalid base64 throws FormatException.
                        result.Avatar = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                        break;

                    case "AccountGroup":
                        result.AccountGroup = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "SyncServerVersion":
                        // Unlike the nullable number fields, SyncServerVersion has no null branch,
                        // so JSON null fails here. Numbers must fit in Int64.
                        result.SyncServerVersion = reader.GetInt64();
                        break;

                    case "EmSyncPayloadFormatVersion":
                        // EmSyncPayloadFormatVersion follows the AvatarType pattern: null stays
                        // null, otherwise an Int32.
                        result.EmSyncPayloadFormatVersion = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "IsModifiedOnClient":
                        result.IsModifiedOnClient = reader.GetBoolean();
                        break;

                    case "SyncServerId":
                        result.SyncServerId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    default:
                        // For an unknown name, Skip moves from a StartObject or StartArray to its
                        // matching end token and leaves a scalar where it is. Unknown properties
                        // of any shape are therefore ignored without losing sync.
                        reader.Skip();
                        break;
                }
            }

            // Reached only when the input runs out before this object's EndObject.
            throw new System.Text.Json.JsonException();
        }

        /// <summary>
        /// Same parse loop and contract as the calendar deserializer. Only the leading,
        /// type-specific case differs: DefaultContactsId in place of the calendar and task fields.
        /// </summary>
        private static GdataContactsAccountConfiguration Deserialize_RenriVel_Protocols_Gdata_GdataContactsAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, JsonSerializerOptions options)
        {
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // Absent properties keep the constructor's defaults, as in every deserializer here.
            var result = new GdataContactsAccountConfiguration();

            // Read returning false means truncated input and leads to the final throw.
            while (reader.Read())
            {
                // Because each case consumes its whole value, this EndObject closes the contacts
                // object itself.
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                // Names are matched case-sensitively by the switch below; unmatched names go to
                // Skip.
                string? propertyName = reader.GetString();

                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                switch (propertyName)
                {
                    case "DefaultContactsId":
                        // DefaultContactsId allows JSON null; any other non-string token throws
                        // from GetString.
                        result.DefaultContactsId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "BindingConfigurationUID":
                        result.BindingConfigurationUID = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AccountName":
                        result.AccountName = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "Credentials":
                        // As in the other types, the credentials value is handed to the shared
                        // helper with the same options.
                        result.Credentials = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                        break;

                    case "Enabled":
                        result.Enabled = reader.GetBoolean();
                        break;

                    case "DisabledByRestriction":
                        result.DisabledByRestriction = reader.GetBoolean();
                        break;

                    case "Priority":
                        // Priority, like every non-nullable number here, rejects JSON null and
                        // out-of-range values.
                        result.Priority = reader.GetInt32();
                        break;

                    case "EnableLog":
                        result.EnableLog = reader.GetBoolean();
                        break;

                    case "ContactProviderEnabled":
                        result.ContactProviderEnabled = reader.GetBoolean();
                        break;

                    case "CreationTime":
                        result.CreationTime = reader.GetDateTime();
                        break;

                    case "VersionString":
                        result.VersionString = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AvatarType":
                        result.AvatarType = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "Avatar":
                        // Base64 text is decoded to bytes; null leaves Avatar null.
                        result.Avatar = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                        break;

                    case "AccountGroup":
                        result.AccountGroup = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "SyncServerVersion":
                        result.SyncServerVersion = reader.GetInt64();
                        break;

                    case "EmSyncPayloadFormatVersion":
                        result.EmSyncPayloadFormatVersion = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "IsModifiedOnClient":
                        result.IsModifiedOnClient = reader.GetBoolean();
                        break;

                    case "SyncServerId":
                        result.SyncServerId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    default:
                        // Unknown properties, even nested objects or arrays, are stepped over
                        // whole.
                        reader.Skip();
                        break;
                }
            }

            // Only hit when the input ends inside the object.
            throw new System.Text.Json.JsonException();
        }

        /// <summary>
        /// Same loop as the other deserializers, with two settings-specific cases ahead of the
        /// shared account properties: Aliases and ShowRandomColorForLabelsWithoutColor.
        /// </summary>
        private static GdataSettingsAccountConfiguration Deserialize_RenriVel_Protocols_Gdata_GdataSettingsAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, JsonSerializerOptions options)
        {
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // Properties not present in the JSON keep the constructor's values.
            var result = new GdataSettingsAccountConfiguration();

            // False from Read means the object was cut off; control falls to the final throw.
            while (reader.Read())
            {
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                // Names are compared case-sensitively against the switch labels.
                string? propertyName = reader.GetString();

                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                switch (propertyName)
                {
                    case "Aliases":
                        // A non-null value is handed to ReadArray, which calls the static lambda
                        // once per element. Each element goes through JsonSerializer.Deserialize
                        // with the same options. The lambda is static and captures nothing; the !
                        // only silences the nullable warning and adds no check.
                        result.Aliases = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadArray<RenriVel.Mail.MailAddress>(ref reader, static (ref System.Text.Json.Utf8JsonReader itemReader, JsonSerializerOptions itemOptions) => JsonSerializer.Deserialize<RenriVel.Mail.MailAddress>(ref itemReader, itemOptions)!, options);
                        break;

                    case "ShowRandomColorForLabelsWithoutColor":
                        // GetBoolean accepts only the literals true and false.
                        result.ShowRandomColorForLabelsWithoutColor = reader.GetBoolean();
                        break;

                    case "BindingConfigurationUID":
                        result.BindingConfigurationUID = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AccountName":
                        result.AccountName = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "Credentials":
                        // Credentials parsing is shared with every other configuration type
                        // through the same helper.
                        result.Credentials = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                        break;

                    case "Enabled":
                        result.Enabled = reader.GetBoolean();
                        break;

                    case "DisabledByRestriction":
                        result.DisabledByRestriction = reader.GetBoolean();
                        break;

                    case "Priority":
                        result.Priority = reader.GetInt32();
                        break;

                    case "EnableLog":
                        result.EnableLog = reader.GetBoolean();
                        break;

                    case "ContactProviderEnabled":
                        result.ContactProviderEnabled = reader.GetBoolean();
                        break;

                    case "CreationTime":
                        // Needs an ISO 8601 string, as in the other types.
                        result.CreationTime = reader.GetDateTime();
                        break;

                    case "VersionString":
                        result.VersionString = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AvatarType":
                        result.AvatarType = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "Avatar":
                        result.Avatar = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                        break;

                    case "AccountGroup":
                        result.AccountGroup = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "SyncServerVersion":
                        // Non-nullable Int64: JSON null throws here.
                        result.SyncServerVersion = reader.GetInt64();
                        break;

                    case "EmSyncPayloadFormatVersion":
                        result.EmSyncPayloadFormatVersion = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "IsModifiedOnClient":
                        result.IsModifiedOnClient = reader.GetBoolean();
                        break;

                    case "SyncServerId":
                        result.SyncServerId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    default:
                        // Skipping keeps the reader aligned after a name this type does not know.
                        reader.Skip();
                        break;
                }
            }

            // Input ended before the closing EndObject.
            throw new System.Text.Json.JsonException();
        }

        /// <summary>
        /// Same parse contract as the Gdata deserializers, with Server and LicenseKey as the
        /// type-specific string fields.
        /// </summary>
        private static IceWarpSettingsAccountConfiguration Deserialize_RenriVel_Protocols_IceWarp_Settings_IceWarpSettingsAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, JsonSerializerOptions options)
        {
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // Absent properties keep the defaults set by the parameterless constructor.
            var result = new IceWarpSettingsAccountConfiguration();

            // Running out of tokens ends the loop and leads to the final throw.
            while (reader.Read())
            {
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                // Case-sensitive name matching; any other spelling falls to Skip.
                string? propertyName = reader.GetString();

                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                switch (propertyName)
                {
                    case "BindingConfigurationUID":
                        result.BindingConfigurationUID = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "Server":
                        // Server and LicenseKey are nullable strings: JSON null stores null, a
                        // number or bool makes GetString throw.
                        result.Server = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "LicenseKey":
                        result.LicenseKey = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AccountName":
                        result.AccountName = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "Credentials":
                        // Credentials follows the shared helper path used by all five types.
                        result.Credentials = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                        break;

                    case "Enabled":
                        result.Enabled = reader.GetBoolean();
                        break;

                    case "DisabledByRestriction":
                        result.DisabledByRestriction = reader.GetBoolean();
                        break;

                    case "Priority":
                        result.Priority = reader.GetInt32();
                        break;

                    case "EnableLog":
                        result.EnableLog = reader.GetBoolean();
                        break;

                    case "ContactProviderEnabled":
                        result.ContactProviderEnabled = reader.GetBoolean();
                        break;

                    case "CreationTime":
                        // ISO 8601 string required; otherwise GetDateTime throws.
                        result.CreationTime = reader.GetDateTime();
                        break;

                    case "VersionString":
                        result.VersionString = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AvatarType":
                        result.AvatarType = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "Avatar":
                        result.Avatar = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                        break;

                    case "AccountGroup":
                        result.AccountGroup = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "SyncServerVersion":
                        // Must be a number that fits in Int64; null is not accepted.
                        result.SyncServerVersion = reader.GetInt64();
                        break;

                    case "EmSyncPayloadFormatVersion":
                        result.EmSyncPayloadFormatVersion = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "IsModifiedOnClient":
                        result.IsModifiedOnClient = reader.GetBoolean();
                        break;

                    case "SyncServerId":
                        result.SyncServerId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    default:
                        // Unknown values, of any shape, are consumed whole so the loop stays
                        // aligned.
                        reader.Skip();
                        break;
                }
            }

            // Thrown only for input that ends inside the object.
            throw new System.Text.Json.JsonException();
        }

        /// <summary>
        /// Same loop as the other deserializers, with the most type-specific cases: two flags,
        /// server and user strings, two enums, an ignored-contacts list and notification settings.
        /// </summary>
        private static IceWarpChatAccountConfiguration Deserialize_RenriVel_Protocols_IceWarp_Chat_IceWarpChatAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, JsonSerializerOptions options)
        {
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // Missing properties keep the constructor's defaults, so the two flags below may
            // differ independently.
            var result = new IceWarpChatAccountConfiguration();

            // Truncated input exits this loop and reaches the final throw.
            while (reader.Read())
            {
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                // Names are matched case-sensitively; others are skipped below.
                string? propertyName = reader.GetString();

                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                switch (propertyName)
                {
                    case "SupportsDirectMessages":
                        // SupportsDirectMessages and SupportsDirectMessagesValueSet are read on
                        // their own, and this method sets neither from the other.
                        result.SupportsDirectMessages = reader.GetBoolean();
                        break;

                    case "SupportsDirectMessagesValueSet":
                        result.SupportsDirectMessagesValueSet = reader.GetBoolean();
                        break;

                    case "Server":
                        result.Server = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "UserId":
                        result.UserId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AvatarHash":
                        result.AvatarHash = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "BindingConfigurationUID":
                        result.BindingConfigurationUID = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AccountCredentialsModel":
                        // ReadEnum is called with no null check and without options, so the helper
                        // alone decides what tokens it accepts for CredentialsModelTypes.
                        result.AccountCredentialsModel = ReadEnum<CredentialsModelTypes>(ref reader);
                        break;

                    case "UserStatus":
                        // UserStatus uses the same enum helper, for OnlineStatus.
                        result.UserStatus = ReadEnum<RenriVel.IM.OnlineStatus>(ref reader);
                        break;

                    case "UserStatusText":
                        result.UserStatusText = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "IgnoredContacts":
                        // Each array element is read with GetString, which returns null for a JSON
                        // null element; the ! does not stop that. The array result is cast to
                        // IEnumerable<string> to fit the property type.
                        result.IgnoredContacts = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : (global::System.Collections.Generic.IEnumerable<global::System.String>)ReadArray<string>(ref reader, static (ref System.Text.Json.Utf8JsonReader itemReader, JsonSerializerOptions itemOptions) => itemReader.GetString()!, options);
                        break;

                    case "NotificationSettings":
                        // Notification settings use their own helper, which is given only the
                        // reader and not the options.
                        result.NotificationSettings = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadNotificationSettingCollection(ref reader);
                        break;

                    case "AccountName":
                        result.AccountName = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "Credentials":
                        // Credentials, like the other shared properties below, is read exactly as
                        // in the other four types.
                        result.Credentials = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
                        break;

                    case "Enabled":
                        result.Enabled = reader.GetBoolean();
                        break;

                    case "DisabledByRestriction":
                        result.DisabledByRestriction = reader.GetBoolean();
                        break;

                    case "Priority":
                        result.Priority = reader.GetInt32();
                        break;

                    case "EnableLog":
                        result.EnableLog = reader.GetBoolean();
                        break;

                    case "ContactProviderEnabled":
                        result.ContactProviderEnabled = reader.GetBoolean();
                        break;

                    case "CreationTime":
                        // GetDateTime requires an ISO 8601 string.
                        result.CreationTime = reader.GetDateTime();
                        break;

                    case "VersionString":
                        result.VersionString = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "AvatarType":
                        result.AvatarType = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "Avatar":
                        result.Avatar = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetBytesFromBase64();
                        break;

                    case "AccountGroup":
                        result.AccountGroup = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    case "SyncServerVersion":
                        // Int64 with no null branch, as in the other types.
                        result.SyncServerVersion = reader.GetInt64();
                        break;

                    case "EmSyncPayloadFormatVersion":
                        result.EmSyncPayloadFormatVersion = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetInt32();
                        break;

                    case "IsModifiedOnClient":
                        result.IsModifiedOnClient = reader.GetBoolean();
                        break;

                    case "SyncServerId":
                        result.SyncServerId = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : reader.GetString();
                        break;

                    default:
                        // Unknown names are skipped with their whole value.
                        reader.Skip();
                        break;
                }
            }

            // Reached only if the input ends before this object's EndObject.
            throw new System.Text.Json.JsonException();
        }
    }
}
