/*
 * Supplies ready-made System.Text.Json metadata for the email tools' data types, so they can be
 * read and written without finding their members by reflection. Each registered type has a lazily
 * cached JsonTypeInfo property that calls a matching Create_ method. That method uses a custom
 * converter from the options if one exists; otherwise it builds object metadata from a property
 * initializer, an optional constructor-parameter initializer and a direct serialize handler.
 * Init-only properties get setters that throw, so reading them goes through a creator that fills
 * an object initializer from an argument array indexed by parameter position.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using static RenriVel.Extensions;
using RenriVel.HtmlOperations;
using RenriVel.HtmlOperations.Cleaners;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Communication;
using RenriVel.Mail.Reply;
using RenriVel.Mail.Search;
using RenriVel.Mail.Search.Criteria;
using RenriVel.Mail.Search.Sorting;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Settings.Application;
using RenriVel.Settings.ImportExport;
using RenriVel.Storage;
using RenriVel.Storage.Files;
using RenriVel.Storage.Files.Attachments;
using RenriVel.Storage.Files.Conversations;
using RenriVel.Storage.Files.Emails;
using RenriVel.Storage.Files.Folders;
using RenriVel.Storage.ImportExport;
using RenriVel.UI;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.AI.Tools
{
    using MCP = RenriVel.Resources.MCP;
    [AIFunctionsType]
    [McpServerToolType]
    [McpLocalizationResource<MCP>]
    static partial class EmailTools
    {
        /// <summary>
        /// The options set lower snake_case property names for writing and case-insensitive name
        /// matching for reading. Each JsonSerializable attribute registers one type with this
        /// context, and a type only gets metadata here if it is listed. Several DTOs are listed
        /// both as IEnumerable and as List, because each declared type needs its own entry.
        /// </summary>
        [JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower, PropertyNameCaseInsensitive = true)]
        [JsonSerializable(typeof(EmailSearchLocationDto))]
        [JsonSerializable(typeof(EmailSearchQueryDto))]
        [JsonSerializable(typeof(EmailSearchSortParameter[]))]
        [JsonSerializable(typeof(ConversationSearchSortParameter[]))]
        [JsonSerializable(typeof(CreateEmailAttachmentDto[]))]
        [JsonSerializable(typeof(EmailReplyType))]
        [JsonSerializable(typeof(IncludeBody))]
        [JsonSerializable(typeof(SpecialMailFolderType))]
        [JsonSerializable(typeof(EmailFolderStatusDto))]
        [JsonSerializable(typeof(CreateEmailResultDto))]
        [JsonSerializable(typeof(MailClassification?))]
        [JsonSerializable(typeof(MailImportance?))]
        [JsonSerializable(typeof(IEnumerable<EmailAccountDto>))]
        [JsonSerializable(typeof(List<EmailAccountDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailSearchResultDto>))]
        [JsonSerializable(typeof(List<EmailSearchResultDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailSearchInConversationResultDto>))]
        [JsonSerializable(typeof(List<EmailSearchInConversationResultDto>))]
        [JsonSerializable(typeof(IEnumerable<ConversationSearchResultDto>))]
        [JsonSerializable(typeof(List<ConversationSearchResultDto>))]
        [JsonSerializable(typeof(IEnumerable<ConversationDataDto>))]
        [JsonSerializable(typeof(List<ConversationDataDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailDataDto>))]
        [JsonSerializable(typeof(List<EmailDataDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailCopyResultDto>))]
        [JsonSerializable(typeof(List<EmailCopyResultDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailFolderDto>))]
        [JsonSerializable(typeof(List<EmailFolderDto>))]
        [JsonSerializable(typeof(List<EmailSearchSortParameter>))]
        [JsonSerializable(typeof(List<ConversationSearchSortParameter>))]
        [JsonSerializable(typeof(AttachmentFromFileDto))]
        [JsonSerializable(typeof(ReferencedAttachmentDto))]
        [JsonSerializable(typeof(AttachmentFromBlobDto))]
        [JsonSerializable(typeof(AttachmentFromEmailDto))]
        [JsonSerializable(typeof(EmailSearchAndQueryDto))]
        [JsonSerializable(typeof(EmailSearchOrQueryDto))]
        [JsonSerializable(typeof(EmailSearchNotQueryDto))]
        [JsonSerializable(typeof(EmailSearchPropertiesDto))]
        [JsonSerializable(typeof(EmailSearchPropertiesQueryDto))]
        private partial class EmailToolJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
        {
            // Builds the metadata for the three string properties of
            // EmailSearchInConversationResultDto. The array index of each entry is its property
            // order in the metadata, so it must stay in step with the positions 0 to 2 used in the
            // constructor-parameter table below.
            private static JsonPropertyInfo[] EmailSearchInConversationResultDtoPropInit(JsonSerializerOptions options)
            {
                var properties = new JsonPropertyInfo[3];

                // The getter casts the boxed instance to read EmailId. The setter throws because
                // the property is init-only, so its value can only be supplied through the object
                // initializer during construction, never assigned afterward. The attribute
                // provider looks the property up by reflection only when something asks for its
                // attributes.
                var info0 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchInConversationResultDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchInConversationResultDto)obj).EmailId,
                    Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "EmailId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchInConversationResultDto).GetProperty("EmailId", _instanceBindingFlags, null, typeof(string), Array.Empty<Type>(), null)
                };

                // CreatePropertyInfo combines these values with the options, including the
                // snake_case naming policy, into the property metadata that the serializer
                // actually uses.
                properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
                // Marking EmailId as required makes reading JSON that lacks this property fail
                // with a JsonException instead of leaving the value unset. The two nullability
                // flags declare that null is not expected on read or write; they are only enforced
                // when the options turn on nullable-annotation checking.
                properties[0].IsRequired = true;
                properties[0].IsGetNullable = false;
                properties[0].IsSetNullable = false;

                // FolderId is described the same way as EmailId: read through a cast getter,
                // init-only with a throwing setter, found by reflection only when its attributes
                // are needed.
                var info1 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchInConversationResultDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchInConversationResultDto)obj).FolderId,
                    Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FolderId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchInConversationResultDto).GetProperty("FolderId", _instanceBindingFlags, null, typeof(string), Array.Empty<Type>(), null)
                };

                // As with EmailId, FolderId is required and declared non-nullable in both
                // directions, so input without it is rejected.
                properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
                properties[1].IsRequired = true;
                properties[1].IsGetNullable = false;
                properties[1].IsSetNullable = false;

                // Url is the third and last init-only string property of this DTO, and its
                // metadata is built in the same way.
                var info2 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchInConversationResultDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchInConversationResultDto)obj).Url,
                    Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Url",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchInConversationResultDto).GetProperty("Url", _instanceBindingFlags, null, typeof(string), Array.Empty<Type>(), null)
                };

                // Url is also required, so all three properties must be present for a read to
                // succeed.
                properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
                properties[2].IsRequired = true;
                properties[2].IsGetNullable = false;
                properties[2].IsSetNullable = false;

                return properties;
            }

            // Writes the DTO directly as an object with the three string properties in a fixed
            // order. The property names come from the PropName_ values rather than from the naming
            // policy at write time.
            private void EmailSearchInConversationResultDtoSerializeHandler(Utf8JsonWriter writer, EmailSearchInConversationResultDto? value)
            {
                // A null instance becomes a JSON null literal rather than an empty object, and
                // nothing else is written.
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                writer.WriteString(PropName_email_id, value.EmailId);
                writer.WriteString(PropName_folder_id, value.FolderId);
                writer.WriteString(PropName_url, value.Url);

                writer.WriteEndObject();
            }

            // Describes the three values that the parameterized creator receives. Position is the
            // index into its argument array. IsMemberInitializer marks each one as filled through
            // an object initializer rather than a real constructor parameter. The names must match
            // the property names so that incoming JSON properties are bound to the right slots.
            private static JsonParameterInfoValues[] EmailSearchInConversationResultDtoCtorParamInit()
            {
                return
                [
                    new()
                    {
                        Name = "EmailId",
                        ParameterType = typeof(string),
                        Position = 0,
                        IsNullable = false,
                        IsMemberInitializer = true
                    },
                    new()
                    {
                        Name = "FolderId",
                        ParameterType = typeof(string),
                        Position = 1,
                        IsNullable = false,
                        IsMemberInitializer = true
                    },
                    new()
                    {
                        Name = "Url",
                        ParameterType = typeof(string),
                        Position = 2,
                        IsNullable = false,
                        IsMemberInitializer = true
                    }
                ];
            }

            // Resolves the type info on first access through Options.GetTypeInfo and stores it in
            // the backing field; later accesses reuse the stored instance.
            public JsonTypeInfo<EmailSearchLocationDto> EmailSearchLocationDto => _EmailSearchLocationDto ??= (JsonTypeInfo<EmailSearchLocationDto>)Options.GetTypeInfo(typeof(EmailSearchLocationDto));

            // If the options supply a custom converter for the type,
            // TryGetTypeInfoForRuntimeCustomConverter returns type info based on that converter
            // and the object metadata below is skipped. Both branches set OriginatingResolver to
            // this context, so the result is attributed to it either way.
            private JsonTypeInfo<EmailSearchLocationDto> Create_EmailSearchLocationDto(JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<EmailSearchLocationDto>(options, out JsonTypeInfo<EmailSearchLocationDto>? jti))
                {
                    // Every property of this DTO has a public setter, so reading creates an empty
                    // instance with the parameterless constructor and then assigns each property
                    // as it is found in the JSON.
                    JsonObjectInfoValues<EmailSearchLocationDto> objectInfo = new JsonObjectInfoValues<EmailSearchLocationDto>
                    {
                        ObjectCreator = static () => new EmailSearchLocationDto(),
                        PropertyMetadataInitializer = _ => EmailSearchLocationDtoPropInit(options),
                        ConstructorAttributeProviderFactory = static () => typeof(EmailSearchLocationDto).GetConstructor(_constructorBindingFlags, null, Array.Empty<Type>(), null),
                        SerializeHandler = EmailSearchLocationDtoSerializeHandler
                    };

                    jti = JsonMetadataServices.CreateObjectInfo<EmailSearchLocationDto>(options, objectInfo);
                    // A null NumberHandling means this type adds no number-handling setting of its
                    // own and uses whatever the options specify.
                    jti.NumberHandling = null;
                }

                jti.OriginatingResolver = this;
                return jti;
            }

            // The five location properties are all settable and none is marked required. A
            // property missing from the input keeps the value left by the parameterless
            // constructor; for example, {"account_ids":["a"]} sets only AccountIds.
            private static JsonPropertyInfo[] EmailSearchLocationDtoPropInit(JsonSerializerOptions options)
            {
                var properties = new JsonPropertyInfo[5];

                // The getter and setter act directly on the instance, which is possible here
                // because FolderIds has a normal setter.
                var info0 = new JsonPropertyInfoValues<string[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchLocationDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchLocationDto)obj).FolderIds,
                    Setter = static (obj, value) => ((EmailSearchLocationDto)obj).FolderIds = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FolderIds",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchLocationDto).GetProperty("FolderIds", _instanceBindingFlags, null, typeof(string[]), Array.Empty<Type>(), null)
                };

                properties[0] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info0);

                var info1 = new JsonPropertyInfoValues<string[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchLocationDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchLocationDto)obj).AccountIds,
                    Setter = static (obj, value) => ((EmailSearchLocationDto)obj).AccountIds = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountIds",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchLocationDto).GetProperty("AccountIds", _instanceBindingFlags, null, typeof(string[]), Array.Empty<Type>(), null)
                };

                properties[1] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info1);

                // SpecialFolders is a nullable array of SpecialMailFolderType. Its values are
                // converted with the enum's own metadata, which this context registers separately.
                var info2 = new JsonPropertyInfoValues<SpecialMailFolderType[]?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchLocationDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchLocationDto)obj).SpecialFolders,
                    Setter = static (obj, value) => ((EmailSearchLocationDto)obj).SpecialFolders = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SpecialFolders",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchLocationDto).GetProperty("SpecialFolders", _instanceBindingFlags, null, typeof(SpecialMailFolderType[]), Array.Empty<Type>(), null)
                };

                properties[2] = JsonMetadataServices.CreatePropertyInfo<SpecialMailFolderType[]?>(options, info2);

                // Using bool? gives IncludeSubfolders three states: true, false, or null when it
                // is absent or given as null. Code that uses it can therefore tell an explicit
                // false apart from no choice at all.
                var info3 = new JsonPropertyInfoValues<bool?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchLocationDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchLocationDto)obj).IncludeSubfolders,
                    Setter = static (obj, value) => ((EmailSearchLocationDto)obj).IncludeSubfolders = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IncludeSubfolders",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchLocationDto).GetProperty("IncludeSubfolders", _instanceBindingFlags, null, typeof(bool?), Array.Empty<Type>(), null)
                };

                properties[3] = JsonMetadataServices.CreatePropertyInfo<bool?>(options, info3);

                // IncludeSpamAndTrashFolders is the same three-state flag as IncludeSubfolders and
                // is written in the same way.
                var info4 = new JsonPropertyInfoValues<bool?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchLocationDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchLocationDto)obj).IncludeSpamAndTrashFolders,
                    Setter = static (obj, value) => ((EmailSearchLocationDto)obj).IncludeSpamAndTrashFolders = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IncludeSpamAndTrashFolders",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EmailSearchLocationDto).GetProperty("IncludeSpamAndTrashFolders", _instanceBindingFlags, null, typeof(bool?), Array.Empty<Type>(), null)
                };

                properties[4] = JsonMetadataServices.CreatePropertyInfo<bool?>(options, info4);

                return properties;
            }

            // Writes all five properties every time, including those that are null, so the output
            // always has the same set of keys in the same order.
            private void EmailSearchLocationDtoSerializeHandler(Utf8JsonWriter writer, EmailSearchLocationDto? value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                // After each WritePropertyName, exactly one value must be written. The string
                // arrays are passed to StringArraySerializeHandler for that single value.
                writer.WritePropertyName(PropName_folder_ids);
                StringArraySerializeHandler(writer, value.FolderIds);

                writer.WritePropertyName(PropName_account_ids);
                StringArraySerializeHandler(writer, value.AccountIds);

                writer.WritePropertyName(PropName_special_folders);
                // The special-folder array gets its own array handler, which writes that single
                // value after the property name.
                SpecialMailFolderTypeArraySerializeHandler(writer, value.SpecialFolders);

                writer.WritePropertyName(PropName_include_subfolders);
                // The nullable flags are written through the NullableBoolean type info, so null
                // becomes JSON null and true or false become JSON literals.
                JsonSerializer.Serialize(writer, value.IncludeSubfolders, NullableBoolean);

                writer.WritePropertyName(PropName_include_spam_and_trash_folders);
                JsonSerializer.Serialize(writer, value.IncludeSpamAndTrashFolders, NullableBoolean);

                writer.WriteEndObject();
            }

            // Uses the same lazy lookup and caching as the location DTO property, backed by its
            // own field.
            public JsonTypeInfo<EmailSearchNotQueryDto> EmailSearchNotQueryDto => _EmailSearchNotQueryDto ??= (JsonTypeInfo<EmailSearchNotQueryDto>)Options.GetTypeInfo(typeof(EmailSearchNotQueryDto));

            private JsonTypeInfo<EmailSearchNotQueryDto> Create_EmailSearchNotQueryDto(JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<EmailSearchNotQueryDto>(options, out JsonTypeInfo<EmailSearchNotQueryDto>? jti))
                {
                    // ObjectCreator is null because Condition is init-only, so an empty instance
                    // could never be filled in afterward. The reader instead collects Condition
                    // into args[0] and builds the DTO in one object initializer. args[0] is cast
                    // to EmailSearchQueryDto, the declared type of that slot.
                    JsonObjectInfoValues<EmailSearchNotQueryDto> objectInfo = new JsonObjectInfoValues<EmailSearchNotQueryDto>
                    {
                        ObjectCreator = null,
                        ObjectWithParameterizedConstructorCreator = static args => new EmailSearchNotQueryDto
                        {
                            Condition = (EmailSearchQueryDto)args[0]
                        },
                        PropertyMetadataInitializer = _ => EmailSearchNotQueryDtoPropInit(options),
                        ConstructorParameterMetadataInitializer = EmailSearchNotQueryDtoCtorParamInit,
                        ConstructorAttributeProviderFactory = static () => typeof(EmailSearchNotQueryDto).GetConstructor(_constructorBindingFlags, null, Array.Empty<Type>(), null),
                        SerializeHandler = EmailSearchNotQueryDtoSerializeHandler
                    };

                    jti = JsonMetadataServices.CreateObjectInfo<EmailSearchNotQueryDto>(options, objectInfo);
                    jti.NumberHandling = null;
                }

                jti.OriginatingResolver = this;
                return jti;
            }

            // The single property is Condition, given the explicit JSON name "not" in place of the
            // naming policy's snake_case form. Its JSON shape is therefore {"not": {...}}, with
            // the nested query as the value.
            private static JsonPropertyInfo[] EmailSearchNotQueryDtoPropInit(JsonSerializerOptions options)
            {
                var properties = new JsonPropertyInfo[1];

                var info0 = new JsonPropertyInfoValues<EmailSearchQueryDto>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailSearchNotQueryDto),
                    Converter = null,
                    Getter = static obj => ((EmailSearchNotQueryDto)obj).Condition,
                    Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Condition",
                    JsonPropertyName = "not",
                    AttributeProviderFactory = static () => typeof(EmailSearchNotQueryDto).GetProperty("Condition", _instanceBindingFlags, null, typeof(EmailSearchQueryDto), Array.Empty<Type>(), null)
                };

                // Condition is required and declared non-nullable, so input without a "not" key is
                // rejected instead of producing a negation with no condition.
                properties[0] = JsonMetadataServices.CreatePropertyInfo<EmailSearchQueryDto>(options, info0);
                properties[0].IsRequired = true;
                properties[0].IsGetNullable = false;
                properties[0].IsSetNullable = false;

                return properties;
            }

            // Writes the negation wrapper as an object whose only key is "not", or writes JSON
            // null for a null instance.
            private void EmailSearchNotQueryDtoSerializeHandler(Utf8JsonWriter writer, EmailSearchNotQueryDto? value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                // The nested condition is written through the EmailSearchQueryDto type info, so
                // how it appears depends on the metadata registered for that declared type rather
                // than on code here.
                writer.WritePropertyName(PropName_not);
                JsonSerializer.Serialize(writer, value.Condition, EmailSearchQueryDto);

                writer.WriteEndObject();
            }

            // Both constants include public and non-public instance members, so the reflection
            // lookups in the attribute-provider factories can find properties and constructors
            // whatever their accessibility.
            private const BindingFlags _instanceBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            private const BindingFlags _constructorBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        }
    }
}
