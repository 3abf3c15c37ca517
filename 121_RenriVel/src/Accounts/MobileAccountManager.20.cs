using RenriVel.Accounts.Mail;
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
using RenriVel.Protocols.RalroVan.Folder.Objects;
using System.CodeDom.Compiler;
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

/// <summary>
/// Represents a mobile implementation for account manager.
/// </summary>
public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
    /// <summary>
    /// Source generation context used for serializing and deserializing account configuration data in a source-generated,
    /// trim-safe manner.
    /// </summary>
    /// <remarks>This class is automatically generated to provide efficient serialization support for account
    /// configuration types. It is intended for internal use and enables robust, high-performance JSON serialization in
    /// environments where reflection-based serialization is not desirable, such as AOT or trimmed applications. Changes
    /// to the account configuration types require regeneration of this context to ensure correct serialization
    /// behavior.</remarks>
    [GeneratedCode("System.Text.Json.SourceGeneration", "9.0.11.11010")]
    [JsonSerializable(typeof(IAccountConfiguration))]
#pragma warning disable IDE2004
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
    [JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(RalroVanAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
