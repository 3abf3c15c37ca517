namespace RenriVel.Protocols.AI;

/// <summary>
/// Identifies the active AI service used for chat and assistant operations.
/// </summary>
public enum AIServiceKind
{
    /// <summary>
    /// The vendor-hosted AI service.
    /// </summary>
    ZaltaVik,

    /// <summary>
    /// A third-party OpenAI-compatible AI service.
    /// </summary>
    ThirdParty
}
