using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts.Mail;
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
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
	internal static IAccountJsonSerializerContext SerializerContext => AccountJsonSourceGenerationContext.Default;

	/// <summary>
	/// Source-generated serialization context for saved account settings. Each type read through
	/// GetAccountTypeInfo needs its own attribute here, because the Create_ methods it calls come
	/// from these attributes. Removing an attribute breaks the build rather than failing at
	/// runtime. The three UnsupportedFields types share the simple name UnsupportedFields, so each
	/// one (and its nullable form, which the CalDAV configuration holds) gets its own TypeInfoPropertyName to keep the generated property names apart.
	/// </summary>
	[JsonSerializable(typeof(IAccountConfiguration))]
	[JsonSerializable(typeof(Protocols.DravaNor.DravaNorAccountConfiguration))]
	[JsonSerializable(typeof(MailAccountConfiguration))]
	[JsonSerializable(typeof(DataFileAccountConfiguration))]
	[JsonSerializable(typeof(AirSyncAccountConfiguration))]
	[JsonSerializable(typeof(CalDavAccountConfiguration))]
	[JsonSerializable(typeof(ExchangeAccountConfiguration))]
	[JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
	[JsonSerializable(typeof(GdataContactsAccountConfiguration))]
	[JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
	[JsonSerializable(typeof(Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration))]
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
	[JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
	[JsonSerializable(typeof(Protocols.Matrix.MatrixAccountConfiguration))]
	[JsonSerializable(typeof(Protocols.RalroVan.RalroVanAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
	[JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields?), TypeInfoPropertyName = "NullableContactUnsupportedFields")]
	[JsonSerializable(typeof(Schedule.Event.UnsupportedFields?), TypeInfoPropertyName = "NullableEventUnsupportedFields")]
	[JsonSerializable(typeof(Schedule.Task.UnsupportedFields?), TypeInfoPropertyName = "NullableTaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		// Maps a stored configuration type name to metadata built with the caller's options. The
		// name must be the full namespace-qualified type name and must match exactly, since a
		// switch on strings is ordinal and case-sensitive. An unknown name returns null and does
		// not throw. A null typeName also falls through to null, because the constant patterns do
		// not match null. Callers must therefore handle null, for example by skipping that
		// account.
		public JsonTypeInfo? GetAccountTypeInfo(string typeName, JsonSerializerOptions options)
		{
			// The string keys are the names already saved in settings, not nameof() values.
			// Renaming or moving a configuration class does not change these keys, and existing
			// saved accounts keep loading only while the old string still appears here. The legacy
			// LicensingAccountConfiguration and IceWarpSettingsAccountConfiguration names are read as
			// ZaltaVexSettingsAccountConfiguration, so those entries are loaded through the IceWarp settings shape and no licensing type
			// is needed. When a new account kind is added, it needs both a JsonSerializable
			// attribute and an arm in this switch. IAccountConfiguration, the three
			// UnsupportedFields types and the mail, delegated and public-folder IMAP types stay
			// registered on the context, but only the names listed here can be resolved from a
			// stored type name.
			return typeName switch
			{
				"RenriVel.Protocols.EmSync.EmSyncAccountConfiguration" => Create_DravaNorAccountConfiguration(options),
				"RenriVel.Protocols.DravaNor.DravaNorAccountConfiguration" => Create_DravaNorAccountConfiguration(options),
				"RenriVel.Licensing.LicensingAccountConfiguration" => Create_ZaltaVexSettingsAccountConfiguration(options),
				"RenriVel.Accounts.Mail.MailAccountConfiguration" => Create_MailAccountConfiguration(options),
				"RenriVel.Accounts.DataFileAccountConfiguration" => Create_DataFileAccountConfiguration(options),
				"RenriVel.Protocols.AirSync.AirSyncAccountConfiguration" => Create_AirSyncAccountConfiguration(options),
				"RenriVel.Protocols.CalDav.CalDavAccountConfiguration" => Create_CalDavAccountConfiguration(options),
				"RenriVel.Protocols.Exchange.ExchangeAccountConfiguration" => Create_ExchangeAccountConfiguration(options),
				"RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration" => Create_GdataCalendarAccountConfiguration(options),
				"RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration" => Create_GdataContactsAccountConfiguration(options),
				"RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration" => Create_GdataSettingsAccountConfiguration(options),
				"RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration" => Create_IceWarpChatAccountConfiguration(options),
				"RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration" => Create_ZaltaVexSettingsAccountConfiguration(options),
				"RenriVel.Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration" => Create_ZaltaVexSettingsAccountConfiguration(options),
				"RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration" => Create_ImageWaySettingsAccountConfiguration(options),
				"RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration" => Create_IceWarpArchiveImapAccountConfiguration(options),
				"RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration" => Create_IceWarpDelegatedImapAccountConfiguration(options),
				"RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration" => Create_IceWarpPublicFolderImapAccountConfiguration(options),
				"RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration" => Create_DelegatedImapAccountConfiguration(options),
				"RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration" => Create_PublicFolderImapAccountConfiguration(options),
				"RenriVel.Protocols.Imap.ImapAccountConfiguration" => Create_ImapAccountConfiguration(options),
				"RenriVel.Protocols.Jabber.JabberAccountConfiguration" => Create_JabberAccountConfiguration(options),
				"RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration" => Create_OabAccountConfiguration(options),
				"RenriVel.Protocols.Pop3.Pop3AccountConfiguration" => Create_Pop3AccountConfiguration(options),
				"RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration" => Create_RocketChatAccountConfiguration(options),
				"RenriVel.Protocols.Slack.SlackAccountConfiguration" => Create_SlackAccountConfiguration(options),
				"RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration" => Create_SmarterMailSettingsAccountConfiguration(options),
				"RenriVel.Protocols.Smtp.SmtpAccountConfiguration" => Create_SmtpAccountConfiguration(options),
				"RenriVel.Protocols.Teams.TeamsAccountConfiguration" => Create_TeamsAccountConfiguration(options),
				"RenriVel.Protocols.WebCal.WebCalAccountConfiguration" => Create_WebCalAccountConfiguration(options),
				"RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration" => Create_SmarterMailAccountConfiguration(options),
				"RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration" => Create_MDaemonSettingsAccountConfiguration(options),
				"RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration" => Create_MSGraphAccountConfiguration(options),
				"RenriVel.Protocols.Matrix.MatrixAccountConfiguration" => Create_MatrixAccountConfiguration(options),
				"RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration" => Create_RalroVanAccountConfiguration(options),
				_ => null
			};
		}

		/// <summary>
		/// Reads a stored account configuration of the named type, with the reader on its
		/// StartObject token. An assembly-qualified name is compared by its part before the first
		/// comma; an unknown type gives null.
		/// </summary>
		public object? DeserializeAccountConfiguration(string typeName, ref Utf8JsonReader reader, JsonSerializerOptions options)
		{
			int commaIndex = typeName.IndexOf(',');
			if (commaIndex > 0)
				typeName = typeName.Substring(0, commaIndex).TrimEnd();

			var typeInfo = GetAccountTypeInfo(typeName, options);
			return typeInfo == null ? null : JsonSerializer.Deserialize(ref reader, typeInfo);
		}
	}
}
