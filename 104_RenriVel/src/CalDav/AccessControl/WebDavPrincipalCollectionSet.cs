/*
 * Reads the text of DAV: href elements from XML into a read-only list of strings. The string
 * overload wraps the text in a reader that skips whitespace, then passes it to the reader
 * overload, which does the search.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RenriVel.CalDav.AccessControl
{
    internal static class WebDavPrincipalCollectionSet
    {
        public static ICollection<string> Create(string xml)
        {
            var settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;

            return Create(XmlReader.Create(new StringReader(xml), settings));
        }

        public static ICollection<string> Create(XmlReader reader)
        {
            var principalCollectionSet = new List<string>();
            // With no DAV: href descendant, nothing is added and an empty read-only collection is
            // returned, not null.
            if (reader.ReadToDescendant("href", "DAV:"))
            {
                principalCollectionSet.Add(reader.ReadElementContentAsString());

                while (reader.ReadToNextSibling("href", "DAV:"))
                {
                    principalCollectionSet.Add(reader.ReadElementContentAsString());
                }
            }

            return principalCollectionSet.AsReadOnly();
        }
    }
}
