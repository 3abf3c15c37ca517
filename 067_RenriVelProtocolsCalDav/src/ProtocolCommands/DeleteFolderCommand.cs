using System;
using System.IO;
using System.Net;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    /// <summary>
    /// Sends a bodiless DELETE for the folder uri; logBody is not used.
    /// </summary>
    internal sealed class DeleteFolderCommand : ICommand
    {
        private Uri uri;

        public DeleteFolderCommand(Uri path)
        {
            uri = path;
        }

        public Uri Uri
        {
            get
            {
                return uri;
            }
        }

        public HttpWebResponse Execute(HttpWebRequest request,
            CancellationToken cancellationToken, Action<string> logBody)
        {
            request.Method = "DELETE";

            // process request and response
            // abort request if operation is canceled
            var task = request.BeginGetResponse(null, null);

            // WaitAny returns index 1 only when the cancellation handle fires first; Abort then
            // makes EndGetResponse below throw instead of blocking, so cancellation surfaces as an
            // exception to the caller.
            if (WaitHandle.WaitAny(new WaitHandle[] { task.AsyncWaitHandle,
                cancellationToken.WaitHandle }) == 1)
                request.Abort();

            return (HttpWebResponse)request.EndGetResponse(task);
        }

        public IResponse CreateResponse(HttpWebResponse response,
            Func<HttpWebResponse, Stream> getBody)
        {
            return new DeleteFolderResponse(response, getBody);
        }
    }

    internal sealed class DeleteFolderResponse : IResponse
    {
        private string statusMessage;
        private HttpStatusCode statusCode;

        public bool Success
        {
            get
            {
                // A folder that is already gone (404) counts as deleted, so repeating a delete is
                // not reported as a failure.
                return statusCode == HttpStatusCode.NoContent || statusCode == HttpStatusCode.NotFound;
            }
        }
        
        public HttpStatusCode StatusCode
        {
            get
            {
                return statusCode;
            }
        }

        public string StatusMessage
        {
            get
            {
                return statusMessage;
            }
        }

        public DeleteFolderResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            statusCode = response.StatusCode;
            statusMessage = response.StatusDescription;

            // The body is never read, so the response is closed here to release the connection;
            // Dispose has nothing left to free.
            response.Close();
        }

        public void Dispose()
        {
        }
    }
}
