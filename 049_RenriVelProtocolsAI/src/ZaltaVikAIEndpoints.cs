namespace RenriVel.Protocols.AI;

/// <summary>
/// Contains AI service endpoint constants.
/// </summary>
internal static class ZaltaVikAIEndpoints
{
    /// <summary>
    /// Keep the trailing slash so relative paths combine beneath api/ instead of replacing it.
    /// </summary>
    public const string ApiBaseAddress = "https://ai.service.example/api/";
}
