/*
 * Builds the serializer's property metadata for the File type nested in SlackCommunicationHistory,
 * so JSON can be read into and written from File objects through typed accessor lambdas.
 * FilePropInit fills a 50-slot array with one entry per File property. Each entry is described in
 * a JsonPropertyInfoValues record giving its name, declared type, getter, setter and a deferred
 * reflection hook for attributes. JsonMetadataServices.CreatePropertyInfo then turns each record
 * into a JsonPropertyInfo tied to the given options. Every record leaves the converter, ignore
 * condition, number handling and JSON name unset, so those come from the options and the context
 * when the property is used. The method keeps no state, and each call returns a new array.
 */
using RenriVel.Accounts.IM;
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using File = RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.File;
using Shares = RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Shares;

namespace RenriVel.Protocols.Slack.Client
{
    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Each JsonPropertyInfo in the result is tied to the options passed in, and
        /// CreatePropertyInfo resolves naming and converters against them. Build a separate array
        /// for each options instance rather than sharing one across options.
        /// </summary>
        private static JsonPropertyInfo[] FilePropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of slots filled below, 0 through 49. To add a File
            // member, raise this count and append a new slot. Otherwise the new assignment throws
            // IndexOutOfRangeException, or, if the count is raised without filling a slot, that
            // entry stays null.
            var properties = new JsonPropertyInfo[50];

