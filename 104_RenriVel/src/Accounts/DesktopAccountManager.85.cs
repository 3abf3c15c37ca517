/*
 * Declares a System.Text.Json serializer context that the source generator fills in at compile
 * time with serialization metadata for the account configuration types and for three
 * UnsupportedFields types. Each JsonSerializable attribute adds one type, and the generator emits
 * one typed metadata property per listed type on this context. Code that serializes or
 * deserializes through the context then uses that generated metadata rather than reflection. The
 * class also implements IAccountJsonSerializerContext, so code typed against that interface can
 * reach the generated metadata.
 */
using System.Buffers;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Contact.Providers;
using RenriVel.Core;
using RenriVel.Eml;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Watchlist;
using RenriVel.Schedule;
using RenriVel.Schedule.Providers;
using RenriVel.Security;
using RenriVel.Settings.Account;
using RenriVel.Storage.Container;
using RenriVel.Storage.Databases;
using RenriVel.Storage.Databases.Account;
using RenriVel.Storage.RemoteLogs;
using RenriVel.Storage.WordSearch;
using RenriVel.Sync;
using RenriVel.Utils.DataTable;
using RenriVel.Utils.Extensions;
using RenriVel.Utils.RagDetection;
using RenriVel.Utils.Text;
using RenriVel.Widget;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.EmSync;
using RenriVel.Sync.EmSync;
using RenriVel.Imap.V1;
using RenriVel.Utils;
using RenriVel.Settings.Chat;
using RenriVel.Accounts.Categories;
using RenriVel.Accounts.Mail.Signature;
using RenriVel.Attachments;
using RenriVel.Exceptions.Connection;
using RenriVel.Logging;
using RenriVel.Protocols;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.Matrix.UI;

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// The class must stay partial because the generator adds its members to this declaration.
        /// A configuration type missing from this list has no generated metadata in this context,
        /// so each new configuration class needs its own attribute here. The interface and every
        /// concrete type get separate metadata entries. The last three types share the simple name
        /// UnsupportedFields, and the generator names its properties after that simple name, so
        /// without distinct TypeInfoPropertyName values their generated property names would clash.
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
        [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
