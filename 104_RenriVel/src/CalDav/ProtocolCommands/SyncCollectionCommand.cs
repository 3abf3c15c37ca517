/*
 * Builds the XML body of a sync-collection REPORT. The body carries a sync token and the list of
 * requested properties, each as an empty element in its own namespace. SetHeaders adds Depth: 1 on
 * top of the base headers, and replies go to MultiStatusResponse.
 */
using System;
using System.IO;
using System.Net;
using RenriVel.IO;

namespace RenriVel.CalDav.ProtocolCommands
{
    /// <summary>
    /// Sends sync requests to the server.
    /// </summary>
    internal class SyncCollectionCommand : XmlRequestCommand
    {
        #region fields

        protected Uri path;

        #endregion

        internal SyncCollectionCommand(Uri path, string syncToken, params PropertyDefinition[] requestedProperties)
        {
            this.path = path;

            requestWriter.WriteStartElement("D", "sync-collection", DavNamespaceUri);
            // A null token is written as an empty sync-token element rather than being left out.
            requestWriter.WriteElementString("D", "sync-token", DavNamespaceUri, syncToken ?? string.Empty);
            requestWriter.WriteStartElement("D", "prop", DavNamespaceUri);

            // Each property becomes an empty element under prop; an empty array leaves prop empty.
            foreach (PropertyDefinition property in requestedProperties)
            {
                requestWriter.WriteElementString(null, property.LocalName, property.NamespaceUri, string.Empty);
            }

            requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
        }

        public override Uri Uri
        {
            get { return path; }
        }

        protected override string Method
        {
            get { return "REPORT"; }
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new MultiStatusResponse(response, getBody);
        }

        protected override void SetHeaders(HttpWebRequest httpRequest)
        {
            // Base headers come first, then the Depth header is appended using the "name: value"
            // string form.
            base.SetHeaders(httpRequest);
            httpRequest.Headers.Add("Depth: 1");
        }
    }
}
