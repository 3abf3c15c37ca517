using System.Buffers;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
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
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.QuickActions;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using RenriVel.Storage.Collections;
using Task = System.Threading.Tasks.Task;

namespace RenriVel.Accounts
{
	/// <summary>
	/// A desktop implementation of an account management
	/// </summary>
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// The JSON serializer generation context for accounts
		/// </summary>
		/// <remarks>
		/// Creating a new account? You also need to register it here. Forgetting to do so results in random crashes 100% of the time.
		/// If you add any new model types to accounts (in deeper depths, e.g. IceWarpChatAccountConfiguration.HiddenConversations)
		/// that can contain account_types (and thus accounts as well), it also must be registered explicitly. Otherwise it results
		/// in some peculiar crashes decided by random.
		/// </remarks>
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(EmSyncAccountConfiguration))] // EmSync account
		[JsonSerializable(typeof(MailAccountConfiguration))] // Mail.MailAccount
		[JsonSerializable(typeof(DataFileAccountConfiguration))] // Storage.DataFileAccount
		[JsonSerializable(typeof(AirSyncAccountConfiguration))] // Protocol.AirSyncAccount
		[JsonSerializable(typeof(CalDavAccountConfiguration))] // Protocol.CalDavAccount
		[JsonSerializable(typeof(ExchangeAccountConfiguration))] // Protocol.ExchangeAccount
		[JsonSerializable(typeof(GdataCalendarAccountConfiguration))] // Protocol.GdataCalendarAccount
		[JsonSerializable(typeof(GdataContactsAccountConfiguration))] // Protocol.GdataContactsAccount
		[JsonSerializable(typeof(GdataSettingsAccountConfiguration))] // Protocol.GdataSettingsAccount
		[JsonSerializable(typeof(IceWarpSettingsAccountConfiguration))] // Protocol.IceWarpSettingsAccount
		[JsonSerializable(typeof(IceWarpChatAccountConfiguration))] // Protocol.IceWarpChatAccount
		[JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))] // Protocol.ImageWaySettingsAccount
		[JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))] // Protocol.IceWarpArchiveImapAccount
		[JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))] // Protocol.Imap.IceWarpDelegatedImapAccount
		[JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))] // Protocol.Imap.IceWarpPublicFolderImapAccount
		[JsonSerializable(typeof(DelegatedImapAccountConfiguration))] // Protocol.Imap.DelegatedImapAccount
		[JsonSerializable(typeof(PublicFolderImapAccountConfiguration))] // Protocol.Imap.PublicFolderImapAccount
		[JsonSerializable(typeof(ImapAccountConfiguration))] // Protocol.ImapAccount
		[JsonSerializable(typeof(JabberAccountConfiguration))] // Protocol.JabberAccount
		[JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))] // Protocol.MDaemonSettingsAccount
		[JsonSerializable(typeof(MSGraphAccountConfiguration))] // Protocol.MSGraphAccount
		[JsonSerializable(typeof(OabAccountConfiguration))] // Protocol.OabAccount
		[JsonSerializable(typeof(Pop3AccountConfiguration))] // Protocol.Pop3Account
		[JsonSerializable(typeof(RocketChatAccountConfiguration))] // Protocol.RocketChatAccount
		[JsonSerializable(typeof(SlackAccountConfiguration))] // Protocol.SlackAccount
		[JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))] // Protocol.SmarterMailSettingsAccount
		[JsonSerializable(typeof(SmtpAccountConfiguration))] // Protocol.SmtpAccount
		[JsonSerializable(typeof(TeamsAccountConfiguration))] // Protocol.TeamsAccount
		[JsonSerializable(typeof(WebCalAccountConfiguration))] // Protocol.WebCalAccount
		[JsonSerializable(typeof(SmarterMailAccountConfiguration))] // SmarterMailAccount
		[JsonSerializable(typeof(MatrixAccountConfiguration))] // Protocol.MatrixAccount
		[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
	}
}
