namespace RenriVel.AI.Chat;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;

/// <summary>
/// The standard pseudotool of tool search (<c>load_tools</c> with a <c>tool_names</c> parameter):
/// a mailbox gives Anthropic hundreds of tools that together add up to tens of thousands of
/// tokens per request, so the client loads the ones of each domain on demand. The definition is
/// frozen at construction: its enum of loadable tool names must not change while the client is
/// in use.
/// </summary>
internal sealed class AIChatLoadToolsFunction : AIFunction
{
    public const string FunctionName = "load_tools";

    private const string ToolNamesParameter = "tool_names";

    /// <summary>
    /// The names of the deferred tools; each load is checked against it.
    /// </summary>
    private readonly HashSet<string> deferredToolNames;

    private readonly JsonElement jsonSchema;

    public AIChatLoadToolsFunction(IEnumerable<string> deferredToolNames)
    {
        // Ordinal comparison matches tool names exactly, with no culture or case folding.
        this.deferredToolNames = new HashSet<string>(deferredToolNames, StringComparer.Ordinal);
        var properties = new JsonObject
        {
            ["type"] = "object",
            ["properties"] = new JsonObject
            {
                [ToolNamesParameter] = new JsonObject
                {
                    ["type"] = "array",
                    ["description"] = "The names of the tools to load.",
                    ["items"] = new JsonObject
                    {
                        ["type"] = "string",
                        ["enum"] = new JsonArray([.. this.deferredToolNames.Order(StringComparer.Ordinal).Select(JsonNode (name) => name)]),
                    },
                },
            },
            ["required"] = new JsonArray(ToolNamesParameter),
        };

        // Built as a node tree, then parsed and cloned because the document is disposed at the end
        // of the constructor and the cloned root element outlives it.
        using var document = JsonDocument.Parse(properties.ToJsonString());

        this.jsonSchema = document.RootElement.Clone();
    }

    public override string Name => FunctionName;

    public override string Description => "Loads application tools so they can be called. The tools of the domains loaded on demand are not available until they are loaded: load the ones you need, as named by the domain's skill, before calling them. Several tools can be loaded at once. Loaded tools stay available; load a tool again when it is no longer available.";

    public override JsonElement JsonSchema => this.jsonSchema;

    protected override ValueTask<object?> InvokeCoreAsync(AIFunctionArguments arguments, CancellationToken cancellationToken)
    {
        // Duplicates are dropped so a name asked for twice yields a single reference.
        var requested = GetToolNames(arguments).Distinct(StringComparer.Ordinal).ToList();
        var found = requested.Where(this.deferredToolNames.Contains).ToList();
        var unknown = requested.Except(found, StringComparer.Ordinal).ToList();

        // Loads the names it knows and ignores the rest; only when none is known does it return an
        // error, listing every loadable name so the model can retry.
        if (found.Count == 0)
        {
            var reason = unknown.Count == 0
                ? "Error: no tool names were given."
                : $"Error: these tools cannot be loaded: {string.Join(", ", unknown)}. They are already available or do not exist.";

            return new ValueTask<object?>(reason + " Tools that can be loaded: " + string.Join(", ", this.deferredToolNames.Order(StringComparer.Ordinal)) + ".");
        }

        return new ValueTask<object?>(new AIChatLoadedTools(found));
    }

    private static IEnumerable<string> GetToolNames(AIFunctionArguments arguments)
    {
        if (!arguments.TryGetValue(ToolNamesParameter, out var value))
        {
            return [];
        }

        // The arguments arrive as JSON from the model or as CLR values from other callers; any
        // other shape counts as no names.
        return value switch
        {
            JsonElement json when json.ValueKind == JsonValueKind.Array => [
                .. json.EnumerateArray().Where(item => item.ValueKind == JsonValueKind.String).Select(item => item.GetString()!),
            ],
            JsonElement json when json.ValueKind == JsonValueKind.String => [json.GetString()!],
            string name => [name],
            IEnumerable<string> names => names,
            _ => [],
        };
    }
}
