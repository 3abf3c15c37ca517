/*
 * Supplies compile-time JSON serialization metadata for account configuration types, using the
 * System.Text.Json source generator. It lists the configuration types for the mail, calendar,
 * contact, chat, address-book and settings protocols, plus three unsupported-field holders. The
 * partial context class is nested inside the account manager and is reachable through the
 * IAccountJsonSerializerContext interface it implements.
 */
using System.Text.Json.Serialization;
using RenriVel.Collections;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.RalroVan;
using RenriVel.Json;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Imap.Base;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail.Objects;
using NTextCatLib;

namespace RenriVel.Accounts;

public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
    /// <summary>
    /// Metadata is generated only for the types listed in these attributes, so any new account
    /// configuration type must be added here or this context will have no type info for it. The
    /// three UnsupportedFields types share a simple name in different namespaces; without distinct
    /// TypeInfoPropertyName values, the generated properties would collide and the generator would
    /// not compile the context.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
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
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    { }

}
