/*
 * Converts WebDAV ACL XML to and from AccessControlList objects. The Create overloads pass each
 * DAV:ace subtree to ReadAce, which reads the principal, then grant or deny, then protected, then
 * inherited. Privileges are resolved by name through the PrivilegeMap, and href principals through
 * the dictionary. CreateFromPrivilegeSet turns a flat privilege list into one protected grant to
 * Self, and Write emits a DAV:acl holding only the entries that were not inherited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Protocols.CalDav.AccessControl
{
	static class WebDavAcl
	{
		/// <summary>
		/// Kind used to parse principal hrefs: the standard RelativeOrAbsolute when no Mono.Runtime
		/// type exists, otherwise a numeric UriKind cast; computed once per process.
		/// </summary>
		private static readonly UriKind UriKindRelativeOrAbsolute = Type.GetType ("Mono.Runtime") == null ? UriKind.RelativeOrAbsolute : (UriKind)300;
     
		public static AccessControlList Create (string xml, PrivilegeMap map, IDictionary<Uri, Principal> principals)
		{
			return Create (XmlReader.Create (new StringReader (xml), new XmlReaderSettings { IgnoreWhitespace = true }), map, principals);
		}
		
		public static AccessControlList Create (XmlReader reader, PrivilegeMap map, IDictionary<Uri, Principal> principals)
		{
			List<AccessControlEntry> aces = new List<AccessControlEntry> ();
			
			// The first ace is found at any depth and later ones only as its siblings; no ace
			// yields an empty list.
			if (reader.ReadToDescendant ("ace", "DAV:")) {
				aces.Add (ReadAce (reader.ReadSubtree (), map, principals));
				while (reader.ReadToNextSibling ("ace", "DAV:"))
					aces.Add (ReadAce (reader.ReadSubtree (), map, principals));
			}
			
			return new AccessControlList (aces);
		}
		
		public static AccessControlList CreateFromPrivilegeSet (string xml, PrivilegeMap map)
		{
			return CreateFromPrivilegeSet (XmlReader.Create (new StringReader (xml), new XmlReaderSettings { IgnoreWhitespace = true }), map);
		}
		
		public static AccessControlList CreateFromPrivilegeSet (XmlReader reader, PrivilegeMap map)
		{
			List<Privilege> privileges = ReadPrivileges (reader, map);
			// Every privilege read belongs to the current user, so the single entry is granted to
			// Self, protected, and not inherited.
			PrincipalReference current = new PrincipalReference (PrincipalReferenceType.Self);
			AccessControlEntry ace = new AccessControlEntry (current, AccessControlType.Grant, privileges, true, null);
			return new AccessControlList (new List<AccessControlEntry> { ace });
		}
		
		private static List<Privilege> ReadPrivileges (XmlReader reader, PrivilegeMap map)
		{
			List<Privilege> privileges = new List<Privilege> ();
			Privilege wellKnownItem;
			
			if (reader.ReadToDescendant ("privilege", "DAV:")) {
				do {
					// Enters the privilege element; each empty child names one privilege, e.g.
					// <D:read/>, looked up by namespace and local name, and names the map does not
					// know are dropped.
					reader.ReadStartElement ();
					while (reader.IsEmptyElement) {
						if (map.TryGetPrivilegeByName (reader.NamespaceURI, reader.LocalName, out wellKnownItem))
							privileges.Add (wellKnownItem);
						reader.Skip ();
					}
					reader.ReadEndElement ();
				} while (reader.IsStartElement ("privilege", "DAV:"));
			}
			
			return privileges;
		}
		
		private static AccessControlEntry ReadAce (XmlReader reader, PrivilegeMap map, IDictionary<Uri, Principal> principals)
		{
		    PrincipalReference principalReference = null;
			List<Privilege> privileges = new List<Privilege> ();
			bool grant;
			bool protect = false;
			string inheritedFrom = null;
			
			reader.ReadStartElement ("ace", "DAV:");
			// The principal is read through its own subtree, then Skip moves this reader past it
			// so grant or deny comes next.
			principalReference = ReadPrincipalReference (reader.ReadSubtree (), principals);
			reader.Skip ();
			
			// An ace with neither grant nor deny leaves grant false and becomes a Deny entry with
			// no privileges; an empty <grant/> or <deny/> also gives no privileges.
			grant = reader.IsStartElement ("grant", "DAV:");
			if (grant || reader.IsStartElement ("deny", "DAV:")) {
				if (reader.IsEmptyElement) {
					reader.ReadStartElement ();
					privileges = new List<Privilege> ();
				} else {
					// ReadPrivileges stops on the grant or deny end tag, which ReadEndElement then
					// consumes.
					privileges = ReadPrivileges (reader, map);
					reader.ReadEndElement ();
				}
			}
			
			if (reader.IsStartElement ("protected", "DAV:")) {
				protect = true;
				reader.Skip ();
			}
			
			// Only the first href inside inherited is kept; Write uses this value to leave the
			// entry out.
			if (reader.IsStartElement ("inherited", "DAV:")) {
				reader.ReadStartElement ();
				if (reader.IsStartElement ("href", "DAV:"))
					inheritedFrom = reader.ReadElementContentAsString ();
				reader.ReadEndElement ();
			}

			// Unknown trailing children are skipped so ReadEndElement lands on the ace end tag.
			while (reader.NodeType == XmlNodeType.Element)
				reader.Skip ();
			
			reader.ReadEndElement ();

			return new AccessControlEntry (principalReference, grant ? AccessControlType.Grant : AccessControlType.Deny, privileges, protect, inheritedFrom);
		}
		
		private static PrincipalReference ReadPrincipalReference (XmlReader reader, IDictionary<Uri, Principal> principals)
		{
			PrincipalReference principalReference = null;
			Principal node;
			bool invert = false;
			string href;
			Uri principalUri;
			
			// An inverted principal arrives as invert wrapping principal, so invert is entered
			// first and its end tag consumed last.
			if (reader.IsStartElement ("invert", "DAV:")) {
				reader.ReadStartElement ();
				invert = true;
			}
			
			reader.ReadStartElement ();
			
			// Only the child's local name is matched; any other child, or a property other than
			// owner or group, leaves the result null.
			switch (reader.LocalName) {
			case "href":
				href = reader.ReadElementContentAsString ();
				try {
					// A parsable href matching a key in principals reuses that Principal;
					// otherwise, including a malformed href, a new Principal is built from the raw
					// href.
					principalUri = new Uri (href, UriKindRelativeOrAbsolute);
					if (!principals.TryGetValue (principalUri, out node))
						node = new Principal (href, href);
				} catch (UriFormatException) {
					node = new Principal (href, href);
				}
				principalReference = new PrincipalReference (node, invert);
				break;
			case "authenticated":
				principalReference = new PrincipalReference (PrincipalReferenceType.Authenticated, invert);
				reader.Skip ();
				break;
			case "unauthenticated":
				principalReference = new PrincipalReference (PrincipalReferenceType.Unauthenticated, invert);
				reader.Skip ();
				break;
			case "all":
				principalReference = new PrincipalReference (PrincipalReferenceType.All, invert);
				reader.Skip ();
				break;
			case "self":
				principalReference = new PrincipalReference (PrincipalReferenceType.Self, invert);
				reader.Skip ();
				break;
			case "property":
				reader.ReadStartElement ();
				if (reader.IsStartElement ("owner", "DAV:"))
					principalReference = new PrincipalReference (PrincipalReferenceType.Owner, invert);
				else if (reader.IsStartElement ("group", "DAV:"))
					principalReference = new PrincipalReference (PrincipalReferenceType.Group, invert);
				reader.Skip ();
				reader.ReadEndElement ();
				break;
			}
			
			reader.ReadEndElement ();
			
			if (invert)
				reader.ReadEndElement ();
			
			return principalReference;
		}
		
		public static void Write (XmlWriter writer, AccessControlList acl)
		{
			writer.WriteStartElement ("D", "acl", "DAV:");
			
			// Entries with a non-empty InheritedFrom are left out; the protected flag is not
			// written for any entry.
			foreach (AccessControlEntry ace in acl) {
				if (string.IsNullOrEmpty (ace.InheritedFrom))
					WriteAce (writer, ace);
			}
			
			writer.WriteEndElement ();
		}
		
		private static void WriteAce (XmlWriter writer, AccessControlEntry ace)
		{
			writer.WriteStartElement ("ace", "DAV:");
			
			WritePrincipalReference (writer, ace.Principal);
			
			if (ace.Type == AccessControlType.Grant)
				writer.WriteStartElement ("grant", "DAV:");
			else
				writer.WriteStartElement ("deny", "DAV:");
			
			WritePrivileges (writer, ace.Privileges);
			
			writer.WriteEndElement ();
			
			writer.WriteEndElement ();
		}
		
		private static void WritePrincipalReference (XmlWriter writer, PrincipalReference principal)
		{
			if (principal.IsInverted)
				writer.WriteStartElement ("invert", "DAV:");
			
			writer.WriteStartElement ("principal", "DAV:");
			
			switch (principal.Type)
			{
			case PrincipalReferenceType.All:
				writer.WriteElementString ("all", "DAV:", string.Empty);
				break;
			case PrincipalReferenceType.Authenticated:
				writer.WriteElementString ("authenticated", "DAV:", string.Empty);
				break;
			case PrincipalReferenceType.Unauthenticated:
				writer.WriteElementString ("unauthenticated", "DAV:", string.Empty);
				break;
			case PrincipalReferenceType.Owner:
				writer.WriteStartElement ("property", "DAV:");
				writer.WriteElementString ("owner", "DAV:", string.Empty);
				writer.WriteEndElement ();
				break;
			case PrincipalReferenceType.Group:
				writer.WriteStartElement ("property", "DAV:");
				writer.WriteElementString ("group", "DAV:", string.Empty);
				writer.WriteEndElement ();
				break;
			case PrincipalReferenceType.Uri:
				writer.WriteElementString ("href", "DAV:", principal.ReferencedPrincipal.UniqueId);
				break;
			}
			
			writer.WriteEndElement ();
			
			if (principal.IsInverted)
				writer.WriteEndElement ();
		}
		
		private static void WritePrivileges (XmlWriter writer, PrivilegeSet privileges)
		{
			// Each privilege gets its own DAV:privilege wrapper around one empty element named by
			// its name and namespace.
			foreach (Privilege privilege in privileges) {
				writer.WriteStartElement ("privilege", "DAV:");
				writer.WriteElementString (privilege.Name, privilege.NamespaceUri, string.Empty);
				writer.WriteEndElement ();
			}
		}
	}
}
