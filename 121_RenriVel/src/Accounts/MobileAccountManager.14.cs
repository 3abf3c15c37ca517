/*
 * Declares, inside the mobile account manager, a System.Text.Json source generation context
 * covering the account configuration interface, its concrete configuration types, and three nested
 * unsupported-field types from contacts, events and tasks. System.Text.Json source generation
 * fills in the empty partial class with serialization metadata for each type named by a
 * JsonSerializable attribute, and for the types those types reach through their properties. The
 * class also implements IAccountJsonSerializerContext, so this manager can supply the context
 * wherever that interface is expected. Adding a new account configuration type means adding
 * another attribute here so that metadata is generated for it.
 */
using RenriVel.Extensions;
using RenriVel.Log;
using RenriVel.Protocols.Gdata;
using System;
using System.Threading.Tasks;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.WebDav;
using System.Text.Json;
using RenriVel.Json;
using System.Text.Json.Serialization;
using Date = RenriVel.Json.Date;
using Time = RenriVel.Json.Time;
using DayOfWeek = RenriVel.Json.DayOfWeek;
using RenriVel.Mail;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Security.Cryptography;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Schedule;
using RenriVel.Exceptions;
using RenriVel.Contact;
using RenriVel.Storage;
using RenriVel.Storage.EntityFrameworkCore.Mail;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Services.MailMessageAttachment;
using RenriVel.Storage.AppConfiguration;
using RenriVel.Accounts.Mail;
using RenriVel.Avatar;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Attachments;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using RenriVel.Imap.Base;
using RenriVel.Protocols.ImageWay;
using RenriVel.Settings;
using RenriVel.Security;
using RenriVel.Protocols.RalroVan;
using RenriVel.EntityFrameworkCore;
using RenriVel.Storage.AppConfiguration.Services.Connection;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.AppConfiguration.Entities;
using RenriVel.Storage.Application.Synchronization;
using RenriVel.Mobile.Accounts;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Settings.ImportExport;
using Environment = System.Environment;

namespace RenriVel.Accounts
{
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
    {
        /// <summary>
        /// The attribute list is the context's whole content, since the class body stays empty. The
        /// three UnsupportedFields types share one simple name but sit in different namespaces and
        /// types, so each gets its own TypeInfoPropertyName (ContactUnsupportedFields,
        /// EventUnsupportedFields, TaskUnsupportedFields). Without these, the generated metadata
        /// properties for them would clash on the single name UnsupportedFields. The same conflict
        /// would arise for any other pair of listed types that share a simple name, such as the two
        /// SmarterMail-related configurations if both were named alike.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]

        [JsonSerializable(typeof(MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]

        [JsonSerializable(typeof(AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(CalDavAccountConfiguration))]
        [JsonSerializable(typeof(ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(ImapAccountConfiguration))]
        [JsonSerializable(typeof(JabberAccountConfiguration))]
        [JsonSerializable(typeof(OabAccountConfiguration))]
        [JsonSerializable(typeof(Pop3AccountConfiguration))]
        [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(SmtpAccountConfiguration))]
        [JsonSerializable(typeof(RalroVanAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]

        [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
