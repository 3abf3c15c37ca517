/*
 * Gives the desktop account manager a compile-time System.Text.Json serializer context covering
 * the configuration type of each supported protocol account, plus the unsupported-field holders
 * for contacts, events and tasks. The nested context is declared partial and left empty because
 * the System.Text.Json source generator writes its body, producing type metadata for every listed
 * type. It also implements IAccountJsonSerializerContext, so it can be handed around through that
 * interface.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Schedule;
using System.Text.Json.Serialization;
using RenriVel.Contact;

namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// The generator only emits metadata for types named in a JsonSerializable attribute, so a
		/// new account configuration type must be added here as well. The three UnsupportedFields
		/// types share one simple name. Without distinct TypeInfoPropertyName values the generated
		/// properties for them would collide, so each gets its own name, such as
		/// ContactUnsupportedFields.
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
		[JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
		}
	}
}
