/*
 * Holds twenty-four color sets for a checkbox and moves them between objects and XML. There is one
 * set for each combination of checked, unchecked or indeterminate with plain, pressed, hover or
 * disabled, plus an override counterpart of each. Each set is a CustomCheckBoxStateColors with
 * background, border and checkmark colors. ReadFrom, ReadXml and WriteXml work through the private
 * helpers CopyState, ReadState and WriteState, which hand the per-color work to that class.
 * WriteXml emits one element per set, named after its property, and ReadXml matches elements back
 * by the same names, so the two lists must stay in step. Each property starts with its own default
 * instance built by an initializer, so a fresh object owns separate default sets.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Provides definition of all colors for a custom checkbox control.
/// </summary>
public class CustomCheckBoxColors : ICheckBoxColors, IXmlSerializable
{
    /// <inheritdoc />
    public void ReadFrom(ICheckBoxColors other)
    {
        // Replaces each of the twenty-four sets with a fresh copy of the matching set on other
        // instead of storing other's objects, so later changes to other's sets do not reach this
        // instance. A null other, or a null set on it, throws NullReferenceException, either here
        // or inside CopyState. Properties assigned before the throw keep their new values.
        CheckedColors = CopyState(other.CheckedColors);
        CheckedPressedColors = CopyState(other.CheckedPressedColors);
        CheckedHoverColors = CopyState(other.CheckedHoverColors);
        CheckedDisabledColors = CopyState(other.CheckedDisabledColors);
        UncheckedColors = CopyState(other.UncheckedColors);
        UncheckedPressedColors = CopyState(other.UncheckedPressedColors);
        UncheckedHoverColors = CopyState(other.UncheckedHoverColors);
        UncheckedDisabledColors = CopyState(other.UncheckedDisabledColors);
        IndeterminateColors = CopyState(other.IndeterminateColors);
        IndeterminatePressedColors = CopyState(other.IndeterminatePressedColors);
        IndeterminateHoverColors = CopyState(other.IndeterminateHoverColors);
        IndeterminateDisabledColors = CopyState(other.IndeterminateDisabledColors);
        // The override sets are copied exactly like the plain ones; each is an independent set of
        // three colors and is not derived from its plain counterpart.
        CheckedOverrideColors = CopyState(other.CheckedOverrideColors);
        CheckedPressedOverrideColors = CopyState(other.CheckedPressedOverrideColors);
        CheckedHoverOverrideColors = CopyState(other.CheckedHoverOverrideColors);
        CheckedDisabledOverrideColors = CopyState(other.CheckedDisabledOverrideColors);
        UncheckedOverrideColors = CopyState(other.UncheckedOverrideColors);
        UncheckedPressedOverrideColors = CopyState(other.UncheckedPressedOverrideColors);
        UncheckedHoverOverrideColors = CopyState(other.UncheckedHoverOverrideColors);
        UncheckedDisabledOverrideColors = CopyState(other.UncheckedDisabledOverrideColors);
        IndeterminateOverrideColors = CopyState(other.IndeterminateOverrideColors);
        IndeterminatePressedOverrideColors = CopyState(other.IndeterminatePressedOverrideColors);
        IndeterminateHoverOverrideColors = CopyState(other.IndeterminateHoverOverrideColors);
        IndeterminateDisabledOverrideColors = CopyState(other.IndeterminateDisabledOverrideColors);
    }

    /// <inheritdoc />
    public XmlSchema GetSchema()
    {
        // No schema is supplied, so the element shape is defined only by what ReadXml and WriteXml
        // do.
        return null;
    }

    /// <inheritdoc />
    public virtual void ReadXml(XmlReader reader)
    {
        // Records the depth of the wrapping element the reader sits on at entry. The property
        // elements are its children one level deeper, and their color elements are deeper still.
        int initialDepth = reader.Depth;

        // Each Read steps to the next node in document order, including whitespace, text and end
        // tags; only element nodes are acted on below.
        while (reader.Read())
        {
            // Reaching a node at or above the starting depth means the wrapper's subtree is
            // finished, so reading stops there and the caller continues from that node. For
            // example, starting on a root element at depth 0, a CheckedColors child is at depth 1
            // and its Background at depth 2, while the root's end tag is back at depth 0 and ends
            // the loop.
            if (reader.Depth <= initialDepth)
            {
                return;
            }

            // Text, whitespace and end-tag nodes fall through without any action.
            if (reader.NodeType == XmlNodeType.Element)
            {
                // Matching uses reader.Name, which includes any namespace prefix, so a prefixed
                // element such as x:CheckedColors matches no case. Each case label is produced by
                // nameof, so it always equals the property name and the element name that WriteXml
                // writes.
                switch (reader.Name)
                {
                    // Each case passes the current set to ReadState, so colors absent from the XML
                    // survive. For example, if CheckedColors holds its defaults and the XML
                    // element contains only a Background child, the result has the new background
                    // while Border stays transparent and Checkmark stays white. The property
                    // receives a new object, and the set it held before is not changed.
                    case nameof(CheckedColors):
                        CheckedColors = ReadState(reader, CheckedColors);
                        break;
                    case nameof(CheckedPressedColors):
                        CheckedPressedColors = ReadState(reader, CheckedPressedColors);
                        break;
                    case nameof(CheckedHoverColors):
                        CheckedHoverColors = ReadState(reader, CheckedHoverColors);
                        break;
                    case nameof(CheckedDisabledColors):
                        CheckedDisabledColors = ReadState(reader, CheckedDisabledColors);
                        break;
                    case nameof(UncheckedColors):
                        UncheckedColors = ReadState(reader, UncheckedColors);
                        break;
                    case nameof(UncheckedPressedColors):
                        UncheckedPressedColors = ReadState(reader, UncheckedPressedColors);
                        break;
                    case nameof(UncheckedHoverColors):
                        UncheckedHoverColors = ReadState(reader, UncheckedHoverColors);
                        break;
                    case nameof(UncheckedDisabledColors):
                        UncheckedDisabledColors = ReadState(reader, UncheckedDisabledColors);
                        break;
                    case nameof(IndeterminateColors):
                        IndeterminateColors = ReadState(reader, IndeterminateColors);
                        break;
                    case nameof(IndeterminatePressedColors):
                        IndeterminatePressedColors = ReadState(reader, IndeterminatePressedColors);
                        break;
                    case nameof(IndeterminateHoverColors):
                        IndeterminateHoverColors = ReadState(reader, IndeterminateHoverColors);
                        break;
                    case nameof(IndeterminateDisabledColors):
                        IndeterminateDisabledColors = ReadState(reader, IndeterminateDisabledColors);
                        break;
                    // The override sets are matched the same way; the order of the cases does not
                    // matter because matching is by name, so XML may list the elements in any
                    // order.
                    case nameof(CheckedOverrideColors):
                        CheckedOverrideColors = ReadState(reader, CheckedOverrideColors);
                        break;
                    case nameof(CheckedPressedOverrideColors):
                        CheckedPressedOverrideColors = ReadState(reader, CheckedPressedOverrideColors);
                        break;
                    case nameof(CheckedHoverOverrideColors):
                        CheckedHoverOverrideColors = ReadState(reader, CheckedHoverOverrideColors);
                        break;
                    case nameof(CheckedDisabledOverrideColors):
                        CheckedDisabledOverrideColors = ReadState(reader, CheckedDisabledOverrideColors);
                        break;
                    case nameof(UncheckedOverrideColors):
                        UncheckedOverrideColors = ReadState(reader, UncheckedOverrideColors);
                        break;
                    case nameof(UncheckedPressedOverrideColors):
                        UncheckedPressedOverrideColors = ReadState(reader, UncheckedPressedOverrideColors);
                        break;
                    case nameof(UncheckedHoverOverrideColors):
                        UncheckedHoverOverrideColors = ReadState(reader, UncheckedHoverOverrideColors);
                        break;
                    case nameof(UncheckedDisabledOverrideColors):
                        UncheckedDisabledOverrideColors = ReadState(reader, UncheckedDisabledOverrideColors);
                        break;
                    case nameof(IndeterminateOverrideColors):
                        IndeterminateOverrideColors = ReadState(reader, IndeterminateOverrideColors);
                        break;
                    case nameof(IndeterminatePressedOverrideColors):
                        IndeterminatePressedOverrideColors = ReadState(reader, IndeterminatePressedOverrideColors);
                        break;
                    case nameof(IndeterminateHoverOverrideColors):
                        IndeterminateHoverOverrideColors = ReadState(reader, IndeterminateHoverOverrideColors);
                        break;
                    case nameof(IndeterminateDisabledOverrideColors):
                        IndeterminateDisabledOverrideColors = ReadState(reader, IndeterminateDisabledOverrideColors);
                        break;
                    // Unrecognized elements are ignored rather than rejected, but the loop still
                    // steps into them, and their descendants are examined in turn.
                    default:
                        break;
                }
            }
        }
    }

    /// <inheritdoc />
    public virtual void WriteXml(XmlWriter writer)
    {
        // Writes the twenty-four sets in a fixed order, each wrapped in an element whose name
        // comes from nameof. Renaming a property therefore renames its element, and XML saved
        // under the old name would match no case in ReadXml and be skipped. No outer element is
        // written here; ReadXml likewise expects to start on an enclosing element that the caller
        // provides.
        WriteState(writer, nameof(CheckedColors), CheckedColors);
        WriteState(writer, nameof(CheckedPressedColors), CheckedPressedColors);
        WriteState(writer, nameof(CheckedHoverColors), CheckedHoverColors);
        WriteState(writer, nameof(CheckedDisabledColors), CheckedDisabledColors);
        WriteState(writer, nameof(UncheckedColors), UncheckedColors);
        WriteState(writer, nameof(UncheckedPressedColors), UncheckedPressedColors);
        WriteState(writer, nameof(UncheckedHoverColors), UncheckedHoverColors);
        WriteState(writer, nameof(UncheckedDisabledColors), UncheckedDisabledColors);
        WriteState(writer, nameof(IndeterminateColors), IndeterminateColors);
        WriteState(writer, nameof(IndeterminatePressedColors), IndeterminatePressedColors);
        WriteState(writer, nameof(IndeterminateHoverColors), IndeterminateHoverColors);
        WriteState(writer, nameof(IndeterminateDisabledColors), IndeterminateDisabledColors);
        // The override sets follow the plain ones. This order is only a convention of the output,
        // since ReadXml finds each element by name.
        WriteState(writer, nameof(CheckedOverrideColors), CheckedOverrideColors);
        WriteState(writer, nameof(CheckedPressedOverrideColors), CheckedPressedOverrideColors);
        WriteState(writer, nameof(CheckedHoverOverrideColors), CheckedHoverOverrideColors);
        WriteState(writer, nameof(CheckedDisabledOverrideColors), CheckedDisabledOverrideColors);
        WriteState(writer, nameof(UncheckedOverrideColors), UncheckedOverrideColors);
        WriteState(writer, nameof(UncheckedPressedOverrideColors), UncheckedPressedOverrideColors);
        WriteState(writer, nameof(UncheckedHoverOverrideColors), UncheckedHoverOverrideColors);
        WriteState(writer, nameof(UncheckedDisabledOverrideColors), UncheckedDisabledOverrideColors);
        WriteState(writer, nameof(IndeterminateOverrideColors), IndeterminateOverrideColors);
        WriteState(writer, nameof(IndeterminatePressedOverrideColors), IndeterminatePressedOverrideColors);
        WriteState(writer, nameof(IndeterminateHoverOverrideColors), IndeterminateHoverOverrideColors);
        WriteState(writer, nameof(IndeterminateDisabledOverrideColors), IndeterminateDisabledOverrideColors);
    }

    /// <summary>
    /// Builds a new set for one property element. It first copies existingState so that any color
    /// the XML leaves out keeps its current value, and then lets CustomCheckBoxStateColors.ReadXml
    /// consume the element's children. A new object is returned instead of updating existingState,
    /// so a set that was assigned from outside and is shared with other code is not changed in
    /// place.
    /// </summary>
    private static CustomCheckBoxStateColors ReadState(XmlReader reader, ICheckBoxStateColors existingState)
    {
        // Read known state properties
        var state = new CustomCheckBoxStateColors();
        // The copy must happen before ReadXml. In the other order, the values just read from XML
        // would be overwritten by the old ones. A null existingState throws here.
        state.ReadFrom(existingState);
        // Reads from the property's start element until the reader leaves that element's subtree,
        // dispatching each child element by name to the three color properties.
        state.ReadXml(reader);

        // The concrete type returned is always CustomCheckBoxStateColors, whatever type
        // existingState had.
        return state;
    }

    /// <summary>
    /// Makes an independent CustomCheckBoxStateColors holding the same three colors as stateColors.
    /// Color is a value type, so the copy shares nothing with the source. The result is always of
    /// this concrete type, even when the source is another ICheckBoxStateColors implementation.
    /// </summary>
    private static CustomCheckBoxStateColors CopyState(ICheckBoxStateColors stateColors)
    {
        var copy = new CustomCheckBoxStateColors();
        // A null stateColors throws inside ReadFrom, because that method reads its properties
        // without a check.
        copy.ReadFrom(stateColors);
        return copy;
    }

    /// <summary>
    /// Writes one property as an element with the given name that wraps the set's own color
    /// elements. Any ICheckBoxStateColors is accepted, because an instance that is not a
    /// CustomCheckBoxStateColors is first copied into one that knows how to write itself.
    /// </summary>
    private static void WriteState(XmlWriter writer, string name, ICheckBoxStateColors stateColors)
    {
        // The start element has to be open before the nested write so that the color elements
        // become its children.
        writer.WriteStartElement(name);

        // A CustomCheckBoxStateColors, or any subclass of it, is written directly, so a subclass's
        // WriteXml override takes effect.
        var state = stateColors as CustomCheckBoxStateColors;
        // The as cast also yields null for a null stateColors, which then reaches ReadFrom below
        // and throws after the start element has already been written.
        if (state == null)
        {
            // Copy to content model
            state = new CustomCheckBoxStateColors();
            // The temporary copy is used only for output; the property value itself is not
            // replaced.
            state.ReadFrom(stateColors);
        }

        // Write known properties
        state.WriteXml(writer);

        // Closes the property element opened above; the start and end calls must stay paired or
        // the writer's nesting goes wrong for every later property.
        writer.WriteEndElement();
    }

    private void ReadKnownFrom(ICheckBoxColors other)
    {
    }

    protected virtual void ReadPropertyXml(string property, XmlReader reader)
    {
        switch (property)
        {
            case nameof(CheckedColors):
                break;
            case nameof(CheckedPressedColors):
                break;
            case nameof(CheckedHoverColors):
                break;
            case nameof(CheckedDisabledColors):
                break;
            case nameof(UncheckedColors):
                break;
            case nameof(UncheckedPressedColors):
                break;
            case nameof(UncheckedHoverColors):
                break;
            case nameof(UncheckedDisabledColors):
                break;
            case nameof(IndeterminateColors):
                break;
            case nameof(IndeterminatePressedColors):
                break;
            case nameof(IndeterminateHoverColors):
                break;
            case nameof(IndeterminateDisabledColors):
                break;
            case nameof(CheckedOverrideColors):
                break;
            case nameof(CheckedPressedOverrideColors):
                break;
            case nameof(CheckedHoverOverrideColors):
                break;
            case nameof(CheckedDisabledOverrideColors):
                break;
            case nameof(UncheckedOverrideColors):
                break;
            case nameof(UncheckedPressedOverrideColors):
                break;
            case nameof(UncheckedHoverOverrideColors):
                break;
            case nameof(UncheckedDisabledOverrideColors):
                break;
            case nameof(IndeterminateOverrideColors):
                break;
            case nameof(IndeterminatePressedOverrideColors):
                break;
            case nameof(IndeterminateHoverOverrideColors):
                break;
            case nameof(IndeterminateDisabledOverrideColors):
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes one element per property in the same order as WriteXml, named by nameof and carrying
    /// only a description attribute. Unlike WriteXml, it writes no color values and no nested
    /// elements.
    /// </summary>
    public virtual void WriteKnownXml(XmlWriter writer)
    {
        writer.WriteStartElement(nameof(CheckedColors));
        // The description is written as an attribute. ReadXml looks only at element names and
        // never reads attributes back, so this text has no effect on loading.
        writer.WriteAttributeString("description", "Colors of a checked checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CheckedPressedColors));
        writer.WriteAttributeString("description", "Colors of a checked checkbox when pressed");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CheckedHoverColors));
        writer.WriteAttributeString("description", "Colors of a hovered checked checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CheckedDisabledColors));
        writer.WriteAttributeString("description", "Colors of a disabled checked checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedColors));
        writer.WriteAttributeString("description", "Colors of an unchecked checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedPressedColors));
        writer.WriteAttributeString("description", "Colors of an unchecked checkbox when pressed");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedHoverColors));
        writer.WriteAttributeString("description", "Colors of a hovered unchecked checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedDisabledColors));
        writer.WriteAttributeString("description", "Colors of a disabled unchecked checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminateColors));
        writer.WriteAttributeString("description", "Colors of an indeterminate checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminatePressedColors));
        writer.WriteAttributeString("description", "Colors of an indeterminate checkbox when pressed");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminateHoverColors));
        writer.WriteAttributeString("description", "Colors of a hovered indeterminate checkbox");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminateDisabledColors));
        writer.WriteAttributeString("description", "Colors of a disabled indeterminate checkbox");
        writer.WriteEndElement();

        // The override elements follow the plain ones, each with the same pattern of start
        // element, description attribute and end element.
        writer.WriteStartElement(nameof(CheckedOverrideColors));
        writer.WriteAttributeString("description", "Colors of a checked checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CheckedPressedOverrideColors));
        writer.WriteAttributeString("description", "Colors of a checked checkbox when pressed override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CheckedHoverOverrideColors));
        writer.WriteAttributeString("description", "Colors of a hovered checked checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CheckedDisabledOverrideColors));
        writer.WriteAttributeString("description", "Colors of a disabled checked checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedOverrideColors));
        writer.WriteAttributeString("description", "Colors of an unchecked checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedPressedOverrideColors));
        writer.WriteAttributeString("description", "Colors of an unchecked checkbox when pressed override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedHoverOverrideColors));
        writer.WriteAttributeString("description", "Colors of a hovered unchecked checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(UncheckedDisabledOverrideColors));
        writer.WriteAttributeString("description", "Colors of a disabled unchecked checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminateOverrideColors));
        writer.WriteAttributeString("description", "Colors of an indeterminate checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminatePressedOverrideColors));
        writer.WriteAttributeString("description", "Colors of an indeterminate checkbox when pressed override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminateHoverOverrideColors));
        writer.WriteAttributeString("description", "Colors of a hovered indeterminate checkbox override");
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(IndeterminateDisabledOverrideColors));
        writer.WriteAttributeString("description", "Colors of a disabled indeterminate checkbox override");
        writer.WriteEndElement();
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(6, 120, 244),
        Checkmark = Color.White,
        Border = Color.Transparent
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedPressedColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(6, 120, 244),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedHoverColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(0, 92, 192),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedDisabledColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(237, 237, 237),
        Checkmark = Color.FromArgb(188, 188, 188),
        Border = Color.FromArgb(219, 219, 219)
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.White,
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(219, 219, 219),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedPressedColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.White,
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(219, 219, 219),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedHoverColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.White,
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(0, 92, 192),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedDisabledColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(237, 237, 237),
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(219, 219, 219),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminateColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(6, 120, 244),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminatePressedColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(6, 120, 244),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminateHoverColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(0, 92, 192),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminateDisabledColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(237, 237, 237),
        Checkmark = Color.FromArgb(188, 188, 188),
        Border = Color.FromArgb(219, 219, 219)
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(156, 6, 220),
        Checkmark = Color.White,
        Border = Color.Transparent
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedPressedOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(156, 6, 220),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedHoverOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(105, 1, 149),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors CheckedDisabledOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(237, 237, 237),
        Checkmark = Color.FromArgb(188, 188, 188),
        Border = Color.FromArgb(219, 219, 219)
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(239, 199, 255),
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(156, 6, 220),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedPressedOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(239, 199, 255),
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(156, 6, 220),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedHoverOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(239, 199, 255),
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(105, 1, 149),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors UncheckedDisabledOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(237, 237, 237),
        Checkmark = Color.Transparent,
        Border = Color.FromArgb(219, 219, 219),
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminateOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(156, 6, 220),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminatePressedOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(156, 6, 220),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminateHoverOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(105, 1, 149),
        Checkmark = Color.White,
        Border = Color.Transparent,
    };

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxStateColors))]
    public virtual ICheckBoxStateColors IndeterminateDisabledOverrideColors { get; set; } = new CustomCheckBoxStateColors
    {
        Background = Color.FromArgb(237, 237, 237),
        Checkmark = Color.FromArgb(188, 188, 188),
        Border = Color.FromArgb(219, 219, 219)
    };
}
