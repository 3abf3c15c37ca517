/*
 * Declares a System.Text.Json source-generation context nested in the desktop account manager. The
 * context covers the account configuration interface, every concrete configuration type listed for
 * the supported protocols, and three UnsupportedFields types. Serialization metadata for these
 * types is produced at compile time rather than discovered by reflection at run time. The context
 * also implements IAccountJsonSerializerContext, so it can be passed wherever that interface is
 * expected.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Contact;
using RenriVel.Contacts;
using RenriVel.Login;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.EmSync.Contacts;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Schedule;
using RenriVel.Schedule.List;
using RenriVel.Schedule.Notification;
using RenriVel.Settings;
using RenriVel.Settings.Folders;
using RenriVel.Storage;
using RenriVel.Storage.Retention;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Accounts;

/// <summary>
/// Defines an account manager that uses the <see cref="System.Windows.Forms"/> namespace. This class cannot be
/// inherited.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each JsonSerializable attribute makes the source generator emit metadata for one type,
    /// exposed as a property on this context. A configuration type that is missing from this list
    /// has no metadata here, so it cannot be serialized through this context. The three
    /// UnsupportedFields types share a simple name but live in the contact, event and task
    /// namespaces. Their generated properties would collide, so TypeInfoPropertyName gives them
    /// distinct names, such as ContactUnsupportedFields. The class must stay partial, since the
    /// generator supplies the body.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(EmSyncAccountConfiguration))]
    [JsonSerializable(typeof(Mail.MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.AirSync.AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.CalDav.CalDavAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Exchange.ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.ImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Jabber.JabberAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.MSGraph.MSGraphAccountConfiguration))]
    [JsonSerializable(typeof(OabAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
    [JsonSerializable(typeof(Protocols.RocketChat.RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Slack.SlackAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Teams.TeamsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.WebCal.WebCalAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
