/*
 * Runs a command over HttpWebRequest. Subclasses supply the method, body length, body writer and
 * extra headers, and Execute applies them in a fixed order and returns the raw response.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.IO;
    using System.Net;
    using System.Threading;

    internal abstract class RequestCommand : ICommand
    {
        public abstract Uri Uri
        {
            get;
        }

        public abstract IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody);

        public virtual HttpWebResponse Execute(HttpWebRequest httpRequest, CancellationToken cancellationToken, Action<string> logBody)
        {
            httpRequest.Method = this.Method;
            httpRequest.ContentType = "text/xml; charset=utf-8";
            httpRequest.Accept = "text/xml";

            // SetHeaders runs after the XML defaults are set, so a subclass can replace or clear
            // them, as OptionsCommand does.
            this.SetHeaders(httpRequest);

            httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // Length must equal the number of bytes WriteRequest writes, because it becomes the
            // Content-Length before the request stream is opened.
            httpRequest.ContentLength = this.Length;

            IAsyncResult ar = httpRequest.BeginGetRequestStream(null, null);
            // Index 1 means cancellation won the wait. Aborting lets the End call below complete
            // instead of waiting.
            if (WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
            {
                httpRequest.Abort();
            }

            using(Stream requestStream = httpRequest.EndGetRequestStream(ar))
            {
                this.WriteRequest(requestStream, logBody);
            }

            ar = httpRequest.BeginGetResponse(null, null);
            if (WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
            {
                httpRequest.Abort();
            }

            return (HttpWebResponse)httpRequest.EndGetResponse(ar);
        }

        protected abstract string Method
        {
            get;
        }

        protected abstract long Length
        {
            get;
        }

        protected abstract void WriteRequest(Stream stream, Action<string> logBody);

        protected abstract void SetHeaders(HttpWebRequest httpRequest);
    }
}
