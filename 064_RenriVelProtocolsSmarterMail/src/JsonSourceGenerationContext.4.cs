/*
 * Describes how System.Text.Json reads and writes several SmarterMail request and response
 * objects: GetCategoriesResponse, GetSignaturesResponse, SetAutomaticRepliesRequest and
 * SetCategoriesRequest. Each public accessor fetches a JsonTypeInfo from Options once and caches
 * it in its backing field. Each Create_ method builds an object description from three parts: a
 * parameterless constructor, a PropInit method that lists the properties, and a SerializeHandler
 * that writes instances directly. For a given type, the PropInit array and the SerializeHandler
 * cover the same members in the same order. That keeps the metadata-driven path and the direct
 * write path in agreement on the JSON they produce.
 */
#pragma warning disable CS0162 // Unreachable code detected
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS8765 // Nullability of type of parameter doesn't match overridden member (possibly because of nullability attributes).

namespace RenriVel.Protocols.SmarterMail
{
    using global::RenriVel.Protocols.SmarterMail.Objects;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Converters;
    using System.Text.Json.Serialization.Metadata;
    
    /// <summary>
    /// Source-generated JsonSerializerContext for RenriVel.Protocols.SmarterMail
    /// </summary>
    internal partial class JsonSourceGenerationContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the one-entry property table for GetCategoriesResponse. The getter and setter
        /// receive the instance as object and cast it back to GetCategoriesResponse. Converter and
        /// NumberHandling are null, so the options decide how the Category list is converted.
        /// </summary>
        private static JsonPropertyInfo[] GetCategoriesResponsePropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of descriptors filled in below. Adding a
            // property means growing this length and assigning the next index.
            var properties = new JsonPropertyInfo[1];

            var info0 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Category>>
            {
                // These flags describe a public, non-virtual property rather than a field. With
                // JsonPropertyName null and no JsonInclude, the JSON name comes from PropertyName,
                // subject to any naming policy in the options. The setter's null-forgiving
                // operator only silences the compile-time warning; the assignment itself is
                // unchanged.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetCategoriesResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.SmarterMail.Objects.GetCategoriesResponse)obj).Categories,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.SmarterMail.Objects.GetCategoriesResponse)obj).Categories = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Categories",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetCategoriesResponse).GetProperty("Categories", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Category>), global::System.Array.Empty<global::System.Type>(), null)
            };

