/*
 * Collects the text of DAV:href elements into a read-only list, starting at the first href found
 * at any depth and continuing through its siblings; no href gives an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RenriVel.Protocols.CalDav.AccessControl
{
	static class WebDavPrincipalCollectionSet
	{
		public static ICollection<string> Create (string xml)
		{
			return Create (XmlReader.Create (new StringReader (xml), new XmlReaderSettings { IgnoreWhitespace = true }));
		}
		
		public static ICollection<string> Create (XmlReader reader)
		{
			List<string> hrefs = new List<string> ();
			
			if (reader.ReadToDescendant ("href", "DAV:")) {
				hrefs.Add (reader.ReadElementContentAsString ());
				while (reader.ReadToNextSibling ("href", "DAV:"))
					hrefs.Add (reader.ReadElementContentAsString ());
			}
			
			return hrefs.AsReadOnly ();
		}
	}
}
