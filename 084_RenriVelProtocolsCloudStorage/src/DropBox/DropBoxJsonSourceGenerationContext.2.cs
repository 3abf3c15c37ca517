/*
 * Maps FileLinkMetadata objects, arrays of them and FileMetadata objects to JSON for
 * System.Text.Json, as part of a partial JsonSerializerContext. Each Create_ method builds a
 * JsonTypeInfo from metadata unless the options carry their own converter for that type. In both
 * cases it then records this context as the originating resolver. The metadata path keeps property
 * accessors and JSON names for general use, while the SerializeHandler methods write JSON straight
 * to a Utf8JsonWriter, and the array handler passes each element to the single-object handler. The
 * public type-info properties fetch their info once through Options and cache it in a backing
 * field.
 */
using RenriVel.Protocols.CloudStorage.DropBox.Objects;
using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RenriVel.Protocols.CloudStorage.DropBox
{
    internal partial class DropboxJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Builds the type info for FileLinkMetadata. The returned object carries both the lazily
        /// built property list and the direct-write handler, so the two must describe the same six
        /// members.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata> Create_FileLinkMetadata(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options already hold a converter for FileLinkMetadata, that converter's
            // type info comes back here and the block is skipped, so the custom converter takes
            // precedence over the metadata below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata>? jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata>()
                {
                    // Deserialization starts from the parameterless constructor and then fills
                    // members through the setters from FileLinkMetadataPropInit. No constructor
                    // parameters are bound, which is why the parameterized creator and the
                    // parameter initializer stay null.
                    ObjectCreator = () => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => FileLinkMetadataPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = FileLinkMetadataSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata>(options, objectInfo);
                // Null means there is no type-level number handling override, so the options'
                // setting applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so a converter-backed info is also tagged as coming from this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Produces the property metadata in a fixed order, index 0 to 5: Tag, Url, Name, Id,
        /// Expires, LinkPermissions. Each entry pairs a getter and a setter that cast the boxed
        /// object back to FileLinkMetadata, so calling them with an object of another type throws
        /// InvalidCastException.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] FileLinkMetadataPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size must match the number of slots filled below. Adding a member means growing
            // this array and filling the new index.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // An explicit JsonPropertyName, here ".tag", is used as given. A null
                // JsonPropertyName, as on Url, Name and Id below, leaves the JSON name to be
                // derived from PropertyName by the options.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Tag,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Tag = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Tag",
                JsonPropertyName = ".tag",
                AttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata).GetProperty("Tag", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            // CreatePropertyInfo binds these values to the options, and slot 0 fixes Tag's
            // position in the property list.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Url is a string member with no explicit JSON name and no converter, so the options'
            // default string handling applies.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Url,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Url = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Url",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata).GetProperty("Url", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Name follows the same pattern as Url.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Name,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Id follows the same pattern. All four string members may be null, and the direct
            // writer treats null as absent.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Id,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Id = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata).GetProperty("Id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Expires is a nullable DateTime. A JSON null reads back as no value, and because
            // Converter is null the options' DateTime handling applies.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Expires,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).Expires = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Expires",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata).GetProperty("Expires", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Nullable<global::System.DateTime>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // LinkPermissions is a nested object whose JSON name is fixed to "link_permissions".
            // Its own type info handles the inner members.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).LinkPermissions,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata)obj).LinkPermissions = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LinkPermissions",
                JsonPropertyName = "link_permissions",
                AttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata).GetProperty("LinkPermissions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // The array reaches the serializer through PropertyMetadataInitializer in
            // Create_FileLinkMetadata.
            return properties;
        }

        /// <summary>
        /// Writes one FileLinkMetadata as a JSON object and skips every member whose value is null,
        /// rather than writing it as JSON null. For example, Tag "file" and Url set, with the other
        /// four members null, produce an object with exactly two members. A fully null instance
        /// produces an empty object, and a null reference produces the literal null.
        /// </summary>
        private void FileLinkMetadataSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata? value)
        {
            // A null reference becomes JSON null, which also lets the array handler pass null
            // elements straight through.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Member names here come from name fields rather than from the metadata's
            // JsonPropertyName values, so renaming a JSON member means changing both places.
            writer.WriteStartObject();

            // Each member is read once into a local, so the null check and the write see the same
            // value.
            string? valueTag = value.Tag;
            if (valueTag != null)
            {
                writer.WriteString(EncodedPropName_2E746167, valueTag);
            }

            string? valueUrl = value.Url;
            if (valueUrl != null)
            {
                writer.WriteString(PropName_url, valueUrl);
            }

            string? valueName = value.Name;
            if (valueName != null)
            {
                writer.WriteString(PropName_name, valueName);
            }

            string? valueId = value.Id;
            if (valueId != null)
            {
                writer.WriteString(PropName_id, valueId);
            }

            // Comparing a nullable DateTime with null tests HasValue, so only a set date is
            // written.
            global::System.Nullable<global::System.DateTime> valueExpires = value.Expires;
            if (valueExpires != null)
            {
                writer.WritePropertyName(PropName_expires);
                // The date is written through the serializer with the NullableDateTime type info,
                // so its text form is whatever that info's converter produces.
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueExpires, NullableDateTime);
            }

            global::RenriVel.Protocols.CloudStorage.DropBox.Objects.LinkPermissions valueLinkPermissions = value.LinkPermissions;
            if (valueLinkPermissions != null)
            {
                // The name is written first, and the nested handler then writes the object value
                // in place as a nested JSON object.
                writer.WritePropertyName(PropName_link_permissions);
                LinkPermissionsSerializeHandler(writer, valueLinkPermissions);
            }

            // Every path past the null check reaches this line, so each WriteStartObject is
            // matched by an end.
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options for the array type info and stores it in
        /// _FileLinkMetadataArray, and later reads reuse it. If two threads make the first read at
        /// the same time, each may fetch the info, and the later assignment replaces the earlier
        /// one.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]> FileLinkMetadataArray
        {
            get => _FileLinkMetadataArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]));
        }

        /// <summary>
        /// Follows the same shape as Create_FileLinkMetadata, but CreateArrayInfo builds the
        /// metadata and there is no property list to initialize.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]> Create_FileLinkMetadataArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]>? jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]>
                {
                    // An array has no parameterless constructor to call, so the creator stays
                    // null.
                    ObjectCreator = null,
                    SerializeHandler = FileLinkMetadataArraySerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Writes the elements in index order through FileLinkMetadataSerializeHandler, so every
        /// element has the same object format and a null element comes out as null. An empty array
        /// gives [], and a two-element array whose second element is null gives one object followed
        /// by null.
        /// </summary>
        private void FileLinkMetadataArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileLinkMetadata[]? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            for (int i = 0; i < value.Length; i++)
            {
                FileLinkMetadataSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached accessor for the FileMetadata type info, filled on first read in the same way as
        /// FileLinkMetadataArray.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata> FileMetadata
        {
            get => _FileMetadata ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata));
        }

        /// <summary>
        /// Builds the FileMetadata type info with the same steps used for FileLinkMetadata:
        /// parameterless construction, properties built lazily by FileMetadataPropInit, and
        /// FileMetadataSerializeHandler for direct writes.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata> Create_FileMetadata(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata>? jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata>()
                {
                    ObjectCreator = () => new global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => FileMetadataPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = FileMetadataSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.CloudStorage.DropBox.Objects.FileMetadata>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Tags the info with this context whether it came from a custom converter or from the
            // metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
