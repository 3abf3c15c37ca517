/*
 * Declares, inside DesktopAccountManager, a System.Text.Json source-generation context that holds
 * serialization metadata for the account configuration types and for the unsupported-field holders
 * of contacts, events and tasks. The nested class is private, so outside code sees it only through
 * the IAccountJsonSerializerContext interface it implements. Any class or base type the account
 * manager uses can reach it through that interface. The class body is empty because the
 * JsonSerializerContext source generator writes the members for each listed type into the other
 * half of the partial class.
 */
using RenriVel;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Logging;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Teams;
using RenriVel.Schedule;
using RenriVel.Protocols.DravaNor;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.WebCal;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Matrix;
using RenriVel.Accounts.Mail;
using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// Each attribute adds one type to this context, and a type missing from the list gets no
		/// generated metadata here, so a new account configuration class needs its own entry. The
		/// interface IAccountConfiguration is listed as well as the concrete classes. The three
		/// UnsupportedFields types share one simple name, so each takes a TypeInfoPropertyName to
		/// keep their generated properties apart, for example ContactUnsupportedFields and
		/// EventUnsupportedFields.
		/// </summary>
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(DravaNorAccountConfiguration))]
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
}
