/*
 * Declares a System.Text.Json source-generated serializer context for account data, nested inside
 * the desktop account manager. The context registers the account configuration interface, each
 * protocol's configuration class, and the unsupported-field holders of tasks, events and contacts.
 * At build time the generator emits serialization metadata for these types, so they can be read
 * and written without runtime reflection. The context also implements
 * IAccountJsonSerializerContext, so it can be passed wherever that interface is expected.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Buffers;
using System.IO;
using System.Threading.Tasks;
using RenriVel.Common.Extensions;
using RenriVel.Client.Encryption;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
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
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.EmSync;
using RenriVel.Accounts.Mail;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Sealed subclass of AccountManager; in the shown code its only member is the nested
    /// serializer context, which is partial so the generator can supply its body.
    /// </summary>
    public sealed class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Each JsonSerializable attribute makes the generator emit type metadata on this context
        /// for the named type, together with the types reachable through its serialized properties.
        /// A configuration class left off this list has no generated metadata here, so serializing
        /// it through this context fails. The comment groups (email, data file, contacts and
        /// calendars, instant messaging, workgroup) only organise the list and do not change the
        /// output. The three UnsupportedFields types share one simple name, so each gets its own
        /// TypeInfoPropertyName; without these, the generated property names would collide.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]

        // email
        [JsonSerializable(typeof(EmSyncAccountConfiguration))]
        [JsonSerializable(typeof(MailAccountConfiguration))]

        // Data File
        [JsonSerializable(typeof(DataFileAccountConfiguration))]

        [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(ImapAccountConfiguration))]
        [JsonSerializable(typeof(Pop3AccountConfiguration))]
        [JsonSerializable(typeof(SmtpAccountConfiguration))]

        // Contacts and Calendars
        [JsonSerializable(typeof(AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(CalDavAccountConfiguration))]
        [JsonSerializable(typeof(ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpSettingsAccountConfiguration))]
        [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpChatAccountConfiguration))]
        [JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))]
        [JsonSerializable(typeof(MSGraphAccountConfiguration))]
        [JsonSerializable(typeof(OabAccountConfiguration))]
        [JsonSerializable(typeof(WebCalAccountConfiguration))]
        [JsonSerializable(typeof(SmarterMailAccountConfiguration))]

        // Instant Messaging
        [JsonSerializable(typeof(JabberAccountConfiguration))]
        [JsonSerializable(typeof(RocketChatAccountConfiguration))]
        [JsonSerializable(typeof(MatrixAccountConfiguration))]
        [JsonSerializable(typeof(SlackAccountConfiguration))]

        // Workgroup
        [JsonSerializable(typeof(TeamsAccountConfiguration))]


        // Unsupported fields
        [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
