/*
 * Wraps an existing HttpClient so that uploads can report progress, while every request is still
 * sent through that wrapped client. A caller marks a request with the upload-token header and puts
 * a reporter under the same key in the shared progressList. SendAsync then swaps the StreamContent
 * body for a ProgressableStreamContent over the same stream. SetAuthorization keeps one bearer
 * token on both clients.
 */
using RenriVel.Authentication;
using RenriVel.Streams;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Teams
{
    internal class ProgressHttpClient : HttpClient
    {
        /// <summary>
        /// The value of this header is the key into progressList; the header is stripped before the
        /// request is forwarded.
        /// </summary>
        public const string UploadTokenKey = "EmUploadToken";
        private readonly HttpClient baseClient;
        private readonly IDictionary<string, StreamHelper.ProgressReporter> progressList;

        public ProgressHttpClient(HttpClient baseClient, 
            IDictionary<string, StreamHelper.ProgressReporter> progressList)
        {
            this.baseClient = baseClient;
            this.progressList = progressList;

            // Copies the current header once; later changes need SetAuthorization, which updates
            // both clients.
            DefaultRequestHeaders.Authorization = baseClient.DefaultRequestHeaders.Authorization;
        }

        internal void SetAuthorization(ICredentials credentials)
        {
            if (credentials is CredentialCache cache)
            {
                // If the cache holds no OAuth2 credential, the cache itself stays, fails the next
                // type test, and both headers are left unchanged.
                ICredentials? first = cache.OfType<OAuth2NetworkCredential>().FirstOrDefault();
                credentials = first ?? credentials;
            }

            if (credentials is OAuth2NetworkCredential oauth2)
            {
                AuthenticationHeaderValue v = new ("Bearer", oauth2.Password);
                DefaultRequestHeaders.Authorization = v;
                // Requests go out through baseClient, so its header has to change too.
                baseClient.DefaultRequestHeaders.Authorization = v;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The wrapper owns baseClient, so disposing it disposes the wrapped client.
            if (disposing)
                baseClient.Dispose();
        }

        public override async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            Stream? stream = null;
            try
            {
                if (request.Headers.Contains(UploadTokenKey))
                {
                    if (request.Content is StreamContent content)
                    {
                        string sessionId = request.Headers.GetValues(UploadTokenKey).First();
                        // Removed before the lookup, so the marker header never reaches
                        // baseClient, even when no reporter matches; only the first value counts.
                        request.Headers.Remove(UploadTokenKey);

                        if (progressList.TryGetValue(sessionId, out StreamHelper.ProgressReporter? reporter))
                        {
                            stream = await content
                                .ReadAsStreamAsync(cancellationToken)
                                .ConfigureAwait(false);

                            request.Content = new ProgressableStreamContent(stream, reporter);
                        }
                    }
                }

                return await baseClient.SendAsync(request, cancellationToken);
            }
            finally
            {
                // Runs only after baseClient has finished with the request, because the
                // replacement content reads from this stream.
                stream?.Dispose();
            }
        }
    }
}
