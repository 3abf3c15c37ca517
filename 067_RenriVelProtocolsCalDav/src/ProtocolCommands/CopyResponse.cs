/*
 * Reads the outcome of a COPY. Only a 201 or 204 counts as success, and only then are the new
 * item's ETag and location taken from the headers; the HTTP response is disposed in the
 * constructor, which leaves Dispose empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal sealed class CopyResponse : IResponse {

        public Uri Uri { get; private set; }
        public string ETag { get; private set; }

        public bool Success {
            get {
                return StatusCode == HttpStatusCode.Created ||
                    StatusCode == HttpStatusCode.NoContent;
            }
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string StatusMessage { get; private set; }

        public CopyResponse(HttpResponseMessage response) {
            this.StatusCode = response.StatusCode;
            this.StatusMessage = response.ReasonPhrase ?? "";
            if (this.Success) {
                IEnumerable<string> values;
                // Only the first ETag header value is kept, and ETag stays null when the header is
                // missing.
                ETag = response.Headers.TryGetValues("etag", out values) ? values.FirstOrDefault() : null;

                // A relative Location is resolved against the request URI and an absolute one is
                // used as is; when there is no Location, the request URI itself is reported.
                Uri = response.Headers.Location != null && response.Headers.Location.IsAbsoluteUri != true
                    ? new Uri(response.RequestMessage.RequestUri, response.Headers.Location)
                    : response.Headers.Location ?? response.RequestMessage.RequestUri;
            }
            // Make sure we get the body and headers disposed of
            response.Dispose();
        }

        public void Dispose() {
        }
    }
}
