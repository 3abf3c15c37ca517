using RenriVel.Contact.DataFile;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Source-generated System.Text.Json serializer context for account configs.
    /// </summary>
    [System.Text.Json.Serialization.JsonSerializable(typeof(IAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(EmSyncAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DataFileAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AirSyncAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(CalDavAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ExchangeAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GdataContactsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(IceWarpSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(IceWarpChatAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ImapAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(JabberAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MSGraphAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(OabAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Pop3AccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RocketChatAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SlackAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SmtpAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(TeamsAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(WebCalAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MatrixAccountConfiguration))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, RenriVel.IAccountJsonSerializerContext
    {
    }
}
