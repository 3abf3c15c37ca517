/*
 * Supplies compile-time System.Text.Json metadata for account configurations, so they can be
 * serialized without reflection. The serializable types are the IAccountConfiguration interface,
 * each protocol's concrete configuration type, and three UnsupportedFields types for contacts,
 * events and tasks. The source generator reads these attributes and writes the body of the nested
 * partial context. Because the context also implements IAccountJsonSerializerContext,
 * DesktopAccountManager can pass it to code that expects that interface. A configuration type
 * missing from this list has no generated metadata here.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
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
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
	/// <summary>
	/// Each attribute makes the generator emit a JsonTypeInfo property on this context, named after
	/// the type's simple name by default. The three UnsupportedFields types share one simple name
	/// across the Contact, Schedule.Event and Schedule.Task namespaces. Without their
	/// TypeInfoPropertyName values, the generated properties would clash. With them, they become
	/// ContactUnsupportedFields, EventUnsupportedFields and TaskUnsupportedFields. The class body
	/// stays empty because the generator adds all its members.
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
	[JsonSerializable(typeof(MSGraphAccountConfiguration))]
	[JsonSerializable(typeof(OabAccountConfiguration))]
	[JsonSerializable(typeof(Pop3AccountConfiguration))]
	[JsonSerializable(typeof(RocketChatAccountConfiguration))]
	[JsonSerializable(typeof(SlackAccountConfiguration))]
	[JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
	[JsonSerializable(typeof(SmtpAccountConfiguration))]
	[JsonSerializable(typeof(TeamsAccountConfiguration))]
	[JsonSerializable(typeof(WebCalAccountConfiguration))]
	[JsonSerializable(typeof(SmarterMailAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
	}
}
