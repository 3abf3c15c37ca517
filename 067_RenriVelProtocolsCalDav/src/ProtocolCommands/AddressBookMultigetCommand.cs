using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {
    /// <summary>
    /// The addressbook-multiget REPORT generates the same multi-status response as a PROPFIND request, but in an efficient way if you have a large number of uris that you wish to find data about.
    /// </summary>
    internal sealed class AddressBookMultigetCommand : ReportCommand {
        /// <summary>
        /// Depth 0 because the hrefs list the wanted cards directly; the collection's members are
        /// not walked.
        /// </summary>
        public AddressBookMultigetCommand(Uri folderPath, ICollection<Uri> uris)
            : base(folderPath, "0") {
                requestWriter.WriteStartElement("C", "addressbook-multiget", "urn:ietf:params:xml:ns:carddav");
                requestWriter.WriteStartElement("D", "prop", "DAV:");
                requestWriter.WriteElementString("D", "getetag", "DAV:", "");
                requestWriter.WriteElementString("C", "address-data", "urn:ietf:params:xml:ns:carddav", "");
                requestWriter.WriteEndElement(); // prop

                // One href per requested card; OriginalString is sent so the server receives the
                // path exactly as it was stored.
                foreach (var uri in uris) {
                    requestWriter.WriteElementString("D", "href", "DAV:", uri.OriginalString);
                }

                // Closes addressbook-multiget; it must follow the hrefs, which sit beside prop
                // inside it.
                requestWriter.WriteEndElement(); 
        }
    }
}
