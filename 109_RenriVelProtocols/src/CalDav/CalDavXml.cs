/*
 * Pulls values out of DAV property XML fragments passed as strings: href values, calendarserver
 * email addresses, resource type names, and the name of the first child inside a DAV:error
 * element. Each string parser reads with a fresh XmlReader that ignores whitespace.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace RenriVel.Protocols.CalDav
{
	public static class CalDavXml
	{
		public static string GetHrefValue(string propertyValue)
		{
			// Because GetHrefValues is lazy, parsing stops at the first href; with no href at all
			// the result is null.
			foreach (var href in GetHrefValues(propertyValue))
				return href;
			return null;
		}

		/// <summary>
		/// An iterator, so nothing is parsed until enumeration, and malformed XML throws while the
		/// caller is enumerating. Elements are matched by the local name "href" in any namespace.
		/// </summary>
		public static IEnumerable<string> GetHrefValues(string propertyValue)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			var reader = XmlReader.Create(new StringReader(propertyValue), settings);

			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "href")
				{
					yield return reader.ReadElementContentAsString();
				}
			}
		}

		public static IEnumerable<string> GetEmailAddresses(string propertyValue)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			var reader = XmlReader.Create(new StringReader(propertyValue), settings);

			// ReadElementContentAsString can leave the reader already on the next email-address
			// element; the first test takes that element directly, because ReadToFollowing would
			// move past it.
			while (reader.NodeType == XmlNodeType.Element && reader.Name == "email-address" && reader.NamespaceURI == "http://calendarserver.org/ns/"
				|| reader.ReadToFollowing("email-address", "http://calendarserver.org/ns/"))
			{
				yield return reader.ReadElementContentAsString();
			}
		}

		public static string[] GetResourceTypes(string propertyValue)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			XmlReader response = XmlReader.Create(new StringReader(propertyValue), settings);

			var resourceTypes = new List<string>();
			try
			{
				response.Read(); // reading resourcetype element

				// An empty resourcetype element has no children, so the result is an empty array.
				if (!response.IsEmptyElement)
				{
					response.ReadStartElement();

					while (response.IsStartElement())
					{
						if (response.NamespaceURI == "DAV:" ||
							response.NamespaceURI == "urn:ietf:params:xml:ns:carddav" ||
							response.NamespaceURI == "urn:ietf:params:xml:ns:caldav" ||
							response.NamespaceURI == "http://icewarp.com/ns/" ||
							response.NamespaceURI == "http://calendarserver.org/ns/")
						{
							resourceTypes.Add(response.LocalName);
						}
						else if (response.NamespaceURI == string.Empty && response.LocalName == "collection")
						{
							resourceTypes.Add(response.LocalName); // some broken dav servers return not namespaced collection
						}

						// Moves past the whole child, including any content, so nested elements
						// are not taken as resource types.
						response.Skip();
					}

					response.ReadEndElement();
				}
			}
			catch { }

			return resourceTypes.ToArray();
		}

		/// <summary>
		/// Gets the value of error element.
		/// </summary>
		/// <param name="xmlReader">XML Reader, expecting first item is great thant DAV:error element.</param>
		/// <returns>Returns value of error element or null if no error is present.</returns>
		public static string GetErrorName(XmlReader xmlReader)
		{
			try
			{
				// Throws XmlException when the reader is not on DAV:error; the catch turns this
				// into a null result.
				xmlReader.ReadStartElement("error", "DAV:");

				// Advances until an element or the end of input is reached. For an error
				// containing a valid-calendar-data element, the reader stops on that child.
				do
				{
					// skip whitespace if uses
				}
				while (xmlReader.NodeType != XmlNodeType.Element && xmlReader.Read());

				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					return xmlReader.LocalName;
				}
			}
			catch (XmlException) { }
			catch (IOException) { }

			return null;
		}
	}
}
