/*
 * Declares, inside the account manager, a System.Text.Json source-generation context covering the
 * account configuration types and the contact, event and task UnsupportedFields types. At compile
 * time the JSON source generator reads the JsonSerializable attributes on the nested partial class
 * and emits serialization metadata for each listed type, so this part holds no runtime logic of
 * its own. The context is private, so only code inside DesktopAccountManager can reach it
 * directly; elsewhere it is seen only through the IAccountJsonSerializerContext interface it
 * implements.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Text.Json.Serialization;
using System.Web;
using RenriVel.Accounts.Core;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Properties;
using RenriVel.Accounts.UI;
using RenriVel.Accounts.Views;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Indexer.Client;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Iscli;
using RenriVel.Protocols.LdapClient;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.ON;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.WebCal;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Streams.Interop;
using RenriVel.Streams.Tcp;
using RenriVel.UI.Forms;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Xilium.CefGlue;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    #region JsonContext

    
    /// <summary>
    /// Each attribute adds one type to the generated metadata, and a type missing from this list
    /// gets no metadata in this context, so a new account configuration class must be added here
    /// before it can be handled through this context. The last three entries set
    /// TypeInfoPropertyName because the three UnsupportedFields types share one simple name; the
    /// generator would otherwise give them the same property name and fail with a naming clash, so
    /// the Contact, Event and Task prefixes keep each property distinct.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.DravaNor.DravaNorAccountConfiguration))]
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
    [JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]

    [JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof(MSGraphAccountConfiguration))]
    [JsonSerializable(typeof(OabAccountConfiguration))]
    [JsonSerializable(typeof(Pop3AccountConfiguration))]
    [JsonSerializable(typeof(RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(SlackAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(SmtpAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
    [JsonSerializable(typeof(WebCalAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;


    #endregion
}
