using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Contacts;
using RenriVel.Calendar;
using RenriVel.CloudStorage;
using RenriVel.Email.Join;
using RenriVel.Email.Messages;
using RenriVel.Email.Outbox;
using RenriVel.Email.Signatures;
using RenriVel.Email.Templates;
using RenriVel.Files;
using RenriVel.Modules.Notes;
using RenriVel.Modules.Tasks;
using RenriVel.Protocols;
using RenriVel.Modules.Tasks.Lists;
using RenriVel.Net.Http;
using RenriVel.OnlineMeetingExtensions;
using RenriVel.Security.Manager.CredentialProviders;
using RenriVel.Security.Passwords;
using RenriVel.ServerExtensions.OnlineMeetings;
using RenriVel.Storage;
using RenriVel.Storage.Exceptions;
using RenriVel.Storage.Outbox;
using RenriVel.Storage.Runtime;
using RenriVel.Tasks;
using RenriVel.Tasks.Group;
using RenriVel.Tasks.Queue;
using RenriVel.Updates;
using RenriVel.QuickActions;
using RenriVel.Tasks.AutoActions;
using RenriVel.Tasks.CategoryManipulation;
using RenriVel.Tasks.Filter;
using RenriVel.Protocols.Imap;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using RenriVel.Accounts.Events;
using RenriVel.Contact;
using RenriVel.Interop;
using RenriVel.Mail.Filter;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Protocols.Exchange.OAuth;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Imap.OAuth;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Rss;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.WebCal;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.WebDav;
using RenriVel.QuickActions.Availability;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Note;
using RenriVel.Schedule.Task;
using RenriVel.Security.Manager;
using RenriVel.Security.Manager.AccessManagement;
using RenriVel.Security.Manager.CertificateValidation;
using RenriVel.Security.Manager.Encryption;
using RenriVel.Settings;
using RenriVel.Settings.ImportExport;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.Backup;
using DavTask = RenriVel.Protocols.WebDav.Task;
using RenriVel.Accounts.Import;
using RenriVel.Attachments;
using RenriVel.Contact.Help;
using RenriVel.Email.Attachments;
using RenriVel.Email.Calendar;
using RenriVel.Email.Content;
using RenriVel.Email.Events;
using RenriVel.Exceptions;
using RenriVel.Import;
using RenriVel.Indexer.Client;
using RenriVel.Indexer.Server;
using RenriVel.Mail;
using RenriVel.Os;
using RenriVel.Protocols.OnlineMeeting.Teams.Api;
using RenriVel.Protocols.OnlineMeeting.Teams.Api.Http;
using RenriVel.Protocols.OnlineMeeting.Teams.Api.Http.OAuth;
using RenriVel.Protocols.Masqgraph;
using RenriVel.Settings.Storage;
using RenriVel.Streams;
using RenriVel.Tasks.Filter.Scripts;
using RenriVel.Tasks.Remigrate;
using RenriVel.Utils.Threading;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

/// <summary>
/// Represents account manager which is intended for desktop application.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Represents JSON data context for account data model de/serialization.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.EmSync.EmSyncAccountConfiguration))]
    [JsonSerializable(typeof(MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.SlackAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.WebCal.WebCalAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
