/*
 * Declares, inside the partial account manager, a System.Text.Json source-generated serializer
 * context that lists the account configuration types and three unsupported-field types it can
 * handle. Because it derives from JsonSerializerContext and is partial, the System.Text.Json
 * source generator supplies its body at build time, creating type metadata for each listed type.
 * Serialization can then use this metadata instead of inspecting those types by reflection at
 * runtime. The context also implements IAccountJsonSerializerContext.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Abstractions;
using RenriVel.Accounts.Mail;
using RenriVel.Ai;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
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
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using Microsoft.Win32;
using RenriVel.Utils;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.Matrix;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;

namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// Each JsonSerializable attribute tells the generator to create metadata for one type,
		/// plus the types reachable from it. A configuration type missing from this list gets no
		/// metadata unless some listed type reaches it, so a new configuration type should be added
		/// here. The generator names each metadata property after the type's simple name. The three
		/// UnsupportedFields types, from the contact, event and task namespaces, share that simple
		/// name and would otherwise produce the same property name. TypeInfoPropertyName gives them
		/// distinct names, such as ContactUnsupportedFields. The online-meeting SmarterMail
		/// configuration is written with its full name to tell it apart from the other SmarterMail
		/// namespace imported above.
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
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext { }
	}
}
