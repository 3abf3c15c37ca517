/*
 * Gives MobileAccountManager a nested, source-generated System.Text.Json context that covers the
 * account configuration types and the contact, event and task UnsupportedFields types. Each
 * JsonSerializable attribute makes the generator emit serialization metadata for its type into the
 * partial class at compile time, so these types can be serialized without reflection-based
 * metadata. The listed protocol configurations share a context whose type is
 * IAccountJsonSerializerContext.
 */
namespace RenriVel.Accounts;

using System.Text.Json.Serialization;

public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
    /// <summary>
    /// Adding a configuration type that is not listed here leaves it with no generated metadata in
    /// this context. The three UnsupportedFields types share one simple name, and the generator
    /// names each generated property after its type. Without TypeInfoPropertyName, these would
    /// collide. The explicit names keep each property distinct.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
