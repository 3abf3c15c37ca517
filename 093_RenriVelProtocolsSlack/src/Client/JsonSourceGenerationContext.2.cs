/*
 * Supplies System.Text.Json metadata for two Slack event types, inside a serializer context that
 * also acts as a type-info resolver. ChannelArchivedEventPropInit describes every property a
 * ChannelArchivedEvent carries, including the four it takes from SlackEvent, so the library reads
 * and writes them through typed getters and setters. ChannelArchivedEventSerializeHandler writes
 * the same fields straight to a Utf8JsonWriter. For ChannelCreatedEvent, a public property caches
 * a JsonTypeInfo obtained through Options, and Create_ChannelCreatedEvent builds that metadata.
 * The CS1591 warning about missing XML docs is turned off for the whole file and restored after
 * it.
 */
#pragma warning disable CS1591
namespace RenriVel.Protocols.Slack.Client
{
	internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
	{
		/// <summary>
		/// Builds the property list for ChannelArchivedEvent: the members declared on that type
		/// come first (slots 0 to 3), then those declared on SlackEvent (slots 4 to 7). The options
		/// passed in are handed to every CreatePropertyInfo call so each property resolves its
		/// converter against the same settings.
		/// </summary>
		private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ChannelArchivedEventPropInit(global::System.Text.Json.JsonSerializerOptions options)
		{
			// The size must match the eight slots filled below; adding a JSON field means growing
			// this array and adding one more info block.
			var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[8];
			// Each block follows one pattern: Converter and NumberHandling left null so the
			// options decide them, and getter and setter lambdas that cast the boxed object to the
			// declaring type and touch the field directly.
			var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent),
				Converter = null,
				Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).user,
				Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).user = value!,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "user",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent).GetProperty("user", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			// The generic argument string? must agree with the info block's type, or the property
			// info would be built for the wrong value type.
			properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info0);
			var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent),
				Converter = null,
				Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).channel,
				Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).channel = value!,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "channel",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent).GetProperty("channel", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info1);
			var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent),
				Converter = null,
				Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).ts,
				Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).ts = value!,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "ts",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent).GetProperty("ts", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info2);
			// is_moved is the only numeric member, so it uses int here and a number converter
			// rather than the string one.
			var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent),
				Converter = null,
				Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).is_moved,
				Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent)obj).is_moved = value!,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "is_moved",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent).GetProperty("is_moved", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info3);
			// Json is declared on SlackEvent and has no getter or setter; with
			// IgnoreCondition.Always it is never read from or written to JSON, which is why the
			// serialize handler below skips it.
			var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
				Converter = null,
				Getter = null,
				Setter = null,
				IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Json",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info4);
			// type, subtype and event_ts also come from SlackEvent, so their casts and the
			// DeclaringType use SlackEvent; a ChannelArchivedEvent instance passes those casts as
			// well.
			var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
				Converter = null,
				Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type,
				Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type = value!,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "type",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info5);
			var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
				Converter = null,
				Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype,
				Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype = value!,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "subtype",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("subtype", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info6);
			var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
				Converter = null,
				Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts,
				Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts = value!,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "event_ts",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("event_ts", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info7);
			// The library takes this array as the full property set, so any slot left unset would
			// break metadata for the type.
			return properties;
		}

		/// <summary>
		/// Writes a ChannelArchivedEvent as one JSON object in a fixed order: user, channel, ts,
		/// is_moved, type, subtype, event_ts. It uses the PropName_ encoded names rather than
		/// strings, and must be kept in step with the property list above when fields change.
		/// </summary>
		private void ChannelArchivedEventSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.Client.ChannelArchivedEvent? value)
		{
			// A null event becomes the JSON literal null instead of an empty object.
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			// WriteString with a null string writes "user":null, so missing string fields still
			// appear as keys in the output.
			writer.WriteString(PropName_user, value.user);
			writer.WriteString(PropName_channel, value.channel);
			writer.WriteString(PropName_ts, value.ts);
			// Written as a JSON number, so a value of 1 comes out as "is_moved":1 rather than a
			// quoted string or a boolean.
			writer.WriteNumber(PropName_is_moved, value.is_moved);
			writer.WriteString(PropName_type, value.type);
			writer.WriteString(PropName_subtype, value.subtype);
			// Json is left out here, matching its Always ignore setting in the property list.
			writer.WriteString(PropName_event_ts, value.event_ts);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Looks the type info up once through Options.GetTypeInfo, which routes back to this
		/// context's resolver, then keeps it in _ChannelCreatedEvent; later reads return the cached
		/// instance.
		/// </summary>
		public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent> ChannelCreatedEvent => _ChannelCreatedEvent ?? (_ChannelCreatedEvent = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent)));

		/// <summary>
		/// Builds the JsonTypeInfo for ChannelCreatedEvent against the given options; either branch
		/// ends with the same resolver stamp.
		/// </summary>
		private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent> Create_ChannelCreatedEvent(global::System.Text.Json.JsonSerializerOptions options)
		{
			// When this returns true, jsonTypeInfo already holds metadata for a converter chosen
			// at run time, and the object description below is skipped.
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent>(options, out var jsonTypeInfo))
			{
				var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent>
				{
					// Instances for deserialization come from the parameterless constructor, and
					// no parameterized constructor is set, so fields are filled through setters
					// afterwards.
					ObjectCreator = static () => new global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => ChannelCreatedEventPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
					SerializeHandler = ChannelCreatedEventSerializeHandler,
				};
				jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.Slack.Client.ChannelCreatedEvent>(options, objectInfo);
				// No number handling is set at the type level, so the setting from the options
				// applies.
				jsonTypeInfo.NumberHandling = null;
			}

			// Marks this context as the source of the metadata in both branches, including when a
			// runtime converter supplied it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
#pragma warning restore CS1591
