/*
 * Supplies compile-time System.Text.Json metadata for account configuration types across many
 * protocols, and for the unsupported-field types of contacts, events and tasks. These are gathered
 * into one context nested inside DesktopAccountManager. The context is private, so other code can
 * reach it only through what DesktopAccountManager exposes, such as the
 * IAccountJsonSerializerContext interface it implements.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Json;
using RenriVel.Mail.Classification;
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
using RenriVel.Protocols.Matrix;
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

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each JsonSerializable attribute makes the source generator emit a JsonTypeInfo property for
    /// that type on this context, which is why the class body is empty and partial. A type used
    /// with this context must appear here; otherwise the context has no metadata for it. The last
    /// three entries set TypeInfoPropertyName because Contact, Schedule.Event and Schedule.Task
    /// each nest a class with the same simple name, UnsupportedFields. Left to the default naming,
    /// those three generated properties would collide. With the overrides they become, for example,
    /// ContactUnsupportedFields and EventUnsupportedFields.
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
    [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
