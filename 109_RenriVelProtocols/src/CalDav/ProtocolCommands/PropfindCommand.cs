namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net;

    /// <summary>
    /// PROPFIND for the listed properties, answered as a multi-status with one item per returned
    /// resource.
    /// </summary>
    internal class PropfindCommand : XmlRequestCommand
    {
        /// <summary>
        /// Creates new PropfindCommand instance.
        /// </summary>
        /// <param name="path">Absolute or relative url of the resource the searches should use as a root</param>
        /// <param name="depth">If passed value is zero, only base resource is returned, if it is one, first-level items are returned as well, 
        /// if it is Infinity (int.MaxValue), the whole subtree will be searched</param>
        /// <param name="requestedProperties">List of requested properties (propertyName, propertyNamespace)</param>
        internal PropfindCommand(Uri path, int depth, params PropertyDefinition[] requestedProperties)
        {
            this.path = path;
            this.depth = depth;

            this.requestWriter.WriteStartElement("D", "propfind", "DAV:");
            this.requestWriter.WriteStartElement("D", "prop", "DAV:");
            foreach (PropertyDefinition requestedProperty in requestedProperties)
            {
                this.requestWriter.WriteElementString(null, requestedProperty.LocalName, requestedProperty.NamespaceUri, "");
            }
            this.requestWriter.WriteEndElement();
            this.requestWriter.WriteEndElement();

        }

        protected Uri path;
        protected int depth;

        public override Uri Uri
        {
            get { return this.path; }
        }

        protected override string Method
        {
            get { return "PROPFIND"; }
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new MultiStatusResponse(response, getBody);
        }

        protected override void SetHeaders(HttpWebRequest httpRequest)
        {
            base.SetHeaders(httpRequest);
            // int.MaxValue stands for unbounded depth and is sent as "infinity"; any other value
            // is sent as a number, for example 1 becomes "Depth:1".
            if (depth == Int32.MaxValue)
            {
                httpRequest.Headers.Add("Depth: infinity");
            }
            else
            {
                // Invariant culture keeps the digits ASCII whatever the thread culture.
                httpRequest.Headers.Add("Depth:" + depth.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
