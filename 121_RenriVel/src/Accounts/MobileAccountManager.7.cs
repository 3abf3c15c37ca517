/*
 * Supplies compile-time System.Text.Json serialization metadata for the account manager by
 * declaring a private nested source-generation context. The context covers the account
 * configuration interface, each concrete configuration type for mail, calendar, contact, chat,
 * address-book and settings protocols, and the unsupported-field holders of contacts, events and
 * tasks. Serialization that goes through this context reads the generated metadata instead of
 * inspecting the listed types by reflection at run time.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading.Tasks;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Push;
using RenriVel.Avatar;
using RenriVel.Contact.Models;
using RenriVel.Contact.Models.Lists;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Discovery;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.ExchangeAutodiscover;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.ElroRix;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Security;
using RenriVel.Storage.Contacts;
using RenriVel.Storage.Events;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

namespace RenriVel.Accounts;

/// <summary>
///     Represents a mobile app implementation of the <see cref="AccountManager" /> abtract class.
/// </summary>
public sealed partial class MobileAccountManager : AccountManager,
    IAccountTypePriorityProvider
{
    #region Nested Types

    /// <summary>
    /// Each attribute tells the System.Text.Json source generator to emit a JsonTypeInfo property
    /// for one type, and the generator fills in the body of this partial class, which is why it
    /// stays empty. A configuration type left off this list has no metadata here, so serializing it
    /// through this context fails; adding a new account configuration class therefore needs a new
    /// attribute line. The interface and every concrete implementation are listed separately
    /// because metadata is generated per declared type. The three UnsupportedFields types share one
    /// simple name, so the explicit TypeInfoPropertyName values keep their generated properties
    /// from clashing. The context is exposed through IAccountJsonSerializerContext.
    /// </summary>
    [System.Text.Json.Serialization.JsonSerializable(typeof(IAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MailAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DataFileAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AirSyncAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(CalDavAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ExchangeAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GdataContactsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ElroRixSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZaltaVexArchiveImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZaltaVexDelegatedImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZaltaVexPublicFolderImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(JabberAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(OabAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Pop3AccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SmtpAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Protocols.RalroVan.RalroVanAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Protocols.OnlineMeeting.
        SmarterMail.SmarterMailAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Contact.UnsupportedFields),
        TypeInfoPropertyName = "ContactUnsupportedFields")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Schedule.Event.UnsupportedFields),
        TypeInfoPropertyName = "EventUnsupportedFields")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Schedule.Task.UnsupportedFields),
        TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext,
        IAccountJsonSerializerContext
    {
    }

    #endregion
}
