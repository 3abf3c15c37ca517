#nullable enable

using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Common.UI.Themes.ContextualRepliesColors;

/// <summary>
/// Encapsulates the details for how a contextual reply button should look for both its normal and hovered states.
/// </summary>
public class ContextualReplyButtonColors : IXmlSerializable
{
    #region Properties

    /// <summary>
    /// Gets or sets the visual state applied to the contextual reply button when not hovered.
    /// </summary>
    [DescriptionAttribute("The colors of the contextual reply button in its normal state.")]
    public ContextualReplyButtonState Normal { get; set; } = new ContextualReplyButtonState();

    /// <summary>
    /// Gets or sets the visual state applied to the contextual reply button when hovered by the pointer.
    /// </summary>
    [DescriptionAttribute("The colors of the contextual reply button when hovered.")]
    public ContextualReplyButtonState Hover { get; set; } = new ContextualReplyButtonState();
    #endregion

    #region Methods

    /// <summary>
    /// Copies into fresh state objects so this instance never shares Normal or Hover with the
    /// source; a null source state becomes a state with empty colours.
    /// </summary>
    public void ReadFrom(ContextualReplyButtonColors other)
    {
        var normal = new ContextualReplyButtonState();
        if (other.Normal != null)
        {
            normal.ReadFrom(other.Normal);
        }
        Normal = normal;
        var hover = new ContextualReplyButtonState();
        if (other.Hover != null)
        {
            hover.ReadFrom(other.Hover);
        }
        Hover = hover;
    }

    #region Xml handling

    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null!;
    }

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
            case nameof(Normal):
                // Seeded from the current Normal state so colours left out of the XML survive, and
                // the property is only replaced after the whole subtree parsed.
                var normal = new ContextualReplyButtonState();
                if (Normal != null)
                {
                    normal.ReadFrom(Normal);
                }
                using (var subReader = reader.ReadSubtree())
                {
                    // Moves the subtree reader onto the Normal element itself so the nested
                    // ReadXml records its depth as the stopping point.
                    subReader.Read();
                    normal.ReadXml(subReader);
                }
                // Steps over the end tag left after the subtree reader closes, keeping the outer
                // loop aligned with the next sibling.
                reader.Skip();
                Normal = normal;
                break;
            case nameof(Hover):
                var hover = new ContextualReplyButtonState();
                if (Hover != null)
                {
                    hover.ReadFrom(Hover);
                }
                using (var subReader = reader.ReadSubtree())
                {
                    subReader.Read();
                    hover.ReadXml(subReader);
                }
                reader.Skip();
                Hover = hover;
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
        writer.WriteStartElement(nameof(Normal));
        writer.WriteAttributeString("description", "The colors of the contextual reply button in its normal state.");
        if (Normal != null)
        {
            Normal.WriteXml(writer);
        }
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(Hover));
        writer.WriteAttributeString("description", "The colors of the contextual reply button when hovered.");
        if (Hover != null)
        {
            Hover.WriteXml(writer);
        }
        writer.WriteEndElement();
    }
    #endregion
    #endregion
}
