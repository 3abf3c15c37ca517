// RenriVel.Protocols.AI.PromptCatalogProvider, which the AI service factory and JSON context name but the first
// commit does not hold: the provider of the prompt catalog that composes the third-party provider's prompts.
// The catalog is served by the AI service (its address is a setting); it is fetched once and kept, and it composes
// each action's prompt from its entry: the instructions, the limits and the answer format of the action's contract.
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.AI.Prompting;

namespace RenriVel.Protocols.AI;

/// <summary>Fetches the prompt catalog from the AI service and hands out the composer it makes.</summary>
public sealed class PromptCatalogProvider
{
    /// <summary>What the catalog service tells of its catalog.</summary>
    public sealed class PromptCatalogMetadata
    {
    }

    /// <summary>What the client asks of the catalog service.</summary>
    public sealed class PromptCatalogNegotiationRequest
    {
    }

    private readonly HttpClient httpClient;
    private readonly Func<Uri?> catalogAddress;
    private readonly SemaphoreSlim fetchLock = new(1, 1);
    private IPromptComposer? catalog;

    /// <param name="catalogAddress">Where the catalog is served; null when no service is set.</param>
    public PromptCatalogProvider(HttpClient httpClient, Func<Uri?> catalogAddress)
    {
        this.httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        this.catalogAddress = catalogAddress ?? throw new ArgumentNullException(nameof(catalogAddress));
    }

    /// <summary>The catalog's composer; fetched on first use, a failed fetch is tried again next time.</summary>
    /// <exception cref="InvalidOperationException">No catalog service is set, or it gave no catalog.</exception>
    public async Task<IPromptComposer> GetCatalogAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        if (catalog is { } cached)
            return cached;

        await fetchLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            if (catalog is null)
            {
                var address = catalogAddress() ?? throw new InvalidOperationException("The prompt catalog service is not available.");
                using var response = await httpClient.GetAsync(address, cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new InvalidOperationException($"The prompt catalog service answered {(int)response.StatusCode} {response.ReasonPhrase}.");
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                catalog = PromptCatalog.Parse(json);
            }

            return catalog;
        }
        finally
        {
            fetchLock.Release();
        }
    }

    /// <summary>
    /// The catalog: one entry per contract ("transform-text/v1", ...) with the instructions, the output
    /// token limit, whether the answer is streamed, the attempts, and the answer's JSON schema (named,
    /// strict or not), if any. The action's normalized input is the user input, as JSON.
    /// </summary>
    internal sealed class PromptCatalog : IPromptComposer
    {
        private readonly Dictionary<string, JsonElement> prompts;

        private PromptCatalog(Dictionary<string, JsonElement> prompts)
        {
            this.prompts = prompts;
        }

        /// <summary>{"version": "...", "prompts": {"contract/v1": {"instructions": "...", ...}, ...}}</summary>
        public static PromptCatalog Parse(string json)
        {
            using var document = JsonDocument.Parse(json);
            if (!document.RootElement.TryGetProperty("prompts", out var prompts) || prompts.ValueKind != JsonValueKind.Object)
                throw new InvalidOperationException("The prompt catalog holds no prompts.");
            return new PromptCatalog(prompts.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone(), StringComparer.Ordinal));
        }

        public PromptComposition Compose(PromptCompositionRequest request)
        {
            if (!prompts.TryGetValue(request.ContractId, out var prompt))
                throw new InvalidOperationException($"The prompt catalog has no prompt for '{request.ContractId}'.");

            JsonElement? schema = prompt.TryGetProperty("schema", out var s) && s.ValueKind == JsonValueKind.Object ? s : null;
            string[] required = schema is { } o && o.TryGetProperty("required", out var r) && r.ValueKind == JsonValueKind.Array
                ? r.EnumerateArray().Select(e => e.GetString() ?? string.Empty).ToArray()
                : Array.Empty<string>();

            return new PromptComposition
            {
                Instructions = prompt.GetProperty("instructions").GetString() ?? string.Empty,
                UserInput = request.Input.GetRawText(),
                MaxOutputTokens = prompt.TryGetProperty("maxOutputTokens", out var max) ? max.GetInt32() : 1000,
                Streaming = prompt.TryGetProperty("streaming", out var streaming) && streaming.GetBoolean(),
                Output = new PromptOutput(prompt.TryGetProperty("name", out var name) ? name.GetString() : null, schema,
                    !prompt.TryGetProperty("strict", out var strict) || strict.GetBoolean()),
                MaxAttempts = prompt.TryGetProperty("maxAttempts", out var attempts) ? attempts.GetInt32() : 1,
                // An answer in a schema must hold the schema's required properties.
                IsValidOutput = schema is null ? null : value => value.ValueKind == JsonValueKind.Object && required.All(p => value.TryGetProperty(p, out _)),
            };
        }
    }
}
