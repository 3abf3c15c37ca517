/*
 * Holds the colours and the rounded-selection flag that a tree view is drawn with, and moves them
 * in and out of XML by hand through IXmlSerializable. ReadFrom copies every value from another
 * ITreeViewColors through this object's setters. ReadXml walks the child elements of the current
 * element and hands each name to ReadPropertyXml, which parses colours with
 * CommonPaintUtils.ColorFromHtml and the flag with ParseBoolean. WriteXml writes one element per
 * property through WriteKnownXml. Both sides match by element name only, so element order does not
 * matter, and values missing from the XML keep what they had.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.TreeViewColors
{
    /// <summary>
    /// Every property is virtual so that a subclass such as SystemTreeViewColors can replace the
    /// getters. Until set, each colour is the default Color (Color.Empty, all zero including alpha)
    /// and the flag is false.
    /// </summary>
    public class CustomTreeViewColors : ITreeViewColors, IXmlSerializable
    {
        public virtual Color FirstLevelForeground { get; set; }

        public virtual Color Foreground { get; set; }

        public virtual Color Background { get; set; }

        public virtual Color SelectedInactiveItemForeground { get; set; }

        public virtual Color SelectedItemForeground { get; set; }

        public virtual Color SelectedItemBackgroundStart { get; set; }

        public virtual Color SelectedItemBackgroundEnd { get; set; }

        public virtual Color SelectedItemBorder { get; set; }

        public virtual Color SelectedInactiveItemBackgroundStart { get; set; }

        public virtual Color SelectedInactiveItemBackgroundEnd { get; set; }

        public virtual Color SelectedInactiveItemBorder { get; set; }

        public virtual bool UseRoundedCornersForSelection { get; set; }

        public virtual Color NodeShowMoreForeground { get; set; }

        public virtual Color ItemImageColor { get; set; }

        public virtual Color SelectedItemImageColor { get; set; }

        public virtual Color SelectedInactiveItemImageColor { get; set; }

        public virtual Color UnselectableNodeForeground { get; set; }

        /// <summary>
        /// After trimming white space, accepts true or false in any letter case, or exactly 1 or 0.
        /// Anything else, an empty value included, throws FormatException quoting the trimmed text.
        /// Example: " True " trims to True and gives true. That is also the form bool.ToString
        /// produces in WriteKnownXml, so written files read back.
        /// </summary>
        internal static bool ParseBoolean(ReadOnlySpan<char> s)
        {
            s = s.Trim();

            if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
            if (s.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
            if (s.Equals("1", StringComparison.OrdinalIgnoreCase)) return true;
            if (s.Equals("0", StringComparison.OrdinalIgnoreCase)) return false;
            throw new FormatException($"Value \"{s.ToString()}\" is not of type Boolean");
        }

        /// <summary>
        /// Copies through this object's setters. On a subclass that overrides only the getters, the
        /// stored values change but reads still return the subclass's own values. A null other
        /// throws NullReferenceException at the first read.
        /// </summary>
        public void ReadFrom(ITreeViewColors other)
        {
            FirstLevelForeground = other.FirstLevelForeground;
            Foreground = other.Foreground;
            Background = other.Background;
            SelectedInactiveItemForeground = other.SelectedInactiveItemForeground;
            SelectedItemForeground = other.SelectedItemForeground;
            SelectedItemBackgroundStart = other.SelectedItemBackgroundStart;
            SelectedItemBackgroundEnd = other.SelectedItemBackgroundEnd;
            SelectedItemBorder = other.SelectedItemBorder;
            SelectedInactiveItemBackgroundStart = other.SelectedInactiveItemBackgroundStart;
            SelectedInactiveItemBackgroundEnd = other.SelectedInactiveItemBackgroundEnd;
            SelectedInactiveItemBorder = other.SelectedInactiveItemBorder;
            UseRoundedCornersForSelection = other.UseRoundedCornersForSelection;
            NodeShowMoreForeground = other.NodeShowMoreForeground;
            ItemImageColor = other.ItemImageColor;
            SelectedItemImageColor = other.SelectedItemImageColor;
            SelectedInactiveItemImageColor = other.SelectedInactiveItemImageColor;
            UnselectableNodeForeground = other.UnselectableNodeForeground;
        }

        /// <summary>
        /// Returning null here is the usual IXmlSerializable practice when serialization is written
        /// by hand.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the reader on the wrapper element and records its depth. The loop stops at the
        /// first node at that depth or shallower: the wrapper's end tag, or the next sibling when
        /// the wrapper is empty. For a known name, ReadPropertyXml reads the element's text and
        /// moves the reader past that element's end tag.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            var outerDepth = reader.Depth;
            while (reader.Read())
            {
                if (reader.Depth <= outerDepth)
                    break;
                // Only element nodes are dispatched. Text, white space, comments and end tags are
                // passed over by the loop.
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    var propName = reader.Name;
                    ReadPropertyXml(propName, reader);
                }
            }
        }

        /// <summary>
        /// Protected and virtual, so a subclass can handle more element names and defer to this
        /// method for the rest. Names are matched case-sensitively, and a name with no case sets
        /// nothing.
        /// </summary>
        protected virtual void ReadPropertyXml(string property, XmlReader reader)
        {
            switch (property)
            {
                case "FirstLevelForeground":
                    // Reads the element's text as a string, trims it and parses it from a span
                    // with ColorFromHtml; every colour case below follows the same pattern. The
                    // description attribute that WriteKnownXml adds is not looked at.
                    FirstLevelForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "Foreground":
                    Foreground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "Background":
                    Background = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedInactiveItemForeground":
                    SelectedInactiveItemForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedItemForeground":
                    SelectedItemForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedItemBackgroundStart":
                    SelectedItemBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedItemBackgroundEnd":
                    SelectedItemBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedItemBorder":
                    SelectedItemBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedInactiveItemBackgroundStart":
                    SelectedInactiveItemBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedInactiveItemBackgroundEnd":
                    SelectedInactiveItemBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedInactiveItemBorder":
                    SelectedInactiveItemBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "UseRoundedCornersForSelection":
                    // Passes the text untrimmed, because ParseBoolean trims it itself. Any value
                    // other than true, false, 1 or 0 throws FormatException and stops the read.
                    UseRoundedCornersForSelection = ParseBoolean (reader.ReadElementContentAsString());
                    break;
                case "NodeShowMoreForeground":
                    NodeShowMoreForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "ItemImageColor":
                    ItemImageColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedItemImageColor":
                    SelectedItemImageColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "SelectedInactiveItemImageColor":
                    SelectedInactiveItemImageColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case "UnselectableNodeForeground":
                    UnselectableNodeForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
            }
        }

        /// <summary>
        /// Under IXmlSerializable the serializer writes the wrapper element, so only child elements
        /// are written here. A subclass can override this method or WriteKnownXml to add further
        /// elements.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            WriteKnownXml(writer);
        }

        /// <summary>
        /// Writes each property as an element named after it, with a readable description attribute
        /// and the value as text. ReadXml ignores the attribute and matches by name, so it reads
        /// these elements back whatever their order.
        /// </summary>
        public virtual void WriteKnownXml(XmlWriter writer)
        {
            writer.WriteStartElement("FirstLevelForeground");
            writer.WriteAttributeString("description", "Text color for the first-level text in a tree structure");

            writer.WriteString(FirstLevelForeground.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("Foreground");
            writer.WriteAttributeString("description", "Text color of a tree structure");

            writer.WriteString(Foreground.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("Background");
            writer.WriteAttributeString("description", "Background color of a tree structure");

            writer.WriteString(Background.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedInactiveItemForeground");
            writer.WriteAttributeString("description", "Text color for the selected item in a tree structure when it is not active");

            writer.WriteString(SelectedInactiveItemForeground.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedItemForeground");
            writer.WriteAttributeString("description", "Text color for the selected item in a tree structure");

            writer.WriteString(SelectedItemForeground.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedItemBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the selected item in a tree structure");

            writer.WriteString(SelectedItemBackgroundStart.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedItemBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the selected item in a tree structure");

            writer.WriteString(SelectedItemBackgroundEnd.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedItemBorder");
            writer.WriteAttributeString("description", "Color of the border line for the selected item in a tree structure");

            writer.WriteString(SelectedItemBorder.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedInactiveItemBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the selected item in a tree structure when it is not active");

            writer.WriteString(SelectedInactiveItemBackgroundStart.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedInactiveItemBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the selected item in a tree structure when it is not active");

            writer.WriteString(SelectedInactiveItemBackgroundEnd.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedInactiveItemBorder");
            writer.WriteAttributeString("description", "Color of the border line for the selected item in a tree structure when it is not active");

            writer.WriteString(SelectedInactiveItemBorder.ToHtml ());
                
            writer.WriteEndElement();
            // The flag is written as bool.ToString gives it, True or False, which ParseBoolean
            // accepts regardless of letter case.
            writer.WriteStartElement("UseRoundedCornersForSelection");
            writer.WriteAttributeString("description", "Specifies if a background for selected items in a tree structure should be drawn with rounded corners");

            writer.WriteString(UseRoundedCornersForSelection.ToString ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("NodeShowMoreForeground");
            writer.WriteAttributeString("description", "Text color for the 'More...' node in a tree structure");

            writer.WriteString(NodeShowMoreForeground.ToHtml ());
                
            writer.WriteEndElement();
            // UnselectableNodeForeground is written ahead of the image colours, outside
            // declaration order. Since ReadPropertyXml matches by name, this does not affect
            // reading.
            writer.WriteStartElement("UnselectableNodeForeground");
            writer.WriteAttributeString("description", "Text color for unselectable nodes in a tree structure");

            writer.WriteString(UnselectableNodeForeground.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("ItemImageColor");
            writer.WriteAttributeString("description", "Color of images for items in a tree structure");

            writer.WriteString(ItemImageColor.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedItemImageColor");
            writer.WriteAttributeString("description", "Color of images for selected items in a tree structure");

            writer.WriteString(SelectedItemImageColor.ToHtml ());
                
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedInactiveItemImageColor");
            writer.WriteAttributeString("description", "Color of images for selected items in a tree structure when it is not active");

            writer.WriteString(SelectedInactiveItemImageColor.ToHtml ());
                
            writer.WriteEndElement();
        }
    }
}
