/*
 * Base class for commands whose request body is XML built before sending. A derived constructor
 * writes the body through requestWriter into an in-memory stream created here; Prepare then sets
 * the method and headers, closes the writer to finish the document, rewinds the stream and
 * attaches it as text/xml UTF-8 content.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Xml;
using RenriVel.Streams;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal abstract class XmlRequestCommand : ICommand
    {
        protected XmlWriter requestWriter;
        private readonly ScatteredMemoryStream ScatteredMemoryStream;
        /// <summary>
        /// UTF-8 without a byte order mark, so the body starts directly with the XML declaration.
        /// </summary>
        private static readonly Encoding encoding = new UTF8Encoding(false);

        public Uri Uri { get; private set; }

        protected XmlRequestCommand(Uri path)
        {
            Uri = path;

            ScatteredMemoryStream = new ScatteredMemoryStream();

            var settings = new XmlWriterSettings
            {
                CloseOutput = false,
                Encoding = encoding
            };

            requestWriter = XmlWriter.Create(ScatteredMemoryStream, settings);
        }

        public virtual void Prepare(HttpRequestMessage httpRequest)
        {
            httpRequest.Method = new HttpMethod(Method);
            httpRequest.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/xml"));
            // Sends the Brief header with value "t", as these commands do for every request.
            httpRequest.Headers.Add("Brief", "t");

            // Closing flushes all buffered output and ends any open elements, so the body must be
            // fully written before Prepare is called.
            requestWriter.Close();

            ScatteredMemoryStream.Position = 0;

            httpRequest.Content = new StreamContent(new UndisposableStream(ScatteredMemoryStream));
            httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("text/xml") { CharSet = "utf-8" };
        }

        public abstract IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken);
        protected abstract string Method { get; }
    }
}
