/*
 * Wraps a GET, HEAD or POST reply and keeps the HTTP response open so the body can be read later
 * through GetResponseStream; Dispose releases the response, so the stream must be read before
 * disposing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {
    internal sealed class GetResponse : IResponse {

        private readonly HttpResponseMessage response;

        public Uri Uri { get; private set; }
        public string ETag { get; private set; }

        public bool Success {
            get {
                return response.IsSuccessStatusCode;
            }
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string StatusMessage { get; private set; }

        public string CharacterSet { get; private set; }

        internal GetResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            this.StatusCode = response.StatusCode;
            this.StatusMessage = response.ReasonPhrase ?? "";
            // The charset comes from Content-Type with any surrounding quotes trimmed, so a quoted
            // "ISO-8859-1" becomes ISO-8859-1, and it falls back to utf-8 when absent.
            this.CharacterSet = response.Content.Headers.ContentType?.CharSet?.Trim('"') ?? "utf-8";
            this.response = response;

            // Success means any 2xx status; on any other status, ETag and Uri stay null.
            if (this.Success) {
                IEnumerable<string> etagValues;
                if (response.Headers.TryGetValues("etag", out etagValues)) {
                    this.ETag = etagValues.FirstOrDefault();
                } else {
                    this.ETag = null;
                }

                Uri = response.RequestMessage.RequestUri;
            }
        }

        public Stream GetResponseStream() {
            // Blocks the calling thread until the content stream is available.
            return response.Content.ReadAsStreamAsync().GetAwaiter().GetResult();
        }

        public void Dispose() {
            if (response != null) response.Dispose();
        }
    }
}
