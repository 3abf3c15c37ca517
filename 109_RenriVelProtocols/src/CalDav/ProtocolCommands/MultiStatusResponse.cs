/*
 * Parses a WebDAV multi-status (207) reply into response items keyed by absolute URI, plus an
 * optional sync token. The constructor does all the parsing, using the XML reader and stream set
 * up by the base class, and then closes the HTTP response. The properties only expose these stored
 * results. For any other status the XML is not parsed, and the raw body text is kept as an
 * additional message.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Xml;
    using RenriVel.Collections;

    internal sealed class MultiStatusResponse : XmlResponse
    {
        private string statusMessage;
        private string statusAdditionalMessage;
        private string syncToken;
        private HttpStatusCode statusCode;
        /// <summary>
        /// Keyed by each item's href resolved against the response URI; a later item with the same
        /// resolved URI replaces an earlier one.
        /// </summary>
        private Dictionary<string, ResponseItem> items = new Dictionary<string, ResponseItem>();

        public MultiStatusResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
            : base(response, getBody)
        {
            this.statusCode = response.StatusCode;
            this.statusMessage = response.StatusDescription;
            try
            {
                if (Success)
                {
                    // Advances past any XML declaration so the reader rests on the first other
                    // node, expected to be the multistatus root.
                    while (this.responseReader.Read() && this.responseReader.NodeType == XmlNodeType.XmlDeclaration)
                    {
                    }

                    if (responseReader.IsStartElement() && responseReader.LocalName == "multistatus" && responseReader.NamespaceURI == "DAV:")
                    {
                        responseReader.Read();
                        // A sync token is accepted either before the list of responses or after
                        // it; whichever is read last wins.
                        if (responseReader.IsStartElement() && responseReader.LocalName == "sync-token" && responseReader.NamespaceURI == "DAV:")
                        {
                            syncToken = responseReader.ReadElementContentAsString();
                        }

                        // Both response and sync-response elements in the DAV: namespace become
                        // items; the loop stops at the first element that is neither.
                        while (responseReader.IsStartElement() && (responseReader.LocalName == "response" || responseReader.LocalName == "sync-response") && responseReader.NamespaceURI == "DAV:")
                        {
                            ResponseItem responseItem;
                            // The subtree reader keeps ResponseItem inside this one element.
                            // Disposing it leaves the outer reader on the element's end tag, which
                            // ReadEndElement consumes so the loop sees the next sibling.
                            using (XmlReader responseSubtree = responseReader.ReadSubtree())
                            {
                                responseItem = new ResponseItem(responseSubtree);
                            }

                            responseReader.ReadEndElement();
                            if (responseItem.Uri != null)
                            {
                                this.items[new Uri(response.ResponseUri, responseItem.Uri).ToString()] = responseItem;
                            }
                        }

                        if (responseReader.IsStartElement() && responseReader.LocalName == "sync-token" && responseReader.NamespaceURI == "DAV:")
                        {
                            syncToken = responseReader.ReadElementContentAsString();
                        }
                    }
                }
                else
                {
                    try
                    {
                        // For replies other than 207 the body is kept as plain text. A
                        // ProtocolViolationException while reading leaves the message unset, which
                        // StatusAdditionalMessage reports as an empty string.
                        using(StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            this.statusAdditionalMessage = reader.ReadToEnd();
                        }
                    }
                    catch (ProtocolViolationException)
                    {
                    }
                }
            }
            catch (XmlException e)
            {
                // When the stream can be rewound, the whole body is attached to the exception data
                // before the rethrow, so the caller gets the original XmlException and stack
                // trace.
                if (this.responseStream.CanSeek)
                {
                    this.responseStream.Seek(0, SeekOrigin.Begin);
                    e.Data.Add("Multiresponse content: ", new StreamReader(this.responseStream).ReadToEnd());
                }

                throw;
            }

            response.Close();
        }

        /// <summary>
        /// Gets a collection of response items
        /// </summary>
        public Dictionary<string, ResponseItem> Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// Gets the latest synchronization token, if present in the standard multi-status response.
        /// </summary>
        public string SyncToken
        {
            get
            {
                return this.syncToken;
            }
        }

        public override bool Success
        {
            get
            { 
                // Only 207 Multi-Status counts as success; 200 or any other code does not.
                return this.statusCode == (HttpStatusCode)207;
            }
        }

        public override HttpStatusCode StatusCode
        {
            get { return this.statusCode; }
        }

        public override string StatusMessage
        {
            get { return this.statusMessage ?? String.Empty; }
        }

        public string StatusAdditionalMessage
        {
            get { return this.statusAdditionalMessage ?? String.Empty; }
        }

        protected override bool ParseResponse(HttpWebResponse response)
        {
            return response.StatusCode == (HttpStatusCode)207;
        }
    }
}
