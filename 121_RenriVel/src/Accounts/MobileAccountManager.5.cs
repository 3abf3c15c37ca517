/*
 * Registers the account configuration types and three unsupported-field types with a
 * System.Text.Json source-generated serializer context nested inside the account manager. The
 * generator reads these attributes at compile time and emits serialization metadata for each
 * listed type, so these types can be serialized without runtime reflection. Adding a new
 * configuration type that goes through this context means adding an attribute here.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
    /// <summary>
    /// Each attribute makes the generator emit a type-info property named after the type's simple
    /// name. The three UnsupportedFields types share that name, so each gets an explicit
    /// TypeInfoPropertyName to keep the generated names distinct. The class must stay partial
    /// because the generator supplies its body in another partial declaration.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(Mail.MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.AirSync.AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.CalDav.CalDavAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Exchange.ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.ImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Jabber.JabberAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
    [JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.RalroVan.RalroVanAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
