/*
 * Supplies the System.Text.Json metadata that lets the account manager's nested serializer context
 * read and write CalDavAccountConfiguration objects from a fixed property table instead of
 * discovering members at run time. CalDavAccountConfigurationPropInit builds one JsonPropertyInfo
 * for each property. It does so from a JsonPropertyInfoValues<T> record that holds the JSON name,
 * the declaring type, typed getter and setter delegates, the ignore rule and a deferred reflection
 * lookup for attributes. The table lists the 38 members declared on CalDavAccountConfiguration
 * first, then the 14 inherited from AccountConfiguration, 52 in all. Every entry is bound to the
 * one JsonSerializerOptions passed in, so anything an entry leaves null comes from those options:
 * converter, number handling and default ignore rule.
 */
namespace RenriVel.Accounts
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using System.Threading.Tasks;
    using Protocols.CalDav;
    using Protocols.Exchange;
    using Protocols.Imap;
    using Protocols.Gdata;
    using Protocols.AirSync;
    using Storage;
    using Protocols.Jabber;
    using Protocols.OfflineAddressBook;
    using Protocols.Pop3;
    using Protocols.SmarterMail;
    using Protocols.Smtp;

    /// <summary>
    /// The <see cref="AccountManager"/>.
    /// </summary>
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
    {
        /// <summary>
        /// The account JSON source generation context.
        /// </summary>
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            /// <summary>
            /// Returns a new array on every call, with each slot filled in a fixed order. Slots 0
            /// to 37 describe CalDavAccountConfiguration's own members and slots 38 to 51 describe
            /// members declared on AccountConfiguration. Nine slots (2, 31, 33, 34, 35, 36, 44, 47,
            /// 51) are marked JsonIgnoreCondition.Always and have no delegates, so 52 - 9 = 43
            /// properties can actually be written or read. The getters and setters are static
            /// lambdas that cast the untyped object argument, so they throw InvalidCastException if
            /// handed anything other than the expected configuration type.
            /// </summary>
            private static JsonPropertyInfo[] CalDavAccountConfigurationPropInit(global::System.Text.Json.JsonSerializerOptions options)
            {
                // The length must match the highest index assigned below plus one, here 51 + 1 =
                // 52. Adding a property without growing the array throws IndexOutOfRangeException
                // on the new store. Growing the array without filling the new slot returns an
                // array with a null element at that position.
                var properties = new JsonPropertyInfo[52];

                // AccountName is reached by casting to CalDavAccountConfiguration and then to
                // AccountConfiguration, so the property is always accessed through the
                // AccountConfiguration member. It is marked virtual. The same JSON name appears
                // again at slot 38 with AccountConfiguration as the declaring type, and that entry
                // uses the same access path. The AttributeProviderFactory, here and in every other
                // entry, looks the property up by its name string with public, non-public and
                // instance binding flags, and it runs only when attributes are requested. If a
                // property is renamed without updating that string, GetProperty returns null.
                var info0 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)(CalDavAccountConfiguration) obj).AccountName,
                    Setter = static (obj, value) => ((AccountConfiguration)(CalDavAccountConfiguration) obj).AccountName = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("AccountName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                // CreatePropertyInfo binds the description to options. Because Converter is null,
                // the string converter is taken from those options, and so is the handling of
                // number formats for entries whose NumberHandling is null.
                properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
                // Marking the property as non-nullable matters only when the options enable
                // RespectNullableAnnotations. In that case, writing an object whose AccountName is
                // null, or reading a JSON null into it, raises a JsonException. When that option
                // is off, these flags change nothing.
                properties[0].IsGetNullable = false;
                // The read side gets its own flag. Setting only IsGetNullable would still let a
                // JSON null be stored into the property on deserialization.
                properties[0].IsSetNullable = false;
                // Host has a null IgnoreCondition, so it follows the options'
                // DefaultIgnoreCondition. For example, with WhenWritingNull a null Host is left
                // out of the output, while with the default setting it is written as JSON null.
                var info1 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).Host,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).Host = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Host",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("Host", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                // Host gets the same non-nullable pair of flags as AccountName. Under
                // RespectNullableAnnotations, a missing value therefore fails loudly instead of
                // round-tripping as null.
                properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
                properties[1].IsGetNullable = false;
                properties[1].IsSetNullable = false;
                // Uri is described but excluded in both directions: JsonIgnoreCondition.Always
                // with no getter or setter. It is never written, and an incoming "Uri" key never
                // reaches the object. Keeping the slot lets the serializer know the member exists
                // under that name without touching it.
                var info2 = new JsonPropertyInfoValues<global::System.Uri>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Uri",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("Uri", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                // The nullability flags set on this ignored entry have no read or write path to
                // act on, because the property is never serialized.
                properties[2] = JsonMetadataServices.CreatePropertyInfo<global::System.Uri>(options, info2);
                properties[2].IsGetNullable = false;
                properties[2].IsSetNullable = false;
                // UseSrvBootstrap is a bool, so no nullability flags apply to it. With a null
                // IgnoreCondition and options set to WhenWritingDefault, a false value is omitted
                // from the output. Reading JSON that lacks the key leaves the property as the
                // object's construction set it.
                var info3 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).UseSrvBootstrap,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).UseSrvBootstrap = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseSrvBootstrap",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("UseSrvBootstrap", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);
                // FinishedBootstrap is persisted next to UseSrvBootstrap under the same default
                // rules, so both flags survive a write and read round trip as separate JSON
                // booleans.
                var info4 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).FinishedBootstrap,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).FinishedBootstrap = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FinishedBootstrap",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("FinishedBootstrap", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[4] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);
                // PrincipalUri carries no IsGetNullable or IsSetNullable override, so a null value
                // is accepted in both directions even when RespectNullableAnnotations is on. This
                // differs from Host and DisplayName.
                var info5 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).PrincipalUri,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).PrincipalUri = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PrincipalUri",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("PrincipalUri", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
                // ScheduleInboxUri follows the same pattern as PrincipalUri: a plain string,
                // nullable on both sides, and subject to the options' default ignore rule.
                var info6 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).ScheduleInboxUri,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).ScheduleInboxUri = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ScheduleInboxUri",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("ScheduleInboxUri", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
                // ScheduleOutboxUri is the outbound counterpart to slot 6, with identical rules.
                // The two are separate JSON keys and neither depends on the other during
                // serialization.
                var info7 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).ScheduleOutboxUri,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).ScheduleOutboxUri = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ScheduleOutboxUri",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("ScheduleOutboxUri", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, info7);
                // DisplayName is a persisted string that, unlike the three URI strings before it,
                // is flagged non-nullable below.
                var info8 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DisplayName,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DisplayName = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DisplayName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DisplayName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
                // As with AccountName, this makes a null DisplayName an error on write, and a JSON
                // null an error on read, but only when the options respect nullable annotations.
                properties[8].IsGetNullable = false;
                properties[8].IsSetNullable = false;
                // CalendarUserAddressSet is a string array and is written as a JSON array of
                // strings, for example ["a","b"]. An empty array is written as [].
                var info9 = new JsonPropertyInfoValues<string[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).CalendarUserAddressSet,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).CalendarUserAddressSet = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CalendarUserAddressSet",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("CalendarUserAddressSet", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[9] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info9);
                // These flags govern only the array reference itself. They do not make the
                // individual string elements non-nullable, so an element of null is not rejected
                // by this metadata.
                properties[9].IsGetNullable = false;
                properties[9].IsSetNullable = false;
                // HomeSet is another string array with the same rules as slot 9: a non-null array
                // reference, elements unconstrained, and written as a JSON array.
                var info10 = new JsonPropertyInfoValues<string[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).HomeSet,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).HomeSet = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HomeSet",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("HomeSet", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[10] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info10);
                properties[10].IsGetNullable = false;
                properties[10].IsSetNullable = false;
                // DavOptionsMask uses JsonIgnoreCondition.Never, so it is always written even when
                // the options would skip default values. For example, under WhenWritingDefault a
                // zero value still appears in the output. With Converter null, the enum is written
                // however the options decide: as a number unless a string enum converter is
                // registered.
                var info11 = new JsonPropertyInfoValues<DavOptions>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DavOptionsMask,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DavOptionsMask = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DavOptionsMask",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DavOptionsMask", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[11] = JsonMetadataServices.CreatePropertyInfo<DavOptions>(options, info11);
                // DavOptions has the same enum type as DavOptionsMask but is stored under its own
                // JSON key with the same always-write rule. Both values are persisted
                // independently.
                var info12 = new JsonPropertyInfoValues<DavOptions>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DavOptions,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DavOptions = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DavOptions",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DavOptions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[12] = JsonMetadataServices.CreatePropertyInfo<DavOptions>(options, info12);
                // AllowOptions is another enum that is always written. This keeps its zero value
                // explicit in the JSON rather than letting it depend on the options' default
                // ignore rule.
                var info13 = new JsonPropertyInfoValues<AllowOptions>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).AllowOptions,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).AllowOptions = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AllowOptions",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("AllowOptions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[13] = JsonMetadataServices.CreatePropertyInfo<AllowOptions>(options, info13);
                // HackOptions follows the same always-write enum rule as the entries before it.
                // Its converter, like theirs, comes from the options.
                var info14 = new JsonPropertyInfoValues<HackOptions>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).HackOptions,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).HackOptions = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HackOptions",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("HackOptions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[14] = JsonMetadataServices.CreatePropertyInfo<HackOptions>(options, info14);
                // UnsupportedEventFields, of type Schedule.Event.UnsupportedFields, is always
                // written. Slots 15 to 17 form a group of always-written values of the event, task
                // and contact UnsupportedFields types.
                var info15 = new JsonPropertyInfoValues<Schedule.Event.UnsupportedFields>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).UnsupportedEventFields,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).UnsupportedEventFields = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UnsupportedEventFields",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("UnsupportedEventFields", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[15] = JsonMetadataServices.CreatePropertyInfo<Schedule.Event.UnsupportedFields>(options, info15);
                // UnsupportedTaskFields uses the task-side UnsupportedFields type under the same
                // always-write rule as slot 15.
                var info16 = new JsonPropertyInfoValues<Schedule.Task.UnsupportedFields>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).UnsupportedTaskFields,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).UnsupportedTaskFields = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UnsupportedTaskFields",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("UnsupportedTaskFields", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[16] = JsonMetadataServices.CreatePropertyInfo<Schedule.Task.UnsupportedFields>(options, info16);
                // UnsupportedContactFields completes the group with Contact.UnsupportedFields,
                // again always written regardless of the options' default ignore rule.
                var info17 = new JsonPropertyInfoValues<Contact.UnsupportedFields>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).UnsupportedContactFields,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).UnsupportedContactFields = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UnsupportedContactFields",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("UnsupportedContactFields", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[17] = JsonMetadataServices.CreatePropertyInfo<Contact.UnsupportedFields>(options, info17);
                // MaximumAllowedFields is a dictionary of dictionaries, so it becomes a JSON
                // object whose values are objects of integers. For example, {"x":{"y":3}} reads
                // back as an outer key "x" mapping to an inner key "y" with value 3.
                var info18 = new JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, int>>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).MaximumAllowedFields,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).MaximumAllowedFields = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MaximumAllowedFields",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("MaximumAllowedFields", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[18] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, int>>>(options, info18);
                // The non-nullable flags cover only the outer dictionary reference. Inner
                // dictionaries and their values are not constrained by this entry.
                properties[18].IsGetNullable = false;
                properties[18].IsSetNullable = false;
                // ReadOnly is a persisted bool that follows the options' default ignore rule, like
                // UseSrvBootstrap.
                var info19 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).ReadOnly,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).ReadOnly = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ReadOnly",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("ReadOnly", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[19] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info19);
                // BindingConfigurationUID is a nullable string and follows the default ignore
                // rule. A null value is written as JSON null unless the options skip nulls.
                var info20 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).BindingConfigurationUID,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).BindingConfigurationUID = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "BindingConfigurationUID",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("BindingConfigurationUID", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[20] = JsonMetadataServices.CreatePropertyInfo<string>(options, info20);
                // AccountCredentialsModel, of type CredentialsModelTypes, is always written
                // because of JsonIgnoreCondition.Never. Its default value therefore still appears
                // in the output when the options skip defaults.
                var info21 = new JsonPropertyInfoValues<CredentialsModelTypes>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).AccountCredentialsModel,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).AccountCredentialsModel = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountCredentialsModel",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("AccountCredentialsModel", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[21] = JsonMetadataServices.CreatePropertyInfo<CredentialsModelTypes>(options, info21);
                // Slots 22 to 30 pair a folder path string with a DefaultFolderPriority for
                // calendar (22, 23), tasks (24, 25), contacts (26, 27) and notes (28, 30). Each
                // path follows the default ignore rule, while each priority is always written.
                var info22 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultCalendarPath,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultCalendarPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultCalendarPath",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultCalendarPath", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[22] = JsonMetadataServices.CreatePropertyInfo<string>(options, info22);
                // DefaultCalendarPriority is always written, so a reloaded configuration sees an
                // explicit priority even when it equals the enum's default.
                var info23 = new JsonPropertyInfoValues<DefaultFolderPriority>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultCalendarPriority,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultCalendarPriority = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultCalendarPriority",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultCalendarPriority", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[23] = JsonMetadataServices.CreatePropertyInfo<DefaultFolderPriority>(options, info23);
                // DefaultTasksPath has the same rules as DefaultCalendarPath: a nullable string
                // with the options' default ignore rule.
                var info24 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultTasksPath,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultTasksPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultTasksPath",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultTasksPath", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[24] = JsonMetadataServices.CreatePropertyInfo<string>(options, info24);
                // DefaultTasksPriority is the always-written partner of DefaultTasksPath.
                var info25 = new JsonPropertyInfoValues<DefaultFolderPriority>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultTasksPriority,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultTasksPriority = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultTasksPriority",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultTasksPriority", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[25] = JsonMetadataServices.CreatePropertyInfo<DefaultFolderPriority>(options, info25);
                // DefaultContactsPath is the contacts path, again a nullable string with no
                // nullability override.
                var info26 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultContactsPath,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultContactsPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultContactsPath",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultContactsPath", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[26] = JsonMetadataServices.CreatePropertyInfo<string>(options, info26);
                // DefaultContactsPriority is always written, matching the other folder priorities.
                var info27 = new JsonPropertyInfoValues<DefaultFolderPriority>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultContactsPriority,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultContactsPriority = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultContactsPriority",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultContactsPriority", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[27] = JsonMetadataServices.CreatePropertyInfo<DefaultFolderPriority>(options, info27);
                // DefaultNotesPath is the notes path. Its priority partner sits at slot 30 rather
                // than directly after it, because UseClientScheduling occupies slot 29.
                var info28 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultNotesPath,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultNotesPath = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultNotesPath",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultNotesPath", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[28] = JsonMetadataServices.CreatePropertyInfo<string>(options, info28);
                // UseClientScheduling is a persisted bool that follows the default ignore rule.
                // Its position between the notes path and the notes priority has no effect on how
                // either of them is read.
                var info29 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).UseClientScheduling,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).UseClientScheduling = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseClientScheduling",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("UseClientScheduling", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[29] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info29);
                // DefaultNotesPriority is always written and completes the four path and priority
                // pairs.
                var info30 = new JsonPropertyInfoValues<DefaultFolderPriority>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).DefaultNotesPriority,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).DefaultNotesPriority = value,
                    IgnoreCondition = JsonIgnoreCondition.Never,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DefaultNotesPriority",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("DefaultNotesPriority", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[30] = JsonMetadataServices.CreatePropertyInfo<DefaultFolderPriority>(options, info30);
                // AccountConfigurations is excluded in both directions, with no delegates. This
                // collection of IAccountConfiguration is never written to or read from JSON.
                var info31 = new JsonPropertyInfoValues<Collections.IBindableList<IAccountConfiguration>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountConfigurations",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("AccountConfigurations", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[31] = JsonMetadataServices.CreatePropertyInfo<Collections.IBindableList<IAccountConfiguration>>(options, info31);
                // Only the read-side flag is set for this ignored entry. Since the property is
                // never serialized, the flag has nothing to act on.
                properties[31].IsGetNullable = false;
                // NotificationSettings is persisted through whatever converter the options supply
                // for NotificationSettingCollection, and it is flagged non-nullable in both
                // directions below.
                var info32 = new JsonPropertyInfoValues<NotificationSettingCollection>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).NotificationSettings,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).NotificationSettings = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "NotificationSettings",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("NotificationSettings", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[32] = JsonMetadataServices.CreatePropertyInfo<NotificationSettingCollection>(options, info32);
                properties[32].IsGetNullable = false;
                properties[32].IsSetNullable = false;
                // AccountType is marked virtual and is always ignored, so it never appears in the
                // JSON and is not restored from it.
                var info33 = new JsonPropertyInfoValues<AccountType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountType",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("AccountType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[33] = JsonMetadataServices.CreatePropertyInfo<AccountType>(options, info33);
                // ProtocolName is virtual and ignored like AccountType. Only its read-side
                // nullability flag is set, at slot 34.
                var info34 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ProtocolName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("ProtocolName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[34] = JsonMetadataServices.CreatePropertyInfo<string>(options, info34);
                properties[34].IsGetNullable = false;
                // OnlineMeetingProvider is ignored. Together with slot 36, this means that of the
                // online meeting entries only OnlineMeetingEnabled at slot 37 is persisted.
                var info35 = new JsonPropertyInfoValues<CalDavAccount.OnlineMeetingProviderType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "OnlineMeetingProvider",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("OnlineMeetingProvider", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[35] = JsonMetadataServices.CreatePropertyInfo<CalDavAccount.OnlineMeetingProviderType>(options, info35);
                // OnlineMeetingProperties is ignored and has no delegates, so its value is not
                // written or read.
                var info36 = new JsonPropertyInfoValues<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "OnlineMeetingProperties",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("OnlineMeetingProperties", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[36] = JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>(options, info36);
                // OnlineMeetingEnabled is the one persisted online meeting value, stored as a bool
                // under the default ignore rule.
                var info37 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(CalDavAccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((CalDavAccountConfiguration) obj).OnlineMeetingEnabled,
                    Setter = static (obj, value) => ((CalDavAccountConfiguration) obj).OnlineMeetingEnabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "OnlineMeetingEnabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(CalDavAccountConfiguration).GetProperty("OnlineMeetingEnabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[37] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info37);
                // From here on, the declaring type is AccountConfiguration. This entry repeats the
                // JSON name AccountName from slot 0 and uses the same getter, setter and
                // nullability. Any change to one of the two entries must be mirrored in the other
                // so that the name keeps a single rule.
                var info38 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).AccountName,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AccountName = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountName",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("AccountName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[38] = JsonMetadataServices.CreatePropertyInfo<string>(options, info38);
                properties[38].IsGetNullable = false;
                properties[38].IsSetNullable = false;
                // Credentials holds a CredentialsConfiguration. Its converter comes from the
                // options, and it is flagged non-nullable in both directions below.
                var info39 = new JsonPropertyInfoValues<CredentialsConfiguration>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Credentials,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Credentials = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Credentials",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Credentials", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[39] = JsonMetadataServices.CreatePropertyInfo<CredentialsConfiguration>(options, info39);
                properties[39].IsGetNullable = false;
                properties[39].IsSetNullable = false;
                // Enabled is a non-virtual bool that follows the default ignore rule. Under
                // WhenWritingDefault, a false value is omitted.
                var info40 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Enabled,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Enabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Enabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[40] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info40);
                // DisabledByRestriction is a virtual bool. Because it has a getter and setter
                // here, it is written and read like Enabled.
                var info41 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).DisabledByRestriction,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).DisabledByRestriction = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DisabledByRestriction",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("DisabledByRestriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[41] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info41);
                // Priority is an int with NumberHandling null, so the options decide whether
                // quoted numbers are accepted. For example, with AllowReadingFromString the text
                // "5" reads as 5, and without it that input fails.
                var info42 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Priority,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Priority = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Priority",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Priority", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[42] = JsonMetadataServices.CreatePropertyInfo<int>(options, info42);
                // EnableLog is a virtual bool that is persisted under the default ignore rule.
                var info43 = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = true,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).EnableLog,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).EnableLog = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "EnableLog",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("EnableLog", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[43] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info43);
                // ConfigurationUID is ignored and has no delegates, so it is not taken from the
                // JSON. The non-nullable flags set at slots 913 and 914 have no serialization path
                // to act on.
                var info44 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ConfigurationUID",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("ConfigurationUID", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[44] = JsonMetadataServices.CreatePropertyInfo<string>(options, info44);
                properties[44].IsGetNullable = false;
                properties[44].IsSetNullable = false;
                // CreationTime is a DateTime. With no custom converter, the options' converter
                // writes it as ISO 8601 text and expects that format back.
                var info45 = new JsonPropertyInfoValues<global::System.DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).CreationTime,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).CreationTime = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CreationTime",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("CreationTime", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[45] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, info45);
                // VersionString is persisted as a string, while Version at slot 47 is ignored.
                // Only this text form appears in the JSON.
                var info46 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).VersionString,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).VersionString = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "VersionString",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("VersionString", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[46] = JsonMetadataServices.CreatePropertyInfo<string>(options, info46);
                // Version, of type System.Version, is excluded in both directions. Only its
                // read-side nullability flag is set, at slot 47.
                var info47 = new JsonPropertyInfoValues<global::System.Version>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Version",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Version", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[47] = JsonMetadataServices.CreatePropertyInfo<global::System.Version>(options, info47);
                properties[47].IsGetNullable = false;
                // AvatarType is a nullable int. A null value is written as JSON null unless the
                // options' default ignore rule skips nulls, and JSON null reads back as null.
                var info48 = new JsonPropertyInfoValues<int?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).AvatarType,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AvatarType = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AvatarType",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("AvatarType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[48] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info48);
                // Avatar is a byte array, which the options' default converter writes as a Base64
                // string. For example, the bytes 1, 2, 3 become "AQID". No nullability override is
                // set, so a null avatar is allowed in both directions.
                var info49 = new JsonPropertyInfoValues<byte[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).Avatar,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).Avatar = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Avatar",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("Avatar", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[49] = JsonMetadataServices.CreatePropertyInfo<byte[]>(options, info49);
                // AccountGroup is a nullable string with no override, persisted under the default
                // ignore rule.
                var info50 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = static obj => ((AccountConfiguration)obj).AccountGroup,
                    Setter = static (obj, value) => ((AccountConfiguration)obj).AccountGroup = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AccountGroup",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("AccountGroup", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[50] = JsonMetadataServices.CreatePropertyInfo<string>(options, info50);
                // TransientData is a dictionary of string to object that is always ignored. None
                // of its entries are ever written to or restored from JSON.
                var info51 = new JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, object>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(AccountConfiguration),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "TransientData",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(AccountConfiguration).GetProperty("TransientData", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic),
                };

                properties[51] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.Dictionary<string, object>>(options, info51);
                // Only the read-side flag is set for this ignored entry. Since the property is not
                // serialized, it has no effect on reading or writing.
                properties[51].IsGetNullable = false;
                // The caller receives all 52 entries in slot order, own members first and
                // inherited members after. Entries with equal ordering are processed in this
                // sequence.
                return properties;
            }
        }
    }
}
