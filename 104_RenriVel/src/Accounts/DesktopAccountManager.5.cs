/*
 * Declares compile-time JSON metadata for the account configuration types and the contact, event
 * and task unsupported-field types that the desktop account manager serializes. The
 * System.Text.Json source generator reads the attributes on the nested context and emits the type
 * information, so these types can be serialized and deserialized through the context without
 * runtime reflection.
 */
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.UI;

namespace RenriVel.Accounts
{
	/// <summary>
	/// Desktop Account Manager
	/// </summary>
	public sealed partial class DesktopAccountManager : AccountManager
	{
		#region JSON

		/// <summary>
		/// Each JsonSerializable attribute makes the source generator emit a metadata property for
		/// that type on this partial class, which is why the class body is empty and must stay
		/// partial. A configuration type missing from this list has no metadata in this context.
		/// The three UnsupportedFields types share one simple name, so TypeInfoPropertyName gives
		/// each a distinct generated property name; without it the generated names would collide.
		/// Any new type with an already-used simple name needs the same treatment.
		/// </summary>
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.EmSync.EmSyncAccountConfiguration))]
		[JsonSerializable(typeof(Mail.MailAccountConfiguration))]
		[JsonSerializable(typeof(DataFileAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.AirSync.AirSyncAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.CalDav.CalDavAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Exchange.ExchangeAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Gdata.GdataCalendarAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Gdata.GdataContactsAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Gdata.GdataSettingsAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Imap.DelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Imap.PublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Imap.ImapAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Jabber.JabberAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.MDaemon.MDaemonSettingsAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.MSGraph.MSGraphAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.OfflineAddressBook.OabAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
		[JsonSerializable(typeof(Protocols.RocketChat.RocketChatAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Slack.SlackAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Smtp.SmtpAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Teams.TeamsAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.WebCal.WebCalAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.Matrix.MatrixAccountConfiguration))]
		[JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
		}

		#endregion JSON
	}
}
