/*
 * Reads and writes the Tasks: Categories element as an array of Category strings, serving the
 * Categories child of Task.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace RenriVel.Protocols.AirSync.ApplicationData {
	public class TaskCategories : IXmlSerializable {
		public string[] Categories;

		public XmlSchema GetSchema() {
			return null;
		}

		public void ReadXml(XmlReader reader) {
			reader.MoveToContent();
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Categories", "Tasks:");

			// An empty Categories element leaves the array null, and WriteXml then writes an empty
			// element.
			if (!isEmptyElement) {
				List<string> categories = new List<string>();

				while (reader.IsStartElement()) {
					// Passing the name makes the read throw if any child is not a Tasks: Category.
					categories.Add(reader.ReadElementContentAsString("Category", "Tasks:"));
				}

				Categories = categories.ToArray();
				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("Categories", "Tasks:");

			if (Categories != null) {
				foreach (string category in Categories) {
					writer.WriteElementString("Category", "Tasks:", category);
				}
			}

			writer.WriteEndElement();
		}
	}
}
