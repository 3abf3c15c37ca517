/*
 * Reads a DAV:acl-restrictions element into a Restrictions value, ORing flags for grant-only,
 * no-invert and deny-before-grant; required-principal is consumed but not recorded.
 */
using System.IO;
using System.Xml;
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Protocols.CalDav.AccessControl
{
	static class WebDavAclRestrictions
	{
		public static Restrictions Create (string xml)
		{
			return Create (XmlReader.Create (new StringReader (xml), new XmlReaderSettings { IgnoreWhitespace = true }));
		}
		
		public static Restrictions Create (XmlReader reader)
		{
			bool grantOnly = false;
			bool noInvert = false;
			bool denyBeforeGrant = false;

			reader.ReadStartElement ("acl-restrictions", "DAV:");

			// Each child is optional and is checked once, in this fixed sequence.
			if (reader.IsStartElement ("grant-only", "DAV:")) {
				grantOnly = true;
				reader.Skip ();
			}
			if (reader.IsStartElement ("no-invert", "DAV:")) {
				noInvert = true;
				reader.Skip ();
			}
			if (reader.IsStartElement ("deny-before-grant", "DAV:")) {
				denyBeforeGrant = true;
				reader.Skip ();
			}
			if (reader.IsStartElement ("required-principal", "DAV:")) {
				// Ignored
				reader.Skip ();
			}

			// An empty <acl-restrictions/> root has no end tag, so the reader is already at end of
			// input.
			if (!reader.EOF)
				reader.ReadEndElement ();

			return new Restrictions (
				(grantOnly ? Restriction.GrantOnly : 0) |
				(noInvert ? Restriction.NoInvert : 0) |
				(denyBeforeGrant ? Restriction.DenyBeforeGrant : 0));
		}
	}
}
