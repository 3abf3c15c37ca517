/*
 * Sends an HTTP DELETE for one item, made conditional with If-Match when an ETag is given, and
 * wraps the reply in a DeleteResponse.
 */
using System;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal sealed class DeleteCommand : ICommand {
        private readonly Uri uri;
        private readonly string etag;

        public DeleteCommand(Uri uri, string etag) {
            this.uri = uri;
            this.etag = etag;
        }

        public Uri Uri {
            get { return uri; }
        }

        public void Prepare(HttpRequestMessage request) {
            request.Method = HttpMethod.Delete;
            if (!String.IsNullOrEmpty(this.etag)) {
                // EnsureQuotedString adds quotes when neither end already has one, so abc becomes
                // "abc"; a null or empty etag sends an unconditional delete.
                request.Headers.Add("If-Match", CommandUtils.EnsureQuotedString(this.etag));
            }
        }

        public IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            return new DeleteResponse(response);
        }
    }
}
