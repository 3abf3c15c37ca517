/*
 * Supplies System.Text.Json metadata for ChatMessage and ChannelThreadsListResponse, so both types
 * are read and written through prebuilt delegates instead of reflection-based discovery. Reading
 * the ChatMessage property asks Options for type info, and that request reaches
 * Create_ChatMessage, which either takes a runtime custom converter or builds object info from
 * constructor, property and serializer delegates. For ChannelThreadsListResponse, three pieces
 * must agree: the property initializer, the constructor parameter list and the fast-path serialize
 * handler. They share one set of names, with "threads" for Messages plus paging and status fields
 * declared on RocketChatResponseWithPage and RocketChatResponse.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.RocketChat.Client.Markdown;

namespace RenriVel.Protocols.RocketChat.Client
{
	internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
	{
		/// <summary>
		/// The first access resolves the type through Options and stores the result in
		/// _ChatMessage, and later accesses reuse the cached value. The cast assumes Options yields
		/// a JsonTypeInfo&lt;ChatMessage&gt; for this type.
		/// </summary>
		public JsonTypeInfo<ChatMessage> ChatMessage => _ChatMessage ??= (JsonTypeInfo<ChatMessage>)Options.GetTypeInfo(typeof(ChatMessage));

		/// <summary>
		/// If the options carry a custom converter for ChatMessage,
		/// TryGetTypeInfoForRuntimeCustomConverter returns info built around that converter and
		/// none of the delegates below are used. In both branches the result is tagged with this
		/// context before it is returned.
		/// </summary>
		private JsonTypeInfo<ChatMessage> Create_ChatMessage(JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<ChatMessage>(options, out JsonTypeInfo<ChatMessage> jsonTypeInfo))
			{
				// ObjectCreator is null, so deserialization cannot create an empty instance first
				// and always goes through the parameterized creator. The args array is filled in
				// the positions listed by ChatMessageCtorParamInit, so those positions and the
				// indexes below must stay in step.
				JsonObjectInfoValues<ChatMessage> info = new JsonObjectInfoValues<ChatMessage>
				{
					ObjectCreator = null,
					ObjectWithParameterizedConstructorCreator = delegate(Object[] args)
					{
						// The indexes map as follows: args[0] is Id, args[1] is RoomId, args[2] is
						// CreatedAt, args[3] is MessageText and args[4] is Sender. If
						// ChatMessageCtorParamInit is reordered without updating these indexes,
						// values land in the wrong member or the cast fails.
						ChatMessage result = new ChatMessage
						{
							Id = (String)args[0],
							RoomId = (String)args[1],
							CreatedAt = (global::RenriVel.Accounts.IM.Timestamp)args[2],
							MessageText = (String)args[3],
							Sender = (UserRef)args[4]
						};
						return result;
					},
					PropertyMetadataInitializer = (JsonSerializerContext _) => ChatMessagePropInit(options),
					ConstructorParameterMetadataInitializer = ChatMessageCtorParamInit,
					ConstructorAttributeProviderFactory = () => typeof(ChatMessage).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
					SerializeHandler = ChatMessageSerializeHandler
				};
				// NumberHandling is left null, so this type adds no number-handling override of
				// its own and the property and options settings decide instead.
				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, info);
				jsonTypeInfo.NumberHandling = null;
			}
			// This runs after both branches, so even converter-backed info records this context as
			// the resolver that produced it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// Builds nine property descriptors in a fixed order: Messages first, then Count, Offset
		/// and Total, then Status, Error, ErrorType and Success, and finally Json. The getters and
		/// setters cast the object to the declaring base type, so a ChannelThreadsListResponse must
		/// be assignable to both RocketChatResponseWithPage and RocketChatResponse.
		/// </summary>
		private static JsonPropertyInfo[] ChannelThreadsListResponsePropInit(JsonSerializerOptions options)
		{

			// The array length of nine must match the number of slots filled below, because any
			// slot left unfilled would stay null.
			JsonPropertyInfo[] array = new JsonPropertyInfo[9];
			JsonPropertyInfoValues<ChatMessage[]> info = new JsonPropertyInfoValues<ChatMessage[]>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(ChannelThreadsListResponse),
				Converter = null,
				Getter = (Object obj) => ((ChannelThreadsListResponse)obj).Messages,
				Setter = delegate (Object obj, ChatMessage[] value) { ((ChannelThreadsListResponse)obj).Messages = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Messages",
				JsonPropertyName = "threads",
				AttributeProviderFactory = () => typeof(ChannelThreadsListResponse).GetProperty("Messages", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(ChatMessage[]), global::System.Array.Empty<global::System.Type>(), null)
			};
			// Maps the CLR name Messages to the JSON name "threads", and the serialize handler
			// writes it under that same name.
			array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
			// Because the property is required, reading JSON that has no "threads" member fails
			// instead of leaving Messages unset.
			array[0].IsRequired = true;
			// The non-nullable flags on Messages, Status and Json only take effect when the
			// options enforce nullable annotations, in which case a null value for them is
			// rejected.
			array[0].IsGetNullable = false;
			array[0].IsSetNullable = false;
			// Count, Offset and Total are plain Int32 values with no null state. A missing member
			// leaves the instance's own value in place.
			JsonPropertyInfoValues<Int32> info2 = new JsonPropertyInfoValues<Int32>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponseWithPage),
				Converter = null,
				Getter = (Object obj) => ((RocketChatResponseWithPage)obj).Count,
				Setter = delegate (Object obj, Int32 value) { ((RocketChatResponseWithPage)obj).Count = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Count",
				JsonPropertyName = "count",
				AttributeProviderFactory = () => typeof(RocketChatResponseWithPage).GetProperty("Count", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(Int32), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
			JsonPropertyInfoValues<Int32> info3 = new JsonPropertyInfoValues<Int32>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponseWithPage),
				Converter = null,
				Getter = (Object obj) => ((RocketChatResponseWithPage)obj).Offset,
				Setter = delegate (Object obj, Int32 value) { ((RocketChatResponseWithPage)obj).Offset = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Offset",
				JsonPropertyName = "offset",
				AttributeProviderFactory = () => typeof(RocketChatResponseWithPage).GetProperty("Offset", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(Int32), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[2] = JsonMetadataServices.CreatePropertyInfo(options, info3);
			JsonPropertyInfoValues<Int32> info4 = new JsonPropertyInfoValues<Int32>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponseWithPage),
				Converter = null,
				Getter = (Object obj) => ((RocketChatResponseWithPage)obj).Total,
				Setter = delegate (Object obj, Int32 value) { ((RocketChatResponseWithPage)obj).Total = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Total",
				JsonPropertyName = "total",
				AttributeProviderFactory = () => typeof(RocketChatResponseWithPage).GetProperty("Total", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(Int32), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[3] = JsonMetadataServices.CreatePropertyInfo(options, info4);
			JsonPropertyInfoValues<String> info5 = new JsonPropertyInfoValues<String>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponse),
				Converter = null,
				Getter = (Object obj) => ((RocketChatResponse)obj).Status,
				Setter = delegate (Object obj, String value) { ((RocketChatResponse)obj).Status = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Status",
				JsonPropertyName = "status",
				AttributeProviderFactory = () => typeof(RocketChatResponse).GetProperty("Status", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(String), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[4] = JsonMetadataServices.CreatePropertyInfo(options, info5);
			array[4].IsGetNullable = false;
			array[4].IsSetNullable = false;
			// Error and ErrorType carry no non-nullable flags, unlike Status, so a null value is
			// accepted for them under every option setting.
			JsonPropertyInfoValues<String> info6 = new JsonPropertyInfoValues<String>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponse),
				Converter = null,
				Getter = (Object obj) => ((RocketChatResponse)obj).Error,
				Setter = delegate (Object obj, String value) { ((RocketChatResponse)obj).Error = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Error",
				JsonPropertyName = "error",
				AttributeProviderFactory = () => typeof(RocketChatResponse).GetProperty("Error", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(String), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[5] = JsonMetadataServices.CreatePropertyInfo(options, info6);
			JsonPropertyInfoValues<String> info7 = new JsonPropertyInfoValues<String>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponse),
				Converter = null,
				Getter = (Object obj) => ((RocketChatResponse)obj).ErrorType,
				Setter = delegate (Object obj, String value) { ((RocketChatResponse)obj).ErrorType = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "ErrorType",
				JsonPropertyName = "errorType",
				AttributeProviderFactory = () => typeof(RocketChatResponse).GetProperty("ErrorType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(String), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[6] = JsonMetadataServices.CreatePropertyInfo(options, info7);
			JsonPropertyInfoValues<Boolean> info8 = new JsonPropertyInfoValues<Boolean>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponse),
				Converter = null,
				Getter = (Object obj) => ((RocketChatResponse)obj).Success,
				Setter = delegate (Object obj, Boolean value) { ((RocketChatResponse)obj).Success = value; },
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Success",
				JsonPropertyName = "success",
				AttributeProviderFactory = () => typeof(RocketChatResponse).GetProperty("Success", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(Boolean), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[7] = JsonMetadataServices.CreatePropertyInfo(options, info8);
			// Json has JsonIgnoreCondition.Always and no getter or setter, so it is never read
			// from or written to JSON. The serialize handler likewise skips it.
			JsonPropertyInfoValues<String> info9 = new JsonPropertyInfoValues<String>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(RocketChatResponse),
				Converter = null,
				Getter = null,
				Setter = null,
				IgnoreCondition = JsonIgnoreCondition.Always,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Json",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(RocketChatResponse).GetProperty("Json", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(String), global::System.Array.Empty<global::System.Type>(), null)
			};
			array[8] = JsonMetadataServices.CreatePropertyInfo(options, info9);
			array[8].IsGetNullable = false;
			array[8].IsSetNullable = false;
			return array;
		}

		/// <summary>
		/// This fast path writes members in the same order as the metadata and emits a JSON null
		/// for a null response. For example, a response with two messages, Count 2, Offset 0, Total
		/// 5 and Success true produces an object of the form
		/// {"threads":[...],"count":2,"offset":0,"total":5,"status":...,"error":...,"errorType":...,"success":true}.
		/// </summary>
		private void ChannelThreadsListResponseSerializeHandler(Utf8JsonWriter writer, ChannelThreadsListResponse value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartObject();
			// The PropName_ values must spell the same JSON names that the initializer declares.
			// Otherwise the fast path and the metadata path would write different output.
			writer.WritePropertyName(PropName_threads);
			// The message array is written through the array handler, so how individual messages
			// are written is decided there rather than here.
			ChatMessageArraySerializeHandler(writer, value.Messages);
			writer.WriteNumber(PropName_count, value.Count);
			writer.WriteNumber(PropName_offset, value.Offset);
			writer.WriteNumber(PropName_total, value.Total);
			// Utf8JsonWriter.WriteString writes a JSON null literal when the string is null, so a
			// null Status, Error or ErrorType appears as null rather than being omitted.
			writer.WriteString(PropName_status, value.Status);
			writer.WriteString(PropName_error, value.Error);
			writer.WriteString(PropName_errorType, value.ErrorType);
			writer.WriteBoolean(PropName_success, value.Success);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Declares a single constructor parameter, Messages, at position 0. When reading, the
		/// "threads" value is therefore gathered before the object is created, and the remaining
		/// members are assigned afterward through their setters.
		/// </summary>
		private static JsonParameterInfoValues[] ChannelThreadsListResponseCtorParamInit()
		{
			return new JsonParameterInfoValues[]
			{
				new JsonParameterInfoValues
				{
					// IsMemberInitializer marks this as a required member set at creation, and the
					// parameter is bound by name to the Messages property.
					Name = "Messages",
					ParameterType = typeof(ChatMessage[]),
					Position = 0,
					IsNullable = false,
					IsMemberInitializer = true
				}
			};
		}
	}
}
