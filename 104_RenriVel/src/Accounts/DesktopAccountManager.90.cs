/*
 * Declares a JSON serializer context whose metadata the System.Text.Json source generator produces
 * at compile time, so account configurations and the UnsupportedFields types can be read and
 * written without runtime reflection. Each JsonSerializable attribute names one type, and the
 * generator emits that type's metadata into the generated half of the partial context class. This
 * context only has metadata for the types in the list, so a new account configuration class must
 * get its own attribute here before it can be serialized through this context. The context is
 * nested privately inside DesktopAccountManager and also implements IAccountJsonSerializerContext
 * and IJsonTypeInfoResolver.
 */
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Contact;

namespace RenriVel.Accounts {
  public sealed partial class DesktopAccountManager : AccountManager {
  
    /// <summary>
    /// Three of the listed types have the same simple name, UnsupportedFields: one from Contact,
    /// one from Schedule.Event and one from Schedule.Task. The generator names each generated
    /// property after its type, so these entries set TypeInfoPropertyName to keep the property
    /// names apart. Any later type that shares a simple name with one already listed needs the same
    /// setting.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.DravaNor.DravaNorAccountConfiguration))]
    [JsonSerializable(typeof(Mail.MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.AirSync.AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.CalDav.CalDavAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Exchange.ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Imap.ImapAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Jabber.JabberAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.MSGraph.MSGraphAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
    [JsonSerializable(typeof(Protocols.RocketChat.RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Slack.SlackAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Teams.TeamsAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.WebCal.WebCalAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
    {
    }
  }
}
