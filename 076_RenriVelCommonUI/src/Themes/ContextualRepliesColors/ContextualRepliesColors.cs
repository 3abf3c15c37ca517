/*
 * Holds the theme settings for contextual reply buttons: a light and a dark
 * ContextualReplyButtonColors set plus a rounded-corner flag, and moves them to and from XML.
 * ReadXml walks the child elements of the enclosing element and hands each to ReadPropertyXml.
 * ReadPropertyXml passes nested color sets to their own ReadXml through a subtree reader.
 * WriteKnownXml writes the same three child elements, so its output reads back through ReadXml.
 * ReadFrom copies another instance without sharing its nested objects.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Common.UI.Themes.ContextualRepliesColors;

/// <summary>
/// Encapsulates the complete color settings for contextual reply buttons.
/// </summary>
public class ContextualRepliesColors : IXmlSerializable
{
    #region Properties

    /// <summary>
    /// Gets or sets the colors and styling for contextual reply buttons under normal (non-dark) mode.
    /// </summary>
    [DescriptionAttribute("The colors of the contextual reply button in its normal state.")]
    public ContextualReplyButtonColors ButtonColors { get; set; } = new ContextualReplyButtonColors();

    /// <summary>
    /// Gets or sets the colors and styling for contextual reply buttons when dark mode is enabled.
    /// </summary>
    [DescriptionAttribute("The colors of the contextual reply button when dark mode is enabled.")]
    public ContextualReplyButtonColors DarkButtonColors { get; set; } = new ContextualReplyButtonColors();

    /// <summary>
    /// Gets or sets whether contextual reply buttons have rounded corners.
    /// </summary>
    [DescriptionAttribute("Indicates whether the contextual reply buttons have rounded corners.")]
    public bool RoundedCorners { get; set; } = true;
    #endregion

    #region Methods

    /// <summary>
    /// Copies every setting from other; a null nested set on the source becomes a default
    /// ContextualReplyButtonColors here rather than null.
    /// </summary>
    public void ReadFrom(ContextualRepliesColors other)
    {
        var buttonColors = new ContextualReplyButtonColors();
        if (other.ButtonColors != null)
        {
            buttonColors.ReadFrom(other.ButtonColors);
        }
        // Assigning a freshly built instance means later edits to other's nested sets never reach
        // this object.
        ButtonColors = buttonColors;
        var darkButtonColors = new ContextualReplyButtonColors();
        if (other.DarkButtonColors != null)
        {
            darkButtonColors.ReadFrom(other.DarkButtonColors);
        }
        DarkButtonColors = darkButtonColors;
        RoundedCorners = other.RoundedCorners;
    }

    /// <summary>
    /// Parses "true", "false", "1" or "0" (case insensitive, surrounding whitespace ignored) into a boolean.
    /// </summary>
    internal static bool ParseBoolean(ReadOnlySpan<char> value)
    {
        // Example: " TRUE " trims to "TRUE" and matches true; "yes" matches nothing and reaches
        // the FormatException below.
        value = value.Trim();
        if (value.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        if (value.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        if (value.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        if (value.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        throw new FormatException("Value \"" + value.ToString() + "\" is not of type Boolean");
    }

    #region Xml handling

    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null!;
    }

    /// <summary>
    /// Expects the reader to be on the enclosing element and consumes up to its end tag.
    /// </summary>
    public virtual void ReadXml(XmlReader reader)
    {
        // Depth of the enclosing element; any node read at this depth or shallower marks its end
        // and stops the loop.
        int depth = reader.Depth;

        while (reader.Read())
        {
            //we've reached the node after the parent element
            if (reader.Depth <= depth)
            {
                break;
            }

            // Only elements are dispatched; text, whitespace and the description attributes are
            // ignored, and unknown names fall through the switch untouched.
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
            case nameof(ButtonColors):
                // Seeding the copy with the current values lets child elements missing from the
                // XML keep their old colors. The property is replaced only after parsing finishes,
                // so an exception leaves ButtonColors unchanged.
                var buttonColors = new ContextualReplyButtonColors();
                if (ButtonColors != null)
                {
                    buttonColors.ReadFrom(ButtonColors);
                }
                using (var subReader = reader.ReadSubtree())
                {
                    // Moves the new subtree reader onto the ButtonColors element, so the nested
                    // ReadXml takes its depth from there.
                    subReader.Read();
                    buttonColors.ReadXml(subReader);
                }
                // Once the subtree reader is disposed, the outer reader sits on this element's
                // closing tag; Skip moves past it.
                reader.Skip();
                ButtonColors = buttonColors;
                break;
            case nameof(DarkButtonColors):
                var darkButtonColors = new ContextualReplyButtonColors();
                if (DarkButtonColors != null)
                {
                    darkButtonColors.ReadFrom(DarkButtonColors);
                }
                using (var subReader = reader.ReadSubtree())
                {
                    subReader.Read();
                    darkButtonColors.ReadXml(subReader);
                }
                reader.Skip();
                DarkButtonColors = darkButtonColors;
                break;
            case nameof(RoundedCorners):
                // ReadElementContentAsString returns the text and moves past the end tag; text
                // that ParseBoolean rejects throws FormatException.
                RoundedCorners = ParseBoolean(reader.ReadElementContentAsString().AsSpan());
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
        // Writes child elements only, and the enclosing element comes from the caller. The
        // description attributes are informational, and ReadXml never reads them.
        writer.WriteStartElement(nameof(ButtonColors));
        writer.WriteAttributeString("description", "The colors of the contextual reply button in its normal state.");
        // A null set still produces an empty element, which on reading yields an unchanged copy of
        // the current set.
        if (ButtonColors != null)
        {
            ButtonColors.WriteXml(writer);
        }
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(DarkButtonColors));
        writer.WriteAttributeString("description", "The colors of the contextual reply button when dark mode is enabled.");
        if (DarkButtonColors != null)
        {
            DarkButtonColors.WriteXml(writer);
        }
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(RoundedCorners));
        writer.WriteAttributeString("description", "Indicates whether the contextual reply buttons have rounded corners.");
        // bool.ToString gives "True" or "False"; ParseBoolean accepts either regardless of case,
        // so the value round-trips.
        writer.WriteString(RoundedCorners.ToString());
        writer.WriteEndElement();
    }
    #endregion
    #endregion
}
