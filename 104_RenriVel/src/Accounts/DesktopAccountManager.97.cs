using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Calendar;
using RenriVel.Common;
using RenriVel.Contact;
using RenriVel.Import;
using RenriVel.IM.Chat;
using RenriVel.Indexer;
using RenriVel.Mail;
using RenriVel.OnlineMeeting;
using RenriVel.QuickActions;
using RenriVel.Schedule.Task;
using RenriVel.Settings.ImportExport;
using RenriVel.Storage.Data;
using RenriVel.Sync;
using RenriVel.Logging;
using Polyfill.Buffers.Secret;

#nullable enable
namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>Json source generation context for serialization of Accounts.</summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.EmSync.EmSyncAccountConfiguration))]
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
    [JsonSerializable(typeof(Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
    [JsonSerializable(typeof(Protocols.RocketChat.RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Slack.SlackAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Teams.TeamsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.WebCal.WebCalAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
