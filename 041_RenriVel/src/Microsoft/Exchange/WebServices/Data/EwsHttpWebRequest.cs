namespace Microsoft.Exchange.WebServices.Data
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;
    using System.Threading;
    using RenriVel.Accounts;
    using RenriVel.Protocols.Exchange;
    using System.Net.Sockets;
    using System.Diagnostics.CodeAnalysis;
    using RenriVel.Commands;

    /// <summary>
    /// A wrapper on top of the HttpWebRequest class which has API-compatible behavior 
    /// with EWS managed API. Also serves as the bridge to unify sync http request vs
    /// async http request.
    /// </summary>
    /// <seealso cref="IEwsHttpWebRequest" />
    internal class EwsHttpWebRequest : IEwsHttpWebRequest
    {
        /// <summary>
        /// Headers in this list are added to the request content's headers, because HttpClient does
        /// not accept them among the request headers. Names match without regard to case.
        /// </summary>
        private static readonly string[] s_wellKnownContentHeaders = new string[]
        {
            "Content-Disposition",
            "Content-Encoding",
            "Content-Language",
            "Content-Length",
            "Content-Location",
            "Content-MD5",
            "Content-Range",
            "Content-Type",
            "Expires",
            "Last-Modified",
        };

        private readonly HttpClient httpClient;
        private readonly CancellationToken cancellationToken;

        private readonly WebHeaderCollection webHeaderCollection = new WebHeaderCollection();

        /// <summary>
        /// Must be specified if this request needs to upload the data.
        /// </summary>
        private EwsHttpWebRequestStream requestStream;

        /// <summary>
        /// Initializes a new instance of the <see cref="EwsHttpWebRequest"/> class.
        /// </summary>
        /// <param name="uri">The URI of the requested resource.</param>
        internal EwsHttpWebRequest(HttpClient httpClient, Uri uri, CancellationToken cancellationToken)
        {
            this.Method = "GET";
            this.RequestUri = uri;

            // The http client was created by EwsHttpWebRequestFactory, whose lifespan will be same as the web request.
            this.httpClient = httpClient;
            this.cancellationToken = cancellationToken;
        }

        /// <inheritdoc />
        public void Abort()
        {
            // This cancels every pending send on the client, and the factory gives the same client
            // to all of its requests, so their sends are cancelled too.
            this.httpClient.CancelPendingRequests();
        }

        /// <inheritdoc />
        public System.IO.Stream GetRequestStream()
        {
            // Each call replaces the earlier stream, so only data written to the most recent
            // stream is sent.
            this.requestStream = new EwsHttpWebRequestStream();
            return this.requestStream;
        }

        /// <inheritdoc />
        public IAsyncResult BeginGetRequestStream(AsyncCallback callback, object state)
        {
            // Creating the stream never waits, so an already completed task is wrapped.
            return TaskToApm.Begin(Task.FromResult<Stream>(this.GetRequestStream()), callback, state);
        }

        /// <inheritdoc />
        public Stream EndGetRequestStream(IAsyncResult asyncResult)
        {
            return TaskToApm.End<System.IO.Stream>(asyncResult);
        }

        /// <inheritdoc />
        public IEwsHttpWebResponse GetResponse(HttpCompletionOption httpCompletion = HttpCompletionOption.ResponseContentRead)
        {
            // Blocks the caller until the send finishes, using the token chosen when the request
            // was created.
            return this.GetResponseAsync(httpCompletion, this.cancellationToken).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns a response from an Internet resource.
        /// </summary>
        /// <param name="httpCompletionOption">Indicates the operation should complete (return from asynchronous methods) as soon as a response is available, and read the entire response content including all headers and the content.</param>
        /// <returns>
        /// A reponse for the net request.
        /// </returns>
        /// <exception cref="WebException">
        /// Thrown when there is network connectivity status error code other than success.
        /// </exception>
        /// <exception cref="UntrustedCertificateException">
        /// Thrown when the certificate fails to pass validation check.
        /// </exception>
        public async Task<IEwsHttpWebResponse> GetResponseAsync(HttpCompletionOption httpCompletionOption, CancellationToken token)
        {
            var httpRequestMessage = new HttpRequestMessage(
                new HttpMethod(this.Method),
                this.RequestUri);

            // HttpClient always have to POST or GET request to contain a body. Use empty content for other methods.
            if (requestStream != null)
            {
                // After the caller's writes the position is at the end. Without rewinding,
                // StreamContent would send from there and the body would be empty.
                requestStream.Position = 0;
                httpRequestMessage.Content = new StreamContent(requestStream);
            }
            else
            {
                // Content is always set, even when there is no body, so the content headers below
                // always have somewhere to go.
                httpRequestMessage.Content = new ByteArrayContent(Array.Empty<byte>());
            }

            if (!string.IsNullOrEmpty(this.ContentType))
            {
                // Clearing first makes the caller's value replace any default instead of being
                // added beside it. Adding without validation keeps the caller's string exactly as
                // given.
                httpRequestMessage.Content.Headers.ContentType = null;
                httpRequestMessage.Content.Headers.TryAddWithoutValidation("Content-Type", this.ContentType);
            }

            if (!string.IsNullOrEmpty(this.UserAgent))
            {
                // ParseAdd throws FormatException when the value does not parse.
                httpRequestMessage.Headers.UserAgent.Clear();
                httpRequestMessage.Headers.UserAgent.ParseAdd(this.UserAgent);
            }

            if (!string.IsNullOrEmpty(this.Accept))
            {
                httpRequestMessage.Headers.Accept.Clear();
                httpRequestMessage.Headers.Accept.ParseAdd(this.Accept);
            }

            foreach (var key in this.webHeaderCollection)
            {
                if (IsWellKnownContentHeader((string)key))
                {
                    httpRequestMessage.Content.Headers.TryAddWithoutValidation((string)key, this.webHeaderCollection[(string)key]);
                }
                else
                {
                    httpRequestMessage.Headers.TryAddWithoutValidation((string)key, this.webHeaderCollection[(string)key]);
                }
            }

            try
            {
                var response = await this.httpClient.SendAsync(httpRequestMessage, httpCompletionOption, token);
                // A non-success status is thrown with its response attached. No catch below
                // handles it, so it reaches the library unchanged and the library can read the
                // error body.
                if (!response.IsSuccessStatusCode)
                {
                    throw new EwsHttpWebException(response);
                }

                // The token is passed on so reading the response body can also be cancelled.
                return new EwsHttpWebResponse(response, token);
            }
            catch (UntrustedCertificateException ex)
            {
                throw new WebException(ex.Message, ex, WebExceptionStatus.TrustFailure, null);
            }
            catch (HttpRequestException ex)
            {
                // Maps the inner cause: a socket error becomes ConnectFailure, an I/O error
                // ConnectionClosed, a cancelled task RequestCanceled, and anything else
                // UnknownError. These WebExceptions carry no response, so CreateExceptionResponse
                // rejects them.
                var status = WebExceptionStatus.UnknownError;
                if (ex.InnerException is SocketException)
                {
                    status = WebExceptionStatus.ConnectFailure;
                }
                else if (ex.InnerException is IOException)
                {
                    status = WebExceptionStatus.ConnectionClosed;
                }
                else if (ex.InnerException is TaskCanceledException)
                {
                    status = WebExceptionStatus.RequestCanceled;
                }

                throw new WebException(ex.Message, ex, status, null);
            }
            catch (OperationCanceledException ex)
            {
                throw new WebException(ex.Message, ex, WebExceptionStatus.RequestCanceled, null);
            }
            catch (TimeoutException ex)
            {
                // An inner OperationCanceledException is reported as Timeout. Any other inner
                // exception is reported as ReceiveFailure.
                var status = ex.InnerException is OperationCanceledException ?
                    WebExceptionStatus.Timeout :
                    WebExceptionStatus.ReceiveFailure;
                throw new WebException(ex.Message, ex, status, null);
            }
        }

        private bool IsWellKnownContentHeader(string header)
        {
            foreach (var wellKnownContentHeader in EwsHttpWebRequest.s_wellKnownContentHeaders)
            {
                if (string.Equals(header, wellKnownContentHeader, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc />
        public IAsyncResult BeginGetResponse(AsyncCallback callback, object state)
        {
            return TaskToApm.Begin(this.GetResponseAsync(HttpCompletionOption.ResponseContentRead, this.cancellationToken), callback, state);
        }

        /// <inheritdoc />
        public IEwsHttpWebResponse EndGetResponse(IAsyncResult asyncResult)
        {
            return TaskToApm.End<IEwsHttpWebResponse>(asyncResult);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // This disposes the client the factory shares with all its requests, so later sends
            // through that factory throw ObjectDisposedException.
            this.httpClient.Dispose();
        }

        /// <inheritdoc />
        [SuppressMessage(
            "Globalization",
            "CA1304:Specify CultureInfo",
            Justification = "This is a port from HttpWebRequest.Accept, which does not specify culture, and the behavior should be kept.")]
        public string Accept { get; set; }

        /// <inheritdoc />
        bool IEwsHttpWebRequest.AllowAutoRedirect
        {
            // Mask the property to keep the same behavior in the past, which is a constant 'true'.
            get => true;

            set
            {
                // Intentionally no-op. HttpClient doesn't allow dynamic modification on redirect now. See: https://github.com/dotnet/docs/blob/main/docs/fundamentals/syslib-diagnostics/http-migration-handler.md#allowautoredirect
            }
        }

        /// <inheritdoc />
        public X509CertificateCollection ClientCertificates { get; set; }

        /// <inheritdoc />
        [SuppressMessage(
            "Globalization",
            "CA1304:Specify CultureInfo",
            Justification = "This is a port from HttpWebRequest.ContentType, which does not specify culture, and the behavior should be kept.")]
        public string ContentType { get; set; }

        /// <inheritdoc />
        public CookieContainer CookieContainer
        {
            // The getters throw and the setters do nothing. Cookies, credentials and proxy come
            // only from the client the factory built.
            get => throw new NotImplementedException();

            set
            {
                /* Ignore cookie container setting */
            }
        }

        /// <inheritdoc />
        public ICredentials Credentials
        {
            get => throw new NotImplementedException();

            set
            {
                /* Ignore credential setting */
            }
        }

        /// <inheritdoc />
        public WebHeaderCollection Headers
        {
            get => this.webHeaderCollection;

            // Replacing the collection throws, so callers must add to the returned collection
            // instead.
            set => throw new NotImplementedException();
        }

        /// <inheritdoc />
        public string Method { get; set; }

        /// <inheritdoc />
        public IWebProxy Proxy
        {
            get => throw new NotImplementedException();

            set
            {
                /* Ignore proxy setting */
            }
        }

        /// <inheritdoc />
        public bool PreAuthenticate
        {
            // Mask the property to keep the same behavior in the past, which is a constant 'true'.
            get => true;

            set
            {
                // Intentionally no-op. HttpClient doesn't support set 'PreAuthenticate' property. HttpRequestMessage always respect 'PreAuthenticate' value, just like when it was 'true'.
            }
        }

        /// <inheritdoc />
        public Uri RequestUri { get; }

        /// <inheritdoc />
        public int Timeout
        {
            // Reports the shared client's timeout in milliseconds. A 90-second timeout reads as
            // 90000, and an infinite timeout reads as -1. Setting it has no effect.
            get => (int)this.httpClient.Timeout.TotalMilliseconds;

            set
            {
                /* Ignore timeout setting */
            }
        }

        /// <inheritdoc />
        public bool UseDefaultCredentials
        {
            // Always false. Credentials are fixed when the factory creates the client.
            get => false;

            set
            {
                /* Ignore UseDefaultCredentials setting */
            }
        }

        /// <inheritdoc />
        [SuppressMessage(
            "Globalization",
            "CA1304:Specify CultureInfo",
            Justification = "This is a port from HttpWebRequest.UserAgent, which does not specify culture, and the behavior should be kept.")]
        public string UserAgent { get; set; }

        /// <inheritdoc />
        public bool KeepAlive
        {
            // No Connection header reads as true. Setting false adds "Connection: close" to every
            // later request sent by the shared client, not only this one.
            get => !(this.httpClient.DefaultRequestHeaders.ConnectionClose ?? false);

            set => this.httpClient.DefaultRequestHeaders.ConnectionClose = !value;
        }

        /// <inheritdoc />
        public string ConnectionGroupName { get; set; }
    }
}
