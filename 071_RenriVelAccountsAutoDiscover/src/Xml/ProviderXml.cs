/*
 * Parses one Provider element into string fields and nested sections. Match, Notes, Display, Brand
 * and Account are handed off to their own ReadXml methods, each of which consumes its whole
 * element. LocalizedNote then picks the note text that best fits the current UI culture and tidies
 * its lines.
 */
using System;
using System.Xml;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Provider", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class ProviderXml : IXmlSerializable
	{
		public string Id;
		public string Name;

		public string Web;
		public string WebRegister;
		public string Company;
		public string WebCompany;

		public string Group;

		public MatchXml Match;

		public NotesXml Notes;

		public string AutodiscoverIncorrectCredentialsHintURL;

		public DisplayXml Display;

		public BrandXml Brand;

		public ProviderAccountXml Account;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Provider", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				while (reader.IsStartElement())
				{
					// Any child outside the provider namespace is skipped whole before its name is
					// looked at.
					if (reader.NamespaceURI != "http://zaltavik.com/ns/autodiscover/2009")
					{
						reader.Skip();
						continue;
					}
					switch (reader.LocalName)
					{
						case "Id":
							this.Id = reader.ReadElementContentAsString();
							// One specific Id value is replaced with "MSGraph", so code keyed on
							// the Id sees that value instead.
							if (Id == "Windows Live Hotmail")
								Id = "MSGraph";
							break;
						case "Name":
							this.Name = reader.ReadElementContentAsString();
							break;
						case "Web":
							this.Web = reader.ReadElementContentAsString();
							break;
						case "WebRegister":
							this.WebRegister = reader.ReadElementContentAsString();
							break;
						case "Company":
							this.Company = reader.ReadElementContentAsString();
							break;
						case "WebCompany":
							this.WebCompany = reader.ReadElementContentAsString();
							break;
						case "Group":
							this.Group = reader.ReadElementContentAsString();
							break;
						case "AutodiscoverIncorrectCredentialsHintURL":
							this.AutodiscoverIncorrectCredentialsHintURL = reader.ReadElementContentAsString();
							break;
						case "Match":
							this.Match = new MatchXml();
							this.Match.ReadXml(reader);
							break;
						case "Notes":
							this.Notes = new NotesXml();
							this.Notes.ReadXml(reader);
							break;
						case "Display":
							this.Display = new DisplayXml();
							this.Display.ReadXml(reader);
							break;
						case "Brand":
							this.Brand = new BrandXml();
							this.Brand.ReadXml(reader);
							break;
						case "Account":
							this.Account = new ProviderAccountXml();
							this.Account.ReadXml(reader);
							break;
						default:
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}

		public string LocalizedNote()
		{
			// Walks from the current UI culture up its parent chain to the invariant culture. With
			// culture de-AT and notes tagged "de" and "", the de-AT pass finds nothing and the de
			// pass returns the "de" note.
			var culture = Thread.CurrentThread.CurrentUICulture;
			string note = null;
			if (Notes?.Note != null)
			{
				while (note == null)
				{
					string lang = culture.Name;
					foreach (var n in Notes.Note)
					{
						// A note without lang matches only when the culture name is empty, which
						// is the case for the invariant culture.
						if (string.IsNullOrEmpty(n.Lang))
						{
							if (string.IsNullOrEmpty(lang))
							{
								note = n.Text;
								break;
							}
						}
						else
						{
							if (lang.Equals(n.Lang, StringComparison.InvariantCultureIgnoreCase))
							{
								note = n.Text;
								break;
							}
						}
					}
					// The invariant culture is its own parent, so without this break an unmatched
					// search would loop forever.
					if (culture.Equals(CultureInfo.InvariantCulture))
					{
						break;
					}
					culture = culture.Parent;
				}
				// When nothing matches along the whole chain, the first note is used whatever its
				// language.
				if (note == null && Notes.Note.Length > 0)
					note = Notes.Note[0].Text;
			}
			if (note != null)
			{
				// Trims the whole note and each line, so " a \r\n  b " becomes "a\nb". The trim
				// also strips carriage returns.
				var lines = note.Trim().Split('\n');
				var list = new List<string>();
				foreach (var line in lines)
				{
					list.Add(line.Trim());
				}
				note = string.Join('\n', list);
			}
			return note;
		}
	}
}
