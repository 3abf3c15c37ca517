/*
 * Describes an OPTIONS request with no body for the base RequestCommand to send. It reports a
 * length of zero, writes nothing and clears the Accept and Content-Type headers. The reply is
 * parsed by OptionsResponse.
 */
using System;
using System.IO;
using System.Net;
using RenriVel.IO;

namespace RenriVel.CalDav.ProtocolCommands
{
    /// <summary>
    /// Sends an OPTIONS request to the server.
    /// </summary>
    class OptionsCommand : RequestCommand
    {
        #region fields

        private Uri uri;

        #endregion

        internal OptionsCommand(Uri path)
        {
            uri = path;
        }

        public override Uri Uri
        {
            get { return uri; }
        }

        /// <summary>
        /// Zero matches WriteRequest, which writes no bytes.
        /// </summary>
        protected override long Length
        {
            get { return 0; }
        }

        protected override string Method
        {
            get { return "OPTIONS"; }
        }

        /// <summary>
        /// Does not call the base implementation, so any headers the base would set are skipped;
        /// Accept and ContentType are nulled so that neither is sent with a body-less request.
        /// </summary>
        protected override void SetHeaders(HttpWebRequest httpRequest)
        {
            httpRequest.Accept = null;
            httpRequest.ContentType = null;
        }

        protected override void WriteRequest(Stream stream, Action<string> logBody)
        {
            // No content
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new OptionsResponse(response, getBody);
        }
    }
}
