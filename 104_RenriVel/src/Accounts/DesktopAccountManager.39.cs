/*
 * Supplies DesktopAccountManager with a nested System.Text.Json source-generation context that
 * covers the account configuration interface, each concrete protocol configuration type and three
 * UnsupportedFields types. The source generator reads the JsonSerializable attributes at build
 * time and emits serialization metadata for every listed type. The context is private, so it can
 * only be used from code inside DesktopAccountManager.
 */
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.WebCal;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.DravaNor;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Handles operations with accounts.
    /// </summary>
    public sealed class DesktopAccountManager : AccountManager
    {
		/// <summary>
		/// Each JsonSerializable attribute adds one generated type-info property to this context. A
		/// configuration type left off the list gets no metadata here, so serializing or
		/// deserializing it through this context cannot use generated code. The Contact, Event and
		/// Task UnsupportedFields types share the same simple name. Without TypeInfoPropertyName,
		/// their generated properties would all be named UnsupportedFields and would collide, so
		/// each one gets its own name. The class is partial because the generator writes the rest
		/// of its body.
		/// </summary>
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(DravaNorAccountConfiguration))]
		
		[JsonSerializable(typeof(Mail.MailAccountConfiguration))]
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
		[JsonSerializable(typeof(Protocols.Teams.TeamsAccountConfiguration))]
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
