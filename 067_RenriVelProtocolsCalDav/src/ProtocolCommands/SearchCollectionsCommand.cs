/*
 * Builds a WebDAV SEARCH request whose body is a basicsearch that selects the requested properties
 * from the given path and keeps only collections. The entire XML body is written in the
 * constructor through the shared request writer, and the response is read as a multistatus.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class SearchCollectionsCommand : XmlRequestCommand
    {
        /// <summary>
        /// Opened elements are closed in pairs: prop and select, then scope and from, then where,
        /// then basicsearch and searchrequest; any added element must keep this nesting balanced.
        /// </summary>
        public SearchCollectionsCommand(Uri path, int depth, params PropertyDefinition[] requestedProperties) : base(path)
        {
            requestWriter.WriteStartElement("D", "searchrequest", "DAV:");
            requestWriter.WriteStartElement("D", "basicsearch", "DAV:");
            requestWriter.WriteStartElement("D", "select", "DAV:");
            requestWriter.WriteStartElement("D", "prop", "DAV:");
            foreach (var property in requestedProperties)
            {
                // A null prefix lets the writer choose or declare a prefix for each property's own
                // namespace, so properties outside DAV: are written correctly.
                requestWriter.WriteElementString(null, property.LocalName, property.NamespaceUri, "");
            }
            requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
            requestWriter.WriteStartElement("D", "from", "DAV:");
            requestWriter.WriteStartElement("D", "scope", "DAV:");
            requestWriter.WriteElementString("D", "href", "DAV:", path.AbsolutePath);

            // int.MaxValue is the marker for unlimited depth and is sent as "infinity"; any other
            // value is written as an invariant-culture number, so 1 becomes "1".
            if (depth == int.MaxValue)
            {
                requestWriter.WriteElementString("D", "depth", "DAV:", "infinity");
            }
            else
            {
                requestWriter.WriteElementString("D", "depth", "DAV:", depth.ToString(CultureInfo.InvariantCulture));
            }
            requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
            requestWriter.WriteStartElement("D", "where", "DAV:");
            // An empty is-collection element is the only condition, so plain resources under the
            // scope are excluded.
            requestWriter.WriteElementString("D", "is-collection", "DAV:", string.Empty);
            requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
        }

        protected override string Method => "SEARCH";

        public override IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new MultiStatusResponse(response, cancellationToken, false);
        }
    }
}
