using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Core;
using RenriVel.Accounts.Core.Interfaces;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.Jabber;
using RenriVel.Schedule;
using RenriVel.Storage.Accounts;
using RenriVel.Utils;
using RenriVel.Utils.Extensions;

namespace RenriVel.Accounts;

/// <summary>
/// Mobile uygulamaları için account manager
/// </summary>
public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
    #region Internal

    /// <summary>
    /// Orders account types by their underlying numeric value.
    /// </summary>
    private sealed class AccountTypePriComparer : IComparer<AccountType>
    {
        /// <summary>
        /// Both bytes widen to int before subtracting, so the result cannot wrap. For example,
        /// values 2 and 5 give -3, putting lower values first.
        /// </summary>
        public int Compare(AccountType x, AccountType y) => (byte)x - (byte)y;
    }
    /// <summary>
    /// Each access builds a new options instance. Only types registered on the source-generated
    /// context resolve, and numbers stored as strings, such as "42", are still accepted on read.
    /// </summary>
    static JsonSerializerOptions options => new()
    {
        TypeInfoResolver = AccountJsonSourceGenerationContext.Default,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
    };

    #endregion

    /// <summary>
    /// Three types share the name UnsupportedFields, so each gets its own TypeInfoPropertyName to
    /// keep the generated property names from clashing. A configuration type not listed here has no
    /// generated metadata and cannot be read or written through this context.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(MailAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Accounts.Mail.DataFileAccountConfiguration))]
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
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
