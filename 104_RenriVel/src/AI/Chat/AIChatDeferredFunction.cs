namespace RenriVel.AI.Chat;

using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;

/// <summary>
/// A tool whose definition Anthropic loads on demand instead of putting it in the request: the
/// <c>DeferLoading</c> property marks it for the client that supports tool search, and the other
/// providers never see the property.
/// </summary>
internal sealed class AIChatDeferredFunction : DelegatingAIFunction
{
    private readonly IReadOnlyDictionary<string, object?> additionalProperties;

    /// <summary>
    /// Suffixes the error a tool returns when it is called while withheld from the request: left
    /// without it, the model reads it as the function itself failing and re-calls it until the
    /// turn fails.
    /// </summary>
    public const string NotLoadedHint = "This tool was probably called without being loaded: load it with `load_tools` first, then call it with the parameters of its definition.";

    public AIChatDeferredFunction(AIFunction innerFunction)
        : base(innerFunction)
    {
        // Copies the inner function's properties so the flag is added without changing the wrapped
        // function's own dictionary.
        this.additionalProperties = new Dictionary<string, object?>(innerFunction.AdditionalProperties.ToDictionary(p => p.Key, p => p.Value))
        {
            ["DeferLoading"] = true,
        };
    }

    public override IReadOnlyDictionary<string, object?> AdditionalProperties => this.additionalProperties;

    /// <summary>
    /// Tells whether a function is deferred.
    /// </summary>
    public static bool IsDeferred(AIFunction function)
    {
        // Only a boxed true counts, so a flag holding the string "true" is not deferred.
        return function.AdditionalProperties.TryGetValue("DeferLoading", out var value) && value is true;
    }

    /// <summary>
    /// Runs the tool, but turns the "probably called without being loaded" mistake into an error
    /// that explains how to use it: without it, the model reads the runtime's missing-parameter
    /// error as the tool itself broken and re-calls it until the turn fails.
    /// </summary>
    protected override ValueTask<object?> InvokeCoreAsync(AIFunctionArguments arguments, CancellationToken cancellationToken)
    {
        // A model that never loaded the definition guesses the parameters, so missing required
        // arguments are the sign of that mistake.
        var missing = GetMissingRequiredArguments(JsonSchema, arguments);

        if (missing is not null && missing.Count > 0)
        {
            throw new AIFunctionException("Missing required arguments: " + string.Join(", ", missing) + ". " + NotLoadedHint);
        }

        return base.InvokeCoreAsync(arguments, cancellationToken);
    }

    /// <summary>
    /// Lists the required parameters the invocation left out: the <c>required</c> array is the
    /// contract the runtime reports, reproduced here to recognise its error before it arrives.
    /// </summary>
    internal static IReadOnlyList<string> GetMissingRequiredArguments(JsonElement schema, AIFunctionArguments arguments)
    {
        // A schema that is not an object, or has no required array, declares nothing required and
        // yields an empty list.
        if (schema.ValueKind != JsonValueKind.Object || !schema.TryGetProperty("required", out var required) || required.ValueKind != JsonValueKind.Array)
        {
            return [];
        }

        var names = new List<string>();

        // Non-string entries of the required array are skipped; the names are compared with the
        // argument keys as given.
        names.AddRange(
            from name in required.EnumerateArray()
            where name.ValueKind == JsonValueKind.String
            select name.GetString()!
                into name
            where !arguments.ContainsKey(name)
            select name);

        return [.. names];
    }
}
