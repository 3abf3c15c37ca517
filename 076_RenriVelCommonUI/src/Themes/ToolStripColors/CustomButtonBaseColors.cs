using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.ToolStripColors;

/// <summary>
/// Provides button colors for a rendering application.
/// </summary>
public class CustomButtonBaseColors : IButtonBaseColors, IXmlSerializable
{
    /// <summary>
    /// Gets the background color of a button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the background color of a button.
    /// </value>
    public virtual Color ButtonBackColor { get; set; }

    /// <summary>
    /// Gets the text color of a button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the text color of a button.
    /// </value>
    public virtual Color ButtonTextColor { get; set; }

    /// <summary>
    /// Gets the border color of a button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the border color of a button.
    /// </value>
    public virtual Color ButtonBorderColor { get; set; }

    /// <summary>
    /// Gets the background color of a button if the mouse cursor is over the button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the background color of a button if the mouse cursor
    /// is over the button.
    /// </value>
    public virtual Color ButtonHoverBackColor { get; set; }

    /// <summary>
    /// Gets the text color of a button if the mouse is over the button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the text color of a button if the mouse cursor
    /// is over the button.
    /// </value>
    public virtual Color ButtonHoverTextColor { get; set; }

    /// <summary>
    /// Gets the border color of a button if the mouse cursor is over the button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the border color of a button if the mouse cursor
    /// is over the button.
    /// </value>
    public virtual Color ButtonBorderHoverColor { get; set; }

    /// <summary>
    /// Gets the background color of a checked button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the background color of a checked button.
    /// </value>
    public virtual Color ButtonCheckedBackColor { get; set; }

    /// <summary>
    /// Gets the text color of a checked button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the text color of a checked button.
    /// </value>
    public virtual Color ButtonCheckedTextColor { get; set; }

    /// <summary>
    /// Gets the border color of a checked button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the border color of a checked button.
    /// </value>
    public virtual Color ButtonBorderCheckedColor { get; set; }

    /// <summary>
    /// Gets the background color of a pressed button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the background color of a pressed button.
    /// </value>
    public virtual Color ButtonPressedBackColor { get; set; }

    /// <summary>
    /// Gets the text color of a pressed button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the text color of a pressed button.
    /// </value>
    public virtual Color ButtonPressedTextColor { get; set; }

    /// <summary>
    /// Gets the border color of a pressed button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the border color of a pressed button.
    /// </value>
    public virtual Color ButtonBorderPressedColor { get; set; }

    /// <summary>
    /// Gets the background color of a disabled button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the background color of a disabled button.
    /// </value>
    public virtual Color ButtonDisabledBackColor { get; set; }

    /// <summary>
    /// Gets the text color of a disabled button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the text color of a disabled button.
    /// </value>
    public virtual Color ButtonDisabledTextColor { get; set; }

    /// <summary>
    /// Gets the border color of a disabled button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the border color of a disabled button.
    /// </value>
    public virtual Color ButtonBorderDisabledColor { get; set; }

    /// <summary>
    /// Indicates if an image should have inverted colors if the button is in normal state.
    /// </summary>
    /// <value>
    /// A <see cref="bool"/> indicating if an image should have inverted colors if the
    /// button is in normal state.
    /// </value>
    public virtual bool ButtonInvertImage { get; set; }

    /// <summary>
    /// Indicates if an image should have inverted colors if the button is checked.
    /// </summary>
    /// <value>
    /// A <see cref="bool"/> indicating if an image should have inverted colors if the
    /// button is checked.
    /// </value>
    public virtual bool ButtonCheckedInvertImage { get; set; }

    /// <summary>
    /// Indicates if an image should have inverted colors if the button is pressed.
    /// </summary>
    /// <value>
    /// A <see cref="bool"/> indicating if an image should have inverted colors if the
    /// button is pressed.
    /// </value>
    public virtual bool ButtonPressedInvertImage { get; set; }

