namespace RenriVel.AI.Chat;

/// <summary>
/// A failure the chat service reported in a response that the transport itself took as a
/// success, with the status and retry hint it gave (see <see cref="AIChatServiceError"/>).
/// </summary>
internal sealed class AIChatServiceException : Exception
{
    public AIChatServiceException(string message, int? statusCode, string? retryAfter = null)
        : base(message)
    {
        StatusCode = statusCode;
        RetryAfter = retryAfter;
    }

    public int? StatusCode { get; }

    public string? RetryAfter { get; }
}
