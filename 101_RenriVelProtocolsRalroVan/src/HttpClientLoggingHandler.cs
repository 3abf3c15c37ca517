// RenriVel.Protocols.Common.HttpClientHandlers.HttpClientLoggingHandler, which the RalroVan protocol log builds
// on but the first commit does not hold: a message handler that writes each request and response (line,
// headers, content) to the protocol log, hiding sensitive header values unless authentication logging is on.
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Common.HttpClientHandlers
{
    public class HttpClientLoggingHandler : DelegatingHandler
    {
        protected readonly TextWriter logWriter;
        /// <summary>When set, authentication headers are logged as they are.</summary>
        protected readonly bool authLog;
        /// <summary>Header names (lower case) whose values are hidden in the log.</summary>
        protected HashSet<string> sensitiveHeaders = new HashSet<string> { "authorization", "cookie", "set-cookie" };

        public HttpClientLoggingHandler(HttpMessageHandler innerHandler, TextWriter logWriter, bool authLog) : base(innerHandler)
        {
            this.logWriter = logWriter;
            this.authLog = authLog;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            LogRequest(request);
            if (request.Content != null)
                LogRequestContent(await request.Content.ReadAsStringAsync().ConfigureAwait(false), cancellationToken);

            HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

            LogResponse(response);
            await LogResponseContent(response, cancellationToken).ConfigureAwait(false);
            return response;
        }

        /// <summary>Writes the request line and headers.</summary>
        public virtual void LogRequest(HttpRequestMessage request)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Method: ").Append(request.Method);
            stringBuilder.Append(", RequestUri: '").Append(request.RequestUri?.ToString() ?? "<null>");
            stringBuilder.Append("', Version: ").Append(request.Version);
            stringBuilder.AppendLine(", Headers:");
            HeadersToString(stringBuilder, request.Headers, request.Content?.Headers);
            logWriter.WriteLine(stringBuilder.ToString());
        }

        /// <summary>Writes the status line and headers.</summary>
        public virtual void LogResponse(HttpResponseMessage response)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("StatusCode: ").Append((int)response.StatusCode);
            stringBuilder.Append(", ReasonPhrase: '").Append(response.ReasonPhrase ?? "<null>");
            stringBuilder.Append("', Version: ").Append(response.Version);
            stringBuilder.AppendLine(", Headers:");
            HeadersToString(stringBuilder, response.Headers, response.Content?.Headers);
            logWriter.WriteLine(stringBuilder.ToString());
        }

        /// <summary>Writes the request body as it is.</summary>
        public virtual void LogRequestContent(string requestContent, CancellationToken cancellationToken)
        {
            logWriter.WriteLine(requestContent);
        }

        /// <summary>Writes the response body as it is (after buffering it, so the caller can still read it).</summary>
        public virtual async Task LogResponseContent(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            if (response.Content == null)
                return;
            logWriter.WriteLine(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        /// <summary>The value written for a header: sensitive ones are hidden unless authLog is set.</summary>
        protected virtual string GetHeaderValue(string headerName, string headerValue)
        {
            return !authLog && sensitiveHeaders.Contains(headerName.ToLowerInvariant())
                ? "<Parameter removed for privacy reasons.>"
                : headerValue;
        }

        /// <summary>Appends "{ name: value }" for each header of the message and of its content.</summary>
        protected void HeadersToString(StringBuilder stringBuilder, HttpHeaders headers, HttpHeaders? contentHeaders)
        {
            stringBuilder.AppendLine("{");
            AppendHeaders(stringBuilder, headers);
            if (contentHeaders != null)
                AppendHeaders(stringBuilder, contentHeaders);
            stringBuilder.Append('}');
        }

        private void AppendHeaders(StringBuilder stringBuilder, HttpHeaders headers)
        {
            foreach (var header in headers)
            {
                foreach (string value in header.Value)
                {
                    stringBuilder.Append("  ").Append(header.Key).Append(": ").AppendLine(GetHeaderValue(header.Key, value));
                }
            }
        }
    }
}
