/*
 * Gives the desktop account manager a compile-time System.Text.Json serializer context for the
 * account configuration types it handles, covering mail protocols such as IMAP, POP3 and SMTP as
 * well as chat services such as Teams, Slack and Matrix. The source generator reads the attributes
 * on the nested context class and emits type metadata for each listed type, so serializing through
 * this context uses that metadata instead of runtime reflection. The context also implements
 * IAccountJsonSerializerContext. Because it is private, it can only be named from inside
 * DesktopAccountManager.
 */
using RenriVel.Common;
using RenriVel.Protocols;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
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
using RenriVel.Security;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Utils.Logging;
using RenriVel.Accounts.Mail;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.Utils.Streams;
using RenriVel.Widget;
using RenriVel.Indexer;
using RenriVel.Settings.Client;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Matrix;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Represents the desktop account manager.
    /// </summary>
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Each attribute asks the generator for metadata on one type and on the types its
        /// serialized members reach, so a new configuration class that is neither listed here nor
        /// reachable from a listed type gets no metadata in this context. Properties marked
        /// JsonIgnore, such as ConfigurationUID, TransientData and the Teams TenantId, are left out
        /// of the generated contracts. After deserializing, they hold their initializer values, so
        /// ConfigurationUID gets a fresh Guid on each load. The three UnsupportedFields types share
        /// a simple name, so TypeInfoPropertyName gives each one its own generated property and
        /// avoids a name clash.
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
        [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(MatrixAccountConfiguration))]
        [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
