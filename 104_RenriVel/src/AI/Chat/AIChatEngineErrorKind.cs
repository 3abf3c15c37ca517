namespace RenriVel.AI.Chat;

/// <summary>
/// Why the chat engine failed (see <see cref="AIChatEngineError"/>).
/// </summary>
internal enum AIChatEngineErrorKind
{
    Unexpected,
    ServiceError,
    Unauthorized,
    ProviderLimit,
    ModelUnavailable,
    ModelUnsupported,
    ContextLengthExceeded,
    RequestPayloadTooLarge,
    UnsupportedAttachmentFormat,
    EndpointUnresolvable,
    UntrustedCertificate,
}
