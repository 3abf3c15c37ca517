/*
 * Declares, inside the desktop account manager, a System.Text.Json source-generated serializer
 * context for each protocol's account configuration type and for the unsupported-field holders of
 * contacts, events and tasks. At compile time the JSON source generator reads the JsonSerializable
 * attributes and writes type metadata into the partial class. Serialization of these types can
 * then run from generated code instead of runtime reflection. The context is private to the
 * manager and also implements IAccountJsonSerializerContext.
 */
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;

namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// Each listed type gets a generated JsonTypeInfo property on this context, named after the
		/// type by default. A type left off this list gets no generated metadata here, so a new
		/// configuration class needs its own attribute. The three UnsupportedFields types share one
		/// simple name, so TypeInfoPropertyName gives them distinct property names such as
		/// ContactUnsupportedFields and keeps the generated members from clashing. The class must
		/// stay partial because the generator supplies the rest of its body.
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
		[JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
		[JsonSerializable(typeof(MatrixAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
		}
	}
}
