/*
 * Writes an extended MKCOL request body that creates a collection and sets its display name, its
 * resource types, optionally its allowed calendar components, and any extra properties in one
 * set/prop block. The reply goes through MkCalendarResponse, so success again means 201 Created.
 */
using HttpMethod = System.Net.Http.HttpMethod;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class MkColCommand : XmlRequestCommand
    {
        internal MkColCommand (Uri path, string name, Dictionary<string, string> resourceTypes, ICollection<string> supportedCalendarComponents, params ProppatchItem[] properties) : base (path)
        {
            // mkcol binds DAV: as the default namespace, so the unqualified set, prop,
            // displayname, resourcetype and collection elements below all fall in DAV:.
            requestWriter.WriteStartElement ("mkcol", "DAV:");
            requestWriter.WriteStartElement ("set");
            requestWriter.WriteStartElement ("prop");

            requestWriter.WriteStartElement ("displayname");
            requestWriter.WriteString (name);
            requestWriter.WriteEndElement ();

            // resourcetype always contains collection, followed by one empty element per
            // dictionary entry, named by the entry's value and placed in the namespace given by
            // its key.
            requestWriter.WriteStartElement ("resourcetype");
            requestWriter.WriteElementString ("collection", null);
            foreach (var pair in resourceTypes)
            {
                requestWriter.WriteElementString (pair.Value, pair.Key, null);
            }
            requestWriter.WriteEndElement ();

            // As in MKCALENDAR, an empty collection writes no component-set element.
            if (supportedCalendarComponents.Count > 0)
            {
                requestWriter.WriteStartElement ("C", "supported-calendar-component-set", "urn:ietf:params:xml:ns:caldav");
                foreach (var component in supportedCalendarComponents)
                {
                    requestWriter.WriteStartElement ("C", "comp", "urn:ietf:params:xml:ns:caldav");
                    requestWriter.WriteAttributeString ("name", component);
                    requestWriter.WriteEndElement ();
                }
                requestWriter.WriteEndElement ();
            }

            foreach (var property in properties)
            {
                requestWriter.WriteElementString (null, property.PropertyName, property.PropertyNamespace, property.NewValue);
            }
            requestWriter.WriteEndElement ();
            requestWriter.WriteEndElement ();
            requestWriter.WriteEndElement ();
        }

        protected override string Method => "MKCOL";

        public override IResponse CreateResponse (System.Net.Http.HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new MkCalendarResponse (response, cancellationToken);
        }
    }
}
