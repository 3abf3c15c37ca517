/*
 * Gives the account manager a compile-time System.Text.Json serializer context, so account
 * configurations and unsupported-field records can be serialized with generated metadata. The
 * context is a private nested partial class. The JSON source generator fills in its body from the
 * JsonSerializable attributes. It also implements IAccountJsonSerializerContext, so code that
 * depends on that interface can be handed this generated context.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Contact;

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager
    {
        /// <summary>
        /// The generator emits type metadata only for the types listed here. A new account
        /// configuration class must therefore get its own entry, or serializing it through this
        /// context will fail. Listing the IAccountConfiguration interface alone does not produce
        /// metadata for the classes that implement it. The three UnsupportedFields types share a
        /// simple name, which would give their generated properties the same name and make the
        /// generator fail. TypeInfoPropertyName gives each one a distinct property, such as
        /// ContactUnsupportedFields.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.EmSync.EmSyncAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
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
        [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
