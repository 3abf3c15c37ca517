/*
 * Tells System.Text.Json how to create, read and write several Dropbox object types without
 * reflection-based discovery: FileMetadata, LinkAccessLevel, LinkPermissions and
 * ListSharedLinksRequest. For the last three, a public property caches the JsonTypeInfo that
 * Options resolves, and a Create_ method builds that metadata unless the options carry a runtime
 * custom converter for the type. The PropInit methods list each property's getter, setter and JSON
 * key, and they run only when the metadata first needs its properties. The SerializeHandler
 * methods write JSON straight to a Utf8JsonWriter. The LinkPermissions handler calls the
 * LinkAccessLevel and Visibility handlers directly to write its nested objects.
 */
#pragma warning disable

namespace RenriVel.Protocols.CloudStorage.DropBox
{
    using global::RenriVel.Protocols.CloudStorage.DropBox.Objects;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Reflection;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    /// <summary>
    /// Provides a JsonSerializerContext implementation that uses source generation for serializing JSON for the types in this assembly.
    /// </summary>
    internal partial class DropboxJsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the four property descriptors for FileMetadata, with snake_case keys for every
        /// property except Size; this metadata drives reading into a FileMetadata instance and any
        /// writing not done by FileMetadataSerializeHandler.
        /// </summary>
        private static JsonPropertyInfo[] FileMetadataPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of descriptors filled in below, because slots
            // 0 to 3 are assigned by fixed index.
            var properties = new JsonPropertyInfo[4];
            var info0 = new JsonPropertyInfoValues<global::System.DateTime>
            {
                // The getter and setter cast the untyped object to FileMetadata, so passing any
                // other type throws InvalidCastException; the `!` on the setter value only
                // silences nullable warnings and does nothing at runtime.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).ClientModified,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).ClientModified = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClientModified",
                JsonPropertyName = "client_modified",
                AttributeProviderFactory = static () => typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata).GetProperty("ClientModified", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(global::System.DateTime), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo binds the descriptor to these options, so property descriptors
            // built from one JsonSerializerOptions instance belong to that instance.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).ServerModified,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).ServerModified = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ServerModified",
                JsonPropertyName = "server_modified",
                AttributeProviderFactory = static () => typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata).GetProperty("ServerModified", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(global::System.DateTime), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Unlike the other three descriptors, Size has no explicit JsonPropertyName, so its
            // key is not fixed here and comes from the options.
            var info2 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).Size,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).Size = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Size",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata).GetProperty("Size", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(long), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // PathLower is the only reference-typed property here, so it is the only one that can
            // be null.
            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).PathLower,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata)obj).PathLower = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PathLower",
                JsonPropertyName = "path_lower",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata).GetProperty("PathLower", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // The array order, ClientModified, ServerModified, Size, PathLower, is the order in
            // which the properties are listed in the metadata.
            return properties;
        }

        /// <summary>
        /// Writes a FileMetadata as a JSON object without going through the property metadata, with
        /// keys in the order client_modified, server_modified, size, path_lower.
        /// </summary>
        private void FileMetadataSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata? value)
        {
            // A null instance becomes a JSON null literal rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // WriteString on a DateTime emits an ISO 8601 round-trip string, so both timestamps
            // are written as text, not as numbers.
            writer.WriteString(PropName_client_modified, value.ClientModified);
            writer.WriteString(PropName_server_modified, value.ServerModified);
            // Size is a long, so it is always written as a number, even when it is 0.
            writer.WriteNumber(PropName_size, value.Size);
            // A null PathLower drops the key entirely instead of writing path_lower: null; for
            // example, an object with Size 10 and no path yields only three keys.
            if (value.PathLower != null)
            {
                writer.WriteString(PropName_path_lower, value.PathLower);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolves the LinkAccessLevel metadata once through Options and caches it in
        /// _LinkAccessLevel; the cast assumes Options returns the generic JsonTypeInfo for this
        /// type.
        /// </summary>
        public JsonTypeInfo<LinkAccessLevel> LinkAccessLevel => _LinkAccessLevel ?? (_LinkAccessLevel = (JsonTypeInfo<LinkAccessLevel>)Options.GetTypeInfo(typeof(LinkAccessLevel)));

        /// <summary>
        /// Builds LinkAccessLevel metadata from its public parameterless constructor and its single
        /// Tag property, unless a custom converter registered in the options takes over the type.
        /// </summary>
        private JsonTypeInfo<LinkAccessLevel> Create_LinkAccessLevel(JsonSerializerOptions options)
        {
            // When the options carry a runtime custom converter for LinkAccessLevel, the helper
            // returns metadata for that converter, and the object description below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<LinkAccessLevel>(options, out JsonTypeInfo<LinkAccessLevel> jsonTypeInfo))
            {
                // PropertyMetadataInitializer is a lambda, so LinkAccessLevelPropInit runs only
                // when the property list is first needed, not when this object is built.
                var objectInfo = new JsonObjectInfoValues<LinkAccessLevel>
                {
                    ObjectCreator = static () => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkAccessLevel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LinkAccessLevelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkAccessLevel).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = LinkAccessLevelSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<LinkAccessLevel>(options, objectInfo);
                // A null NumberHandling means this type adds no number-handling override of its
                // own.
                jsonTypeInfo.NumberHandling = null;
            }
            // This is set in both branches, so the metadata reports this context as its source
            // whether or not a custom converter was found.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Maps LinkAccessLevel.Tag to the JSON key ".tag", which is a legal key even though it is
        /// not a legal C# identifier.
        /// </summary>
        private static JsonPropertyInfo[] LinkAccessLevelPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkAccessLevel),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkAccessLevel)obj).Tag,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkAccessLevel)obj).Tag = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Tag",
                JsonPropertyName = ".tag",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkAccessLevel).GetProperty("Tag", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            return properties;
        }

        /// <summary>
        /// Writes a LinkAccessLevel as an object holding only its tag; a null Tag produces an empty
        /// object {}, and a null instance produces JSON null.
        /// </summary>
        private void LinkAccessLevelSerializeHandler(Utf8JsonWriter writer, LinkAccessLevel? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            if (value.Tag != null)
            {
                writer.WriteString(EncodedPropName_2E746167, value.Tag);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Caches the LinkPermissions metadata on first access, in the same way as the
        /// LinkAccessLevel property above.
        /// </summary>
        public JsonTypeInfo<LinkPermissions> LinkPermissions => _LinkPermissions ?? (_LinkPermissions = (JsonTypeInfo<LinkPermissions>)Options.GetTypeInfo(typeof(LinkPermissions)));

        /// <summary>
        /// Builds LinkPermissions metadata from a parameterless constructor and two nested-object
        /// properties, deferring to a runtime custom converter when the options have one.
        /// </summary>
        private JsonTypeInfo<LinkPermissions> Create_LinkPermissions(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<LinkPermissions>(options, out JsonTypeInfo<LinkPermissions> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<LinkPermissions>
                {
                    ObjectCreator = static () => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LinkPermissionsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = LinkPermissionsSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<LinkPermissions>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Declares the two nested properties: ResolvedVisibility of type Visibility under
        /// resolved_visibility, and LinkAccessLevel under link_access_level.
        /// </summary>
        private static JsonPropertyInfo[] LinkPermissionsPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];
            var info0 = new JsonPropertyInfoValues<RenriVel.Protocols.CloudStorage.DropBox.Objects.Visibility>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions)obj).ResolvedVisibility,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions)obj).ResolvedVisibility = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ResolvedVisibility",
                JsonPropertyName = "resolved_visibility",
                AttributeProviderFactory = static () => typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions).GetProperty("ResolvedVisibility", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.Visibility), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new JsonPropertyInfoValues<LinkAccessLevel>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions)obj).LinkAccessLevel,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions)obj).LinkAccessLevel = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LinkAccessLevel",
                JsonPropertyName = "link_access_level",
                AttributeProviderFactory = static () => typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions).GetProperty("LinkAccessLevel", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkAccessLevel), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The second descriptor's metadata refers to LinkAccessLevel, so reading a
            // LinkPermissions also resolves the LinkAccessLevel metadata described above.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            return properties;
        }

        /// <summary>
        /// Writes a LinkPermissions object and inlines its nested objects by calling their handlers
        /// directly, so their JSON is produced in the same pass without a separate serializer call.
        /// </summary>
        private void LinkPermissionsSerializeHandler(Utf8JsonWriter writer, LinkPermissions? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // A null nested value omits its key, so an instance with neither value set is written
            // as {}.
            if (value.ResolvedVisibility != null)
            {
                // The property name has to be written before the nested handler runs, because each
                // nested handler writes only a value: its own start and end object, or null.
                writer.WritePropertyName(PropName_resolved_visibility);
                VisibilitySerializeHandler(writer, value.ResolvedVisibility);
            }
            if (value.LinkAccessLevel != null)
            {
                writer.WritePropertyName(PropName_link_access_level);
                // This inlined object uses the LinkAccessLevel handler's rules, so a link access
                // level with no Tag appears as link_access_level: {}.
                LinkAccessLevelSerializeHandler(writer, value.LinkAccessLevel);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Caches the ListSharedLinksRequest metadata on first access, in the same way as the
        /// properties above.
        /// </summary>
        public JsonTypeInfo<ListSharedLinksRequest> ListSharedLinksRequest => _ListSharedLinksRequest ?? (_ListSharedLinksRequest = (JsonTypeInfo<ListSharedLinksRequest>)Options.GetTypeInfo(typeof(ListSharedLinksRequest)));

        /// <summary>
        /// Builds ListSharedLinksRequest metadata around its one-string-argument constructor
        /// instead of a parameterless one.
        /// </summary>
        private JsonTypeInfo<ListSharedLinksRequest> Create_ListSharedLinksRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ListSharedLinksRequest>(options, out JsonTypeInfo<ListSharedLinksRequest> jsonTypeInfo))
            {
                // ObjectCreator is null because there is no parameterless constructor; when
                // reading, the values are collected first and then passed to the parameterized
                // constructor.
                var objectInfo = new JsonObjectInfoValues<ListSharedLinksRequest>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.ListSharedLinksRequest((string?)args[0]),
                    PropertyMetadataInitializer = _ => ListSharedLinksRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = ListSharedLinksRequestCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Protocols.CloudStorage.DropBox.Objects.ListSharedLinksRequest).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, new global::System.Type[] { typeof(string) }, modifiers: null),
                    SerializeHandler = ListSharedLinksRequestSerializeHandler
                };
                // ListSharedLinksRequestCtorParamInit supplies the parameter metadata that maps a
                // JSON value into args[0]; the cast to string? accepts null when that value is
                // missing or null.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ListSharedLinksRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // As in the other Create_ methods, the resolver is recorded on both paths, so metadata
            // from a custom converter is also attributed to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore
