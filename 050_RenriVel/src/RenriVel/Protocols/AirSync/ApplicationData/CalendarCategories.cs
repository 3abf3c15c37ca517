using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
    /// <summary>
    /// The list of categories that are assigned to a given calendar event.
    /// Container for category. (2.2.2.22.1)
    /// </summary>
    public class CalendarCategories : IXmlSerializable
    {
        /// <summary>
        /// The value that contains the label of a category (maximum 255 characters) associated with a calendar event.
        /// For example, the Category element might have a value of "Vacation."
        /// </summary>
        public string[] Categories;

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// An empty &lt;Categories/&gt; leaves Categories untouched (null if never set), while a
        /// full element with no children yields an empty array.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement("Categories", "Calendar:");
            if (!isEmptyElement)
            {
                List<string> categories = new List<string>();
                while (reader.IsStartElement())
                {
                    // Each child must be Category in Calendar:, or ReadElementContentAsString
                    // throws.
                    categories.Add(reader.ReadElementContentAsString("Category", "Calendar:"));
                }
                Categories = categories.ToArray();
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Always writes the Categories element, empty when the array is null.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Categories", "Calendar:");
            if (Categories != null)
            {
                foreach (string category in Categories)
                {
                    writer.WriteElementString("Category", "Calendar:", category);
                }
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
