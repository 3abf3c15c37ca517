/*
 * Builds the XML body of a MKCALENDAR request in its constructor, using the requestWriter
 * inherited from XmlRequestCommand. The body holds the display name and, when any components are
 * given, the list of component types the new calendar may hold. The Uri and Method overrides tell
 * the base class where and how to send that body, and CreateResponse hands the reply to
 * MkCalendarResponse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RenriVel.IO;

namespace RenriVel.CalDav.ProtocolCommands
{
    /// <summary>
    /// Creates a new calendar on the server.
    /// </summary>
    internal class MkCalendarCommand : XmlRequestCommand
    {
        #region fields

        private Uri uri;

        #endregion

        internal MkCalendarCommand(Uri path, string name, ICollection<string> supportedCalendarComponents)
        {
            uri = path;

            // The nesting is mkcalendar > set > prop > properties; the three WriteEndElement calls
            // at the end close prop, set and mkcalendar in that order.
            requestWriter.WriteStartElement("C", "mkcalendar", CalDavNamespaceUri);
            requestWriter.WriteStartElement("set", DavNamespaceUri);
            requestWriter.WriteStartElement("prop", DavNamespaceUri);

            requestWriter.WriteStartElement("displayname", DavNamespaceUri);
            requestWriter.WriteString(name);
            requestWriter.WriteEndElement();

            // An empty collection omits the whole element. A null collection throws here, before
            // any component is written.
            if (supportedCalendarComponents.Count > 0)
            {
                requestWriter.WriteStartElement("C", "supported-calendar-component-set", CalDavNamespaceUri);

                // Each name becomes an empty comp element with a name attribute; for example
                // {"VEVENT", "VTODO"} produces two comp elements.
                foreach (string s in supportedCalendarComponents)
                {
                    requestWriter.WriteStartElement("C", "comp", CalDavNamespaceUri);
                    requestWriter.WriteAttributeString("name", s);
                    requestWriter.WriteEndElement();
                }

                requestWriter.WriteEndElement();
            }

            requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();

            requestWriter.WriteEndElement();
        }

        public override Uri Uri
        {
            get { return uri; }
        }

        protected override string Method
        {
            get { return "MKCALENDAR"; }
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new MkCalendarResponse(response, getBody);
        }
    }
}
