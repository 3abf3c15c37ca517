/*
 * Gives the mobile account manager a System.Text.Json serializer context, generated at build time,
 * that covers the account configuration types for each protocol plus the unsupported-fields types
 * of contacts, events and tasks. Most of the using directives exist only so these attribute type
 * references resolve.
 */
using CommunityToolkit.Maui.Storage;
using RenriVel.Accounts.Mail;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Settings.Privacy;
using RenriVel.Storage.Application;
using RenriVel.Storage.Cache;
using RenriVel.Storage.Contacts;
using RenriVel.Storage.EventArguments;
using RenriVel.Storage.Events;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Mail;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Accounts;

public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
	/// <summary>
	/// Each JsonSerializable attribute makes the System.Text.Json source generator emit metadata
	/// for that type into this partial class, so the class must stay partial and its body empty.
	/// The generated context has no metadata for unlisted types, so a new account configuration
	/// class needs its own attribute here. The three UnsupportedFields types share a simple name
	/// and would produce clashing generated properties, so TypeInfoPropertyName gives each a
	/// distinct name, such as ContactUnsupportedFields.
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
	[JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
	[JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
	[JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
	[JsonSerializable(typeof(ImapAccountConfiguration))]
	[JsonSerializable(typeof(JabberAccountConfiguration))]
	[JsonSerializable(typeof(OabAccountConfiguration))]
	[JsonSerializable(typeof(Pop3AccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
	[JsonSerializable(typeof(SmtpAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
	}
}
