/*
 * Declares a System.Text.Json source-generation context nested in the account manager, so
 * serializer metadata for the account configuration types and three UnsupportedFields types is
 * generated at compile time rather than built by reflection at run time. The context also
 * implements IAccountJsonSerializerContext, so it can be passed wherever that interface is
 * expected. The interface IAccountConfiguration and each concrete configuration class are listed
 * separately, since the generator emits metadata only for the types named here.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Protocols;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.RalroVan;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Settings.Client;
using RenriVel.Settings.ImportExport;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace RenriVel.Accounts
{
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
    {
        /// <summary>
        /// Each JsonSerializable attribute makes the generator emit a typed metadata property on
        /// this context, named after the type by default. The three UnsupportedFields types share
        /// one simple name across the Contact, Event and Task namespaces, so TypeInfoPropertyName
        /// gives them distinct property names; without it the generated names would clash. A
        /// configuration type that is not listed gets no metadata from this context, so a new
        /// account type needs its own attribute here.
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
        [JsonSerializable(typeof(ZaltaVexArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(ZaltaVexDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(ZaltaVexPublicFolderImapAccountConfiguration))]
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
        [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
