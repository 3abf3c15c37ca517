/*
 * Holds the paint settings of one toolbar button, state by state (normal, hover, checked, pressed,
 * disabled): split-line colors, drop-down-arrow invert flags and tints declared here, plus
 * inherited back, text, border and image settings. ReadFrom copies them all from any
 * IButtonColors. WriteKnownXml emits them as child elements with a description attribute. ReadXml
 * walks those child elements back and routes each one by name through ReadPropertyXml.
 * CustomToolStripColors keeps three such groups, wraps each in its own element when writing, and
 * calls ReadXml with the reader on that wrapper element.
 */
namespace RenriVel.Common.UI.Themes.ToolStripColors
{
    using System;
    using System.Drawing;
    using System.Xml;

    using Common.UI.Controls.ControlToolStrip.Colors;
    using RenriVel.Utils;

    /// <summary>
    /// Colors of a toolbar button.
    /// </summary>
    public class CustomButtonColors : CustomButtonBaseColors, IButtonColors
    {
        /// <summary>
        /// Gets or sets the color of line between text and a drop-down arrow on a button.
        /// </summary>
        /// <value>The color of line that separates button text and a
        /// drop-down arrow.</value>
        public virtual Color ButtonDropDownSplitLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of line between text and a drop-down arrow on a button
        /// if the mouse cursor is over the button.
        /// </summary>
        /// <value>The button drop down split line hover color.</value>
        public virtual Color ButtonDropDownSplitLineHoverColor { get; set; }

        /// <summary>
        /// Gets or sets the color of line between text and a drop-down arrow on a checked button.
        /// </summary>
        /// <value>The button drop down split line checked color.</value>
        public virtual Color ButtonDropDownSplitLineCheckedColor { get; set; }

        /// <summary>
        /// Gets or sets the color of line between text and a drop-down arrow on a pressed button.
        /// </summary>
        /// <value>The button drop down split line pressed color.</value>
        public virtual Color ButtonDropDownSplitLinePressedColor { get; set; }

        /// <summary>
        /// Gets or sets the color of line between text and a drop-down arrow on a disabled button.
        /// </summary>
        /// <value>The button drop down split line disabled color.</value>
        public virtual Color ButtonDropDownSplitLineDisabledColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the colors of a drop-down arrow should be inverted
        /// if the button is in normal state.
        /// </summary>
        /// <value>Indicates if arrow colors should be inverted.</value>
        public virtual bool ButtonInvertDropDownArrow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the colors of a drop-down arrow should be inverted if the button
        /// is checked.
        /// </summary>
        public virtual bool ButtonCheckedInvertDropDownArrow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the colors of a drop-down arrow should be inverted if the button
        /// is pressed.
        /// </summary>
        public virtual bool ButtonPressedInvertDropDownArrow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the colors of a drop-down arrow should be inverted if the mouse
        /// cursor is over the button.
        /// </summary>
        public virtual bool ButtonHoverInvertDropDownArrow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the colors of a drop-down arrow should be inverted if the button
        /// is disabled.
        /// </summary>
        public virtual bool ButtonDisabledInvertDropDownArrow { get; set; }

        /// <summary>
        /// Gets or sets the tint color of a button's drop-down arrow in its normal state.
        /// </summary>
        /// <value>The color of button's drop-down arrow.</value>
        public virtual Color ButtonDropDownArrowTintColor { get; set; }

        /// <summary>
        /// Gets or sets the tint color of a checked button's drop-down arrow.
        /// </summary>
        /// <value>The color of button's drop-down arrow.</value>
        public virtual Color ButtonCheckedDropDownArrowTintColor { get; set; }

        /// <summary>
        /// Gets or sets the tint color of a pressed button's drop-down arrow.
        /// </summary>
        /// <value>The color of button's drop-down arrow.</value>
        public virtual Color ButtonPressedDropDownArrowTintColor { get; set; }

        /// <summary>
        /// Gets or sets the tint color of a button's drop-down arrow if the mouse
        /// cursor is over it.
        /// </summary>
        /// <value>The button drop down arrow hover tint color.</value>
        public virtual Color ButtonHoverDropDownArrowTintColor { get; set; }

