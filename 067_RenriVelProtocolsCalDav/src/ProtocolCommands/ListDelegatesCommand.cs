/*
 * Builds the body of a REPORT request, sent without a Depth header, that asks which principals
 * this principal may act for with write access and with read access, and expands each into its
 * display name and principal URL.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class ListDelegatesCommand: ReportCommand
    {
        public ListDelegatesCommand (Uri path): base (path, null)
        {
            requestWriter.WriteStartElement ("D", "expand-property", "DAV:");
            // The write-access list is requested before the read-access list; each entry is a
            // property in the calendarserver namespace whose child elements name the properties to
            // return for every principal it lists.
            foreach (var proxyType in new [] { "calendar-proxy-write-for", "calendar-proxy-read-for" })
            {
                requestWriter.WriteStartElement ("D", "property", "DAV:");
                requestWriter.WriteAttributeString ("name", proxyType);
                requestWriter.WriteAttributeString ("namespace", "http://calendarserver.org/ns/");

                requestWriter.WriteStartElement ("D", "property", "DAV:");
                requestWriter.WriteAttributeString ("name", "displayname");
                requestWriter.WriteEndElement ();

                requestWriter.WriteStartElement ("D", "property", "DAV:");
                requestWriter.WriteAttributeString ("name", "principal-URL");
                requestWriter.WriteEndElement ();

                requestWriter.WriteEndElement ();
            }
            requestWriter.WriteEndElement ();
        }
    }
}
