/*
 * Base class for responses whose body is XML. The constructor records the request URI and a server
 * name, then asks the derived class through ParseResponse whether the body should be read; if so,
 * it wraps the content stream in XmlSanitizingStream and opens an XmlReader that derived classes
 * consume. Dispose releases the reader, stream and HTTP response in that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Xml;
using RenriVel.Streams;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal abstract class XmlResponse : IResponse
    {
        protected HttpResponseMessage response;
        protected XmlReader responseReader;
        protected Stream responseStream;
        protected string server;
        private readonly Uri responseUri;

        public Uri ResponseUri => responseUri;
        public string Server => server;
        public abstract bool Success { get; }
        public abstract HttpStatusCode StatusCode { get; }
        public abstract string StatusMessage { get; }

        /// <summary>
        /// Called from the base constructor, so overrides run before the derived constructor body
        /// and cannot rely on fields that body sets.
        /// </summary>
        protected abstract bool ParseResponse(HttpResponseMessage response);

        public XmlResponse(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            this.response = response;
            responseUri = response.RequestMessage.RequestUri;

            if (response.Headers.TryGetValues("X-Dav-Powered-By", out var values))
            {
                // X-Dav-Powered-By takes precedence over the Server header; only its first value
                // is kept, and when neither is present the name is an empty string.
                this.server = values.First();
            }
            else
            {
                this.server = response.Headers.Server?.ToString() ?? string.Empty;
            }

            if (ParseResponse(response))
            {
                // Blocks until the content stream is available, because constructors cannot await.
                responseStream = new XmlSanitizingStream(response.Content.ReadAsStreamAsync().GetAwaiter().GetResult(), cancellationToken);
                var settings = new XmlReaderSettings
                {
                    IgnoreWhitespace = true,
                    CheckCharacters = false
                };

                responseReader = XmlReader.Create(responseStream, settings);
            }
        }

        /// <summary>
        /// When ParseResponse returned false the reader and stream were never created, which the
        /// null checks allow for.
        /// </summary>
        public void Dispose()
        {
            if (responseReader != null)
            {
                responseReader.Close();
            }

            responseStream?.Dispose();

            if (response != null)
            {
                response.Dispose();
            }
        }
    }
}
