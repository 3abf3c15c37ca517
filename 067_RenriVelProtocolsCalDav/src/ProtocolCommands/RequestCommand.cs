using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    /// <summary>
    /// Base for XML bodied commands: subclasses supply method, length, headers and body; Execute
    /// sends them and waits for the reply.
    /// </summary>
    internal abstract class RequestCommand : ICommand
    {
        /// <summary>
        /// Gets a request uri.
        /// </summary>
        public abstract Uri Uri { get; }

        /// <summary>
        /// Creates a command response from received response.
        /// </summary>
        /// <param name="response">An http response.</param>
        /// <param name="getBody">A method than can be used to get a response stream.</param>
        /// <returns>A response.</returns>
        public abstract IResponse CreateResponse(HttpWebResponse response,
            Func<HttpWebResponse, Stream> getBody);

        /// <summary>
        /// Gets a request method.
        /// </summary>
        protected abstract string Method { get; }

        /// <summary>
        /// Gets a request content length.
        /// </summary>
        protected abstract long Length { get; }
        
        /// <summary>
        /// Makes additional request modifications.
        /// </summary>
        /// <param name="httpRequest">A request that will be send.</param>
        protected abstract void SetHeaders(HttpWebRequest httpRequest);

        /// <summary>
        /// Write a request to the specified stream.
        /// </summary>
        /// <param name="stream">A stream where request will be written.</param>
        /// <param name="logBody">Logs a request content.</param>
        protected abstract void WriteRequest(Stream stream, Action<string> logBody);

        /// <summary>
        /// Sends a request to a server and returns the received response.
        /// </summary>
        /// <param name="httpRequest">An http request.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> that represents a value
        /// that is signaled if a running task is canceled.</param>
        /// <param name="logBody">Logs a request content.</param>
        /// <returns>A response.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual HttpWebResponse Execute(HttpWebRequest httpRequest,
            CancellationToken cancellationToken, Action<string> logBody)
        {
            httpRequest.Method = Method;
            httpRequest.ContentType = "text/xml; charset=utf-8";
            httpRequest.Accept = "text/xml";
            // Runs after the defaults so subclasses can override Method, ContentType or Accept,
            // but before ContentLength is set.
            SetHeaders(httpRequest);
            // Accepts gzip or deflate replies and decompresses them before getBody sees the
            // stream.
            httpRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            // ContentLength must match exactly what WriteRequest writes; the request stream
            // rejects writing more bytes, and closing it early with fewer fails the request.
            httpRequest.ContentLength = Length;

            // process ongoing operation: get request stream and write request
            // abort request if operation is canceled
            var task = httpRequest.BeginGetRequestStream(null, null);

            // If cancellation is signaled before the stream is ready, Abort causes
            // EndGetRequestStream to throw, so WriteRequest never runs on a canceled request.
            if (WaitHandle.WaitAny(new WaitHandle[] { task.AsyncWaitHandle,
                    cancellationToken.WaitHandle }) == 1)
                httpRequest.Abort();

            // Disposing the request stream completes the body, which must happen before
            // BeginGetResponse is started.
            using (var requestStream = httpRequest.EndGetRequestStream(task))
            {
                WriteRequest(requestStream, logBody);
            }

            // process ongoing operation: get response
            // abort request if operation is canceled
            task = httpRequest.BeginGetResponse(null, null);

            // Same pattern as the request stream wait: index 1 means cancellation won, and the
            // aborted request makes EndGetResponse throw rather than return.
            if (WaitHandle.WaitAny(new WaitHandle[] { task.AsyncWaitHandle,
                cancellationToken.WaitHandle }) == 1)
                httpRequest.Abort();

            return (HttpWebResponse)httpRequest.EndGetResponse(task);
        }
    }
}
