using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Abstractions;
using RenriVel.Accounts.AutoDiscover.Exceptions;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Protocols;
using RenriVel.Protocols.Exceptions;

namespace RenriVel.Accounts;

public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
    #region Json source generation

    /// <summary>
    /// Source generated JSON serialization context for <see cref="AccountManager"/>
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
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;

    #endregion Json source generation
}