        /// <summary>
        /// Gets or sets the tint color of a disabled button's drop-down arrow.
        /// </summary>
        /// <value>The button drop down arrow disabled tint color.</value>
        public virtual Color ButtonDisabledDropDownArrowTintColor { get; set; }

        /// <summary>
        /// Updates the specified colors.
        /// </summary>
        /// <param name="other">The other.</param>
        public void ReadFrom(IButtonColors other)
        {
            // Copies value by value, so afterwards this object matches other at the moment of the
            // call. Later changes to other don't reach it, because Color and bool are value types.
            // A null other throws NullReferenceException at this first read, before anything is
            // assigned.
            ButtonDropDownSplitLineColor = other.ButtonDropDownSplitLineColor;
            ButtonDropDownSplitLineHoverColor = other.ButtonDropDownSplitLineHoverColor;
            ButtonDropDownSplitLineCheckedColor = other.ButtonDropDownSplitLineCheckedColor;
            ButtonDropDownSplitLinePressedColor = other.ButtonDropDownSplitLinePressedColor;
            ButtonDropDownSplitLineDisabledColor = other.ButtonDropDownSplitLineDisabledColor;
            // The invert flags are separate values from the tints below, so copying one never sets
            // the other; each state has its own flag and its own tint.
            ButtonInvertDropDownArrow = other.ButtonInvertDropDownArrow;
            ButtonCheckedInvertDropDownArrow = other.ButtonCheckedInvertDropDownArrow;
            ButtonPressedInvertDropDownArrow = other.ButtonPressedInvertDropDownArrow;
            ButtonHoverInvertDropDownArrow = other.ButtonHoverInvertDropDownArrow;
            ButtonDisabledInvertDropDownArrow = other.ButtonDisabledInvertDropDownArrow;
            // The five arrow tints follow the same normal, checked, pressed, hover, disabled order
            // as the image tints at the end of this method.
            ButtonDropDownArrowTintColor = other.ButtonDropDownArrowTintColor;
            ButtonCheckedDropDownArrowTintColor = other.ButtonCheckedDropDownArrowTintColor;
            ButtonPressedDropDownArrowTintColor = other.ButtonPressedDropDownArrowTintColor;
            ButtonHoverDropDownArrowTintColor = other.ButtonHoverDropDownArrowTintColor;
            ButtonDisabledDropDownArrowTintColor = other.ButtonDisabledDropDownArrowTintColor;
            // From here on the settings are inherited rather than declared in this class. This
            // method copies them itself, so one ReadFrom call covers both the drop-down settings
            // and the inherited ones.
            ButtonBackColor = other.ButtonBackColor;
            ButtonTextColor = other.ButtonTextColor;
            ButtonBorderColor = other.ButtonBorderColor;
            ButtonHoverBackColor = other.ButtonHoverBackColor;
            ButtonHoverTextColor = other.ButtonHoverTextColor;
            ButtonBorderHoverColor = other.ButtonBorderHoverColor;
            ButtonCheckedBackColor = other.ButtonCheckedBackColor;
            ButtonCheckedTextColor = other.ButtonCheckedTextColor;
            ButtonBorderCheckedColor = other.ButtonBorderCheckedColor;
            ButtonPressedBackColor = other.ButtonPressedBackColor;
            ButtonPressedTextColor = other.ButtonPressedTextColor;
            ButtonBorderPressedColor = other.ButtonBorderPressedColor;
            ButtonDisabledBackColor = other.ButtonDisabledBackColor;
            ButtonDisabledTextColor = other.ButtonDisabledTextColor;
            ButtonBorderDisabledColor = other.ButtonBorderDisabledColor;
            // Image invert flags, one per state, mirror the drop-down-arrow flags above but come
            // from the base class.
            ButtonInvertImage = other.ButtonInvertImage;
            ButtonCheckedInvertImage = other.ButtonCheckedInvertImage;
            ButtonPressedInvertImage = other.ButtonPressedInvertImage;
            ButtonHoverInvertImage = other.ButtonHoverInvertImage;
            ButtonDisabledInvertImage = other.ButtonDisabledInvertImage;
            // Image tints are the last inherited group. After this line each setting the writer
            // emits has been taken from other, so a fresh instance filled by ReadFrom writes out
            // other's values; CustomToolStripColors.WriteXml relies on this when a group is not a
            // CustomButtonColors.
            ButtonImageTintColor = other.ButtonImageTintColor;
            ButtonCheckedImageTintColor = other.ButtonCheckedImageTintColor;
            ButtonPressedImageTintColor = other.ButtonPressedImageTintColor;
            ButtonHoverImageTintColor = other.ButtonHoverImageTintColor;
            ButtonDisabledImageTintColor = other.ButtonDisabledImageTintColor;
        }

