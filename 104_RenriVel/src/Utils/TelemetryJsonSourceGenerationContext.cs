/*
 * Describes three data types to System.Text.Json so they can be serialized and read back without
 * reflecting over their members at run time: ScreenDto, SigningEncryptionPresetDto and
 * SystemStatisticsDto. Each type has a public property that resolves its metadata once through
 * Options and caches it, and a Create_ method that builds that metadata. For the first two types,
 * a PropInit method describes each property, with its getter, setter, name and nullability, and a
 * serialize handler writes the object straight to a Utf8JsonWriter. Property metadata is built
 * only when the library first needs it, because the PropInit call is wrapped in a lambda.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Utils;

// Metadata per type.

internal partial class Telemetry
{
    private partial class TelemetryJsonSourceGenerationContext : JsonSerializerContext
    {
        /// <summary>
        /// Calls Options.GetTypeInfo only while the _ScreenDto field is still null, then keeps the
        /// cast result there, so later reads return the same JsonTypeInfo instance. The cast holds
        /// because the metadata for typeof(ScreenDto) is a JsonTypeInfo&lt;ScreenDto&gt;.
        /// </summary>
        public JsonTypeInfo<ScreenDto> ScreenDto => _ScreenDto ??= (JsonTypeInfo<ScreenDto>)Options.GetTypeInfo(typeof(ScreenDto));

        /// <summary>
        /// Builds the ScreenDto metadata for the given options. It falls back to the object
        /// description below only when no converter for ScreenDto is registered in options at run
        /// time.
        /// </summary>
        private JsonTypeInfo<ScreenDto> Create_ScreenDto(JsonSerializerOptions options)
        {
            // When options carry a custom converter for ScreenDto, this call returns metadata
            // wrapping that converter, and the property list and serialize handler below are never
            // used for this type.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ScreenDto>(options, out JsonTypeInfo<ScreenDto> jsonTypeInfo))
            {
                // Describes how to create a ScreenDto: a public parameterless constructor, no
                // constructor parameters to bind, and properties taken from ScreenDtoPropInit. The
                // lambda ignores its argument and uses the options captured from this method.
                JsonObjectInfoValues<ScreenDto> objectInfo = new JsonObjectInfoValues<ScreenDto>()
                {
                    ObjectCreator = () => new ScreenDto(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ScreenDtoPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ScreenDto).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<Type>(), null),
                    SerializeHandler = ScreenDtoSerializeHandler
                };

                // CreateObjectInfo combines the description with options. The property array is
                // not built here but on first need, through PropertyMetadataInitializer.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ScreenDto>(options, objectInfo);
                // A null NumberHandling leaves the type without its own setting, so the number
                // handling configured in options applies.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }

            // Set on both branches, so the metadata, whether built here or taken from a custom
            // converter, records this context as the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns one JsonPropertyInfo per ScreenDto property, all four being strings. Array slots
        /// follow the declared order DeviceName, Bounds, WorkingArea, PrimaryScreen, which is also
        /// the order the serialize handler writes them.
        /// </summary>
        private static JsonPropertyInfo[] ScreenDtoPropInit(JsonSerializerOptions options)
        {
            // The size must equal the number of slots filled below; an unfilled slot would leave a
            // null entry in the returned array.
            var properties = new JsonPropertyInfo[4];

            // With JsonPropertyName null, the JSON key is the CLR name "DeviceName". The setter's
            // null-forgiving operator only silences a compiler warning, so a JSON null still
            // reaches the property unless options enforce nullability.
            JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ScreenDto),
                Converter = null,
                Getter = static obj => ((ScreenDto)obj).DeviceName,
                Setter = static (obj, value) => ((ScreenDto)obj).DeviceName = value!,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "DeviceName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ScreenDto).GetProperty("DeviceName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };

            // CreatePropertyInfo turns the description into a property bound to options. Its
            // converter comes from options, since Converter is null.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marks both the getter and the setter as non-nullable. This only affects options that
            // check nullable annotations, where a null read or written for this property raises an
            // error instead of passing through.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            JsonPropertyInfoValues<string> info1 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ScreenDto),
                Converter = null,
                Getter = static obj => ((ScreenDto)obj).Bounds,
                Setter = static (obj, value) => ((ScreenDto)obj).Bounds = value!,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Bounds",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ScreenDto).GetProperty("Bounds", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };

            // Same pattern as slot 0: Bounds is a string property keyed by its CLR name and marked
            // non-nullable for reading and writing.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            JsonPropertyInfoValues<string> info2 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ScreenDto),
                Converter = null,
                Getter = static obj => ((ScreenDto)obj).WorkingArea,
                Setter = static (obj, value) => ((ScreenDto)obj).WorkingArea = value!,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "WorkingArea",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ScreenDto).GetProperty("WorkingArea", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };

            // WorkingArea follows the same string pattern and lands in slot 2.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            JsonPropertyInfoValues<string> info3 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ScreenDto),
                Converter = null,
                Getter = static obj => ((ScreenDto)obj).PrimaryScreen,
                Setter = static (obj, value) => ((ScreenDto)obj).PrimaryScreen = value!,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "PrimaryScreen",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ScreenDto).GetProperty("PrimaryScreen", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };

            // PrimaryScreen is declared as a string, so whatever value the type gives it is
            // written as JSON text, not as a boolean.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;
            // All four slots are filled at this point, so the array holds no nulls.
            return properties;
        }

        /// <summary>
        /// Writes a ScreenDto directly with precomputed key names rather than going through the
        /// per-property metadata. For example, DeviceName "A" with the other three properties null
        /// gives {"DeviceName":"A","Bounds":null,"WorkingArea":null,"PrimaryScreen":null}, because
        /// WriteString writes a JSON null for a null string.
        /// </summary>
        private void ScreenDtoSerializeHandler(Utf8JsonWriter writer, ScreenDto? value)
        {
            // A null object becomes the JSON literal null, not an empty object, and nothing else
            // is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Keys come out in a fixed order matching the PropInit slots. Because the names are
            // fixed here, the output from this method does not vary with the key names options
            // would otherwise produce.
            writer.WriteStartObject();
            writer.WriteString(PropName_DeviceName, value.DeviceName);
            writer.WriteString(PropName_Bounds, value.Bounds);
            writer.WriteString(PropName_WorkingArea, value.WorkingArea);
            writer.WriteString(PropName_PrimaryScreen, value.PrimaryScreen);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolves SigningEncryptionPresetDto metadata the first time and caches it in
        /// _SigningEncryptionPresetDto, like the ScreenDto property above.
        /// </summary>
        public JsonTypeInfo<SigningEncryptionPresetDto> SigningEncryptionPresetDto => _SigningEncryptionPresetDto ??= (JsonTypeInfo<SigningEncryptionPresetDto>)Options.GetTypeInfo(typeof(SigningEncryptionPresetDto));

        /// <summary>
        /// Follows the same steps as Create_ScreenDto: converter check, object description,
        /// inherited number handling, then tagging with this resolver.
        /// </summary>
        private JsonTypeInfo<SigningEncryptionPresetDto> Create_SigningEncryptionPresetDto(JsonSerializerOptions options)
        {
            // A custom converter for SigningEncryptionPresetDto in options replaces the
            // seven-property description built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<SigningEncryptionPresetDto>(options, out JsonTypeInfo<SigningEncryptionPresetDto> jsonTypeInfo))
            {
                // The object is created through its parameterless constructor, and its seven
                // properties are assigned after creation through the setters in
                // SigningEncryptionPresetDtoPropInit.
                JsonObjectInfoValues<SigningEncryptionPresetDto> objectInfo = new JsonObjectInfoValues<SigningEncryptionPresetDto>()
                {
                    ObjectCreator = () => new SigningEncryptionPresetDto(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SigningEncryptionPresetDtoPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<Type>(), null),
                    SerializeHandler = SigningEncryptionPresetDtoSerializeHandler
                };

                // As with ScreenDto, the properties are described later, when first needed, by the
                // lambda given as PropertyMetadataInitializer.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SigningEncryptionPresetDto>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }

            // Records this context as the origin of the resolved metadata, whichever branch
            // produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes four bool flags followed by three string thumbprints. Slot order matches the
        /// write order in SigningEncryptionPresetDtoSerializeHandler.
        /// </summary>
        private static JsonPropertyInfo[] SigningEncryptionPresetDtoPropInit(JsonSerializerOptions options)
        {
            // Seven slots, indexes 0 to 6, each assigned exactly once below.
            var properties = new JsonPropertyInfo[7];

            // Only this property sets JsonPropertyName, so its JSON key is "isPrimary" while every
            // other key keeps its CLR spelling, such as "SignMessages".
            JsonPropertyInfoValues<bool> info0 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SigningEncryptionPresetDto),
                Converter = null,
                Getter = static obj => ((SigningEncryptionPresetDto)obj).IsPrimary,
                Setter = static (obj, value) => ((SigningEncryptionPresetDto)obj).IsPrimary = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "IsPrimary",
                JsonPropertyName = "isPrimary",
                AttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetProperty("IsPrimary", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };

            // The bool properties get no IsGetNullable or IsSetNullable setting because a bool can
            // never be null.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);
            // SignMessages keeps its CLR name as the key and uses the bool converter from options.
            JsonPropertyInfoValues<bool> info1 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SigningEncryptionPresetDto),
                Converter = null,
                Getter = static obj => ((SigningEncryptionPresetDto)obj).SignMessages,
                Setter = static (obj, value) => ((SigningEncryptionPresetDto)obj).SignMessages = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "SignMessages",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetProperty("SignMessages", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);
            // EncryptMessages is described the same way and stored in slot 2.
            JsonPropertyInfoValues<bool> info2 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SigningEncryptionPresetDto),
                Converter = null,
                Getter = static obj => ((SigningEncryptionPresetDto)obj).EncryptMessages,
                Setter = static (obj, value) => ((SigningEncryptionPresetDto)obj).EncryptMessages = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "EncryptMessages",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetProperty("EncryptMessages", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);
            // IncludeCertificates completes the four bool flags in slot 3.
            JsonPropertyInfoValues<bool> info3 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SigningEncryptionPresetDto),
                Converter = null,
                Getter = static obj => ((SigningEncryptionPresetDto)obj).IncludeCertificates,
                Setter = static (obj, value) => ((SigningEncryptionPresetDto)obj).IncludeCertificates = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "IncludeCertificates",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetProperty("IncludeCertificates", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);
            // The first of three thumbprint strings. As with the ScreenDto strings, the
            // null-forgiving setter accepts a JSON null unless options enforce the non-nullable
            // flags set after it.
            JsonPropertyInfoValues<string> info4 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SigningEncryptionPresetDto),
                Converter = null,
                Getter = static obj => ((SigningEncryptionPresetDto)obj).SmimeEncryptionCertificateThumbprint,
                Setter = static (obj, value) => ((SigningEncryptionPresetDto)obj).SmimeEncryptionCertificateThumbprint = value!,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "SmimeEncryptionCertificateThumbprint",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetProperty("SmimeEncryptionCertificateThumbprint", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };

            // Slot 4 holds the S/MIME thumbprint; the nullability flags follow because, unlike the
            // bools, a string can be null.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // Only options that check nullable annotations act on these flags, rejecting a null
            // thumbprint when reading or writing.
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;
            JsonPropertyInfoValues<string> info5 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SigningEncryptionPresetDto),
                Converter = null,
                Getter = static obj => ((SigningEncryptionPresetDto)obj).PgpEncryptionCertificateThumbprint,
                Setter = static (obj, value) => ((SigningEncryptionPresetDto)obj).PgpEncryptionCertificateThumbprint = value!,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "PgpEncryptionCertificateThumbprint",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetProperty("PgpEncryptionCertificateThumbprint", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };

            // Slot 5 holds the PGP thumbprint, marked non-nullable in the same way.
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            properties[5].IsGetNullable = false;
            properties[5].IsSetNullable = false;
            JsonPropertyInfoValues<string> info6 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SigningEncryptionPresetDto),
                Converter = null,
                Getter = static obj => ((SigningEncryptionPresetDto)obj).SigningCertificateThumbprint,
                Setter = static (obj, value) => ((SigningEncryptionPresetDto)obj).SigningCertificateThumbprint = value!,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "SigningCertificateThumbprint",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SigningEncryptionPresetDto).GetProperty("SigningCertificateThumbprint", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };

            // Slot 6 holds the signing thumbprint, the last entry, leaving no slot of the seven
            // empty.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes the preset as one JSON object: four booleans, then three strings. A null
        /// thumbprint is written as JSON null by WriteString.
        /// </summary>
        private void SigningEncryptionPresetDtoSerializeHandler(Utf8JsonWriter writer, SigningEncryptionPresetDto? value)
        {
            // A null preset is written as the literal null with no object braces.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Uses PropName_isPrimary, so this key matches the "isPrimary" name declared in the
            // metadata and reading the output back lands on IsPrimary. For example, IsPrimary true
            // writes "isPrimary":true.
            writer.WriteBoolean(PropName_isPrimary, value.IsPrimary);
            writer.WriteBoolean(PropName_SignMessages, value.SignMessages);
            writer.WriteBoolean(PropName_EncryptMessages, value.EncryptMessages);
            writer.WriteBoolean(PropName_IncludeCertificates, value.IncludeCertificates);
            // Thumbprints are written as given. For example, an empty string writes "" while a
            // null value writes null.
            writer.WriteString(PropName_SmimeEncryptionCertificateThumbprint, value.SmimeEncryptionCertificateThumbprint);
            writer.WriteString(PropName_PgpEncryptionCertificateThumbprint, value.PgpEncryptionCertificateThumbprint);
            writer.WriteString(PropName_SigningCertificateThumbprint, value.SigningCertificateThumbprint);
            // Closes the object opened above; the writer needs every start matched by an end to
            // produce valid JSON.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolves SystemStatisticsDto metadata once through Options and caches it in
        /// _SystemStatisticsDto, so later reads return the same instance.
        /// </summary>
        public JsonTypeInfo<SystemStatisticsDto> SystemStatisticsDto => _SystemStatisticsDto ??= (JsonTypeInfo<SystemStatisticsDto>)Options.GetTypeInfo(typeof(SystemStatisticsDto));

        /// <summary>
        /// Builds SystemStatisticsDto metadata the same way as the two types above, using its
        /// parameterless constructor, SystemStatisticsDtoPropInit and
        /// SystemStatisticsDtoSerializeHandler.
        /// </summary>
        private JsonTypeInfo<SystemStatisticsDto> Create_SystemStatisticsDto(JsonSerializerOptions options)
        {
            // A converter registered for SystemStatisticsDto in options takes precedence, and the
            // object description is then skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<SystemStatisticsDto>(options, out JsonTypeInfo<SystemStatisticsDto> jsonTypeInfo))
            {
                // The property initializer captures options from this method and ignores its
                // argument, like the other two descriptions.
                JsonObjectInfoValues<SystemStatisticsDto> objectInfo = new JsonObjectInfoValues<SystemStatisticsDto>()
                {
                    ObjectCreator = () => new SystemStatisticsDto(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SystemStatisticsDtoPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(SystemStatisticsDto).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<Type>(), null),
                    SerializeHandler = SystemStatisticsDtoSerializeHandler
                };

                // Property descriptions for this type are built only when first needed, through
                // the initializer in the description.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SystemStatisticsDto>(options, objectInfo);
                // A null setting means the type inherits the number handling configured in
                // options.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }

            // Tags the result with this context on both branches, matching the other two Create_
            // methods.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
