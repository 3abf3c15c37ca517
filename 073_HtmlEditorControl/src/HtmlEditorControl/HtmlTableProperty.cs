namespace HtmlEditorControl
{
    /// <summary>
    /// Horizontal placement of a table or of its caption; Default writes no align attribute.
    /// </summary>
    public enum HorizontalAlignOption
    {
        Default,
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Where a table caption stands; Default writes no align attribute.
    /// </summary>
    public enum VerticalAlignOption
    {
        Default,
        Top,
        Bottom
    }

    /// <summary>
    /// Unit of a table width: pixels or percent of the container.
    /// </summary>
    public enum MeasurementOption
    {
        Pixel,
        Percent
    }

    /// <summary>
    /// The properties of an HTML table as read from the page or entered in the table dialog and
    /// written back by HtmlEditorBrowser.
    /// </summary>
    public class HtmlTableProperty
    {
        public string CaptionText;
        public HorizontalAlignOption CaptionAlignment;
        public VerticalAlignOption CaptionLocation;
        public byte BorderSize;
        public HorizontalAlignOption TableAlignment;
        public byte TableRows;
        public byte TableColumns;
        public byte CellPadding;
        public byte CellSpacing;
        public ushort TableWidth;
        public MeasurementOption TableWidthMeasurement;
        public string Title;
        public string Summary;

        /// <summary>
        /// With <paramref name="reset"/> the properties take the defaults of a new table: a 3 x 3
        /// table with a border of 2, half the container wide, no caption.
        /// </summary>
        public HtmlTableProperty(bool reset)
        {
            CaptionText = string.Empty;
            Title = string.Empty;
            Summary = string.Empty;
            if (reset)
            {
                CaptionAlignment = HorizontalAlignOption.Default;
                CaptionLocation = VerticalAlignOption.Default;
                BorderSize = 2;
                TableAlignment = HorizontalAlignOption.Default;
                TableRows = 3;
                TableColumns = 3;
                CellPadding = 1;
                CellSpacing = 2;
                TableWidth = 50;
                TableWidthMeasurement = MeasurementOption.Percent;
            }
        }
    }
}
