/*
 * Captures the status, ETag and resulting resource URI of a PUT reply, then closes the reply.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.IO;
    using System.Net;

    internal sealed class PutResponse : IResponse
    {
        /// <summary>
        /// When the Mono.Runtime type is present, a fixed numeric UriKind is used instead of
        /// RelativeOrAbsolute; ResponseItem makes the same choice.
        /// </summary>
        private static readonly UriKind UriKindRelativeOrAbsolute = Type.GetType("Mono.Runtime") == null ?
            UriKind.RelativeOrAbsolute : (UriKind)300;

        private Uri uri;
        private string eTag;
        private string statusMessage;
        private HttpStatusCode statusCode;

        public PutResponse(HttpWebResponse response, Uri requestUri, Func<HttpWebResponse, Stream> getBody)
        {
            this.statusCode = response.StatusCode;
            this.statusMessage = response.StatusDescription;
            this.eTag = response.Headers.Get("eTag");
            string location = response.Headers.Get("Location");
            if (location != null)
            {
                this.uri = new Uri(location, UriKindRelativeOrAbsolute);
                if (!this.uri.IsAbsoluteUri)
                {
                    this.uri = new Uri(requestUri, this.uri);
                }
            }
            else
            {
                this.uri = requestUri;
            }

            response.Close();
        }

        public void Dispose()
        {
        }

        public Uri Uri
        {
            get { return this.uri; }
        }

        public string ETag
        {
            get { return this.eTag; }
        }

        public bool Success
        {
            get
            {
                // 201 Created, 200 OK and 204 No Content all count as success.
                return this.statusCode == (HttpStatusCode)201 || this.statusCode == (HttpStatusCode)200 || this.statusCode == (HttpStatusCode)204;
            }
        }

        public HttpStatusCode StatusCode
        {
            get { return this.statusCode; }
        }

        public string StatusMessage
        {
            get { return this.statusMessage; }
        }
    }
}
