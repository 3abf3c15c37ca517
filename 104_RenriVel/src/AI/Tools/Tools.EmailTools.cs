/*
 * Supplies the JSON metadata and write path for two folder records used by the email tools.
 * EmailFolderDtoPropInit describes each of the ten EmailFolderDto properties with a getter and a
 * setter that throws. EmailFolderDtoCtorParamInit lists the same ten values, in the same order, as
 * creation parameters, so reading fills the object when it is constructed rather than through
 * setters. EmailFolderDtoSerializeHandler writes an EmailFolderDto directly to a Utf8JsonWriter.
 * For EmailFolderStatusDto, the public property caches metadata obtained from the options, and
 * Create_EmailFolderStatusDto builds that metadata whenever no runtime-converter metadata is found
 * first.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    private partial class EmailToolJsonSerializerContext
    {
        /// <summary>
        /// Builds one property descriptor per EmailFolderDto member, in the order FolderId through
        /// Color. The flags set after the array refer to entries by index, so reordering entries
        /// means renumbering those lines too. Each getter casts the boxed object back to
        /// EmailFolderDto, so it only works for instances of that type.
        /// </summary>
        private static JsonPropertyInfo[] EmailFolderDtoPropInit(JsonSerializerOptions options)
        {
            // The length 10 must equal the number of initializers below and the number of creation
            // parameters listed in EmailFolderDtoCtorParamInit, which pairs with these entries by
            // name and order.
            JsonPropertyInfo[] accessors = new JsonPropertyInfo[10]
            {
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).FolderId,
                    Setter = delegate
                    {
                        // Every property here is init-only, so setting it after the object exists
                        // is refused with InvalidOperationException. During reading, the values
                        // arrive through the creation parameters instead, and these setters are
                        // not used.
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FolderId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("FolderId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).Url,
                    Setter = delegate
                    {
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Url",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("Url", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).Name,
                    Setter = delegate
                    {
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Name",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).DisplayName,
                    Setter = delegate
                    {
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DisplayName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("DisplayName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).Path,
                    Setter = delegate
                    {
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Path",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("Path", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<char>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).Delimiter,
                    Setter = delegate
                    {
                        // Delimiter is a single char. The serialize handler below writes it as a
                        // one-character JSON string.
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Delimiter",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("Delimiter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(char), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).HasSubfolders,
                    Setter = delegate
                    {
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HasSubfolders",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("HasSubfolders", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<SpecialMailFolderType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).SpecialType,
                    Setter = delegate
                    {
                        // SpecialType is an enum value whose JSON form is decided by the metadata
                        // for SpecialMailFolderType, not by this descriptor.
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SpecialType",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("SpecialType", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(SpecialMailFolderType), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).ReadOnly,
                    Setter = delegate
                    {
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ReadOnly",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("ReadOnly", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EmailFolderDto),
                    Converter = null,
                    Getter = (object obj) => ((EmailFolderDto)obj).Color,
                    Setter = delegate
                    {
                        // Color is the only int? member, so it is the only one whose value can
                        // legitimately be null.
                        throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode.");
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Color",
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(EmailFolderDto).GetProperty("Color", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int?), Array.Empty<Type>(), null)
                })
            };
            // Indexes 0 to 4 are the five string properties. Each is required, so input that lacks
            // any of them fails with a JsonException. Each is also marked as non-nullable for both
            // reading and writing, which the serializer checks when the options respect nullable
            // annotations.
            accessors[0].IsRequired = true;
            accessors[0].IsGetNullable = false;
            accessors[0].IsSetNullable = false;
            accessors[1].IsRequired = true;
            accessors[1].IsGetNullable = false;
            accessors[1].IsSetNullable = false;
            accessors[2].IsRequired = true;
            accessors[2].IsGetNullable = false;
            accessors[2].IsSetNullable = false;
            accessors[3].IsRequired = true;
            accessors[3].IsGetNullable = false;
            accessors[3].IsSetNullable = false;
            accessors[4].IsRequired = true;
            accessors[4].IsGetNullable = false;
            accessors[4].IsSetNullable = false;
            // Indexes 5 to 9 are value types or int?, so only the required flag is set. The get
            // and set nullability flags concern reference-type annotations, and Color already
            // admits null through its int? type.
            accessors[5].IsRequired = true;
            accessors[6].IsRequired = true;
            accessors[7].IsRequired = true;
            accessors[8].IsRequired = true;
            accessors[9].IsRequired = true;
            return accessors;
        }

        /// <summary>
        /// Writes an EmailFolderDto straight to the writer without going through the property
        /// descriptors, emitting all ten members in the same fixed order each time. A null instance
        /// becomes the JSON literal null and no object is opened. The written keys come from the
        /// PropName_ fields, not from the PropertyName values above.
        /// </summary>
        private void EmailFolderDtoSerializeHandler(Utf8JsonWriter writer, EmailFolderDto value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // WriteStartObject and WriteEndObject must stay paired. An exception thrown between
            // them leaves the writer inside an unfinished object.
            writer.WriteStartObject();
            writer.WriteString(PropName_folder_id, value.FolderId);
            writer.WriteString(PropName_url, value.Url);
            writer.WriteString(PropName_name, value.Name);
            writer.WriteString(PropName_display_name, value.DisplayName);
            writer.WriteString(PropName_path, value.Path);
            // ToString turns the char into a one-character string, so a delimiter of '.' is
            // written as ".".
            writer.WriteString(PropName_delimiter, value.Delimiter.ToString());
            writer.WriteBoolean(PropName_has_subfolders, value.HasSubfolders);
            // Serialize writes only a value, so the property name has to be written first. The
            // enum then goes through this context's SpecialMailFolderType metadata, whose
            // converter decides whether it appears as a number or a name.
            writer.WritePropertyName(PropName_special_type);
            JsonSerializer.Serialize(writer, value.SpecialType, SpecialMailFolderType);
            writer.WriteBoolean(PropName_read_only, value.ReadOnly);
            // The NullableInt32 metadata writes null when Color has no value and a plain number
            // otherwise; for example, a Color of 255 is written as 255.
            writer.WritePropertyName(PropName_color);
            JsonSerializer.Serialize(writer, value.Color, NullableInt32);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the values a new EmailFolderDto receives when it is created, one entry per
        /// property, in the same order as EmailFolderDtoPropInit. Position is the index into the
        /// argument array passed to the creator, so each entry must agree with its argument cast on
        /// both index and type. IsMemberInitializer marks every entry as the initializer of an
        /// init-only member rather than a true constructor parameter.
        /// </summary>
        private static JsonParameterInfoValues[] EmailFolderDtoCtorParamInit()
        {
            return new JsonParameterInfoValues[10]
            {
                new JsonParameterInfoValues
                {
                    // Name matches the property name so the reader can pair each JSON property
                    // with its slot. Only Color has IsNullable set to true, because int? is the
                    // only type here that can hold null.
                    Name = "FolderId",
                    ParameterType = typeof(string),
                    Position = 0,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "Url",
                    ParameterType = typeof(string),
                    Position = 1,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "Name",
                    ParameterType = typeof(string),
                    Position = 2,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "DisplayName",
                    ParameterType = typeof(string),
                    Position = 3,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "Path",
                    ParameterType = typeof(string),
                    Position = 4,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "Delimiter",
                    ParameterType = typeof(char),
                    Position = 5,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "HasSubfolders",
                    ParameterType = typeof(bool),
                    Position = 6,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "SpecialType",
                    ParameterType = typeof(SpecialMailFolderType),
                    Position = 7,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "ReadOnly",
                    ParameterType = typeof(bool),
                    Position = 8,
                    IsNullable = false,
                    IsMemberInitializer = true
                },
                new JsonParameterInfoValues
                {
                    Name = "Color",
                    ParameterType = typeof(int?),
                    Position = 9,
                    IsNullable = true,
                    IsMemberInitializer = true
                }
            };
        }

        /// <summary>
        /// Lazily fetches metadata for EmailFolderStatusDto from Options and keeps the first result
        /// in _EmailFolderStatusDto, so later reads skip the lookup. The cast assumes the options
        /// return metadata for exactly this type.
        /// </summary>
        public JsonTypeInfo<EmailFolderStatusDto> EmailFolderStatusDto
            => _EmailFolderStatusDto ??= (JsonTypeInfo<EmailFolderStatusDto>)Options.GetTypeInfo(typeof(EmailFolderStatusDto));

        /// <summary>
        /// Builds the metadata for EmailFolderStatusDto unless
        /// TryGetTypeInfoForRuntimeCustomConverter already yields metadata for it from the options.
        /// In that case, the converter metadata is used as-is and only its resolver is updated.
        /// </summary>
        private JsonTypeInfo<EmailFolderStatusDto> Create_EmailFolderStatusDto(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<EmailFolderStatusDto>(options, out var jsonTypeInfo))
            {
                // ObjectCreator is null because instances are created only through the
                // parameterized creator, which fills the six init-only members from the argument
                // array. args[0] to args[5] are cast to int, int, int, int, DateTime? and bool, so
                // the parameter metadata must list the members at those positions with those
                // types, or the cast throws.
                JsonObjectInfoValues<EmailFolderStatusDto> objectInfo = new JsonObjectInfoValues<EmailFolderStatusDto>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = (object[] args) => new EmailFolderStatusDto
                    {
                        NumberOfMessages = (int)args[0],
                        NumberOfUnreadMessages = (int)args[1],
                        NumberOfConversations = (int)args[2],
                        NumberOfUnreadConversations = (int)args[3],
                        LastSynchronizedAt = (DateTime?)args[4],
                        IsVisible = (bool)args[5]
                    },
                    PropertyMetadataInitializer = (JsonSerializerContext _) => EmailFolderStatusDtoPropInit(options),
                    ConstructorParameterMetadataInitializer = EmailFolderStatusDtoCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(EmailFolderStatusDto).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                    SerializeHandler = EmailFolderStatusDtoSerializeHandler
                };
                // Combines the creator, the property metadata, the parameter metadata and the
                // serialize handler with the options to produce the final type metadata.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null number-handling value means this type sets nothing of its own, so the
                // options' number handling applies to its members.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }
            // Set on both paths, including the runtime-converter branch, so the returned metadata
            // always records this context as the resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
