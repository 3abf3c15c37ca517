/*
 * A text box for typing a print page range. When it is empty and unfocused, it paints a localized
 * example as an italic placeholder. For validation or expansion, it gives its text to a fresh
 * PageRangeParser, which turns it into page numbers or ranges for a given total page count. Any
 * exception from parsing is caught, so bad text gives false or an empty collection instead of
 * throwing.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.Printing;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Controls.TextBox;

public class ControlPageRangeTextBox : ControlTextBox
{
    private Font italicFont;
    public ControlPageRangeTextBox()
    {
        // The italic variant is built once here and reused by every paint, rather than being
        // created inside OnPaint.
        italicFont = FontCache.CreateFont(Font, FontStyle.Italic);
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        // Rebuilt after the font changes so the placeholder keeps the control's family and size.
        italicFont = FontCache.CreateFont(Font, FontStyle.Italic);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // The placeholder shows only while there is no text and no focus, so it never overlaps
        // what the user types.
        if (!Focused && Text == string.Empty)
        {
            // The text is drawn across the width between the left and right padding and centred
            // vertically, with an ellipsis if the example is too long.
            TextRendererEx.DrawText(e.Graphics, Controls_base.PrintPageRangeExample, italicFont,
                new Rectangle(Padding.Left, 0, Width - Padding.Horizontal, Height),
                ThemeManager.Instance.GetActiveTheme(this).PlaceholderText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    public bool IsValid()
    {
        var parser = new PageRangeParser();

        try
        {
            parser.Parse(Text);
        }
        catch
        {
            // Any exception from the parser means the text is not a valid range.
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets page numbers included in the range.
    /// </summary>
    /// <param name="totalPageCount">Total page count.</param>
    /// <returns>A collection of page numbers.</returns>
    public IEnumerable<int> GetPages(int totalPageCount)
    {
        var parser = new PageRangeParser();

        try
        {
            return parser.Parse(Text).GetPages(totalPageCount);
        }
        catch
        {
            // A parse failure gives an empty collection, so callers need no error handling.
            return [];
        }
    }

    /// <summary>
    /// Gets page ranges included in the range.
    /// </summary>
    /// <param name="totalPageCount">Total page count.</param>
    /// <returns>A collection of page range structures.</returns>
    public IEnumerable<PageRange> GetPageRanges(int totalPageCount)
    {
        var parser = new PageRangeParser();

        try
        {
            return parser.Parse(Text).GetPageRanges(totalPageCount);
        }
        catch
        {
            return [];
        }
    }

}
