using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.DataGridColors;

/// <summary>
/// Specifies a custom set of colors used in datagrids.
/// </summary>
public class CustomDataGridColors : IDataGridColors, IXmlSerializable
{
    /// <summary>
    /// Gets the starting color of the gradient used as the background for groups shown in datagrid.
    /// </summary>
    public virtual Color GroupsBackgroundStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as the background for groups shown in datagrid.
    /// </summary>
    public virtual Color GroupsBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the color of the text for a group shown in datagrid.
    /// </summary>
    public virtual Color GroupsForeground { get; set; }

    /// <summary>
    /// Gets the color of a border line for groups shown in datagrid.
    /// </summary>
    public virtual Color GroupsBorder { get; set; }

    /// <summary>
    /// Gets the color of the items count text in a group shown in datagrid.
    /// </summary>
    public virtual Color GroupsItemsCount { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as the background for selected groups shown in datagrid.
    /// </summary>
    public virtual Color GroupsSelectedBackgroundStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as the background for selected groups shown in datagrid.
    /// </summary>
    public virtual Color GroupsSelectedBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the color of the text for a selected group shown in datagrid.
    /// </summary>
    public virtual Color GroupsSelectedForeground { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as the background for a focused group shown in datagrid.
    /// </summary>
    public virtual Color GroupsFocusedBackgroundStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as the background for a focused group shown in datagrid.
    /// </summary>
    public virtual Color GroupsFocusedBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the background color of a datagrid.
    /// </summary>
    public virtual Color Background { get; set; }

    /// <summary>
    /// Gets the font color in a datagrid.
    /// </summary>
    public virtual Color FontColor { get; set; }

    /// <summary>
    /// Gets the alternating background color for the odd items in a datagrid.
    /// </summary>
    public virtual Color OddItemBackground { get; set; }

    /// <summary>
    /// Starting color of the gradient used as a background for sub items in datagrid, as described
    /// in the saved XML.
    /// </summary>
    public virtual Color SubItemsBackgroundStart { get; set; }

    /// <summary>
    /// Ending color of the gradient used as a background for sub items in datagrid, as described in
    /// the saved XML.
    /// </summary>
    public virtual Color SubItemsBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as a background for the selected sub items in datagrid.
    /// </summary>
    public virtual Color SubItemsSelectedBackgroundStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as a background for the selected sub items in datagrid.
    /// </summary>
    public virtual Color SubItemsSelectedBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as a background for the selected sub items in datagrid when the datagrid is not active.
    /// </summary>
    public virtual Color SubItemsBackgroundInactiveStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as a background for the selected sub items in datagrid when the datagrid is not active.
    /// </summary>
    public virtual Color SubItemsBackgroundInactiveEnd { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as a background for the focused sub item in datagrid.
    /// </summary>
    public virtual Color SubItemsFocusedBackgroundStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as a background for the focused sub item in datagrid.
    /// </summary>
    public virtual Color SubItemsFocusedBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as a background for the selected items in datagrid.
    /// </summary>
    public virtual Color SelectedItemBackgroundStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as a background for the selected items in datagrid.
    /// </summary>
    public virtual Color SelectedItemBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as a background for the selected items in datagrid when the datagrid is not active.
    /// </summary>
    public virtual Color SelectedItemBackgroundInactiveStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as a background for the selected items in datagrid when the datagrid is not active.
    /// </summary>
    public virtual Color SelectedItemBackgroundInactiveEnd { get; set; }

    /// <summary>
    /// Gets the starting color of the gradient used as a background for the focused item in datagrid.
    /// </summary>
    public virtual Color FocusedItemBackgroundStart { get; set; }

    /// <summary>
    /// Gets the ending color of the gradient used as a background for the focused item in datagrid.
    /// </summary>
    public virtual Color FocusedItemBackgroundEnd { get; set; }

    /// <summary>
    /// Gets the color of the border line for the selected items in datagrid.
    /// </summary>
    public virtual Color SelectedItemBorder { get; set; }

    /// <summary>
    /// Gets the color of the border line for the selected items in datagrid when the datagrid is not active.
    /// </summary>
    public virtual Color DisabledItemBorder { get; set; }

    /// <summary>
    /// Gets the color of the text for the selected items in datagrid.
    /// </summary>
    public virtual Color SelectedItemFontColor { get; set; }

    /// <summary>
    /// Gets the color of the grid lines.
    /// </summary> 
    public virtual Color GridColor { get; set; }

    /// <summary>
    /// Gets the color of the line in datagrids that allow adding new items directly (contacts, events and tasks).
    /// </summary>
    public virtual Color AddItemLineColor { get; set; }
        
    /// <summary>
    /// Gets the color of text in the line in that allow adding new items directly (contacts, events and tasks).
    /// </summary>
    public virtual Color AddItemLineForeColor { get; set; }
    
    /// <summary>
    /// Specifies if a background for selected items in a datagrid should be drawn with rounded corners.
    /// </summary>
    public virtual bool UseRoundedCornersForDatagridSelection { get; set; }
    
    /// <summary>
    /// Specifies the highlight background color for selected datagrid rows.
    /// </summary>
    public virtual Color SelectedItemHighlightColor { get; set; }

    /// <summary>
    /// Specifies the border color for Folder name and RSVP rectangle.
    /// </summary>
    public virtual Color FolderNameRSVPBorderColor { get; set; }

    /// <summary>
    /// Copies the colors of another instance into this instance.
    /// </summary>
    /// <param name="other">The instance to read from.</param>
    public void ReadFrom(IDataGridColors other)
    {
        // Every member of IDataGridColors is copied, including the bool flag, so a property added
        // to the interface has to be added here as well as in ReadPropertyXml and WriteKnownXml.
        // Color is a value type, so no state is shared with the source afterwards. Passing null
        // throws NullReferenceException on this first line, before any value changes. Assignments
        // go through the virtual setters, so a derived class's overrides run for each one.
        GroupsBackgroundStart = other.GroupsBackgroundStart;
        GroupsBackgroundEnd = other.GroupsBackgroundEnd;
        GroupsForeground = other.GroupsForeground;
        GroupsBorder = other.GroupsBorder;
        GroupsItemsCount = other.GroupsItemsCount;
        GroupsSelectedBackgroundStart = other.GroupsSelectedBackgroundStart;
        GroupsSelectedBackgroundEnd = other.GroupsSelectedBackgroundEnd;
        GroupsSelectedForeground = other.GroupsSelectedForeground;
        GroupsFocusedBackgroundStart = other.GroupsFocusedBackgroundStart;
        GroupsFocusedBackgroundEnd = other.GroupsFocusedBackgroundEnd;
        Background = other.Background;
        FontColor = other.FontColor;
        OddItemBackground = other.OddItemBackground;
        SubItemsBackgroundStart = other.SubItemsBackgroundStart;
        SubItemsBackgroundEnd = other.SubItemsBackgroundEnd;
        SubItemsSelectedBackgroundStart = other.SubItemsSelectedBackgroundStart;
        SubItemsSelectedBackgroundEnd = other.SubItemsSelectedBackgroundEnd;
        SubItemsBackgroundInactiveStart = other.SubItemsBackgroundInactiveStart;
        SubItemsBackgroundInactiveEnd = other.SubItemsBackgroundInactiveEnd;
        SubItemsFocusedBackgroundStart = other.SubItemsFocusedBackgroundStart;
        SubItemsFocusedBackgroundEnd = other.SubItemsFocusedBackgroundEnd;
        SelectedItemBackgroundStart = other.SelectedItemBackgroundStart;
        SelectedItemBackgroundEnd = other.SelectedItemBackgroundEnd;
        SelectedItemBackgroundInactiveStart = other.SelectedItemBackgroundInactiveStart;
        SelectedItemBackgroundInactiveEnd = other.SelectedItemBackgroundInactiveEnd;
        FocusedItemBackgroundStart = other.FocusedItemBackgroundStart;
        FocusedItemBackgroundEnd = other.FocusedItemBackgroundEnd;
        SelectedItemBorder = other.SelectedItemBorder;
        DisabledItemBorder = other.DisabledItemBorder;
        SelectedItemFontColor = other.SelectedItemFontColor;
        GridColor = other.GridColor;
        AddItemLineColor = other.AddItemLineColor;
        AddItemLineForeColor = other.AddItemLineForeColor;
        UseRoundedCornersForDatagridSelection = other.UseRoundedCornersForDatagridSelection;
        SelectedItemHighlightColor = other.SelectedItemHighlightColor;
        FolderNameRSVPBorderColor = other.FolderNameRSVPBorderColor;
    }

    /// <summary>
    /// Returns the XML schema for this instance.
    /// </summary>
    public XmlSchema GetSchema()
    {
        // IXmlSerializable expects null here. The XML shape is defined only by ReadXml and
        // WriteKnownXml.
        return null;
    }

    /// <summary>
    /// Reads the XML from the reader.
    /// </summary>
    /// <param name="reader">The reader to read XML from.</param>
    public virtual void ReadXml(XmlReader reader)
    {
        // The reader is expected to be positioned on the element that wraps all the values, so its
        // depth marks where this object's content ends. Nested value elements sit one level deeper
        // than this.
        var parentDepth = reader.Depth;

        // Values are matched by element name, not by position, so the order in which WriteKnownXml
        // writes them does not have to match the order they are read. Any property without a
        // matching element keeps the value it had before the call.
        while (reader.Read()) {
            // Reaching a node at or above the starting depth means the wrapping element has been
            // left. Returning here stops the loop before it reads into whatever follows in the
            // document.
            if (reader.Depth <= parentDepth) {
                return;
            }

            // Only elements are dispatched. Whitespace, text and the "Groups" comment written by
            // WriteKnownXml are passed over by the loop.
            if (reader.NodeType == XmlNodeType.Element) {
                // The qualified name is used as written, so a prefixed element name would not
                // match any case in ReadPropertyXml.
                var property = reader.Name;

                // The element's local text is the value. The "description" attribute written
                // alongside it is never read back, so editing it in a saved file has no effect.
                ReadPropertyXml(property, reader);
            }
        }
    }

    /// <summary>
    /// Reads a single XML property from the reader.
    /// </summary>
    /// <param name="property">The property name to read.</param>
    /// <param name="reader">The XML reader.</param>
    protected virtual void ReadPropertyXml(string property, XmlReader reader)
    {
        // Names not listed here fall through without consuming anything. The reader stays on that
        // element, so an unknown element is ignored and the current values are kept. A derived
        // class can override this to handle additional names, but it has to call this base method
        // for the names below to still be read.
        switch (property)
        {
            case "GroupsBackgroundStart":
                // ReadElementContentAsString consumes the whole element, including its end tag,
                // and throws if the element has child elements. Trim lets a hand-edited file put
                // the value on its own indented line. The text is parsed by
                // CommonPaintUtils.ColorFromHtml, so it has to stay in the form that ToHtml writes
                // in WriteKnownXml.
                GroupsBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsBackgroundEnd":
                GroupsBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsForeground":
                GroupsForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsBorder":
                GroupsBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsItemsCount":
                GroupsItemsCount = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsSelectedBackgroundStart":
                GroupsSelectedBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsSelectedBackgroundEnd":
                GroupsSelectedBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsSelectedForeground":
                GroupsSelectedForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsFocusedBackgroundStart":
                GroupsFocusedBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GroupsFocusedBackgroundEnd":
                GroupsFocusedBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "Background":
                Background = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "FontColor":
                FontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "OddItemBackground":
                OddItemBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsBackgroundStart":
                SubItemsBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsBackgroundEnd":
                SubItemsBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsSelectedBackgroundStart":
                SubItemsSelectedBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsSelectedBackgroundEnd":
                SubItemsSelectedBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsBackgroundInactiveStart":
                SubItemsBackgroundInactiveStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsBackgroundInactiveEnd":
                SubItemsBackgroundInactiveEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsFocusedBackgroundStart":
                SubItemsFocusedBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SubItemsFocusedBackgroundEnd":
                SubItemsFocusedBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SelectedItemBackgroundStart":
                SelectedItemBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SelectedItemBackgroundEnd":
                SelectedItemBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SelectedItemBackgroundInactiveStart":
                SelectedItemBackgroundInactiveStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SelectedItemBackgroundInactiveEnd":
                SelectedItemBackgroundInactiveEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "FocusedItemBackgroundStart":
                FocusedItemBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "FocusedItemBackgroundEnd":
                FocusedItemBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SelectedItemBorder":
                SelectedItemBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "DisabledItemBorder":
                DisabledItemBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "SelectedItemFontColor":
                SelectedItemFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "GridColor":
                GridColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "AddItemLineColor":
                AddItemLineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "AddItemLineForeColor":
                AddItemLineForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "UseRoundedCornersForDatagridSelection":
                // No Trim here because ParseBoolean trims the span itself. An unrecognised value
                // throws FormatException out of ReadXml, and properties read before it keep their
                // new values.
                UseRoundedCornersForDatagridSelection = ParseBoolean(reader.ReadElementContentAsString());
                break;
            
            case "SelectedItemHighlightColor":
                SelectedItemHighlightColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;

            case "FolderNameRSVPBorderColor":
                FolderNameRSVPBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                break;
        }
    }

    /// <summary>
    /// Writes the XML from this instance to the writer.
    /// </summary>
    /// <param name="writer">The writer to write XML to.</param>
    public virtual void WriteXml(XmlWriter writer)
    {
        // All output comes from WriteKnownXml. A derived class can override either method to add
        // its own elements.
        WriteKnownXml(writer);
    }

    /// <summary>
    /// Writes all known properties to the XML writer.
    /// </summary>
    /// <param name="writer">The writer to write XML to.</param>
    public virtual void WriteKnownXml(XmlWriter writer)
    {
        // The writer is expected to already be inside the wrapping element. This method writes
        // only the child elements, one per property, each with a "description" attribute and the
        // value as text.
        writer.WriteComment("Groups");

        // Every element name must match a case label in ReadPropertyXml exactly, or the value is
        // written but silently ignored on load.
        writer.WriteStartElement("GroupsBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as the background for groups shown in datagrid");
        writer.WriteString(GroupsBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsBackgroundEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as the background for groups shown in datagrid");
        writer.WriteString(GroupsBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsForeground");
        writer.WriteAttributeString("description", "Color of the text for a group shown in datagrid");
        writer.WriteString(GroupsForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsBorder");
        writer.WriteAttributeString("description", "Color of a border line for groups shown in datagrid");
        writer.WriteString(GroupsBorder.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsItemsCount");
        writer.WriteAttributeString("description", "Color of the items count text in a group shown in datagrid");
        writer.WriteString(GroupsItemsCount.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsSelectedBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as the background for selected groups shown in datagrid");
        writer.WriteString(GroupsSelectedBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsSelectedBackgroundEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as the background for selected groups shown in datagrid");
        writer.WriteString(GroupsSelectedBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsSelectedForeground");
        writer.WriteAttributeString("description", "Color of the text for a selected group shown in datagrid");
        writer.WriteString(GroupsSelectedForeground.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsFocusedBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as the background for a focused group shown in datagrid");
        writer.WriteString(GroupsFocusedBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GroupsFocusedBackgroundEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as the background for a focused group shown in datagrid");
        writer.WriteString(GroupsFocusedBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("Background");
        writer.WriteAttributeString("description", "Background color of a datagrid");
        writer.WriteString(Background.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("FontColor");
        writer.WriteAttributeString("description", "Font color in a datagrid");
        writer.WriteString(FontColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("OddItemBackground");
        writer.WriteAttributeString("description", "Alternating background color for the odd items in a datagrid");
        writer.WriteString(OddItemBackground.ToHtml());
        writer.WriteEndElement();

        // The selected-item values are written before the sub-item values, which differs from the
        // property order. This is harmless because reading matches by name.
        writer.WriteStartElement("SelectedItemBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the selected items in datagrid");
        writer.WriteString(SelectedItemBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectedItemBackgroundEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the selected items in datagrid");
        writer.WriteString(SelectedItemBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectedItemBackgroundInactiveStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the selected items in datagrid when the datagrid is not active");
        writer.WriteString(SelectedItemBackgroundInactiveStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectedItemBackgroundInactiveEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the selected items in datagrid when the datagrid is not active");
        writer.WriteString(SelectedItemBackgroundInactiveEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for sub items in datagrid ");
        writer.WriteString(SubItemsBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsBackgroundEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as a background for sub items in datagrid");
        writer.WriteString(SubItemsBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsSelectedBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the selected sub items in datagrid ");
        writer.WriteString(SubItemsSelectedBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsSelectedBackgroundEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the selected sub items in datagrid");
        writer.WriteString(SubItemsSelectedBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsBackgroundInactiveStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the selected sub items in datagrid when the datagrid is not active");
        writer.WriteString(SubItemsBackgroundInactiveStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsBackgroundInactiveEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the selected sub items in datagrid when the datagrid is not active");
        writer.WriteString(SubItemsBackgroundInactiveEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsFocusedBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the focused sub item in datagrid");
        writer.WriteString(SubItemsFocusedBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SubItemsFocusedBackgroundEnd");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the focused sub item in datagrid");
        writer.WriteString(SubItemsFocusedBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("FocusedItemBackgroundStart");
        writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the focused item in datagrid");
        writer.WriteString(FocusedItemBackgroundStart.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("FocusedItemBackgroundEnd");
        writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the focused item in datagrid");
        writer.WriteString(FocusedItemBackgroundEnd.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectedItemBorder");
        writer.WriteAttributeString("description", "Color of the border line for the selected items in datagrid");
        writer.WriteString(SelectedItemBorder.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("DisabledItemBorder");
        writer.WriteAttributeString("description", "Color of the border line for the selected items in datagrid when the datagrid is not active");
        writer.WriteString(DisabledItemBorder.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectedItemFontColor");
        writer.WriteAttributeString("description", "Color of the text for the selected items in datagrid");
        writer.WriteString(SelectedItemFontColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("GridColor");
        writer.WriteAttributeString("description", "Color of the grid lines");
        writer.WriteString(GridColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("AddItemLineColor");
        writer.WriteAttributeString("description", "Color of the line in datagrids that allow adding new items directly (contacts, events and tasks)");
        writer.WriteString(AddItemLineColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("AddItemLineForeColor");
        writer.WriteAttributeString("description", "Color of text in the line in that allow adding new items directly (contacts, events and tasks)");
        writer.WriteString(AddItemLineForeColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("UseRoundedCornersForDatagridSelection");
        writer.WriteAttributeString("description", "Specifies if a background for selected items in a datagrid should be drawn with rounded corners");
        // bool.ToString writes "True" or "False" with a capital letter. ParseBoolean compares
        // without regard to case so that this output reads back unchanged.
        writer.WriteString(UseRoundedCornersForDatagridSelection.ToString());
        writer.WriteEndElement();

        writer.WriteStartElement("SelectedItemHighlightColor");
        writer.WriteAttributeString("description", "Specifies the highlight background color for selected datagrid rows");
        writer.WriteString(SelectedItemHighlightColor.ToHtml());
        writer.WriteEndElement();

        writer.WriteStartElement("FolderNameRSVPBorderColor");
        writer.WriteAttributeString("description", "Specifies the border color for Folder name and RSVP rectangle");
        writer.WriteString(FolderNameRSVPBorderColor.ToHtml());
        writer.WriteEndElement();
    }

    /// <summary>
    /// Parses a boolean value, accepting "true", "false", "1" and "0" regardless of case.
    /// </summary>
    /// <param name="value">The text to parse.</param>
    internal static bool ParseBoolean(ReadOnlySpan<char> value)
    {
        // Surrounding whitespace is removed first. For example, " TRUE " becomes "TRUE" and parses
        // as true, while an empty or all-whitespace value matches nothing and ends in the
        // FormatException below.
        value = value.Trim();

        // The comparison is case-insensitive so that "True" (the form written by WriteKnownXml),
        // "true" and "TRUE" are all accepted.
        if (value.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase)) {
            return true;
        }

        if (value.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase)) {
            return false;
        }

        // "1" and "0" are accepted as well, so a hand-edited file may use either form. Any other
        // text, such as "yes" or "2", is rejected.
        if (value.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase)) {
            return true;
        }

        if (value.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase)) {
            return false;
        }

        // The trimmed text is included in the message so that a bad value in a saved file can be
        // found.
        throw new FormatException("Value \"" + value.ToString() + "\" is not of type Boolean");
    }
}
