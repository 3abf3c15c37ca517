/*
 * Registers every account configuration type, plus the unsupported-field holders for contacts,
 * events and tasks, with the System.Text.Json source generator. The generator then emits
 * serialization metadata for them at compile time in a context nested inside the desktop account
 * manager. The context also implements IAccountJsonSerializerContext, so it can be handed to code
 * that works through that interface instead of the concrete generated class.
 */
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Accounts.Mail;
using System.Collections.Concurrent;
using System.Text.Json.Serialization;
using System.Text.Json;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;

namespace RenriVel.Accounts;

/// <summary>
/// Manages all mail accounts that are accessible by the current user in a desktop environment.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
	/// <summary>
	/// Each JsonSerializable attribute tells the generator to produce type info for that exact
	/// type. A new account configuration type therefore needs its own line here, or this context
	/// will have no generated metadata for it. The three UnsupportedFields types share one simple
	/// name, so each gets its own TypeInfoPropertyName to keep the generated properties from
	/// colliding. The class stays partial and empty because the generator writes its members into
	/// the other part.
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
	[JsonSerializable(typeof(MatrixAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
	}
}
