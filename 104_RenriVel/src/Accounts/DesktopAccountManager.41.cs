/*
 * Declares, inside the desktop account manager, a System.Text.Json source-generated serializer
 * context. It covers the shared account configuration interface, the configuration types of the
 * listed mail, calendar, chat, settings and other protocols, and the unsupported-field types for
 * contacts, events and tasks. The JSON source generator fills in the partial class at compile time
 * with type metadata for each listed type. Serialization through this context can therefore use
 * that generated metadata instead of reflection. The context is also exposed through the
 * IAccountJsonSerializerContext interface it implements.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Common.Exceptions;
using RenriVel.Common.Exceptions.DataContracts;
using RenriVel.Storage;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using RenriVel.UI.Resources.Lang;
using RenriVel.UI.Resources.Lang.WebAuthentication;
using Polyfill;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Provides a manager for storing accounts.
    /// </summary>
    public sealed partial class DesktopAccountManager : AccountManager
    {
        #region JsonSerializerAccountContext

        /// <summary>
        /// The generator emits metadata only for types named in these attributes, so a
        /// configuration type missing from the list has no type info in this context. Adding a
        /// protocol's configuration means adding its attribute here. The interface is listed beside
        /// the concrete classes, so metadata exists for the declared interface type as well as for
        /// each implementation. The last three entries set TypeInfoPropertyName because all three
        /// types share the simple name UnsupportedFields. Without distinct names, the generator
        /// would try to create three members with the same name on the generated context.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.EmSync.EmSyncAccountConfiguration))]
        [JsonSerializable(typeof(MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Exchange.ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.ImapAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.MSGraph.MSGraphAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Slack.SlackAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.WebCal.WebCalAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;

        #endregion JsonSerializerAccountContext
    }
}
