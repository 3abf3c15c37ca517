namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Collections.Generic;
    using System.Net;

    /// <summary>
    /// Implements principal-search (see section 9.5 in RFC-3744).
    /// It can be used for search in the whole principal collection or can be 
    /// used for the specified collection by the direct "path" parameter.
    /// </summary>
    internal sealed class PrincipalSearchCommand : ReportCommand
    {
        /// <summary>
        /// Creates new PrincipalSearchCommand instance.
        /// </summary>
        /// <param name="path">Absolute or relative url of the resource collection to do the search in (can be root)</param>
        /// <param name="applyToPrincipalCollectionSet">If markes as true, principal-collection-set will be implicitly used</param>
        /// <param name="queries">List of propertyName-matchingString pairs for doing the search</param>
        /// <param name="requestedProperties">List of requested properties (propertyName, propertyNamespace)</param>
        internal PrincipalSearchCommand(Uri path, bool applyToPrincipalCollectionSet, KeyValuePair<PropertyDefinition, string>[] queries, params PropertyDefinition[] requestedProperties)
            : base(path)
        {
            // anyof makes the server return principals matching any one of the queries rather than
            // all of them.
            this.requestWriter.WriteStartElement("D", "principal-property-search", "DAV:");
            this.requestWriter.WriteAttributeString("test", "anyof");

            foreach (KeyValuePair<PropertyDefinition, string> query in queries)
            {
                // Every query becomes its own property-search with a starts-with match, so a value
                // of "jo" also matches "john".
                this.requestWriter.WriteStartElement("property-search", "DAV:");

                this.requestWriter.WriteStartElement("prop", "DAV:");
                this.requestWriter.WriteStartElement(query.Key.LocalName, query.Key.NamespaceUri);
                this.requestWriter.WriteEndElement();
                this.requestWriter.WriteEndElement();

                this.requestWriter.WriteStartElement("match", "DAV:");
                this.requestWriter.WriteAttributeString("match-type", "starts-with");
                this.requestWriter.WriteString(query.Value);
                this.requestWriter.WriteEndElement();

                this.requestWriter.WriteEndElement();
            }

            this.requestWriter.WriteStartElement("prop", "DAV:");
            foreach (PropertyDefinition requestedProperty in requestedProperties)
            {
                this.requestWriter.WriteElementString(null, requestedProperty.LocalName, requestedProperty.NamespaceUri, String.Empty);
            }

            this.requestWriter.WriteEndElement();

            // Placed after prop as the last child of principal-property-search.
            if (applyToPrincipalCollectionSet)
            {
                this.requestWriter.WriteElementString("apply-to-principal-collection-set", "DAV:", String.Empty);
            }

            this.requestWriter.WriteEndElement();
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, System.IO.Stream> getBody)
        {
            return new MultiStatusResponse(response, getBody);
        }

        protected override void SetHeaders(HttpWebRequest httpRequest)
        {
            base.SetHeaders(httpRequest);
            // Depth 0 restricts the report to the target resource itself.
            httpRequest.Headers.Add("Depth: 0");
        }
    }
}
