/*
 * Sets up System.Text.Json source generation for the account configuration types, using a
 * serializer context nested inside the account manager. The context class is private and partial,
 * and its body is empty because the generator fills in the metadata from the attribute list above
 * it. It also implements IAccountJsonSerializerContext. The using directives bring the listed
 * configuration types into scope for those attributes.
 */
using RenriVel.AppCommands;
using RenriVel.Contact;
using RenriVel.Environment;
using RenriVel.Mail;
using RenriVel.ObjectModel;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Push;
using RenriVel.Storage.Accounts;
using RenriVel.Utils;
using RenriVel.Utils.Task;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Discovery;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Jmap;
using RenriVel.Protocols.RalroVan;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Provides functionality for managing user accounts in a mobile application context.
    /// </summary>
    /// <remarks>The MobileAccountManager class extends AccountManager to support account persistence and
    /// priority-based account type ordering on mobile devices. This class is sealed and cannot be inherited.</remarks>
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
    {
        /// <summary>
        /// Each JsonSerializable attribute makes the source generator emit metadata for that type
        /// and expose it as a property on the context. A type left off this list has no generated
        /// metadata in this context, so any new configuration type needs a line here. The interface
        /// IAccountConfiguration is listed alongside the concrete types. Three different types
        /// share the simple name UnsupportedFields, so their generated property names would clash.
        /// TypeInfoPropertyName separates them as ContactUnsupportedFields, EventUnsupportedFields
        /// and TaskUnsupportedFields.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        [JsonSerializable(typeof(AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(CalDavAccountConfiguration))]
        [JsonSerializable(typeof(ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(ImapAccountConfiguration))]
        [JsonSerializable(typeof(JabberAccountConfiguration))]
        [JsonSerializable(typeof(OabAccountConfiguration))]
        [JsonSerializable(typeof(Pop3AccountConfiguration))]
        [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(SmtpAccountConfiguration))]
        [JsonSerializable(typeof(RalroVanAccountConfiguration))]
        [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
