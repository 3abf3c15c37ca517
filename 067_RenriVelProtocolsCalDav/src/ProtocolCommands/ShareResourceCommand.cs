/*
 * Sends a WebDAV sharing POST that grants one sharee a single access level on a resource. The
 * constructor reduces the given privilege set to one share-access value and writes the
 * share-resource body, and Prepare swaps the content type to the sharing media type after the base
 * class has built the request content.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal class ShareResourceCommand : XmlRequestCommand
    {
        protected override string Method => "POST";

        public ShareResourceCommand(Uri path, Uri shareeUri, PrivilegeSet privileges) : base(path)
        {
            string shareField = null;

            // Only DAV: privileges count; no-access and read-write end the search at once, while
            // read is remembered and can still be replaced by a later no-access or read-write, so
            // {read, read-write} gives "read-write".
            foreach (Privilege privilege in privileges)
            {
                if (privilege.NamespaceUri != "DAV:") continue;

                if (privilege.Name == "no-access")
                {
                    shareField = privilege.Name;
                    break;
                }
                if (privilege.Name == "read-write")
                {
                    shareField = privilege.Name;
                    break;
                }
                if (privilege.Name == "read")
                {
                    shareField = privilege.Name;
                }
            }

            // A set with none of the three supported DAV: privileges cannot be expressed as a
            // share and is rejected.
            if (shareField is null)
            {
                throw new NotSupportedException();
            }

            requestWriter.WriteStartElement("D", "share-resource", "DAV:");
                requestWriter.WriteStartElement("sharee", "DAV:");
                    requestWriter.WriteElementString("href", "DAV:", shareeUri.ToString());
                    requestWriter.WriteStartElement("share-access", "DAV:");
                        requestWriter.WriteStartElement(shareField, "DAV:");
                        requestWriter.WriteEndElement();
                    requestWriter.WriteEndElement();
                requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
        }

        public override void Prepare(HttpRequestMessage httpRequest)
        {
            // The base call must run first, since it creates the request content whose header is
            // replaced here.
            base.Prepare(httpRequest);

            httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/davsharing+xml") { CharSet = "utf-8" };
        }

        public override IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new PostResponse(response, cancellationToken);
        }
    }
}
