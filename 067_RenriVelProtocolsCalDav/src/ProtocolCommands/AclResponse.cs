/*
 * Captures the status code and reason phrase of an ACL reply, counting 200 and 204 as success.
 */
using System.Net;
using System.Net.Http;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {
    internal sealed class AclResponse : IResponse {

        public bool Success {
            get {
                return StatusCode == HttpStatusCode.NoContent ||
                    StatusCode == HttpStatusCode.OK;
            }
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string StatusMessage { get; private set; }

        public AclResponse(HttpResponseMessage response) {
            this.StatusCode = response.StatusCode;
            // The HTTP response is disposed right after its status is copied, so Dispose below has
            // nothing left to release.
            this.StatusMessage = response.ReasonPhrase ?? "";

            // Make sure we get the body and headers disposed of
            response.Dispose();
        }

        public void Dispose() {
        }
    }
}
