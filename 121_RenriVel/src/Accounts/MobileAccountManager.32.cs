/*
 * Declares a System.Text.Json source-generation context nested inside the partial
 * MobileAccountManager, so account configuration types can be serialized through compile-time
 * generated metadata rather than runtime reflection. The context lists the IAccountConfiguration
 * interface, the mail and data-file configurations and each protocol-specific configuration, plus
 * three UnsupportedFields types. It is private to the manager and also implements
 * IAccountJsonSerializerContext, so other code can reach it only through that interface or the
 * manager itself.
 */
using System.CodeDom.Compiler;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.RalroVan;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;

namespace RenriVel.Accounts;

public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
	/// <summary>
	/// Each attribute makes the generator emit a type-info property for that type. A configuration
	/// type left off this list has no generated metadata in this context, so new account
	/// configuration types need an entry here. The three UnsupportedFields types share one simple
	/// name across the Contact, Event and Task namespaces. Their generated property names would
	/// collide, so TypeInfoPropertyName gives them distinct ones: ContactUnsupportedFields,
	/// EventUnsupportedFields and TaskUnsupportedFields. The class body stays empty because the
	/// source generator fills in the other half of this partial class.
	/// </summary>
	[JsonSerializable(typeof(IAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
	[JsonSerializable(typeof(DataFileAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, RenriVel.IAccountJsonSerializerContext
	{
	}
}
