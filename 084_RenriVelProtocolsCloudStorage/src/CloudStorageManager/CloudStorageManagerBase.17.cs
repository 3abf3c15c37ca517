#pragma warning disable CS1591 // No warnings about missing XML comments in this file.

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase : ICloudStorageManager, global::System.IDisposable
{
    private partial class AccountJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::RenriVel.Protocols.CloudStorage.CloudStorageManager.IAccountJsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property list for CultureInfo against the given options, which are passed to
        /// every CreatePropertyInfo call so each entry resolves converters and naming from them.
        /// Every getter casts its argument straight to CultureInfo, so the entries must only ever
        /// be used with CultureInfo instances; anything else throws InvalidCastException when a
        /// value is read.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] CultureInfoPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Exactly 21 slots, filled 0 through 20 with none skipped, in alphabetical order of
            // property name. Adding or removing a property means changing this size and shifting
            // every later index, including the nullability lines that refer to slots by number.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[21];

            // Slot 0, Calendar: read-only, since Setter is null, so deserialization cannot assign
            // it. Converter null lets the options supply the converter for Calendar, and
            // JsonPropertyName null leaves the JSON name to come from PropertyName through
            // whatever naming policy the options carry.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.Calendar>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).Calendar,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Calendar",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("Calendar", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.Calendar), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Marks the getter as never returning null, which System.Text.Json enforces only when
            // the options ask for nullable annotations to be respected.
            properties[0].IsGetNullable = false;

            // Slot 1, CompareInfo: same shape as Calendar, a read-only reference-typed property
            // with no setter, a converter resolved from the options, and the default ignore
            // condition (IgnoreCondition null defers to the options).
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.CompareInfo>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).CompareInfo,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CompareInfo",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("CompareInfo", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.CompareInfo), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Non-null getter for CompareInfo, mirroring slot 0.
            properties[1].IsGetNullable = false;

            // CultureTypes is built through a named values object before the CreatePropertyInfo
            // call, while most other slots pass an inline new(); the resulting entry is the same
            // either way.
            var info = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Globalization.CultureTypes>
            {
                // IsVirtual is false here because CultureTypes is not a virtual member of
                // CultureInfo, unlike most of the other properties in this list.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).CultureTypes,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CultureTypes",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("CultureTypes", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.CultureTypes), global::System.Array.Empty<global::System.Type>(), null)
            };

            // Slot 2 gets no IsGetNullable line because CultureTypes is an enum, a value type that
            // cannot be null. With Converter null, the options decide whether it is written as a
            // number or a name.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.CultureTypes>(options, info);

            // Slot 3, DateTimeFormat: one of only two writable entries. Its setter assigns the
            // deserialized DateTimeFormatInfo back onto the culture, using the null-forgiving
            // operator so the lambda compiles against a non-nullable property.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.DateTimeFormatInfo>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).DateTimeFormat,
                Setter = static (obj, value) => ((global::System.Globalization.CultureInfo)obj).DateTimeFormat = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DateTimeFormat",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("DateTimeFormat", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.DateTimeFormatInfo), global::System.Array.Empty<global::System.Type>(), null)
            });

            // The getter is declared non-null, as for the other reference-typed properties.
            properties[3].IsGetNullable = false;
            // The setter is declared as rejecting null, so when nullable annotations are enforced,
            // a JSON null for DateTimeFormat is refused rather than passed to the setter.
            properties[3].IsSetNullable = false;

            // Slot 4, DisplayName: a read-only string. Its attribute factory asks for a property
            // of exact type string with no index parameters, so the reflection lookup can only
            // match this single property.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).DisplayName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DisplayName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("DisplayName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            });

            // DisplayName is declared non-null on read.
            properties[4].IsGetNullable = false;

            // Slot 5, EnglishName: read-only string, built the same way as DisplayName.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).EnglishName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EnglishName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("EnglishName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            });

            // EnglishName is declared non-null on read.
            properties[5].IsGetNullable = false;

            // IetfLanguageTag is built through a named values object before the call, like
            // CultureTypes above; the entry it produces has the same shape as an inline one.
            var languageTagInfo = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // Not virtual on CultureInfo, hence IsVirtual false.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).IetfLanguageTag,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IetfLanguageTag",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("IetfLanguageTag", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            // Slot 6 takes the IetfLanguageTag values just built; the object is used only here.
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, languageTagInfo);

            // IetfLanguageTag is declared non-null on read.
            properties[6].IsGetNullable = false;

            // Slot 7, IsNeutralCulture: a bool, a value type, so no nullability flag follows.
            // Read-only, so it appears in output but is not read back.
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).IsNeutralCulture,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsNeutralCulture",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("IsNeutralCulture", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Slot 8, IsReadOnly: a non-virtual bool getter with no setter, so a JSON value for it
            // has no effect on the culture when deserializing.
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).IsReadOnly,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsReadOnly",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("IsReadOnly", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Slot 9, KeyboardLayoutId: an int. NumberHandling null leaves the choice between
            // writing it as a JSON number or a string to the options.
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).KeyboardLayoutId,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "KeyboardLayoutId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("KeyboardLayoutId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Slot 10, LCID: an int with the same number handling as slot 9. No nullability flag,
            // since int cannot be null.
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).LCID,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LCID",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("LCID", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Slot 11, Name: a read-only string. Its getter is the only read path; the attribute
            // lookup is only for metadata and plays no part in reading the value.
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).Name,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Name is declared non-null on read.
            properties[11].IsGetNullable = false;

            // Slot 12, NativeName: read-only string, same pattern as EnglishName.
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).NativeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NativeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("NativeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            });

            // NativeName is declared non-null on read.
            properties[12].IsGetNullable = false;

            // Slot 13, NumberFormat: the second and last writable entry. Like DateTimeFormat, its
            // setter writes the deserialized NumberFormatInfo back to the culture with a
            // null-forgiving assignment.
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.NumberFormatInfo>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).NumberFormat,
                Setter = static (obj, value) => ((global::System.Globalization.CultureInfo)obj).NumberFormat = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NumberFormat",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("NumberFormat", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.NumberFormatInfo), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Getter declared non-null.
            properties[13].IsGetNullable = false;
            // Setter declared as not accepting null, so with nullable annotations enforced, a JSON
            // null for NumberFormat is refused instead of reaching the setter.
            properties[13].IsSetNullable = false;

            // Slot 14, OptionalCalendars: the only array-typed entry. The options provide a
            // converter for Calendar[], which in turn relies on the Calendar contract used by slot
            // 0.
            properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.Calendar[]>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).OptionalCalendars,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OptionalCalendars",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("OptionalCalendars", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.Calendar[]), global::System.Array.Empty<global::System.Type>(), null)
            });

            // OptionalCalendars is declared non-null on read; individual elements are not covered
            // by this flag.
            properties[14].IsGetNullable = false;

            // Slot 15, Parent: typed as CultureInfo itself, so serializing a culture's Parent goes
            // back through this same property list for the parent culture.
            properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.CultureInfo>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).Parent,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Parent",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("Parent", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.CultureInfo), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Parent is declared non-null on read.
            properties[15].IsGetNullable = false;

            // Slot 16, TextInfo: read-only, with a reference type resolved through the options
            // like Calendar and CompareInfo.
            properties[16] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.TextInfo>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).TextInfo,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextInfo",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("TextInfo", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Globalization.TextInfo), global::System.Array.Empty<global::System.Type>(), null)
            });

            // TextInfo is declared non-null on read.
            properties[16].IsGetNullable = false;

            // Slot 17, ThreeLetterISOLanguageName: read-only string.
            properties[17] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).ThreeLetterISOLanguageName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ThreeLetterISOLanguageName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("ThreeLetterISOLanguageName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Declared non-null on read.
            properties[17].IsGetNullable = false;

            // Slot 18, ThreeLetterWindowsLanguageName: read-only string, same shape as slot 17.
            properties[18] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).ThreeLetterWindowsLanguageName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ThreeLetterWindowsLanguageName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("ThreeLetterWindowsLanguageName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Declared non-null on read.
            properties[18].IsGetNullable = false;

            // Slot 19, TwoLetterISOLanguageName: read-only string, the last of the string-typed
            // entries.
            properties[19] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).TwoLetterISOLanguageName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TwoLetterISOLanguageName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("TwoLetterISOLanguageName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Declared non-null on read.
            properties[19].IsGetNullable = false;

            // Slot 20, UseUserOverride: a non-virtual bool and the final slot, which fills index
            // 20 of the 21-element array. Being a value type, it needs no nullability flag.
            properties[20] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Globalization.CultureInfo),
                Converter = null,
                Getter = static obj => ((global::System.Globalization.CultureInfo)obj).UseUserOverride,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseUserOverride",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Globalization.CultureInfo).GetProperty("UseUserOverride", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            });

            // Returns the filled array; every slot has been assigned by this point, so none of the
            // 21 entries is left null.
            return properties;
        }
    }
}
