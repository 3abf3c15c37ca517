/*
 * Turns an exception from a chat provider call into one error record holding the HTTP status, any
 * Retry-After value, the raw response if there is one, and a single failure kind: untrusted
 * certificate, name resolution or other network failure. FromException recognises a fixed set of
 * exception types and returns null for everything else. ReadBodyAsync buffers the raw response
 * body once and caches it, and BufferedBody exposes that cached value without reading. Static
 * helpers then inspect body or message text to get a short provider message, an attachment
 * rejection kind, or quota and unsupported-format wording.
 */
using System;
using System.ClientModel;
using System.ClientModel.Primitives;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.UI.Controls.RightSpine;
using Anthropic.Exceptions;
using SocketException = System.Net.Sockets.SocketException;

namespace RenriVel.AI.Chat;

internal sealed class AIChatServiceError
{
    /// <summary>
    /// Character cap applied by GetProviderMessage before it appends an ellipsis.
    /// </summary>
    private const int MaxProviderMessageLength = 500;

    private string? body;
    /// <summary>
    /// False only while a raw response exists whose body has not been buffered yet; ReadBodyAsync
    /// sets it exactly once.
    /// </summary>
    private bool bodyRead;

    private AIChatServiceError(Exception exception, int? status, string? retryAfter, PipelineResponse? pipelineResponse, string? body, Exception? networkFailure)
    {
        Exception = exception;
        Status = status;
        RetryAfter = retryAfter;
        PipelineResponse = pipelineResponse;
        this.body = body;
        // With no pipeline response the body passed in, even null, is final, so there is nothing
        // left to read.
        bodyRead = pipelineResponse is null;
        UntrustedCertificate = FindUntrustedCertificate(exception);
        IsNameResolutionFailure = networkFailure is HttpRequestException { InnerException: System.Net.WebException { Status: System.Net.WebExceptionStatus.NameResolutionFailure } };
        // The flags never overlap: a certificate problem suppresses both others, and a
        // name-resolution failure suppresses the generic network flag.
        IsNetworkFailure = networkFailure is not null && !IsNameResolutionFailure && UntrustedCertificate is null;
    }

    public Exception Exception { get; }
    public int? Status { get; }
    public string? RetryAfter { get; }
    public PipelineResponse? PipelineResponse { get; }
    public bool IsNameResolutionFailure { get; }
    public bool IsNetworkFailure { get; }
    public CertificateValidationInfo? UntrustedCertificate { get; }

    public static AIChatServiceError? FromException(Exception exception)
    {
        if (exception is ClientResultException clientResultException)
        {
            var pipelineResponse = clientResultException.GetRawResponse();
            string? retryAfter = null;
            // When the header is absent or there is no response, retryAfter stays null.
            pipelineResponse?.Headers.TryGetValue("Retry-After", out retryAfter);
            return new AIChatServiceError(
                exception,
                pipelineResponse?.Status,
                retryAfter,
                pipelineResponse,
                body: null,
                networkFailure: pipelineResponse is null
                    ? GetNetworkFailure(clientResultException.InnerException)
                    : null
            );
        }

        if (exception is AnthropicApiException anthropicApiException)
        {
            // The Anthropic package's exception carries no response headers, so no retry-after
            // hint is available from it.
            string? retryAfter = null;
            return new AIChatServiceError(
                exception,
                (int)anthropicApiException.StatusCode,
                retryAfter,
                pipelineResponse: null,
                anthropicApiException.ResponseBody,
                networkFailure: null
            );
        }

        if (exception is AnthropicSseException)
        {
            // Stream errors carry no status, so the exception message is kept as the body and
            // BufferedBody returns it at once.
            return new AIChatServiceError(exception, status: null, retryAfter: null, pipelineResponse: null, body: exception.Message, networkFailure: null);
        }

        if (exception is AnthropicIOException)
        {
            // If the inner exception is not a recognised network type, the exception itself is
            // used, so an IO error is flagged as a network failure unless a certificate problem or
            // name-resolution failure takes precedence.
            return new AIChatServiceError(exception, status: null, retryAfter: null, pipelineResponse: null, body: null, networkFailure: GetNetworkFailure(exception.InnerException) ?? exception);
        }

        if (exception is AIChatServiceException chatException)
        {
            return new AIChatServiceError(
                exception,
                chatException.StatusCode,
                chatException.RetryAfter,
                pipelineResponse: null,
                body: null,
                networkFailure: null
            );
        }

        if (exception is HttpRequestException httpRequestException)
        {
            return new AIChatServiceError(
                exception,
                status: null,
                retryAfter: null,
                pipelineResponse: null,
                body: null,
                networkFailure: httpRequestException
            );
        }

        // Unrecognised exception types give null, and callers must handle that.
        return null;
    }

    public async Task<string?> ReadBodyAsync(TimeSpan timeout)
    {
        // The read happens at most once; later calls return the cached result, including a null
        // one.
        if (!bodyRead && PipelineResponse is { } pipelineResponse)
        {
            try
            {
                // The timeout bounds buffering; when it expires, the cancellation surfaces as an
                // exception that the catch below absorbs.
                using var timeoutSource = new CancellationTokenSource(timeout);
                await pipelineResponse.BufferContentAsync(timeoutSource.Token);
                body = pipelineResponse.Content.ToString();
            }
            catch
            {
                // Any failure, including a timeout, leaves the body null and still marks it read,
                // so a later call does not retry.
                body = null;
            }

            bodyRead = true;
        }

        return body;
    }

