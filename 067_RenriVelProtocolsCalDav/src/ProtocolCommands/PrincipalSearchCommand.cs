/*
 * Builds a principal-property-search REPORT body sent with Depth 0. Each query pairs a property
 * with a prefix, and because test is anyof, a principal matches when any one query does; the
 * requested properties are returned for each match.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class PrincipalSearchCommand : ReportCommand
    {
        public PrincipalSearchCommand (Uri path, bool applyToPrincipalCollectionSet, KeyValuePair<PropertyDefinition, string> [] queries, params PropertyDefinition [] requestedProperties) : base (path, "0")
        {
            requestWriter.WriteStartElement ("D", "principal-property-search", "DAV:");
            requestWriter.WriteAttributeString ("test", "anyof");

            // Each query becomes its own property-search element naming one property and a
            // starts-with match on the query's value; an empty query array writes none.
            foreach (var query in queries)
            {
                requestWriter.WriteStartElement ("property-search", "DAV:");

                requestWriter.WriteStartElement ("prop", "DAV:");
                requestWriter.WriteStartElement (query.Key.LocalName, query.Key.NamespaceUri);
                requestWriter.WriteEndElement ();
                requestWriter.WriteEndElement ();

                requestWriter.WriteStartElement ("match", "DAV:");
                requestWriter.WriteAttributeString ("match-type", "starts-with");
                requestWriter.WriteString (query.Value);
                requestWriter.WriteEndElement ();

                requestWriter.WriteEndElement ();
            }

            requestWriter.WriteStartElement ("prop", "DAV:");
            foreach (var requestedProperty in requestedProperties)
            {
                requestWriter.WriteElementString (null, requestedProperty.LocalName, requestedProperty.NamespaceUri, string.Empty);
            }
            requestWriter.WriteEndElement ();


            // When set, the search runs over the server's principal collections instead of only
            // the request URI.
            if (applyToPrincipalCollectionSet)
            {
                requestWriter.WriteElementString ("apply-to-principal-collection-set", "DAV:", string.Empty);
            }

            requestWriter.WriteEndElement ();
        }
    }
}
