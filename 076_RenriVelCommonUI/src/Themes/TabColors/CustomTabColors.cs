using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.TabColors;

/// <summary>
/// Defines custom colors for a TabStrip.
/// </summary>
public class CustomTabColors : ITabColors, IXmlSerializable
{
    /// <summary>
	/// Gets or sets the text color of active tab.
	/// </summary>
	public virtual Color TabForeColor { get; set; }

    /// <summary>
    /// Gets or sets the background color of active tab.
    /// </summary>
    public virtual Color TabBackColor { get; set; }

	/// <summary>
	/// Gets or sets the text color of inactive tab.
	/// </summary>
	public virtual Color TabInactiveForeColor { get; set; }

    /// <summary>
    /// Gets or sets the background color of inactive tab.
    /// </summary>
    public virtual Color TabInactiveBackColor { get; set; }

	/// <summary>
	/// Gets or sets the text color of tab when the mouse is over.
	/// </summary>
	public virtual Color TabHoverForeColor { get; set; }

    /// <summary>
    /// Gets or sets the background color of tab when the mouse is over.
    /// </summary>
    public virtual Color TabHoverBackColor { get; set; }

    /// <summary>
    /// Gets or sets the color of underline of the active tab.
    /// </summary>
    public virtual Color TabUnderlineColor { get; set; }

    /// <summary>
    /// Gets or sets the color of borders of tab.
    /// </summary>
    public virtual Color TabBorderColor { get; set; }

    /// <summary>
    /// Gets or sets the inner space around text of a tab.
    /// </summary>
    public virtual int TabSpace { get; set; } = 6;

    /// <summary>
    /// Reads settings from the given colors.
    /// </summary>
    /// <param name="other">The colors to read settings from.</param>
    public void ReadFrom(ITabColors other)
    {
        // Copies every property, including those a derived class overrides as get-only, so the
        // result is a plain settable snapshot of whatever theme was passed in, such as a system
        // palette.
        TabForeColor = other.TabForeColor;
        TabBackColor = other.TabBackColor;
        TabInactiveForeColor = other.TabInactiveForeColor;
        TabInactiveBackColor = other.TabInactiveBackColor;
        TabHoverForeColor = other.TabHoverForeColor;
        TabHoverBackColor = other.TabHoverBackColor;
        TabUnderlineColor = other.TabUnderlineColor;
        TabBorderColor = other.TabBorderColor;
        // TabSpace is copied with the colors, so reading from SystemTabColors yields 8 rather than
        // this class's default of 6.
        TabSpace = other.TabSpace;
    }

    /// <inheritdoc/>
    public XmlSchema GetSchema()
    {
        // No schema is supplied; the XML layout is defined solely by the element names read and
        // written below.
        return null;
    }
    
    /// <inheritdoc/>
    public virtual void ReadXml(XmlReader reader)
    {
        // The depth of the wrapping element is recorded so the loop stops on its end tag and never
        // reads past into sibling content. For a root at depth 1, its child properties sit at
        // depth 2.
        int rootDepth = reader.Depth;
        while (reader.Read())
        {
            // Reaching the root depth again means the wrapping end tag was hit, so the reader
            // stops positioned on it for the caller.
            if (reader.Depth <= rootDepth)
            {
                break;
            }
            if (reader.NodeType == XmlNodeType.Element)
            {
                string property = reader.Name;
                // ReadElementContentAs calls in ReadPropertyXml consume the whole element and move
                // past its end tag; an unknown element name is left unread and the loop walks
                // through its content node by node.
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
        // Unknown names fall through with no effect, so files with extra or missing elements still
        // load and unset colors keep their current values.
        switch (property)
        {
            case "TabForeColor":
                // Surrounding whitespace is trimmed before parsing so pretty-printed or
                // hand-edited files still resolve.
                TabForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabBackColor":
                TabBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabInactiveForeColor":
                TabInactiveForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabInactiveBackColor":
                TabInactiveBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabHoverForeColor":
                TabHoverForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabHoverBackColor":
                TabHoverBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabUnderlineColor":
                TabUnderlineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabBorderColor":
                TabBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case "TabSpace":
                // A non-integer value makes the reader throw, which aborts the whole read midway
                // with earlier properties already assigned.
                TabSpace = reader.ReadElementContentAsInt();
                break;
        }
    }

    /// <inheritdoc/>
    public virtual void WriteXml(XmlWriter writer)
    {
        // Derived classes may override WriteXml to add elements while still calling WriteKnownXml
        // for this fixed set.
        WriteKnownXml(writer);
    }

    /// <summary>
    /// Writes properties required for this type.
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> to write XML to.</param>
    public virtual void WriteKnownXml(XmlWriter writer)
    {
        writer.WriteStartElement("TabForeColor");
        // The description attribute is only a hint for people editing the file; ReadXml ignores
        // attributes.
        writer.WriteAttributeString("description", "Text color of active tab");
        writer.WriteString(TabForeColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabBackColor");
        writer.WriteAttributeString("description", "Background color of active tab");
        writer.WriteString(TabBackColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabInactiveForeColor");
        writer.WriteAttributeString("description", "Text color of inactive tab");
        writer.WriteString(TabInactiveForeColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabInactiveBackColor");
        writer.WriteAttributeString("description", "Background color of inactive tab");
        writer.WriteString(TabInactiveBackColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabHoverForeColor");
        writer.WriteAttributeString("description", "Text color of tab when the mouse is over");
        writer.WriteString(TabHoverForeColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabHoverBackColor");
        writer.WriteAttributeString("description", "Background color of tab when the mouse is over");
        writer.WriteString(TabHoverBackColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabUnderlineColor");
        writer.WriteAttributeString("description", "Color of underline of the active tab");
        writer.WriteString(TabUnderlineColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabBorderColor");
        writer.WriteAttributeString("description", "Color of borders of tab");
        writer.WriteString(TabBorderColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("TabSpace");
        writer.WriteAttributeString("description", "Inner space around text of a tab");
        // Written with the current culture; for a plain int this gives digits that
        // ReadElementContentAsInt accepts back.
        writer.WriteString(TabSpace.ToString());
        writer.WriteEndElement();
    }
}
