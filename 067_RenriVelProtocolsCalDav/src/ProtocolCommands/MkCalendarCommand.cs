/*
 * Writes a MKCALENDAR request body that sets the new calendar's display name, optionally its
 * allowed component types, and any extra properties, all inside one set/prop block. The reply is
 * read by MkCalendarResponse, which counts only 201 Created as success.
 */
using HttpMethod = System.Net.Http.HttpMethod;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class MkCalendarCommand : XmlRequestCommand
    {
        internal MkCalendarCommand (Uri path, string name, ICollection<string> supportedCalendarComponents, params ProppatchItem[] properties) : base (path)
        {
            requestWriter.WriteStartElement ("C", "mkcalendar", "urn:ietf:params:xml:ns:caldav");
            requestWriter.WriteStartElement ("set", "DAV:");
            requestWriter.WriteStartElement ("prop", "DAV:");

            requestWriter.WriteStartElement ("displayname", "DAV:");
            requestWriter.WriteString (name);
            requestWriter.WriteEndElement ();

            // An empty collection writes no supported-calendar-component-set element at all,
            // rather than an empty one.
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

            // Each extra property becomes one element holding its new value; the null prefix lets
            // the writer reuse or declare a prefix for the property's namespace.
            foreach (var property in properties)
            {
                requestWriter.WriteElementString (null, property.PropertyName, property.PropertyNamespace, property.NewValue);
            }
            // These three calls close prop, set and mkcalendar, in that order.
            requestWriter.WriteEndElement ();
            requestWriter.WriteEndElement ();
            requestWriter.WriteEndElement ();
        }

        protected override string Method => "MKCALENDAR";

        public override IResponse CreateResponse (System.Net.Http.HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new MkCalendarResponse (response, cancellationToken);
        }
    }
}
