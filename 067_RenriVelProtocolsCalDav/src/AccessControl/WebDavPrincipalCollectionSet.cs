using System.Collections.Generic;
using System.Xml;

namespace RenriVel.Protocols.CalDav.AccessControl;

/// <summary>Parses the <c>principal-collection-set</c> property, RFC 3744 §5.8: a list of
/// <c>href</c> elements, each naming a collection of principals on the server.</summary>
static class WebDavPrincipalCollectionSet
{
	public static ICollection<string> Create( string xml )
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		return Create( XmlReader.Create( new System.IO.StringReader( xml ), settings ) );
	}

	public static ICollection<string> Create( XmlReader reader )
	{
		List<string> hrefs = new List<string>();

		// Without any href the result is an empty list rather than null.
		if ( reader.ReadToDescendant( "href", "DAV:" ) )
		{
			hrefs.Add( reader.ReadElementContentAsString() );

			// Only siblings of the first href are collected, so hrefs nested at another depth are
			// ignored.
			while ( reader.ReadToNextSibling( "href", "DAV:" ) )
				hrefs.Add( reader.ReadElementContentAsString() );
		}

		// Returned read-only so callers cannot alter the parsed set.
		return hrefs.AsReadOnly();
	}
}
