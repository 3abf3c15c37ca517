/*
 * Pulls values out of DAV property XML fragments: href lists with a preferred entry moved first,
 * calendar-server email addresses, resource type names and the first child of a DAV error element.
 * Each method reads its input forward-only with XmlReader and skips whitespace.
 */
using System.Xml;

namespace RenriVel.Protocols.CalDav;

public static class CalDavXml
{
    /// <summary>
    /// Returns the first href after reordering, so one marked preferred="1" wins over document
    /// order; with no href it returns null.
    /// </summary>
    public static string? GetHrefValue(string? propertyValue)
    {
        foreach (var value in GetHrefValues(propertyValue))
            return value;

        return null;
    }

    public static IEnumerable<string> GetHrefValues(string? propertyValue)
    {
        var result = new List<string>();

        using var xmlReader = XmlReader.Create(new StringReader(propertyValue!), new() { IgnoreWhitespace = true });
        do
        {
            // A while loop, not an if, because ReadElementContentAsString already leaves the
            // reader on the next node, and a sibling href there must be handled before Read moves
            // past it.
            while (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "href")
            {
                var preferred = xmlReader.GetAttribute("preferred");

                string value = xmlReader.ReadElementContentAsString();

                // For hrefs A, then B with preferred="1", the result is [B, A]; if several are
                // preferred, the last one read ends up first.
                if (preferred is not null && int.TryParse(preferred, out int pref) && pref == 1)
                    result.Insert(0, value);
                else
                    result.Add(value);
            }
        }
        while (xmlReader.Read());

        return result;
    }

    /// <summary>
    /// An iterator: the reader is created only when enumeration starts and is disposed when it
    /// ends.
    /// </summary>
    public static IEnumerable<string> GetEmailAddresses(string? propertyValue)
    {
        using var xmlReader = XmlReader.Create(new StringReader(propertyValue!), new() { IgnoreWhitespace = true });

        // The first test catches an email-address that directly follows the one just read;
        // ReadToFollowing would move past it.
        while ((xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "email-address" && xmlReader.NamespaceURI == "http://calendarserver.org/ns/") ||
               xmlReader.ReadToFollowing("email-address", "http://calendarserver.org/ns/"))
        {
            yield return xmlReader.ReadElementContentAsString();
        }
    }

    public static string[] GetResourceTypes(string? propertyValue)
    {
        using var xmlReader = XmlReader.Create(new StringReader(propertyValue!), new() { IgnoreWhitespace = true });
        var result = new List<string>();

        try
        {
            xmlReader.Read();  // reads <resourcetype>

            if (xmlReader.IsEmptyElement == false)  // covers <resourcetype/>
            {
                xmlReader.ReadStartElement(); // reads <resourcetype>
                while (xmlReader.IsStartElement())
                {
                    if (xmlReader.NamespaceURI == "DAV:" ||  // <collection> or <principal>
                        xmlReader.NamespaceURI == "urn:ietf:params:xml:ns:carddav" || // <addressbook>
                        xmlReader.NamespaceURI == "urn:ietf:params:xml:ns:caldav" || // <calendar> or <schedule-(inbox|outbox)>
                        xmlReader.NamespaceURI == "http://icewarp.com/ns/" || // <admin>
                        xmlReader.NamespaceURI == "http://calendarserver.org/ns/" || // <principal-collection-set> or <calendar>
                        xmlReader.NamespaceURI == "http://groupdav.org/") // <notebook>
                    {
                        result.Add(xmlReader.LocalName);
                    }
                    else if (xmlReader.NamespaceURI == string.Empty && xmlReader.LocalName == "collection")
                        result.Add(xmlReader.LocalName);

                    // Skip moves past the whole child element, including anything nested inside
                    // it.
                    xmlReader.Skip();
                }
                xmlReader.ReadEndElement(); // </resourcetype>
            }
        }
        catch
        {
        }

        // If parsing fails, the names gathered before the failure are still returned.
        return result.ToArray();
    }

    public static string? GetErrorName(XmlReader? xmlReader)
    {
        if (xmlReader is null)
            return null;

        try
        {
            // Throws if the reader is not on a DAV: error start element; that case ends in the
            // catch blocks.
            xmlReader.ReadStartElement("error", "DAV:");

            while (xmlReader.NodeType != XmlNodeType.Element && xmlReader.Read())
                ;
            // Returns the local name of the first element inside error.
            if (xmlReader.NodeType == XmlNodeType.Element)
                return xmlReader.LocalName;
        }
        catch (XmlException)
        {
        }
        catch (IOException)
        {
        }
        // No element found, or the input failed to parse.
        return null;
    }
}
