/*
 * Holds the background, border and checkmark colors for one checkbox state and converts them to
 * and from XML. ReadXml walks the children of the element it starts on and passes each child
 * element, by name, to the overridable ReadPropertyXml. WriteXml delegates to WriteKnownXml, which
 * writes the three colors as HTML color strings with description attributes.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Provides definition of the colors for a specific checkbox state, such as checked, pressed, etc.
/// </summary>
public class CustomCheckBoxStateColors : ICheckBoxStateColors, IXmlSerializable
{
    /// <inheritdoc />
    public virtual Color Background { get; set; }

    /// <inheritdoc />
    public virtual Color Border { get; set; }

    /// <inheritdoc />
    public virtual Color Checkmark { get; set; }

    /// <inheritdoc />
    public void ReadFrom(ICheckBoxStateColors other)
    {
        // Color is a struct, so nothing is shared with other after copying.
        Background = other.Background;
        Border = other.Border;
        Checkmark = other.Checkmark;
    }

    /// <inheritdoc />
    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <inheritdoc />
    public virtual void ReadXml(XmlReader reader)
    {
        int initialDepth = reader.Depth;

        while (reader.Read())
        {
            // Stops at the first node at or above the starting element's depth, where this
            // element's subtree ends.
            if (reader.Depth <= initialDepth)
            {
                return;
            }

            if (reader.NodeType == XmlNodeType.Element)
            {
                string property = reader.Name;
                // Subclasses can override ReadPropertyXml to read extra children; names not
                // matched are skipped.
                ReadPropertyXml(property, reader);
            }
        }
    }

    protected virtual void ReadPropertyXml(string property, XmlReader reader)
    {
        switch (property)
        {
            case nameof(Background):
                // The text is trimmed before parsing, so indentation around the value does not
                // reach ColorFromHtml.
                Background = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;
            case nameof(Border):
                Border = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;
            case nameof(Checkmark):
                Checkmark = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;
            default:
                break;
        }
    }

    /// <inheritdoc />
    public virtual void WriteXml(XmlWriter writer)
    {
        WriteKnownXml(writer);
    }

    public virtual void WriteKnownXml(XmlWriter writer)
    {
        writer.WriteStartElement(nameof(Background));
        writer.WriteAttributeString("description", "Base background color of the checkbox");
        // ReadPropertyXml parses this ToHtml output back with ColorFromHtml.
        writer.WriteString(Background.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(Border));
        writer.WriteAttributeString("description", "Outer thin border outline color of the checkbox");
        writer.WriteString(Border.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(Checkmark));
        writer.WriteAttributeString("description", "Color of the checkmark of the checkbox");
        writer.WriteString(Checkmark.ToHtml());
        writer.WriteEndElement();
    }
}