            // Describes the string member id as a public, non-virtual instance property. All the
            // lambdas in these records are static and capture nothing, so building the array
            // allocates no closures.
            JsonPropertyInfoValues<string> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).id,
                Setter = static (obj, value) => ((File)obj).id = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("id", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            // JsonPropertyName is null, so the JSON key comes from PropertyName. It is id, or id
            // after the options' naming policy when one is configured.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Timestamp must be a value type, because typeof(Timestamp?) is used for date_created
            // further down, and C# allows that only for structs. With Converter null, the
            // converter for Timestamp is looked up in the options and the context the first time
            // this property is used.
            JsonPropertyInfoValues<Timestamp> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).created,
                Setter = static (obj, value) => ((File)obj).created = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "created",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("created", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Timestamp), Array.Empty<Type>(), null)
            };
            // Slot 1 follows id. With no ordering attribute involved, the serializer writes File's
            // members in this slot order.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Like created, timestamp is a non-nullable Timestamp. When the JSON has no timestamp
            // key, the setter is not called and the member keeps the value File starts with.
            JsonPropertyInfoValues<Timestamp> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).timestamp,
                Setter = static (obj, value) => ((File)obj).timestamp = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "timestamp",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("timestamp", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Timestamp), Array.Empty<Type>(), null)
            };
            // The Getter runs when writing and the Setter runs when reading. Each receives the
            // File instance typed as object, and the cast throws InvalidCastException if it is
            // handed any other type.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // For string members such as name, value! only silences the nullable warning. A JSON
            // null is still stored as null in the property.
            JsonPropertyInfoValues<string> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).name,
                Setter = static (obj, value) => ((File)obj).name = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            // Nothing in this record marks name as required, so a document without a name key
            // reads without error and leaves the property untouched.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // AttributeProviderFactory is deferred. The reflection lookup for title runs only if
            // the serializer asks for its custom attributes, not while the array is being built.
            JsonPropertyInfoValues<string> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).title,
                Setter = static (obj, value) => ((File)obj).title = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "title",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("title", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // The GetProperty overload matches on name, binding flags, return type and parameter
            // types. Array.Empty<Type>() selects a non-indexer property, and typeof(string) must
            // equal mimetype's declared type, or the factory returns null.
            JsonPropertyInfoValues<string> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).mimetype,
                Setter = static (obj, value) => ((File)obj).mimetype = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "mimetype",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("mimetype", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            // With IgnoreCondition null, the options' DefaultIgnoreCondition applies. For example,
            // when it is WhenWritingNull, a File whose filetype is null is written with no
            // filetype key at all.
            JsonPropertyInfoValues<string> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).filetype,
                Setter = static (obj, value) => ((File)obj).filetype = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "filetype",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("filetype", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            // The underscore name is used as the key as written unless a naming policy rewrites
            // it. JsonNamingPolicy.CamelCase leaves pretty_type unchanged, because its first
            // letter is already lower case.
            JsonPropertyInfoValues<string> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).pretty_type,
                Setter = static (obj, value) => ((File)obj).pretty_type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "pretty_type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("pretty_type", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // user and username (slot 18) are separate members with separate keys. Reading fills
            // each one only from its own key.
            JsonPropertyInfoValues<string> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).user,
                Setter = static (obj, value) => ((File)obj).user = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "user",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("user", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // For a bool, value! has no effect, since a bool cannot be null. A JSON null under
            // editable makes the built-in bool converter throw JsonException rather than store
            // false.
            JsonPropertyInfoValues<bool> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).editable,
                Setter = static (obj, value) => ((File)obj).editable = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "editable",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("editable", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // With NumberHandling null, number parsing follows the options, which are strict by
            // default. A JSON 1024 is read as 1024, while the string "1024" fails unless reading
            // numbers from strings is enabled. A value outside int's range, such as 3000000000,
            // also fails with JsonException.
            JsonPropertyInfoValues<int> info10 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).size,
                Setter = static (obj, value) => ((File)obj).size = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "size",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("size", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            // size is the first int member. thumb_360_w, thumb_360_h and the other int slots below
            // are read and written under the same rules.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            // mode is kept as a plain string with no converter attached here. Whatever text the
            // JSON carries is stored unchanged.
            JsonPropertyInfoValues<string> info11 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).mode,
                Setter = static (obj, value) => ((File)obj).mode = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "mode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("mode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // Like every string member, file_access accepts only a JSON string or null. A number
            // or object under this key makes the built-in string converter throw JsonException.
            JsonPropertyInfoValues<string> info12 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).file_access,
                Setter = static (obj, value) => ((File)obj).file_access = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "file_access",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("file_access", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);

            // is_external and external_type (slot 14) are read and written independently. This
            // metadata places no link or check between them.
            JsonPropertyInfoValues<bool> info13 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).is_external,
                Setter = static (obj, value) => ((File)obj).is_external = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "is_external",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("is_external", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13);

            // Same string handling as the other text members. A missing external_type key leaves
            // the property as File initialized it.
            JsonPropertyInfoValues<string> info14 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).external_type,
                Setter = static (obj, value) => ((File)obj).external_type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "external_type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("external_type", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info14);

            // IsPublic here states the C# accessibility of the is_public member, not anything
            // about its value. The record would say IsPublic = true even when the JSON value is
            // false.
            JsonPropertyInfoValues<bool> info15 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).is_public,
                Setter = static (obj, value) => ((File)obj).is_public = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "is_public",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("is_public", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[15] = JsonMetadataServices.CreatePropertyInfo(options, info15);

            // On write, the getter's bool is emitted as JSON true or false. A false value is still
            // written unless the options' ignore condition drops default values, as
            // WhenWritingDefault does.
            JsonPropertyInfoValues<bool> info16 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).public_url_shared,
                Setter = static (obj, value) => ((File)obj).public_url_shared = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "public_url_shared",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("public_url_shared", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[16] = JsonMetadataServices.CreatePropertyInfo(options, info16);

            // display_as_bot follows the same bool rules as editable. An absent key keeps the
            // starting value, and a JSON null throws.
            JsonPropertyInfoValues<bool> info17 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).display_as_bot,
                Setter = static (obj, value) => ((File)obj).display_as_bot = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "display_as_bot",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("display_as_bot", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[17] = JsonMetadataServices.CreatePropertyInfo(options, info17);

            // username is a string that follows the same null and missing-key rules as name.
            JsonPropertyInfoValues<string> info18 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).username,
                Setter = static (obj, value) => ((File)obj).username = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "username",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("username", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[18] = JsonMetadataServices.CreatePropertyInfo(options, info18);

            // The text is copied into url_private exactly as read. No URL parsing or validation
            // happens in this metadata.
            JsonPropertyInfoValues<string> info19 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).url_private,
                Setter = static (obj, value) => ((File)obj).url_private = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "url_private",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("url_private", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[19] = JsonMetadataServices.CreatePropertyInfo(options, info19);

            // url_private_download is handled like url_private, as an unvalidated string stored
            // unchanged.
            JsonPropertyInfoValues<string> info20 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).url_private_download,
                Setter = static (obj, value) => ((File)obj).url_private_download = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "url_private_download",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("url_private_download", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[20] = JsonMetadataServices.CreatePropertyInfo(options, info20);

            // media_display_type is a string whose content is not checked here. Any string value
            // is accepted and stored.
            JsonPropertyInfoValues<string> info21 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).media_display_type,
                Setter = static (obj, value) => ((File)obj).media_display_type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "media_display_type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("media_display_type", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[21] = JsonMetadataServices.CreatePropertyInfo(options, info21);

            // permalink and permalink_public (next slot) are two distinct string members. Each
            // maps only to its own key.
            JsonPropertyInfoValues<string> info22 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).permalink,
                Setter = static (obj, value) => ((File)obj).permalink = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "permalink",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("permalink", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[22] = JsonMetadataServices.CreatePropertyInfo(options, info22);

            // permalink_public uses the default string converter, because Converter is null.
            JsonPropertyInfoValues<string> info23 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).permalink_public,
                Setter = static (obj, value) => ((File)obj).permalink_public = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "permalink_public",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("permalink_public", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[23] = JsonMetadataServices.CreatePropertyInfo(options, info23);

            // A JSON true or false under is_starred is stored directly. Any other token type makes
            // reading fail.
            JsonPropertyInfoValues<bool> info24 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).is_starred,
                Setter = static (obj, value) => ((File)obj).is_starred = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "is_starred",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("is_starred", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[24] = JsonMetadataServices.CreatePropertyInfo(options, info24);

            // has_rich_preview is a bool with the same rules as the bools above. Its declared type
            // bool must match for the attribute lookup in AttributeProviderFactory to find it.
            JsonPropertyInfoValues<bool> info25 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).has_rich_preview,
                Setter = static (obj, value) => ((File)obj).has_rich_preview = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "has_rich_preview",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("has_rich_preview", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[25] = JsonMetadataServices.CreatePropertyInfo(options, info25);

            // thumb_64 is stored as a string. The 64 in the name is part of the member name and is
            // not used as a number anywhere in this code.
            JsonPropertyInfoValues<string> info26 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_64,
                Setter = static (obj, value) => ((File)obj).thumb_64 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_64",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_64", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[26] = JsonMetadataServices.CreatePropertyInfo(options, info26);

            // thumb_80 is described in the same way as thumb_64: a public string property with no
            // converter override.
            JsonPropertyInfoValues<string> info27 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_80,
                Setter = static (obj, value) => ((File)obj).thumb_80 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_80",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_80", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[27] = JsonMetadataServices.CreatePropertyInfo(options, info27);

            // thumb_360 is a string. Its companion ints thumb_360_w and thumb_360_h follow in
            // slots 29 and 30.
            JsonPropertyInfoValues<string> info28 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_360,
                Setter = static (obj, value) => ((File)obj).thumb_360 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_360",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_360", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[28] = JsonMetadataServices.CreatePropertyInfo(options, info28);

            // thumb_360_w is an int, so a JSON number with a fractional part, such as 12.5, fails
            // to read instead of being truncated.
            JsonPropertyInfoValues<int> info29 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_360_w,
                Setter = static (obj, value) => ((File)obj).thumb_360_w = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_360_w",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_360_w", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[29] = JsonMetadataServices.CreatePropertyInfo(options, info29);

            // thumb_360_h is read and written independently of thumb_360_w. Nothing in this
            // metadata requires both to be present together.
            JsonPropertyInfoValues<int> info30 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_360_h,
                Setter = static (obj, value) => ((File)obj).thumb_360_h = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_360_h",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_360_h", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[30] = JsonMetadataServices.CreatePropertyInfo(options, info30);

            // thumb_480 is a string starting the next group: the string in slot 31, followed by
            // the int members thumb_480_w and thumb_480_h in slots 32 and 33.
            JsonPropertyInfoValues<string> info31 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_480,
                Setter = static (obj, value) => ((File)obj).thumb_480 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_480",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_480", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[31] = JsonMetadataServices.CreatePropertyInfo(options, info31);

            // thumb_480_w is an int that follows the strict number rules set out for size.
            JsonPropertyInfoValues<int> info32 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_480_w,
                Setter = static (obj, value) => ((File)obj).thumb_480_w = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_480_w",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_480_w", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[32] = JsonMetadataServices.CreatePropertyInfo(options, info32);

            // When the key thumb_480_h is absent, the int keeps the value File starts with, which
            // is 0 unless File initializes it otherwise.
            JsonPropertyInfoValues<int> info33 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_480_h,
                Setter = static (obj, value) => ((File)obj).thumb_480_h = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_480_h",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_480_h", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[33] = JsonMetadataServices.CreatePropertyInfo(options, info33);

            // Where thumb_160 appears in written JSON is set by its slot, not by the numbers in
            // the names. It comes after thumb_480_h and before thumb_720.
            JsonPropertyInfoValues<string> info34 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_160,
                Setter = static (obj, value) => ((File)obj).thumb_160 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_160",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_160", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[34] = JsonMetadataServices.CreatePropertyInfo(options, info34);

            // thumb_720 is a string, paired with the ints in slots 36 and 37.
            JsonPropertyInfoValues<string> info35 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_720,
                Setter = static (obj, value) => ((File)obj).thumb_720 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_720",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_720", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[35] = JsonMetadataServices.CreatePropertyInfo(options, info35);

            // thumb_720_w is an int whose attribute lookup passes typeof(int), which has to match
            // the member's declared type.
            JsonPropertyInfoValues<int> info36 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_720_w,
                Setter = static (obj, value) => ((File)obj).thumb_720_w = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_720_w",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_720_w", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[36] = JsonMetadataServices.CreatePropertyInfo(options, info36);

            // thumb_720_h follows the same strict int reading as the other int members.
            JsonPropertyInfoValues<int> info37 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_720_h,
                Setter = static (obj, value) => ((File)obj).thumb_720_h = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_720_h",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_720_h", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[37] = JsonMetadataServices.CreatePropertyInfo(options, info37);

            // thumb_800 is a string. Its int companions are in slots 39 and 40.
            JsonPropertyInfoValues<string> info38 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_800,
                Setter = static (obj, value) => ((File)obj).thumb_800 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_800",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_800", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[38] = JsonMetadataServices.CreatePropertyInfo(options, info38);

            // thumb_800_w is an int. A quoted number fails under strict handling, as described for
            // size.
            JsonPropertyInfoValues<int> info39 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_800_w,
                Setter = static (obj, value) => ((File)obj).thumb_800_w = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_800_w",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_800_w", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[39] = JsonMetadataServices.CreatePropertyInfo(options, info39);

            // thumb_800_h is an int read and written only through these static accessors.
            JsonPropertyInfoValues<int> info40 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_800_h,
                Setter = static (obj, value) => ((File)obj).thumb_800_h = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_800_h",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_800_h", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[40] = JsonMetadataServices.CreatePropertyInfo(options, info40);

            // thumb_960 is the last of the sized string members before original_w and original_h.
            JsonPropertyInfoValues<string> info41 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_960,
                Setter = static (obj, value) => ((File)obj).thumb_960 = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_960",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_960", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[41] = JsonMetadataServices.CreatePropertyInfo(options, info41);

            // thumb_960_w is an int with the same null behavior as the others: a JSON null makes
            // reading throw.
            JsonPropertyInfoValues<int> info42 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_960_w,
                Setter = static (obj, value) => ((File)obj).thumb_960_w = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_960_w",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_960_w", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[42] = JsonMetadataServices.CreatePropertyInfo(options, info42);

            // thumb_960_h is an int stored as read when it is within int's range.
            JsonPropertyInfoValues<int> info43 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_960_h,
                Setter = static (obj, value) => ((File)obj).thumb_960_h = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_960_h",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_960_h", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[43] = JsonMetadataServices.CreatePropertyInfo(options, info43);

            // original_w is an int. Like every int here, it has no number-handling override, so
            // the options decide whether strings or named literals are accepted.
            JsonPropertyInfoValues<int> info44 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).original_w,
                Setter = static (obj, value) => ((File)obj).original_w = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "original_w",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("original_w", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[44] = JsonMetadataServices.CreatePropertyInfo(options, info44);

            // original_h is an int. It has no declared link to original_w in this metadata.
            JsonPropertyInfoValues<int> info45 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).original_h,
                Setter = static (obj, value) => ((File)obj).original_h = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "original_h",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("original_h", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
            };
            properties[45] = JsonMetadataServices.CreatePropertyInfo(options, info45);

            // thumb_tiny is a string stored as read. Its content is not interpreted anywhere in
            // this code.
            JsonPropertyInfoValues<string> info46 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).thumb_tiny,
                Setter = static (obj, value) => ((File)obj).thumb_tiny = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "thumb_tiny",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("thumb_tiny", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[46] = JsonMetadataServices.CreatePropertyInfo(options, info46);

            // The string[] converter reads a JSON array such as ["a","b"] into a two-element
            // array. A JSON null stores null, and an element that is neither a string nor null
            // makes reading fail.
            JsonPropertyInfoValues<string[]> info47 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).channels,
                Setter = static (obj, value) => ((File)obj).channels = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "channels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("channels", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string[]), Array.Empty<Type>(), null)
            };
            properties[47] = JsonMetadataServices.CreatePropertyInfo(options, info47);

            // Unlike created and timestamp, date_created is Nullable<Timestamp>. A JSON null
            // stores null here, and a null value is written as JSON null unless the ignore
            // condition skips it. Non-null values go through the Timestamp converter.
            JsonPropertyInfoValues<Timestamp?> info48 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).date_created,
                Setter = static (obj, value) => ((File)obj).date_created = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "date_created",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("date_created", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Timestamp?), Array.Empty<Type>(), null)
            };
            properties[48] = JsonMetadataServices.CreatePropertyInfo(options, info48);

            // Shares is an object-typed member. Its own type info, found through the options and
            // the context, reads and writes its nested contents, which this record does not
            // describe.
            JsonPropertyInfoValues<Shares> info49 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(File),
                Converter = null,
                Getter = static obj => ((File)obj).shares,
                Setter = static (obj, value) => ((File)obj).shares = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "shares",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(File).GetProperty("shares", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Shares), Array.Empty<Type>(), null)
            };
            properties[49] = JsonMetadataServices.CreatePropertyInfo(options, info49);

            // Returns the filled array. Nothing is cached here, so each call builds all 50 entries
            // again.
            return properties;
        }
    }
}
