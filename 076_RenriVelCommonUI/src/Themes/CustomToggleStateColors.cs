/*
 * Holds one toggle state's track, border and thumb colors and moves them to and from XML as child
 * elements that hold HTML color strings. ReadXml walks the element's subtree and passes each child
 * element's name to ReadPropertyXml, which a subclass can override to handle more names. WriteXml
 * hands off to WriteKnownXml, which writes all three colors with description attributes.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes
{
    public class CustomToggleStateColors : IToggleStateColors, IXmlSerializable
    {
        public virtual Color Track { get; set; }
        public virtual Color Border { get; set; }
        public virtual Color Thumb { get; set; }

        /// <summary>
        /// Copies the three color values from other; a null other throws NullReferenceException.
        /// </summary>
        public void ReadFrom(IToggleStateColors other)
        {
            Track = other.Track;
            Border = other.Border;
            Thumb = other.Thumb;
        }

        public XmlSchema GetSchema() => null;

        public virtual void ReadXml(XmlReader reader)
        {
            // The walk stops when the reader returns to this depth or shallower, at the end of the
            // enclosing element.
            var startDepth = reader.Depth;
            while (reader.Read())
            {
                // reader is at the end of the subtree
                if (reader.Depth <= startDepth)
                    return;

                if (reader.NodeType == XmlNodeType.Element)
                {
                    var property = reader.Name;
                    // Each child element is dispatched by name alone, and names the switch does
                    // not handle are ignored.
                    ReadPropertyXml(property, reader);
                }
            }
        }

        protected virtual void ReadPropertyXml(string property, XmlReader reader)
        {
            switch (property)
            {
                case nameof(Track):
                    // The text is trimmed before parsing, so whitespace or line breaks around a
                    // color value in the XML are allowed.
                    Track = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(Border):
                    Border = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(Thumb):
                    Thumb = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
            }
        }

        public virtual void WriteXml(XmlWriter writer) => WriteKnownXml(writer);

        /// <summary>
        /// Each color is written through ToHtml, the text form that ReadPropertyXml parses back
        /// with ColorFromHtml.
        /// </summary>
        public virtual void WriteKnownXml(XmlWriter writer)
        {
            writer.WriteStartElement(nameof(Track));
            writer.WriteAttributeString("description", "Color of the toggle track");
            writer.WriteString(Track.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(Border));
            writer.WriteAttributeString("description", "Color of the toggle border");
            writer.WriteString(Border.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(Thumb));
            writer.WriteAttributeString("description", "Color of the toggle thumb");
            writer.WriteString(Thumb.ToHtml());
            writer.WriteEndElement();
        }
    }
}
