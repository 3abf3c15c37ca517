/*
 * Supplies ready-made System.Text.Json metadata for account configuration types and several helper
 * types through a nested JsonSerializerContext that also implements IAccountJsonSerializerContext.
 * Each public property fetches a JsonTypeInfo from Options.GetTypeInfo on first access and caches
 * it in a backing field. Each Create_ method builds metadata for one type: it first yields to any
 * custom converter registered in the options, and otherwise builds value, object or dictionary
 * metadata, then stamps this context as the originating resolver. Serialize handlers write JSON
 * straight to a Utf8JsonWriter and call one another for nested values.
 */
using RenriVel.Contact;
using RenriVel.Schedule;
using RenriVel.Sync;
using System.Buffers;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		/// <summary>
		/// These attributes register each listed type with the context so that metadata exists for
		/// it. The three UnsupportedFields types share a simple name, so TypeInfoPropertyName gives
		/// each one a distinct accessor name (ContactUnsupportedFields, EventUnsupportedFields,
		/// TaskUnsupportedFields); without it their accessors would collide.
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
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
			// Resolves the metadata on first read and keeps it in _ExchangeVersion, so later reads
			// skip the lookup. The cast holds because the lookup is made with the same closed type
			// that the property returns.
			public JsonTypeInfo<Microsoft.Exchange.WebServices.Data.ExchangeVersion> ExchangeVersion
			{
				get => _ExchangeVersion ??= (JsonTypeInfo<Microsoft.Exchange.WebServices.Data.ExchangeVersion>)Options.GetTypeInfo(typeof(Microsoft.Exchange.WebServices.Data.ExchangeVersion));
			}

			private JsonTypeInfo<Microsoft.Exchange.WebServices.Data.ExchangeVersion> Create_ExchangeVersion(JsonSerializerOptions options)
			{
				// A converter for ExchangeVersion supplied at runtime in the options takes
				// priority. Only when there is none does the enum converter from the options
				// apply, and unless the options add a string-enum converter it writes the member's
				// underlying numeric value.
				if (!TryGetTypeInfoForRuntimeCustomConverter<Microsoft.Exchange.WebServices.Data.ExchangeVersion>(options, out JsonTypeInfo<Microsoft.Exchange.WebServices.Data.ExchangeVersion> jsonTypeInfo))
				{
					jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Microsoft.Exchange.WebServices.Data.ExchangeVersion>(options, JsonMetadataServices.GetEnumConverter<Microsoft.Exchange.WebServices.Data.ExchangeVersion>(options));
				}

				// Ties the metadata to this context, so any nested lookups made through it resolve
				// against this resolver.
				jsonTypeInfo.OriginatingResolver = this;
				return jsonTypeInfo;
			}

			// Cached on first access in the same way as the other type-info properties, here for
			// Secret<char>.
			public JsonTypeInfo<Secret<char>> SecretChar
			{
				get => _SecretChar ??= (JsonTypeInfo<Secret<char>>)Options.GetTypeInfo(typeof(Secret<char>));
			}

			// Builds object metadata with no creator and no constructor metadata, so this type
			// info gives deserialization no way to create a Secret<char>. Serialization goes
			// through SecretCharSerializeHandler.
			private JsonTypeInfo<Secret<char>> Create_SecretChar(JsonSerializerOptions options)
			{
				if (!TryGetTypeInfoForRuntimeCustomConverter<Secret<char>>(options, out JsonTypeInfo<Secret<char>> jsonTypeInfo))
				{
					JsonObjectInfoValues<Secret<char>> objectInfo = new JsonObjectInfoValues<Secret<char>>
					{
						ObjectCreator = null,
						ObjectWithParameterizedConstructorCreator = null,
						PropertyMetadataInitializer = _ => SecretCharPropInit(options),
						ConstructorParameterMetadataInitializer = null,
						ConstructorAttributeProviderFactory = null,
						SerializeHandler = SecretCharSerializeHandler
					};

					jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Secret<char>>(options, objectInfo);
					// A null NumberHandling means no override at the type level; the number
					// handling set in the options applies.
					jsonTypeInfo.NumberHandling = null;
				}

				jsonTypeInfo.OriginatingResolver = this;
				return jsonTypeInfo;
			}

			// Returns an empty array, so the metadata describes Secret<char> as an object with
			// zero serializable members.
			private static JsonPropertyInfo[] SecretCharPropInit(JsonSerializerOptions options)
			{
				return [];
			}

			// Writes JSON null for a null reference. Any other instance becomes an empty object,
			// so whatever a Secret<char> holds, it serializes as {}.
			private void SecretCharSerializeHandler(Utf8JsonWriter writer, Secret<char> value)
			{
				if (value is null)
				{
					writer.WriteNullValue();
				}
				else
				{
					writer.WriteStartObject();
					writer.WriteEndObject();
				}
			}

			// Cached type info for the string-keyed dictionary of RoomPublicKey values.
			public JsonTypeInfo<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>> ConcurrentDictionaryStringRoomPublicKey
			{
				get => _ConcurrentDictionaryStringRoomPublicKey ??= (JsonTypeInfo<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>>)Options.GetTypeInfo(typeof(ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>));
			}

			// ObjectCreator supplies an empty ConcurrentDictionary for deserialization to fill.
			// CreateIDictionaryInfo treats the type through its IDictionary<string, RoomPublicKey>
			// interface, not as a Dictionary<,>.
			private JsonTypeInfo<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>> Create_ConcurrentDictionaryStringRoomPublicKey(JsonSerializerOptions options)
			{
				if (!TryGetTypeInfoForRuntimeCustomConverter<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>>(options, out JsonTypeInfo<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>> jsonTypeInfo))
				{
					JsonCollectionInfoValues<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>> objectInfo = new JsonCollectionInfoValues<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>>
					{
						ObjectCreator = () => new ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>(),
						SerializeHandler = ConcurrentDictionaryStringRoomPublicKeySerializeHandler,
					};

					jsonTypeInfo = JsonMetadataServices.CreateIDictionaryInfo<ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey>, string, Protocols.Matrix.Models.RoomPublicKey>(options, objectInfo);
					jsonTypeInfo.NumberHandling = null;
				}

				jsonTypeInfo.OriginatingResolver = this;
				return jsonTypeInfo;
			}

			// Writes one JSON property per entry and hands each value to
			// RoomPublicKeySerializeHandler. Enumerating a ConcurrentDictionary while other
			// threads write to it does not throw, but the output may or may not include changes
			// made during the write.
			private void ConcurrentDictionaryStringRoomPublicKeySerializeHandler(Utf8JsonWriter writer, ConcurrentDictionary<string, Protocols.Matrix.Models.RoomPublicKey> value)
			{
				if (value == null)
				{
					writer.WriteNullValue();
					return;
				}

				writer.WriteStartObject();
				foreach (var item in value)
				{
					// The key is written as-is as the property name, with the writer's escaping.
					// Neither dictionary type allows null keys, so an entry always has a name.
					writer.WritePropertyName(item.Key);
					RoomPublicKeySerializeHandler(writer, item.Value);
				}

				writer.WriteEndObject();
			}

			// Cached type info for a map from Guid to long.
			public JsonTypeInfo<Dictionary<Guid, long>> DictionaryGuidInt64
			{
				get => _DictionaryGuidInt64 ??= (JsonTypeInfo<Dictionary<Guid, long>>)Options.GetTypeInfo(typeof(Dictionary<Guid, long>));
			}

			// This metadata has no SerializeHandler, so writing always runs through the dictionary
			// converter. That converter turns each Guid key into a property-name string and each
			// long value into a JSON number.
			private JsonTypeInfo<Dictionary<Guid, long>> Create_DictionaryGuidInt64(JsonSerializerOptions options)
			{
				if (!TryGetTypeInfoForRuntimeCustomConverter<Dictionary<Guid, long>>(options, out JsonTypeInfo<Dictionary<Guid, long>> jsonTypeInfo))
				{
					JsonCollectionInfoValues<Dictionary<Guid, long>> objectInfo = new JsonCollectionInfoValues<Dictionary<Guid, long>>
					{
						ObjectCreator = () => new Dictionary<Guid, long>(),
					};

					jsonTypeInfo = JsonMetadataServices.CreateDictionaryInfo<Dictionary<Guid, long>, Guid, long>(options, objectInfo);
					jsonTypeInfo.NumberHandling = null;
				}

				jsonTypeInfo.OriginatingResolver = this;
				return jsonTypeInfo;
			}

			// Cached type info for a map of string keys to inner string-to-int maps.
			public JsonTypeInfo<Dictionary<string, Dictionary<string, int>>> DictionaryStringDictionaryStringInt32
			{
				get => _DictionaryStringDictionaryStringInt32 ??= (JsonTypeInfo<Dictionary<string, Dictionary<string, int>>>)Options.GetTypeInfo(typeof(Dictionary<string, Dictionary<string, int>>));
			}

			// Dictionary metadata with a creator for reading and a direct handler for writing.
			// Inner dictionaries are read through the DictionaryStringInt32 metadata.
			private JsonTypeInfo<Dictionary<string, Dictionary<string, int>>> Create_DictionaryStringDictionaryStringInt32(JsonSerializerOptions options)
			{
				if (!TryGetTypeInfoForRuntimeCustomConverter<Dictionary<string, Dictionary<string, int>>>(options, out JsonTypeInfo<Dictionary<string, Dictionary<string, int>>> jsonTypeInfo))
				{
					JsonCollectionInfoValues<Dictionary<string, Dictionary<string, int>>> objectInfo = new JsonCollectionInfoValues<Dictionary<string, Dictionary<string, int>>>
					{
						ObjectCreator = () => new Dictionary<string, Dictionary<string, int>>(),
						SerializeHandler = DictionaryStringDictionaryStringInt32SerializeHandler,
					};

					jsonTypeInfo = JsonMetadataServices.CreateDictionaryInfo<Dictionary<string, Dictionary<string, int>>, string, Dictionary<string, int>>(options, objectInfo);
					jsonTypeInfo.NumberHandling = null;
				}

				jsonTypeInfo.OriginatingResolver = this;
				return jsonTypeInfo;
			}

			// Nesting is handled by calling the inner handler for each value. For example, { "a":
			// { "x": 1, "y": 2 } } is written as a start object, the name "a", then the inner
			// handler's {"x":1,"y":2}, then the outer end object. A null outer map becomes JSON
			// null.
			private void DictionaryStringDictionaryStringInt32SerializeHandler(Utf8JsonWriter writer, Dictionary<string, Dictionary<string, int>> value)
			{
				if (value == null)
				{
					writer.WriteNullValue();
					return;
				}

				writer.WriteStartObject();
				foreach (var item in value)
				{
					writer.WritePropertyName(item.Key);
					// The inner handler also receives inner dictionaries that are null, and how it
					// writes them is up to that handler.
					DictionaryStringInt32SerializeHandler(writer, item.Value);
				}

				writer.WriteEndObject();
			}

			// Cached type info for the flat string-to-int map that the nested handler also uses
			// for inner values.
			public JsonTypeInfo<Dictionary<string, int>> DictionaryStringInt32
			{
				get => _DictionaryStringInt32 ??= (JsonTypeInfo<Dictionary<string, int>>)Options.GetTypeInfo(typeof(Dictionary<string, int>));
			}

			// Describes the five members of EmSyncUnsupportedEntityItem in the order EntityType,
			// EntityId, ServerVersion, DeclaredPayloadFormatVersion, RetryVersion. Each getter
			// casts the boxed object and reads the member. Each setter throws because the members
			// are init-only, so reading JSON must fill them through the constructor parameters
			// listed in EmSyncUnsupportedEntityItemCtorParamInit. A null JsonPropertyName leaves
			// the JSON name to the CLR name and any naming policy. AttributeProviderFactory looks
			// up the matching property by reflection only when attributes are asked for.
			private static JsonPropertyInfo[] EmSyncUnsupportedEntityItemPropInit(JsonSerializerOptions options)
			{
				JsonPropertyInfo[] properties =
				[
					JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<Sync.Client.Generated.Models.EntityType>()
					{
						IsProperty = true,
						IsPublic = true,
						IsVirtual = false,
						DeclaringType = typeof(EmSyncUnsupportedEntityItem),
						Converter = null,
						Getter = static obj => ((EmSyncUnsupportedEntityItem)obj).EntityType,
						Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
						IgnoreCondition = null,
						HasJsonInclude = false,
						IsExtensionData = false,
						NumberHandling = null,
						PropertyName = "EntityType",
						JsonPropertyName = null,
						AttributeProviderFactory = static () => typeof(EmSyncUnsupportedEntityItem).GetProperty("EntityType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Sync.Client.Generated.Models.EntityType), Array.Empty<Type>(), null),
					}),
					JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<Guid>()
					{
						IsProperty = true,
						IsPublic = true,
						IsVirtual = false,
						DeclaringType = typeof(EmSyncUnsupportedEntityItem),
						Converter = null,
						Getter = static obj => ((EmSyncUnsupportedEntityItem)obj).EntityId,
						Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
						IgnoreCondition = null,
						HasJsonInclude = false,
						IsExtensionData = false,
						NumberHandling = null,
						PropertyName = "EntityId",
						JsonPropertyName = null,
						AttributeProviderFactory = static () => typeof(EmSyncUnsupportedEntityItem).GetProperty("EntityId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Guid), Array.Empty<Type>(), null),
					}),
					JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<long>()
					{
						IsProperty = true,
						IsPublic = true,
						IsVirtual = false,
						DeclaringType = typeof(EmSyncUnsupportedEntityItem),
						Converter = null,
						Getter = static obj => ((EmSyncUnsupportedEntityItem)obj).ServerVersion,
						Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
						IgnoreCondition = null,
						HasJsonInclude = false,
						IsExtensionData = false,
						NumberHandling = null,
						PropertyName = "ServerVersion",
						JsonPropertyName = null,
						AttributeProviderFactory = static () => typeof(EmSyncUnsupportedEntityItem).GetProperty("ServerVersion", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long), Array.Empty<Type>(), null),
					}),
					JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>()
					{
						IsProperty = true,
						IsPublic = true,
						IsVirtual = false,
						DeclaringType = typeof(EmSyncUnsupportedEntityItem),
						Converter = null,
						Getter = static obj => ((EmSyncUnsupportedEntityItem)obj).DeclaredPayloadFormatVersion,
						Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
						IgnoreCondition = null,
						HasJsonInclude = false,
						IsExtensionData = false,
						NumberHandling = null,
						PropertyName = "DeclaredPayloadFormatVersion",
						JsonPropertyName = null,
						AttributeProviderFactory = static () => typeof(EmSyncUnsupportedEntityItem).GetProperty("DeclaredPayloadFormatVersion", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null),
					}),
					JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<long>()
					{
						IsProperty = true,
						IsPublic = true,
						IsVirtual = false,
						DeclaringType = typeof(EmSyncUnsupportedEntityItem),
						Converter = null,
						Getter = static obj => ((EmSyncUnsupportedEntityItem)obj).RetryVersion,
						Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
						IgnoreCondition = null,
						HasJsonInclude = false,
						IsExtensionData = false,
						NumberHandling = null,
						PropertyName = "RetryVersion",
						JsonPropertyName = null,
						AttributeProviderFactory = static () => typeof(EmSyncUnsupportedEntityItem).GetProperty("RetryVersion", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long), Array.Empty<Type>(), null),
					}),
				];

				return properties;
			}

			// Writes the item as an object with its five members in a fixed order, and writes JSON
			// null for a null item. The names come from the PropName_ fields, not from the
			// property metadata above.
			private void EmSyncUnsupportedEntityItemSerializeHandler(Utf8JsonWriter writer, EmSyncUnsupportedEntityItem value)
			{
				if (value is null)
				{
					writer.WriteNullValue();
					return;
				}

				writer.WriteStartObject();

				writer.WritePropertyName(PropName_EntityType);
				// EntityType goes through JsonSerializer with the EntityType type info, so its
				// shape (number or string) follows that metadata and any converter it uses. The
				// remaining members are primitives and are written directly.
				System.Text.Json.JsonSerializer.Serialize(writer, value.EntityType, EntityType);

				// The Guid is written as a JSON string, and the two longs and the int as plain
				// JSON numbers. For example, a ServerVersion of 42 appears as "ServerVersion":42.
				writer.WriteString(PropName_EntityId, value.EntityId);
				writer.WriteNumber(PropName_ServerVersion, value.ServerVersion);
				writer.WriteNumber(PropName_DeclaredPayloadFormatVersion, value.DeclaredPayloadFormatVersion);
				writer.WriteNumber(PropName_RetryVersion, value.RetryVersion);

				writer.WriteEndObject();
			}

			// Constructor parameter metadata for EmSyncUnsupportedEntityItem. Because the members
			// can only be set at construction, deserialization collects the five JSON values and
			// passes them to the constructor by position.
			private static JsonParameterInfoValues[] EmSyncUnsupportedEntityItemCtorParamInit() => new JsonParameterInfoValues[]
			{
				new JsonParameterInfoValues
				{
					// Name is matched against the JSON property names, and Position must equal the
					// parameter's index in the constructor signature (0 to 4, in member order).
					// With HasDefaultValue false, no default value is recorded for any of the five
					// parameters.
					Name = "EntityType",
					ParameterType = typeof(Sync.Client.Generated.Models.EntityType),
					Position = 0,
					HasDefaultValue = false,
					DefaultValue = null,
					IsNullable = false,
				},
				new JsonParameterInfoValues
				{
					Name = "EntityId",
					ParameterType = typeof(Guid),
					Position = 1,
					HasDefaultValue = false,
					DefaultValue = null,
					IsNullable = false,
				},
				new JsonParameterInfoValues
				{
					Name = "ServerVersion",
					ParameterType = typeof(long),
					Position = 2,
					HasDefaultValue = false,
					DefaultValue = null,
					IsNullable = false,
				},
				new JsonParameterInfoValues
				{
					Name = "DeclaredPayloadFormatVersion",
					ParameterType = typeof(int),
					Position = 3,
					HasDefaultValue = false,
					DefaultValue = null,
					IsNullable = false,
				},
				new JsonParameterInfoValues
				{
					Name = "RetryVersion",
					ParameterType = typeof(long),
					Position = 4,
					HasDefaultValue = false,
					DefaultValue = null,
					IsNullable = false,
				}
			};
		}
	}
}
