/*
 * Sends a bodiless OPTIONS request to one URI and turns the reply into an OptionsResponse that
 * reports the server's DAV and Allow capabilities.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.IO;
    using System.Net;

    internal class OptionsCommand : RequestCommand
    {
        private Uri uri;

        internal OptionsCommand(Uri path)
        {
            this.uri = path;        
        }

        public override Uri Uri
        {
            get { return this.uri;  }
        }

        protected override long Length
        {
            // A content length of zero matches the empty WriteRequest, so no body bytes are sent.
            get { return 0; }
        }

        protected override string Method
        {
            get { return "OPTIONS"; }
        }

        protected override void SetHeaders(HttpWebRequest httpRequest)
        {
            // Clears the XML Accept and Content-Type that RequestCommand.Execute sets just before
            // calling this method, since OPTIONS carries no XML body.
            httpRequest.Accept = null;
            httpRequest.ContentType = null;
        }

        protected override void WriteRequest(Stream stream, Action<string> logBody)
        {
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new OptionsResponse(response, getBody);
        }
    }
}
