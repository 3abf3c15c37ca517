/*
 * Gives the desktop account manager a System.Text.Json source-generated serializer context for
 * account configuration data. The nested partial class derives from JsonSerializerContext and also
 * implements IAccountJsonSerializerContext. At build time the source generator fills in the rest
 * of the class with serialization metadata for every type named in its attributes. Code that
 * serializes through this context is limited to those types.
 */
using Json = System.Text.Json.Serialization;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each attribute makes the source generator emit metadata for one type. A configuration type
    /// that is left out of this list has no metadata in this context, so adding a new account
    /// configuration class means adding an attribute here as well. The last three entries all have
    /// the simple name UnsupportedFields, and by default the generator names each generated
    /// type-info property after the simple type name. Without distinct TypeInfoPropertyName values,
    /// those three properties would have the same name and the generated code would not compile.
    /// </summary>
    [Json.JsonSerializable(typeof(IAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.EmSync.EmSyncAccountConfiguration))]
    [Json.JsonSerializable(typeof(Mail.MailAccountConfiguration))]
    [Json.JsonSerializable(typeof(DataFileAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.AirSync.AirSyncAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.CalDav.CalDavAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Exchange.ExchangeAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Gdata.GdataContactsAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Imap.DelegatedImapAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Imap.ImapAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Jabber.JabberAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.MSGraph.MSGraphAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.RocketChat.RocketChatAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Slack.SlackAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Smtp.SmtpAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Teams.TeamsAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.WebCal.WebCalAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [Json.JsonSerializable(typeof(Protocols.Matrix.MatrixAccountConfiguration))]
    [Json.JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [Json.JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [Json.JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : Json.JsonSerializerContext, IAccountJsonSerializerContext;
}
