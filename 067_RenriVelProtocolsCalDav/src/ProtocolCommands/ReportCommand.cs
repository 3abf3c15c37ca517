/*
 * Base for REPORT requests: subclasses write the body, a Depth header is added only when a depth
 * string was given, and every reply is parsed as multistatus.
 */
using System.Net.Http;
using HttpMethod = System.Net.Http.HttpMethod;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal abstract class ReportCommand : XmlRequestCommand
    {
        private readonly string? depth;

        protected ReportCommand (Uri path, string? depth) : base (path)
        {
            this.depth = depth;
        }

        protected override string Method => "REPORT";

        public override void Prepare(HttpRequestMessage httpRequest)
        {
            base.Prepare(httpRequest);
            // A null depth sends no Depth header at all; ListDelegatesCommand and
            // PrincipalMatchCommand pass null.
            if (this.depth != null)
                httpRequest.Headers.Add("Depth", this.depth);
        }

        public override IResponse CreateResponse (HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new MultiStatusResponse (response, cancellationToken);
        }
    }
}
