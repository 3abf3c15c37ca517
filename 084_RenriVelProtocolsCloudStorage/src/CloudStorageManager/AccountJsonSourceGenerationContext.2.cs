/*
 * Builds the System.Text.Json property metadata for System.Globalization.CultureInfo, so that the
 * account serializer context can write and read culture values without reflection-based discovery.
 * CultureInfoPropInit fills a fixed array of 21 JsonPropertyInfo entries, one per public
 * CultureInfo property, in alphabetical order by property name. Each entry pairs a static getter
 * lambda (and, for DateTimeFormat and NumberFormat only, a setter) with a name and a
 * reflection-based attribute lookup. CreatePropertyInfo then binds each entry to the supplied
 * options. Entries for reference-typed properties are also marked non-nullable so the serializer
 * can enforce nullable annotations.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Protocols;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;

#pragma warning disable 8669

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public partial class CloudStorageManager
{
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        /// <summary>
        /// Returns the property list for CultureInfo under the given options; each call builds
        /// fresh JsonPropertyInfo objects bound to that options instance. The array index of each
        /// entry fixes its position in the property list, and properties are written in that order.
        /// </summary>
        private static JsonPropertyInfo[] CultureInfoPropInit(JsonSerializerOptions options)
        {
            // The size must match the number of entries filled below, indices 0 through 20; adding
            // or removing a CultureInfo property means changing this count and every later index.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[21];
            // Calendar has only a getter here (Setter is null), so it can be written on
            // serialization but never assigned when reading JSON. Converter null lets the options
            // pick the converter for Calendar, and JsonPropertyName null keeps "Calendar" as the
            // JSON name, subject to any naming policy in the options.
            var info0 = new JsonPropertyInfoValues<Calendar>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).Calendar,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Calendar",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("Calendar", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Calendar), Array.Empty<Type>(), null)
            };
            // CreatePropertyInfo merges the descriptive values with the options, which supply the
            // converter, naming policy and ignore rules for this property.
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<Calendar>(options, info0);
            // Marks the getter result as non-nullable, so when the options respect nullable
            // annotations, a null Calendar on serialization is rejected instead of written as JSON
            // null.
            properties[0].IsGetNullable = false;

            // CompareInfo is read-only too; its nested object is written through whatever metadata
            // the options resolve for CompareInfo.
            var info1 = new JsonPropertyInfoValues<CompareInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).CompareInfo,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CompareInfo",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("CompareInfo", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CompareInfo), Array.Empty<Type>(), null)
            };
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<CompareInfo>(options, info1);
            // Same non-nullable getter rule as Calendar: a null here fails serialization when
            // nullable annotations are respected.
            properties[1].IsGetNullable = false;

            // CultureTypes is an enum, a value type, so no nullability flags follow this entry;
            // IsVirtual false records that the CultureInfo property is non-virtual.
            var info2 = new JsonPropertyInfoValues<CultureTypes>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).CultureTypes,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CultureTypes",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("CultureTypes", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CultureTypes), Array.Empty<Type>(), null)
            };
            // No IsGetNullable line here because a value-typed property can never return null.
            properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<CultureTypes>(options, info2);
            // DateTimeFormat is one of only two entries with a setter, so on deserialization a
            // JSON value for it can be assigned back onto the CultureInfo instance.
            var info3 = new JsonPropertyInfoValues<DateTimeFormatInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).DateTimeFormat,
                Setter = static (obj, value) => ((CultureInfo)obj).DateTimeFormat = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DateTimeFormat",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("DateTimeFormat", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(DateTimeFormatInfo), Array.Empty<Type>(), null)
            };
            // The getter and setter lambdas are static and cast the object to CultureInfo, so this
            // metadata works only for CultureInfo instances.
            properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<DateTimeFormatInfo>(options, info3);
            // Getter marked non-nullable: a null DateTimeFormatInfo read from the object is
            // rejected on write when nullable annotations are enforced.
            properties[3].IsGetNullable = false;
            // Setter marked non-nullable as well: a JSON null for DateTimeFormat is rejected on
            // read, instead of being passed to the setter, when nullable annotations are enforced.
            properties[3].IsSetNullable = false;

            // DisplayName, EnglishName, IetfLanguageTag, Name, NativeName and the three
            // language-name entries below are all read-only strings, so they appear in output but
            // are skipped when reading JSON.
            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).DisplayName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DisplayName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("DisplayName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // Non-nullable string getter: an enforcing serializer refuses to emit null for
            // DisplayName.
            properties[4].IsGetNullable = false;

            // EnglishName follows the same read-only, non-nullable string pattern as DisplayName.
            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).EnglishName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "EnglishName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("EnglishName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            properties[5].IsGetNullable = false;

            // IetfLanguageTag is recorded as non-virtual (IsVirtual false), unlike most of its
            // neighbours.
            var info6 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).IetfLanguageTag,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IetfLanguageTag",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("IetfLanguageTag", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
            // Non-nullable like the other string getters in this method.
            properties[6].IsGetNullable = false;

            // IsNeutralCulture is a bool, so no nullability flag follows.
            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).IsNeutralCulture,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsNeutralCulture",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("IsNeutralCulture", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);
            // IsReadOnly is a non-virtual bool property with no setter; it is written on
            // serialization and skipped when reading JSON.
            var info8 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).IsReadOnly,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsReadOnly",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("IsReadOnly", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[8] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);
            // KeyboardLayoutId is an int; NumberHandling default means it is written as a JSON
            // number unless the options say otherwise.
            var info9 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).KeyboardLayoutId,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "KeyboardLayoutId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("KeyboardLayoutId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[9] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info9);
            // LCID, also an int, uses the same default number handling as KeyboardLayoutId.
            var info10 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).LCID,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LCID",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("LCID", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[10] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info10);
            // Name keeps its own JSON name because JsonPropertyName is null; a naming policy in
            // the options can still change the written key.
            var info11 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).Name,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("Name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[11] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
            // Non-nullable getter, same enforcement as the other strings.
            properties[11].IsGetNullable = false;

            // NativeName follows the read-only, non-nullable string pattern.
            var info12 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).NativeName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "NativeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("NativeName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[12] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
            properties[12].IsGetNullable = false;

            // NumberFormat is the second and last settable entry; together with DateTimeFormat it
            // is the only data a read can assign onto a CultureInfo.
            var info13 = new JsonPropertyInfoValues<NumberFormatInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).NumberFormat,
                Setter = static (obj, value) => ((CultureInfo)obj).NumberFormat = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "NumberFormat",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("NumberFormat", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(NumberFormatInfo), Array.Empty<Type>(), null)
            };
            // The options resolve a converter for NumberFormatInfo here, since Converter is null.
            properties[13] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<NumberFormatInfo>(options, info13);
            // Non-nullable on both sides, matching DateTimeFormat: null is refused when writing
            // the property and when reading it.
            properties[13].IsGetNullable = false;
            properties[13].IsSetNullable = false;

            // OptionalCalendars is an array, so its JSON form is an array whose elements use the
            // Calendar metadata from the options.
            var info14 = new JsonPropertyInfoValues<Calendar[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).OptionalCalendars,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "OptionalCalendars",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("OptionalCalendars", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Calendar[]), Array.Empty<Type>(), null)
            };
            properties[14] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<Calendar[]>(options, info14);
            // The array reference itself is non-nullable; this says nothing about its elements.
            properties[14].IsGetNullable = false;

            // Parent has the type CultureInfo itself, so its value is written using the
            // CultureInfo metadata that this method helps build, nesting one object for each
            // parent level.
            var info15 = new JsonPropertyInfoValues<CultureInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).Parent,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Parent",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("Parent", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(CultureInfo), Array.Empty<Type>(), null)
            };
            properties[15] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<CultureInfo>(options, info15);
            // Non-nullable getter: a null Parent is rejected on write when nullable annotations
            // are enforced.
            properties[15].IsGetNullable = false;

            // TextInfo is read-only and written through the metadata the options provide for
            // TextInfo.
            var info16 = new JsonPropertyInfoValues<TextInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).TextInfo,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextInfo",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("TextInfo", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(TextInfo), Array.Empty<Type>(), null)
            };
            properties[16] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<TextInfo>(options, info16);
            properties[16].IsGetNullable = false;

            // ThreeLetterISOLanguageName, ThreeLetterWindowsLanguageName and
            // TwoLetterISOLanguageName share the read-only, non-nullable string pattern.
            var info17 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).ThreeLetterISOLanguageName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ThreeLetterISOLanguageName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("ThreeLetterISOLanguageName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[17] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info17);
            // Same nullable enforcement as the other strings.
            properties[17].IsGetNullable = false;

            var info18 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).ThreeLetterWindowsLanguageName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ThreeLetterWindowsLanguageName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("ThreeLetterWindowsLanguageName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[18] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info18);
            // Same nullable enforcement as the other strings.
            properties[18].IsGetNullable = false;

            var info19 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).TwoLetterISOLanguageName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TwoLetterISOLanguageName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("TwoLetterISOLanguageName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[19] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info19);
            // Same nullable enforcement as the other strings.
            properties[19].IsGetNullable = false;

            // UseUserOverride is the final entry, a non-virtual bool, so no nullability flag
            // follows it.
            var info20 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(CultureInfo),
                Converter = null,
                Getter = static obj => ((CultureInfo)obj).UseUserOverride,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseUserOverride",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(CultureInfo).GetProperty("UseUserOverride", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            // Index 20 fills the last slot of the 21-element array; every slot from 0 to 20 has
            // now been assigned.
            properties[20] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info20);
            // The caller receives the array in alphabetical property order, which also sets the
            // order in which the properties are written.
            return properties;
        }
    }
}
