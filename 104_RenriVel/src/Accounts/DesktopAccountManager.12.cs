/*
 * Reads account configuration objects from JSON. A nested partial serializer context registers the
 * account configuration types with System.Text.Json source generation, and three static readers
 * build ImapAccountConfiguration, MDaemonSettingsAccountConfiguration and
 * JabberAccountConfiguration objects token by token from a Utf8JsonReader. Each reader expects the
 * reader to sit on the object's StartObject, creates a fresh instance, then loops over property
 * names, dispatching on the exact member name and leaving the reader on the last token of each
 * value before the next Read. Scalars are read directly; enums, arrays, dictionaries, time spans,
 * notification settings and credentials go to shared helpers. Element readers for lists are
 * ReadItem delegates stored lazily in ItemReaderCache so they are reused across calls, and unknown
 * properties are skipped.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Channels;

namespace RenriVel.Accounts;
 
public sealed partial class DesktopAccountManager : AccountManager
{
    #region Private nested classes
    /// <summary>
    /// Each JsonSerializable attribute adds one type to this context so System.Text.Json can
    /// produce metadata for it through source generation instead of reflection; every account
    /// configuration type that is read or written through this context must be listed here. The
    /// last three entries set TypeInfoPropertyName because the Contact, Event and Task types all
    /// share the simple name UnsupportedFields, and without distinct names their metadata
    /// properties on the context would clash.
    /// </summary>
    [System.Text.Json.Serialization.JsonSerializable(typeof(IAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.DravaNor.DravaNorAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DataFileAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.ElroRix.ElroRixSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Slack.SlackAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.WebCal.WebCalAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, RenriVel.IAccountJsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        // Metadata for the nested PathMatch type. The IMAP reader below does not use this
        // property; it fetches PathMatch[] metadata through options.GetTypeInfo instead, so the
        // options passed in must be able to resolve that type.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch> PathMatch { get; }
        // Metadata for the nested SilentErrorReportingConfiguration type, which the IMAP reader
        // obtains at run time through options.GetTypeInfo rather than through this property.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration> SilentErrorReportingConfiguration { get; }

        // Metadata for the credentials model enum; the readers below decode this enum through
        // ReadEnum and do not go through this property.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<CredentialsModelTypes> CredentialsModelTypes { get; }
        // Metadata for the IMAP server type enum, decoded in the IMAP reader by ReadEnum.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapServerType> ImapServerType { get; }
        // Metadata for ArchiveFetchResult, the value type of the Jabber ArchiveStatus dictionary;
        // the Jabber reader reads those values through the cached ArchiveStatusReader delegate
        // instead.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Jabber.ArchiveFetchResult> ArchiveFetchResult { get; }
        // Metadata for MailAddress, the element type of the MDaemon Aliases array, whose elements
        // the MDaemon reader reads through the cached AliasesReader delegate.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress> MailAddress { get; }
        // Metadata for the Jabber server type enum, decoded in the Jabber reader by ReadEnum.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Jabber.ServerType> ServerType { get; }
        // Metadata for the TLS mode enum used by the IMAP SSL property; the IMAP reader decodes it
        // with ReadEnum.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<TlsType> TlsType { get; }
        // Metadata for the online status enum used by the Jabber UserStatus property.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.IM.OnlineStatus> OnlineStatus { get; }

        // Metadata for the IMAP configuration type whose property-by-property reader is
        // Deserialize_RenriVel_Protocols_Imap_ImapAccountConfiguration below.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration> ImapAccountConfiguration { get; }

        // Metadata for the MDaemon settings configuration type whose reader is
        // Deserialize_RenriVel_Protocols_MDaemon_MDaemonSettingsAccountConfiguration below.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration> MDaemonSettingsAccountConfiguration { get; }

        // Metadata for the Jabber configuration type whose reader is
        // Deserialize_RenriVel_Protocols_Jabber_JabberAccountConfiguration below.
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Jabber.JabberAccountConfiguration> JabberAccountConfiguration { get; }

        #region Generated methods
        // Builds one ImapAccountConfiguration from the object at the reader's current position and
        // returns with the reader on that object's closing EndObject. It covers the IMAP-specific
        // members first and then the members declared on AccountConfiguration. Properties absent
        // from the JSON keep the values set by the parameterless constructor, and if a name
        // appears twice the later value overwrites the earlier one, because each case simply
        // assigns. Any malformed structure ends in JsonException, while a value of the wrong token
        // type throws from the Utf8JsonReader getter used for it.
        private static RenriVel.Protocols.Imap.ImapAccountConfiguration Deserialize_RenriVel_Protocols_Imap_ImapAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, System.Text.Json.JsonSerializerOptions options)
        {
            // Precondition: the caller has already advanced the reader onto the value's first
            // token. A JSON null, array or scalar in place of the object throws here instead of
            // producing a null configuration.
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // The instance is created before any property is read, so every member not present in
            // the JSON keeps its constructor default; an empty object {} therefore returns a
            // default-initialised configuration.
            RenriVel.Protocols.Imap.ImapAccountConfiguration result = new RenriVel.Protocols.Imap.ImapAccountConfiguration();

            // At the top of each pass the reader is on the token just after the previous value,
            // which must be either the next property name or the closing brace. Read returns false
            // only when the input runs out.
            while (reader.Read())
            {
                // This is the object's own closing brace and not a nested one, because every case
                // below consumes its entire value, including nested arrays and objects, before the
                // loop reads again.
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                // Inside an object only a property name or the closing brace can follow a value,
                // so any other token means the JSON is structurally broken.
                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                // GetString unescapes the name, so an escaped spelling of a member name still
                // matches its case label.
                string? propertyName = reader.GetString();
                // Advances from the property name onto its value; false here means the input ended
                // right after a name, as in {"Host":.
                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                // A switch on a string compares ordinally and case-sensitively, so the JSON keys
                // must match the C# member names exactly: "host" would not match Host and would
                // fall through to the default branch and be skipped.
                switch (propertyName)
                {
                    // GetBoolean accepts only the literal true or false tokens; a JSON null or a
                    // quoted "true" makes it throw InvalidOperationException, so non-nullable bool
                    // members cannot be written as null.
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.UseMailCategories):
                        {
                            bool value = reader.GetBoolean();
                            result.UseMailCategories = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.IncludeInFilteredGlobalFolders):
                        {
                            bool value = reader.GetBoolean();
                            result.IncludeInFilteredGlobalFolders = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.Host):
                        {
                            // Reference-typed strings map a JSON null to null explicitly; any
                            // other non-string token, such as a number, makes GetString throw
                            // InvalidOperationException. An empty string stays an empty string and
                            // is not turned into null.
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.Host = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.Port):
                        {
                            // GetInt32 requires a whole number within int range: 993 is accepted,
                            // while 993.5 or 3000000000 throw FormatException and a JSON null
                            // throws InvalidOperationException.
                            int value = reader.GetInt32();
                            result.Port = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SSL):
                        {
                            // Enum decoding is left to ReadEnum, which receives the reader by
                            // reference so it consumes the value token in place; which token forms
                            // it accepts is decided there.
                            RenriVel.TlsType value = ReadEnum<RenriVel.TlsType>(ref reader);
                            result.SSL = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.BindingConfigurationUID):
                        {
                            // Read with the same null-or-string rule as Host.
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.BindingConfigurationUID = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.AccountCredentialsModel):
                        {
                            // Same ReadEnum path as SSL, for the credentials model enum.
                            RenriVel.Accounts.CredentialsModelTypes value = ReadEnum<RenriVel.Accounts.CredentialsModelTypes>(ref reader);
                            result.AccountCredentialsModel = value;
                            break;
                        }
                    // SentPath, DraftsPath, TrashPath, SpamPath, ArchivePath and AllPath all use
                    // the null-or-string rule, so an explicit null and an omitted key can both
                    // leave the path null, depending on the constructor default.
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SentPath):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.SentPath = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.DraftsPath):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.DraftsPath = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.TrashPath):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.TrashPath = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SpamPath):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.SpamPath = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.ArchivePath):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.ArchivePath = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.AllPath):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.AllPath = value;
                            break;
                        }
                    // Plain bool flags such as this one and the two that follow reject null, as
                    // described for UseMailCategories.
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.AutodetectFolderNames):
                        {
                            bool value = reader.GetBoolean();
                            result.AutodetectFolderNames = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.CreateLocalizedSpecialFolders):
                        {
                            bool value = reader.GetBoolean();
                            result.CreateLocalizedSpecialFolders = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.UseImapOutbox):
                        {
                            bool value = reader.GetBoolean();
                            result.UseImapOutbox = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SharedOwners):
                        {
                            // A JSON null gives a null array; otherwise ReadArray reads the
                            // elements with a ReadItem delegate. The ??= stores that delegate in
                            // ItemReaderCache.SharedOwnersReader on first use, so later reads of
                            // any IMAP configuration reuse the same instance instead of allocating
                            // a new delegate each time.
                            string[]? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : ReadArray<string>(ref reader, AccountJsonSourceGenerationContext.ItemReaderCache.SharedOwnersReader ??= new AccountJsonSourceGenerationContext.ReadItem<string>(AccountJsonSourceGenerationContext.ItemReaderCache.ItemReaders.ReadSharedOwner), options);
                            result.SharedOwners = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.ServerType):
                        {
                            // Same ReadEnum path, for the IMAP server type.
                            RenriVel.Protocols.Imap.ImapServerType value = ReadEnum<RenriVel.Protocols.Imap.ImapServerType>(ref reader);
                            result.ServerType = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.NotificationSettings):
                        {
                            // A null token gives null; otherwise ReadNotificationSettingCollection
                            // reads the value. Unlike the array helpers it receives no options, so
                            // its reading does not depend on the serializer options passed in
                            // here.
                            var value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadNotificationSettingCollection(ref reader);
                            result.NotificationSettings = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.ServerSupportsTags):
                        {
                            bool value = reader.GetBoolean();
                            result.ServerSupportsTags = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.ShowLocalTagsOnly):
                        {
                            bool value = reader.GetBoolean();
                            result.ShowLocalTagsOnly = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.HideTagImportantManualMode):
                        {
                            bool value = reader.GetBoolean();
                            result.HideTagImportantManualMode = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.HideTagImportant):
                        {
                            bool value = reader.GetBoolean();
                            result.HideTagImportant = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReporting):
                        {
                            // Nested object read through the full serializer: the metadata comes
                            // from options.GetTypeInfo, so the options must have a resolver that
                            // knows this type, and the cast requires it to return the typed
                            // JsonTypeInfo for exactly this type. There is no explicit null check
                            // here; a null token is handled by the serializer and this type's
                            // metadata.
                            RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration? value = System.Text.Json.JsonSerializer.Deserialize(ref reader, (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration>)options.GetTypeInfo(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration)));
                            result.SilentErrorReporting = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.LimitedSyncEnabled):
                        {
                            bool value = reader.GetBoolean();
                            result.LimitedSyncEnabled = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.LimitedSyncWindow):
                        {
                            // ReadTimeSpan consumes the value; there is no null branch at this
                            // call, so how a JSON null is treated rests entirely with that helper.
                            System.TimeSpan value = ReadTimeSpan(ref reader);
                            result.LimitedSyncWindow = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.AutodetectDelegatedAccounts):
                        {
                            // The nullable bool keeps three states apart: true, false, and null
                            // for an explicit JSON null, while an omitted key leaves the
                            // constructor's value. For example {"AutodetectDelegatedAccounts":
                            // null} stores null where GetBoolean alone would throw.
                            bool? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (bool?)null : reader.GetBoolean();
                            result.AutodetectDelegatedAccounts = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.AutodetectPublicFolders):
                        {
                            // Same three-state rule as AutodetectDelegatedAccounts.
                            bool? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (bool?)null : reader.GetBoolean();
                            result.AutodetectPublicFolders = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.IgnoredPaths):
                        {
                            // The three PathMatch arrays (IgnoredPaths, DelegatedAccountPaths,
                            // PublicFolderPaths) all resolve PathMatch[] metadata from options at
                            // each occurrence and let the serializer read the whole array,
                            // including its elements and closing bracket.
                            RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]? value = System.Text.Json.JsonSerializer.Deserialize(ref reader, (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[])));
                            result.IgnoredPaths = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.DelegatedAccountPaths):
                        {
                            RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]? value = System.Text.Json.JsonSerializer.Deserialize(ref reader, (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[])));
                            result.DelegatedAccountPaths = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PublicFolderPaths):
                        {
                            RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]? value = System.Text.Json.JsonSerializer.Deserialize(ref reader, (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration.PathMatch[])));
                            result.PublicFolderPaths = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.MaximumMailSendingSize):
                        {
                            // A JSON null gives null, and any whole number in Int64 range is
                            // accepted, so a limit such as 26214400 fits even where int would
                            // overflow beyond 2147483647.
                            long? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (long?)null : reader.GetInt64();
                            result.MaximumMailSendingSize = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.EnablePushNotificationsRemoteLogs):
                        {
                            bool value = reader.GetBoolean();
                            result.EnablePushNotificationsRemoteLogs = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.SyncMessagesRaw):
                        {
                            bool value = reader.GetBoolean();
                            result.SyncMessagesRaw = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.DisableHybridMode):
                        {
                            bool value = reader.GetBoolean();
                            result.DisableHybridMode = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Imap.ImapAccountConfiguration.UseThreadId):
                        {
                            bool value = reader.GetBoolean();
                            result.UseThreadId = value;
                            break;
                        }
                    // From here on the cases cover members declared on AccountConfiguration;
                    // nameof yields only the simple member name, so these keys are the same as for
                    // properties declared on the subclass.
                    case nameof(RenriVel.AccountConfiguration.AccountName):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.AccountName = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.Credentials):
                        {
                            // A JSON null stores null despite the non-nullable declared type,
                            // through default!; any other value is read by
                            // ReadCredentialsConfiguration, which, unlike the enum helpers, also
                            // receives the options.
                            RenriVel.Accounts.AccountCredentialsConfiguration value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : ReadCredentialsConfiguration(ref reader, options);
                            result.Credentials = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.Enabled):
                        {
                            // Same bool rule: a JSON null for Enabled throws instead of disabling
                            // the account.
                            bool value = reader.GetBoolean();
                            result.Enabled = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.DisabledByRestriction):
                        {
                            bool value = reader.GetBoolean();
                            result.DisabledByRestriction = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.Priority):
                        {
                            // Same int rule as Port: whole numbers in int range only, and a null
                            // throws.
                            int value = reader.GetInt32();
                            result.Priority = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.EnableLog):
                        {
                            bool value = reader.GetBoolean();
                            result.EnableLog = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.ContactProviderEnabled):
                        {
                            bool value = reader.GetBoolean();
                            result.ContactProviderEnabled = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.CreationTime):
                        {
                            // GetDateTime requires a JSON string in an ISO 8601 form; a number,
                            // another text format or a null token throws, so a missing timestamp
                            // must be omitted and not written as null.
                            System.DateTime value = reader.GetDateTime();
                            result.CreationTime = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.VersionString):
                        {
                            // Same null-or-string rule as the other string members.
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.VersionString = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.AvatarType):
                        {
                            // A nullable int: a JSON null gives null, and any other value must be
                            // a whole number in int range.
                            int? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (int?)null : reader.GetInt32();
                            result.AvatarType = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.Avatar):
                        {
                            // The image bytes are stored as Base64 text; for example "AQID"
                            // becomes the three bytes 1, 2, 3. Text that is not valid Base64
                            // throws FormatException, and a JSON null stores null.
                            byte[]? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetBytesFromBase64();
                            result.Avatar = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.AccountGroup):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.AccountGroup = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.SyncServerVersion):
                        {
                            // Non-nullable long: a JSON null throws, and values up to the Int64
                            // range are accepted.
                            long value = reader.GetInt64();
                            result.SyncServerVersion = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.DravaNorPayloadFormatVersion):
                        {
                            // Same nullable-int rule as AvatarType.
                            int? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (int?)null : reader.GetInt32();
                            result.DravaNorPayloadFormatVersion = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.IsModifiedOnClient):
                        {
                            // Same bool rule as the other flags.
                            bool value = reader.GetBoolean();
                            result.IsModifiedOnClient = value;
                            break;
                        }
                    case nameof(RenriVel.AccountConfiguration.SyncServerId):
                        {
                            // Same null-or-string rule as the other string members.
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.SyncServerId = value;
                            break;
                        }
                    default:
                        {
                            // Skip moves past the entire value, whether a scalar, array or nested
                            // object, so the loop resumes at the next property name; this lets
                            // JSON with extra or unknown keys load without error. Skip requires
                            // the reader to hold the complete input and throws
                            // InvalidOperationException on a partial buffer.
                            reader.Skip();
                            break;
                        }
                }
            }

            // Reached only when the input ends before the object's closing brace, for example
            // {"Host":"x", so a truncated document is reported as JsonException instead of
            // returning a half-filled configuration.
            throw new System.Text.Json.JsonException();
        }

        // Builds one MDaemonSettingsAccountConfiguration with the same loop, null handling and
        // error rules as the IMAP reader, but over a smaller set of names: ServerRoot,
        // BindingConfigurationUID and Aliases, followed by the members shared with the other
        // configurations. As in the IMAP reader, the reader is left on the object's own EndObject
        // and unknown keys are skipped.
        private static RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration Deserialize_RenriVel_Protocols_MDaemon_MDaemonSettingsAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, System.Text.Json.JsonSerializerOptions options)
        {
            // Same precondition as the IMAP reader: the reader must already be on StartObject, and
            // a null or non-object value throws.
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // Members not present in the JSON keep the constructor defaults.
            RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration result = new RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration();

            // Each pass starts on a property name or on the closing brace; false from Read means
            // the input ran out.
            while (reader.Read())
            {
                // This closing brace belongs to this object because each case consumes its whole
                // value.
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                // Any token other than a property name here means the JSON structure is broken.
                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                // Unescaped name, compared ordinally and case-sensitively in the switch below.
                string? propertyName = reader.GetString();
                // Steps onto the value; false means the input ended right after a name.
                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                // Keys must match the C# member names exactly, and a repeated key lets the last
                // value win.
                switch (propertyName)
                {
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.ServerRoot):
                        {
                            // A JSON null gives null; any other non-string token makes GetString
                            // throw.
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.ServerRoot = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.BindingConfigurationUID):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.BindingConfigurationUID = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.Aliases):
                        {
                            // A JSON null gives a null array; otherwise ReadArray reads each
                            // address with the ReadItem delegate cached in
                            // ItemReaderCache.AliasesReader, created on first use by ??= and
                            // reused afterwards. The element type is nullable, so individual
                            // entries may come back null depending on ReadMailAddress.
                            RenriVel.Mail.MailAddress?[]? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : ReadArray<RenriVel.Mail.MailAddress>(ref reader, AccountJsonSourceGenerationContext.ItemReaderCache.AliasesReader ??= new AccountJsonSourceGenerationContext.ReadItem<RenriVel.Mail.MailAddress>(AccountJsonSourceGenerationContext.ItemReaderCache.ItemReaders.ReadMailAddress), options);
                            result.Aliases = value;
                            break;
                        }
                    // The shared members are named through this type here rather than through
                    // AccountConfiguration, but nameof still yields the same simple names, so the
                    // JSON keys match those read by the IMAP reader.
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.AccountName):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.AccountName = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.Credentials):
                        {
                            // A JSON null stores null through default!; otherwise
                            // ReadCredentialsConfiguration reads the value with the options.
                            RenriVel.Accounts.AccountCredentialsConfiguration value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : ReadCredentialsConfiguration(ref reader, options);
                            result.Credentials = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.Enabled):
                        {
                            // Only the literal true or false is accepted; a null token throws.
                            bool value = reader.GetBoolean();
                            result.Enabled = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.DisabledByRestriction):
                        {
                            bool value = reader.GetBoolean();
                            result.DisabledByRestriction = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.Priority):
                        {
                            int value = reader.GetInt32();
                            result.Priority = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.EnableLog):
                        {
                            bool value = reader.GetBoolean();
                            result.EnableLog = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.ContactProviderEnabled):
                        {
                            bool value = reader.GetBoolean();
                            result.ContactProviderEnabled = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.CreationTime):
                        {
                            // Requires an ISO 8601 string; a number, another format or a null
                            // token throws.
                            System.DateTime value = reader.GetDateTime();
                            result.CreationTime = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.VersionString):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.VersionString = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.AvatarType):
                        {
                            int? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (int?)null : reader.GetInt32();
                            result.AvatarType = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.Avatar):
                        {
                            // Base64 text is decoded to bytes; invalid Base64 throws
                            // FormatException, and a null token stores null.
                            byte[]? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetBytesFromBase64();
                            result.Avatar = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.AccountGroup):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.AccountGroup = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.SyncServerVersion):
                        {
                            // Non-nullable long, so a JSON null throws.
                            long value = reader.GetInt64();
                            result.SyncServerVersion = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.DravaNorPayloadFormatVersion):
                        {
                            int? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (int?)null : reader.GetInt32();
                            result.DravaNorPayloadFormatVersion = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.IsModifiedOnClient):
                        {
                            bool value = reader.GetBoolean();
                            result.IsModifiedOnClient = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration.SyncServerId):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.SyncServerId = value;
                            break;
                        }
                    default:
                        {
                            // Skips unknown keys together with their whole nested value, so the
                            // loop can continue with the next property.
                            reader.Skip();
                            break;
                        }
                }
            }

            // Reached only when the input ends before the closing brace, so a truncated object
            // throws JsonException.
            throw new System.Text.Json.JsonException();
        }

        // Builds one JabberAccountConfiguration with the same loop and error rules as the other
        // two readers. Its specific members include ServerDomain, a plain bool UseSSL in place of
        // the IMAP TlsType enum, the UserStatus enum and text, an IgnoredContacts list, a nullable
        // DisableMessageArchiveManagement flag and an ArchiveStatus dictionary, followed by the
        // shared account members. Absent keys keep constructor defaults, unknown keys are skipped,
        // and the reader ends on the object's EndObject.
        private static RenriVel.Protocols.Jabber.JabberAccountConfiguration Deserialize_RenriVel_Protocols_Jabber_JabberAccountConfiguration(ref System.Text.Json.Utf8JsonReader reader, System.Text.Json.JsonSerializerOptions options)
        {
            // The reader must already be on StartObject; a null or non-object value throws.
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartObject)
            {
                throw new System.Text.Json.JsonException();
            }

            // Members absent from the JSON keep the values set by the constructor.
            RenriVel.Protocols.Jabber.JabberAccountConfiguration result = new RenriVel.Protocols.Jabber.JabberAccountConfiguration();

            // Each pass begins on a property name or on the object's closing brace.
            while (reader.Read())
            {
                // This is the object's own closing brace, since every case consumes its full
                // value.
                if (reader.TokenType == System.Text.Json.JsonTokenType.EndObject)
                {
                    return result;
                }

                // Anything but a property name here means malformed JSON.
                if (reader.TokenType != System.Text.Json.JsonTokenType.PropertyName)
                {
                    throw new System.Text.Json.JsonException();
                }

                string? propertyName = reader.GetString();
                // Moves onto the value; false means the input was cut off after a name.
                if (!reader.Read())
                {
                    throw new System.Text.Json.JsonException();
                }

                // Exact, case-sensitive match on member names; a key that appears twice keeps its
                // last value.
                switch (propertyName)
                {
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.AccountName):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.AccountName = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.Host):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.Host = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.ServerDomain):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.ServerDomain = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.Port):
                        {
                            int value = reader.GetInt32();
                            result.Port = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.UseSSL):
                        {
                            // Unlike the IMAP SSL member, which holds a TlsType enum, this is a
                            // plain bool and rejects null and quoted values.
                            bool value = reader.GetBoolean();
                            result.UseSSL = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.UserStatus):
                        {
                            // Presence status enum, decoded by ReadEnum, which consumes the token
                            // in place.
                            RenriVel.IM.OnlineStatus value = ReadEnum<RenriVel.IM.OnlineStatus>(ref reader);
                            result.UserStatus = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.UserStatusText):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.UserStatusText = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.BindingConfigurationUID):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.BindingConfigurationUID = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.AccountCredentialsModel):
                        {
                            RenriVel.Accounts.CredentialsModelTypes value = ReadEnum<RenriVel.Accounts.CredentialsModelTypes>(ref reader);
                            result.AccountCredentialsModel = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.IgnoredContacts):
                        {
                            // A JSON null gives null; otherwise ReadArray reads the strings with
                            // the delegate cached in ItemReaderCache.IgnoredContactsReader, and
                            // its array result is stored through the IEnumerable<string> declared
                            // type.
                            System.Collections.Generic.IEnumerable<string>? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : ReadArray<string>(ref reader, AccountJsonSourceGenerationContext.ItemReaderCache.IgnoredContactsReader ??= new AccountJsonSourceGenerationContext.ReadItem<string>(AccountJsonSourceGenerationContext.ItemReaderCache.ItemReaders.ReadIgnoredContact), options);
                            result.IgnoredContacts = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.NotificationSettings):
                        {
                            // Same path as the IMAP NotificationSettings: null gives null, and
                            // otherwise the helper reads the value without the options.
                            var value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? null : ReadNotificationSettingCollection(ref reader);
                            result.NotificationSettings = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.ServerType):
                        {
                            RenriVel.Protocols.Jabber.ServerType value = ReadEnum<RenriVel.Protocols.Jabber.ServerType>(ref reader);
                            result.ServerType = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.DisableMessageArchiveManagement):
                        {
                            // A nullable bool keeps an explicit JSON null distinct from false; an
                            // omitted key leaves the constructor's value.
                            bool? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (bool?)null : reader.GetBoolean();
                            result.DisableMessageArchiveManagement = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.ArchiveStatus):
                        {
                            // A JSON null gives a null dictionary; otherwise ReadDictionaryString
                            // reads string-keyed entries, using the ArchiveFetchResult item reader
                            // cached in ItemReaderCache.ArchiveStatusReader for each value. How a
                            // repeated key is handled is decided by that helper.
                            System.Collections.Generic.IDictionary<string, RenriVel.Protocols.Jabber.ArchiveFetchResult>? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : ReadDictionaryString<RenriVel.Protocols.Jabber.ArchiveFetchResult>(ref reader, AccountJsonSourceGenerationContext.ItemReaderCache.ArchiveStatusReader ??= new AccountJsonSourceGenerationContext.ReadItem<RenriVel.Protocols.Jabber.ArchiveFetchResult>(AccountJsonSourceGenerationContext.ItemReaderCache.ItemReaders.ReadArchiveFetchResult), options);
                            result.ArchiveStatus = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.Credentials):
                        {
                            // A JSON null stores null through default!; otherwise
                            // ReadCredentialsConfiguration reads the value with the options.
                            RenriVel.Accounts.AccountCredentialsConfiguration value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : ReadCredentialsConfiguration(ref reader, options);
                            result.Credentials = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.Enabled):
                        {
                            bool value = reader.GetBoolean();
                            result.Enabled = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.DisabledByRestriction):
                        {
                            bool value = reader.GetBoolean();
                            result.DisabledByRestriction = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.Priority):
                        {
                            int value = reader.GetInt32();
                            result.Priority = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.EnableLog):
                        {
                            bool value = reader.GetBoolean();
                            result.EnableLog = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.ContactProviderEnabled):
                        {
                            bool value = reader.GetBoolean();
                            result.ContactProviderEnabled = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.CreationTime):
                        {
                            // Requires an ISO 8601 string; a null token or any other form throws.
                            System.DateTime value = reader.GetDateTime();
                            result.CreationTime = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.VersionString):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.VersionString = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.AvatarType):
                        {
                            int? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (int?)null : reader.GetInt32();
                            result.AvatarType = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.Avatar):
                        {
                            // Base64 text is decoded to bytes; a null token stores null, and
                            // invalid text throws FormatException.
                            byte[]? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetBytesFromBase64();
                            result.Avatar = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.AccountGroup):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.AccountGroup = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.SyncServerVersion):
                        {
                            // Non-nullable long, so a JSON null throws here as well.
                            long value = reader.GetInt64();
                            result.SyncServerVersion = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.DravaNorPayloadFormatVersion):
                        {
                            int? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? (int?)null : reader.GetInt32();
                            result.DravaNorPayloadFormatVersion = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.IsModifiedOnClient):
                        {
                            bool value = reader.GetBoolean();
                            result.IsModifiedOnClient = value;
                            break;
                        }
                    case nameof(RenriVel.Protocols.Jabber.JabberAccountConfiguration.SyncServerId):
                        {
                            string? value = reader.TokenType == System.Text.Json.JsonTokenType.Null ? default! : reader.GetString();
                            result.SyncServerId = value;
                            break;
                        }
                    default:
                        {
                            // Unknown keys are skipped together with their whole nested value,
                            // which needs the complete input to be present in the reader.
                            reader.Skip();
                            break;
                        }
                }
            }

            // Reached only if the input ends before this object's closing brace, so a truncated
            // object throws JsonException.
            throw new System.Text.Json.JsonException();
        }
        #endregion
    }
    #endregion
}
