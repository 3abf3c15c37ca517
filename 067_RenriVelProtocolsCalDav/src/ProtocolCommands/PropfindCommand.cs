/*
 * Builds a PROPFIND request whose body lists the properties to fetch as empty elements and whose
 * Depth header sets how far below the target URI to look. Replies are parsed as multistatus; if
 * FetchNamespaces is set before the reply arrives, the root element's attributes are kept as well.
 */
using System.Net.Http;
using System.Globalization;
using HttpMethod = System.Net.Http.HttpMethod;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal class PropfindCommand : XmlRequestCommand
    {
        protected int depth;

        public bool FetchNamespaces { get; set; }

        public PropfindCommand (Uri path, int depth, params PropertyDefinition [] requestedProperties) : base (path)
        {
            this.depth = depth;

            requestWriter.WriteStartElement ("D", "propfind", "DAV:");
            requestWriter.WriteStartElement ("D", "prop", "DAV:");
            foreach (var requestedProperty in requestedProperties)
            {
                requestWriter.WriteElementString (null, requestedProperty.LocalName, requestedProperty.NamespaceUri, "");
            }
            requestWriter.WriteEndElement ();
            requestWriter.WriteEndElement ();
        }

        protected override string Method => "PROPFIND";

        public override void Prepare(HttpRequestMessage httpRequest)
        {
            base.Prepare (httpRequest);

            // int.MaxValue stands for unlimited depth and is sent as "infinity"; any other value
            // is written in invariant digits, so 1 becomes "1".
            if (depth == int.MaxValue)
                httpRequest.Headers.Add ("Depth", "infinity");
            else
                httpRequest.Headers.Add ("Depth", depth.ToString (CultureInfo.InvariantCulture));
        }

        public override IResponse CreateResponse (HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new MultiStatusResponse (response, cancellationToken, FetchNamespaces);
        }
    }
}
