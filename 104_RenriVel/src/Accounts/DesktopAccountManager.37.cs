/*
 * Gives DesktopAccountManager a private System.Text.Json source-generation context, so that
 * serialization metadata for account data is produced at compile time rather than found by
 * reflection at run time. The using directives bring in the protocol namespaces where the
 * registered configuration types live. The context covers the IAccountConfiguration interface,
 * every protocol-specific configuration type in the list, and three nested UnsupportedFields types
 * for contacts, events and tasks. It also implements IAccountJsonSerializerContext, the form in
 * which it is offered to code that needs the generated metadata.
 */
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
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each attribute makes the generator emit type metadata and a matching property on this
    /// context. A configuration type that is left off this list has no generated metadata, so
    /// serializing it through this context fails at run time. Adding a new account configuration
    /// class therefore means adding a line here. The three UnsupportedFields entries share one
    /// simple type name, so without their TypeInfoPropertyName values the generated property names
    /// would collide and the build would fail.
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
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
