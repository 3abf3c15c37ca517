/*
 * Supplies JSON contracts for several types stored with accounts: string-keyed dictionaries, enums
 * written by name, an IMAP namespace record with a two-argument constructor, and arrays of mail
 * addresses. Each public property returns a JsonTypeInfo, fetched on first use from
 * Options.GetTypeInfo and cached in a backing field. Each Create_ method first checks whether the
 * options carry a runtime custom converter for the type, and builds metadata only when none is
 * found. Serialize handlers write straight to a Utf8JsonWriter and call each other for nested
 * values, so a change to an inner handler affects every outer type that uses it.
 */
namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        #region JsonSerializerContext

        private partial class AccountJsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, RenriVel.IAccountJsonSerializerContext
        {
            /// <summary>
            /// Writes the dictionary as one JSON object: each key becomes a property name and each
            /// value goes through SessionKeyDataSerializeHandler. A null dictionary gives the
            /// literal null, and an empty one gives {}. Entries come out in the order the
            /// dictionary enumerates them.
            /// </summary>
            private void ConcurrentObservableDictionaryStringSessionKeyDataSerializeHandler(System.Text.Json.Utf8JsonWriter writer, RenriVel.Collections.ConcurrentObservableDictionary<string, RenriVel.Protocols.Matrix.Models.SessionKeyData>? value)
            {
                // Null must be caught before WriteStartObject, or the writer would be left with an
                // object it opened but never closed.
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                foreach (System.Collections.Generic.KeyValuePair<string, RenriVel.Protocols.Matrix.Models.SessionKeyData> entry in value)
                {
                    // The key is written unchanged as the property name, apart from any escaping
                    // the writer's encoder applies; keys are not passed through a naming policy
                    // here.
                    writer.WritePropertyName(entry.Key);
                    // The value is written by a direct handler call rather than through a
                    // JsonTypeInfo, so no custom converter for SessionKeyData in the options is
                    // consulted on this path.
                    SessionKeyDataSerializeHandler(writer, entry.Value);
                }

                writer.WriteEndObject();
            }

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>> ConcurrentObservableDictionaryStringConcurrentDictionaryStringRoomPublicKey
            {
                // If the backing field is null, the metadata is resolved through Options and
                // stored; later reads return the stored instance. The cast assumes GetTypeInfo
                // returns metadata for exactly this type. Two threads may both resolve on first
                // access, and whichever assignment lands last stays in the field.
                get => _ConcurrentObservableDictionaryStringConcurrentDictionaryStringRoomPublicKey ?? (_ConcurrentObservableDictionaryStringConcurrentDictionaryStringRoomPublicKey = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>>)Options.GetTypeInfo(typeof(RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// Builds dictionary metadata for a map from string to an inner ConcurrentDictionary of
            /// RoomPublicKey. A converter registered in the options takes precedence, and the built
            /// metadata is used only when none is found.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>> Create_ConcurrentObservableDictionaryStringConcurrentDictionaryStringRoomPublicKey(System.Text.Json.JsonSerializerOptions options)
            {
                // When this returns true, jsonTypeInfo already wraps the custom converter, so the
                // block below is skipped and only OriginatingResolver is set.
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>> jsonTypeInfo))
                {
                    System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>> collectionInfo = new()
                    {
                        ObjectCreator = static () => new RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>(),
                        SerializeHandler = ConcurrentObservableDictionaryStringConcurrentDictionaryStringRoomPublicKeySerializeHandler
                    };
                    // The type arguments are the collection, key and value types. The library's
                    // generic constraint requires the collection to implement IDictionary of
                    // string to the inner dictionary, and entries read from JSON are added through
                    // that interface.
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIDictionaryInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>, string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>(options, collectionInfo);
                    // A null NumberHandling sets no override here, so number handling for this
                    // type is left to the options.
                    jsonTypeInfo.NumberHandling = null;
                }

                // This is set on both paths, the custom-converter one included, so every returned
                // JsonTypeInfo records this context as the resolver that produced it.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Writes the two-level map as nested JSON objects. An outer key "a" whose inner
            /// dictionary holds key "b" comes out as {"a":{"b":...}}, with the innermost value
            /// written by the inner dictionary's own handler. A null outer map gives null; null
            /// inner dictionaries are left to that inner handler.
            /// </summary>
            private void ConcurrentObservableDictionaryStringConcurrentDictionaryStringRoomPublicKeySerializeHandler(System.Text.Json.Utf8JsonWriter writer, RenriVel.Collections.ConcurrentObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>? value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>> entry in value)
                {
                    writer.WritePropertyName(entry.Key);
                    // The inner dictionary is handed to its own handler, which decides how the
                    // RoomPublicKey values themselves are written.
                    ConcurrentDictionaryStringRoomPublicKeySerializeHandler(writer, entry.Value);
                }

                writer.WriteEndObject();
            }

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, string>> ConcurrentObservableDictionaryStringString
            {
                // Cached on first use in the same way as the other properties, with the metadata
                // resolved once through Options.
                get => _ConcurrentObservableDictionaryStringString ?? (_ConcurrentObservableDictionaryStringString = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, string>>)Options.GetTypeInfo(typeof(RenriVel.Collections.ConcurrentObservableDictionary<string, string>)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// Builds metadata for a flat string-to-string dictionary. The rules match the nested
            /// dictionary above: a runtime custom converter wins, and otherwise an empty instance
            /// is created and filled through its IDictionary interface.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, string>> Create_ConcurrentObservableDictionaryStringString(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Collections.ConcurrentObservableDictionary<string, string>>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, string>> jsonTypeInfo))
                {
                    System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<RenriVel.Collections.ConcurrentObservableDictionary<string, string>> collectionInfo = new()
                    {
                        ObjectCreator = static () => new RenriVel.Collections.ConcurrentObservableDictionary<string, string>(),
                        SerializeHandler = ConcurrentObservableDictionaryStringStringSerializeHandler
                    };
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIDictionaryInfo<RenriVel.Collections.ConcurrentObservableDictionary<string, string>, string, string>(options, collectionInfo);
                    jsonTypeInfo.NumberHandling = null;
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Writes each pair as a JSON string property: an entry with key "k" and value "v"
            /// becomes "k":"v". Utf8JsonWriter writes the literal null for a null string value, so
            /// such an entry becomes "k":null. A null dictionary gives null, and an empty one gives
            /// {}.
            /// </summary>
            private void ConcurrentObservableDictionaryStringStringSerializeHandler(System.Text.Json.Utf8JsonWriter writer, RenriVel.Collections.ConcurrentObservableDictionary<string, string>? value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                foreach (System.Collections.Generic.KeyValuePair<string, string> entry in value)
                {
                    // WriteString writes the property name and the value in one call, so no nested
                    // handler is involved for plain strings.
                    writer.WriteString(entry.Key, entry.Value);
                }

                writer.WriteEndObject();
            }

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Contact.UnsupportedFields> ContactUnsupportedFields
            {
                // Cached on first use, with the metadata resolved through Options.
                get => _ContactUnsupportedFields ?? (_ContactUnsupportedFields = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Contact.UnsupportedFields>)Options.GetTypeInfo(typeof(RenriVel.Contact.UnsupportedFields)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// The enum is read and written by member name through JsonStringEnumConverter rather
            /// than as its underlying number, unless the options already carry a converter for it.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Contact.UnsupportedFields> Create_ContactUnsupportedFields(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Contact.UnsupportedFields>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Contact.UnsupportedFields> jsonTypeInfo))
                {
                    // ExpandConverter resolves the converter for this type against the options
                    // before it is wrapped as value metadata; isExternalConverter marks it as
                    // supplied from outside this context's built-in handling.
                    System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(RenriVel.Contact.UnsupportedFields), new System.Text.Json.Serialization.JsonStringEnumConverter<RenriVel.Contact.UnsupportedFields>(), options, isExternalConverter: true);
                    // Value metadata leaves the whole JSON form to the converter, so no property
                    // list or serialize handler is attached.
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<RenriVel.Contact.UnsupportedFields>(options, converter);
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.IM.OnlineStatus> OnlineStatus
            {
                // Cached on first use, with the metadata resolved through Options.
                get => _OnlineStatus ?? (_OnlineStatus = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.IM.OnlineStatus>)Options.GetTypeInfo(typeof(RenriVel.IM.OnlineStatus)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// Same arrangement as the enum above: OnlineStatus values are written as member names
            /// through JsonStringEnumConverter, unless the options supply their own converter.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.IM.OnlineStatus> Create_OnlineStatus(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.IM.OnlineStatus>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.IM.OnlineStatus> jsonTypeInfo))
                {
                    System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(RenriVel.IM.OnlineStatus), new System.Text.Json.Serialization.JsonStringEnumConverter<RenriVel.IM.OnlineStatus>(), options, isExternalConverter: true);
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<RenriVel.IM.OnlineStatus>(options, converter);
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Imap.Base.Namespace> Namespace
            {
                // Cached on first use, with the metadata resolved through Options.
                get => _Namespace ?? (_Namespace = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Imap.Base.Namespace>)Options.GetTypeInfo(typeof(RenriVel.Imap.Base.Namespace)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// Namespace has no parameterless creator, so reading builds it through its (string,
            /// char) constructor. Arguments are taken from args by Position, as set in
            /// NamespaceCtorParamInit. Both properties have no setter, so the constructor is the
            /// only way values read from JSON reach the object.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Imap.Base.Namespace> Create_Namespace(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Imap.Base.Namespace>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Imap.Base.Namespace> jsonTypeInfo))
                {
                    System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<RenriVel.Imap.Base.Namespace> objectInfo = new()
                    {
                        ObjectCreator = null,
                        ObjectWithParameterizedConstructorCreator = static args => new RenriVel.Imap.Base.Namespace((string)args[0], (char)args[1]),
                        PropertyMetadataInitializer = _ => NamespacePropInit(options),
                        ConstructorParameterMetadataInitializer = NamespaceCtorParamInit,
                        ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Imap.Base.Namespace).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, [typeof(string), typeof(char)], null),
                        SerializeHandler = NamespaceSerializeHandler
                    };

                    // The object metadata joins the creator, the property list, the constructor
                    // parameters and the write handler into one contract.
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<RenriVel.Imap.Base.Namespace>(options, objectInfo);
                    jsonTypeInfo.NumberHandling = null;
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Returns two entries in a fixed order: index 0 is Prefix, a string, and index 1 is
            /// Delimiter, a char. Both have getters only.
            /// </summary>
            private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] NamespacePropInit(System.Text.Json.JsonSerializerOptions options)
            {
                var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

                System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.String> info0 = new()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Imap.Base.Namespace),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Imap.Base.Namespace)obj).Prefix,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Prefix",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(RenriVel.Imap.Base.Namespace).GetProperty("Prefix", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.String), System.Type.EmptyTypes, null)
                };
                // Setter is null, so on reading Prefix can be filled only through the constructor
                // parameter whose name matches it.
                properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
                // Records that Prefix is declared non-nullable, so options that respect nullable
                // annotations can reject a null Prefix when writing.
                properties[0].IsGetNullable = false;

                System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Char> info1 = new()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Imap.Base.Namespace),
                    Converter = null,
                    Getter = static obj => ((RenriVel.Imap.Base.Namespace)obj).Delimiter,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Delimiter",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(RenriVel.Imap.Base.Namespace).GetProperty("Delimiter", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Char), System.Type.EmptyTypes, null)
                };
                // IsGetNullable is not set for Delimiter because a char can never be null.
                properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

                return properties;
            }

            /// <summary>
            /// Writes a Namespace as an object with two string properties, named by the
            /// PropName_Prefix and PropName_Delimiter fields. For Prefix "INBOX." and Delimiter
            /// '.', the values written are "INBOX." and ".". A null instance gives null.
            /// </summary>
            private void NamespaceSerializeHandler(System.Text.Json.Utf8JsonWriter writer, RenriVel.Imap.Base.Namespace? value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();
                writer.WriteString(PropName_Prefix, value.Prefix);
                // The char is written as a one-character string, the same form the library's char
                // handling expects when reading it back.
                writer.WriteString(PropName_Delimiter, value.Delimiter.ToString());

                writer.WriteEndObject();
            }

            /// <summary>
            /// Describes the constructor parameters in argument order. Neither parameter has a
            /// default value, and neither is marked nullable.
            /// </summary>
            private static System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] NamespaceCtorParamInit() => new System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
            {
                new()
                {
                    // The name is how a JSON property is matched to this constructor argument when
                    // reading.
                    Name = "prefix",
                    ParameterType = typeof(string),
                    Position = 0,
                    HasDefaultValue = false,
                    DefaultValue = null,
                    IsNullable = false
                },
                new()
                {
                    Name = "delimiter",
                    ParameterType = typeof(char),
                    Position = 1,
                    HasDefaultValue = false,
                    DefaultValue = null,
                    IsNullable = false
                }
            };

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.Classification.MailClassification> MailClassification
            {
                // Cached on first use, with the metadata resolved through Options.
                get => _MailClassification ?? (_MailClassification = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.Classification.MailClassification>)Options.GetTypeInfo(typeof(RenriVel.Mail.Classification.MailClassification)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// MailClassification values are written as member names through
            /// JsonStringEnumConverter, unless the options register another converter for the type.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.Classification.MailClassification> Create_MailClassification(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Mail.Classification.MailClassification>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.Classification.MailClassification> jsonTypeInfo))
                {
                    System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(RenriVel.Mail.Classification.MailClassification), new System.Text.Json.Serialization.JsonStringEnumConverter<RenriVel.Mail.Classification.MailClassification>(), options, isExternalConverter: true);
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<RenriVel.Mail.Classification.MailClassification>(options, converter);
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress> MailAddress
            {
                // Cached on first use, with the metadata resolved through Options.
                get => _MailAddress ?? (_MailAddress = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress>)Options.GetTypeInfo(typeof(RenriVel.Mail.MailAddress)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// MailAddress is handled entirely by MailAddressJsonConverter, which decides the JSON
            /// form for both reading and writing.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress> Create_MailAddress(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Mail.MailAddress>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress> jsonTypeInfo))
                {
                    // The converter is created here each time this method runs, and it is used
                    // only when no runtime custom converter for MailAddress is found.
                    System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(RenriVel.Mail.MailAddress), new RenriVel.Mail.Json.MailAddressJsonConverter(), options, isExternalConverter: true);
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<RenriVel.Mail.MailAddress>(options, converter);
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress[]> MailAddressArray
            {
                // Cached on first use, with the metadata resolved through Options.
                get => _MailAddressArray ?? (_MailAddressArray = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress[]>)Options.GetTypeInfo(typeof(RenriVel.Mail.MailAddress[])));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// Array metadata needs no ObjectCreator, because CreateArrayInfo handles building the
            /// array itself; elements use the MailAddress metadata.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress[]> Create_MailAddressArray(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Mail.MailAddress[]>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Mail.MailAddress[]> jsonTypeInfo))
                {
                    System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<RenriVel.Mail.MailAddress[]> collectionInfo = new()
                    {
                        ObjectCreator = null,
                        SerializeHandler = MailAddressArraySerializeHandler
                    };

                    // The type argument is the element type, MailAddress, not the array type.
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<RenriVel.Mail.MailAddress>(options, collectionInfo);
                    jsonTypeInfo.NumberHandling = null;
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Writes the array as a JSON array, one element at a time in index order: two
            /// addresses give [first,second], and an empty array gives []. A null array gives null.
            /// </summary>
            private void MailAddressArraySerializeHandler(System.Text.Json.Utf8JsonWriter writer, RenriVel.Mail.MailAddress[]? value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartArray();

                for (int i = 0; i < value.Length; i++)
                {
                    // Each element goes through the MailAddress property, so the first element
                    // triggers that metadata's lookup and caching, and MailAddressJsonConverter,
                    // or any runtime converter the options supply, writes every entry.
                    System.Text.Json.JsonSerializer.Serialize(writer, value[i], MailAddress);
                }

                writer.WriteEndArray();
            }

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.NewMailNotification> NewMailNotification
            {
                // Cached on first use, with the metadata resolved through Options.
                get => _NewMailNotification ?? (_NewMailNotification = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.NewMailNotification>)Options.GetTypeInfo(typeof(RenriVel.NewMailNotification)));
            }

            #pragma warning disable CS0162 // Unreachable code when the serializer doesn't support certain types
            /// <summary>
            /// Unlike the other enums here, NewMailNotification uses the library's default enum
            /// converter, which writes the underlying number. A member with value 2 is written as
            /// 2, unless the options supply a string converter for the type.
            /// </summary>
            private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.NewMailNotification> Create_NewMailNotification(System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.NewMailNotification>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.NewMailNotification> jsonTypeInfo))
                {
                    // GetEnumConverter takes the options, so settings such as number handling on
                    // those options can still affect how values are read.
                    jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<RenriVel.NewMailNotification>(options, System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<RenriVel.NewMailNotification>(options));
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
            #pragma warning restore

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for
            /// a given type.
            /// </summary>
            public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.PassphraseConfiguration> PassphraseConfiguration
            {
                // Cached on first use, with the metadata resolved through Options, like every
                // other contract property in this context.
                get => _PassphraseConfiguration ?? (_PassphraseConfiguration = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.PassphraseConfiguration>)Options.GetTypeInfo(typeof(RenriVel.PassphraseConfiguration)));
            }
        }
        #endregion
    }
}
