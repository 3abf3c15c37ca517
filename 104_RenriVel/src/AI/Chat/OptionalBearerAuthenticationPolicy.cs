using System.ClientModel.Primitives;

namespace RenriVel.AI.Chat;

/// <summary>
/// Sends the API key of a custom endpoint as a bearer token, and sends no Authorization header
/// at all when no key is set (local or open endpoints).
/// </summary>
internal sealed class OptionalBearerAuthenticationPolicy(string? apiKey) : AuthenticationPolicy
{
    public override void Process(PipelineMessage message, IReadOnlyList<PipelinePolicy> pipeline, int currentIndex)
    {
        Authorize(message);
        ProcessNext(message, pipeline, currentIndex);
    }

    public override async ValueTask ProcessAsync(PipelineMessage message, IReadOnlyList<PipelinePolicy> pipeline, int currentIndex)
    {
        Authorize(message);
        await ProcessNextAsync(message, pipeline, currentIndex).ConfigureAwait(false);
    }

    private void Authorize(PipelineMessage message)
    {
        if (!string.IsNullOrEmpty(apiKey))
            message.Request.Headers.Set("Authorization", $"Bearer {apiKey}");
    }
}
