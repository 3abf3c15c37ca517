/*
 * Parses a WebDAV 207 multistatus reply into per-resource items keyed by canonical absolute URI,
 * plus an optional sync token and, on request, the root element's attributes. All parsing happens
 * in the constructor over the reader supplied by XmlResponse, and each response element is handed
 * to ResponseItem as a subtree. Any other status leaves the items empty and stores the raw body
 * text instead. PropertyDefinition, Property and PropStat are small holders that name a property
 * and carry its value and status.
 */
using System.Net;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal class PropertyDefinition
    {
        public PropertyDefinition (string namespaceUri, string localName)
        {
            NamespaceUri = namespaceUri;
            LocalName = localName;
        }
        public string NamespaceUri
        {
            get;
            private set;
        }

        public string LocalName
        {
            get;
            private set;
        }
    }


    internal class Property
    {
        public Property (string value, PropStat propertyStatus)
        {
            Value = value;
            PropertyStatus = propertyStatus;
        }

        public string Value
        {
            get; set;
        }

        public PropStat PropertyStatus
        {
            get; set;
        }
    }

    internal class PropStat
    {
        public PropStat(HttpStatusCode status, string responseDescription)
        {
            this.Status = status;
            this.ResponseDescription = responseDescription;
        }

        /// <summary>
        /// A default PropStat carries status 0 and an empty description.
        /// </summary>
        public PropStat() : this (default, string.Empty) { }

        public HttpStatusCode Status
        {
            get; set;
        }

        public string ResponseDescription
        {
            get; set;
        }
    }

    internal sealed class MultiStatusResponse: XmlResponse
    {
        private readonly string statusMessage;
        private readonly HttpStatusCode statusCode;
        /// <summary>
        /// Stays null unless the constructor was asked to fetch namespaces; keys are attribute
        /// local names, so xmlns:D is stored under D.
        /// </summary>
        public Dictionary<string, string>? Namespaces;
        private readonly Dictionary<string, ResponseItem> items = new Dictionary<string, ResponseItem> ();
        private readonly string? statusAdditionalMessage = string.Empty;
        private readonly string? syncToken = string.Empty;

        public MultiStatusResponse (HttpResponseMessage response, CancellationToken cancellationToken, bool fetchNamespaces = false)
            : base (response, cancellationToken)
        {
            this.statusCode = response.StatusCode;
            this.statusMessage = response.ReasonPhrase ?? "";

            try
            {
                // Success reads statusCode, so statusCode must be assigned before this point.
                if (Success)
                {
                    // Skips past any XML declaration to reach the first real node.
                    while (this.responseReader.Read () && this.responseReader.NodeType == XmlNodeType.XmlDeclaration) { }

                    if (this.responseReader.IsStartElement () && this.responseReader.LocalName == "multistatus"
                        && this.responseReader.NamespaceURI == "DAV:")
                    {
                        int i;

                        if (fetchNamespaces)
                        {
                            Namespaces = new Dictionary<string, string> ();

                            // Every attribute on the root is copied, namespace declarations and
                            // others alike; a repeated local name keeps the last value.
                            for (i = 0; i < this.responseReader.AttributeCount; i++)
                            {
                                this.responseReader.MoveToAttribute (i);
                                Namespaces[this.responseReader.LocalName] = this.responseReader.Value;
                            }
                        }

                        // Moves off the root start element to its first child; IsStartElement
                        // below skips whitespace before it tests the node.
                        this.responseReader.Read ();

                        // The sync token is accepted either before the response list or after it,
                        // so both positions are checked.
                        if (this.responseReader.IsStartElement () && this.responseReader.LocalName == "sync-token" && this.responseReader.NamespaceURI == "DAV:")
                        {
                            this.syncToken = this.responseReader.ReadElementContentAsString ();
                        }

                        // Loops over consecutive DAV: response or sync-response elements, stops at
                        // the first sibling that is neither, and ignores anything after it.
                        while (this.responseReader.IsStartElement () && (this.responseReader.LocalName == "response" || this.responseReader.LocalName == "sync-response") && this.responseReader.NamespaceURI == "DAV:")
                        {
                            ResponseItem parsedItem;
                            using (XmlReader xmlReader = this.responseReader.ReadSubtree ())
                            {
                                parsedItem = new ResponseItem (xmlReader);
                            }
                            // Consumes the response element's end tag after its subtree reader is
                            // disposed, so the next sibling becomes current.
                            this.responseReader.ReadEndElement ();
                            if (parsedItem.Uri != null)
                            {
                                // The href is resolved against ResponseUri and canonicalised, so
                                // relative and absolute forms of one resource share a key; a later
                                // duplicate replaces the earlier item, and items without a URI are
                                // dropped.
                                this.items[UriUtils.ToCanonicalString (new Uri (this.ResponseUri, parsedItem.Uri))] = parsedItem;
                            }
                        }

                        if (this.responseReader.IsStartElement () && this.responseReader.LocalName == "sync-token" && this.responseReader.NamespaceURI == "DAV:")
                        {
                            this.syncToken = this.responseReader.ReadElementContentAsString ();
                        }
                    }
                }
                else
                {
                    // The error body is read synchronously, blocking until the whole content is
                    // available.
                    this.statusAdditionalMessage = response.Content
                        .ReadAsStringAsync (cancellationToken)
                        .GetAwaiter().GetResult();
                }
            }
            catch (XmlException xmlException)
            {
                // When the stream can seek, the whole body is rewound and attached to the
                // exception's Data, and the exception is then rethrown unchanged.
                if (this.responseStream != null && this.responseStream.CanSeek)
                {
                    this.responseStream.Seek (0, SeekOrigin.Begin);
                    xmlException.Data.Add ("Multiresponse content: ", new StreamReader (this.responseStream).ReadToEnd ());
                }
                throw;
            }
        }

        public Dictionary<string, ResponseItem> Items => items;

        public string SyncToken => this.syncToken ?? string.Empty;

        public override bool Success => (this.statusCode == (HttpStatusCode)207);

        public override HttpStatusCode StatusCode => this.statusCode;

        public override string StatusMessage => this.statusMessage ?? "";

        public string StatusAdditionalMessage => this.statusAdditionalMessage ?? "";

        protected override bool ParseResponse(HttpResponseMessage response)
        {
            return response.StatusCode == (HttpStatusCode)207;
        }
    }
}
