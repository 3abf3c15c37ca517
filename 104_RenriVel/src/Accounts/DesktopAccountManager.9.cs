/*
 * Reads an IceWarp public-folder IMAP account configuration from JSON by walking a Utf8JsonReader
 * token by token and assigning each recognised property to a new configuration object. Simple
 * scalars are read inline. Nested values such as the namespace, path arrays and error-reporting
 * settings are handed back to the serializer through the type metadata found in the options.
 * Enums, time spans, string arrays, notification settings and credentials go to helper methods
 * such as ReadEnum and ReadTimeSpan. The caller must position the reader on the object's opening
 * brace, and on success the reader rests on that object's closing brace.
 */
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Logging;
using RenriVel.Storage;

namespace RenriVel.Accounts
{
	/// <summary>
	/// Holds a JSON serializer context whose attributes register the account configuration types
	/// for metadata lookup. The TypeInfoPropertyName values give the three types that are all named
	/// UnsupportedFields distinct property names on the context, because the context otherwise
	/// names each metadata property after the type's simple name and the three would clash.
	/// </summary>
	public sealed class DesktopAccountManager : AccountManager
	{
		// serialization types
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(Protocols.DravaNor.DravaNorAccountConfiguration))]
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
		[JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
		[JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
			// Unknown properties are skipped, and properties absent from the JSON keep the
			// defaults of the parameterless constructor. Any structural problem ends the read with
			// JsonException rather than returning a partly filled object.
			private static Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration Deserialize_RenriVel_Protocols_Imap_IceWarpPublicFolderImapAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
			{
				// A null literal is rejected here as well, so any null handling for the whole
				// configuration has to happen before this call.
				if (reader.TokenType != JsonTokenType.StartObject)
					throw new JsonException();

				var configuration = new Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration();
				// Each case must leave the reader on the last token of its value. The next Read
				// then lands on either the next property name or this object's EndObject, and a
				// nested object's closing brace is never mistaken for this one.
				while (reader.Read())
				{
					if (reader.TokenType == JsonTokenType.EndObject)
						return configuration;
					// Rejects a value that appears where a property name should be, which only
					// happens in malformed input.
					if (reader.TokenType != JsonTokenType.PropertyName)
						throw new JsonException();

					// On a property-name token GetString returns the unescaped name, so an escaped
					// spelling of "Host" still matches its case.
					string propertyName = reader.GetString();
					// Moves from the name to its value; false here means the input ends in the
					// middle of a property.
					if (!reader.Read())
						throw new JsonException();

					// Matching is ordinal and case-sensitive, so "host" falls to the default
					// branch and is ignored. If a name appears twice, the later value wins because
					// each case simply overwrites the field.
					switch (propertyName)
					{
						case "Namespace":
							configuration.Namespace = DeserializeValue<RenriVel.Imap.Base.Namespace>(ref reader, options);
							break;
						case "AutodetectDelegatedAccounts":
							// Nullable fields test for a JSON null first, so both autodetect flags
							// stay null when the document says null instead of becoming false.
							configuration.AutodetectDelegatedAccounts = reader.TokenType == JsonTokenType.Null ? null : reader.GetBoolean();
							break;
						case "AutodetectPublicFolders":
							configuration.AutodetectPublicFolders = reader.TokenType == JsonTokenType.Null ? null : reader.GetBoolean();
							break;
						case "DelegatedAccountPaths":
							configuration.DelegatedAccountPaths = DeserializeValue<Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(ref reader, options);
							break;
						case "PublicFolderPaths":
							configuration.PublicFolderPaths = DeserializeValue<Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(ref reader, options);
							break;
						case "UseMailCategories":
							// Non-nullable fields call GetBoolean, GetInt32 and similar methods
							// directly. Those throw InvalidOperationException when the token is
							// null or of another kind, so {"UseMailCategories": null} aborts the
							// whole read.
							configuration.UseMailCategories = reader.GetBoolean();
							break;
						case "IncludeInFilteredGlobalFolders":
							configuration.IncludeInFilteredGlobalFolders = reader.GetBoolean();
							break;
						case "Host":
							configuration.Host = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "Port":
							// GetInt32 throws FormatException for numbers outside the Int32 range,
							// such as 3000000000, or for numbers with a fraction.
							configuration.Port = reader.GetInt32();
							break;
						case "SSL":
							configuration.SSL = ReadEnum<TlsType>(ref reader);
							break;
						case "BindingConfigurationUID":
							configuration.BindingConfigurationUID = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "AccountCredentialsModel":
							configuration.AccountCredentialsModel = ReadEnum<CredentialsModelTypes>(ref reader);
							break;
						case "SentPath":
							configuration.SentPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "DraftsPath":
							configuration.DraftsPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "TrashPath":
							configuration.TrashPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "SpamPath":
							configuration.SpamPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "ArchivePath":
							configuration.ArchivePath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "AllPath":
							configuration.AllPath = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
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
							// A null array stays null. Inside the array each element is read with
							// GetString, so a null element becomes a null entry rather than an
							// error.
							configuration.SharedOwners = reader.TokenType == JsonTokenType.Null
								? null
								: ReadArray<string>(ref reader, (ref Utf8JsonReader itemReader, JsonSerializerOptions itemOptions) => itemReader.GetString(), options);
							break;
						case "ServerType":
							configuration.ServerType = ReadEnum<Protocols.Imap.ImapServerType>(ref reader);
							break;
						case "NotificationSettings":
							configuration.NotificationSettings = reader.TokenType == JsonTokenType.Null ? null : ReadNotificationSettingCollection(ref reader);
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
							configuration.SilentErrorReporting = DeserializeValue<Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration>(ref reader, options);
							break;
						case "LimitedSyncEnabled":
							configuration.LimitedSyncEnabled = reader.GetBoolean();
							break;
						case "LimitedSyncWindow":
							configuration.LimitedSyncWindow = ReadTimeSpan(ref reader);
							break;
						case "IgnoredPaths":
							configuration.IgnoredPaths = DeserializeValue<Protocols.Imap.ImapAccountConfiguration.PathMatch[]>(ref reader, options);
							break;
						case "MaximumMailSendingSize":
							// This value is read as Int64, so sizes above 2147483647 are accepted,
							// unlike the Int32 fields such as Port.
							configuration.MaximumMailSendingSize = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt64();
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
							configuration.AccountName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "Credentials":
							configuration.Credentials = reader.TokenType == JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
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
							// GetDateTime accepts only ISO 8601 text; any other string format
							// throws FormatException.
							configuration.CreationTime = reader.GetDateTime();
							break;
						case "VersionString":
							configuration.VersionString = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "AvatarType":
							configuration.AvatarType = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
							break;
						case "Avatar":
							// The avatar is stored as base64 text and decoded to raw bytes here;
							// malformed base64 throws FormatException.
							configuration.Avatar = reader.TokenType == JsonTokenType.Null ? null : reader.GetBytesFromBase64();
							break;
						case "AccountGroup":
							configuration.AccountGroup = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "SyncServerVersion":
							configuration.SyncServerVersion = reader.GetInt64();
							break;
						case "DravaNorPayloadFormatVersion":
							configuration.DravaNorPayloadFormatVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
							break;
						case "IsModifiedOnClient":
							configuration.IsModifiedOnClient = reader.GetBoolean();
							break;
						case "SyncServerId":
							configuration.SyncServerId = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						default:
							// Skip moves past the entire value, including a nested object or
							// array, so an unrecognised property cannot leave the reader inside
							// its value and derail the loop.
							reader.Skip();
							break;
					}
				}
				// This is reached only when Read returns false before the closing brace, which
				// means the input was truncated.
				throw new JsonException();

				// This is a static local helper that takes the reader by ref, so the outer loop
				// continues from wherever the nested deserializer stops.
				static T DeserializeValue<T>(ref Utf8JsonReader valueReader, JsonSerializerOptions valueOptions)
				{
					// Resolves metadata for T through the options and casts it to the typed form.
					// The options passed in must be able to supply that metadata, or GetTypeInfo
					// throws before anything is read.
					return JsonSerializer.Deserialize(ref valueReader, (JsonTypeInfo<T>)valueOptions.GetTypeInfo(typeof(T)));
				}
			}
		}
	}
}
