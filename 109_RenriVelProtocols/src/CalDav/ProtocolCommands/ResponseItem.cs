/*
 * Holds one entry of a multi-status reply: its href, status, ETag and properties keyed by local
 * name. The XmlReader constructor walks a response element, its propstat blocks and their prop
 * children, skipping anything it does not recognise. Element names are matched on local name
 * alone, whatever their namespace.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Xml;
    using RenriVel.Collections;

    internal class ResponseItem
    {
        /// <summary>
        /// Same runtime check as in PutResponse: a fixed numeric UriKind under Mono,
        /// RelativeOrAbsolute otherwise.
        /// </summary>
        private static readonly UriKind UriKindRelativeOrAbsolute = Type.GetType("Mono.Runtime") == null ?
            UriKind.RelativeOrAbsolute : (UriKind)300;

        private Uri uri;
        private string etag;
        private HttpStatusCode status;
        private Dictionary<string, Property> properties;

        public Uri Uri
        {
            get { return this.uri; }
        }

        public string Etag
        {
            get { return this.etag; }
        }

        public HttpStatusCode Status
        {
            get { return this.status; }
        }

        public Dictionary<string, Property> Properties
        {
            get { return this.properties; }
        }

        public ResponseItem(Uri uri, string etag, HttpStatusCode status, Dictionary<string, Property> properties)
        {
            this.uri = uri;
            this.etag = etag;
            this.status = status;
            this.properties = properties;
        }

        public ResponseItem(XmlReader responseReader)
        {
            this.properties = new Dictionary<string, Property>();
            // An item without its own status element reports OK.
            this.status = HttpStatusCode.OK;
            responseReader.ReadStartElement();
            while (responseReader.IsStartElement())
            {
                string localName = responseReader.LocalName;
                if (localName == "href")
                {
                    // The href is kept as given, possibly relative; MultiStatusResponse resolves
                    // it against the response URI.
                    this.uri = new Uri(responseReader.ReadElementContentAsString(), UriKindRelativeOrAbsolute);
                }
                else if (localName == "status")
                {
                    this.status = GetStatusCode(responseReader.ReadElementContentAsString());
                }
                else if (localName == "propstat" && !responseReader.IsEmptyElement)
                {
                    PropStat propStat = new PropStat();
                    responseReader.Read();
                    while (responseReader.IsStartElement())
                    {
                        localName = responseReader.LocalName;
                        if (localName == "status")
                        {
                            propStat.Status = GetStatusCode(responseReader.ReadElementContentAsString());
                        }
                        else if (localName == "responsedescription")
                        {
                            propStat.ResponseDescription = responseReader.ReadElementContentAsString();
                        }
                        else if (localName == "prop")
                        {
                            // An empty prop is stepped over so the loop moves on to the next
                            // propstat child.
                            if (responseReader.IsEmptyElement)
                            {
                                responseReader.Read();
                                continue;
                            }

                            responseReader.ReadStartElement();
                            while (responseReader.IsStartElement())
                            {
                                localName = responseReader.LocalName;
                                if (localName == "getetag")
                                {
                                    // The ETag goes into Etag only and is not added to Properties;
                                    // with several propstats, the last one read wins.
                                    this.etag = responseReader.ReadElementContentAsString();
                                }
                                else if (localName == "getcontenttype" || localName == "displayname" || localName == "xmpp-uri"
                                    || localName == "calendar-data" || localName == "address-data" || localName == "calendar-user-type"
                                    || localName == "calendar-color")
                                {
                                    // These known names are stored as their text content, or an
                                    // empty string for a self-closing element, which Skip steps
                                    // past.
                                    string propertyValue = String.Empty;
                                    string property = responseReader.LocalName;
                                    if (!responseReader.IsEmptyElement)
                                    {
                                        propertyValue = responseReader.ReadElementContentAsString();
                                    }
                                    else
                                    {
                                        responseReader.Skip();
                                    }

                                    this.properties[property] = new Property(propertyValue, propStat);
                                }
                                else
                                {
                                    // Any other property is stored as its full outer XML,
                                    // including tags and attributes. Keys are local names only, so
                                    // a same-named property from another namespace or a later
                                    // propstat overwrites the earlier one.
                                    this.properties[responseReader.LocalName] = new Property(responseReader.ReadOuterXml(), propStat);
                                }
                            }

                            responseReader.ReadEndElement();
                        }
                        else
                        {
                            responseReader.Skip();
                        }
                    }

                    // Consumes the propstat end tag; each Property created above was given the
                    // propstat it came from.
                    responseReader.ReadEndElement();
                }
                else
                {
                    // Everything other than href, status and a non-empty propstat is skipped
                    // whole, including an empty propstat element.
                    responseReader.Skip();
                }
            }

            responseReader.ReadEndElement();
        }

        protected static HttpStatusCode GetStatusCode(string status)
        {
            // Takes the three characters starting at index 9 of an HTTP status line: "HTTP/1.1 404
            // Not Found" gives "404", and so 404 NotFound. A shorter string throws
            // ArgumentOutOfRangeException, and non-digits throw FormatException.
            return (HttpStatusCode)Convert.ToInt32(status.Substring(9, 3));
        }
    }
}
