/*
 * Maps a category list to and from XML in the "CategoryList.xsd" namespace. The XML is a
 * categories root with three attributes and one category child per list entry. ReadXml and
 * WriteXml handle the root themselves and pass each child to the matching Category method, which
 * uses the DateFormat constant defined here.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace RenriVel.Protocols.Exchange.Categories
{
    /// <summary>
    /// The root element that contains the information for a user's category settings.
    /// </summary>
    public class Categories : IXmlSerializable
    {
        public string Default { get; set; } = string.Empty;

        public int LastSavedSession { get; set; }

        public DateTime LastSavedTime { get; set; } = DateTime.Now;

        public List<Category> CategoryList { get; set; } = [];

        public XmlSchema? GetSchema() { return null; }

        /// <summary>
        /// Millisecond precision with no zone suffix. Every caller here converts the value to UTC
        /// first, so any ticks finer than a millisecond are dropped on write.
        /// </summary>
        internal const string DateFormat = "yyyy-MM-ddTHH:mm:ss.fff";
        public void ReadXml(XmlReader reader)
        {
            CategoryList.Clear();
            reader.MoveToContent();
            // Captured before ReadStartElement consumes the root, because a self-closing root has
            // no end tag and ReadEndElement must then be skipped.
            var isEmpty = reader.IsEmptyElement;
            if (reader.IsStartElement("categories", "CategoryList.xsd"))
            {
                Default = reader.GetAttribute("default") ?? string.Empty;
                // A missing or unparsable attribute stores 0 here, and a failed date parse below
                // stores DateTime.MinValue. In both cases the old value is overwritten rather than
                // kept.
                int.TryParse(reader.GetAttribute("lastSavedSession"), System.Globalization.CultureInfo.InvariantCulture, out var lastSavedSession);
                LastSavedSession = lastSavedSession;
                DateTime.TryParse(reader.GetAttribute("lastSavedTime"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastSavedTime);
                LastSavedTime = lastSavedTime;
            }

            // Throws XmlException if the current element is not categories in this namespace. That
            // is also the case where the attribute block above was skipped.
            reader.ReadStartElement("categories", "CategoryList.xsd");
            if (!isEmpty)
            {
                while (reader.IsStartElement())
                {
                    // Children in other namespaces, and any other element name in this namespace,
                    // are skipped whole so that unknown content does not end the read.
                    if (reader.NamespaceURI != "CategoryList.xsd")
                    {
                        reader.Skip();
                        continue;
                    }
                    if (reader.LocalName == "category")
                    {
                        var category = new Category();
                        category.ReadXml(reader);
                        CategoryList.Add(category);
                    }
                    else
                    {
                        reader.Skip();
                        continue;
                    }
                }
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("categories", "CategoryList.xsd");
            writer.WriteAttributeString("default", Default);
            writer.WriteAttributeString("lastSavedSession", LastSavedSession.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lastSavedTime", LastSavedTime.ToUniversalTime().ToString(DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            foreach (var category in CategoryList)
            {
                category.WriteXml(writer);
            }
            // Emits an explicit closing tag even when the list is empty, instead of a self-closing
            // root.
            writer.WriteFullEndElement();
        }
    }
}
