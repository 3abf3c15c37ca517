/*
 * Declares, inside MobileAccountManager, a System.Text.Json source-generation context that holds
 * compile-time serialization metadata for the account configuration types and the three
 * UnsupportedFields types. The class body is empty because the JSON source generator fills in the
 * other half of this partial class from the JsonSerializable attributes. The context also
 * implements IAccountJsonSerializerContext, so code can take it through that interface as well as
 * through the JsonSerializerContext base class.
 */
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Utils.Buffers;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Schedule;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.RalroVan;
using RenriVel.Storage.Folders;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;

namespace RenriVel.Accounts
{
	/// <summary>
	/// Mobile account manager.
	/// </summary>
	public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
	{
		#region AccountJsonSourceGenerationContext

		/// <summary>
		/// Each attribute asks the generator for metadata on one type, so a configuration type
		/// missing from this list gets no generated metadata from this context. The generator names
		/// each metadata property after the type's simple name. The three UnsupportedFields types
		/// share that name across the Contact, Event and Task namespaces, so each one sets its own
		/// TypeInfoPropertyName to keep the generated properties from colliding.
		/// </summary>
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(MailAccountConfiguration))]
		[JsonSerializable(typeof(DataFileAccountConfiguration))]
		[JsonSerializable(typeof(AirSyncAccountConfiguration))]
		[JsonSerializable(typeof(CalDavAccountConfiguration))]
		[JsonSerializable(typeof(ExchangeAccountConfiguration))]
		[JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
		[JsonSerializable(typeof(GdataContactsAccountConfiguration))]
		[JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
		[JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
		[JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
		[JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(ImapAccountConfiguration))]
		[JsonSerializable(typeof(JabberAccountConfiguration))]
		[JsonSerializable(typeof(OabAccountConfiguration))]
		[JsonSerializable(typeof(Pop3AccountConfiguration))]
		[JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
		[JsonSerializable(typeof(SmtpAccountConfiguration))]
		[JsonSerializable(typeof(RalroVanAccountConfiguration))]
		[JsonSerializable(typeof(SmarterMailAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
		}
		#endregion
	}
}
