/*
 * Adds to DesktopAccountManager a nested System.Text.Json serializer context whose metadata is
 * produced at build time by the library's source generator. It does this through a list of
 * attributes, one per type. The types cover account configuration records for the mail, calendar,
 * contact, chat and settings protocols, plus three records named UnsupportedFields for contacts,
 * events and tasks. The context also implements IAccountJsonSerializerContext, so code that takes
 * that interface can be handed this generated context.
 */
using RenriVel.Accounts.Exchange.Settings;
using RenriVel.Accounts.Imap.Settings;
using RenriVel.Accounts.Jabber.Settings;
using RenriVel.Accounts.Local.Settings;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Pop3.Settings;
using RenriVel.Collections;
using RenriVel.Protocols.Matrix.Notifications;
using RenriVel.Protocols.Slack;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using System.Runtime.Versioning;
using System.Text.Json.Serialization;
using WinApi.Com;
using WinApi.User32;
using WinApi.Utils;
using Event = RenriVel.Schedule.Event.Event;
using Task = RenriVel.Schedule.Task.Task;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each attribute makes the generator emit a JsonTypeInfo property named after the listed type,
    /// and a type left off this list has no generated metadata in this context. The class must stay
    /// partial because the generator supplies the rest of its body. The three UnsupportedFields
    /// types share a simple name, so each gets a distinct TypeInfoPropertyName
    /// (ContactUnsupportedFields, EventUnsupportedFields, TaskUnsupportedFields). Without those
    /// names the generated properties would collide.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.EmSync.EmSyncAccountConfiguration))]
    [JsonSerializable(typeof(MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.SlackAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.WebCal.WebCalAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
