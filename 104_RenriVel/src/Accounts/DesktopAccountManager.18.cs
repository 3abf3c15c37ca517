/*
 * Declares, nested in the account manager, a System.Text.Json source-generated serializer context.
 * It covers the account configuration interface, one concrete configuration class for each account
 * kind listed, and the unsupported-field holders of contacts, events and tasks. At build time the
 * JSON source generator reads the JsonSerializable attributes and emits type metadata and
 * serialization code into this partial class, so these types can be read and written without
 * reflection-based discovery. Because the context also implements IAccountJsonSerializerContext,
 * code written against that interface can be given this context.
 */
using System.Text.Json.Serialization;
using RenriVel;
using RenriVel.Accounts;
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

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Each listed type gets generated metadata, exposed as a property named after the type. A
        /// configuration type missing from this list has no metadata in this context, so a new
        /// configuration class needs its own attribute here before this context can serialize it.
        /// The three UnsupportedFields types share one simple name, so TypeInfoPropertyName gives
        /// them distinct property names (ContactUnsupportedFields, EventUnsupportedFields and
        /// TaskUnsupportedFields) and the generated members do not collide.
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

        [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
    }
}
