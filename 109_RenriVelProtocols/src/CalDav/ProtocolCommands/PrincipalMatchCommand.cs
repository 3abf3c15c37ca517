/*
 * Builds a DAV principal-match REPORT body that selects principals either by the owner property or
 * as the authenticated user. It lists the properties to return and parses the reply as
 * multi-status.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
	using RenriVel.Accounts.AccessControl;

    internal class PrincipalMatchCommand : XmlRequestCommand
    {
        /// <summary>
        /// Creates new PrincipalMatchCommand instance.
        /// </summary>
        /// <param name="path">Absolute or relative url of the resource collection to do the search in (can be root)</param>
        internal PrincipalMatchCommand(Uri path, PrincipalReference principal, params PropertyDefinition[] requestedProperties)
        {
            this.path = path;

            this.requestWriter.WriteStartElement("D", "principal-match", "DAV:");
            // Owner writes principal-property containing an empty owner element, and Authenticated
            // writes an empty self element. Any other type throws NotSupportedException during
            // construction, before anything is sent.
            switch (principal.Type)
            {
                case PrincipalReferenceType.Owner:
                    this.requestWriter.WriteStartElement("D", "principal-property", "DAV:");
                    this.requestWriter.WriteElementString("D", "owner", "DAV:", String.Empty);
                    this.requestWriter.WriteEndElement();
                    break;

                case PrincipalReferenceType.Authenticated:
                    this.requestWriter.WriteElementString("D", "self", "DAV:", String.Empty);
                    break;

                default:
                    throw new NotSupportedException();
            }

            this.requestWriter.WriteStartElement("D", "prop", "DAV:");
            foreach (PropertyDefinition requestedProperty in requestedProperties)
            {
                // A null prefix lets the writer pick or declare a prefix for each property's
                // namespace. The elements are empty because only the property names are requested.
                this.requestWriter.WriteElementString(null, requestedProperty.LocalName, requestedProperty.NamespaceUri, "");
            }
            this.requestWriter.WriteEndElement();

            // Closes principal-match; prop was closed just above, so the body is complete here.
            this.requestWriter.WriteEndElement();
        }

        protected Uri path;

        public override Uri Uri
        {
            get { return this.path; }
        }

        protected override string Method
        {
            get { return "REPORT"; }
        }

        public override IResponse CreateResponse(System.Net.HttpWebResponse response, Func<System.Net.HttpWebResponse, System.IO.Stream> getBody)
        {
            return new MultiStatusResponse(response, getBody);
        }
    }
}
