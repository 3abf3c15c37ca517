/*
 * Fetches one resource with GET, or only its headers with HEAD, optionally limiting the media type
 * through Accept and guarding the request with If-Match; the reply becomes a GetResponse, which
 * keeps the body readable.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {
    internal class GetCommand : ICommand {
        private readonly string eTag;
        private readonly string accept;

        public Uri Uri { get; }
        public bool HeadOnly { get; }

        /// <summary>
        /// Without an ETag, the request carries no If-Match header.
        /// </summary>
        public GetCommand(Uri uri, bool headOnly, string accept) : this(null, uri, headOnly, accept) { }

        public GetCommand(string eTag, Uri uri, bool headOnly, string accept) {
            this.eTag = eTag;
            this.Uri = uri;
            this.HeadOnly = headOnly;
            this.accept = accept;
        }

        public void Prepare(HttpRequestMessage request) {
            request.Method = HeadOnly ? HttpMethod.Head : HttpMethod.Get;
            if (!string.IsNullOrEmpty(accept)) {
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(accept));
            }
            if (!string.IsNullOrEmpty(this.eTag)) {
                // The ETag is wrapped in quotes when neither end already has one, because If-Match
                // expects quoted entity tags.
                request.Headers.Add("If-Match", CommandUtils.EnsureQuotedString(this.eTag));
            }
        }

        public IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            return new GetResponse(response, cancellationToken);
        }
    }
}
