/*
 * Records the status of a DELETE reply and disposes the HTTP response at once, so Dispose does
 * nothing.
 */
using System.Net;
using System.Net.Http;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal sealed class DeleteResponse : IResponse {

        public bool Success {
            get {
                // A 404 counts as success alongside 200 and 204, so deleting an item that is
                // already gone is not reported as a failure.
                return StatusCode == HttpStatusCode.NoContent ||
                    StatusCode == HttpStatusCode.NotFound ||
                    StatusCode == HttpStatusCode.OK;
            }
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string StatusMessage { get; private set; }

        public DeleteResponse(HttpResponseMessage response) {
            this.StatusCode = response.StatusCode;
            this.StatusMessage = response.ReasonPhrase ?? "";
            response.Dispose();
        }

        public void Dispose() {
        }
    }
}
