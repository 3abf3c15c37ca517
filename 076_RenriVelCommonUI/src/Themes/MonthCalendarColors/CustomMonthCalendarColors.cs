using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.MonthCalendarColors;

/// <summary>
/// Defines custom colors for a <see cref="RenriVel.Common.UI.Controls.MonthCalendar.MonthCalendarEx"/>.
/// </summary>
public class CustomMonthCalendarColors : IMonthCalendarColors, IXmlSerializable
{
    /// <summary>
    /// Gets or sets the color of the arrow in navigation buttons.
    /// </summary>
    public virtual Color Arrow { get; set; }

    /// <summary>
    /// Gets or sets the color of the calendar background.
    /// </summary>
    public virtual Color Background { get; set; }

    /// <summary>
    /// Gets or sets the color of standard text within the month days.
    /// </summary>
    public virtual Color Foreground { get; set; }

    /// <summary>
    /// Gets or sets the color of text within the header area of the control.
    /// </summary>
    public virtual Color HeaderForeground { get; set; }

    /// <summary>
    /// Gets or sets the color of header text at higher views.
    /// </summary>
    public virtual Color HigherViewHeaderForeground { get; set; }

    /// <summary>
    /// Gets or sets the background color of mouse hover.
    /// </summary>
    public virtual Color HoverBackground { get; set; }

    /// <summary>
    /// Gets or sets the color of inactive text.
    /// </summary>
    public virtual Color InactiveForeground { get; set; }

    /// <summary>
    /// Gets or sets the first background color of selected dates.
    /// </summary>
    public virtual Color SelectionBackground { get; set; }

    /// <summary>
    /// Gets or sets the border color of selected dates.
    /// </summary>
    public virtual Color SelectionBorder { get; set; }

    /// <summary>
    /// Gets or sets the text color of selected dates.
    /// </summary>
    public virtual Color SelectionForeground { get; set; }

    /// <summary>
    /// Gets or sets the background color of today's date.
    /// </summary>
    public virtual Color TodayBackground { get; set; }

    /// <summary>
    /// Gets or sets the text color of today's date.
    /// </summary>
    public virtual Color TodayForeground { get; set; }

    /// <summary>
    /// Gets or sets the text color of today's link.
    /// </summary>
    public virtual Color TodayLinkForeground { get; set; }

    /// <summary>
    /// Reads settings from the given colors.
    /// </summary>
    /// <param name="other">The colors to read settings from.</param>
    public void ReadFrom(IMonthCalendarColors other)
    {
        // Copies every property so overridden get-only system colors become stored values that can
        // then be edited or serialized.
        Arrow = other.Arrow;
        Background = other.Background;
        Foreground = other.Foreground;
        HeaderForeground = other.HeaderForeground;
        HigherViewHeaderForeground = other.HigherViewHeaderForeground;
        HoverBackground = other.HoverBackground;
        InactiveForeground = other.InactiveForeground;
        SelectionBackground = other.SelectionBackground;
        SelectionBorder = other.SelectionBorder;
        SelectionForeground = other.SelectionForeground;
        TodayBackground = other.TodayBackground;
        TodayForeground = other.TodayForeground;
        TodayLinkForeground = other.TodayLinkForeground;
    }

    /// <inheritdoc/>
    public XmlSchema GetSchema()
    {
        // No schema is supplied; the element names below are the only contract for the XML layout.
        return null;
    }

    /// <inheritdoc/>
    public virtual void ReadXml(XmlReader reader)
    {
        // The depth of the wrapping element bounds the loop so reading ends at its end tag and
        // does not consume following siblings.
        int rootDepth = reader.Depth;
        while (reader.Read())
        {
            // Returning to the root depth means the wrapping end tag was reached; the reader is
            // left on it.
            if (reader.Depth <= rootDepth)
            {
                break;
            }
            if (reader.NodeType == XmlNodeType.Element)
            {
                string property = reader.Name;
                // Known properties are consumed whole by ReadElementContentAsString; unknown
                // elements are skipped by the loop as it reads through their content.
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
        // Unknown names are ignored and absent ones keep their current value, so partial files
        // load without error.
        switch (property)
        {
            case "Arrow":
                // Whitespace is trimmed so indented or hand-edited values still parse as colors.
                Arrow = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "Background":
                Background = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "Foreground":
                Foreground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "HeaderForeground":
                HeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "HigherViewHeaderForeground":
                HigherViewHeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "HoverBackground":
                HoverBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "InactiveForeground":
                InactiveForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "SelectionBackground":
                SelectionBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "SelectionBorder":
                SelectionBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "SelectionForeground":
                SelectionForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TodayBackground":
                TodayBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TodayForeground":
                TodayForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TodayLinkForeground":
                TodayLinkForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
        }
    }

    /// <inheritdoc/>
    public virtual void WriteXml(XmlWriter writer)
    {
        // Derived classes may override WriteXml to add elements while reusing WriteKnownXml for
        // this fixed set.
        WriteKnownXml(writer);
    }

    /// <summary>
    /// Writes properties required for this type.
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> to write XML to.</param>
    public virtual void WriteKnownXml(XmlWriter writer)
    {
        // Unlike the tab and card colors, these elements carry no description attribute; ReadXml
        // would ignore one anyway.
        writer.WriteStartElement("Arrow");
        writer.WriteString(Arrow.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("Background");
        writer.WriteString(Background.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("Foreground");
        writer.WriteString(Foreground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("HeaderForeground");
        writer.WriteString(HeaderForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("HigherViewHeaderForeground");
        writer.WriteString(HigherViewHeaderForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("HoverBackground");
        writer.WriteString(HoverBackground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("InactiveForeground");
        writer.WriteString(InactiveForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectionBackground");
        writer.WriteString(SelectionBackground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectionBorder");
        writer.WriteString(SelectionBorder.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectionForeground");
        writer.WriteString(SelectionForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TodayBackground");
        writer.WriteString(TodayBackground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TodayForeground");
        writer.WriteString(TodayForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TodayLinkForeground");
        writer.WriteString(TodayLinkForeground.ToHtml());
        writer.WriteEndElement();
    }
}
