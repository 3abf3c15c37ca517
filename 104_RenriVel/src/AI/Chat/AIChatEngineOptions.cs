/*
 * Holds the settings for a chat engine as an immutable record. Endpoint, authentication policy,
 * logger factory and context source are required in the object initializer. The constructor fills
 * defaults for the other members, and init-only setters can override them.
 */
using System.ClientModel.Primitives;
using Microsoft.Extensions.AI;
using RenriVel.Accounts;
using Microsoft.Extensions.Logging;

namespace RenriVel.AI.Chat;

internal sealed record AIChatEngineOptions
{
    public AIChatEngineOptions()
    {
        Profile = AIProviderProfile.OpenAIResponses;
        FilterConfigurationLogs = true;
        // Defaults to an empty list rather than null.
        AdditionalTools = Array.Empty<AIFunction>();
        // Infinite by default, so no network timeout applies unless one is set.
        NetworkTimeout = Timeout.InfiniteTimeSpan;
        CleanupTimeout = TimeSpan.FromMinutes(1);
        AllowWebSearch = true;
        // Uses the system clock by default; another TimeProvider can be given in its place.
        TimeProvider = TimeProvider.System;
    }

    public required Uri Endpoint { get; init; }

    public required AuthenticationPolicy AuthenticationPolicy { get; init; }

    public string? ApiKey { get; init; }

    public AIProviderProfile Profile { get; init; }

    public AIProviderProfileStore? ProfileStore { get; init; }

    public bool IsCustomEndpoint { get; init; }

    public bool FilterConfigurationLogs { get; init; }

    public required ILoggerFactory LoggerFactory { get; init; }

    public required IAIChatContextSource ContextSource { get; init; }

    public IReadOnlyList<AIFunction> AdditionalTools { get; init; }

    public HttpClient? HttpClient { get; init; }

    public TimeSpan NetworkTimeout { get; init; }

    public TimeSpan CleanupTimeout { get; init; }

    public int? MaxTransientRetries { get; init; }

    public bool AttachmentPassThrough { get; init; }

    public bool AllowWebSearch { get; init; }

    public TimeProvider TimeProvider { get; init; }

    public ToolResultSchemaFormat ToolResultSchemaFormat { get; init; }

    public Func<CertificateValidationInfo, CancellationToken, Task<bool>>? ApproveCertificateAsync { get; init; }

    public Func<PipelineResponse, CancellationToken, Task>? ServiceErrorResponseHandler { get; init; }
}
