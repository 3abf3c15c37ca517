/*
 * Builds a PROPPATCH body that sets and removes properties on one resource, and parses the reply
 * as multistatus. ProppatchItem names a property by local name and namespace and carries the value
 * to write; the MKCOL and MKCALENDAR builders use it too.
 */
using System.Net.Http;
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal class ProppatchCommand : XmlRequestCommand
    {
        internal ProppatchCommand (Uri path, IEnumerable<ProppatchItem> setItems, IEnumerable<ProppatchItem> removeItems)
            : base (path)
        {
            requestWriter.WriteStartElement ("D", "propertyupdate", "DAV:");

            // A null set or remove sequence is skipped, so either may be omitted.
            if (setItems != null)
            {
                foreach (var property in setItems)
                {
                    // Every item gets its own set and prop wrapper rather than sharing one, and
                    // all sets are written before all removes.
                    requestWriter.WriteStartElement ("D", "set", "DAV:");
                    requestWriter.WriteStartElement ("D", "prop", "DAV:");
                    requestWriter.WriteElementString (null, property.PropertyName, property.PropertyNamespace, property.NewValue);
                    requestWriter.WriteEndElement ();
                    requestWriter.WriteEndElement ();
                }
            }
            if (removeItems != null)
            {
                foreach (var property in removeItems)
                {
                    requestWriter.WriteStartElement ("D", "remove", "DAV:");
                    requestWriter.WriteStartElement ("D", "prop", "DAV:");
                    // Removed properties are written empty because only their names are needed.
                    requestWriter.WriteElementString (null, property.PropertyName, property.PropertyNamespace, "");
                    requestWriter.WriteEndElement ();
                    requestWriter.WriteEndElement ();
                }
            }

            // Closes propertyupdate; with no items at all the body is an empty propertyupdate
            // element.
            requestWriter.WriteEndElement ();
        }

        protected override string Method => "PROPPATCH";

        public override IResponse CreateResponse (HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new MultiStatusResponse (response, cancellationToken);
        }
    }

    public class ProppatchItem
    {
        public ProppatchItem (string propertyName, string propertyNamespace, string newValue)
        {
            PropertyName = propertyName;
            PropertyNamespace = propertyNamespace;
            NewValue = newValue;
        }

        public string PropertyName { get; private set; }
        public string PropertyNamespace { get; private set; }
        public string NewValue { get; private set; }
    }
}
