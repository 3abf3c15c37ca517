#nullable enable

using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.ContextualRepliesColors;

/// <summary>
/// Stores the individual colors used when drawing a contextual reply button.
/// </summary>
public class ContextualReplyButtonState : IXmlSerializable
{
    #region Properties

    /// <summary>
    /// Gets or sets the color used to fill the button background.
    /// </summary>
    [DescriptionAttribute("The background color of the contextual reply button.")]
    public Color Background { get; set; } = Color.Empty;

    /// <summary>
    /// Gets or sets the color used to draw the button text.
    /// </summary>
    [DescriptionAttribute("The text color of the contextual reply button.")]
    public Color Foreground { get; set; } = Color.Empty;

    /// <summary>
    /// Gets or sets the color used to outline the button border.
    /// </summary>
    [DescriptionAttribute("The border color of the contextual reply button.")]
    public Color Border { get; set; } = Color.Empty;
    #endregion

    #region Methods
    /// <summary>
    /// Color is a value type, so this copy shares nothing with the source.
    /// </summary>
    public void ReadFrom(ContextualReplyButtonState other)
    {
        this.Background = other.Background;
        this.Foreground = other.Foreground;
        this.Border = other.Border;
    }

    #region Xml handling

    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null!;
    }

    /// <summary>
    /// Colours absent from the XML keep their current values, which is Color.Empty for a new
    /// instance.
    /// </summary>
    public virtual void ReadXml(XmlReader reader)
    {
        int depth = reader.Depth;

        while (reader.Read())
        {
            //we've reached the node after the parent element
            if (reader.Depth <= depth)
            {
                break;
            }

            if (reader.NodeType == XmlNodeType.Element)
            {
                string name = reader.Name;
                this.ReadPropertyXml(name, reader);
            }
        }
    }

    protected virtual void ReadPropertyXml(string property, XmlReader reader)
    {
        switch (property)
        {
            case nameof(Background):
                Background = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case nameof(Foreground):
                Foreground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
            case nameof(Border):
                Border = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                break;
        }
    }

    public virtual void WriteXml(XmlWriter writer)
    {
        this.WriteKnownXml(writer);
    }

    /// <summary>
    /// Writes only the informed known properties and not all of them.
    /// </summary>
    /// <param name="writer">The XML stream to receive the serialized object.</param>
    public virtual void WriteKnownXml(XmlWriter writer)
    {
        writer.WriteStartElement(nameof(Background));
        writer.WriteAttributeString("description", "The background color of the contextual reply button.");
        // An Empty colour is still written; whether it reads back as Empty depends on what ToHtml
        // and ColorFromHtml do with it.
        writer.WriteString(Background.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(Foreground));
        writer.WriteAttributeString("description", "The text color of the contextual reply button.");
        writer.WriteString(Foreground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(Border));
        writer.WriteAttributeString("description", "The border color of the contextual reply button.");
        writer.WriteString(Border.ToHtml());
        writer.WriteEndElement();
    }
    #endregion
    #endregion
}