    /// <summary>
    /// Indicates if an image should have inverted colors if the mouse cursor is over the button.
    /// </summary>
    /// <value>
    /// A <see cref="bool"/> indicating if an image should have inverted colors if the
    /// mouse cursor is over the button.
    /// </value>
    public virtual bool ButtonHoverInvertImage { get; set; }

    /// <summary>
    /// Indicates if an image should have inverted colors if the button is disabled.
    /// </summary>
    /// <value>
    /// A <see cref="bool"/> indicating if an image should have inverted colors if the
    /// button is disabled.
    /// </value>
    public virtual bool ButtonDisabledInvertImage { get; set; }

    /// <summary>
    /// Gets the tint color of an image on a button in its normal state.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the tint color of an image on a button
    /// in its normal state. The default value is <see cref="Color.Empty"/> indicating no
    /// tining of the image.
    /// </value>
    public virtual Color ButtonImageTintColor { get; set; }

    /// <summary>
    /// Gets the tint color of an image on a checked button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the tint color of an image on a checked button.
    /// The default value is <see cref="Color.Empty"/> indicating no tining of the image.
    /// </value>
    public virtual Color ButtonCheckedImageTintColor { get; set; }

    /// <summary>
    /// Gets the tint color of an image on a pressed button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the tint color of an image on a pressed button.
    /// The default value is <see cref="Color.Empty"/> indicating no tining of the image.
    /// </value>
    public virtual Color ButtonPressedImageTintColor { get; set; }

    /// <summary>
    /// Gets the tint color of an image on a button if the mouse cursor is over it.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the tint color of an image on a button if
    /// the mouse cursor is over it. The default value is <see cref="Color.Empty"/> indicating no
    /// tining of the image.
    /// </value>
    public virtual Color ButtonHoverImageTintColor { get; set; }

    /// <summary>
    /// Gets the tint color of an image on a disabled button.
    /// </summary>
    /// <value>
    /// A <see cref="Color"/> that represents the tint color of an image on a disabled button.
    /// The default value is <see cref="Color.Empty"/> indicating no tining of the image.
    /// </value>
    public virtual Color ButtonDisabledImageTintColor { get; set; }

