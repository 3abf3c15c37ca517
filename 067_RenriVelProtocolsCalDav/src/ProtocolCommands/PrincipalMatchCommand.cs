/*
 * Builds a principal-match REPORT body, sent without a Depth header, that matches principals
 * either through resources' owner property or as the current user, and asks for the listed
 * properties of each match.
 */
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class PrincipalMatchCommand : ReportCommand
    {

        public PrincipalMatchCommand(Uri path, PrincipalReference principal, params PropertyDefinition [] requestedProperties)
            : base(path, null)
        {
            requestWriter.WriteStartElement("D", "principal-match", "DAV:");

            // All becomes a principal-property test on owner and Self becomes a self element; any
            // other reference type throws NotSupportedException before the prop block is written.
            switch (principal.Type)
            {
                case PrincipalReferenceType.All:
                    requestWriter.WriteStartElement("D", "principal-property", "DAV:");
                    requestWriter.WriteElementString("D", "owner", "DAV:", string.Empty);
                    requestWriter.WriteEndElement();
                    break;
                case PrincipalReferenceType.Self:
                    requestWriter.WriteElementString("D", "self", "DAV:", string.Empty);
                    break;

                default:
                    throw new NotSupportedException();
            }


            requestWriter.WriteStartElement("D", "prop", "DAV:");
            foreach (var requestedProperty in requestedProperties)
            {
                // Each requested property is written as an empty element, which names it without
                // giving a value.
                requestWriter.WriteElementString (null, requestedProperty.LocalName, requestedProperty.NamespaceUri, "");
            }
            requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
        }
    }
}
