/*
 * Builds a System.ClientModel pipeline over a caller's HttpClient and adds extension methods for
 * one HTTP round trip. A caller creates the pipeline once, then per request calls
 * CreateRequestMessage, optionally SetJsonContent, then SendMessageAsync. Afterwards it checks
 * IsSuccessStatusCode and either reads the body with ReadJson or throws CreateStatusCodeException.
 * Whether a logger factory is given decides every logging switch at once.
 */
using System.ClientModel;
using System.ClientModel.Primitives;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Microsoft.Extensions.Logging;

namespace RenriVel.Protocols.AI
{
    // Request bodies are built from serialized bytes wrapped in BinaryData.
    // The retry policy allows no retries.
    internal static class AIServicePipeline
    {
        // Raised so that full request and response bodies reach the message log.
        private const int MessageContentSizeLimit = 16 * 1024 * 1024; // 16 MiB

        /// <summary>
        /// The transport's logging flag and every ClientLoggingOptions switch follow whether
        /// loggerFactory is null, so passing null turns all logging off together.
        /// </summary>
        public static ClientPipeline Create(HttpClient httpClient, ILoggerFactory loggerFactory)
        {
            return ClientPipeline.Create(new ClientPipelineOptions
            {
                Transport = new HttpClientPipelineTransport(httpClient, loggerFactory is not null, loggerFactory),
                RetryPolicy = new ClientRetryPolicy(0),
                ClientLoggingOptions = new ClientLoggingOptions
                {
                    LoggerFactory = loggerFactory,
                    EnableLogging = loggerFactory is not null,
                    EnableMessageLogging = loggerFactory is not null,
                    EnableMessageContentLogging = loggerFactory is not null,
                    MessageContentSizeLimit = MessageContentSizeLimit
                }
            });
        }

        /// <summary>
        /// The Authorization header is set only when the token has a non-whitespace character; a
        /// null, empty or blank token sends the request with no header. The buffer flag is stored
        /// on the message so SendMessageAsync can pass it back to Apply.
        /// </summary>
        public static PipelineMessage CreateRequestMessage(this ClientPipeline pipeline, string method, Uri uri, string bearerToken, bool bufferResponse = true)
        {
            PipelineMessage message = pipeline.CreateMessage();
            message.BufferResponse = bufferResponse;
            message.Request.Method = method;
            message.Request.Uri = uri;

            if (!string.IsNullOrWhiteSpace(bearerToken))
            {
                message.Request.Headers.Set("Authorization", "Bearer " + bearerToken);
            }

            return message;
        }

        public static void SetJsonContent<T>(this PipelineMessage message, T value, JsonTypeInfo<T> jsonTypeInfo)
        {
            message.Request.Headers.Set("Content-Type", "application/json");
            // The value is serialized straight to UTF-8 bytes through the given type info;
            // headers.Set replaces any Content-Type set earlier on this message.
            message.Request.Content = BinaryContent.Create(BinaryData.FromBytes(JsonSerializer.SerializeToUtf8Bytes(value, jsonTypeInfo)));
        }

        public static async Task SendMessageAsync(this ClientPipeline pipeline, PipelineMessage message, CancellationToken cancellationToken)
        {
            // The message's own BufferResponse is passed into the options so that Apply keeps the
            // choice made in CreateRequestMessage.
            message.Apply(new RequestOptions { CancellationToken = cancellationToken, BufferResponse = message.BufferResponse });

            try
            {
                // Only a ClientResultException wrapping an HttpRequestException is unwrapped, and
                // ExceptionDispatchInfo rethrows the inner one with its original stack trace; any
                // other exception passes through unchanged.
                await pipeline.SendAsync(message).ConfigureAwait(false);
            }
            catch (ClientResultException exception) when (exception.InnerException is HttpRequestException innerException)
            {
                // ClientModel.ClientResultException replaces the "response status code does not
                // indicate success" exception that callers expect to catch. Unwrap it.
                ExceptionDispatchInfo.Capture(innerException).Throw();
            }

            // Non-buffered responses with a non-success status code don't throw;
            // buffer their content here so it can be read.
            if (message.BufferResponse == false &&
                message.Response is PipelineResponse response &&
                response.IsSuccessStatusCode() == false)
            {
                // Successful non-buffered responses are left streaming; only error bodies are
                // loaded here so they can be read after the call.
                await response.BufferContentAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Both bounds are inclusive, so 204 counts as success while 199 and 304 do not.
        /// </summary>
        public static bool IsSuccessStatusCode(this PipelineResponse response)
            => response.Status >= 200 && response.Status <= 299;

        /// <summary>
        /// For a 404 with reason phrase "Not Found" the message reads "Response status code does
        /// not indicate success: 404 (Not Found).", with no inner exception.
        /// </summary>
        public static HttpRequestException CreateStatusCodeException(this PipelineResponse response)
            => new($"Response status code does not indicate success: {response.Status} ({response.ReasonPhrase}).", null);

        /// <summary>
        /// The whole content is read as one memory span; a JSON null body yields default.
        /// </summary>
        public static T? ReadJson<T>(this PipelineResponse response, JsonTypeInfo<T> jsonTypeInfo)
            => JsonSerializer.Deserialize(response.Content.ToMemory().Span, jsonTypeInfo);
    }
}
