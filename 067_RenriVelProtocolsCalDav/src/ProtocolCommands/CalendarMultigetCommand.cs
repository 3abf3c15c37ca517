using System;
using System.Collections.Generic;
using System.Net.Http;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {
    /// <summary>
    /// The calendar-multiget REPORT generates the same multi-status response as a PROPFIND request, but in an efficient way if you have a large number of uris that you wish to find data about. 
    /// </summary>
    internal sealed class CalendarMultigetCommand : ReportCommand {
        /// <summary>
        /// No Depth is passed here, unlike the address book variant.
        /// </summary>
        public CalendarMultigetCommand(Uri path, ICollection<Uri> uris) : base(path, null) {

            requestWriter.WriteStartElement("C", "calendar-multiget", "urn:ietf:params:xml:ns:caldav");
            requestWriter.WriteStartElement("D", "prop", "DAV:");
            requestWriter.WriteElementString("D", "getetag", "DAV:", "");
            requestWriter.WriteElementString("C", "calendar-data", "urn:ietf:params:xml:ns:caldav", "");
            requestWriter.WriteEndElement(); // prop

            // Each href names one calendar object whose etag and data should come back.
            foreach (var uri in uris) {
                requestWriter.WriteElementString("D", "href", "DAV:", uri.OriginalString);
            }

            // Closes calendar-multiget after the hrefs.
            requestWriter.WriteEndElement(); 
        }
    }
}
