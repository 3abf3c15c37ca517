using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.DataGridColors
{
    /// <summary>
    /// Holds the column header colours of a data grid as settable values, and can copy them from
    /// any IDataGridHeaderColors or round-trip them through XML with one element per property.
    /// </summary>
    public class CustomDataGridHeaderColors : IDataGridHeaderColors, IXmlSerializable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the color of the bottom border in the datagrid column headers.
        /// </summary>
        public virtual Color GridHeaderBorder { get; set; }

        /// <summary>
        /// Gets or sets the starting color of the gradient used for the column headers in datagrid.
        /// </summary>
        public virtual Color GridHeaderStart { get; set; }

        /// <summary>
        /// Gets or sets the middle color of the gradient used for the column headers in datagrid.
        /// </summary>
        public virtual Color GridHeaderMiddle { get; set; }

        /// <summary>
        /// Gets or sets the ending color of the gradient used for the column headers in datagrid.
        /// </summary>
        public virtual Color GridHeaderEnd { get; set; }

        /// <summary>
        /// Gets or sets the starting color of the gradient used for the column headers in datagrid when the mouse is over.
        /// </summary>
        public virtual Color GridHeaderHoveredStart { get; set; }

        /// <summary>
        /// Gets or sets the middle color of the gradient used for the column headers in datagrid when the mouse is over.
        /// </summary>
        public virtual Color GridHeaderHoveredMiddle { get; set; }

        /// <summary>
        /// Gets or sets the ending color of the gradient used for the column headers in datagrid when the mouse is over.
        /// </summary>
        public virtual Color GridHeaderHoveredEnd { get; set; }

        /// <summary>
        /// Gets or sets the Starting color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header.
        /// </summary>
        public virtual Color GridHeaderPressedStart { get; set; }

        /// <summary>
        /// Gets or sets the middle color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header.
        /// </summary>
        public virtual Color GridHeaderPressedMiddle { get; set; }

        /// <summary>
        /// Gets or sets the ending color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header.
        /// </summary>
        public virtual Color GridHeaderPressedEnd { get; set; }

        /// <summary>
        /// Gets or sets the color of the text shown in the datagrid column headers.
        /// </summary>
        public virtual Color GridHeaderFontColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the sorted column name shown in the multiline mode datagrid header.
        /// </summary>
        public virtual Color GridMultilineHeaderSortFontColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the sorted column name shown in the multiline mode datagrid header when mouse is over.
        /// </summary>
        public virtual Color GridMultilineHeaderSortHoveredFontColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the 'select' text shown in the multiline mode datagrid header.
        /// </summary>
        public virtual Color GridMultilineHeaderSelectFontColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the 'select' text in the multiline mode datagrid header when mouse is over.
        /// </summary>
        public virtual Color GridMultilineHeaderSelectHoveredFontColor { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Copies every header colour through the getters of the other object, so when it is a
        /// subclass with fixed getters those fixed values are what lands here.
        /// </summary>
        public void ReadFrom(IDataGridHeaderColors other)
        {
            this.GridHeaderBorder = other.GridHeaderBorder;
            this.GridHeaderStart = other.GridHeaderStart;
            this.GridHeaderMiddle = other.GridHeaderMiddle;
            this.GridHeaderEnd = other.GridHeaderEnd;
            this.GridHeaderHoveredStart = other.GridHeaderHoveredStart;
            this.GridHeaderHoveredMiddle = other.GridHeaderHoveredMiddle;
            this.GridHeaderHoveredEnd = other.GridHeaderHoveredEnd;
            this.GridHeaderPressedStart = other.GridHeaderPressedStart;
            this.GridHeaderPressedMiddle = other.GridHeaderPressedMiddle;
            this.GridHeaderPressedEnd = other.GridHeaderPressedEnd;
            this.GridHeaderFontColor = other.GridHeaderFontColor;
            this.GridMultilineHeaderSortFontColor = other.GridMultilineHeaderSortFontColor;
            this.GridMultilineHeaderSortHoveredFontColor = other.GridMultilineHeaderSortHoveredFontColor;
            this.GridMultilineHeaderSelectFontColor = other.GridMultilineHeaderSelectFontColor;
            this.GridMultilineHeaderSelectHoveredFontColor = other.GridMultilineHeaderSelectHoveredFontColor;
        }

        #region Xml handling

        /// <summary>
        /// No schema is supplied; returning null is what IXmlSerializable expects from implementers
        /// that do not describe their XML.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The reader must sit on the parent element when this is called, because its depth is
        /// taken as the point where reading stops.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;

            // Each Read moves one node forward, so nested text and end tags pass through this loop
            // as well as child elements.
            while (reader.Read())
            {
                //we've reached the node after the parent element
                if (reader.Depth <= depth)
                {
                    // A depth at or above the parent's start means the parent's end tag or a
                    // following sibling has been reached, so nothing further belongs to this
                    // object.
                    break;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.Name;
                    // ReadElementContentAsString inside the property reader leaves the reader past
                    // the element's end tag, so the next Read can step over a sibling; unknown
                    // element names are not consumed and their content is walked node by node.
                    this.ReadPropertyXml(name, reader);
                }
            }
        }

        /// <summary>
        /// Element names are matched case-sensitively to property names; names with no case are
        /// ignored and leave the current value unchanged.
        /// </summary>
        protected virtual void ReadPropertyXml(string property, XmlReader reader)
        {
            switch (property)
            {
                case nameof(GridHeaderBorder):
                    // Surrounding whitespace is trimmed so indented or wrapped element text still
                    // parses as a colour.
                    this.GridHeaderBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderStart):
                    this.GridHeaderStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderMiddle):
                    this.GridHeaderMiddle = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderEnd):
                    this.GridHeaderEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderHoveredStart):
                    this.GridHeaderHoveredStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderHoveredMiddle):
                    this.GridHeaderHoveredMiddle = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderHoveredEnd):
                    this.GridHeaderHoveredEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderPressedStart):
                    this.GridHeaderPressedStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderPressedMiddle):
                    this.GridHeaderPressedMiddle = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderPressedEnd):
                    this.GridHeaderPressedEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridHeaderFontColor):
                    this.GridHeaderFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridMultilineHeaderSortFontColor):
                    this.GridMultilineHeaderSortFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridMultilineHeaderSortHoveredFontColor):
                    this.GridMultilineHeaderSortHoveredFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridMultilineHeaderSelectFontColor):
                    this.GridMultilineHeaderSelectFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
                case nameof(GridMultilineHeaderSelectHoveredFontColor):
                    this.GridMultilineHeaderSelectHoveredFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
            }
        }

        /// <summary>
        /// Writes only child elements; the enclosing element is written by the caller, matching
        /// ReadXml, which expects to start on it.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            this.WriteKnownXml(writer);
        }

        /// <summary>
        /// Every element carries a description attribute so a hand-edited file explains each value;
        /// ReadXml ignores attributes, so the text can change without breaking loading.
        /// </summary>
        public virtual void WriteKnownXml(XmlWriter writer)
        {
            writer.WriteStartElement(nameof(GridHeaderBorder));
            writer.WriteAttributeString("description", "Color of the bottom border in the datagrid column headers");
            // The colour is written in the same HTML form that ColorFromHtml reads back.
            writer.WriteString(GridHeaderBorder.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderStart));
            writer.WriteAttributeString("description", "Starting color of the gradient used for the column headers in datagrid");
            writer.WriteString(GridHeaderStart.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderMiddle));
            writer.WriteAttributeString("description", "Middle color of the gradient used for the column headers in datagrid");
            writer.WriteString(GridHeaderMiddle.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderEnd));
            writer.WriteAttributeString("description", "Ending color of the gradient used for the column headers in datagrid");
            writer.WriteString(GridHeaderEnd.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderHoveredStart));
            writer.WriteAttributeString("description", "Starting color of the gradient used for the column headers in datagrid when the mouse is over");
            writer.WriteString(GridHeaderHoveredStart.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderHoveredMiddle));
            writer.WriteAttributeString("description", "Middle color of the gradient used for the column headers in datagrid when the mouse is over");
            writer.WriteString(GridHeaderHoveredMiddle.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderHoveredEnd));
            writer.WriteAttributeString("description", "Ending color of the gradient used for the column headers in datagrid when the mouse is over");
            writer.WriteString(GridHeaderHoveredEnd.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderPressedStart));
            writer.WriteAttributeString("description", "Starting color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header");
            writer.WriteString(GridHeaderPressedStart.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderPressedMiddle));
            writer.WriteAttributeString("description", "Middle color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header");
            writer.WriteString(GridHeaderPressedMiddle.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderPressedEnd));
            writer.WriteAttributeString("description", "Ending color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header");
            writer.WriteString(GridHeaderPressedEnd.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridHeaderFontColor));
            writer.WriteAttributeString("description", "Color of the text shown in the datagrid column headers");
            writer.WriteString(GridHeaderFontColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridMultilineHeaderSortFontColor));
            writer.WriteAttributeString("description", "Color of the sorted column name shown in the multiline mode datagrid header");
            writer.WriteString(GridMultilineHeaderSortFontColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridMultilineHeaderSortHoveredFontColor));
            writer.WriteAttributeString("description", "Color of the sorted column name shown in the multiline mode datagrid header when mouse is over");
            writer.WriteString(GridMultilineHeaderSortHoveredFontColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridMultilineHeaderSelectFontColor));
            writer.WriteAttributeString("description", "Color of the 'select' text shown in the multiline mode datagrid header");
            writer.WriteString(GridMultilineHeaderSelectFontColor.ToHtml());
            writer.WriteEndElement();

            writer.WriteStartElement(nameof(GridMultilineHeaderSelectHoveredFontColor));
            writer.WriteAttributeString("description", "Color of the 'select' text in the multiline mode datagrid header when mouse is over");
            writer.WriteString(GridMultilineHeaderSelectHoveredFontColor.ToHtml());
            writer.WriteEndElement();
        }
        #endregion
        #endregion
    }
}
