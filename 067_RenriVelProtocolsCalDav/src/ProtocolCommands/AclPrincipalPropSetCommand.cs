/*
 * Sends an acl-principal-prop-set REPORT that asks the server for the listed properties of the
 * principals named in the target's ACL, with Depth 0, and hands the reply to a MultiStatusResponse
 * for parsing.
 */
using System;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal sealed class AclPrincipalPropSetCommand : XmlRequestCommand {
        public AclPrincipalPropSetCommand(Uri path, params PropertyDefinition[] requestedProperties) : base(path) {
            requestWriter.WriteStartElement("D", "acl-principal-prop-set", "DAV:");
            requestWriter.WriteStartElement("D", "prop", "DAV:");
            foreach (var property in requestedProperties) {
                // A null prefix lets the XML writer choose or declare a prefix for each property's
                // namespace, and each element is empty because the REPORT only names what to
                // return.
                requestWriter.WriteElementString(null, property.LocalName, property.NamespaceUri, "");
            }
            requestWriter.WriteEndElement(); // prop
            requestWriter.WriteEndElement(); // acl-principal-prop-set
        }

        protected override string Method {
            get { return "REPORT"; }
        }

        public override void Prepare(HttpRequestMessage httpRequest) {
            base.Prepare(httpRequest);
            httpRequest.Headers.Add("Depth", "0");
        }

        public override IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            return new MultiStatusResponse(response, cancellationToken, false);
        }
    }
}
