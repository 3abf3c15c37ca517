/*
 * Declares a compile-time generated System.Text.Json metadata context nested inside
 * DesktopAccountManager. The context covers the account configuration types of each protocol
 * namespace imported here, plus three separate UnsupportedFields types. Because the context is
 * partial and derives from JsonSerializerContext, the System.Text.Json source generator fills in
 * its metadata at build time, so these types can be serialized without runtime reflection. The
 * context also implements IAccountJsonSerializerContext, which makes it usable wherever the
 * account code expects that interface.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Abstractions;
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.DravaNor;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting.GoToWebinar;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Schedule.Contact;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Accounts.Mail;

using RenriVel.Protocols.Matrix;


namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// Each JsonSerializable attribute makes the generator emit type metadata for one type, and
		/// a type left off this list gets no generated metadata from this context. So a new account
		/// configuration class needs its own line here before this context can serialize it. The
		/// Contact, Event and Task namespaces each have a type named UnsupportedFields, so each
		/// gets a distinct TypeInfoPropertyName, because generated property names would otherwise
		/// collide. SmarterMailAccountConfiguration is written with its full
		/// OnlineMeeting.SmarterMail namespace so it binds to that type even though another
		/// SmarterMail namespace is also imported.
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
