using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RenriVel.Utils;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Common.UI.Themes.ContextMenuStripColors
{
    /// <summary>
    /// Colors scheme used with the MenuStrip control.
    /// </summary>
    public class MenuColors : IXmlSerializable
    {
        /// <summary>
        /// Gets the background color of a context menu
        /// </summary>
        [Description("Gets the background color of a context menu")]
        public Color MenuBackColor { get; set; }

        /// <summary>
        /// Gets the color that is used for the border of a context menu
        /// </summary>
        [Description("Gets the color that is used for the border of a context menu")]
        public Color MenuBorder { get; set; }

        /// <summary>
        /// Gets the border color to use with a ToolStrip menu item
        /// </summary>
        [Description("Gets the border color to use with a ToolStrip menu item")]
        public Color MenuItemBorder { get; set; }

        /// <summary>
        /// Gets the background color for the pressed menu item
        /// </summary>
        [Description("Gets the background color for the pressed menu item")]
        public Color MenuItemPressedBackColor { get; set; }

        /// <summary>
        /// Gets the background color for the selected menu item
        /// </summary>
        [Description("Gets the background color for the selected menu item")]
        public Color MenuItemSelectedBackColor { get; set; }

        /// <summary>
        /// Gets the color of items text
        /// </summary>
        [Description("Gets the color of items text")]
        public Color MenuItemTextColor { get; set; }

        /// <summary>
        /// Gets the color of disabled items text
        /// </summary>
        [Description("Gets the color of disabled items text")]
        public Color MenuItemDisabledTextColor { get; set; }

        /// <summary>
        /// Gets the color of pressed items text
        /// </summary>
        [Description("Gets the color of pressed items text")]
        public Color MenuItemPressedTextColor { get; set; }

        /// <summary>
        /// Gets the color of selected items text
        /// </summary>
        [Description("Gets the color of selected items text")]
        public Color MenuItemSelectedTextColor { get; set; }

        /// <summary>
        /// Gets the background color for a checked menu item
        /// </summary>
        [Description("Gets the background color for a checked menu item")]
        public Color MenuItemCheckedBackColor { get; set; }

        /// <summary>
        /// Indicates if an image should have inverted colors if the menu item 
        /// is checked
        /// </summary>
        [Description("Indicates if an image should have inverted colors if the menu item is checked")]
        public bool MenuItemCheckedInvertImage { get; set; }

        /// <summary>
        /// Indicates if an image should have inverted colors if the menu item 
        /// is in normal state
        /// </summary>
        [Description("Indicates if an image should have inverted colors if the menu item is in normal state")]
        public bool MenuItemInvertImage { get; set; }

        /// <summary>
        /// Indicates if an image should have inverted colors if the menu item 
        /// is pressed
        /// </summary>
        [Description("Indicates if an image should have inverted colors if the menu item is pressed")]
        public bool MenuItemPressedInvertImage { get; set; }

        /// <summary>
        /// Indicates if an image should have inverted colors if the menu item 
        /// is selected
        /// </summary>
        [Description("Indicates if an image should have inverted colors if the menu item is selected")]
        public bool MenuItemSelectedInvertImage { get; set; }

        /// <summary>
        /// Indicates if the expand arrow should have inverted colors if the 
        /// menu item is in normal state
        /// </summary>
        [Description("Indicates if the expand arrow should have inverted colors if the menu item is in normal state")]
        public bool MenuItemInvertExpandArrow { get; set; }

        /// <summary>
        /// Indicates if the expand arrow should have inverted colors if the 
        /// menu item is pressed
        /// </summary>
        [Description("Indicates if the expand arrow should have inverted colors if the menu item is pressed")]
        public bool MenuItemPressedInvertExpandArrow { get; set; }

        /// <summary>
        /// Indicates if the expand arrow should have inverted colors if the 
        /// menu item is selected
        /// </summary>
        [Description("Indicates if the expand arrow should have inverted colors if the menu item is selected")]
        public bool MenuItemSelectedInvertExpandArrow { get; set; }

        /// <summary>
        /// Gets the color for separators
        /// </summary>
        [Description("Gets the color for separators")]
        public Color SeparatorColor { get; set; }

        /// <summary>
        /// Indicates if Windows 11 rounded corners should be applied
        /// </summary>
        [Description("Indicates if Windows 11 rounded corners should be applied")]
        public RoundedCorners RoundedCorners { get; set; }

        /// <summary>
        /// Reads color values from another color scheme object.
        /// </summary>
        /// <param name="other"></param>
        public void ReadFrom(MenuColors other)
        {
            // Every property is copied field by field, so the two schemes share no state afterward
            // beyond the value-type Colour and enum values. A property added to the class must
            // also be added here, in ReadPropertyXml and in WriteKnownXml, or it will be lost on
            // copy or on save and load.
            MenuBackColor = other.MenuBackColor;
            MenuBorder = other.MenuBorder;
            MenuItemBorder = other.MenuItemBorder;
            MenuItemPressedBackColor = other.MenuItemPressedBackColor;
            MenuItemSelectedBackColor = other.MenuItemSelectedBackColor;
            MenuItemTextColor = other.MenuItemTextColor;
            MenuItemDisabledTextColor = other.MenuItemDisabledTextColor;
            MenuItemPressedTextColor = other.MenuItemPressedTextColor;
            MenuItemSelectedTextColor = other.MenuItemSelectedTextColor;
            MenuItemCheckedBackColor = other.MenuItemCheckedBackColor;

            MenuItemCheckedInvertImage = other.MenuItemCheckedInvertImage;
            MenuItemInvertImage = other.MenuItemInvertImage;
            MenuItemPressedInvertImage = other.MenuItemPressedInvertImage;
            MenuItemSelectedInvertImage = other.MenuItemSelectedInvertImage;

            MenuItemInvertExpandArrow = other.MenuItemInvertExpandArrow;
            MenuItemPressedInvertExpandArrow = other.MenuItemPressedInvertExpandArrow;
            MenuItemSelectedInvertExpandArrow = other.MenuItemSelectedInvertExpandArrow;
            SeparatorColor = other.SeparatorColor;
            RoundedCorners = other.RoundedCorners;
        }

        /// <summary>
        /// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null from this method.
        /// When defining your own schema, you can either:
        /// - Apply XmlSchemaProviderAttribute to the class. or,
        /// - Implement the IXmlSerializable interface and return your schema from this method.
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            // Returning null is the expected result for IXmlSerializable; the XML layout is
            // defined only by ReadXml and WriteXml.
            return null;
        }

        /// <summary>
        /// Reads color scheme data from xml.
        /// </summary>
        /// <param name="reader"></param>
        public virtual void ReadXml(XmlReader reader)
        {
            // Depth of the element that owns the scheme; reading stops once the reader climbs back
            // to this depth, so the closing tag of the owner is consumed and nothing after it is
            // touched.
            var startDepth = reader.Depth;

            while (reader.Read())
            {
                // Reaching the start depth again means the end tag of the owning element was read.
                // An empty owner element such as a self-closing tag has no end tag, so the first
                // Read already lands on the next sibling or parent and the method returns without
                // reading anything.
                if (reader.Depth <= startDepth)
                    return;

                // Only element starts are handled; whitespace, comments and end tags of child
                // elements are skipped. Unknown element names fall through the switch without
                // reading their content, so their children are visited by this loop and matched by
                // name as well.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    var property = reader.Name;
                    // ReadPropertyXml consumes the whole element for known names, which leaves the
                    // reader on the node after it; the next Read then moves one step further, so
                    // two adjacent elements with no whitespace between them can lose the second
                    // one.
                    ReadPropertyXml(property, reader);
                }
            }
        }

        /// <summary>
        /// Reads a known color's value from an xml reader.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="reader"></param>
        protected virtual void ReadPropertyXml(string property, XmlReader reader)
        {
            // Names are matched with case-sensitive ordinal comparison and must equal the element
            // names written by WriteKnownXml. An element that appears twice takes the value of the
            // last one, and an element that is missing leaves the property at its current value,
            // so loading into an object already filled by ReadFrom acts as an overlay.
            switch (property)
            {
                case "MenuBackColor":
                    // Colour text is trimmed before it is parsed so that indentation or line
                    // breaks inside the element do not reach the parser; it takes the same text
                    // form that ToHtml writes.
                    MenuBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuBorder":
                    MenuBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemBorder":
                    MenuItemBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemPressedBackColor":
                    MenuItemPressedBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemSelectedBackColor":
                    MenuItemSelectedBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemTextColor":
                    MenuItemTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemDisabledTextColor":
                    MenuItemDisabledTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemPressedTextColor":
                    MenuItemPressedTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemSelectedTextColor":
                    MenuItemSelectedTextColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemCheckedBackColor":
                    MenuItemCheckedBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "MenuItemCheckedInvertImage":
                    // ParseBoolean trims on its own, so no Trim is needed here. A value other than
                    // true, false, 1 or 0 throws a FormatException and stops the rest of the
                    // scheme from being read.
                    MenuItemCheckedInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;
                case "MenuItemInvertImage":
                    MenuItemInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;
                case "MenuItemPressedInvertImage":
                    MenuItemPressedInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;
                case "MenuItemSelectedInvertImage":
                    MenuItemSelectedInvertImage = ParseBoolean(reader.ReadElementContentAsString());
                    break;
                case "MenuItemInvertExpandArrow":
                    MenuItemInvertExpandArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;
                case "MenuItemPressedInvertExpandArrow":
                    MenuItemPressedInvertExpandArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;
                case "MenuItemSelectedInvertExpandArrow":
                    MenuItemSelectedInvertExpandArrow = ParseBoolean(reader.ReadElementContentAsString());
                    break;
                case "SeparatorColor":
                    SeparatorColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                    break;
                case "RoundedCorners":
                    // Enum names are matched ignoring case, so "none" and "None" both load.
                    // Enum.Parse also accepts a numeric string, including a number with no named
                    // member, and throws for empty or unknown names.
                    RoundedCorners = Enum.Parse<RoundedCorners>(reader.ReadElementContentAsString().Trim(), true);
                    break;
            }
        }

        /// <summary>
        /// Writes color scheme data to xml.
        /// </summary>
        /// <param name="writer"></param>
        public virtual void WriteXml(XmlWriter writer)
        {
            // Derived schemes can override this method to add their own elements around the shared
            // ones written by WriteKnownXml.
            WriteKnownXml(writer);
        }

        /// <summary>
        /// Writes a known color's value to an xml writer.
        /// </summary>
        /// <param name="writer"></param>
        public virtual void WriteKnownXml(XmlWriter writer)
        {
            // Every value is written as its own child element whose name is the property name,
            // which is the key ReadPropertyXml switches on. Renaming a property here or there
            // breaks loading of files that were already saved.
            writer.WriteStartElement("MenuBackColor");
            // The description attribute is there for people who edit the file by hand; ReadXml
            // never reads attributes, so changing this text does not affect loading.
            writer.WriteAttributeString("description", "Gets the background color of a context menu");
            writer.WriteString(this.MenuBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuBorder");
            writer.WriteAttributeString("description", "Gets the color that is used for the border of a context menu");
            writer.WriteString(this.MenuBorder.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemBorder");
            writer.WriteAttributeString("description", "Gets the border color to use with a ToolStrip menu item");
            writer.WriteString(this.MenuItemBorder.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemPressedBackColor");
            writer.WriteAttributeString("description", "Gets the background color for the pressed menu item");
            writer.WriteString(this.MenuItemPressedBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemSelectedBackColor");
            writer.WriteAttributeString("description", "Gets the background color for the selected menu item");
            writer.WriteString(this.MenuItemSelectedBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemTextColor");
            writer.WriteAttributeString("description", "Gets the color of items text");
            writer.WriteString(this.MenuItemTextColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemDisabledTextColor");
            writer.WriteAttributeString("description", "Gets the color of disabled items text");
            writer.WriteString(this.MenuItemDisabledTextColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemPressedTextColor");
            writer.WriteAttributeString("description", "Gets the color of pressed items text");
            writer.WriteString(this.MenuItemPressedTextColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemSelectedTextColor");
            writer.WriteAttributeString("description", "Gets the color of selected items text");
            writer.WriteString(this.MenuItemSelectedTextColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemCheckedBackColor");
            writer.WriteAttributeString("description", "Gets the background color for a checked menu item");
            writer.WriteString(this.MenuItemCheckedBackColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemCheckedInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the menu item is checked");
            // bool.ToString writes "True" or "False", which ParseBoolean accepts because it
            // compares without regard to case.
            writer.WriteString(MenuItemCheckedInvertImage.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the menu item is in normal state");
            writer.WriteString(MenuItemInvertImage.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemPressedInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the menu item is pressed");
            writer.WriteString(MenuItemPressedInvertImage.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemSelectedInvertImage");
            writer.WriteAttributeString("description", "Indicates if an image should have inverted colors if the menu item is selected");
            writer.WriteString(MenuItemSelectedInvertImage.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemInvertExpandArrow");
            writer.WriteAttributeString("description", "Indicates if the expand arrow should have inverted colors if the menu item is in normal state");
            writer.WriteString(MenuItemInvertExpandArrow.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemPressedInvertExpandArrow");
            writer.WriteAttributeString("description", "Indicates if the expand arrow should have inverted colors if the menu item is pressed");
            writer.WriteString(MenuItemPressedInvertExpandArrow.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("MenuItemSelectedInvertExpandArrow");
            writer.WriteAttributeString("description", "Indicates if the expand arrow should have inverted colors if the menu item is selected");
            writer.WriteString(MenuItemSelectedInvertExpandArrow.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("SeparatorColor");
            writer.WriteAttributeString("description", "Gets the color for separators");
            writer.WriteString(this.SeparatorColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement("RoundedCorners");
            writer.WriteAttributeString("description", "Indicates if Windows 11 rounded corners should be applied");
            // The enum name is written instead of its number, so files stay readable and keep
            // loading if the numeric values of the members are reordered.
            writer.WriteString(this.RoundedCorners.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Parses a boolean value written as true/false or 1/0.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static bool ParseBoolean(ReadOnlySpan<char> value)
        {
            // Trimming here covers whitespace or line breaks around the text of an indented
            // element, so " true " is accepted as true.
            value = value.Trim();

            if (value.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (value.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return false;
            // Case-insensitive comparison changes nothing for digits; it only matters for the word
            // forms. "1" and "0" are accepted alongside the words, but other numbers such as "2"
            // or "-1" are not.
            if (value.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (value.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return false;

            // An empty or whitespace-only element ends up here after trimming, so a blank flag is
            // treated as bad data and is not read as false.
            throw new FormatException("Value \"" + value.ToString() + "\" is not of type Boolean");
        }
    }
}
