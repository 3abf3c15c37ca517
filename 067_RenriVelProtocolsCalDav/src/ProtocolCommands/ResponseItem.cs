/*
 * Parses one WebDAV multistatus "response" element into its href, overall status, ETag and a
 * name-keyed dictionary of properties. The XML constructor walks the element with a forward-only
 * XmlReader, descending through propstat and prop children and skipping anything it does not
 * recognise. Each property keeps a reference to the PropStat it came from, so its per-property
 * status and description travel with it. A second constructor builds the same item directly from
 * values already known.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal class ResponseItem
    {
        private readonly Uri uri;
        private readonly string etag;
        private readonly HttpStatusCode status;
        private readonly Dictionary<string, Property> properties;

        public Uri Uri => uri;
        public string Etag => etag;
        public HttpStatusCode Status => status;
        public Dictionary<string, Property> Properties => properties;

        public ResponseItem(Uri uri, string etag, HttpStatusCode status, Dictionary<string, Property> properties)
        {
            this.uri = uri;
            this.etag = etag;
            this.status = status;
            this.properties = properties;
        }

        /// <summary>
        /// The reader must be positioned on the response start element and is left just after its
        /// end element, so a caller can loop over sibling responses.
        /// </summary>
        public ResponseItem(XmlReader responseReader)
        {
            properties = new Dictionary<string, Property>();
            // Defaults to OK because servers may omit a response-level status and report status
            // only inside propstat.
            status = HttpStatusCode.OK;

            responseReader.ReadStartElement();

            while (responseReader.IsStartElement())
            {
                switch (responseReader.LocalName)
                {
                    case "href":
                        // Read as relative or absolute, since servers commonly return a path such
                        // as /calendars/user/ rather than a full URL.
                        uri = new Uri(responseReader.ReadElementContentAsString(), UriKindEx.RelativeOrAbsolute);
                        break;
                    case "status":
                        status = GetStatusCode(responseReader.ReadElementContentAsString());
                        break;
                    case "propstat":
                        if (responseReader.IsEmptyElement)
                        {
                            responseReader.Read();
                            break;
                        }

                        // One PropStat is shared by every property found under this propstat, so
                        // its status and description, even when they appear after the prop
                        // element, end up on all of them.
                        var propStat = new PropStat();

                        responseReader.Read();

                        while (responseReader.IsStartElement())
                        {
                            switch (responseReader.LocalName)
                            {
                                case "status":
                                    propStat.Status = GetStatusCode(responseReader.ReadElementContentAsString());
                                    break;
                                case "responsedescription":
                                    propStat.ResponseDescription = responseReader.ReadElementContentAsString();
                                    break;
                                case "prop":
                                    if (responseReader.IsEmptyElement)
                                    {
                                        responseReader.Read();
                                        break;
                                    }

                                    responseReader.ReadStartElement();

                                    while (responseReader.IsStartElement())
                                    {
                                        switch (responseReader.LocalName)
                                        {
                                            case "getetag":
                                                // The ETag is stored on the item rather than in the
                                                // properties; if several propstats carry one, the
                                                // last one read wins.
                                                etag = responseReader.ReadElementContentAsString();
                                                break;
                                            case "getcontenttype":
                                            case "calendar-color":
                                            case "displayname":
                                            case "xmpp-uri":
                                            // These known properties are stored as their text
                                            // content; an empty element such as <displayname/> is
                                            // skipped and stored as an empty string.
                                            case "calendar-data":
                                            case "address-data":
                                            case "calendar-user-type":
                                            case "sync-token":
                                                var value = string.Empty;

                                                var name = responseReader.LocalName;

                                                if (!responseReader.IsEmptyElement)
                                                {
                                                    value = responseReader.ReadElementContentAsString();
                                                }
                                                else
                                                {
                                                    responseReader.Skip();
                                                }

                                                properties[name] = new Property(value, propStat);
                                                break;
                                            default:
                                                // Any other property is kept as its raw outer XML so
                                                // callers can parse structured values themselves; a
                                                // repeated name overwrites the earlier entry.
                                                properties[responseReader.LocalName] = new Property(responseReader.ReadOuterXml(), propStat);
                                                break;
                                        }
                                    }

                                    responseReader.ReadEndElement();
                                    break;
                                default:
                                    responseReader.Skip();
                                    break;
                            }
                        }

                        responseReader.ReadEndElement();
                        break;
                    default:
                        responseReader.Skip();
                        break;
                }
            }

            responseReader.ReadEndElement();

            // The href is checked only after the whole element is consumed, so a response lacking
            // it still leaves the reader past its end before the exception.
            if (uri is null)
            {
                throw new FormatException("Missing href in response");
            }
        }

        protected static HttpStatusCode GetStatusCode(string status)
        {
            // Reads the three digits that follow the fixed nine-character HTTP version prefix:
            // "HTTP/1.1 404 Not Found" gives 404; a shorter or non-numeric line throws.
            return (HttpStatusCode)int.Parse(status.Substring(9, 3), NumberStyles.Integer, null);
        }
    }
}
