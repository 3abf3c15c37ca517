/*
 * Declares a compile-time System.Text.Json serializer context nested inside the account manager.
 * The listed account configuration types, and the contact, event and task unsupported-field types,
 * get generated serialization metadata instead of relying on runtime reflection. The class body
 * stays empty because the source generator writes the rest of the partial class from the
 * attributes. It also implements IAccountJsonSerializerContext, so code that accepts that
 * interface can be handed this generated context.
 */
using System.Text.Json.Serialization;

#nullable enable

namespace RenriVel.Accounts
{
	public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
	{
		/// <summary>
		/// Each type serialized through this context needs its own entry, and a type left off gets
		/// no generated metadata here. The three UnsupportedFields types share one simple name, so
		/// each sets TypeInfoPropertyName to keep the generated properties from clashing.
		/// </summary>
		[JsonSerializable (typeof (IAccountConfiguration))]
		[JsonSerializable (typeof (Mail.MailAccountConfiguration))]
		[JsonSerializable (typeof (DataFileAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.AirSync.AirSyncAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.CalDav.CalDavAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Exchange.ExchangeAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Gdata.GdataCalendarAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Gdata.GdataContactsAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Gdata.GdataSettingsAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Imap.DelegatedImapAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Imap.PublicFolderImapAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Imap.ImapAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Jabber.JabberAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.OfflineAddressBook.OabAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Pop3.Pop3AccountConfiguration))]
		[JsonSerializable (typeof (Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.Smtp.SmtpAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.RalroVan.RalroVanAccountConfiguration))]
		[JsonSerializable (typeof (Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
		[JsonSerializable (typeof (Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable (typeof (Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable (typeof (Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
		}

	}
}