    /// <summary>
    /// Never triggers a read: null until ReadBodyAsync has run, except when there was no raw
    /// response to begin with.
    /// </summary>
    public string? BufferedBody => bodyRead ? body : null;

    public static bool IsAccountQuotaLimit(string? errorText)
    {
        // Case-insensitive substring test; for example, "Your credit balance is too low" returns
        // true, and null returns false.
        return errorText is not null &&
            (errorText.Contains("quota", StringComparison.OrdinalIgnoreCase) ||
             errorText.Contains("credit", StringComparison.OrdinalIgnoreCase) ||
             errorText.Contains("billing", StringComparison.OrdinalIgnoreCase) ||
             errorText.Contains("usage limit", StringComparison.OrdinalIgnoreCase) ||
             errorText.Contains("insufficient funds", StringComparison.OrdinalIgnoreCase));
    }

    public static string? GetProviderMessage(string? responseBody)
    {
        if (string.IsNullOrWhiteSpace(responseBody))
        {
            return null;
        }

        try
        {
            // Valid JSON that is not an object, such as an array or a bare string, yields null.
            if (JsonNode.Parse(responseBody) is not JsonObject root)
            {
                return null;
            }

            static string? GetString(JsonNode? node)
                => node is JsonValue value && value.GetValueKind() == JsonValueKind.String && value.GetValue<string>() is { Length: > 0 } text ? text : null;

            var error = root["error"];
            // Lookup order is error.message when error is an object (or error itself when it is a
            // string), then top-level message, then detail; for example, {"error":"bad key"} gives
            // "bad key".
            var message = GetString(error is JsonObject ? error["message"] : error) ?? GetString(root["message"]) ?? GetString(root["detail"]);
            if (message is null)
            {
                return null;
            }

            // The detail at error.metadata.raw is appended when the message doesn't already contain it.
            if (error is JsonObject && GetString(error["metadata"]?["raw"]) is { } rawDetail && !message.Contains(rawDetail, StringComparison.Ordinal))
            {
                // For example, message "Provider returned error" with raw "rate limited" becomes
                // "Provider returned error (rate limited)".
                message += " (" + rawDetail + ")";
            }

            message = message.ReplaceLineEndings(" ").Trim();
            // For example, a 600-character message becomes its first 500 characters plus "…", 501
            // characters in all.
            return message.Length > MaxProviderMessageLength ? message[..MaxProviderMessageLength] + "…" : message;
        }
        catch (JsonException)
        {
            // Malformed JSON gives null instead of throwing.
            return null;
        }
    }

    public static AIChatAttachmentRejection GetAttachmentRejection(int? status, string? responseBody)
    {
        if (status is 413)
        {
            // A 413 status means too large whatever the body says.
            return AIChatAttachmentRejection.TooLarge;
        }

        if (status is not (400 or 422) || responseBody is null)
        {
            return AIChatAttachmentRejection.None;
        }

        // The first matching phrase in list order wins, so size phrases are checked before type
        // and readability ones. With no match, FirstOrDefault returns the default tuple, whose
        // Rejection is the enum's zero value.
        return AttachmentRejectionPhrases.FirstOrDefault(item => responseBody.Contains(item.Phrase, StringComparison.OrdinalIgnoreCase)).Rejection;
    }

    /// <summary>
    /// Phrases are matched case-insensitively, top to bottom, by GetAttachmentRejection.
    /// </summary>
    public static IReadOnlyList<(AIChatAttachmentRejection Rejection, string Phrase)> AttachmentRejectionPhrases { get; } =
    [
        (AIChatAttachmentRejection.TooLarge, "image exceeds"),
        (AIChatAttachmentRejection.TooLarge, "image too large"),
        (AIChatAttachmentRejection.TooLarge, "image dimensions"),
        (AIChatAttachmentRejection.TooLarge, "pdf pages"),
        (AIChatAttachmentRejection.UnsupportedType, "mime type"),
        (AIChatAttachmentRejection.UnsupportedType, "media_type"),
        (AIChatAttachmentRejection.UnsupportedType, "media type"),
        (AIChatAttachmentRejection.Unreadable, "invalid_file"),
        (AIChatAttachmentRejection.Unreadable, "badly formatted or corrupted"),
        (AIChatAttachmentRejection.Unreadable, "valid image"),
        (AIChatAttachmentRejection.Unreadable, "process image"),
        (AIChatAttachmentRejection.Unreadable, "file_data"),
        (AIChatAttachmentRejection.Unreadable, "document.source"),
        (AIChatAttachmentRejection.Unreadable, "image.source"),
    ];

    public static bool IsUnsupportedAttachmentFormat(string? responseBody, string? exceptionMessage)
    {
        // Null parts concatenate as empty strings, and the two phrases may come one from the body
        // and one from the message.
        var text = responseBody + "\n" + exceptionMessage;
        return text.Contains("unsupported MIME type", StringComparison.OrdinalIgnoreCase) &&
            text.Contains("file_data", StringComparison.OrdinalIgnoreCase);
    }

    private static Exception? GetNetworkFailure(Exception? exception)
    {
        // Only these three types count as transport failures; anything else gives null.
        return exception is HttpRequestException or IOException or SocketException ? exception : null;
    }

    private static CertificateValidationInfo? FindUntrustedCertificate(Exception? exception)
    {
        // Walks from the outer exception down its inner-exception chain and returns the first
        // untrusted-certificate match.
        for (; exception is not null; exception = exception.InnerException)
        {
            if (exception is UntrustedCertificateException untrustedCertificateException)
            {
                return untrustedCertificateException.ValidationInfo;
            }
        }

        return null;
    }
}
