using System.Text.Json.Serialization;

#nullable enable

namespace RenriVel.Accounts
{
    /// <summary>
    /// Desktop account manager.
    /// </summary>
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Mail account JSON source generation context.
        /// </summary>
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
        [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
