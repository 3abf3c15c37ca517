using RenriVel.Accounts.AccessControl;
using System.Xml;

namespace RenriVel.Protocols.CalDav.AccessControl;

/// <summary>Parses the <c>acl-restrictions</c> element, RFC 3744 §5.6.
/// The three optional child markers declare which ACL forms the server
/// rejects, which is exactly the information that tells a client what it cannot do.</summary>
static class WebDavAclRestrictions
{
	public static Restrictions Create( string xml )
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		return Create( XmlReader.Create( new System.IO.StringReader( xml ), settings ) );
	}

	public static Restrictions Create( XmlReader reader )
	{
		bool grantOnly = false;
		bool noInvert = false;
		bool denyBeforeGrant = false;

		// Throws if the reader is not positioned on acl-restrictions in the DAV: namespace.
		reader.ReadStartElement( "acl-restrictions", "DAV:" );

		// Markers are checked in a fixed order and each only once, so they are recognised only
		// when the server sends them in this sequence.
		if ( reader.IsStartElement( "grant-only", "DAV:" ) )
		{
			grantOnly = true;
			reader.Skip();
		}

		if ( reader.IsStartElement( "no-invert", "DAV:" ) )
		{
			noInvert = true;
			reader.Skip();
		}

		if ( reader.IsStartElement( "deny-before-grant", "DAV:" ) )
		{
			denyBeforeGrant = true;
			reader.Skip();
		}

		// required-principal has no corresponding flag, so it is parsed only to reach the end of the element.
		if ( reader.IsStartElement( "required-principal", "DAV:" ) )
			reader.Skip();

		// Guards ReadEndElement, which would throw once the reader has already reached the end of
		// the input.
		if ( !reader.EOF )
			reader.ReadEndElement();

		// A reply without markers yields no Restriction flag, meaning the server declares no
		// restrictions.
		return new Restrictions(
			( grantOnly ? Restriction.GrantOnly : default ) |
			( noInvert ? Restriction.NoInvert : default ) |
			( denyBeforeGrant ? Restriction.DenyBeforeGrant : default ) );
	}
}
