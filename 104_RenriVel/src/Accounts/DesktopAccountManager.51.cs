/*
 * Extends the desktop account manager with typed lookup dictionaries for particular account kinds,
 * the mail storage and configuration ETag it holds, and a secure storage key resolver. Each
 * dictionary maps a string key to one account kind, so callers can fetch that kind without a type
 * test over every account. All of these dictionaries but the ImageWay one compare keys ignoring
 * case. Dispose releases the base class first and then the ETag. A System.Text.Json
 * source-generated context lists the account configuration types for serialization, and gives
 * three types all named UnsupportedFields distinct property names so their generated members don't
 * collide.
 */
namespace RenriVel.Accounts;

using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Settings;
using RenriVel.Storage.Databases;
using RenriVel.Utils.Text;
using RenriVel.Logging;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.OnlineMeeting;
using AccountDefinition = RenriVel.Protocols.OnlineMeeting.AccountDefinition;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Shared MailStorage singleton, taken once when the manager is built; the Dispose in this part
    /// does not release it.
    /// </summary>
    readonly MailStorage m_Storage = MailStorage.Instance;
    /// <summary>
    /// Created together with the manager and owned by it, which is why Dispose releases it.
    /// </summary>
    readonly ManagedETag m_ConfigurationETag = new();

    /// <summary>
    /// This is a view over m_Accounts that allows us to easier access hidden AirSyncAccount.
    /// </summary>
    readonly ConcurrentDictionary<string, IAirSyncAccount> m_AirSyncAccounts = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// This is a view over m_Accounts that allows us to easier access a mail IceWarp account (SettingsAccount).
    /// </summary>
    readonly ConcurrentDictionary<string, IceWarpSettingsAccount> m_IceWarpSettingsAccount =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Gdata settings accounts by key, compared with OrdinalIgnoreCase so keys that differ only in
    /// letter case resolve to the same entry; the dictionaries below follow the same rule unless
    /// noted.
    /// </summary>
    readonly ConcurrentDictionary<string, GdataSettingsAccount> m_GdataSettingsAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    readonly ConcurrentDictionary<string, MDaemonSettingsAccount> m_MDaemonSettingsAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    readonly ConcurrentDictionary<string, TeamsMessenger> m_TeamsAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Slack accounts by key; the Rocket.Chat view below uses this same value type.
    /// </summary>
    readonly ConcurrentDictionary<string, SlackAccount> m_SlackAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    readonly ConcurrentDictionary<string, SmarterMailSettingsAccount> m_SmarterMailSettingsAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Rocket.Chat accounts are stored with the SlackAccount value type, so lookups here return
    /// SlackAccount instances, not a Rocket.Chat-specific type.
    /// </summary>
    readonly ConcurrentDictionary<string, SlackAccount> m_RocketChatAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Unlike the other views, this one uses Ordinal, case-sensitive comparison, so keys such as
    /// "Acct" and "acct" are two separate entries.
    /// </summary>
    private readonly ConcurrentDictionary<string, ImageWaySettingsAccount> m_ImageWaySettingsAccounts = new(StringComparer.Ordinal);

    /// <summary>
    /// This is a view over m_Accounts that allows us to easier access a mail account.
    /// </summary>
    readonly ConcurrentDictionary<string, MailAccount> m_MailAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// This is a view over m_Accounts that allows us to easier access files accounts.
    /// </summary>
    readonly ConcurrentDictionary<string, DataFileAccount> m_DataFileAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Online meeting managers by key; the values are OnlineMeetingManager instances rather than
    /// account objects like the other views.
    /// </summary>
    readonly ConcurrentDictionary<string, OnlineMeetingManager> m_OnlineMeetingAccounts =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Built with the Throw member of SecureStorageApiFailureBehavior. It is the only field here
    /// not marked readonly, so it can be replaced after construction.
    /// </summary>
    SecureStorageKeyResolution secureStorageKeyResolution = new SecureStorageKeyResolution(SecureStorageApiFailureBehavior.Throw);

    #region IDisposable and IAsyncDisposable

    /// <summary>
    /// Base cleanup runs first, and then the resource this part owns is released.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();

        // Releases the ETag created in its field initializer.
        this.m_ConfigurationETag?.Dispose();
    }

    #endregion IDisposable and IAsyncDisposable

    /// <summary>
    /// Generated from the serialized data
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(EmSyncAccountConfiguration))]
    [JsonSerializable(typeof(MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(CalDavAccountConfiguration))]
    [JsonSerializable(typeof(ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpSettingsAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(ImapAccountConfiguration))]
    [JsonSerializable(typeof(JabberAccountConfiguration))]
    [JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof(MSGraphAccountConfiguration))]
    [JsonSerializable(typeof(OabAccountConfiguration))]
    [JsonSerializable(typeof(Pop3AccountConfiguration))]
    [JsonSerializable(typeof(RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(SlackAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(SmtpAccountConfiguration))]
    [JsonSerializable(typeof(TeamsAccountConfiguration))]
    [JsonSerializable(typeof(WebCalAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(MatrixAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
