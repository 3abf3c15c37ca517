using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.ElroRix;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.RalroVan;

namespace RenriVel.Accounts
{
    public sealed partial class MobileAccountManager
    {
        // Abstractions
        [JsonSerializable(typeof(IAccountConfiguration))]
        // Mail
        [JsonSerializable(typeof(MailAccountConfiguration))]
        // Data File
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        // ActiveSync
        [JsonSerializable(typeof(AirSyncAccountConfiguration))]
        // CalDav
        [JsonSerializable(typeof(CalDavAccountConfiguration))]
        // Exchange
        [JsonSerializable(typeof(ExchangeAccountConfiguration))]
        // Gdata
        [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
        // ElroRix
        [JsonSerializable(typeof(ElroRixSettingsAccountConfiguration))]
        // Imap
        [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(ImapAccountConfiguration))]
        // Jabber
        [JsonSerializable(typeof(JabberAccountConfiguration))]
        // OfflineAddressBook
        [JsonSerializable(typeof(OabAccountConfiguration))]
        // Pop3
        [JsonSerializable(typeof(Pop3AccountConfiguration))]
        // SmarterMail
        [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
        // Smtp
        [JsonSerializable(typeof(SmtpAccountConfiguration))]
        // RalroVan
        [JsonSerializable(typeof(RalroVanAccountConfiguration))]
        // SmarterMailMeetingsAccountConfiguration
        [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
        // Contact
        [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        // Schedule
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
