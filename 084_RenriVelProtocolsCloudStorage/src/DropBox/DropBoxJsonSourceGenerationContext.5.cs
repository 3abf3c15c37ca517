/*
 * Supplies System.Text.Json contract metadata for three object types: shared-link settings, an
 * upload cursor and an upload request. Each Create_ method either keeps the type info returned by
 * TryGetTypeInfoForRuntimeCustomConverter or builds object metadata from a
 * parameterless-constructor creator, a property initializer and a serialize handler. Either way it
 * then sets this context as the originating resolver. The PropInit methods describe each
 * property's getter, setter, CLR name, JSON name and reflection lookup for the general metadata
 * path. The SerializeHandler methods write the same members directly to a Utf8JsonWriter and leave
 * out null ones. Cached public properties such as UploadCursor fetch their metadata through
 * Options.GetTypeInfo and keep it after the first non-null result.
 */
#nullable enable
#pragma warning disable

namespace RenriVel.Protocols.CloudStorage.DropBox
{
    internal partial class DropboxJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Produces the JsonTypeInfo for SharedLinkSettings for a given options instance, tying
        /// together SharedLinkSettingsPropInit for the property list and
        /// SharedLinkSettingsSerializeHandler for direct writing.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings> Create_SharedLinkSettings(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the helper reports a type info for these options, that one is used unchanged
            // and none of the object metadata below is built; it still gets OriginatingResolver
            // set at the end.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings> jsonTypeInfo))
            {
                // The property initializer is a closure over options and ignores the context
                // argument it receives, so property metadata is built later from the same options
                // this type info was created with.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings>
                {
                    // Deserialization creates an empty instance with the parameterless constructor
                    // and then fills it through the property setters; no constructor parameters
                    // are bound, which is why both parameter-related entries are null.
                    ObjectCreator = static () => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SharedLinkSettingsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = SharedLinkSettingsSerializeHandler
                };

                // CreateObjectInfo joins the creator, the deferred property initializer and the
                // serialize handler into one JsonTypeInfo bound to these options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings>(options, objectInfo);
                // Null means there is no per-type override, so whatever NumberHandling the options
                // carry applies to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so metadata that came from the custom-converter path is also
            // marked as coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Builds the five property descriptors in the order RequestedVisibility, LinkPassword,
        /// Expires, Audience, Access. The array length must equal the number of descriptors, since
        /// each slot is filled by index and an unfilled slot would stay null.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SharedLinkSettingsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            // The setter's value! only silences the nullable warning; a JSON null still assigns
            // null to RequestedVisibility.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                // AttributeProviderFactory looks the property up by name with typeof(string) as
                // its return type and no index parameters; if the property's type changes, this
                // typeof must change with it or the lookup finds nothing.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).RequestedVisibility,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).RequestedVisibility = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RequestedVisibility",
                JsonPropertyName = "requested_visibility",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings).GetProperty("RequestedVisibility", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            // Created as string metadata with its nullability flags left as they are, unlike
            // Access and SessionId below, so a null RequestedVisibility is accepted on the
            // metadata path.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            // LinkPassword has the same string shape as RequestedVisibility and its own explicit
            // snake_case JSON name.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).LinkPassword,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).LinkPassword = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LinkPassword",
                JsonPropertyName = "link_password",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings).GetProperty("LinkPassword", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            // Expires is a nullable DateTime, so its setter needs no null-forgiving operator and a
            // JSON null clears it. Because JsonPropertyName is null, its JSON name on this path is
            // the CLR name "Expires" unless the options' naming policy transforms it.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).Expires,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).Expires = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Expires",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings).GetProperty("Expires", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.DateTime?), global::System.Type.EmptyTypes, modifiers: null),
            };
            // The DateTime? type argument makes the options resolve the converter for the nullable
            // type, so both a JSON null and a date value can be read into this slot.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info2);

            // Audience also has no explicit JSON name, so the same naming rule as for Expires
            // applies to it.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).Audience,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).Audience = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Audience",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings).GetProperty("Audience", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);

