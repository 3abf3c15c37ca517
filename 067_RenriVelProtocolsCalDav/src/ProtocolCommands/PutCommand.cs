/*
 * Uploads a resource body with PUT and reads the reply into a PutResponse. Conditional headers
 * guard against overwriting a changed resource or creating one by accident. The constructor stores
 * the stream, content type and flags, and Prepare applies them.
 */
using System.Net.Http;
using System.IO;
using HttpMethod = System.Net.Http.HttpMethod;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class PutCommand : ICommand
    {
        private readonly string? versionId;
        private readonly Stream content;
        private readonly string contentType;
        private readonly bool overwrite, doNotscheduleReply;

        public PutCommand (Uri path, string versionId, Stream content, string contentType, bool overwrite, bool doNotscheduleReply)
        {
            Uri = path;
            this.versionId = versionId;
            this.content = content;
            this.contentType = contentType;
            this.overwrite = overwrite;
            this.doNotscheduleReply = doNotscheduleReply;
        }

        public Uri Uri
        {
            get;
            private set;
        }

        public void Prepare(HttpRequestMessage request)
        {
            request.Method = HttpMethod.Put;

            // Without overwrite, a known version id lets the write succeed only if the resource
            // still has that ETag, and a missing version id lets it succeed only if nothing exists
            // there yet.
            if (!overwrite)
            {
                if (!string.IsNullOrEmpty (this.versionId))
                {
                    request.Headers.Add ("If-Match", CommandUtils.EnsureQuotedString (this.versionId));
                }
                else
                {
                    request.Headers.Add ("If-None-Match", "*");
                }
            }

            if (this.doNotscheduleReply)
            {
                // Sends Schedule-Reply: F so that the server does not send scheduling replies for
                // this change.
                request.Headers.Add ("Schedule-Reply", "F");
            }

            request.Content = new StreamContent (this.content);
            // Parse throws on a malformed content type; any charset it named is then replaced with
            // utf-8.
            request.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse (this.contentType);
            request.Content.Headers.ContentType.CharSet = "utf-8";
        }

        public IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new PutResponse(response);
        }
    }
}
