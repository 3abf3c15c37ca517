/*
 * Declares, inside the partial MobileAccountManager, a System.Text.Json source-generation context
 * that covers the account configuration types and three sets of unsupported contact, event and
 * task fields. At compile time the generator emits serialization metadata for each type named in a
 * JsonSerializable attribute, and adds members to the empty partial class body. The three
 * UnsupportedFields types share one simple name, so each gets a distinct TypeInfoPropertyName;
 * without it the generated property names would collide.
 */
using System.Text.Json.Serialization;

using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.RalroVan;

namespace RenriVel.Accounts
{
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
    {
        /// <summary>
        /// The generator only emits metadata for the types listed here, so a new account
        /// configuration type needs its own attribute. Otherwise this context has no type info for
        /// it. The class must stay partial so the generated members can be merged into its body.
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
        [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]

        [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
