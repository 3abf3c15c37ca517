/*
 * Holds a toolbar button color scheme that adds four underline colors to the inherited button
 * colors, tints and image or arrow inversion flags, and moves it to and from XML or another
 * scheme. ReadFrom copies every value from another IButtonUnderlinedColors instance. ReadXml walks
 * the child elements of the current node and hands each element name to ReadPropertyXml, which
 * matches it against property names through nameof and parses the text as an HTML-style color or a
 * Boolean. WriteXml delegates to WriteKnownXml, which emits one element per property with a
 * description attribute, so the element names written are the same ones the reader switches on.
 */
using System;
using System.Drawing;
using System.Xml;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.ToolStripColors
{
    /// <summary>
    /// Adds no state of its own beyond the four underline colors; every other value it copies,
    /// reads or writes is a CustomButtonColors property. The 44 properties written by WriteKnownXml
    /// each have a matching case in ReadPropertyXml and a matching line in ReadFrom, so a saved or
    /// copied scheme carries all of them.
    /// </summary>
    [Serializable]
    public class CustomUnderlinedButtonColors : CustomButtonColors, IButtonUnderlinedColors
    {
        #region IButtonUnderlinedColors

        /// <summary>
        /// Gets the underline color of a button
        /// </summary>
        public virtual Color ButtonUnderline { get; set; }

        /// <summary>
        /// Gets the underline color of a hover-state button
        /// </summary>
        public virtual Color ButtonHoverUnderline { get; set; }

        /// <summary>
        /// Gets the underline color of a checked button
        /// </summary>
        public virtual Color ButtonCheckedUnderline { get; set; }

        /// <summary>
        /// Gets the underline color of a pressed button
        /// </summary>
        public virtual Color ButtonPressedUnderline { get; set; }

        #endregion

        #region CustomButtonColors

        /// <summary>
        /// Copies all button colors and flags from another color set
        /// </summary>
        public void ReadFrom(IButtonUnderlinedColors other)
        {
            // Underline values come first and the rest are inherited properties, which the
            // interface must expose since they are read from other. A null other throws
            // NullReferenceException on this first read, before any assignment, so the instance is
            // left unchanged in that case.
            ButtonUnderline = other.ButtonUnderline;
            ButtonHoverUnderline = other.ButtonHoverUnderline;
            ButtonCheckedUnderline = other.ButtonCheckedUnderline;
            ButtonPressedUnderline = other.ButtonPressedUnderline;

            // Split-line colors for the five states normal, hover, checked, pressed and disabled;
            // the same five-state grouping repeats for the arrow flags, arrow tints, image flags
            // and image tints below.
            ButtonDropDownSplitLineColor = other.ButtonDropDownSplitLineColor;
            ButtonDropDownSplitLineHoverColor = other.ButtonDropDownSplitLineHoverColor;
            ButtonDropDownSplitLineCheckedColor = other.ButtonDropDownSplitLineCheckedColor;
            ButtonDropDownSplitLinePressedColor = other.ButtonDropDownSplitLinePressedColor;
            ButtonDropDownSplitLineDisabledColor = other.ButtonDropDownSplitLineDisabledColor;

            // Inversion flags are plain Booleans, copied independently of the matching tint colors
            // that follow.
            ButtonInvertDropDownArrow = other.ButtonInvertDropDownArrow;
            ButtonCheckedInvertDropDownArrow = other.ButtonCheckedInvertDropDownArrow;
            ButtonPressedInvertDropDownArrow = other.ButtonPressedInvertDropDownArrow;
            ButtonHoverInvertDropDownArrow = other.ButtonHoverInvertDropDownArrow;
            ButtonDisabledInvertDropDownArrow = other.ButtonDisabledInvertDropDownArrow;

            ButtonDropDownArrowTintColor = other.ButtonDropDownArrowTintColor;
            ButtonCheckedDropDownArrowTintColor = other.ButtonCheckedDropDownArrowTintColor;
            ButtonPressedDropDownArrowTintColor = other.ButtonPressedDropDownArrowTintColor;
            ButtonHoverDropDownArrowTintColor = other.ButtonHoverDropDownArrowTintColor;
            ButtonDisabledDropDownArrowTintColor = other.ButtonDisabledDropDownArrowTintColor;

            // The fifteen base colors cover back, text and border for each of the five states. A
            // property added to the scheme needs a line here, a case in ReadPropertyXml and a
            // write in WriteKnownXml; without them it keeps its old value on copy and on load.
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

            // Image inversion flags for the five states, copied as-is like the arrow flags above.
            ButtonInvertImage = other.ButtonInvertImage;
            ButtonCheckedInvertImage = other.ButtonCheckedInvertImage;
            ButtonPressedInvertImage = other.ButtonPressedInvertImage;
            ButtonHoverInvertImage = other.ButtonHoverInvertImage;
            ButtonDisabledInvertImage = other.ButtonDisabledInvertImage;

            ButtonImageTintColor = other.ButtonImageTintColor;
            ButtonCheckedImageTintColor = other.ButtonCheckedImageTintColor;
            ButtonPressedImageTintColor = other.ButtonPressedImageTintColor;
            ButtonHoverImageTintColor = other.ButtonHoverImageTintColor;
            ButtonDisabledImageTintColor = other.ButtonDisabledImageTintColor;
        }

        /// <inheritdoc />
        public override void ReadXml(XmlReader reader)
        {
            // Depth of the node that owns the scheme; only nodes deeper than it are its content.
            // For example, if the owning element sits at depth 1, its property elements are at
            // depth 2 and reaching its end tag at depth 1 stops the loop, as does Read returning
            // false at the end of input.
            var id = reader.Depth;
            while (reader.Read() && reader.Depth > id)
            {
                // Text, whitespace, comments and end tags between properties are passed over; only
                // element nodes name a property.
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                var name = reader.Name;
                // A name that matches no case leaves the reader where it is, so the loop goes on
                // into that element's content and any nested element there is looked up by its own
                // name.
                ReadPropertyXml(name, reader);
            }
        }

        /// <inheritdoc />
        protected override void ReadPropertyXml(string property, XmlReader reader)
        {
            // Both helpers read the whole text content of the current element, which also moves
            // the reader past that element's end tag; ReadElementContentAsString throws
            // XmlException if the element holds child elements.
            Color ReadColor() => CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());

            // No Trim here, because ParseBoolean trims the span itself.
            bool ReadBoolean() => ParseBoolean(reader.ReadElementContentAsString().AsSpan());

            // Matching is ordinal and case-sensitive on the C# property names through nameof, so
            // renaming a property changes the element name it accepts and XML saved under the old
            // name is then ignored. There is no default case: an unmatched name does nothing and
            // throws nothing.
            switch (property)
            {
                // The four underline cases spell out the same trim-and-parse that ReadColor
                // performs.
                case nameof(ButtonUnderline):
                    ButtonUnderline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case nameof(ButtonHoverUnderline):
                    ButtonHoverUnderline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case nameof(ButtonCheckedUnderline):
                    ButtonCheckedUnderline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case nameof(ButtonPressedUnderline):
                    ButtonPressedUnderline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                // Colors go through ReadColor, so surrounding whitespace such as indentation or a
                // trailing newline in the element text is removed before parsing.
                case nameof(ButtonDropDownSplitLineColor):
                    ButtonDropDownSplitLineColor = ReadColor();
                    break;

                case nameof(ButtonDropDownSplitLineHoverColor):
                    ButtonDropDownSplitLineHoverColor = ReadColor();
                    break;

                case nameof(ButtonDropDownSplitLineCheckedColor):
                    ButtonDropDownSplitLineCheckedColor = ReadColor();
                    break;

                case nameof(ButtonDropDownSplitLinePressedColor):
                    ButtonDropDownSplitLinePressedColor = ReadColor();
                    break;

                case nameof(ButtonDropDownSplitLineDisabledColor):
                    ButtonDropDownSplitLineDisabledColor = ReadColor();
                    break;

                // Accepts true, false, 1 or 0 in any letter case, e.g. the True that
                // WriteBooleanElement produces; any other text throws FormatException from
                // ParseBoolean.
                case nameof(ButtonInvertDropDownArrow):
                    ButtonInvertDropDownArrow = ReadBoolean();
                    break;

                case nameof(ButtonCheckedInvertDropDownArrow):
                    ButtonCheckedInvertDropDownArrow = ReadBoolean();
                    break;

                case nameof(ButtonPressedInvertDropDownArrow):
                    ButtonPressedInvertDropDownArrow = ReadBoolean();
                    break;

                case nameof(ButtonHoverInvertDropDownArrow):
                    ButtonHoverInvertDropDownArrow = ReadBoolean();
                    break;

                case nameof(ButtonDisabledInvertDropDownArrow):
                    ButtonDisabledInvertDropDownArrow = ReadBoolean();
                    break;

                case nameof(ButtonDropDownArrowTintColor):
                    ButtonDropDownArrowTintColor = ReadColor();
                    break;

                case nameof(ButtonCheckedDropDownArrowTintColor):
                    ButtonCheckedDropDownArrowTintColor = ReadColor();
                    break;

                case nameof(ButtonPressedDropDownArrowTintColor):
                    ButtonPressedDropDownArrowTintColor = ReadColor();
                    break;

                case nameof(ButtonHoverDropDownArrowTintColor):
                    ButtonHoverDropDownArrowTintColor = ReadColor();
                    break;

                case nameof(ButtonDisabledDropDownArrowTintColor):
                    ButtonDisabledDropDownArrowTintColor = ReadColor();
                    break;

                // Base colors, read in the order ReadFrom copies them; the order of cases has no
                // effect on which element matches.
                case nameof(ButtonBackColor):
                    ButtonBackColor = ReadColor();
                    break;

                case nameof(ButtonTextColor):
                    ButtonTextColor = ReadColor();
                    break;

                case nameof(ButtonBorderColor):
                    ButtonBorderColor = ReadColor();
                    break;

                case nameof(ButtonHoverBackColor):
                    ButtonHoverBackColor = ReadColor();
                    break;

                case nameof(ButtonHoverTextColor):
                    ButtonHoverTextColor = ReadColor();
                    break;

                case nameof(ButtonBorderHoverColor):
                    ButtonBorderHoverColor = ReadColor();
                    break;

                case nameof(ButtonCheckedBackColor):
                    ButtonCheckedBackColor = ReadColor();
                    break;

                case nameof(ButtonCheckedTextColor):
                    ButtonCheckedTextColor = ReadColor();
                    break;

                case nameof(ButtonBorderCheckedColor):
                    ButtonBorderCheckedColor = ReadColor();
                    break;

                case nameof(ButtonPressedBackColor):
                    ButtonPressedBackColor = ReadColor();
                    break;

                case nameof(ButtonPressedTextColor):
                    ButtonPressedTextColor = ReadColor();
                    break;

                case nameof(ButtonBorderPressedColor):
                    ButtonBorderPressedColor = ReadColor();
                    break;

                case nameof(ButtonDisabledBackColor):
                    ButtonDisabledBackColor = ReadColor();
                    break;

                case nameof(ButtonDisabledTextColor):
                    ButtonDisabledTextColor = ReadColor();
                    break;

                case nameof(ButtonBorderDisabledColor):
                    ButtonBorderDisabledColor = ReadColor();
                    break;

                case nameof(ButtonInvertImage):
                    ButtonInvertImage = ReadBoolean();
                    break;

                case nameof(ButtonCheckedInvertImage):
                    ButtonCheckedInvertImage = ReadBoolean();
                    break;

                case nameof(ButtonPressedInvertImage):
                    ButtonPressedInvertImage = ReadBoolean();
                    break;

                case nameof(ButtonHoverInvertImage):
                    ButtonHoverInvertImage = ReadBoolean();
                    break;

                case nameof(ButtonDisabledInvertImage):
                    ButtonDisabledInvertImage = ReadBoolean();
                    break;

                case nameof(ButtonImageTintColor):
                    ButtonImageTintColor = ReadColor();
                    break;

                case nameof(ButtonCheckedImageTintColor):
                    ButtonCheckedImageTintColor = ReadColor();
                    break;

                case nameof(ButtonPressedImageTintColor):
                    ButtonPressedImageTintColor = ReadColor();
                    break;

                case nameof(ButtonHoverImageTintColor):
                    ButtonHoverImageTintColor = ReadColor();
                    break;

                case nameof(ButtonDisabledImageTintColor):
                    ButtonDisabledImageTintColor = ReadColor();
                    break;
            }
        }

        /// <inheritdoc />
        public override void WriteXml(XmlWriter writer)
        {
            // Writes only the property elements and no enclosing element, matching ReadXml, which
            // reads the children of whatever node it starts on.
            WriteKnownXml(writer);
        }

        /// <inheritdoc />
        public override void WriteKnownXml(XmlWriter writer)
        {
            #region IButtonUnderlinedColors

            // These four elements are written inline with the same shape WriteColorElement
            // produces: the property name as the element name, a description attribute, and the
            // color's HTML text as content.
            writer.WriteStartElement(nameof(ButtonUnderline));
            writer.WriteAttributeString("description", "Color of a button underline");
            writer.WriteString(ButtonUnderline.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(ButtonHoverUnderline));
            writer.WriteAttributeString("description", "Color of a hovered button underline");
            writer.WriteString(ButtonHoverUnderline.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(ButtonCheckedUnderline));
            writer.WriteAttributeString("description", "Color of a checked button underline");
            writer.WriteString(ButtonCheckedUnderline.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(ButtonPressedUnderline));
            writer.WriteAttributeString("description", "Color of a pressed button underline");
            writer.WriteString(ButtonPressedUnderline.ToHtml());
            writer.WriteEndElement();

            #endregion

            #region IButtonColors

            // Write order here differs from ReadFrom and from the read switch (pressed comes
            // before checked); this is harmless because ReadPropertyXml dispatches by element
            // name, not by position.
            WriteColorElement(writer, nameof(ButtonDropDownSplitLineColor), "Gets the color of line between text and a drop-down arrow on a button", ButtonDropDownSplitLineColor);
            WriteColorElement(writer, nameof(ButtonDropDownSplitLineHoverColor), "Gets the color of line between text and a drop-down arrow on a button if the mouse cursor is over the button", ButtonDropDownSplitLineHoverColor);
            WriteColorElement(writer, nameof(ButtonDropDownSplitLinePressedColor), "Gets the color of line between text and a drop-down arrow on a pressed button", ButtonDropDownSplitLinePressedColor);
            WriteColorElement(writer, nameof(ButtonDropDownSplitLineCheckedColor), "Gets the color of line between text and a drop-down arrow on a checked button", ButtonDropDownSplitLineCheckedColor);
            WriteColorElement(writer, nameof(ButtonDropDownSplitLineDisabledColor), "Gets the color of line between text and a drop-down arrow on a disabled button", ButtonDropDownSplitLineDisabledColor);

            // Booleans go out through bool.ToString, so the text is True or False, which
            // ParseBoolean reads back ignoring case.
            WriteBooleanElement(writer, nameof(ButtonInvertDropDownArrow), "Indicates if the drop-down arrow should have inverted colors if the button is in normal state", ButtonInvertDropDownArrow);
            WriteBooleanElement(writer, nameof(ButtonCheckedInvertDropDownArrow), "Indicates if the drop-down arrow should have inverted colors if the button is checked", ButtonCheckedInvertDropDownArrow);
            WriteBooleanElement(writer, nameof(ButtonPressedInvertDropDownArrow), "Indicates if the drop-down arrow should have inverted colors if the button is pressed", ButtonPressedInvertDropDownArrow);
            WriteBooleanElement(writer, nameof(ButtonHoverInvertDropDownArrow), "Indicates if the drop-down arrow should have inverted colors if the mouse cursor is over the button", ButtonHoverInvertDropDownArrow);
            WriteBooleanElement(writer, nameof(ButtonDisabledInvertDropDownArrow), "Indicates if the drop-down arrow should have inverted colors if the button is disabled", ButtonDisabledInvertDropDownArrow);

            WriteColorElement(writer, nameof(ButtonDropDownArrowTintColor), "Gets the tint color of a button's drop-down arrow in its normal state", ButtonDropDownArrowTintColor);
            WriteColorElement(writer, nameof(ButtonCheckedDropDownArrowTintColor), "Gets the tint color of a checked button's drop-down arrow", ButtonCheckedDropDownArrowTintColor);
            WriteColorElement(writer, nameof(ButtonPressedDropDownArrowTintColor), "Gets the tint color of a pressed button's drop-down arrow", ButtonPressedDropDownArrowTintColor);
            WriteColorElement(writer, nameof(ButtonHoverDropDownArrowTintColor), "Gets the tint color of a button's drop-down arrow if the mouse cursor is over it", ButtonHoverDropDownArrowTintColor);
            WriteColorElement(writer, nameof(ButtonDisabledDropDownArrowTintColor), "Gets the tint color of a disabled button's drop-down arrow", ButtonDisabledDropDownArrowTintColor);

            #endregion

            #region IButtonBaseColors

            // Base colors are grouped here by kind, with background and text first and then all
            // border colors, unlike the state-by-state grouping used when reading and copying.
            WriteColorElement(writer, nameof(ButtonBackColor), "Gets the background color of a button", ButtonBackColor);
            WriteColorElement(writer, nameof(ButtonTextColor), "Gets the text color of a button", ButtonTextColor);
            WriteColorElement(writer, nameof(ButtonHoverBackColor), "Gets the background color of a button if the mouse cursor is over the button", ButtonHoverBackColor);
            WriteColorElement(writer, nameof(ButtonHoverTextColor), "Gets the text color of a button if the mouse cursor is over the button", ButtonHoverTextColor);
            WriteColorElement(writer, nameof(ButtonBorderColor), "Gets the border color of a button", ButtonBorderColor);
            WriteColorElement(writer, nameof(ButtonBorderHoverColor), "Gets the border color of a button if the mouse cursor is over the button", ButtonBorderHoverColor);
            WriteColorElement(writer, nameof(ButtonBorderPressedColor), "Gets the border color of a pressed button", ButtonBorderPressedColor);
            WriteColorElement(writer, nameof(ButtonBorderCheckedColor), "Gets the border color of a checked button", ButtonBorderCheckedColor);
            WriteColorElement(writer, nameof(ButtonBorderDisabledColor), "Gets the border color of a disabled button", ButtonBorderDisabledColor);
            WriteColorElement(writer, nameof(ButtonCheckedBackColor), "Gets the background color of a checked button", ButtonCheckedBackColor);
            WriteColorElement(writer, nameof(ButtonCheckedTextColor), "Gets the text color of a checked button", ButtonCheckedTextColor);
            WriteColorElement(writer, nameof(ButtonPressedBackColor), "Gets the background color of a pressed button", ButtonPressedBackColor);
            WriteColorElement(writer, nameof(ButtonPressedTextColor), "Gets the text color of a pressed button", ButtonPressedTextColor);
            WriteColorElement(writer, nameof(ButtonDisabledBackColor), "Gets the background color of a disabled button", ButtonDisabledBackColor);
            WriteColorElement(writer, nameof(ButtonDisabledTextColor), "Gets the text color of a disabled button", ButtonDisabledTextColor);

            // Image inversion flags use the same True or False text as the drop-down arrow flags.
            WriteBooleanElement(writer, nameof(ButtonInvertImage), "Indicates if an image should have inverted colors if the button is in normal state", ButtonInvertImage);
            WriteBooleanElement(writer, nameof(ButtonCheckedInvertImage), "Indicates if an image should have inverted colors if the button is checked", ButtonCheckedInvertImage);
            WriteBooleanElement(writer, nameof(ButtonPressedInvertImage), "Indicates if an image should have inverted colors if the button is pressed", ButtonPressedInvertImage);
            WriteBooleanElement(writer, nameof(ButtonHoverInvertImage), "Indicates if an image should have inverted colors if the mouse cursor is over the button", ButtonHoverInvertImage);
            WriteBooleanElement(writer, nameof(ButtonDisabledInvertImage), "Indicates if an image should have inverted colors if the button is disabled", ButtonDisabledInvertImage);

            // Image tint colors for the five states close the element list; nothing is written
            // after them.
            WriteColorElement(writer, nameof(ButtonImageTintColor), "Gets the tint color of an image on a button in its normal state", ButtonImageTintColor);
            WriteColorElement(writer, nameof(ButtonCheckedImageTintColor), "Gets the tint color of an image on a checked button", ButtonCheckedImageTintColor);
            WriteColorElement(writer, nameof(ButtonPressedImageTintColor), "Gets the tint color of an image on a pressed button", ButtonPressedImageTintColor);
            WriteColorElement(writer, nameof(ButtonHoverImageTintColor), "Gets the tint color of an image on a button if the mouse cursor is over it", ButtonHoverImageTintColor);
            WriteColorElement(writer, nameof(ButtonDisabledImageTintColor), "Gets the tint color of an image on a disabled button", ButtonDisabledImageTintColor);

            #endregion
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Trims the span, then maps true or 1 to true and false or 0 to false, ignoring case;
        /// anything else throws FormatException quoting the trimmed text. For example, " TRUE "
        /// trims to TRUE and returns true, while "yes" throws with the message Value "yes" is not
        /// of type Boolean.
        /// </summary>
        private static bool ParseBoolean(ReadOnlySpan<char> value)
        {
            value = value.Trim();
            if (value.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase) || value.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (value.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase) || value.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return false;

            // Empty or whitespace-only element text reaches here as an empty span, so it throws
            // with an empty quoted value rather than yielding false.
            throw new FormatException("Value \"" + value.ToString() + "\" is not of type Boolean");
        }

        /// <summary>
        /// Writes one color property as an element. The description attribute is for people reading
        /// the file only; ReadXml never looks at attributes, so editing or removing it changes
        /// nothing on load.
        /// </summary>
        private static void WriteColorElement(XmlWriter writer, string name, string description, Color color)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("description", description);
            // ToHtml is an extension method, as Color has none of its own; its output is the text
            // ReadColor later trims and passes to ColorFromHtml.
            writer.WriteString(color.ToHtml());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one flag property with the same element and attribute shape as WriteColorElement,
        /// so both kinds of property look alike in the file.
        /// </summary>
        private static void WriteBooleanElement(XmlWriter writer, string name, string description, bool value)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("description", description);
            // bool.ToString yields True or False with a capital first letter; a hand-edited file
            // may instead use true, 1 or 0, all of which ParseBoolean accepts.
            writer.WriteString(value.ToString());
            writer.WriteEndElement();
        }

        #endregion
    }
}
