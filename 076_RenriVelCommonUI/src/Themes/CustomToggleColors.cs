/*
 * Holds a toggle's colors for eight states (checked or unchecked, each normal, pressed, hover and
 * disabled), each stored as a CustomToggleStateColors. The constructor seeds all eight from a
 * default CustomCheckBoxColors through ReadFromCheckBoxColors, which maps a checkbox's background,
 * border and checkmark onto track, border and thumb. ReadFrom replaces every state with a fresh
 * copy of another palette's state. WriteXml writes one element per state, named after its
 * property, and leaves the colors inside to CustomToggleStateColors. ReadXml walks the same
 * elements and lays each one over a copy of the current state, so states or colors missing from
 * the XML keep their values.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;

namespace RenriVel.Common.UI.Themes
{
    public class CustomToggleColors : IToggleColors, IXmlSerializable
    {
        /// <summary>
        /// Track color that ReadFromCheckBoxColors gives all four unchecked states, in place of the
        /// checkbox background.
        /// </summary>
        private static readonly Color uncheckedTrackColor = Color.FromArgb(219, 219, 219);

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors CheckedColors { get; set; } = new CustomToggleStateColors();

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors CheckedPressedColors { get; set; } = new CustomToggleStateColors();

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors CheckedHoverColors { get; set; } = new CustomToggleStateColors();

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors CheckedDisabledColors { get; set; } = new CustomToggleStateColors();

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors UncheckedColors { get; set; } = new CustomToggleStateColors();

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors UncheckedPressedColors { get; set; } = new CustomToggleStateColors();

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors UncheckedHoverColors { get; set; } = new CustomToggleStateColors();

        [SerializeAsType(typeof(CustomToggleStateColors))]
        public virtual IToggleStateColors UncheckedDisabledColors { get; set; } = new CustomToggleStateColors();

        /// <summary>
        /// Because the defaults come from a new CustomCheckBoxColors, a fresh instance matches the
        /// default checkbox palette, and ReadXml later only overwrites what the XML contains.
        /// </summary>
        public CustomToggleColors() =>
            ReadFromCheckBoxColors(new CustomCheckBoxColors());

        /// <summary>
        /// Every state goes through CopyState into a new object, so this instance never shares
        /// state objects with other; a null other or a null state throws NullReferenceException
        /// when its colors are read.
        /// </summary>
        public void ReadFrom(IToggleColors other)
        {
            CheckedColors = CopyState(other.CheckedColors);
            CheckedPressedColors = CopyState(other.CheckedPressedColors);
            CheckedHoverColors = CopyState(other.CheckedHoverColors);
            CheckedDisabledColors = CopyState(other.CheckedDisabledColors);
            UncheckedColors = CopyState(other.UncheckedColors);
            UncheckedPressedColors = CopyState(other.UncheckedPressedColors);
            UncheckedHoverColors = CopyState(other.UncheckedHoverColors);
            UncheckedDisabledColors = CopyState(other.UncheckedDisabledColors);
        }

        /// <summary>
        /// Checked states take track, border and thumb straight from the checkbox's background,
        /// border and checkmark.
        /// </summary>
        public void ReadFromCheckBoxColors(ICheckBoxColors other)
        {
            CheckedColors = CreateState(other.CheckedColors);
            CheckedPressedColors = CreateState(other.CheckedPressedColors);
            CheckedHoverColors = CreateState(other.CheckedHoverColors);
            CheckedDisabledColors = CreateState(other.CheckedDisabledColors);

            // For unchecked states only the border comes from the unchecked checkbox state; the
            // thumb comes from the matching checked state's checkmark (unchecked hover uses
            // CheckedHoverColors.Checkmark), and the track is always uncheckedTrackColor.
            UncheckedColors = CreateState(other.UncheckedColors, thumb: other.CheckedColors.Checkmark, track: uncheckedTrackColor);
            UncheckedPressedColors = CreateState(other.UncheckedPressedColors, thumb: other.CheckedPressedColors.Checkmark, track: uncheckedTrackColor);
            UncheckedHoverColors = CreateState(other.UncheckedHoverColors, thumb: other.CheckedHoverColors.Checkmark, track: uncheckedTrackColor);
            UncheckedDisabledColors = CreateState(other.UncheckedDisabledColors, thumb: other.CheckedDisabledColors.Checkmark, track: uncheckedTrackColor);
        }

        public XmlSchema GetSchema() => null;

        public virtual void ReadXml(XmlReader reader)
        {
            // The loop runs until the reader gets back to this depth or shallower, meaning the
            // wrapper's end tag has been reached.
            var startDepth = reader.Depth;
            while (reader.Read())
            {
                // reader is at the end of the subtree
                if (reader.Depth <= startDepth)
                    return;

                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Element names not handled by the switch are ignored, and the loop keeps
                    // reading through their content.
                    var property = reader.Name;

                    switch (property)
                    {
                        case "CheckedColors":
                            // ReadState reads the whole state element, so the outer loop carries
                            // on with the node after it.
                            CheckedColors = ReadState(reader, CheckedColors);
                            break;
                        case "CheckedPressedColors":
                            CheckedPressedColors = ReadState(reader, CheckedPressedColors);
                            break;
                        case "CheckedHoverColors":
                            CheckedHoverColors = ReadState(reader, CheckedHoverColors);
                            break;
                        case "CheckedDisabledColors":
                            CheckedDisabledColors = ReadState(reader, CheckedDisabledColors);
                            break;
                        case "UncheckedColors":
                            UncheckedColors = ReadState(reader, UncheckedColors);
                            break;
                        case "UncheckedPressedColors":
                            UncheckedPressedColors = ReadState(reader, UncheckedPressedColors);
                            break;
                        case "UncheckedHoverColors":
                            UncheckedHoverColors = ReadState(reader, UncheckedHoverColors);
                            break;
                        case "UncheckedDisabledColors":
                            UncheckedDisabledColors = ReadState(reader, UncheckedDisabledColors);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only the eight state elements are written here; the enclosing element belongs to whoever
        /// called WriteXml.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            WriteState(writer, nameof(CheckedColors), CheckedColors);
            WriteState(writer, nameof(CheckedPressedColors), CheckedPressedColors);
            WriteState(writer, nameof(CheckedHoverColors), CheckedHoverColors);
            WriteState(writer, nameof(CheckedDisabledColors), CheckedDisabledColors);
            WriteState(writer, nameof(UncheckedColors), UncheckedColors);
            WriteState(writer, nameof(UncheckedPressedColors), UncheckedPressedColors);
            WriteState(writer, nameof(UncheckedHoverColors), UncheckedHoverColors);
            WriteState(writer, nameof(UncheckedDisabledColors), UncheckedDisabledColors);
        }

        /// <summary>
        /// A non-null thumb or track takes the place of the source's checkmark or background; with
        /// both null, for example, the result is (Background, Border, Checkmark) of source.
        /// </summary>
        private static CustomToggleStateColors CreateState(ICheckBoxStateColors source, Color? thumb = null, Color? track = null) =>
            new CustomToggleStateColors
            {
                Track = track ?? source.Background,
                Border = source.Border,
                Thumb = thumb ?? source.Checkmark
            };

        /// <summary>
        /// Starting from a copy of the current state means an element that holds only a Thumb child
        /// keeps the existing Track and Border.
        /// </summary>
        private static CustomToggleStateColors ReadState(XmlReader reader, IToggleStateColors existingState)
        {
            var state = new CustomToggleStateColors();
            state.ReadFrom(existingState);
            state.ReadXml(reader);
            return state;
        }

        private static CustomToggleStateColors CopyState(IToggleStateColors stateColors)
        {
            var copy = new CustomToggleStateColors();
            copy.ReadFrom(stateColors);
            return copy;
        }
        /// <summary>
        /// An implementation other than CustomToggleStateColors is first copied into one, so every
        /// state is written in the same element format.
        /// </summary>
        private static void WriteState(XmlWriter writer, string name, IToggleStateColors stateColors)
        {
            writer.WriteStartElement(name);
            if (stateColors is not CustomToggleStateColors custom)
            {
                custom = new CustomToggleStateColors();
                custom.ReadFrom(stateColors);
            }
            custom.WriteXml(writer);
            writer.WriteEndElement();
        }

        private void ReadKnownFrom(IToggleColors other)
        {
        }

        protected virtual void ReadPropertyXml(string property, XmlReader reader)
        {
            switch (property)
            {
            }
        }

        /// <summary>
        /// Writes all eight state elements with just a description attribute and no color content.
        /// </summary>
        public virtual void WriteKnownXml(XmlWriter writer)
        {
            writer.WriteStartElement("CheckedColors");
            writer.WriteAttributeString("description", "Colors of a checked toggle");
            writer.WriteEndElement();

            writer.WriteStartElement("CheckedPressedColors");
            writer.WriteAttributeString("description", "Colors of a checked toggle when pressed");
            writer.WriteEndElement();

            writer.WriteStartElement("CheckedHoverColors");
            writer.WriteAttributeString("description", "Colors of a hovered checked toggle");
            writer.WriteEndElement();

            writer.WriteStartElement("CheckedDisabledColors");
            writer.WriteAttributeString("description", "Colors of a disabled checked toggle");
            writer.WriteEndElement();

            writer.WriteStartElement("UncheckedColors");
            writer.WriteAttributeString("description", "Colors of an unchecked toggle");
            writer.WriteEndElement();

            writer.WriteStartElement("UncheckedPressedColors");
            writer.WriteAttributeString("description", "Colors of an unchecked toggle when pressed");
            writer.WriteEndElement();

            writer.WriteStartElement("UncheckedHoverColors");
            writer.WriteAttributeString("description", "Colors of a hovered unchecked toggle");
            writer.WriteEndElement();

            writer.WriteStartElement("UncheckedDisabledColors");
            writer.WriteAttributeString("description", "Colors of a disabled unchecked toggle");
            writer.WriteEndElement();
        }
    }
}
