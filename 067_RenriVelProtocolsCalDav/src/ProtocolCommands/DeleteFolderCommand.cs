/*
 * Builds a DELETE request for a folder and turns the server's reply into a result object.
 * DeleteFolderCommand sets only the method on the request it is given, and CreateResponse wraps
 * the reply in a DeleteFolderResponse, which copies the status code and reason phrase when it is
 * constructed.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    /// <summary>
    /// Sends a bodiless DELETE for the folder uri.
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

        /// <summary>
        /// Only the method is set, so the request carries no content.
        /// </summary>
        public void Prepare(HttpRequestMessage request)
        {
            request.Method = HttpMethod.Delete;
        }

        /// <summary>
        /// The token goes unused because the response reads nothing beyond its status line.
        /// </summary>
        public IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new DeleteFolderResponse(response);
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
                // A 404 also counts as success, so deleting a folder that is already gone
                // succeeds; a 200 or 202 reports failure.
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

        public DeleteFolderResponse(HttpResponseMessage response)
        {
            statusCode = response.StatusCode;
            // A missing reason phrase becomes empty, so StatusMessage is never null.
            statusMessage = response.ReasonPhrase ?? "";

            // The body is never read, so the response is disposed here to release the connection;
            // Dispose has nothing left to free.
            response.Dispose();
        }

        public void Dispose()
        {
        }
    }
}
