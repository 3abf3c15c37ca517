/*
 * Declares a compile-time System.Text.Json source-generation context nested inside the partial
 * DesktopAccountManager and limited to that class. The context lists the account configuration
 * interface, the concrete configuration types for each protocol namespace imported above, and
 * three nested UnsupportedFields types. From these attributes the source generator emits
 * serialization metadata, so these types can be read and written without runtime reflection. The
 * context also implements IAccountJsonSerializerContext, so code typed against that interface can
 * receive it.
 */
using System.Text.Json.Serialization;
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
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Accounts.Mail;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// The context holds generated metadata only for the types listed here and for types reachable
    /// from their members. A new configuration class must get its own attribute line here, or this
    /// context has no metadata for it. The last three entries set TypeInfoPropertyName because
    /// Contact, Schedule.Event and Schedule.Task each nest a type called UnsupportedFields. Without
    /// distinct names, the generator would try to emit three properties with the same name and fail
    /// to build.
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
