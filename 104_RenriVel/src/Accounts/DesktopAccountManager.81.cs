/*
 * Registers the account configuration types, plus the unsupported-field holders of contacts,
 * events and tasks, with a compile-time System.Text.Json serializer context nested in
 * DesktopAccountManager. The source generator emits serialization metadata for each listed type,
 * so those types can be read and written without runtime reflection. The context also implements
 * IAccountJsonSerializerContext, so it can be passed on through that interface. A configuration
 * type that is not listed here gets no metadata from this context and needs its own attribute
 * before it can be serialized through it.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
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

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each JsonSerializable attribute makes the generator emit a JsonTypeInfo property that is
    /// named after the type by default. The unqualified UnsupportedFields, Event.UnsupportedFields
    /// and Schedule.Task.UnsupportedFields all share one simple name, so the explicit
    /// TypeInfoPropertyName values keep their generated properties from colliding. For example, the
    /// event type is exposed as EventUnsupportedFields. The class body stays empty because the
    /// generator writes the other half of this partial class.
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
    [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
