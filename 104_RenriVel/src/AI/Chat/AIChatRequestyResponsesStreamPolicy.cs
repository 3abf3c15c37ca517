namespace RenriVel.AI.Chat;

/// <summary>
/// The Requesty gateway, which serves both the Responses and the Messages API.
/// </summary>
internal static class AIChatRequestyResponsesStreamPolicy
{
    /// <summary>
    /// Matches requesty.ai itself or any subdomain; the leading dot keeps a host such as
    /// "notrequesty.ai" from matching.
    /// </summary>
    public static bool IsRequesty(Uri endpoint) =>
        endpoint.IdnHost.Equals("requesty.ai", StringComparison.OrdinalIgnoreCase) ||
        endpoint.IdnHost.EndsWith(".requesty.ai", StringComparison.OrdinalIgnoreCase);
}
