/*
 * Supplies System.Text.Json metadata and a direct writer for ListPermissionsResponse, plus cached
 * type info for LoginResponse. ListPermissionsResponsePropInit maps CLR members onto JSON names
 * such as update, status and success. ListPermissionsResponseSerializeHandler writes those same
 * names straight to a Utf8JsonWriter in a fixed order. ListPermissionsResponseCtorParamInit
 * describes the single value deserialization must gather before the object can be created. For
 * LoginResponse, the public property resolves type info once through Options and keeps it, and
 * Create_LoginResponse builds that info unless the options supply a custom converter.
 */
namespace RenriVel.Protocols.RocketChat.Client
{
    internal partial class JsonSourceGenerationContext
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ListPermissionsResponsePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Six slots: index 0 holds the type's own Permissions array, and indexes 1 to 5 hold
            // members declared on RocketChatResponse. Their getters and setters reach those
            // members by casting the instance to RocketChatResponse.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];

            // Permissions is read and written under the JSON name update, not under its CLR name,
            // so an incoming payload must carry an update array to fill it.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<RenriVel.Protocols.RocketChat.Client.Permission[]> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.ListPermissionsResponse),
                Converter = null,
                Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.ListPermissionsResponse)obj).Permissions,
                Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.ListPermissionsResponse)obj).Permissions = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Permissions",
                JsonPropertyName = "update",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ListPermissionsResponse).GetProperty("Permissions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(RenriVel.Protocols.RocketChat.Client.Permission[]), global::System.Type.EmptyTypes, null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.RocketChat.Client.Permission[]>(options, info0);
            // IsRequired makes deserialization throw when the update key is absent. The two
            // nullability flags mark the array as non-nullable for both getting and setting, which
            // the serializer checks when nullable annotations are respected.
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // The setter's null-forgiving operator only silences the nullable warning on the
            // assignment. It does not stop a null string from being stored in Status.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Status,
                Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Status = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Status",
                JsonPropertyName = "status",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Status", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            // Status is flagged non-nullable here, whereas Error and ErrorType below leave these
            // flags untouched, so only Status carries the non-null marking among the three
            // strings.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Error,
                Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Error = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = "error",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType,
                Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ErrorType",
                JsonPropertyName = "errorType",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("ErrorType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);

            // Success is not marked required, so a payload without a success key still
            // deserializes.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Success,
                Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Success = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Success",
                JsonPropertyName = "success",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Success", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

            // With IgnoreCondition.Always and no getter, setter or JSON name, Json is never read
            // from or written to a payload. The serialize handler below likewise leaves it out.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            properties[5].IsGetNullable = false;
            properties[5].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a ListPermissionsResponse directly, without consulting the property metadata
        /// above. Its key names and order must therefore be kept in step with
        /// ListPermissionsResponsePropInit whenever members change, or the two paths will produce
        /// different JSON.
        /// </summary>
        private void ListPermissionsResponseSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.ListPermissionsResponse? value)
        {
            // A null response becomes a JSON null literal rather than an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The Permissions array goes under update, matching the name used when reading, and
            // PermissionArraySerializeHandler writes its elements.
            writer.WritePropertyName(PropName_update);
            PermissionArraySerializeHandler(writer, value.Permissions);
            // Utf8JsonWriter.WriteString emits a JSON null for a null string. A null Status, Error
            // or ErrorType therefore still appears as a key, with a null value.
            writer.WriteString(PropName_status, value.Status);
            writer.WriteString(PropName_error, value.Error);
            writer.WriteString(PropName_errorType, value.ErrorType);
            writer.WriteBoolean(PropName_success, value.Success);
            // Json is not written, which is consistent with its Always ignore condition in the
            // metadata.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the one value deserialization must gather before creating the object. Position
        /// 0 pairs Permissions with slot 0 of the creator's argument array. IsMemberInitializer
        /// means the value is assigned through an object initializer rather than passed to a
        /// constructor, the same way Create_LoginResponse's creator sets Data from args[0].
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ListPermissionsResponseCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Permissions",
                ParameterType = typeof(RenriVel.Protocols.RocketChat.Client.Permission[]),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
        };

        /// <summary>
        /// Resolves the LoginResponse type info through Options on first access and caches it in
        /// _LoginResponse for later calls. The cast expects the resolver to return the generic info
        /// for exactly this type. Concurrent first accesses may each resolve before one result is
        /// kept.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.LoginResponse> LoginResponse => _LoginResponse ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.LoginResponse>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.LoginResponse));
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.LoginResponse> Create_LoginResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options register a runtime custom converter for LoginResponse, the type
            // info built around that converter is used and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.LoginResponse>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.LoginResponse> jsonTypeInfo))
            {
                // ObjectCreator is null, so deserialization through this info goes via the
                // parameterized creator. That creator builds the response once the payload has
                // been read, setting Data from args[0]. The property initializer ignores its own
                // argument and reuses the options captured here.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.LoginResponse> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new RenriVel.Protocols.RocketChat.Client.LoginResponse()
                    {
                        Data = (global::RenriVel.Protocols.RocketChat.Client.Data)args[0],
                    },
                    PropertyMetadataInitializer = _ => LoginResponsePropInit(options),
                    ConstructorParameterMetadataInitializer = LoginResponseCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Protocols.RocketChat.Client.LoginResponse).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Type.EmptyTypes, null),
                    SerializeHandler = LoginResponseSerializeHandler
                };

                // CreateObjectInfo joins the creator, the property and parameter initializers, the
                // constructor lookup and SerializeHandler into one type info.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling sets no type-level override, leaving number handling to
                // the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs in both branches and ties the returned info to this context as the
            // resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
