/*
 * Gives the desktop account manager a System.Text.Json serializer context whose type metadata is
 * generated at compile time rather than found by reflection at run time. The context covers the
 * account configuration types listed below, plus the unsupported-field holders of contacts, events
 * and tasks. It also implements IAccountJsonSerializerContext, so it can be handed to code that is
 * written against that interface.
 */
using System.Threading.Tasks;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.IO.Compression;
using RenriVel.Common.UI;
using RenriVel.Protocols;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.WebCal;
using RenriVel.Protocols.Exchange;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Matrix;

namespace RenriVel.Accounts;

/// <summary>
/// Provides the account manager on the desktop platform.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each JsonSerializable attribute makes the source generator emit a metadata property on this
    /// context, and a type left off the list gets no generated metadata here, so a new account
    /// configuration type needs its own line. Contact, Schedule.Event and Schedule.Task each nest a
    /// type named UnsupportedFields, and generated property names come from the simple type name.
    /// The TypeInfoPropertyName values keep the three from clashing. The body stays empty because
    /// the generator supplies the members, which is why the class must be partial.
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
    [JsonSerializable(typeof(SlackAccountConfiguration))]
    [JsonSerializable(typeof(RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(TeamsAccountConfiguration))]
    [JsonSerializable(typeof(SmtpAccountConfiguration))]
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
