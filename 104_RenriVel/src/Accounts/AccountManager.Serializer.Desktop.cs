/*
 * Gives the desktop account manager a System.Text.Json serializer context whose type metadata is
 * produced by the source generator at build time rather than by reflection at run time. The
 * context is a nested partial class of DesktopAccountManager. It covers the account configuration
 * interface, each protocol-specific configuration type and three contact, event and task types
 * that share one simple name. It also implements IAccountJsonSerializerContext, so code written
 * against that interface can be handed this context.
 */
using System.Text.Json.Serialization;

using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Json;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.DravaNor;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.MSGraph;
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
#region Namespace RenriVel.Accounts

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    #region Inner Classes

    /// <summary>
    /// Each JsonSerializable attribute makes the generator emit a JsonTypeInfo property on this
    /// context for that type, so a configuration type that is not listed here has no generated
    /// metadata in this context. The contact, event and task UnsupportedFields types all have the
    /// same simple name, and the generated property names come from that simple name. The
    /// TypeInfoPropertyName values give them the distinct names ContactUnsupportedFields,
    /// EventUnsupportedFields and TaskUnsupportedFields. Without those values the three generated
    /// properties would collide and the source generator would report an error.
    /// </summary>
    [JsonSerializable(typeof (IAccountConfiguration))]
    [JsonSerializable(typeof (MailAccountConfiguration))]
    [JsonSerializable(typeof (DataFileAccountConfiguration))]
    [JsonSerializable(typeof (AirSyncAccountConfiguration))]
    [JsonSerializable(typeof (CalDavAccountConfiguration))]
    [JsonSerializable(typeof (DravaNorAccountConfiguration))]
    [JsonSerializable(typeof (ExchangeAccountConfiguration))]
    [JsonSerializable(typeof (GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof (GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof (GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof (IceWarpSettingsAccountConfiguration))]
    [JsonSerializable(typeof (IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof (ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof (IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof (IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof (IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof (DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof (PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof (ImapAccountConfiguration))]
    [JsonSerializable(typeof (JabberAccountConfiguration))]
    [JsonSerializable(typeof (MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof (MSGraphAccountConfiguration))]
    [JsonSerializable(typeof (OabAccountConfiguration))]
    [JsonSerializable(typeof (Pop3AccountConfiguration))]
    [JsonSerializable(typeof (RocketChatAccountConfiguration))]
    [JsonSerializable(typeof (SlackAccountConfiguration))]
    [JsonSerializable(typeof (SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof (SmtpAccountConfiguration))]
    [JsonSerializable(typeof (TeamsAccountConfiguration))]
    [JsonSerializable(typeof (WebCalAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(MatrixAccountConfiguration))]
    [JsonSerializable(typeof (RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof (RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof (RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;

    #endregion
}

#endregion
