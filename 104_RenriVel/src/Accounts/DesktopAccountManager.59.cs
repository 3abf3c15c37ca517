using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common;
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
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Security;
using RenriVel.Protocols.EmSync;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Protocols.Matrix;

namespace RenriVel.Accounts
{
	/// <summary>
	/// The account manager.
	/// </summary>
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// Source-generated System.Text.Json context: only the types listed here get serialization
		/// metadata, so every account configuration type that is saved must have its own attribute,
		/// or serializing it through this context fails at run time instead of falling back to
		/// reflection. Registering the interface alone does not cover the concrete types that
		/// implement it; each concrete configuration needs its own entry. The three
		/// UnsupportedFields types share a simple name, so each gets a distinct
		/// TypeInfoPropertyName; without it the generated properties on this context would collide
		/// and the generator would report a conflict. Changing one of those property names changes
		/// the generated member that callers use to reach that type's metadata. The class must stay
		/// partial and derive from JsonSerializerContext so the generator can supply the members
		/// that RenriVel.IAccountJsonSerializerContext is satisfied by. Nested types must also be
		/// partial.
		/// </summary>
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(EmSyncAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
		[JsonSerializable(typeof(DataFileAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.AirSync.AirSyncAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.CalDav.CalDavAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Exchange.ExchangeAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Imap.ImapAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Jabber.JabberAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Pop3.Pop3AccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Slack.SlackAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Smtp.SmtpAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Teams.TeamsAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.WebCal.WebCalAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, RenriVel.IAccountJsonSerializerContext
		{
		}
	}
}
