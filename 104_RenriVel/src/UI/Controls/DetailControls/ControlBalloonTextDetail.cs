/*
 * Draws a caption and then either a plain text block or a two-column table of key/value records,
 * where a value cell can act as a clickable link. SetText wraps each TextRecord in a
 * TextRecordCache and runs doLayout. doLayout places the caption and both columns, then pre-wraps
 * every record's value to the right column's width by inserting line breaks after separator
 * characters. OnDrawText stacks the records downward, each capped at its MaxLines; on the first
 * paint after a layout it also stores the value rectangles of link records, which mouse move and
 * click then hit-test. GetPreferredSize adds up the same capped line counts, so the height asked
 * for matches what is painted.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Utils;
using RenriVel.Weather.Objects;

namespace RenriVel.UI.Controls.DetailControls;

public class ControlBalloonTextDetail : ControlBalloonDetail
{
    /// <summary>
    /// A key/value pair shown as one table row. Separators are the characters after which CacheText
    /// may break the value, and MaxLines caps how many wrapped lines the row takes when drawn and
    /// measured.
    /// </summary>
    public class TextRecord
    {
        private string text;
        private string key;
        private char[] separators;

        /// <summary>
        /// Breaks are allowed after a comma, space, semicolon or period.
        /// </summary>
        public TextRecord(string key, string text)
            : this(key, text, [',', ' ', ';', '.'])
        {
        }

        public TextRecord(string key, string text, int maxLines)
            : this(key, text)
        {
            MaxLines = maxLines;
        }

        /// <summary>
        /// Used by TextRecordCache; the Separators array is passed on as the same array reference,
        /// so the copy shares it with the source.
        /// </summary>
        protected TextRecord(TextRecord record)
            : this(record.Key, record.Text, record.Separators)
        {
            MaxLines = record.MaxLines;
        }

        public TextRecord(string key, string text, char separator)
        {
            this.key = key;
            this.text = text;
            this.separators = [separator];
        }

        public TextRecord(string key, string text, params char[] separators)
        {
            this.key = key;
            this.text = text;
            this.separators = separators;
        }

        public string Text
        {
            get => text;
            set => text = value;
        }

        public string Key
        {
            get => key;
            set => key = value;
        }

        public char[] Separators
        {
            get => separators;
            set => separators = value;
        }

        /// <summary>
        /// Rows take at most five wrapped lines unless a constructor or caller sets another cap.
        /// </summary>
        private int maxLines = 5;
        public int MaxLines
        {
            get => maxLines;
            set => maxLines = value;
        }
    }

    public class LinkRecord : TextRecord
    {
        public Uri? Link { get; init; }

        public LinkRecord(string key, string text, Uri? link)
            : base(key, text)
        {
            Link = link;
        }
    }

    /// <summary>
    /// Per-control wrapper that holds the value already wrapped for the current right-column width;
    /// CachedText stays empty until doLayout fills it.
    /// </summary>
    protected class TextRecordCache : TextRecord
    {
        private string cachedText = string.Empty;

        public TextRecordCache(TextRecord record)
            : base(record)
        {
            // Copies the link so drawing and hit testing can read it from the cache type alone.
            if (record is LinkRecord link)
            {
                Link = link.Link;
            }
        }

        public string CachedText
        {
            get => cachedText;
            set => cachedText = value;
        }

        public Uri? Link { get; init; }

        /// <summary>
        /// Passed to GetTextFormatFlags in plain-text mode, where there is no real record.
        /// </summary>
        public static TextRecordCache Empty = new TextRecordCache(new TextRecord(string.Empty, string.Empty));
    }

    /// <summary>
    /// Unscaled preferred width in pixels; GetPreferredSize passes it through ScaleUtils.Scale.
    /// </summary>
    protected virtual int DefaultWidth
    {
        get => 300;
    }

    /// <summary>
    /// When true, doLayout widens the key column to a third of the display width, or cuts it back
    /// to a third unless the widest key exceeds that by at most LINE_SPACING.
    /// </summary>
    private bool limitLeftColumnWidth = true;

    [DefaultValue(true)]
    public bool LimitLeftColumnWidth
    {
        get => limitLeftColumnWidth;
        set => limitLeftColumnWidth = value;
    }

    /// <summary>
    /// Vertical gap in pixels between records; it is also the tolerance allowed over the one-third
    /// key column limit.
    /// </summary>
    protected const int LINE_SPACING = 10;

    /// <summary>
    /// Height of one text line; line counts are heights divided by it, and when it is zero
    /// getLinesCount reports one line.
    /// </summary>
    protected int realFontHeight;
    
    /// <summary>
    /// Null means plain-text mode, with Text drawn in textRect1; non-null means table mode set
    /// through SetText.
    /// </summary>
    protected List<TextRecordCache>? textLines;

    /// <summary>
    /// textRect1 is the key column, or the whole text area in plain mode; textRect2 is the value
    /// column.
    /// </summary>
    protected Rectangle captionRect;
    protected Rectangle textRect1;
    protected Rectangle textRect2;

    protected TextFormatFlags textFormat = TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak;

    public override string Text
    {
        get => base.Text;
        [param: AllowNull]
        set
        {
            base.Text = value;
            // Assigning Text leaves table mode, so the parent is asked to lay out again for the
            // new preferred size.
            textLines = null;

            if (Parent is not null)
            {
                Parent.PerformLayout(this, nameof(Size));
            }

            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        OnDrawCaption(e);
        OnDrawText(e);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);
        doLayout();
    }

    private void doLayout()
    {
        realFontHeight = Font.Height;

        // With a caption, the caption strip starts 4 px above the display area and is 9 px taller
        // than the measured caption. Without one it has zero size at 3 px above the top, so the
        // text starting 3 px below its bottom lands exactly at the top.
        if (!string.IsNullOrEmpty(Caption))
        {
            var captionSize = TextRenderer.MeasureText(Caption, CaptionFont);
            captionRect = new Rectangle(new Point(DisplayRectangle.Left, DisplayRectangle.Top - 4), new Size(DisplayRectangle.Right - DisplayRectangle.Left, captionSize.Height + 9));
        }
        else
        {
            captionRect = new Rectangle(new Point(DisplayRectangle.Location.X, DisplayRectangle.Location.Y - 3), Size.Empty);
        }

        if (textLines == null)
        {
            // Plain mode gives the text the full width below the caption and no value column.
            textRect1 = new Rectangle(DisplayRectangle.Left, captionRect.Bottom + 3, DisplayRectangle.Width, DisplayRectangle.Height - captionRect.Height);
            textRect2 = Rectangle.Empty;
        }
        else
        {
            var detailsSectionWidth = 0;

            // Table mode measures a single character instead of using Font.Height, and
            // getLinesCount divides by this unit.
            realFontHeight = TextRenderer.MeasureText("x", Font).Height;

            foreach (var record in textLines)
            {
                // Measure caption
                var keySize = TextRenderer.MeasureText(record.Key, Font);
                // Key width plus a 5 px gap; the column is as wide as the widest key.
                var keyWidth = keySize.Width + 5;
                
                detailsSectionWidth = Math.Max(detailsSectionWidth, keyWidth);
            }

            // Example with a 300 px display width, where the limit is 100: a widest key of 80
            // becomes 100, 105 stays 105 (within 100 + LINE_SPACING), and 150 is cut to 100, so
            // longer keys get an ellipsis.
            if (limitLeftColumnWidth)
            {
                if (detailsSectionWidth <= DisplayRectangle.Width / 3)
                {
                    // set the minimal width
                    detailsSectionWidth = DisplayRectangle.Width / 3;
                }
                else if (detailsSectionWidth > DisplayRectangle.Width / 3 + LINE_SPACING)
                {
                    // a maximal width, if significantly wider than limit
                    detailsSectionWidth = DisplayRectangle.Width / 3;
                }
            }

            textRect1 = new Rectangle(DisplayRectangle.Left, captionRect.Bottom + 3, detailsSectionWidth, DisplayRectangle.Height - captionRect.Height);
            // The value column starts 2 px after the key column and is 4 px narrower than the
            // remaining width.
            textRect2 = new Rectangle(textRect1.Right + 2, captionRect.Bottom + 3, DisplayRectangle.Width - textRect1.Width - 4, DisplayRectangle.Height - captionRect.Height);
            // Each value is re-wrapped for the new column width, so a width change only reaches
            // painting through this step.
            foreach (var record in textLines)
            {
                record.CachedText = CacheText(record, textRect2.Width, Font);
            }
        }

        // Clearing the link rectangles makes the next paint rebuild them from the new layout.
        linkPositions = null;
        Invalidate();
    }

    protected virtual void OnDrawCaption(PaintEventArgs e)
    {
        e.Graphics.DrawText(Caption, CaptionFont, captionRect, ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }

    // This field will contain links, which should be highlighted
    private Dictionary<Rectangle, Uri>? linkPositions;

    protected virtual void OnDrawText(PaintEventArgs e)
    {
        bool firstDrawing = false;

        // Link rectangles are collected only on the first paint after a layout; later paints reuse
        // them.
        if (linkPositions == null)
        {
            linkPositions = new Dictionary<Rectangle, Uri>();
            firstDrawing = true;
        }

        if (textLines == null)
        {
            e.Graphics.DrawText(Text, Font, textRect1, ForeColor, GetTextFormatFlags(TextRecordCache.Empty));
            return;
        }

        Rectangle leftTextDrawRect = textRect1;
        Rectangle rightTextDrawRect = textRect2;
        int heightSum = 0;

        foreach (var textRecord in textLines)
        {
            // Each record starts below the ones before it. The key rect keeps all the remaining
            // height, while the value rect is exactly the record's capped line count times the
            // line height.
            leftTextDrawRect.Y = rightTextDrawRect.Y = textRect1.Top + heightSum;
            leftTextDrawRect.Height = textRect1.Height - heightSum;
            rightTextDrawRect.Height = getLinesCount(textRecord, textRecord.CachedText, textRecord.MaxLines) * realFontHeight;

            // Such a record takes no space and no gap; it happens only when the measured heights
            // divide to zero lines, since empty text counts as one line.
            if (rightTextDrawRect.Height == 0)
            {
                continue;
            }

            DrawLine(e, textRecord, leftTextDrawRect, rightTextDrawRect);

            // Example: a record wrapped to 3 lines of 15 px takes 45 px plus the 10 px gap, so the
            // next record starts 55 px lower.
            heightSum += rightTextDrawRect.Height + LINE_SPACING;

            if (firstDrawing && textRecord.Link is not null)
            {
                // The hit area is the whole value cell, not only the drawn glyphs.
                Rectangle linkRect = new Rectangle(rightTextDrawRect.X, rightTextDrawRect.Y, rightTextDrawRect.Width, rightTextDrawRect.Height);
                linkPositions[linkRect] = textRecord.Link;
            }
        }
    }

    /// <summary>
    /// Draws the key in leftColumnFont; link rows draw their value in linkColor and all other rows
    /// in ForeColor.
    /// </summary>
    protected virtual void DrawLine(PaintEventArgs e, TextRecordCache records, Rectangle textDrawRect1, Rectangle textDrawRect2)
    {
        TextFormatFlags textFormat = GetTextFormatFlags(records);
        e.Graphics.DrawText(records.Key, leftColumnFont, textDrawRect1, ForeColor, textFormat);

        if (records.Link is not null)
        {
            e.Graphics.DrawText(records.CachedText, Font, textDrawRect2, linkColor, textFormat | TextFormatFlags.PreserveGraphicsClipping);
        }
        else
        {
            e.Graphics.DrawText(records.CachedText, Font, textDrawRect2, ForeColor, textFormat | TextFormatFlags.PreserveGraphicsClipping);
        }
    }

    /// <summary>
    /// Subclasses can vary the flags per record; every draw and measure in this class asks here.
    /// </summary>
    protected virtual TextFormatFlags GetTextFormatFlags(TextRecordCache records)
    {
        return textFormat;
    }

    /// <summary>
    /// Replaces all records and lays out at once, so CachedText is filled before the next paint. An
    /// empty list still means table mode, which then draws no text.
    /// </summary>
    public void SetText(List<TextRecord> lines)
    {
        var cachedLines = new List<TextRecordCache>(lines.Count);

        foreach (var line in lines)
        {
            cachedLines.Add(new TextRecordCache(line));
        }

        textLines = cachedLines;
        doLayout();
        Invalidate();
    }

    /// <summary>
    /// Measures each newline-separated line against the value column and divides its height by
    /// realFontHeight, stopping at maxValue. Example with 15 px lines and a cap of 5: lines of 30
    /// and 45 px give 2 and then 5 lines, so the cap of 5 is returned.
    /// </summary>
    protected virtual int getLinesCount(TextRecordCache record, string? str, int maxValue)
    {
        if (string.IsNullOrEmpty(str) || realFontHeight == 0)
        {
            return 1;
        }
        int lineCount = 0;

        var flags = GetTextFormatFlags(record);

        foreach (var line in str.Split('\n'))
        {
            var size = TextRenderer.MeasureText(line.TrimEnd('\r'), Font, textRect2.Size, flags | TextFormatFlags.PreserveGraphicsClipping);
            lineCount += size.Height / realFontHeight;
            if (lineCount >= maxValue)
            {
                return maxValue;
            }
        }

        return lineCount;
    }

    /// <summary>
    /// Greedy wrapping: the text is split into pieces that each end with a separator. Pieces are
    /// added to a buffer while the buffer still fits the width, and a line break is written when
    /// the next piece would overflow. Example at width 100: "alpha " (60 px) plus "beta " (50 px)
    /// measures 110 px, so "alpha " and a newline are written and "beta " starts the next buffer.
    /// </summary>
    protected virtual string CacheText(TextRecordCache record, int width, Font font)
    {
        // With no separators the text is left to DrawText's own word breaking.
        if (record.Separators.Length == 0)
        {
            return record.Text;
        }

        var sb = new StringBuilder();
        string? buffer = null;

        // Only the first 1024 characters are wrapped; the rest does not appear in CachedText.
        var text = record.Text.AsSpan(0, Math.Min(record.Text.Length, 1024));
        while (!text.IsEmpty)
        {
            var firstSeparator = text.IndexOfAny(record.Separators);

            string sep;
            if (firstSeparator >= 0)
            {
                // The separator stays at the end of its piece.
                sep = text[..(firstSeparator + 1)].ToString();
                text = text[(firstSeparator + 1)..];
            }
            else
            {
                sep = text.ToString();
                text = default;
            }

            var newText = buffer is null
                ? sep
                : buffer + sep;

            var size = TextRenderer.MeasureText(newText, font, new Size(width, font.Height), GetTextFormatFlags(record));

            if (size.Width > width)
            {
                if (buffer is not null)
                {
                    sb.Append(buffer);
                    if (!text.IsEmpty)
                    {
                        sb.Append(Environment.NewLine);
                    }

                    buffer = null;
                    // The overflowing piece is measured alone: if it is wider than the column by
                    // itself it is written directly, otherwise it starts the new buffer.
                    size = TextRenderer.MeasureText(sep, font, new Size(width, font.Height), GetTextFormatFlags(record));
                    if (size.Width > width)
                    {
                        sb.Append(sep);
                    }
                    else
                    {
                        buffer = sep;
                    }
                }
                else
                {
                    // An overflow with an empty buffer means this one piece is too wide, so it is
                    // written unbroken.
                    sb.Append(newText);
                }
            }
            else
            {
                buffer = newText;
            }
        }

        // Writes the last partial line.
        if (!string.IsNullOrEmpty(buffer))
        {
            sb.Append(buffer);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Height follows OnDrawText: caption height, plus the capped line counts times realFontHeight,
    /// plus LINE_SPACING between records, plus vertical padding. Example: two records of 2 and 1
    /// lines at 15 px, with no caption and no padding, give 45 + 10 = 55. captionRect comes from
    /// the last layout.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize)
    {
        int width = ScaleUtils.Scale(this, DefaultWidth);

        int height = !string.IsNullOrEmpty(Caption) ? captionRect.Height : 0;

        if (textLines == null)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                // Plain mode measures Text at the padded width with no height limit; empty text
                // asks for no size at all.
                return new Size(width, TextRenderer.MeasureText(Text, Font, new Size(width - Padding.Horizontal, 0), GetTextFormatFlags(TextRecordCache.Empty)).Height + height + Padding.Vertical);
            }

            return Size.Empty;
        }

        var totalLineCount = 0;
        foreach (var record in textLines)
        {
            totalLineCount += getLinesCount(record, record.CachedText, record.MaxLines);
        }

        return new Size(
            width, height + totalLineCount * realFontHeight + (textLines.Count > 0 ? (textLines.Count - 1) * LINE_SPACING : 0) + Padding.Vertical
        );
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The cursor in use when the pointer first enters a link is saved, and it is restored once
        // the pointer leaves every link.
        if (linkPositions is not null && linkPositions.Any(kv => kv.Key.Contains(e.Location)))
        {
            if (cursorBeforeHand == null)
            {
                cursorBeforeHand = Cursor;
            }

            Cursor = CommonUIUtils.HandCursor;
        }
        else if (cursorBeforeHand != null)
        {
            Cursor = cursorBeforeHand;
            cursorBeforeHand = null;
        }
    }

    /// <summary>
    /// Non-null only while the hand cursor is shown over a link.
    /// </summary>
    private Cursor? cursorBeforeHand = null;

    protected override void OnMouseClick(MouseEventArgs e)
    {
        // Handle click
        if (e.Button == MouseButtons.Left && linkPositions is not null)
        {
            // A miss yields the default pair, whose Value is null.
            var kv = linkPositions.FirstOrDefault(kv => kv.Key.Contains(e.Location));
            if (kv.Value is not null)
            {
                UIUtils.OpenUrl(kv.Value.OriginalString);
            }
        }
    }
}
