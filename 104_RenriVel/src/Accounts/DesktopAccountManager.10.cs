/*
 * Reads a delegated IMAP account configuration from JSON by hand, within a source-generated
 * serializer context that registers the account configuration types and three same-named
 * unsupported-field types. The reader is walked token by token. It requires an opening brace, then
 * for each property name it moves to the value and switches on the name to set the matching
 * property. Nested values go through the options' type info or through the context's shared Read
 * helpers. Unknown names are skipped, and the object is returned at its closing brace; malformed
 * or truncated input throws.
 */
namespace RenriVel.Accounts;

using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Data;
using RenriVel.Logging;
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
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;

public sealed partial class DesktopAccountManager : AccountManager
{
	/// <summary>
	/// Three of these types are all named UnsupportedFields, so each gets its own
	/// TypeInfoPropertyName. Without that, the generated type info properties would collide.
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
	[JsonSerializable(typeof(SmarterMailAccountConfiguration))]
	[JsonSerializable(typeof(MatrixAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
	[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		// Expects the reader to be on the configuration's StartObject token. On success it returns
		// with the reader on the matching EndObject, so the caller's next Read moves past the
		// whole object.
		private static DelegatedImapAccountConfiguration Deserialize_RenriVel_Protocols_Imap_DelegatedImapAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
		{
			// Resolves JsonTypeInfo<T> from the options' resolver rather than by reflection, so T
			// must be resolvable through those options. The returned type info is cast to the
			// generic form before deserializing.
			static T ReadValue<T>(ref Utf8JsonReader valueReader, JsonSerializerOptions valueOptions) =>
				JsonSerializer.Deserialize(ref valueReader, (JsonTypeInfo<T>)valueOptions.GetTypeInfo(typeof(T)));

			// Only an object is accepted here; a bare string, number, array or null token fails at
			// once.
			if (reader.TokenType != JsonTokenType.StartObject)
				throw new JsonException();

			// Properties that do not appear in the JSON keep whatever value the constructor gave
			// them.
			var configuration = new DelegatedImapAccountConfiguration();
			while (reader.Read())
			{
				// Nested values are fully consumed by Deserialize, the helpers or Skip. Any
				// EndObject seen at this point is therefore this object's own closing brace.
				if (reader.TokenType == JsonTokenType.EndObject)
					return configuration;

				if (reader.TokenType != JsonTokenType.PropertyName)
					throw new JsonException();

				// Names match case-sensitively. For example, "host" does not hit the "Host" case;
				// it falls to the default branch and is skipped.
				string propertyName = reader.GetString();
				// Advances from the property name to its value. If the input ends right after a
				// name, it throws.
				if (!reader.Read())
					throw new JsonException();

				// Checked once per value. Non-nullable targets such as Port or Enabled get no null
				// guard, so a null token there makes GetInt32 or GetBoolean throw.
				bool isNull = reader.TokenType == JsonTokenType.Null;
				switch (propertyName)
				{
					case "Namespace":
						// No null guard here; how a null token is handled is left to the resolved
						// type info.
						configuration.Namespace = ReadValue<RenriVel.Imap.Base.Namespace>(ref reader, options);
						break;
					case "AutodetectDelegatedAccounts":
						// Stored as a nullable bool, so a JSON null stays distinct from an
						// explicit false.
						configuration.AutodetectDelegatedAccounts = isNull ? null : reader.GetBoolean();
						break;
					case "AutodetectPublicFolders":
						configuration.AutodetectPublicFolders = isNull ? null : reader.GetBoolean();
						break;
					case "DelegatedAccountPaths":
						// DelegatedAccountPaths, PublicFolderPaths and IgnoredPaths are all read
						// as the same PathMatch array type.
						configuration.DelegatedAccountPaths = ReadValue<ImapAccountConfiguration.PathMatch[]>(ref reader, options);
						break;
					case "PublicFolderPaths":
						configuration.PublicFolderPaths = ReadValue<ImapAccountConfiguration.PathMatch[]>(ref reader, options);
						break;
					case "UseMailCategories":
						configuration.UseMailCategories = reader.GetBoolean();
						break;
					case "IncludeInFilteredGlobalFolders":
						configuration.IncludeInFilteredGlobalFolders = reader.GetBoolean();
						break;
					case "Host":
						configuration.Host = isNull ? null : reader.GetString();
						break;
					case "Port":
						configuration.Port = reader.GetInt32();
						break;
					case "SSL":
						// Enum values go through ReadEnum, the same helper used for the
						// credentials model and the server type.
						configuration.SSL = ReadEnum<TlsType>(ref reader);
						break;
					case "BindingConfigurationUID":
						configuration.BindingConfigurationUID = isNull ? null : reader.GetString();
						break;
					case "AccountCredentialsModel":
						configuration.AccountCredentialsModel = ReadEnum<CredentialsModelTypes>(ref reader);
						break;
					case "SentPath":
						configuration.SentPath = isNull ? null : reader.GetString();
						break;
					case "DraftsPath":
						configuration.DraftsPath = isNull ? null : reader.GetString();
						break;
					case "TrashPath":
						configuration.TrashPath = isNull ? null : reader.GetString();
						break;
					case "SpamPath":
						configuration.SpamPath = isNull ? null : reader.GetString();
						break;
					case "ArchivePath":
						configuration.ArchivePath = isNull ? null : reader.GetString();
						break;
					case "AllPath":
						configuration.AllPath = isNull ? null : reader.GetString();
						break;
					case "AutodetectFolderNames":
						configuration.AutodetectFolderNames = reader.GetBoolean();
						break;
					case "CreateLocalizedSpecialFolders":
						configuration.CreateLocalizedSpecialFolders = reader.GetBoolean();
						break;
					case "UseImapOutbox":
						configuration.UseImapOutbox = reader.GetBoolean();
						break;
					case "SharedOwners":
						// A null token short-circuits to null before ReadArray runs. Otherwise
						// each element is read with GetString, so a non-string element throws.
						configuration.SharedOwners = isNull
							? null
							: ReadArray<string>(ref reader, (ref Utf8JsonReader itemReader, JsonSerializerOptions itemOptions) => itemReader.GetString(), options);
						break;
					case "ServerType":
						configuration.ServerType = ReadEnum<ImapServerType>(ref reader);
						break;
					case "NotificationSettings":
						// The null check comes first because the collection helper is not given
						// the null token.
						configuration.NotificationSettings = isNull ? null : ReadNotificationSettingCollection(ref reader);
						break;
					case "ServerSupportsTags":
						configuration.ServerSupportsTags = reader.GetBoolean();
						break;
					case "ShowLocalTagsOnly":
						configuration.ShowLocalTagsOnly = reader.GetBoolean();
						break;
					case "HideTagImportantManualMode":
						configuration.HideTagImportantManualMode = reader.GetBoolean();
						break;
					case "HideTagImportant":
						configuration.HideTagImportant = reader.GetBoolean();
						break;
					case "SilentErrorReporting":
						configuration.SilentErrorReporting = ReadValue<ImapAccountConfiguration.SilentErrorReportingConfiguration>(ref reader, options);
						break;
					case "LimitedSyncEnabled":
						configuration.LimitedSyncEnabled = reader.GetBoolean();
						break;
					case "LimitedSyncWindow":
						// LimitedSyncWindow is parsed by the shared ReadTimeSpan helper, with no
						// null guard.
						configuration.LimitedSyncWindow = ReadTimeSpan(ref reader);
						break;
					case "IgnoredPaths":
						configuration.IgnoredPaths = ReadValue<ImapAccountConfiguration.PathMatch[]>(ref reader, options);
						break;
					case "MaximumMailSendingSize":
						// Nullable long. A number outside the Int64 range makes GetInt64 throw
						// instead of wrapping.
						configuration.MaximumMailSendingSize = isNull ? null : reader.GetInt64();
						break;
					case "EnablePushNotificationsRemoteLogs":
						configuration.EnablePushNotificationsRemoteLogs = reader.GetBoolean();
						break;
					case "SyncMessagesRaw":
						configuration.SyncMessagesRaw = reader.GetBoolean();
						break;
					case "DisableHybridMode":
						configuration.DisableHybridMode = reader.GetBoolean();
						break;
					case "UseThreadId":
						configuration.UseThreadId = reader.GetBoolean();
						break;
					case "AccountName":
						configuration.AccountName = isNull ? null : reader.GetString();
						break;
					case "Credentials":
						configuration.Credentials = isNull ? null : ReadCredentialsConfiguration(ref reader, options);
						break;
					case "Enabled":
						configuration.Enabled = reader.GetBoolean();
						break;
					case "DisabledByRestriction":
						configuration.DisabledByRestriction = reader.GetBoolean();
						break;
					case "Priority":
						configuration.Priority = reader.GetInt32();
						break;
					case "EnableLog":
						configuration.EnableLog = reader.GetBoolean();
						break;
					case "ContactProviderEnabled":
						configuration.ContactProviderEnabled = reader.GetBoolean();
						break;
					case "CreationTime":
						// GetDateTime needs a string token in ISO 8601 form. Any other token type,
						// or text that does not parse, throws.
						configuration.CreationTime = reader.GetDateTime();
						break;
					case "VersionString":
						configuration.VersionString = isNull ? null : reader.GetString();
						break;
					case "AvatarType":
						configuration.AvatarType = isNull ? null : reader.GetInt32();
						break;
					case "Avatar":
						// Decodes base64 text into raw bytes. For example, "AQID" becomes the
						// three bytes 1, 2 and 3.
						configuration.Avatar = isNull ? null : reader.GetBytesFromBase64();
						break;
					case "AccountGroup":
						configuration.AccountGroup = isNull ? null : reader.GetString();
						break;
					case "SyncServerVersion":
						// Non-nullable: a null token or a value outside the Int64 range throws.
						configuration.SyncServerVersion = reader.GetInt64();
						break;
					case "EmSyncPayloadFormatVersion":
						configuration.EmSyncPayloadFormatVersion = isNull ? null : reader.GetInt32();
						break;
					case "IsModifiedOnClient":
						configuration.IsModifiedOnClient = reader.GetBoolean();
						break;
					case "SyncServerId":
						configuration.SyncServerId = isNull ? null : reader.GetString();
						break;
					default:
						// Skip steps over the entire value, including nested objects and arrays.
						// For example, "Extra":{"a":[1]} is passed over whole, and the next Read
						// lands on the following name or the closing brace.
						reader.Skip();
						break;
				}
			}

			// Reached only when Read runs out of input before this object's closing brace, meaning
			// the JSON is truncated.
			throw new JsonException();
		}
	}
}
