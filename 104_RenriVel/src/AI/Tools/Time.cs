/*
 * Exposes three clock tools to the model as AI functions: the local time, the UTC time and the
 * weekday of a given date. Each method gets its own schema options, and all three share one
 * serializer built from the snake-case base options plus a DayOfWeek converter. The converter and
 * the schema transform use the same upper-case weekday names, so the names the model sees and the
 * values on the wire agree. The static fields must initialize before AIFunctions, which reads
 * them.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Tools;

[AIFunctionsType]
static class Time
{
    [AIFunction]
    [Description("Get the current local date and time. Each user prompt already states it; call this only when the time may have changed since the prompt (e.g. during a long task).")]
    static DateTime GetCurrentLocalDateAndTime()
    {
        // Kind is Local, so System.Text.Json writes the value with the machine's UTC offset.
        return DateTime.Now;
    }

    [AIFunction]
    [Description("Get the current UTC date and time.")]
    static DateTime GetCurrentUtcDateAndTime()
    {
        // Kind is Utc, so the serialized value ends in Z.
        return DateTime.UtcNow;
    }

    [AIFunction]
    [Description("Get the day of the week for a specific date and time.")]
    static DayOfWeek GetDayOfWeek(DateTime dateTime)
    {
        // Reads the weekday from the value as deserialized, with no time-zone conversion here; a
        // UTC input yields the UTC day.
        return dateTime.DayOfWeek;
    }

    /// <summary>
    /// Pass-through hooks: returning the node unchanged keeps the schema the library generated.
    /// </summary>
    static JsonNode TransformGetCurrentLocalDateAndTimeSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode TransformGetCurrentLocalDateAndTimeSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode TransformGetCurrentUtcDateAndTimeSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode TransformGetCurrentUtcDateAndTimeSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode TransformGetDayOfWeekSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // Replaces the enum schema's values with the upper-case names the converter writes. The
        // list must keep the spelling of the pairs in Configure, so Friday appears as FRIDAY in
        // both.
        if (context.TypeInfo.Type == typeof(DayOfWeek) || context.TypeInfo.Type == typeof(DayOfWeek?))
            return RenriVel.AI.Tools.CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [JsonValue.Create("SUNDAY"), JsonValue.Create("MONDAY"), JsonValue.Create("TUESDAY"), JsonValue.Create("WEDNESDAY"), JsonValue.Create("THURSDAY"), JsonValue.Create("FRIDAY"), JsonValue.Create("SATURDAY")]);

        // Collections whose element is DayOfWeek get the same name list through the collection
        // variant.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable && (context.TypeInfo.ElementType == typeof(DayOfWeek) || context.TypeInfo.ElementType == typeof(DayOfWeek?)))
            return RenriVel.AI.Tools.CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [JsonValue.Create("SUNDAY"), JsonValue.Create("MONDAY"), JsonValue.Create("TUESDAY"), JsonValue.Create("WEDNESDAY"), JsonValue.Create("THURSDAY"), JsonValue.Create("FRIDAY"), JsonValue.Create("SATURDAY")]);

        // Any other node, such as the DateTime parameter, stays as generated.
        return schema;
    }

    static JsonNode TransformGetDayOfWeekSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonSerializerOptions CreateGeneratedSerializerOptions()
    {
        // Copies the base options so inserting a converter leaves the shared instance unchanged.
        var options = new JsonSerializerOptions(RenriVel.AI.Tools.CustomParameterBinding.SnakeCaseSerializerOptions);
        GeneratedSnakeCaseEnumConverters.Configure(options);
        return options;
    }

    /// <summary>
    /// Picks a binding for each parameter of GetDayOfWeek.
    /// </summary>
    static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionGetDayOfWeekParameter(System.Reflection.ParameterInfo parameter)
    {
        // Matches the CLR name dateTime exactly and exposes it to the model as date_time, passing
        // the generated serializer options.
        if (parameter.Name == "dateTime")
            return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "date_time", GeneratedSerializerOptions);

        // Any other parameter falls back to the Inject-based binding.
        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// ConvertBooleanSchemas turns true/false schema nodes into their object forms during the
    /// after-creation pass.
    /// </summary>
    static readonly AIJsonSchemaCreateOptions GetCurrentLocalDateAndTimeSchemaCreateOptions = new() {
        TransformSchemaNode = TransformGetCurrentLocalDateAndTimeSchemaNode,
        TransformOptions = new() {
            ConvertBooleanSchemas = true,
            TransformSchemaNode = TransformGetCurrentLocalDateAndTimeSchemaNodeAfterCreation,
        },
    };

    static readonly AIJsonSchemaCreateOptions GetCurrentUtcDateAndTimeSchemaCreateOptions = new() {
        TransformSchemaNode = TransformGetCurrentUtcDateAndTimeSchemaNode,
        TransformOptions = new() {
            ConvertBooleanSchemas = true,
            TransformSchemaNode = TransformGetCurrentUtcDateAndTimeSchemaNodeAfterCreation,
        },
    };

    static readonly AIJsonSchemaCreateOptions GetDayOfWeekSchemaCreateOptions = new() {
        TransformSchemaNode = TransformGetDayOfWeekSchemaNode,
        TransformOptions = new() {
            ConvertBooleanSchemas = true,
            TransformSchemaNode = TransformGetDayOfWeekSchemaNodeAfterCreation,
        },
    };

    /// <summary>
    /// Must stay declared above AIFunctions. Static initializers run in text order, so an entry
    /// created before this field is set would receive null options.
    /// </summary>
    static readonly JsonSerializerOptions GeneratedSerializerOptions = CreateGeneratedSerializerOptions();

    /// <summary>
    /// The names given here are the tool names the model calls, and they match the method names.
    /// </summary>
    public static AIFunction[] AIFunctions { get; } = [
        AIFunctionFactory.Create(
            GetCurrentLocalDateAndTime,
            new AIFunctionFactoryOptions {
                Name = "GetCurrentLocalDateAndTime",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = GetCurrentLocalDateAndTimeSchemaCreateOptions,
                ConfigureParameterBinding = CustomParameterBinding.CustomDependencyInjectionBinding,
            }),
        AIFunctionFactory.Create(
            GetCurrentUtcDateAndTime,
            new AIFunctionFactoryOptions {
                Name = "GetCurrentUtcDateAndTime",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = GetCurrentUtcDateAndTimeSchemaCreateOptions,
                ConfigureParameterBinding = CustomParameterBinding.CustomDependencyInjectionBinding,
            }),
        AIFunctionFactory.Create(
            GetDayOfWeek,
            new AIFunctionFactoryOptions {
                Name = "GetDayOfWeek",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = GetDayOfWeekSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionGetDayOfWeekParameter,
            }),
    ];

    /// <summary>
    /// Empty: no function in this class is marked ApprovalRequired.
    /// </summary>
    public static AIFunction[] AIFunctionsApprovalDescriptions { get; } = [];

    internal static class GeneratedSnakeCaseEnumConverters
    {
        internal static void Configure(JsonSerializerOptions options)
        {
            // Inserted at index 0 so it is chosen before any converter copied from the base
            // options, since the first matching converter wins. It pairs each weekday with the
            // upper-case name used in the schema, so DayOfWeek.Monday becomes MONDAY.
            options.Converters.Insert(0, new SnakeCaseEnumConverter<DayOfWeek>([
                (DayOfWeek.Sunday, "SUNDAY"), (DayOfWeek.Monday, "MONDAY"), (DayOfWeek.Tuesday, "TUESDAY"), (DayOfWeek.Wednesday, "WEDNESDAY"), (DayOfWeek.Thursday, "THURSDAY"), (DayOfWeek.Friday, "FRIDAY"), (DayOfWeek.Saturday, "SATURDAY")]));
        }
    }
}
