/*
 * Issues a WebDAV COPY of a source item into a destination collection under a newly generated GUID
 * name, and the result is parsed by CopyResponse.
 */
using System;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal sealed class CopyCommand : ICommand {
        private readonly Uri destinationPath;

        public CopyCommand(Uri sourceItemPath, Uri destinationPath) {
            // The GUID is resolved relative to destinationPath, so a trailing slash matters: a
            // base ending in "/cal/" puts the GUID inside cal, while one ending in "/cal" replaces
            // the cal segment with the GUID.
            this.destinationPath = new Uri(destinationPath, Guid.NewGuid().ToString());
            this.Uri = sourceItemPath;
        }

        public Uri Uri { get; private set; }

        public void Prepare(HttpRequestMessage request) {
            request.Method = new HttpMethod("COPY");
            request.Headers.Add("Destination", destinationPath.AbsoluteUri);
        }

        public IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            return new CopyResponse(response);
        }
    }
}
