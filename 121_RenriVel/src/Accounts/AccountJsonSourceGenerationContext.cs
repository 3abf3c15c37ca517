#nullable enable
namespace RenriVel.Accounts {
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider {
        /// <summary>
        /// Source-generated JSON serialization context for account configurations.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.IAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Accounts.Mail.MailAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Accounts.DataFileAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Imap.ImapAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::RenriVel.IAccountJsonSerializerContext {
        }
    }
}
#nullable restore
