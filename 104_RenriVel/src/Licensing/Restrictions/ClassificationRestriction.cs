/*
 * Maps classification switches and a Gmail reclassification count to and from child elements of
 * one XML element. Each switch is stored only as the presence of an empty child element, and the
 * count is always written as integer text. ReadXml and WriteXml use the same names, so what one
 * writes the other reads back.
 */
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Licensing.Restrictions
{
    /// <summary>
    /// Represents the RenriVel classification restriction.
    /// </summary>
    public class ClassificationRestriction : Restriction, IXmlSerializable
    {
        /// <summary>
        /// Default limit of messages to reclassify from Gmail.
        /// </summary>
        public const int DefaultGmailReclassificationLimit = 1000;

        /// <summary>
        /// Determines whether classification is disabled.
        /// </summary>
        public bool ClassificationDisabled { get; set; }

        /// <summary>
        /// Determines whether reclassification is disabled.
        /// </summary>
        public bool ReclassificationDisabled { get; set; }

        /// <summary>
        /// Determines whether Gmail reclassification is disabled.
        /// </summary>
        public bool GmailReclassificationDisabled { get; set; }

        /// <summary>
        /// Limit number of messages to grab from Gmail to reclassify.
        /// </summary>
        public int GmailReclassificationLimit { get; set; }

        #region IXmlSerializable Members

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        public void ReadXml(XmlReader reader)
        {
            // An empty element like <X/> has no end tag, so this is checked before
            // ReadStartElement consumes it; it decides whether ReadEndElement runs.
            bool isEmpty = reader.IsEmptyElement;

            reader.ReadStartElement();

            if (!isEmpty)
            {
                // Non-element nodes such as whitespace between children are stepped over by the
                // else branch until the parent's end tag.
                while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        switch (reader.LocalName)
                        {
                            case "Classification":
                                // Only presence counts: content is skipped and the flag set to
                                // true, never back to false, so flags already true stay true.
                                reader.Skip();

                                ClassificationDisabled = true;
                                break;

                            case "Reclassification":
                                reader.Skip();

                                ReclassificationDisabled = true;
                                break;

                            case "GmailReclassification":
                                reader.Skip();

                                GmailReclassificationDisabled = true;
                                break;

                            case "GmailReclassificationLimit":
                                // Reads the text as an int and moves past the element; non-integer
                                // text makes the reader throw. If absent, the property keeps its
                                // current value.
                                GmailReclassificationLimit = reader.ReadElementContentAsInt();
                                break;

                            default:
                                reader.Skip();
                                break;
                        }
                    }
                    else
                        reader.Read();
                }

                reader.ReadEndElement();
            }
        }

        /// <inheritdoc />
        public void WriteXml(XmlWriter writer)
        {
            // A false flag writes nothing, which ReadXml leaves false on a new instance.
            if (ClassificationDisabled)
                writer.WriteElementString("Classification", string.Empty);

            if (ReclassificationDisabled)
                writer.WriteElementString("Reclassification", string.Empty);

            if (GmailReclassificationDisabled)
                writer.WriteElementString("GmailReclassification", string.Empty);

            writer.WriteElementString("GmailReclassificationLimit", GmailReclassificationLimit.ToString());
        }

        #endregion
    }
}