        /// <summary>
        /// Reads the properties from the XML serialization stream.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="T:System.Xml.XmlReader" /> stream from which the object is deserialized.
        /// </param>
        public override void ReadXml(XmlReader reader)
        {
            // Skip current node
            var depth = reader.Depth;

            // Go to next node
            while (reader.Read())
            {
                // Check if its the end of the element we started to read
                if (reader.Depth <= depth)
                {
                    // A depth at or below the starting level means the reader has reached the
                    // wrapper's end tag or left the wrapper. Example: wrapper at depth 2 and
                    // children at depth 3; the wrapper's end tag is back at depth 2 and ends the
                    // loop. Stopping here lets the caller's own Read loop, as in
                    // CustomToolStripColors.ReadXml, continue from that point.
                    break;
                }

                // Whitespace, text and end-tag nodes between the children are passed over, since
                // only start tags carry a property name.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The name is taken before the call because ReadPropertyXml may read the
                    // element's content, which moves the reader off this node.
                    string elementName = reader.Name;
                    // Dispatch goes through the overridable method, so a further subclass can
                    // handle extra element names while reusing this loop.
                    ReadPropertyXml(elementName, reader);
                }
            }
        }

        /// <summary>
        /// Reads the specified property from reader's current node.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="reader">The reader.</param>
        protected override void ReadPropertyXml(string property, XmlReader reader)
        {
            // Matching is by exact, case-sensitive element name. A name with no case changes
            // nothing and leaves the reader where it is, so unknown elements are ignored. Settings
            // with no element in the XML keep their current values, which lets a partial file
            // overlay the existing ones.
            switch (property)
            {
                // ReadElementContentAsString returns the element's text and moves the reader past
                // its end tag. Surrounding whitespace, such as indentation or line breaks inside
                // the element, is trimmed before ColorFromHtml sees it.
                case "ButtonDropDownSplitLineColor":
                    ButtonDropDownSplitLineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDropDownSplitLineHoverColor":
                    ButtonDropDownSplitLineHoverColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDropDownSplitLineCheckedColor":
                    ButtonDropDownSplitLineCheckedColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDropDownSplitLinePressedColor":
                    ButtonDropDownSplitLinePressedColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDropDownSplitLineDisabledColor":
                    ButtonDropDownSplitLineDisabledColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonInvertDropDownArrow":
                    // No Trim here because ParseBoolean trims its own input; the string converts
                    // implicitly to ReadOnlySpan<char>.
                    ButtonInvertDropDownArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonCheckedInvertDropDownArrow":
                    ButtonCheckedInvertDropDownArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonPressedInvertDropDownArrow":
                    ButtonPressedInvertDropDownArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonHoverInvertDropDownArrow":
                    ButtonHoverInvertDropDownArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonDisabledInvertDropDownArrow":
                    ButtonDisabledInvertDropDownArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonDropDownArrowTintColor":
                    ButtonDropDownArrowTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonCheckedDropDownArrowTintColor":
                    ButtonCheckedDropDownArrowTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonPressedDropDownArrowTintColor":
                    ButtonPressedDropDownArrowTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonHoverDropDownArrowTintColor":
                    ButtonHoverDropDownArrowTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDisabledDropDownArrowTintColor":
                    ButtonDisabledDropDownArrowTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                // Cases from here set the inherited settings. This override handles them itself
                // rather than calling the base implementation, so a name change for one of them
                // must match here, in WriteKnownXml and in ReadFrom.
                case "ButtonBackColor":
                    ButtonBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonTextColor":
                    ButtonTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonBorderColor":
                    ButtonBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonHoverBackColor":
                    ButtonHoverBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonHoverTextColor":
                    ButtonHoverTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonBorderHoverColor":
                    ButtonBorderHoverColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonCheckedBackColor":
                    ButtonCheckedBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonCheckedTextColor":
                    ButtonCheckedTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonBorderCheckedColor":
                    ButtonBorderCheckedColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonPressedBackColor":
                    ButtonPressedBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonPressedTextColor":
                    ButtonPressedTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonBorderPressedColor":
                    ButtonBorderPressedColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDisabledBackColor":
                    ButtonDisabledBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDisabledTextColor":
                    ButtonDisabledTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonBorderDisabledColor":
                    ButtonBorderDisabledColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                // Image flags go through ParseBoolean like the arrow flags, so "1", "0" and any
                // casing of "true" or "false" are accepted.
                case "ButtonInvertImage":
                    ButtonInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonCheckedInvertImage":
                    ButtonCheckedInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonPressedInvertImage":
                    ButtonPressedInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonHoverInvertImage":
                    ButtonHoverInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                case "ButtonDisabledInvertImage":
                    ButtonDisabledInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;

                // Image tints are parsed like every other color here: content read, trimmed, then
                // passed to ColorFromHtml.
                case "ButtonImageTintColor":
                    ButtonImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonCheckedImageTintColor":
                    ButtonCheckedImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonPressedImageTintColor":
                    ButtonPressedImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonHoverImageTintColor":
                    ButtonHoverImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;

                case "ButtonDisabledImageTintColor":
                    ButtonDisabledImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
            }
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">
        /// The <see cref="T:System.Xml.XmlWriter" /> stream to which the object is serialized.
        /// </param>
        public override void WriteXml(XmlWriter writer)
        {
            // Only the property elements are written, with no enclosing element of their own. The
            // caller supplies the wrapper, as CustomToolStripColors.WriteXml does with its
            // ButtonColors, HighlightedButtonColors and UnderlinedButtonColors start and end tags.
            WriteKnownXml(writer);
        }

        /// <summary>
        /// Writes properties of this object to XML.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> to write to.</param>
        public override void WriteKnownXml(XmlWriter writer)
        {
            // Each of the forty settings copied by ReadFrom becomes one element named exactly like
            // its ReadPropertyXml case, with the value as text. The reader takes only element
            // content, so the description attribute never affects what is read back; editing its
            // text changes only the file.
            writer.WriteStartElement("ButtonDropDownSplitLineColor");
            writer.WriteAttributeString("description", "Gets the color of line between text and a drop-down arrow on a button");
            writer.WriteString(ButtonDropDownSplitLineColor.ToHtml());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonDropDownSplitLineHoverColor");
            writer.WriteAttributeString("description", "Gets the color of line between text and a drop-down arrow on a button if the mouse cursor is over the button");
            writer.WriteString(ButtonDropDownSplitLineHoverColor.ToHtml());
            writer.WriteEndElement();
            // Pressed is written before Checked here, while ReadFrom and the property list put
            // Checked first. The reader looks up each element by name, so the file order does not
            // decide which property a value lands in.
            writer.WriteStartElement("ButtonDropDownSplitLinePressedColor");
            writer.WriteAttributeString("description", "Gets the color of line between text and a drop-down arrow on a pressed button");
            writer.WriteString(ButtonDropDownSplitLinePressedColor.ToHtml());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonDropDownSplitLineCheckedColor");
            writer.WriteAttributeString("description", "Gets the color of line between text and a drop-down arrow on a pressed button");
            writer.WriteString(ButtonDropDownSplitLineCheckedColor.ToHtml());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonDropDownSplitLineDisabledColor");
            writer.WriteAttributeString("description", "Gets the color of line between text and a drop-down arrow on a disabled button");
            writer.WriteString(ButtonDropDownSplitLineDisabledColor.ToHtml());
            writer.WriteEndElement();

            // Flags are written with bool.ToString, which gives "True" or "False". ParseBoolean
            // compares ignoring case, so "True" reads back as true and "False" as false.
            writer.WriteStartElement("ButtonInvertDropDownArrow");
            writer.WriteAttributeString("description", "Indicates if the drop-down arrow should have inverted colors if the button is in normal state");
            writer.WriteString(ButtonInvertDropDownArrow.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonCheckedInvertDropDownArrow");
            writer.WriteAttributeString("description", "Indicates if the drop-down arrow should have inverted colors if the button is checked");
            writer.WriteString(ButtonCheckedInvertDropDownArrow.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonPressedInvertDropDownArrow");
            writer.WriteAttributeString("description", "Indicates if the drop-down arrow should have inverted colors if the button is pressed");
            writer.WriteString(ButtonPressedInvertDropDownArrow.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonHoverInvertDropDownArrow");
            writer.WriteAttributeString("description", "Indicates if the drop-down arrow should have inverted colors if the mouse cursor is over the button");
            writer.WriteString(ButtonHoverInvertDropDownArrow.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonDisabledInvertDropDownArrow");
            writer.WriteAttributeString("description", "Indicates if the drop-down arrow should have inverted colors if the button is disabled");
            writer.WriteString(ButtonDisabledInvertDropDownArrow.ToString());
            writer.WriteEndElement();

            // Arrow tints use the same ToHtml output that ReadPropertyXml feeds to ColorFromHtml,
            // as with the split-line colors above.
            writer.WriteStartElement("ButtonDropDownArrowTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of a button's drop-down arrow in its normal state");
            writer.WriteString(ButtonDropDownArrowTintColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonCheckedDropDownArrowTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of a checked button's drop-down arrow");
            writer.WriteString(ButtonCheckedDropDownArrowTintColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonPressedDropDownArrowTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of a pressed button's drop-down arrow");
            writer.WriteString(ButtonPressedDropDownArrowTintColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonHoverDropDownArrowTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of a button's drop-down arrow if the mouse cursor is over it");
            writer.WriteString(ButtonHoverDropDownArrowTintColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonDisabledDropDownArrowTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of a disabled button's drop-down arrow");
            writer.WriteString(ButtonDisabledDropDownArrowTintColor.ToHtml());
            writer.WriteEndElement();

            // The inherited settings follow, interleaved by state rather than grouped as in
            // ReadFrom; since reading is by name, this order only shapes the file.
            writer.WriteStartElement("ButtonBackColor");
            writer.WriteAttributeString("description", "Gets the background color of a button");
            writer.WriteString(ButtonBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonTextColor");
            writer.WriteAttributeString("description", "Gets the text color of a button");
            writer.WriteString(ButtonTextColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonHoverBackColor");
            writer.WriteAttributeString("description", "Gets the background color of a button if the mouse cursor is over the button");
            writer.WriteString(ButtonHoverBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonHoverTextColor");
            writer.WriteAttributeString("description", "Gets the text color of a button if the mouse cursor is over the button");
            writer.WriteString(ButtonHoverTextColor.ToHtml());
            writer.WriteEndElement();

            // The plain border color is written after the hover text color rather than next to the
            // back and text colors; it is still matched by its own name when read.
            writer.WriteStartElement("ButtonBorderColor");
            writer.WriteAttributeString("description", "Gets the border color of a button");
            writer.WriteString(ButtonBorderColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonBorderHoverColor");
            writer.WriteAttributeString("description", "Gets the border color of a button if the mouse cursor is over the button");
            writer.WriteString(ButtonBorderHoverColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonBorderPressedColor");
            writer.WriteAttributeString("description", "Gets the border color of a pressed button");
            writer.WriteString(ButtonBorderPressedColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonBorderCheckedColor");
            writer.WriteAttributeString("description", "Gets the border color of a checked button");
            writer.WriteString(ButtonBorderCheckedColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonBorderDisabledColor");
            writer.WriteAttributeString("description", "Gets the border color of a disabled button");
            writer.WriteString(ButtonBorderDisabledColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonCheckedBackColor");
            writer.WriteAttributeString("description", "Gets the background color of a checked button");
            writer.WriteString(ButtonCheckedBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonCheckedTextColor");
            writer.WriteAttributeString("description", "Gets the text color of a checked button");
            writer.WriteString(ButtonCheckedTextColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonPressedBackColor");
            writer.WriteAttributeString("description", "Gets the background color of a pressed button");
            writer.WriteString(ButtonPressedBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonPressedTextColor");
            writer.WriteAttributeString("description", "Gets the text color of a pressed button");
            writer.WriteString(ButtonPressedTextColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonDisabledBackColor");
            writer.WriteAttributeString("description", "Gets the background color of a disabled button");
            writer.WriteString(ButtonDisabledBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonDisabledTextColor");
            writer.WriteAttributeString("description", "Gets the text color of a disabled button");
            writer.WriteString(ButtonDisabledTextColor.ToHtml());
            writer.WriteEndElement();

            // Image invert flags use the same ToString and ParseBoolean pair as the arrow flags,
            // so a written "False" becomes false again.
            writer.WriteStartElement("ButtonInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is in normal state");
            writer.WriteString(ButtonInvertImage.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonCheckedInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is checked");
            writer.WriteString(ButtonCheckedInvertImage.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonPressedInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is pressed");
            writer.WriteString(ButtonPressedInvertImage.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonHoverInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the mouse cursor is over the button");
            writer.WriteString(ButtonHoverInvertImage.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("ButtonDisabledInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is disabled");
            writer.WriteString(ButtonDisabledInvertImage.ToString());
            writer.WriteEndElement();

            // Image tints close the list; like the arrow tints they run normal, checked, pressed,
            // hover, disabled.
            writer.WriteStartElement("ButtonImageTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of an image on a button in its normal state");
            writer.WriteString(ButtonImageTintColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonCheckedImageTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of an image on a checked button");
            writer.WriteString(ButtonCheckedImageTintColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonPressedImageTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of an image on a pressed button");
            writer.WriteString(ButtonPressedImageTintColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("ButtonHoverImageTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of an image on a button if the mouse cursor is over it");
            writer.WriteString(ButtonHoverImageTintColor.ToHtml());
            writer.WriteEndElement();

            // No end element follows the last setting here, because the enclosing element belongs
            // to the caller and is closed there.
            writer.WriteStartElement("ButtonDisabledImageTintColor");
            writer.WriteAttributeString("description", "Gets the tint color of an image on a disabled button");
            writer.WriteString(ButtonDisabledImageTintColor.ToHtml());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Parses a boolean value written as "true", "false", "1" or "0".
        /// </summary>
        /// <param name="value">The text to parse.</param>
        /// <returns>The parsed value.</returns>
        internal static bool ParseBoolean(ReadOnlySpan<char> value)
        {
            // Trimming first lets padded text such as "  1 " match. The trimmed span, not the raw
            // text, is what later appears in the exception message.
            value = value.Trim();
            // OrdinalIgnoreCase accepts "true", "True" and "TRUE" alike, which covers what
            // bool.ToString writes. Example: "False" fails this test, matches the next one and
            // returns false.
            if (value.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (value.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // The digit forms are checked after the words, and the ignore-case option makes no
            // difference for them. Only a lone "1" or "0" matches, so "01" or "2" fall through to
            // the exception.
            if (value.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (value.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Anything else, including an empty or whitespace-only element, throws
            // FormatException. ReadPropertyXml and ReadXml do not catch it, so it ends the whole
            // read, and settings assigned before the bad flag keep their new values.
            throw new FormatException("Value \"" + value.ToString() + "\" is not of type Boolean");
        }
    }
}
