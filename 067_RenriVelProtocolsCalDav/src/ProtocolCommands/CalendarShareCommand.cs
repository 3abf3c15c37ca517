/*
 * Builds a POST body for calendar sharing in the calendarserver.org namespace, from the given
 * privilege set, that either removes a sharee or grants it read or read-write access; Prepare
 * labels the body as UTF-8 XML and the reply becomes a PostResponse.
 */
using System;
using System.Net.Http;
using System.Threading;
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal class CalendarShareCommand : XmlRequestCommand {
        protected override string Method {
            get { return "POST"; }
        }

        public CalendarShareCommand(Uri path, Uri shareeUri, PrivilegeSet privileges)
            : base(path) {

            // first, let's process the privileges 
            string operation = null;
            // Privileges outside the calendarserver.org namespace are ignored. No-access takes
            // effect at once, read-write ends the scan, and read is kept only until a later
            // read-write replaces it, so a set holding read and read-write yields read-write.
            foreach (var privilege in privileges) {
                if (privilege.NamespaceUri != "http://calendarserver.org/ns/") continue;
                
                if (privilege.Name == "no-access") {
                    requestWriter.WriteStartElement("CS", "share", "http://calendarserver.org/ns/");
					// A remove element carrying the sharee's href withdraws the share, and the
					// constructor returns without looking at further privileges.
					requestWriter.WriteStartElement("remove", "http://calendarserver.org/ns/");
                    requestWriter.WriteElementString("href", "DAV:", shareeUri.ToString());
					requestWriter.WriteEndElement();
					return;
				}

                if (privilege.Name == "read-write") {
                    operation = privilege.Name;
                    break;
                }

                if (privilege.Name == "read") {
                    operation = privilege.Name;
                }

            }

            // Neither read nor read-write was found, for example in an empty set, so no share
            // request can be built.
            if (operation == null) {
                throw new NotSupportedException();
            }

            requestWriter.WriteStartElement("CS", "share", "http://calendarserver.org/ns/");
			requestWriter.WriteStartElement("set", "http://calendarserver.org/ns/");
			requestWriter.WriteElementString("href", "DAV:", shareeUri.ToString());
			requestWriter.WriteStartElement(operation, "http://calendarserver.org/ns/");
			requestWriter.WriteEndElement();
			requestWriter.WriteEndElement();
        }

        public override void Prepare(HttpRequestMessage httpRequest) {
            base.Prepare(httpRequest);
			httpRequest.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/xml") { CharSet = "utf-8" };
        }

        public override IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            return new PostResponse(response, cancellationToken);
        }
    }
}
