/*
 * Builds a PrivilegeMap from a DAV:supported-privilege-set. Each top-level supported-privilege is
 * read from its own subtree by ReadSupportedPrivilege, which calls itself for nested
 * supported-privilege elements, so each result is a tree whose children are its aggregated
 * privileges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Protocols.CalDav.AccessControl
{
	static class WebDavPrivilegeMap
	{
		public static PrivilegeMap Create (string xml)
		{
			return Create (XmlReader.Create (new StringReader (xml), new XmlReaderSettings { IgnoreWhitespace = true }));
		}
		
		public static PrivilegeMap Create (XmlReader reader)
		{
			return new PrivilegeMap (ReadSupportedPrivileges (reader).ToArray ());
		}
		
		private static IEnumerable<Privilege> ReadSupportedPrivileges (XmlReader reader)
		{
			List<Privilege> supportedPrivileges = new List<Privilege> ();

			if (reader.ReadToDescendant ("supported-privilege", "DAV:")) {
				supportedPrivileges.Add (ReadSupportedPrivilege (reader.ReadSubtree ()));
				while (reader.ReadToNextSibling ("supported-privilege", "DAV:"))
					supportedPrivileges.Add (ReadSupportedPrivilege (reader.ReadSubtree ()));
			}

			return supportedPrivileges;
		}
		
		private static Privilege ReadSupportedPrivilege (XmlReader reader)
		{
			string namespaceUri;
			string name;
			string description;
			string language;
			bool isAbstract = false;

			reader.ReadToDescendant ("privilege", "DAV:");
			// Enters the privilege element, takes the name and namespace of its child such as
			// <D:read/>, skips that child and closes privilege.
			reader.ReadStartElement ();
			name = reader.LocalName;
			namespaceUri = reader.NamespaceURI;
			reader.Skip ();
			reader.ReadEndElement ();

			if (reader.IsStartElement ("abstract", "DAV:")) {
				isAbstract = true;
				reader.Skip ();
			}

			// Uses the description's xml:lang and trimmed text; without one, language is en and
			// the privilege name is the text.
			if (reader.IsStartElement ("description", "DAV:")) {
				language = reader.XmlLang;
				description = reader.ReadElementContentAsString ().Trim ();
			} else {
				language = "en";
				description = name;
			}

			// Nested supported-privileges make this an aggregate, each child read recursively from
			// its own subtree.
			if (reader.IsStartElement ("supported-privilege", "DAV:")) {
				List<Privilege> aggregatedPrivileges = new List<Privilege> ();
				aggregatedPrivileges.Add (ReadSupportedPrivilege (reader.ReadSubtree ()));
				while (reader.ReadToNextSibling ("supported-privilege", "DAV:"))
					aggregatedPrivileges.Add (ReadSupportedPrivilege (reader.ReadSubtree ()));
				return new Privilege (namespaceUri, name, new PrivilegeDescription (language, description), isAbstract, aggregatedPrivileges.ToArray ());
			}
			
			return new Privilege (namespaceUri, name, new PrivilegeDescription (language, description), isAbstract);
		}
	}
}
