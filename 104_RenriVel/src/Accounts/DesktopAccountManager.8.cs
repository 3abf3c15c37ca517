/*
 * Reads one account record from JSON into an IceWarpDelegatedImapAccountConfiguration by walking a
 * Utf8JsonReader token by token and sending each property name to the matching setter. Nested
 * objects and arrays are passed back to JsonSerializer using metadata looked up in the options.
 * Enums, time spans, credentials, notification settings and string arrays go through the helpers
 * ReadEnum, ReadTimeSpan, ReadCredentialsConfiguration, ReadNotificationSettingCollection and
 * ReadArray. The caller must place the reader on the record's opening brace, and on return the
 * reader rests on the matching closing brace.
 */
using RenriVel.Imap.Base;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		/// <summary>
		/// Each get-only property gives typed metadata for one enum or configuration type that
		/// appears in account records.
		/// </summary>
		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<CredentialsModelTypes> CredentialsModelTypes { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<TlsType> TlsType { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<Namespace> Namespace { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<IceWarpDelegatedImapAccountConfiguration> IceWarpDelegatedImapAccountConfiguration { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ImapAccountConfiguration> ImapAccountConfiguration { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ImapAccountConfiguration.PathMatch> PathMatch { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ImapAccountConfiguration.SilentErrorReportingConfiguration> SilentErrorReportingConfiguration { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ImapServerType> ImapServerType { get; }

		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ServerType> ServerType { get; }

		/// <summary>
		/// Property order in the input does not matter. If a name appears twice, the later value
		/// overwrites the earlier one, because each case simply assigns. Names that are not
		/// recognised are skipped rather than rejected.
		/// </summary>
		private static IceWarpDelegatedImapAccountConfiguration Deserialize_RenriVel_Protocols_Imap_IceWarpDelegatedImapAccountConfiguration(ref Utf8JsonReader reader, JsonSerializerOptions options)
		{
			// Any token other than an opening brace throws, including a JSON null, so a null
			// record must be handled before this method is called.
			if (reader.TokenType is not JsonTokenType.StartObject)
			{
				throw new JsonException();
			}

			// Properties absent from the JSON keep whatever values the parameterless constructor
			// gives them.
			IceWarpDelegatedImapAccountConfiguration result = new IceWarpDelegatedImapAccountConfiguration();
			// Read returns false when the input runs out, which drops out of the loop to the final
			// throw.
			while (reader.Read())
			{
				switch (reader.TokenType)
				{
					case JsonTokenType.EndObject:
					{
						return result;
					}
					case JsonTokenType.PropertyName:
					{
						// The switch below compares names ordinally and case-sensitively, so
						// "host" falls to the default branch and is skipped.
						string propertyName = reader.GetString()!;
						// Moves onto the value token; input that ends right after a property name
						// is treated as malformed.
						if (!reader.Read())
						{
							throw new JsonException();
						}

						switch (propertyName)
						{
							case "Namespace":
							{
								// JsonSerializer consumes the whole nested value and leaves the
								// reader on its last token, so the next Read in the loop lands on
								// the following property. GetTypeInfo throws if the options'
								// resolver has no metadata for the type.
								result.Namespace = JsonSerializer.Deserialize(ref reader, (JsonTypeInfo<Namespace>)options.GetTypeInfo(typeof(Namespace)));
								break;
							}
							case "AutodetectDelegatedAccounts":
							{
								// A JSON null gives a null setting rather than false. Any other
								// token that is not a boolean makes GetBoolean throw
								// InvalidOperationException.
								result.AutodetectDelegatedAccounts = reader.TokenType is not JsonTokenType.Null
									? reader.GetBoolean()
									: null;
								break;
							}
							case "AutodetectPublicFolders":
							{
								result.AutodetectPublicFolders = reader.TokenType is not JsonTokenType.Null
									? reader.GetBoolean()
									: null;
								break;
							}
							case "DelegatedAccountPaths":
							{
								result.DelegatedAccountPaths = JsonSerializer.Deserialize(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
								break;
							}
							case "PublicFolderPaths":
							{
								result.PublicFolderPaths = JsonSerializer.Deserialize(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])));
								break;
							}
							case "UseMailCategories":
							{
								// Unlike the nullable flags, these non-nullable booleans accept no
								// null; a null token makes GetBoolean throw.
								result.UseMailCategories = reader.GetBoolean();
								break;
							}
							case "IncludeInFilteredGlobalFolders":
							{
								result.IncludeInFilteredGlobalFolders = reader.GetBoolean();
								break;
							}
							case "Host":
							{
								result.Host = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "Port":
							{
								// GetInt32 throws FormatException for numbers that do not fit an
								// int, such as 3000000000 or 993.5.
								result.Port = reader.GetInt32();
								break;
							}
							case "SSL":
							{
								// The enum is read by the shared ReadEnum helper rather than by
								// JsonSerializer.
								result.SSL = ReadEnum<TlsType>(ref reader);
								break;
							}
							case "BindingConfigurationUID":
							{
								result.BindingConfigurationUID = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "AccountCredentialsModel":
							{
								result.AccountCredentialsModel = ReadEnum<CredentialsModelTypes>(ref reader);
								break;
							}
							case "SentPath":
							{
								result.SentPath = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "DraftsPath":
							{
								result.DraftsPath = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "TrashPath":
							{
								result.TrashPath = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "SpamPath":
							{
								result.SpamPath = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "ArchivePath":
							{
								result.ArchivePath = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "AllPath":
							{
								result.AllPath = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "AutodetectFolderNames":
							{
								result.AutodetectFolderNames = reader.GetBoolean();
								break;
							}
							case "CreateLocalizedSpecialFolders":
							{
								result.CreateLocalizedSpecialFolders = reader.GetBoolean();
								break;
							}
							case "UseImapOutbox":
							{
								result.UseImapOutbox = reader.GetBoolean();
								break;
							}
							case "SharedOwners":
							{
								// The ??= builds the string item reader once, on first use, and
								// every later call reuses the cached instance. A JSON null leaves
								// SharedOwners null.
								result.SharedOwners = reader.TokenType is not JsonTokenType.Null
									? ReadArray(ref reader, AccountJsonSourceGenerationContext.ReadItemCache.StringItem ??= new ReadItem<string>(AccountJsonSourceGenerationContext.ReadItemCache.Instance.ReadString), options)!
									: null;
								break;
							}
							case "ServerType":
							{
								// The enum type is fully qualified here, while the other enum
								// cases use the short name.
								result.ServerType = ReadEnum<global::RenriVel.Protocols.Imap.ImapServerType>(ref reader);
								break;
							}
							case "NotificationSettings":
							{
								result.NotificationSettings = reader.TokenType is not JsonTokenType.Null
									? ReadNotificationSettingCollection(ref reader)
									: null;
								break;
							}
							case "ServerSupportsTags":
							{
								result.ServerSupportsTags = reader.GetBoolean();
								break;
							}
							case "ShowLocalTagsOnly":
							{
								result.ShowLocalTagsOnly = reader.GetBoolean();
								break;
							}
							case "HideTagImportantManualMode":
							{
								result.HideTagImportantManualMode = reader.GetBoolean();
								break;
							}
							case "HideTagImportant":
							{
								result.HideTagImportant = reader.GetBoolean();
								break;
							}
							case "SilentErrorReporting":
							{
								// The ! only silences the nullable warning and adds no runtime
								// check, so a JSON null still assigns null.
								result.SilentErrorReporting = JsonSerializer.Deserialize(ref reader, (JsonTypeInfo<ImapAccountConfiguration.SilentErrorReportingConfiguration>)options.GetTypeInfo(typeof(ImapAccountConfiguration.SilentErrorReportingConfiguration)))!;
								break;
							}
							case "LimitedSyncEnabled":
							{
								result.LimitedSyncEnabled = reader.GetBoolean();
								break;
							}
							case "LimitedSyncWindow":
							{
								// The time span is read through the ReadTimeSpan helper.
								result.LimitedSyncWindow = ReadTimeSpan(ref reader);
								break;
							}
							case "IgnoredPaths":
							{
								result.IgnoredPaths = JsonSerializer.Deserialize(ref reader, (JsonTypeInfo<ImapAccountConfiguration.PathMatch[]>)options.GetTypeInfo(typeof(ImapAccountConfiguration.PathMatch[])))!;
								break;
							}
							case "MaximumMailSendingSize":
							{
								// A JSON null gives no size value; otherwise GetInt64 requires a
								// whole number within the long range.
								result.MaximumMailSendingSize = reader.TokenType is not JsonTokenType.Null
									? reader.GetInt64()
									: null;
								break;
							}
							case "EnablePushNotificationsRemoteLogs":
							{
								result.EnablePushNotificationsRemoteLogs = reader.GetBoolean();
								break;
							}
							case "SyncMessagesRaw":
							{
								result.SyncMessagesRaw = reader.GetBoolean();
								break;
							}
							case "DisableHybridMode":
							{
								result.DisableHybridMode = reader.GetBoolean();
								break;
							}
							case "UseThreadId":
							{
								result.UseThreadId = reader.GetBoolean();
								break;
							}
							case "AccountName":
							{
								result.AccountName = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "Credentials":
							{
								result.Credentials = reader.TokenType is not JsonTokenType.Null
									? ReadCredentialsConfiguration(ref reader, options)
									: null;
								break;
							}
							case "Enabled":
							{
								result.Enabled = reader.GetBoolean();
								break;
							}
							case "DisabledByRestriction":
							{
								result.DisabledByRestriction = reader.GetBoolean();
								break;
							}
							case "Priority":
							{
								result.Priority = reader.GetInt32();
								break;
							}
							case "EnableLog":
							{
								result.EnableLog = reader.GetBoolean();
								break;
							}
							case "ContactProviderEnabled":
							{
								result.ContactProviderEnabled = reader.GetBoolean();
								break;
							}
							case "CreationTime":
							{
								// GetDateTime accepts only an ISO 8601 string such as
								// "2020-01-31T10:00:00Z" and throws FormatException for other
								// text.
								result.CreationTime = reader.GetDateTime();
								break;
							}
							case "VersionString":
							{
								result.VersionString = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "AvatarType":
							{
								result.AvatarType = reader.TokenType is not JsonTokenType.Null
									? reader.GetInt32()
									: null;
								break;
							}
							case "Avatar":
							{
								// The avatar is stored as a base64 string and decoded to bytes;
								// invalid base64 throws FormatException.
								result.Avatar = reader.TokenType is not JsonTokenType.Null
									? reader.GetBytesFromBase64()
									: null;
								break;
							}
							case "AccountGroup":
							{
								result.AccountGroup = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							case "SyncServerVersion":
							{
								result.SyncServerVersion = reader.GetInt64();
								break;
							}
							case "EmSyncPayloadFormatVersion":
							{
								result.EmSyncPayloadFormatVersion = reader.TokenType is not JsonTokenType.Null
									? reader.GetInt32()
									: null;
								break;
							}
							case "IsModifiedOnClient":
							{
								result.IsModifiedOnClient = reader.GetBoolean();
								break;
							}
							case "SyncServerId":
							{
								result.SyncServerId = reader.TokenType is not JsonTokenType.Null
									? reader.GetString()
									: null;
								break;
							}
							// Skip steps over the whole value of an unknown property, including
							// nested objects and arrays. For example, "Extra": {"a":[1,2]} is
							// passed over entirely and the loop resumes at the next property name.
							default:
							{
								reader.Skip();
								break;
							}
						}
						// Leaves the property switch only; the while loop then reads the next
						// token.
						break;
					}
					// Once each value has been consumed, only a property name or the closing brace
					// can follow at this level, so any other token means the input is malformed.
					default:
					{
						throw new JsonException();
					}
				}
			}

			// Reached only when the input ends before the closing brace, that is, when the object
			// is truncated.
			throw new JsonException();
		}
	}
}
