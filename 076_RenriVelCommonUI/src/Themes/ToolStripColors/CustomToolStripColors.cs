using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;
namespace RenriVel.Common.UI.Themes.ToolStripColors
{
    using System.Drawing;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Common.UI.Controls.ControlToolStrip.Colors;
    using RenriVel.Utils;

    /// <summary>
    /// Custom toolbar colors.
    /// </summary>
    public class CustomToolStripColors : IToolStripColors, IXmlSerializable
    {
        /// <summary>
        /// Gets or sets the toolbar button colors used to paint normal and pressed button.
        /// </summary>
        /// <value>The toolbar button colors used to paint normal and pressed button.</value>
        [SerializeAsType(typeof(CustomButtonColors))]
        public virtual CustomButtonColors ButtonColors { get; set; } = new CustomButtonColors();

        /// <summary>
        /// Gets or sets the toolbar button colors used to paint checked button.
        /// </summary>
        /// <value>The toolbar button colors use to paint highlighted button.</value>
        [SerializeAsType(typeof(CustomButtonColors))]
        public virtual CustomButtonColors HighlightedButtonColors { get; set; } = new CustomButtonColors();

        /// <summary>
        /// Gets or sets the toolbar button colors used to paint an underlined button.
        /// </summary>
        /// <value>The toolbar button colors use to paint an underlined button.</value>
        [SerializeAsType(typeof(CustomUnderlinedButtonColors))]
        public virtual CustomUnderlinedButtonColors UnderlinedButtonColors { get; set; }
            = new CustomUnderlinedButtonColors();

        // The groups are typed as the concrete Custom classes so that themes can fill them with
        // nested object initializers; the interface sees them through these.
        IButtonColors IToolStripColors.ButtonColors => ButtonColors;

        IButtonColors IToolStripColors.HighlightedButtonColors => HighlightedButtonColors;

        IButtonUnderlinedColors IToolStripColors.UnderlinedButtonColors => UnderlinedButtonColors;

        /// <summary>
        /// Gets or sets the color of the separator - vertical line between two neighbour buttons.
        /// </summary>
        /// <value>Color of separator between two neighbour buttons.</value>
        public virtual Color SeparatorColor { get; set; }

        /// <summary>
        /// Updates the specified colors.
        /// </summary>
        /// <param name="other">The other.</param>
        public virtual void ReadFrom(IToolStripColors other)
        {
            // The existing instance is reused when it is already a CustomButtonColors, and
            // otherwise replaced. That way the stored object is always one that WriteXml can
            // serialize directly. A shared instance held elsewhere sees the new values too.
            var buttonColors = ButtonColors as CustomButtonColors ?? new CustomButtonColors();
            buttonColors.ReadFrom(other.ButtonColors);
            ButtonColors = buttonColors;

            var highlightedButtonColros = HighlightedButtonColors as CustomButtonColors ?? new CustomButtonColors();
            highlightedButtonColros.ReadFrom(other.HighlightedButtonColors);
            HighlightedButtonColors = highlightedButtonColros;

            var underlinedButtonColros = UnderlinedButtonColors as CustomUnderlinedButtonColors
                                         ?? new CustomUnderlinedButtonColors();
            underlinedButtonColros.ReadFrom(other.UnderlinedButtonColors);
            UnderlinedButtonColors = underlinedButtonColros;

            // A null other throws at the first access above, after no changes have been made.
            SeparatorColor = other.SeparatorColor;
        }

        /// <summary>
        /// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you
        /// should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema
        /// is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute" /> to the class.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Xml.Schema.XmlSchema" /> that describes the XML representation of the object
        /// that is produced by the
        /// <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)" />
        /// method and consumed by the
        /// <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)" />
        /// method.
        /// </returns>
        public XmlSchema GetSchema()
        {
            // Returning null is what IXmlSerializable expects. No schema is used for validation.
            return null;
        }

        /// <summary>
        /// Reads the properties from the XML serialization stream.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="T:System.Xml.XmlReader" /> stream from which the object is deserialized.
        /// </param>
        public virtual void ReadXml(XmlReader reader)
        {
            // Skip current node
            var depth = reader.Depth;

            // Go to next node
            while (reader.Read())
            {
                // Check if its the end of the element we started to read
                if (reader.Depth <= depth)
                {
                    // Returning on the closing tag of the starting element leaves the reader there
                    // for the XmlSerializer or caller to consume.
                    return;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    var elementName = reader.Name;
                    switch (elementName)
                    {
                        case "ButtonColors":
                            // The nested ReadXml consumes everything up to the matching end tag of
                            // ButtonColors. This outer loop then carries on with the next sibling,
                            // at the same depth it was reading before.
                            var buttonColors = ButtonColors as CustomButtonColors ?? new CustomButtonColors();
                            buttonColors.ReadXml(reader);
                            ButtonColors = buttonColors;
                            break;

                        case "HighlightedButtonColors":
                            var highlightedButtonColros = HighlightedButtonColors as CustomButtonColors
                                                          ?? new CustomButtonColors();
                            highlightedButtonColros.ReadXml(reader);
                            HighlightedButtonColors = highlightedButtonColros;
                            break;

                        case "UnderlinedButtonColors":
                            var underlinedButtonColros = UnderlinedButtonColors as CustomUnderlinedButtonColors
                                                          ?? new CustomUnderlinedButtonColors();
                            underlinedButtonColros.ReadXml(reader);
                            UnderlinedButtonColors = underlinedButtonColros;
                            break;

                        case "SeparatorColor":
                            // SeparatorColor is a plain text element rather than a nested group,
                            // so it is parsed in place. A value that cannot be parsed fails and
                            // aborts the rest of the load.
                            SeparatorColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">
        /// The <see cref="T:System.Xml.XmlWriter" /> stream to which the object is serialized.
        /// </param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ButtonColors");
            var buttonColors = ButtonColors as CustomButtonColors;
            // An implementation that is not CustomButtonColors has no WriteXml, so it is copied
            // into a temporary custom instance just for writing. The property itself is left
            // unchanged.
            if (buttonColors == null)
            {
                buttonColors = new CustomButtonColors();
                buttonColors.ReadFrom(ButtonColors);
            }

            buttonColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("HighlightedButtonColors");
            var highlightedButtonColros = HighlightedButtonColors as CustomButtonColors;
            if (highlightedButtonColros == null)
            {
                highlightedButtonColros = new CustomButtonColors();
                highlightedButtonColros.ReadFrom(HighlightedButtonColors);
            }

            highlightedButtonColros.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("UnderlinedButtonColors");
            var underlinedButtonColros = UnderlinedButtonColors as CustomUnderlinedButtonColors;
            if (underlinedButtonColros == null)
            {
                underlinedButtonColros = new CustomUnderlinedButtonColors();
                underlinedButtonColros.ReadFrom(UnderlinedButtonColors);
            }

            underlinedButtonColros.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("SeparatorColor");
            // No description attribute is written here, unlike the button entries. The reader does
            // not need it.
            writer.WriteString(SeparatorColor.ToHtml());
            writer.WriteEndElement();
        }
    }
}
