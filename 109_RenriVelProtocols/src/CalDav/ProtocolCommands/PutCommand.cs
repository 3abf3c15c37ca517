/*
 * Uploads text content with PUT and adds a precondition: an existing resource is replaced only at
 * a known version, and a new one is created only when none exists, unless overwrite is requested.
 * Unlike RequestCommand, it drives the HttpWebRequest itself and then wraps the reply in a
 * PutResponse.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Text;
    using System.Net;
    using System.Threading;
    using System.IO;

    internal sealed class PutCommand : ICommand
    {
        private Uri uri;
        private string versionId;
        private string content;
        private string contentType;
        private bool overwrite;

        public PutCommand(Uri path, string versionId, string content, string contentType)
            : this(path, versionId, content, contentType, false)
        {
        }

        public PutCommand(Uri path, string versionId, string content, string contentType, bool overwrite)
        {
            this.uri = path;
            this.versionId = versionId;
            this.content = content;
            this.contentType = contentType;
            this.overwrite = overwrite;
        }

        public Uri Uri
        {
            get { return this.uri; }
        }

        public HttpWebResponse Execute(HttpWebRequest request, CancellationToken cancellationToken, Action<string> logBody)
        {
            request.Method = "PUT";
            request.ContentType = this.contentType;
            // With overwrite set, no precondition is sent. A non-empty versionId sends If-Match,
            // so only that version is replaced. A null or empty versionId sends If-None-Match: *,
            // so the PUT succeeds only where no resource exists.
            if (!overwrite)
            {
                if (!String.IsNullOrEmpty(this.versionId))
                {
                    request.Headers.Add("If-Match", this.versionId);
                }
                else
                {
                    request.Headers.Add("If-None-Match", "*");
                }
            }

            if (logBody != null)
            {
                logBody(this.content);
            }

            // The content length is the UTF-8 byte count, not the character count: "é" is one
            // character but two bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(this.content);
            request.ContentLength = bytes.Length;

            IAsyncResult ar = request.BeginGetRequestStream(null, null);
            // WaitAny returns 1 when the cancellation token fires first. Aborting makes the
            // pending operation finish, so the End call below returns or throws instead of
            // blocking.
            if (WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
            {
                request.Abort();
            }

            using(Stream stream = request.EndGetRequestStream(ar))
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            ar = request.BeginGetResponse(null, null);
            if (WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
            {
                request.Abort();
            }

            return (HttpWebResponse)request.EndGetResponse(ar);
        }

        public IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new PutResponse(response, this.Uri, getBody);
        }
    }
}
