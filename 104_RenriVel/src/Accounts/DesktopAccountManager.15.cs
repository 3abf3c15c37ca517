/*
 * Registers, at compile time, every account configuration type and the three UnsupportedFields
 * types that this account manager serializes with System.Text.Json. The JSON source generator
 * reads the JsonSerializable attributes on the nested context class and fills in its other partial
 * half with metadata for each listed type, so serialization through the context works without
 * runtime reflection over those types. The context is private to DesktopAccountManager, and it is
 * also exposed through IAccountJsonSerializerContext. A configuration type that is not listed here
 * gets no generated metadata, so the context cannot serialize it.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// The context class must stay partial because the generator emits its members into the
        /// other half. Each type gets its own generated metadata, and the interface entry covers
        /// only the members declared on IAccountConfiguration, so a new concrete configuration
        /// needs its own attribute line. By default the generator names each metadata property
        /// after the type's simple name. The three UnsupportedFields types from Contact, Event and
        /// Task would all map to "UnsupportedFields" and collide, so TypeInfoPropertyName gives
        /// each of them a distinct name. A new type whose simple name repeats an existing one needs
        /// the same treatment.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]
        // =================================================================
        // [SOURCE-GENERATOR] Explicitly map all configuration types here
        // =================================================================
        // Generic Account Types
        [JsonSerializable(typeof(RenriVel.Protocols.EmSync.EmSyncAccountConfiguration))]
        // Mail Account Types
        [JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        // AirSync
        [JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
        // CalDav
        [JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
        // EWS
        [JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
        // GData
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
        // IceWarp
        [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
        // ImageWay
        [JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
        // Imap
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
        // Jabber
        [JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
        // MDaemon
        [JsonSerializable(typeof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
        // MSGraph
        [JsonSerializable(typeof(RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration))]
        // OfflineAddressBook
        [JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
        // Pop3
        [JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
        // RocketChat
        [JsonSerializable(typeof(RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration))]
        // Slack
        [JsonSerializable(typeof(RenriVel.Protocols.Slack.SlackAccountConfiguration))]
        // SmartermailSettings
        [JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
        // Smtp
        [JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
        // Teams
        [JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
        // WebCal
        [JsonSerializable(typeof(RenriVel.Protocols.WebCal.WebCalAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
        // Matrix
        [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
