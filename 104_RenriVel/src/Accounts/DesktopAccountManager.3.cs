/*
 * Reads saved account configurations from JSON, picking a reader by the configuration's type name.
 * The nested context has the System.Text.Json source generator build metadata for every listed
 * configuration type. DeserializeAccountConfiguration turns a possibly assembly-qualified type
 * name into a bare full name and hands the reader to a matching per-type method. The EmSync reader
 * shown here walks the object token by token, reading simple values itself and passing nested
 * objects and collections to JsonSerializer with type metadata looked up from the caller's
 * options.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// Each attribute makes the source generator emit JsonTypeInfo metadata for one type. The
		/// three UnsupportedFields types share a simple name, so TypeInfoPropertyName gives each
		/// generated property its own name and keeps them from colliding.
		/// </summary>
		[JsonSerializable(typeof(IAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Protocols.EmSync.EmSyncAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Accounts.Mail.MailAccountConfiguration))]
		[JsonSerializable(typeof(RenriVel.Accounts.DataFileAccountConfiguration))]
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
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
			// Returns the configuration read from the reader for the given type name, or null when
			// the name matches no case. The per-type readers expect the reader to sit on the
			// object's StartObject token, and they leave it on the matching EndObject.
			public object DeserializeAccountConfiguration(string typeName, ref Utf8JsonReader reader, JsonSerializerOptions options)
			{
				// An ordinal search for the first comma finds where an assembly-qualified name's
				// assembly part begins; a null typeName throws NullReferenceException here.
				int commaIndex = typeName.IndexOf(",", StringComparison.Ordinal);
				// For example "RenriVel.Protocols.Pop3.Pop3AccountConfiguration, SomeAssembly" has
				// its comma at 47, so the name is cut to its first 47 characters. Trailing spaces
				// before the comma are trimmed. A name with no comma, or with a comma at index 0,
				// is left as it is.
				if (commaIndex > 0)
					typeName = typeName.Substring(0, commaIndex).TrimEnd();

				// Matching is exact and case-sensitive. Only concrete types have a case, so the
				// IAccountConfiguration interface name and any unregistered type fall through to
				// default.
				switch (typeName)
				{
					case "RenriVel.Protocols.EmSync.EmSyncAccountConfiguration":
						return Deserialize_RenriVel_Protocols_EmSync_EmSyncAccountConfiguration(ref reader, options);
					case "RenriVel.Accounts.Mail.MailAccountConfiguration":
						return Deserialize_RenriVel_Accounts_Mail_MailAccountConfiguration(ref reader, options);
					case "RenriVel.Accounts.DataFileAccountConfiguration":
						return Deserialize_RenriVel_Accounts_DataFileAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.AirSync.AirSyncAccountConfiguration":
						return Deserialize_RenriVel_Protocols_AirSync_AirSyncAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.CalDav.CalDavAccountConfiguration":
						return Deserialize_RenriVel_Protocols_CalDav_CalDavAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Exchange.ExchangeAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Exchange_ExchangeAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Gdata_GdataCalendarAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Gdata_GdataContactsAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Gdata_GdataSettingsAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.IceWarp.Settings.IceWarpSettingsAccountConfiguration":
						return Deserialize_RenriVel_Protocols_IceWarp_Settings_IceWarpSettingsAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration":
						return Deserialize_RenriVel_Protocols_IceWarp_Chat_IceWarpChatAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.ImageWay.ImageWaySettingsAccountConfiguration":
						return Deserialize_RenriVel_Protocols_ImageWay_ImageWaySettingsAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Imap.IceWarpArchiveImapAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Imap_IceWarpArchiveImapAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Imap_IceWarpDelegatedImapAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Imap_IceWarpPublicFolderImapAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Imap.DelegatedImapAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Imap_DelegatedImapAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Imap.PublicFolderImapAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Imap_PublicFolderImapAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Imap.ImapAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Imap_ImapAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Jabber.JabberAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Jabber_JabberAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.MDaemon.MDaemonSettingsAccountConfiguration":
						return Deserialize_RenriVel_Protocols_MDaemon_MDaemonSettingsAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration":
						return Deserialize_RenriVel_Protocols_MSGraph_MSGraphAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration":
						return Deserialize_RenriVel_Protocols_OfflineAddressBook_OabAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Pop3.Pop3AccountConfiguration":
						return Deserialize_RenriVel_Protocols_Pop3_Pop3AccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.RocketChat.RocketChatAccountConfiguration":
						return Deserialize_RenriVel_Protocols_RocketChat_RocketChatAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Slack.SlackAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Slack_SlackAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration":
						return Deserialize_RenriVel_Protocols_SmarterMail_SmarterMailSettingsAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Smtp.SmtpAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Smtp_SmtpAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Teams.TeamsAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Teams_TeamsAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.WebCal.WebCalAccountConfiguration":
						return Deserialize_RenriVel_Protocols_WebCal_WebCalAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration":
						return Deserialize_RenriVel_Protocols_OnlineMeeting_SmarterMail_SmarterMailAccountConfiguration(ref reader, options);
					case "RenriVel.Protocols.Matrix.MatrixAccountConfiguration":
						return Deserialize_RenriVel_Protocols_Matrix_MatrixAccountConfiguration(ref reader, options);
					// Unknown names give null instead of throwing, so the caller has to decide
					// what to do with an unrecognised configuration. The reader has not been moved
					// at that point.
					default:
						return null;
				}
			}

			// Builds an EmSyncAccountConfiguration by hand. Properties missing from the JSON keep
			// whatever the parameterless constructor gave them.
			private static RenriVel.Protocols.EmSync.EmSyncAccountConfiguration Deserialize_RenriVel_Protocols_EmSync_EmSyncAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
			{
				// The reader must already sit on the object's opening brace; anything else is
				// treated as malformed input.
				if (reader.TokenType != JsonTokenType.StartObject)
					throw new JsonException();

				var configuration = new RenriVel.Protocols.EmSync.EmSyncAccountConfiguration();
				// Each pass reads one property name and then its value. Each value reader leaves
				// the reader on that value's last token, so the next Read lands on the following
				// property name or on the closing brace.
				while (reader.Read())
				{
					// Returning here leaves the reader on this object's EndObject, where an
					// enclosing reader expects it.
					if (reader.TokenType == JsonTokenType.EndObject)
						return configuration;
					// At this depth only property names or the closing brace can appear, because
					// nested values are always consumed whole inside the switch.
					if (reader.TokenType != JsonTokenType.PropertyName)
						throw new JsonException();

					// Property names are compared exactly as written. The options'
					// case-insensitivity setting is not consulted.
					string propertyName = reader.GetString();
					// Moves onto the property's value; running out of input here means the JSON is
					// truncated.
					if (!reader.Read())
						throw new JsonException();

					// If a name appears twice, the later value overwrites the earlier one.
					switch (propertyName)
					{
						case "ServerUrl":
							configuration.ServerUrl = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "AccountCredentialsModel":
							// Enum values are decoded by ReadEnum for the given enum type, not by
							// the converters registered in options.
							configuration.AccountCredentialsModel = ReadEnum<CredentialsModelTypes>(ref reader);
							break;
						case "ProtectedSymmetricKey":
							// Nested DTOs are read with metadata that options resolves.
							// GetTypeInfo throws if the options' resolver cannot supply metadata
							// for the DTO type, so the resolver has to cover every type used
							// below.
							configuration.ProtectedSymmetricKey = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<RenriVel.Sync.Crypto.ProtectedSymmetricKeyWithHashDto>)options.GetTypeInfo(typeof(RenriVel.Sync.Crypto.ProtectedSymmetricKeyWithHashDto)));
							break;
						case "ProtectedAsymmetricKey":
							configuration.ProtectedAsymmetricKey = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto>)options.GetTypeInfo(typeof(RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto)));
							break;
						case "AccountsToSync":
							// A JSON null here gives a null list, because the serializer returns
							// null for a null token of a reference type.
							configuration.AccountsToSync = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<List<Guid>>)options.GetTypeInfo(typeof(List<Guid>)));
							break;
						case "LatestVersion":
							// GetInt64 throws on a null token or a non-integer number, so
							// LatestVersion must be stored as a whole number.
							configuration.LatestVersion = reader.GetInt64();
							break;
						case "OrganizationVersions":
							// Guid keys are parsed from the JSON object's property-name strings,
							// and each value is read as a long.
							configuration.OrganizationVersions = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<Dictionary<Guid, long>>)options.GetTypeInfo(typeof(Dictionary<Guid, long>)));
							break;
						case "IsAccountEnabled":
							// GetBoolean accepts only true or false tokens; a null or quoted value
							// throws InvalidOperationException.
							configuration.IsAccountEnabled = reader.GetBoolean();
							break;
						case "SyncSettings":
							configuration.SyncSettings = reader.GetBoolean();
							break;
						case "SyncAccounts":
							configuration.SyncAccounts = reader.GetBoolean();
							break;
						case "SyncQuickTexts":
							configuration.SyncQuickTexts = reader.GetBoolean();
							break;
						case "SyncTemplates":
							configuration.SyncTemplates = reader.GetBoolean();
							break;
						case "SyncSignatures":
							configuration.SyncSignatures = reader.GetBoolean();
							break;
						case "AddAccountsToServer":
							configuration.AddAccountsToServer = ReadEnum<RenriVel.Protocols.EmSync.EmSyncAutomaticallyAddAccountsToServer>(ref reader);
							break;
						case "ImportAccountsFromServer":
							configuration.ImportAccountsFromServer = ReadEnum<RenriVel.Protocols.EmSync.EmSyncAutomaticallyImportAccountsFromServer>(ref reader);
							break;
						case "PendingInvalidSettingsIncident":
							configuration.PendingInvalidSettingsIncident = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<RenriVel.Sync.EmSyncInvalidSettingsIncident>)options.GetTypeInfo(typeof(RenriVel.Sync.EmSyncInvalidSettingsIncident)));
							break;
						case "PendingInvalidEntityIncidents":
							configuration.PendingInvalidEntityIncidents = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<List<RenriVel.Sync.EmSyncInvalidEntityIncident>>)options.GetTypeInfo(typeof(List<RenriVel.Sync.EmSyncInvalidEntityIncident>)));
							break;
						case "UnsupportedEntityItems":
							configuration.UnsupportedEntityItems = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<List<RenriVel.Sync.EmSyncUnsupportedEntityItem>>)options.GetTypeInfo(typeof(List<RenriVel.Sync.EmSyncUnsupportedEntityItem>)));
							break;
						case "PayloadFormatBackfilledEntityTypes":
							configuration.PayloadFormatBackfilledEntityTypes = JsonSerializer.Deserialize(ref reader,
								(JsonTypeInfo<List<RenriVel.Sync.Client.Generated.Models.EntityType>>)options.GetTypeInfo(typeof(List<RenriVel.Sync.Client.Generated.Models.EntityType>)));
							break;
						case "AccountName":
							configuration.AccountName = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "Credentials":
							// A null token gives null credentials. Any other value is read by
							// ReadCredentialsConfiguration, which receives the same options.
							configuration.Credentials = reader.TokenType == JsonTokenType.Null ? null : ReadCredentialsConfiguration(ref reader, options);
							break;
						case "Enabled":
							configuration.Enabled = reader.GetBoolean();
							break;
						case "DisabledByRestriction":
							configuration.DisabledByRestriction = reader.GetBoolean();
							break;
						case "Priority":
							// Priority is a non-nullable int, so a null token throws here instead
							// of giving a default.
							configuration.Priority = reader.GetInt32();
							break;
						case "EnableLog":
							configuration.EnableLog = reader.GetBoolean();
							break;
						case "ContactProviderEnabled":
							configuration.ContactProviderEnabled = reader.GetBoolean();
							break;
						case "CreationTime":
							// GetDateTime requires a JSON string in ISO 8601 form and throws when
							// the text does not convert.
							configuration.CreationTime = reader.GetDateTime();
							break;
						case "VersionString":
							configuration.VersionString = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "AvatarType":
							// The explicit null check is needed because GetInt32 throws on a null
							// token. Null gives no AvatarType, and a number gives its int value.
							configuration.AvatarType = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
							break;
						case "Avatar":
							// The avatar is stored as a base64 string and decoded straight to a
							// byte array. Invalid base64 throws FormatException.
							configuration.Avatar = reader.TokenType == JsonTokenType.Null ? null : reader.GetBytesFromBase64();
							break;
						case "AccountGroup":
							configuration.AccountGroup = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						case "SyncServerVersion":
							// Unlike EmSyncPayloadFormatVersion below, SyncServerVersion has no
							// null check, so a null token throws.
							configuration.SyncServerVersion = reader.GetInt64();
							break;
						case "EmSyncPayloadFormatVersion":
							// A null token leaves the payload format version unset, the same way
							// AvatarType is handled.
							configuration.EmSyncPayloadFormatVersion = reader.TokenType == JsonTokenType.Null ? null : reader.GetInt32();
							break;
						case "IsModifiedOnClient":
							configuration.IsModifiedOnClient = reader.GetBoolean();
							break;
						case "SyncServerId":
							configuration.SyncServerId = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
							break;
						default:
							// Skip consumes the whole unknown value, including nested objects or
							// arrays, so JSON carrying extra properties still loads.
							reader.Skip();
							break;
					}
				}

				// Reached only when input ends before the object's closing brace, so truncated
				// JSON throws instead of returning a half-filled configuration.
				throw new JsonException();
			}
		}
	}
}
