/*
 * Part of the account manager's JSON serializer context for account configurations, covering two
 * account types. SmarterMailSettingsAccountConfigurationSerializeHandler writes a SmarterMail
 * settings configuration straight to a Utf8JsonWriter. It writes the type's own members, then the
 * members it reads through the AccountConfiguration base class, and hands nested values to sibling
 * handlers or to the context's type-info properties. The SmtpAccountConfiguration property
 * resolves SMTP metadata through Options on first use and keeps it in a backing field.
 * Create_SmtpAccountConfiguration builds that metadata, using a runtime custom converter when the
 * options supply one.
 */
#nullable disable

using RenriVel.Accounts.Mail;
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
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;

namespace RenriVel.Accounts
{
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    /// <summary> Manages the user's mail accounts. </summary>
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary> Allows implementations to map types to a serializer context. </summary>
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
        [JsonSerializable(typeof(global::RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(global::RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(global::RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
        {
            // Writes one JSON object whose property order is fixed by the order of the statements
            // below, so reordering them changes the output text. It produces no type discriminator
            // of its own; the first property is AccountType.
            private void SmarterMailSettingsAccountConfigurationSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration value)
            {
                // A null configuration becomes a JSON null literal rather than an empty object,
                // and the method returns before any start-object token is written.
                if (value is null)
                {
                    writer.WriteNullValue();
                    return;
                }

                // Every WriteStartObject needs the matching WriteEndObject at the end, or the
                // writer is left with an unclosed object.
                writer.WriteStartObject();

                // AccountType goes through JsonSerializer with the context's own AccountType type
                // info, so its JSON form follows that metadata rather than a direct number or
                // string write here.
                writer.WritePropertyName(PropName_AccountType);
                JsonSerializer.Serialize(writer, ((global::RenriVel.Accounts.AccountConfiguration)value).AccountType, this.AccountType);

                // Members read through the AccountConfiguration cast are the base-class values,
                // while ServerRoot, BindingConfigurationUID and Aliases are read from the
                // SmarterMail settings type itself.
                writer.WriteString(PropName_ProtocolName, ((global::RenriVel.Accounts.AccountConfiguration)value).ProtocolName);
                writer.WriteString(PropName_ServerRoot, value.ServerRoot);
                writer.WriteString(PropName_BindingConfigurationUID, value.BindingConfigurationUID);
                // The property name is written first and the array handler then writes the value,
                // so that handler must emit exactly one JSON value.
                writer.WritePropertyName(PropName_Aliases);
                MailAddressArraySerializeHandler(writer, value.Aliases);
                writer.WriteString(PropName_AccountName, ((global::RenriVel.Accounts.AccountConfiguration)value).AccountName);
                // Credentials are delegated to the credentials handler in the same name-then-value
                // pattern, keeping their layout in one place for all account types that use it.
                writer.WritePropertyName(PropName_Credentials);
                CredentialsConfigurationSerializeHandler(writer, ((global::RenriVel.Accounts.AccountConfiguration)value).Credentials);
                writer.WriteBoolean(PropName_Enabled, ((global::RenriVel.Accounts.AccountConfiguration)value).Enabled);
                writer.WriteBoolean(PropName_DisabledByRestriction, ((global::RenriVel.Accounts.AccountConfiguration)value).DisabledByRestriction);
                writer.WriteNumber(PropName_Priority, ((global::RenriVel.Accounts.AccountConfiguration)value).Priority);
                writer.WriteBoolean(PropName_EnableLog, ((global::RenriVel.Accounts.AccountConfiguration)value).EnableLog);
                writer.WriteBoolean(PropName_ContactProviderEnabled, ((global::RenriVel.Accounts.AccountConfiguration)value).ContactProviderEnabled);
                writer.WriteString(PropName_CreationTime, ((global::RenriVel.Accounts.AccountConfiguration)value).CreationTime);
                writer.WriteString(PropName_VersionString, ((global::RenriVel.Accounts.AccountConfiguration)value).VersionString);
                // AvatarType is serialized with the NullableInt32 type info, so an absent value is
                // written as null and a present one as a plain number, for example 2.
                writer.WritePropertyName(PropName_AvatarType);
                JsonSerializer.Serialize(writer, ((global::RenriVel.Accounts.AccountConfiguration)value).AvatarType, NullableInt32);

                // The avatar bytes are stored as a Base64 string, which keeps binary image data
                // valid inside the JSON text.
                writer.WriteBase64String(PropName_Avatar, ((global::RenriVel.Accounts.AccountConfiguration)value).Avatar);
                writer.WriteString(PropName_AccountGroup, ((global::RenriVel.Accounts.AccountConfiguration)value).AccountGroup);
                writer.WriteNumber(PropName_SyncServerVersion, ((global::RenriVel.Accounts.AccountConfiguration)value).SyncServerVersion);
                // EmSyncPayloadFormatVersion uses the same NullableInt32 metadata as AvatarType,
                // so a missing version is written as null rather than zero.
                writer.WritePropertyName(PropName_EmSyncPayloadFormatVersion);
                JsonSerializer.Serialize(writer, ((global::RenriVel.Accounts.AccountConfiguration)value).EmSyncPayloadFormatVersion, NullableInt32);

                writer.WriteBoolean(PropName_IsModifiedOnClient, ((global::RenriVel.Accounts.AccountConfiguration)value).IsModifiedOnClient);
                writer.WriteString(PropName_SyncServerId, ((global::RenriVel.Accounts.AccountConfiguration)value).SyncServerId);

                // Closes the object opened above, after the last base-class property,
                // SyncServerId.
                writer.WriteEndObject();
            }

            // On first access this asks Options for the SMTP type info and stores it in the
            // backing field. Later reads return the stored instance without going back to Options.
            public JsonTypeInfo<RenriVel.Protocols.Smtp.SmtpAccountConfiguration> SmtpAccountConfiguration => this._SmtpAccountConfiguration ?? (this._SmtpAccountConfiguration = (JsonTypeInfo<RenriVel.Protocols.Smtp.SmtpAccountConfiguration>)Options.GetTypeInfo(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration)));

            // Builds the metadata the options use to read and write SmtpAccountConfiguration.
            private JsonTypeInfo<RenriVel.Protocols.Smtp.SmtpAccountConfiguration> Create_SmtpAccountConfiguration(JsonSerializerOptions options)
            {
                // If the options carry a custom converter for this type, the converter-based type
                // info is used and the object metadata below is skipped.
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Protocols.Smtp.SmtpAccountConfiguration>(options, out JsonTypeInfo<RenriVel.Protocols.Smtp.SmtpAccountConfiguration> jsonTypeInfo))
                {
                    // Objects are created with the parameterless constructor, and property
                    // metadata is built only when first needed through
                    // SmtpAccountConfigurationPropInit. The constructor attribute provider looks
                    // up the public or non-public parameterless instance constructor by
                    // reflection. SerializeHandler gives a direct write path alongside the
                    // per-property metadata.
                    JsonObjectInfoValues<RenriVel.Protocols.Smtp.SmtpAccountConfiguration> objectInfo = new JsonObjectInfoValues<RenriVel.Protocols.Smtp.SmtpAccountConfiguration>
                    {
                        ObjectCreator = () => new RenriVel.Protocols.Smtp.SmtpAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = (_) => SmtpAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = () => typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                        SerializeHandler = SmtpAccountConfigurationSerializeHandler
                    };
                    // Turns the collected values into a JsonTypeInfo bound to these options.
                    jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<RenriVel.Protocols.Smtp.SmtpAccountConfiguration>(options, objectInfo);
                    // A null NumberHandling sets no number rule for this type itself, so it
                    // follows whatever the options specify.
                    jsonTypeInfo.NumberHandling = null;
                }

                // Runs in both branches, so the converter-based type info and the built type info
                // are both marked as produced by this context.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
}
