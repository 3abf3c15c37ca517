/*
 * Wraps the reply to a POST request and keeps the HTTP response alive until Dispose. Success comes
 * from the held response, so any status from 200 to 299 counts.
 */
using System.Net;
using System.Net.Http;
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class PostResponse : IResponse
    {
        private readonly HttpResponseMessage response;

        public bool Success => this.response.IsSuccessStatusCode;

        public HttpStatusCode StatusCode { get; private set; }

        public string StatusMessage { get; private set; }

        internal PostResponse(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            StatusCode = response.StatusCode;
            StatusMessage = response.ReasonPhrase ?? "";
            this.response = response;
        }

        public void Dispose()
        {
            if (this.response != null)
            {
                this.response.Dispose();
            }
        }
    }
}
