/*
 * Holds a theme's radio button colours for six states, each state having four colours, and reads
 * and writes them as XML. ReadFrom and ReadState never change a state object in place. Each of
 * them builds a new state object with Copy and then assigns it to the property, so an instance
 * never shares state objects with its source. ReadXml walks the elements inside the current one,
 * and each known state element is read into a copy of the present state. WriteXml writes the same
 * element names, each holding four colour elements.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// The colours of one radio button state, settable so that a theme can fill them in.
/// </summary>
public class CustomRadioButtonStateColors : IRadioButtonStateColors
{
    /// <summary>
    /// The colour properties are virtual, so a derived state type can override them.
    /// </summary>
    public virtual Color Background { get; set; }

    public virtual Color Border { get; set; }

    public virtual Color BorderShadow { get; set; }

    public virtual Color InnerBorder { get; set; }

    /// <summary>
    /// Replaces all four colours; other must be non-null.
    /// </summary>
    public void ReadFrom(IRadioButtonStateColors other)
    {
        Background = other.Background;
        Border = other.Border;
        BorderShadow = other.BorderShadow;
        InnerBorder = other.InnerBorder;
    }
}

/// <summary>
/// Radio button colours of a theme. Every state object exists from construction, holding the light
/// default colours (as the check box colours do), so a theme can fill the states in with nested
/// object initializers. In a theme file each state is an element
/// named after its property, holding the four colours as HTML text (the form the check box
/// colours use).
/// </summary>
public class CustomRadioButtonColors : IRadioButtonColors, IXmlSerializable
{
    /// <summary>
    /// Defaults: checked states have a white background, transparent outer borders and a blue inner
    /// border. Unchecked states have a grey border and a transparent inner border. Disabled states
    /// use greys.
    /// </summary>
    public IRadioButtonStateColors CheckedColors { get; set; } = new CustomRadioButtonStateColors { Background = Color.White, Border = Color.Transparent, BorderShadow = Color.Transparent, InnerBorder = Color.FromArgb(0, 118, 247) };

    public IRadioButtonStateColors CheckedHoverColors { get; set; } = new CustomRadioButtonStateColors { Background = Color.White, Border = Color.Transparent, BorderShadow = Color.Transparent, InnerBorder = Color.FromArgb(0, 92, 192) };

    public IRadioButtonStateColors UncheckedColors { get; set; } = new CustomRadioButtonStateColors { Background = Color.White, Border = Color.FromArgb(219, 219, 219), BorderShadow = Color.FromArgb(229, 229, 229), InnerBorder = Color.Transparent };

    public IRadioButtonStateColors UncheckedHoverColors { get; set; } = new CustomRadioButtonStateColors { Background = Color.White, Border = Color.FromArgb(0, 92, 192), BorderShadow = Color.FromArgb(229, 229, 229), InnerBorder = Color.Transparent };

    public IRadioButtonStateColors DisabledCheckedColors { get; set; } = new CustomRadioButtonStateColors { Background = Color.FromArgb(188, 188, 188), Border = Color.FromArgb(214, 214, 214), BorderShadow = Color.Transparent, InnerBorder = Color.FromArgb(237, 237, 237) };

    public IRadioButtonStateColors DisabledUncheckedColors { get; set; } = new CustomRadioButtonStateColors { Background = Color.FromArgb(237, 237, 237), Border = Color.FromArgb(219, 219, 219), BorderShadow = Color.FromArgb(237, 237, 237), InnerBorder = Color.Transparent };

    /// <summary>
    /// Copies every state of <paramref name="other"/> into new state objects of this one.
    /// </summary>
    public void ReadFrom(IRadioButtonColors other)
    {
        // Each state gets a new object, so later edits to either instance do not reach the other.
        CheckedColors = Copy(other.CheckedColors);
        CheckedHoverColors = Copy(other.CheckedHoverColors);
        UncheckedColors = Copy(other.UncheckedColors);
        UncheckedHoverColors = Copy(other.UncheckedHoverColors);
        DisabledCheckedColors = Copy(other.DisabledCheckedColors);
        DisabledUncheckedColors = Copy(other.DisabledUncheckedColors);
    }

    private static IRadioButtonStateColors Copy(IRadioButtonStateColors source)
    {
        // A null source gives a state with every colour set to Color.Empty, not to the defaults
        // above.
        CustomRadioButtonStateColors copy = new();

        if (source != null)
        {
            copy.ReadFrom(source);
        }

        return copy;
    }

    /// <summary>
    /// Returns null; no schema is given for this XML.
    /// </summary>
    public XmlSchema GetSchema() => null;

    /// <summary>
    /// Reads the states inside the current element; colours a state element leaves out keep their
    /// present values, and unknown elements are skipped.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        // The depth of the wrapping element. The loop stops as soon as the reader returns to this
        // depth or above.
        int initialDepth = reader.Depth;

        while (reader.Read())
        {
            if (reader.Depth <= initialDepth)
            {
                return;
            }

            if (reader.NodeType == XmlNodeType.Element)
            {
                switch (reader.Name)
                {
                    case nameof(CheckedColors):
                        // The state read replaces the property. Colours the element leaves out
                        // keep their present values, and the old state object is not modified.
                        CheckedColors = ReadState(reader, CheckedColors);
                        break;
                    case nameof(CheckedHoverColors):
                        CheckedHoverColors = ReadState(reader, CheckedHoverColors);
                        break;
                    case nameof(UncheckedColors):
                        UncheckedColors = ReadState(reader, UncheckedColors);
                        break;
                    case nameof(UncheckedHoverColors):
                        UncheckedHoverColors = ReadState(reader, UncheckedHoverColors);
                        break;
                    case nameof(DisabledCheckedColors):
                        DisabledCheckedColors = ReadState(reader, DisabledCheckedColors);
                        break;
                    case nameof(DisabledUncheckedColors):
                        DisabledUncheckedColors = ReadState(reader, DisabledUncheckedColors);
                        break;
                }
            }
        }
    }

    public void WriteXml(XmlWriter writer)
    {
        WriteState(writer, nameof(CheckedColors), CheckedColors);
        WriteState(writer, nameof(CheckedHoverColors), CheckedHoverColors);
        WriteState(writer, nameof(UncheckedColors), UncheckedColors);
        WriteState(writer, nameof(UncheckedHoverColors), UncheckedHoverColors);
        WriteState(writer, nameof(DisabledCheckedColors), DisabledCheckedColors);
        WriteState(writer, nameof(DisabledUncheckedColors), DisabledUncheckedColors);
    }

    private static IRadioButtonStateColors ReadState(XmlReader reader, IRadioButtonStateColors existing)
    {
        var state = (CustomRadioButtonStateColors)Copy(existing);
        // The depth of the state element; its colour elements are one level deeper.
        int depth = reader.Depth;

        // An empty element such as <CheckedColors/> keeps every colour of the existing state.
        if (reader.IsEmptyElement)
        {
            return state;
        }

        // Ends on the state's end tag, which the caller's loop then steps past.
        reader.Read();
        while (!reader.EOF && reader.Depth > depth)
        {
            // Text, whitespace and comments between the colour elements are stepped over.
            if (reader.NodeType != XmlNodeType.Element)
            {
                reader.Read();
                continue;
            }

            switch (reader.Name)
            {
                case nameof(CustomRadioButtonStateColors.Background):
                    // ReadElementContentAsString moves past the colour's end tag, so no extra Read
                    // is needed. The value is trimmed before it is parsed.
                    state.Background = ColorExtensions.FromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case nameof(CustomRadioButtonStateColors.Border):
                    state.Border = ColorExtensions.FromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case nameof(CustomRadioButtonStateColors.BorderShadow):
                    state.BorderShadow = ColorExtensions.FromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case nameof(CustomRadioButtonStateColors.InnerBorder):
                    state.InnerBorder = ColorExtensions.FromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                default:
                    // Skip passes over the unknown element together with its children.
                    reader.Skip();
                    break;
            }
        }

        return state;
    }

    private static void WriteState(XmlWriter writer, string name, IRadioButtonStateColors state)
    {
        writer.WriteStartElement(name);
        // All four colours are written for every state, using the element names that ReadState
        // accepts.
        writer.WriteElementString(nameof(IRadioButtonStateColors.Background), state.Background.ToHtml());
        writer.WriteElementString(nameof(IRadioButtonStateColors.Border), state.Border.ToHtml());
        writer.WriteElementString(nameof(IRadioButtonStateColors.BorderShadow), state.BorderShadow.ToHtml());
        writer.WriteElementString(nameof(IRadioButtonStateColors.InnerBorder), state.InnerBorder.ToHtml());
        writer.WriteEndElement();
    }
}