            // CreatePropertyInfo binds the descriptor to these options and produces the
            // JsonPropertyInfo that the serializer uses when it walks metadata rather than calling
            // the serialize handler.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Category>>(options, info0);
            // Marks the getter and setter as non-nullable. The serializer consults this when the
            // options ask it to respect nullable annotations.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // The array order sets the order of properties when serializing through metadata.
            return properties;
        }

        /// <summary>
        /// Writes a GetCategoriesResponse as a JSON object with one Categories member. The list
        /// value itself is handed to ListCategorySerializeHandler, which writes into the same
        /// writer.
        /// </summary>
        private void GetCategoriesResponseSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.SmarterMail.Objects.GetCategoriesResponse? value)
        {
            // A null instance becomes the JSON null literal rather than an empty object, and
            // nothing else is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Debug.Assert runs only in debug builds. Because value is typed as
            // GetCategoriesResponse and is already known to be non-null here, the check always
            // passes.
            Debug.Assert(value is global::RenriVel.Protocols.SmarterMail.Objects.GetCategoriesResponse);
            writer.WriteStartObject();

            // The name is written first, so the list handler must write exactly one JSON value to
            // complete the member.
            writer.WritePropertyName(PropName_Categories);
            ListCategorySerializeHandler(writer, value.Categories);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds two descriptors for GetSignaturesResponse, both of type List&lt;Signature&gt;.
        /// Index 0 is UserSignatures and index 1 is DomainSignatures, and that order is mirrored in
        /// the serialize handler.
        /// </summary>
        private static JsonPropertyInfo[] GetSignaturesResponsePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            // The descriptor for UserSignatures. Its getter and setter cast the boxed instance to
            // GetSignaturesResponse.
            var info0 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Signature>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse)obj).UserSignatures,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse)obj).UserSignatures = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UserSignatures",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse).GetProperty("UserSignatures", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Signature>), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Signature>>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Same shape as info0; only the target member, DomainSignatures, differs.
            var info1 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Signature>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse)obj).DomainSignatures,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse)obj).DomainSignatures = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DomainSignatures",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse).GetProperty("DomainSignatures", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Signature>), global::System.Array.Empty<global::System.Type>(), null)
            };

            // Index 1 must stay distinct from index 0, or the first descriptor would be
            // overwritten and left out of the table.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::RenriVel.Protocols.SmarterMail.Objects.Signature>>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a GetSignaturesResponse as an object with UserSignatures followed by
        /// DomainSignatures. Each list is delegated to ListSignatureSerializeHandler. For example,
        /// two empty lists would produce an object with two members whose values come from that
        /// handler.
        /// </summary>
        private void GetSignaturesResponseSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse? value)
        {
            if (value == null)
            {
                // A null response is written as the JSON null literal.
                writer.WriteNullValue();
                return;
            }

            Debug.Assert(value is global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse);
            writer.WriteStartObject();

            // Each member is written as its name followed by exactly one value, produced by the
            // list handler.
            writer.WritePropertyName(PropName_UserSignatures);
            ListSignatureSerializeHandler(writer, value.UserSignatures);

            writer.WritePropertyName(PropName_DomainSignatures);
            ListSignatureSerializeHandler(writer, value.DomainSignatures);

            writer.WriteEndObject();
        }

        /// <summary>
        /// On the first read, the typed JsonTypeInfo is obtained from Options and stored in
        /// _GetSignaturesResponse. Later reads return the stored instance without another lookup.
        /// The cast assumes the options return metadata typed for GetSignaturesResponse.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse> GetSignaturesResponse => _GetSignaturesResponse ??= (JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse));

        /// <summary>
        /// Produces the JsonTypeInfo for GetSignaturesResponse with these options. It either takes
        /// the result of the runtime custom converter check or assembles object metadata.
        /// </summary>
        private JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse> Create_GetSignaturesResponse(JsonSerializerOptions options)
        {
            // When the helper returns true, its jsonTypeInfo is used as it is and the block below
            // is skipped. Either way, execution continues to set OriginatingResolver.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse>(options, out JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse> jsonTypeInfo))
            {
                // ObjectCreator calls the parameterless constructor for deserialization.
                // PropertyMetadataInitializer ignores its argument and uses the options captured
                // from this call. SerializeHandler lets the serializer write instances through
                // GetSignaturesResponseSerializeHandler instead of walking the properties. The
                // constructor lookup asks for a parameterless instance constructor of any
                // visibility.
                JsonObjectInfoValues<global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse> objectInfo = new()
                {
                    ObjectCreator = static () => new global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => GetSignaturesResponsePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new global::System.Type[]{}, null),
                    SerializeHandler = GetSignaturesResponseSerializeHandler
                };

                // CreateObjectInfo combines the pieces into the final metadata. The property
                // initializer is passed as a delegate rather than being run here.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.SmarterMail.Objects.GetSignaturesResponse>(options, objectInfo);
                // A null NumberHandling leaves number handling to the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Records this context as the source of the metadata, whichever branch produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Caches the SetAutomaticRepliesRequest metadata in _SetAutomaticRepliesRequest on the
        /// first read, the same way as the GetSignaturesResponse accessor.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest> SetAutomaticRepliesRequest => _SetAutomaticRepliesRequest ??= (JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest));

        /// <summary>
        /// Follows the same steps as Create_GetSignaturesResponse, using the
        /// SetAutomaticRepliesRequest constructor, property table and serialize handler.
        /// </summary>
        private JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest> Create_SetAutomaticRepliesRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest>(options, out JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest> objectInfo = new()
                {
                    ObjectCreator = static () => new global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SetAutomaticRepliesRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new global::System.Type[]{}, null),
                    SerializeHandler = SetAutomaticRepliesRequestSerializeHandler
                };

                // The result replaces the out variable that the failed converter check left
                // behind.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both paths, so callers can always see which resolver produced this metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Lists four properties of SetAutomaticRepliesRequest in the order it serializes them:
        /// AutoResponderSettings, then AuthUsername, AuthPassword and AuthProtocol. The last three
        /// are declared on BaseRequest.
        /// </summary>
        private static JsonPropertyInfo[] SetAutomaticRepliesRequestPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[4];

            // The one member declared on SetAutomaticRepliesRequest itself. Its getter and setter
            // cast to that type.
            var info0 = new JsonPropertyInfoValues<global::RenriVel.Protocols.SmarterMail.Objects.AutoResponderSettings>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest)obj).AutoResponderSettings,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest)obj).AutoResponderSettings = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AutoResponderSettings",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest).GetProperty("AutoResponderSettings", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Protocols.SmarterMail.Objects.AutoResponderSettings), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.SmarterMail.Objects.AutoResponderSettings>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // DeclaringType is BaseRequest, and the getter and setter cast to BaseRequest. These
            // members are reached through the base type, so the same descriptor works for any
            // BaseRequest instance.
            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest)obj).AuthUsername,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest)obj).AuthUsername = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AuthUsername",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest).GetProperty("AuthUsername", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // Same pattern as info1, applied to AuthPassword.
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest)obj).AuthPassword,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest)obj).AuthPassword = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AuthPassword",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest).GetProperty("AuthPassword", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // Same pattern as info1, applied to AuthProtocol.
            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest)obj).AuthProtocol,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest)obj).AuthProtocol = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AuthProtocol",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.BaseRequest).GetProperty("AuthProtocol", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            // Index 3 is the last slot, matching the array length of 4.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes SetAutomaticRepliesRequest as one object. The nested settings come first, then
        /// the three auth strings, in the same order as SetAutomaticRepliesRequestPropInit.
        /// </summary>
        private void SetAutomaticRepliesRequestSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.SmarterMail.Objects.SetAutomaticRepliesRequest? value)
        {
            if (value == null)
            {
                // A null request is written as the JSON null literal.
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // The nested settings object is delegated to AutoResponderSettingsSerializeHandler
            // after its member name has been written.
            writer.WritePropertyName(PropName_AutoResponderSettings);
            AutoResponderSettingsSerializeHandler(writer, value.AutoResponderSettings);
            // WriteString writes the name and value together. A null string is written as the JSON
            // null literal rather than being skipped.
            writer.WriteString(PropName_AuthUsername, value.AuthUsername);
            writer.WriteString(PropName_AuthPassword, value.AuthPassword);
            writer.WriteString(PropName_AuthProtocol, value.AuthProtocol);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Caches the SetCategoriesRequest metadata in _SetCategoriesRequest on the first read.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest> SetCategoriesRequest => _SetCategoriesRequest ??= (JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest));

        /// <summary>
        /// Builds SetCategoriesRequest metadata in the same steps as the other Create_ methods,
        /// using SetCategoriesRequestPropInit and SetCategoriesRequestSerializeHandler.
        /// </summary>
        private JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest> Create_SetCategoriesRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest>(options, out JsonTypeInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest> objectInfo = new()
                {
                    ObjectCreator = static () => new global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SetCategoriesRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new global::System.Type[]{}, null),
                    SerializeHandler = SetCategoriesRequestSerializeHandler
                };

                // The property initializer is passed as a delegate here and is not run by this
                // method.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.SmarterMail.Objects.SetCategoriesRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Every returned JsonTypeInfo is tagged with this context as its originating resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