            // Access is the only SharedLinkSettings property whose nullability flags are changed
            // after creation.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).Access,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings)obj).Access = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Access",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings).GetProperty("Access", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            // Unlike the other string descriptors, this one is created with string? as the type
            // argument.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info4);
            // With IsGetNullable false, serializing a null Access through this metadata is
            // rejected when the options enforce nullable annotations. With IsSetNullable false,
            // reading a JSON null into Access is rejected under the same option.
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // Slot order here is the order in which the metadata path lists, and so writes, the
            // properties.
            return properties;
        }
        /// <summary>
        /// Writes a SharedLinkSettings straight to the writer in a fixed order, using the PropName_
        /// members for names rather than the descriptors' JsonPropertyName values. Each null member
        /// is left out entirely instead of being written as null, so an instance with only Access
        /// set yields a one-member object.
        /// </summary>
        private void SharedLinkSettingsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.CloudStorage.DropBox.Objects.SharedLinkSettings? value)
        {
            // A null instance becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Each member is read once into a local, so the null check and the write see the same
            // value.
            string? __value_RequestedVisibility = value.RequestedVisibility;
            if (__value_RequestedVisibility != null)
            {
                writer.WriteString(PropName_requested_visibility, __value_RequestedVisibility);
            }

            string? __value_LinkPassword = value.LinkPassword;
            if (__value_LinkPassword != null)
            {
                writer.WriteString(PropName_link_password, __value_LinkPassword);
            }

            // Expires is written only when it has a value. The name is written first and the value
            // is then serialized through the NullableDateTime metadata, so its date format comes
            // from that metadata rather than from a plain WriteString.
            global::System.Nullable<global::System.DateTime> __value_Expires = value.Expires;
            if (__value_Expires.HasValue)
            {
                writer.WritePropertyName(PropName_expires);
                global::System.Text.Json.JsonSerializer.Serialize(writer, __value_Expires, NullableDateTime);
            }

            string? __value_Audience = value.Audience;
            if (__value_Audience != null)
            {
                writer.WriteString(PropName_audience, __value_Audience);
            }

            // This handler does no nullability check of its own, so a null Access is simply left
            // out here instead of being rejected.
            string? __value_Access = value.Access;
            if (__value_Access != null)
            {
                writer.WriteString(PropName_access, __value_Access);
            }

            // Closes the object opened by WriteStartObject; the only early return comes before
            // that call, so the writer's nesting stays balanced.
            writer.WriteEndObject();
        }
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor> UploadCursor => _UploadCursor ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor));

        /// <summary>
        /// Produces the JsonTypeInfo for UploadCursor through the same two branches as
        /// Create_SharedLinkSettings, using UploadCursorPropInit and UploadCursorSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor> Create_UploadCursor(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor>
                {
                    // UploadCursor is likewise built empty and populated by setters, so a member
                    // missing from the JSON keeps whatever value the constructor gives it.
                    ObjectCreator = static () => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => UploadCursorPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = UploadCursorSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor>(options, objectInfo);
                // No per-type number override here either, so any NumberHandling on the options
                // applies to Offset.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Builds two descriptors: SessionId under the explicit name session_id, and Offset under
        /// its CLR name as adjusted by any naming policy.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] UploadCursorPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor)obj).SessionId,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor)obj).SessionId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SessionId",
                JsonPropertyName = "session_id",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor).GetProperty("SessionId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            // SessionId is flagged non-nullable for both get and set, so when nullable-annotation
            // enforcement is on, a null session id fails on the metadata path in either direction.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Offset is a non-nullable long, so it needs no nullability flags; a JSON null cannot
            // be assigned to it and fails when it is read.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor)obj).Offset,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor)obj).Offset = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Offset",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor).GetProperty("Offset", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(long), global::System.Type.EmptyTypes, modifiers: null),
            };
            // The options supply the long converter, and because the descriptor's NumberHandling
            // is null, any number handling set on the options reaches Offset.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, info1);

            return properties;
        }
        /// <summary>
        /// Writes the session id, then the offset. For example, SessionId "abc" with Offset 4096
        /// gives an object with both members, while a null SessionId gives an object holding only
        /// the offset.
        /// </summary>
        private void UploadCursorSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadCursor? value)
        {
            // A null cursor is written as the JSON literal null.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // A null SessionId is skipped here without the nullability rejection that its
            // descriptor carries on the metadata path.
            string? __value_SessionId = value.SessionId;
            if (__value_SessionId != null)
            {
                writer.WriteString(PropName_session_id, __value_SessionId);
            }

            // Offset is always written, even when it is 0, because a long has no null state to
            // skip.
            writer.WriteNumber(PropName_offset, value.Offset);

            // Ends the cursor object; both members are written inside this single object.
            writer.WriteEndObject();
        }
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest> UploadRequest => _UploadRequest ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest));

        /// <summary>
        /// Produces the JsonTypeInfo for UploadRequest in the same shape, delegating its property
        /// list to UploadRequestPropInit and direct writing to UploadRequestSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest> Create_UploadRequest(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest>
                {
                    // UploadRequest also needs a parameterless constructor, since deserialization
                    // creates an empty instance and then sets its properties.
                    ObjectCreator = static () => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => UploadRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = UploadRequestSerializeHandler
                };

                // The property initializer passed in objectInfo is not called here; it runs later
                // when the library needs the property list.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.UploadRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // As in the other Create_ methods, this marks the metadata as coming from this context
            // on either branch before it is returned.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#nullable restore
