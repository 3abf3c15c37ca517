/*
 * Declares a compile-time System.Text.Json metadata context, nested in the desktop account
 * manager, that covers the interface and concrete account configuration types plus the contact,
 * event and task unsupported-field types. The aliases above let those three same-named
 * UnsupportedFields types, which live in different namespaces, be told apart in the attributes
 * below. The context is private, so serialization through it is reached via the
 * IAccountJsonSerializerContext interface it implements.
 */
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Protocols.Matrix;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using EventUnsupportedFields = RenriVel.Schedule.Event.UnsupportedFields;
using TaskUnsupportedFields = RenriVel.Schedule.Task.UnsupportedFields;
using ContactUnsupportedFields = RenriVel.Contact.UnsupportedFields;

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// The source generator emits type metadata only for the types named here and the types
        /// reachable from their members, so a new configuration type serialized through this
        /// context needs its own attribute. The three UnsupportedFields entries set
        /// TypeInfoPropertyName because the generated property is otherwise named after the simple
        /// type name, and three properties all called UnsupportedFields would collide. The explicit
        /// names ContactUnsupportedFields, EventUnsupportedFields and TaskUnsupportedFields keep
        /// them apart.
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
        [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(MatrixAccountConfiguration))]
        [JsonSerializable(typeof(ContactUnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(EventUnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(TaskUnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
