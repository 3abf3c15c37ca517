using System.Drawing;
using RenriVel.HtmlOperations;
using GraphicsUnit = RenriVel.HtmlOperations.GraphicsUnit;

namespace HtmlEditorControl
{
    public enum HtmlTextAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }

    public enum HtmlTextDirection
    {
        Unspecified,
        LeftToRight,
        RightToLeft
    }

    /// <summary>
    /// The character formatting at the caret as the editor page reports it: font name, HTML font
    /// size and the size in points or pixels, the style flags, and the paragraph's alignment and
    /// direction.
    /// </summary>
    public class HtmlFontProperty
    {
        public HtmlFontProperty(string name, HtmlFontSize size, bool bold, bool italic, bool underline, bool strikeout,
            bool subscript, bool superscript, float realSize, GraphicsUnit realSizeUnit,
            HtmlTextAlignment textAlignment, HtmlTextDirection textDirection)
        {
            Name = name;
            Size = size;
            Bold = bold;
            Italic = italic;
            Underline = underline;
            Strikeout = strikeout;
            Subscript = subscript;
            Superscript = superscript;
            RealSize = realSize;
            RealSizeUnit = realSizeUnit;
            TextAlignment = textAlignment;
            TextDirection = textDirection;
        }

        public string Name { get; }
        public HtmlFontSize Size { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public bool Underline { get; }
        public bool Strikeout { get; }
        public bool Subscript { get; }
        public bool Superscript { get; }
        /// <summary>The size in <see cref="RealSizeUnit"/>; 0 when the page gave none.</summary>
        public float RealSize { get; }
        public GraphicsUnit RealSizeUnit { get; }
        /// <summary>The size in points (a pixel size counted at 96 pixels per inch).</summary>
        public float RealSizePoint => RealSizeUnit == GraphicsUnit.Pixel ? RealSize * 72 / 96 : RealSize;
        public HtmlTextAlignment TextAlignment { get; }
        public HtmlTextDirection TextDirection { get; }
    }

    /// <summary>
    /// The selected image: its preset size class, the size it is shown at, its natural size and
    /// that size's class, its source and alternative text.
    /// </summary>
    public class HtmlImageProperty
    {
        public HtmlImageProperty(ImageSize size, Size realSize, Size originalSize, ImageSize originalSizeType, string src, string alt)
        {
            Size = size;
            RealSize = realSize;
            OriginalSize = originalSize;
            OriginalSizeType = originalSizeType;
            Src = src;
            Alt = alt;
        }

        public ImageSize Size { get; }
        public Size RealSize { get; }
        public Size OriginalSize { get; }
        public ImageSize OriginalSizeType { get; }
        public string Src { get; }
        public string Alt { get; }
    }

    /// <summary>
    /// The table cell selection: whether a table is selected, the cell background, the vertical
    /// and horizontal alignment and the borders, as the page reports them.
    /// </summary>
    public struct TableSelectionProperty
    {
        public bool TableSelected { get; set; }
        public Color CellBgColor { get; set; }
        public string AlignmentV { get; set; }
        public string AlignmentH { get; set; }
        public string Borders { get; set; }
    }

    /// <summary>
    /// The selection: the table selection, the word at the caret and the caret's position in it.
    /// </summary>
    public class HtmlSelectionProperty
    {
        public TableSelectionProperty TableSelection { get; set; }
        public string CurrentWord { get; set; } = string.Empty;
        public int PositionInsideWord { get; set; }
    }
}
