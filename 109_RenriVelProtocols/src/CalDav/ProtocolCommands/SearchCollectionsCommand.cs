/*
 * Builds a DASL basicsearch body that asks for the given properties of every collection under a
 * path, sends it with SEARCH and parses the reply as multi-status. The same path serves as both
 * the request target and the search scope.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Globalization;
    using System.Net;

    internal class SearchCollectionsCommand : XmlRequestCommand
    {
        /// <summary>
        /// Creates the new SearchCollectionsCommand instance
        /// </summary>
        /// <param name="path">Absolute or relative url of the resource the searches should use as a root</param>
        /// <param name="depth">If passed value is zero, only first-level items are returned (all are collections), 
        /// if it is Infinity (int.MaxValue), the whole subtree will be searched and all collections will be returned</param>
        internal SearchCollectionsCommand(Uri path, int depth, params PropertyDefinition[] requestedProperties)
        {
            this.path = path;

            // The extra braces only mirror the XML nesting: searchrequest holds basicsearch, which
            // holds select, from and where.
            this.requestWriter.WriteStartElement("D", "searchrequest", "DAV:");
            {
                this.requestWriter.WriteStartElement("D", "basicsearch", "DAV:");
                {
                    this.requestWriter.WriteStartElement("D", "select", "DAV:");
                    {
                        this.requestWriter.WriteStartElement("D", "prop", "DAV:");
                        foreach (PropertyDefinition requestedProperty in requestedProperties)
                        {
                            this.requestWriter.WriteElementString(null, requestedProperty.LocalName, requestedProperty.NamespaceUri, "");
                        }

                        this.requestWriter.WriteEndElement();
                    }
                    this.requestWriter.WriteEndElement();

                    this.requestWriter.WriteStartElement("D", "from", "DAV:");
                    {
                        this.requestWriter.WriteStartElement("D", "scope", "DAV:");
                        this.requestWriter.WriteElementString("D", "href", "DAV:", path.AbsolutePath);
                        // Depth is written as invariant-culture digits, so 1 becomes "1" and
                        // int.MaxValue becomes "2147483647".
                        this.requestWriter.WriteElementString("D", "depth", "DAV:", depth.ToString(CultureInfo.InvariantCulture));
                        this.requestWriter.WriteEndElement();
                    }
                    this.requestWriter.WriteEndElement();

                    this.requestWriter.WriteStartElement("D", "where", "DAV:");
                    // The where clause holds a single is-collection test, so only collections
                    // match.
                    this.requestWriter.WriteElementString("D", "is-collection", "DAV:", String.Empty);
                    this.requestWriter.WriteEndElement();
                }
                this.requestWriter.WriteEndElement();
            }
            this.requestWriter.WriteEndElement();
        }

        protected Uri path;

        public override Uri Uri
        {
            get { return this.path; }
        }

        protected override string Method
        {
            get { return "SEARCH"; }
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, System.IO.Stream> getBody)
        {
            return new MultiStatusResponse(response, getBody);
        }

        protected override void SetHeaders(HttpWebRequest httpRequest)
        {
            // Adds no headers of its own; the depth travels in the body's scope element.
            base.SetHeaders(httpRequest);
        }
    }
}
