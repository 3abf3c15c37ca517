/*
 * Reads the reply to a PUT into its status, the new ETag and the resource's final URI, then
 * disposes the HTTP response, which leaves nothing for Dispose to release.
 */
using System.Net;
using System.Net.Http;
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class PutResponse : IResponse
    {
        public PutResponse(HttpResponseMessage response)
        {
            StatusCode = response.StatusCode;
            StatusMessage = response.ReasonPhrase ?? "";
            IEnumerable<string> etagValues;
            if (response.Headers.TryGetValues("etag", out etagValues))
            {
                // Only the first ETag value is kept; without the header ETag is null.
                ETag = etagValues.FirstOrDefault();
            }
            else
            {
                ETag = null;
            }

            // A relative Location is resolved against the request URI, an absolute one is used as
            // it stands, and with no Location the request URI itself is reported.
            if (response.Headers.Location!=null && !response.Headers.Location.IsAbsoluteUri)
            {
                Uri = new Uri(response.RequestMessage!.RequestUri!, response.Headers.Location);
            }
            else
            {
                Uri = response.Headers.Location ?? response.RequestMessage!.RequestUri!;
            }
            response.Dispose();
        }

        public void Dispose()
        {
        }

        public Uri? Uri { get; private set; }
        public string? ETag { get; private set; }
        /// <summary>
        /// 201, 200 and 204 count as success; other 2xx codes do not.
        /// </summary>
        public bool Success => this.StatusCode == HttpStatusCode.Created ||
                               this.StatusCode == HttpStatusCode.OK ||
                               this.StatusCode == HttpStatusCode.NoContent;
        public HttpStatusCode StatusCode { get; private set; }
        public string StatusMessage { get; private set; }
    }
}
