/*
 * Supplies the desktop account manager with a System.Text.Json source-generated serializer context
 * for account settings. The attributes on the nested class tell the compile-time generator to emit
 * serialization metadata for each account configuration type, for the configuration interface, and
 * for the unsupported-field holders of contacts, events and tasks. The context is exposed through
 * the IAccountJsonSerializerContext interface, so code that takes that interface can serialize
 * these types without reflection. Each type has to be listed here, because the generator only
 * produces metadata for the types named in the attributes.
 */
namespace RenriVel.Accounts;

using RenriVel.Settings;
using RenriVel.Settings.Account;
using RenriVel.Settings.WindowsClient;
using RenriVel.Settings.ImportExport;

using Microsoft.Win32;

using Mail;

using Protocols.AirSync;
using Protocols.Biff8;
using Protocols.CalDav;
using Protocols.EmSync;
using Protocols.Exchange;
using Protocols.Gdata;
using Protocols.IceWarp.Chat;
using Protocols.IceWarp.Settings;
using Protocols.ImageWay;
using Protocols.Imap;
using Protocols.Jabber;
using Protocols.MDaemon;
using Protocols.MSGraph;
using Protocols.OfflineAddressBook;
using Protocols.Pop3;
using Protocols.RocketChat;
using Protocols.Slack;
using Protocols.SmarterMail;
using Protocols.Smtp;
using Protocols.Teams;
using Protocols.WebCal;
using Protocols.WebDav;

using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Windows desktop manager implementation
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// A new account configuration type needs its own attribute here, or this context has no
    /// generated metadata for it. The three UnsupportedFields types share one simple name, so each
    /// gets its own TypeInfoPropertyName. Without that, the generated properties on the context
    /// would collide. The class is partial so the generator can fill in the rest of it, and it has
    /// an empty body because all of its members are generated.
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
    [JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
