using RenriVel.Protocols;
using System.Text.Json.Serialization;
using Pop3AccountConfiguration = RenriVel.Protocols.Pop3.Pop3AccountConfiguration;
using ImapAccountConfiguration = RenriVel.Protocols.Imap.ImapAccountConfiguration;
using SmtpAccountConfiguration = RenriVel.Protocols.Smtp.SmtpAccountConfiguration;
using AirSyncAccountConfiguration = RenriVel.Protocols.AirSync.AirSyncAccountConfiguration;
using MsGraphAccountConfiguration = RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration;
using JabberAccountConfiguration = RenriVel.Protocols.Jabber.JabberAccountConfiguration;
using MailAccountConfiguration = RenriVel.Accounts.Mail.MailAccountConfiguration;
using CalDavAccountConfiguration = RenriVel.Protocols.CalDav.CalDavAccountConfiguration;
using ExchangeAccountConfiguration = RenriVel.Protocols.Exchange.ExchangeAccountConfiguration;
using GdataCalendarAccountConfiguration = RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration;
using OabAccountConfiguration = RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration;
using GdataContactsAccountConfiguration = RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration;
using GdataSettingsAccountConfiguration = RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration;
using IceWarpSettingsAccountConfiguration = RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration;
using IceWarpChatAccountConfiguration = RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration;
using ImageWaySettingsAccountConfiguration = RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration;
using IceWarpArchiveImapAccountConfiguration = RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration;
using IceWarpDelegatedImapAccountConfiguration = RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration;
using IceWarpPublicFolderImapAccountConfiguration = RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration;
using DelegatedImapAccountConfiguration = RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration;
using PublicFolderImapAccountConfiguration = RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration;
using RocketChatAccountConfiguration = RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration;
using SlackAccountConfiguration = RenriVel.Protocols.Slack.SlackAccountConfiguration;
using MDaemonSettingsAccountConfiguration = RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration;
using WebCalAccountConfiguration = RenriVel.Protocols.WebCal.WebCalAccountConfiguration;
using TeamsAccountConfiguration = RenriVel.Protocols.Teams.TeamsAccountConfiguration;
using SmarterMailSettingsAccountConfiguration = RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration;
using SmarterMailAccountConfiguration = RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration;
using MatrixAccountConfiguration = RenriVel.Protocols.Matrix.MatrixAccountConfiguration;
using EmSyncAccountConfiguration = RenriVel.Protocols.EmSync.EmSyncAccountConfiguration;

namespace RenriVel.Accounts;

/// <summary>
/// Manager for account configurations for desktop clients, including support for additional settings section.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Json generation context for serializing account data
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
    [JsonSerializable(typeof(MsGraphAccountConfiguration))]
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
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
