using RenriVel.Collections;
using RenriVel.Drafts;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.Mail.Headers;
using RenriVel.Offline.Synchronization;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Exchange.AutoDiscover;
using RenriVel.Protocols.Exchange.WebServices;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Jabber.Extensions;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Push;
using RenriVel.Push.Api;
using RenriVel.Push.Api.Client;
using RenriVel.Push.Api.Contracts;
using RenriVel.Push.Api.Jmap;
using RenriVel.Push.Core;
using RenriVel.Push.Core.Contracts;
using RenriVel.Push.Core.Jmap.RealTime;
using System.Threading.Tasks;
using RenriVel.Protocols.RalroVan;
using RenriVel.Accounts.Mail;
using RenriVel.Exceptions;
using RenriVel.Mail.Incoming;
using RenriVel.Schedule;
using System.Text.Json;
using System.Text.Json.Serialization;

using RenriVel.Settings;
using RenriVel.Contact;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;

namespace RenriVel.Accounts
{
	public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
	{
		/// <summary>
		/// Source-generated System.Text.Json metadata for account settings, so they are saved and
		/// loaded without runtime reflection. A type missing from this list has no generated
		/// metadata, so serializing it through this context fails instead of falling back to
		/// reflection; every new setting type needs its own attribute here. The three nested
		/// UnsupportedFields types share one simple name, which would give clashing generated
		/// property names, so each gets a distinct TypeInfoPropertyName. The fully qualified
		/// SmarterMailAccountConfiguration is needed because both RenriVel.Protocols.SmarterMail
		/// and RenriVel.Protocols.OnlineMeeting.SmarterMail are imported. IAccountConfiguration
		/// is listed alongside the concrete types; metadata for an interface covers only its own
		/// members, so each concrete configuration is registered separately.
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
		[JsonSerializable(typeof(ImapAccountConfiguration))]
		[JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
		[JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
		[JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
		[JsonSerializable(typeof(JabberAccountConfiguration))]
		[JsonSerializable(typeof(OabAccountConfiguration))]
		[JsonSerializable(typeof(Pop3AccountConfiguration))]
		[JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
		[JsonSerializable(typeof(SmtpAccountConfiguration))]
		[JsonSerializable(typeof(RalroVanAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, RenriVel.IAccountJsonSerializerContext
		{
		}
	}
}
