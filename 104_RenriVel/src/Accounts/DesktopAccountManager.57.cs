using System.Diagnostics.CodeAnalysis;
using WinApi.Shell;
using RenriVel.Accounts.Mail;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.CodeDom.Compiler;
using RenriVel.Contact;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using IndexOps = RenriVel.Accounts.AccountManagerIndexProviderOperations;
using StorageOps = RenriVel.Accounts.AccountManagerStorageOperations;
using RenriVel.Storage;

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.DravaNor.DravaNorAccountConfiguration))]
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
        [GeneratedCode("System.Text.Json.SourceGeneration", "10.0.15.3008")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
