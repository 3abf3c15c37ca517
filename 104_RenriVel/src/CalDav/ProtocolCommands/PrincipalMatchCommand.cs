/*
 * Builds the XML body of a principal-match REPORT in its constructor. The body names either the
 * current user (self) or the owner property as the principal to match, followed by a prop list of
 * the requested properties, each written as an empty element in its own namespace. Any other
 * principal type throws before the prop list is written, so no command object is produced for it.
 * Replies go to MultiStatusResponse.
 */
using System;
using System.IO;
using System.Net;
using RenriVel.AccessControl;
using RenriVel.IO;

namespace RenriVel.CalDav.ProtocolCommands
{
    /// <summary>
    /// Sends principal-match requests to the server.
    /// </summary>
    internal class PrincipalMatchCommand : XmlRequestCommand
    {
        #region fields

        protected Uri path;

        #endregion

        /// <summary>
        /// Note: only self or owner are supported, other principal types are rejected
        /// </summary>
        internal PrincipalMatchCommand(Uri path, PrincipalReference principal, params PropertyDefinition[] requestedProperties)
        {
            this.path = path;

            requestWriter.WriteStartElement("D", "principal-match", DavNamespaceUri);
            // Only Self and Owner produce a body; Group and any other value fall through to the
            // exception.
            switch (principal.Type)
            {
                case PrincipalReferenceType.Self:
                    // There should be no href, just the dav:self element
                    requestWriter.WriteElementString("D", "self", DavNamespaceUri, string.Empty);
                    break;

                // For an owner match, the owner element is wrapped in principal-property, so the
                // match is made against that property of the resources under the path.
                case PrincipalReferenceType.Owner:
                    requestWriter.WriteStartElement("D", "principal-property", DavNamespaceUri);
                    requestWriter.WriteElementString("D", "owner", DavNamespaceUri, string.Empty);
                    requestWriter.WriteEndElement();
                    break;

                case PrincipalReferenceType.Group:
                default:
                    throw new NotSupportedException();
            }
            // Written after the principal choice; an empty requestedProperties array still
            // produces an empty prop element.
            requestWriter.WriteStartElement("D", "prop", DavNamespaceUri);
            {
                foreach (var property in requestedProperties)
                {
                    // A null prefix lets the writer pick or declare a prefix for each property's
                    // namespace.
                    requestWriter.WriteElementString(null, property.LocalName, property.NamespaceUri, string.Empty);
                }
            }

            // Closes prop; the next call closes principal-match.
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
    }
}
