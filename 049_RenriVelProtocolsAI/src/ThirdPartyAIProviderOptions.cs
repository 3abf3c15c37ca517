// The settings of a third-party (OpenAI-compatible) AI provider, which the first commit names but does not
// declare: its base address, key and models, and the checks the settings pages run on them.
namespace RenriVel.Protocols.AI;

public sealed record ThirdPartyAIProviderOptions
{
    public ThirdPartyAIProviderOptions(Uri baseUri, string? apiKey, string primaryModel, IEnumerable<string>? assistantModels)
    {
        BaseUri = baseUri ?? throw new ArgumentNullException(nameof(baseUri));
        ApiKey = apiKey;
        PrimaryModel = string.IsNullOrWhiteSpace(primaryModel)
            ? throw new AIServiceConfigurationException("The primary model is missing.")
            : primaryModel.Trim();
        AssistantModels = NormalizeAssistantModels(assistantModels ?? []);
    }

    /// <summary>The provider's base address; it ends with a slash so relative paths stay under it.</summary>
    public Uri BaseUri { get; }

    public string? ApiKey { get; }

    public string PrimaryModel { get; }

    public IReadOnlyList<string> AssistantModels { get; }

    /// <summary>The chat completions endpoint under the base address.</summary>
    public Uri ChatCompletionsUri => new(BaseUri, "chat/completions");

    /// <summary>
    /// Accepts an absolute http or https address; the result ends with a slash. Anything else gives false.
    /// </summary>
    public static bool TryNormalizeBaseUri(string? value, out Uri? baseUri)
    {
        baseUri = null;
        if (string.IsNullOrWhiteSpace(value) || !Uri.TryCreate(value.Trim(), UriKind.Absolute, out var uri))
            return false;
        if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            return false;
        var builder = new UriBuilder(uri) { Query = string.Empty, Fragment = string.Empty };
        if (!builder.Path.EndsWith("/", StringComparison.Ordinal))
            builder.Path += "/";
        baseUri = builder.Uri;
        return true;
    }

    /// <summary>
    /// Trims the model names and drops blank ones and repeats (ordinal), keeping the first order. A name with a
    /// line break or comma is malformed.
    /// </summary>
    public static IReadOnlyList<string> NormalizeAssistantModels(IEnumerable<string> models)
    {
        var result = new List<string>();
        foreach (var model in models)
        {
            if (string.IsNullOrWhiteSpace(model))
                continue;
            var name = model.Trim();
            if (name.IndexOfAny(['\r', '\n', ',']) >= 0)
                throw new AIServiceConfigurationException("An assistant model name is malformed.");
            if (!result.Contains(name, StringComparer.Ordinal))
                result.Add(name);
        }
        return result;
    }

    /// <summary>Whether the address is Anthropic's API (api.anthropic.com or a subdomain).</summary>
    public static bool IsAnthropicHost(Uri endpoint)
    {
        if (endpoint is null || !endpoint.IsAbsoluteUri)
            return false;
        var host = endpoint.Host;
        return host.Equals("anthropic.com", StringComparison.OrdinalIgnoreCase)
            || host.EndsWith(".anthropic.com", StringComparison.OrdinalIgnoreCase);
    }
}