    /// <summary>
    /// Copies all 25 state values (15 colours, 5 invert flags and 5 tint colours) from another
    /// scheme, overwriting every one. A null argument throws on the first access. Copying from this
    /// same instance changes nothing.
    /// </summary>
    public void ReadFrom(IButtonBaseColors other)
    {
        // Each property is read through the interface, so an implementation of other that computes
        // values on access is evaluated once per property at the time of the copy.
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

    /// <summary>
    /// IXmlSerializable implementations return null here. The XML layout is defined entirely by
    /// WriteXml and ReadXml.
    /// </summary>
    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads child elements of the current element until the reader comes back to the starting
    /// depth, so one call consumes exactly this object's subtree. Child elements are matched by
    /// name, which is why the order chosen in WriteKnownXml does not have to match anything here.
    /// </summary>
    public virtual void ReadXml(XmlReader reader)
    {
        // The depth of the wrapper element is captured before reading. Any node at this depth or
        // shallower is the wrapper's end tag or something after it.
        int depth = reader.Depth;
        while (reader.Read())
        {
            // Stops on the wrapper's end tag and leaves the reader there. If the wrapper is
            // self-closing, the first Read already lands on a node at this depth or shallower, so
            // no property changes and all values keep their current settings.
            if (reader.Depth <= depth)
            {
                break;
            }

            // Text, whitespace and comment nodes between children are skipped. Only element names
            // are passed on for matching.
            if (reader.NodeType == XmlNodeType.Element)
            {
                // The element name is captured before ReadPropertyXml moves the reader past the
                // element.
                string property = reader.Name;
                ReadPropertyXml(property, reader);
            }
        }
    }

    /// <summary>
    /// Sets the one property whose name equals the element name, reading that element's text
    /// content. Names with no matching case are ignored and leave the reader where it was, so
    /// unknown or future elements do not fail the load. Derived classes can override this to handle
    /// extra names and call the base for the rest.
    /// </summary>
    protected virtual void ReadPropertyXml(string property, XmlReader reader)
    {
        switch (property)
        {
            case nameof(ButtonBackColor):
                // Colour text is trimmed before parsing, so whitespace or line breaks around the
                // value in a hand-edited file are tolerated. Only the element content is read; the
                // "description" attribute written by WriteKnownXml is never used on load.
                ButtonBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonTextColor):
                ButtonTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonBorderColor):
                ButtonBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonHoverBackColor):
                ButtonHoverBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonHoverTextColor):
                ButtonHoverTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonBorderHoverColor):
                ButtonBorderHoverColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonCheckedBackColor):
                ButtonCheckedBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonCheckedTextColor):
                ButtonCheckedTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonBorderCheckedColor):
                ButtonBorderCheckedColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonPressedBackColor):
                ButtonPressedBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonPressedTextColor):
                ButtonPressedTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonBorderPressedColor):
                ButtonBorderPressedColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonDisabledBackColor):
                ButtonDisabledBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonDisabledTextColor):
                ButtonDisabledTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonBorderDisabledColor):
                ButtonBorderDisabledColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonInvertImage):
                // No Trim here, because ParseBoolean trims the value itself. Anything other than
                // true, false, 1 or 0 throws a FormatException, which aborts the rest of the load.
                // Properties already read keep their new values.
                ButtonInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                break;

            case nameof(ButtonCheckedInvertImage):
                ButtonCheckedInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                break;

            case nameof(ButtonPressedInvertImage):
                ButtonPressedInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                break;

            case nameof(ButtonHoverInvertImage):
                ButtonHoverInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                break;

            case nameof(ButtonDisabledInvertImage):
                ButtonDisabledInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                break;

            // Tint colours go through the same colour parsing as the other colours. Color.Empty,
            // the documented default meaning no tint, only survives a round trip if ToHtml and
            // ColorFromHtml both keep it distinct from a real colour.
            case nameof(ButtonImageTintColor):
                ButtonImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonCheckedImageTintColor):
                ButtonCheckedImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonPressedImageTintColor):
                ButtonPressedImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonHoverImageTintColor):
                ButtonHoverImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case nameof(ButtonDisabledImageTintColor):
                ButtonDisabledImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;
        }
    }

    /// <summary>
    /// Writes only the child elements. The enclosing element is supplied by whoever calls WriteXml,
    /// as IXmlSerializable expects, and ReadXml expects to be positioned on that same wrapper.
    /// </summary>
    public virtual void WriteXml(XmlWriter writer)
    {
        WriteKnownXml(writer);
    }

    /// <summary>
    /// Writes one element per property, named with nameof so that the names always match the cases
    /// in ReadPropertyXml. A property added to the class needs an entry here, a case there and a
    /// line in ReadFrom, or it is silently lost on save, load or copy.
    /// </summary>
    public virtual void WriteKnownXml(XmlWriter writer)
    {
        // Element content is the HTML form of the colour, which ColorFromHtml parses back when the
        // file is loaded.
        writer.WriteStartElement(nameof(ButtonBackColor));
        // The description attribute is only there to help someone editing the file by hand.
        // Changing its text has no effect on loading.
        writer.WriteAttributeString("description", "Gets the background color of a button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonBackColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonTextColor));
        writer.WriteAttributeString("description", "Gets the text color of a button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonTextColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonHoverBackColor));
        writer.WriteAttributeString("description", "Gets the background color of a button if the mouse cursor is over the button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonHoverBackColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonHoverTextColor));
        writer.WriteAttributeString("description", "Gets the text color of a button if the mouse cursor is over the button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonHoverTextColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonBorderColor));
        writer.WriteAttributeString("description", "Gets the border color of a button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonBorderColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonBorderHoverColor));
        writer.WriteAttributeString("description", "Gets the border color of a button if the mouse cursor is over the button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonBorderHoverColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonBorderPressedColor));
        writer.WriteAttributeString("description", "Gets the border color of a pressed button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonBorderPressedColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonBorderCheckedColor));
        writer.WriteAttributeString("description", "Gets the border color of a checked button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonBorderCheckedColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonBorderDisabledColor));
        writer.WriteAttributeString("description", "Gets the border color of a disabled button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonBorderDisabledColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonCheckedBackColor));
        writer.WriteAttributeString("description", "Gets the background color of a checked button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonCheckedBackColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonCheckedTextColor));
        writer.WriteAttributeString("description", "Gets the text color of a checked button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonCheckedTextColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonPressedBackColor));
        writer.WriteAttributeString("description", "Gets the background color of a pressed button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonPressedBackColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonPressedTextColor));
        writer.WriteAttributeString("description", "Gets the text color of a pressed button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonPressedTextColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonDisabledBackColor));
        writer.WriteAttributeString("description", "Gets the background color of a disabled button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonDisabledBackColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonDisabledTextColor));
        writer.WriteAttributeString("description", "Gets the text color of a disabled button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonDisabledTextColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonInvertImage));
        writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is in normal state");
        // bool.ToString writes "True" or "False". ParseBoolean compares case-insensitively, so
        // these values load back unchanged.
        writer.WriteString(ButtonInvertImage.ToString());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonCheckedInvertImage));
        writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is checked");
        writer.WriteString(ButtonCheckedInvertImage.ToString());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonPressedInvertImage));
        writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is pressed");
        writer.WriteString(ButtonPressedInvertImage.ToString());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonHoverInvertImage));
        writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the mouse cursor is over the button");
        writer.WriteString(ButtonHoverInvertImage.ToString());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonDisabledInvertImage));
        writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the button is disabled");
        writer.WriteString(ButtonDisabledInvertImage.ToString());
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonImageTintColor));
        writer.WriteAttributeString("description", "Gets the tint color of an image on a button in its normal state");
        writer.WriteString(ColorExtensions.ToHtml(ButtonImageTintColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonCheckedImageTintColor));
        writer.WriteAttributeString("description", "Gets the tint color of an image on a checked button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonCheckedImageTintColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonPressedImageTintColor));
        writer.WriteAttributeString("description", "Gets the tint color of an image on a pressed button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonPressedImageTintColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonHoverImageTintColor));
        writer.WriteAttributeString("description", "Gets the tint color of an image on a button if the mouse cursor is over it");
        writer.WriteString(ColorExtensions.ToHtml(ButtonHoverImageTintColor));
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(ButtonDisabledImageTintColor));
        writer.WriteAttributeString("description", "Gets the tint color of an image on a disabled button");
        writer.WriteString(ColorExtensions.ToHtml(ButtonDisabledImageTintColor));
        writer.WriteEndElement();
    }

    /// <summary>
    /// Accepts the four forms true, false, 1 and 0, with surrounding whitespace removed and letter
    /// case ignored. For example, " TRUE " gives true and "0" gives false. An empty or
    /// whitespace-only value, or any other text such as "yes", throws a FormatException that
    /// includes the trimmed value.
    /// </summary>
    internal static bool ParseBoolean(ReadOnlySpan<char> value)
    {
        // Trimming works on the span, so no new string is allocated unless the error message is
        // built.
        value = value.Trim();
        if (value.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (value.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // Digits have no letter case, so the case-insensitive comparison behaves the same as an
        // exact match here.
        if (value.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (value.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // The message shows the value after trimming, so surrounding whitespace from the file does
        // not appear in it.
        throw new FormatException("Value \"" + value.ToString() + "\" is not of type Boolean");
    }
}
