using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.ItemCardsColors;

/// <summary>
/// Defines custom colors for a <see cref="RenriVel.Common.UI.Controls.ItemCards.ItemCardsView"/>.
/// </summary>
public class CustomItemCardsColors : IItemCardsColors, IXmlSerializable
{
    /// <summary>
    /// Gets or sets the text color of a card.
    /// </summary>
    public virtual Color CardsForeground { get; set; }

    /// <summary>
    /// Gets or sets the border line color of a card.
    /// </summary>
    public virtual Color CardsBorder { get; set; }

    /// <summary>
    /// Gets or sets the border line color of a selected card.
    /// </summary>
    public virtual Color CardsSelectedBorder { get; set; }

    /// <summary>
    /// Gets or sets the background color of a selected card.
    /// </summary>
    public virtual Color CardsSelectedBackground { get; set; }

    /// <summary>
	/// Gets or sets the background color of a selected inactive card.
	/// </summary>
	public virtual Color CardsSelectedInactiveBackground { get; set; }

    /// <summary>
    /// Gets or sets the background color of the control.
    /// </summary>
    public virtual Color Background { get; set; }

    /// <summary>
    /// Gets or sets the background color of a card.
    /// </summary>
    public virtual Color CardsBackground { get; set; }

    /// <summary>
    /// Gets or sets the color of a horizontal line between cards.
    /// </summary>
    public virtual Color CardsHorizontalLine { get; set; }

    /// <summary>
    /// Reads settings from the given colors.
    /// </summary>
    /// <param name="other">The colors to read settings from.</param>
    public void ReadFrom(IItemCardsColors other)
    {
        // Copies all properties so a get-only system set becomes an editable, serializable
        // snapshot.
        CardsForeground = other.CardsForeground;
        CardsBorder = other.CardsBorder;
        CardsSelectedBorder = other.CardsSelectedBorder;
        CardsSelectedBackground = other.CardsSelectedBackground;
        CardsSelectedInactiveBackground = other.CardsSelectedInactiveBackground;
        Background = other.Background;
        CardsBackground = other.CardsBackground;
        CardsHorizontalLine = other.CardsHorizontalLine;
    }

    /// <inheritdoc/>
    public XmlSchema GetSchema()
    {
        // No schema is supplied; element names below define the XML layout.
        return null;
    }

    /// <inheritdoc/>
    public virtual void ReadXml(XmlReader reader)
    {
        // The starting depth marks the wrapping element so the loop stops at its end tag instead
        // of reading into sibling content.
        int rootDepth = reader.Depth;
        while (reader.Read())
        {
            // Back at the root depth means the wrapping end tag was reached; the reader stays on
            // it.
            if (reader.Depth <= rootDepth)
            {
                break;
            }
            if (reader.NodeType == XmlNodeType.Element)
            {
                string property = reader.Name;
                // Known elements are consumed whole by ReadElementContentAsString; unknown ones
                // are walked through node by node and ignored.
                ReadPropertyXml(property, reader);
            }
        }
    }

    /// <summary>
    /// Reads property value from the current XML element.
    /// </summary>
    /// <param name="property">The property name.</param>
    /// <param name="reader">The <see cref="XmlReader"/> to read XML from.</param>
    protected virtual void ReadPropertyXml(string property, XmlReader reader)
    {
        // Unmatched names do nothing, so missing elements leave existing values and extra elements
        // do not fail the load.
        switch (property)
        {
            case "CardsForeground":
                // Trimmed so whitespace from indentation or hand editing does not break color
                // parsing.
                CardsForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "CardsBorder":
                CardsBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "CardsSelectedBorder":
                CardsSelectedBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "CardsSelectedBackground":
                CardsSelectedBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "CardsSelectedInactiveBackground":
                CardsSelectedInactiveBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "Background":
                Background = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "CardsBackground":
                CardsBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "CardsHorizontalLine":
                CardsHorizontalLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
        }
    }

    /// <inheritdoc/>
    public virtual void WriteXml(XmlWriter writer)
    {
        // Derived classes may extend WriteXml while reusing WriteKnownXml for this fixed set.
        WriteKnownXml(writer);
    }

    /// <summary>
    /// Writes properties required for this type.
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> to write XML to.</param>
    public virtual void WriteKnownXml(XmlWriter writer)
    {
        writer.WriteStartElement("CardsForeground");
        writer.WriteAttributeString("description", "Text color of a card");
        writer.WriteString(CardsForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("CardsBorder");
        writer.WriteAttributeString("description", "Border line color of a card");
        writer.WriteString(CardsBorder.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("CardsSelectedBorder");
        writer.WriteAttributeString("description", "Border line color of a selected card");
        writer.WriteString(CardsSelectedBorder.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("CardsSelectedBackground");
        writer.WriteAttributeString("description", "Background color of a selected card");
        writer.WriteString(CardsSelectedBackground.ToHtml());
        writer.WriteEndElement();

        // SystemItemCardsColors does not override this color, so for system colors it writes
        // whatever value is stored.
        writer.WriteStartElement("CardsSelectedInactiveBackground");
        writer.WriteAttributeString("description", "Background color of a selected inactive card");
        writer.WriteString(CardsSelectedInactiveBackground.ToHtml());
        writer.WriteEndElement();

        // Background is the control's own background, separate from CardsBackground, which fills
        // each card.
        writer.WriteStartElement("Background");
        writer.WriteAttributeString("description", "Background color of the control");
        writer.WriteString(Background.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("CardsBackground");
        writer.WriteAttributeString("description", "Background color of a card");
        writer.WriteString(CardsBackground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("CardsHorizontalLine");
        writer.WriteAttributeString("description", "Color of a horizontal line between cards");
        writer.WriteString(CardsHorizontalLine.ToHtml());
        writer.WriteEndElement();
    }
}
