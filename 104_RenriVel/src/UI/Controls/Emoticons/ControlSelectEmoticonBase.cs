/*
 * Abstract WinForms control that lays out a list of items in a grid of equal square cells and
 * sizes itself to fit them. Setting Items, creating the control and scaling it each recompute the
 * effective column and row counts and then the control size. Arrow and paging keys and mouse moves
 * update hoveredEmoticonIndex and repaint, leaving the drawing to subclasses through
 * getEmoticonRect. Enter or a mouse click stores selectedEmoticon and raises EmoticonSelected.
 */
using System.ComponentModel;

namespace RenriVel.UI.Controls.Emoticons;

public abstract class ControlSelectEmoticonBase<T> : Control
{
    protected const int SPACE = 8;

    protected const int EMOTICON_PADDING = 5;

    /// <summary>
    /// Gap around the grid and between cells; ScaleControl rescales it by the width factor.
    /// </summary>
    protected int margin = EMOTICON_PADDING;

    /// <summary>
    /// Requested column limit set through ColumnsCount; cols holds the count actually used.
    /// </summary>
    protected int columns = EMOTICON_PADDING;

    protected int cols = 1;

    protected int rows = 1;

    protected int emoticonSize = 32;

    /// <summary>
    /// -1 means no cell is highlighted.
    /// </summary>
    protected int hoveredEmoticonIndex = -1;

    protected int scaledPadding = EMOTICON_PADDING;

    protected T selectedEmoticon;

    private List<T> items = [];

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual List<T> Items
    {
        get { return items; }
        set
        {
            items = value;
            // The grid is computed before the size, because setSize reads cols and rows.
            calcColumnsAndRows();
            setSize();
        }
    }

    public event EventHandler EmoticonSelected;

    /// <summary>
    /// Gets selected <see cref="Emoticons.Emoticon"/>.
    /// </summary>
    public T SelectedEmoticon => selectedEmoticon;

    /// <summary>
    /// Gets or sets how many columns to have for emoticons layout.
    /// </summary>
    [DefaultValue(EMOTICON_PADDING)]
    public int ColumnsCount
    {
        get { return columns; }
        set
        {
            columns = value;

            // Only the grid counts change here; the size is refreshed on the next Items set,
            // scaling or control creation.
            calcColumnsAndRows();
        }
    }

    public ControlSelectEmoticonBase()
    {
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        Margin = Padding.Empty;
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);
        // Scaling multiplies the current value, e.g. 32 at factor 1.5 becomes 48; scaledPadding is
        // instead derived from the constant each time.
        emoticonSize = (int)(emoticonSize * factor.Width);
        margin = (int)(margin * factor.Width);
        scaledPadding = RenriVel.Common.UI.ScaleUtils.Scale(this, EMOTICON_PADDING);

        if (!UIUtils.DesignMode)
        {
            setSize();
        }
    }

    protected override void OnCreateControl()
    {
        base.OnCreateControl();

        if (!UIUtils.DesignMode &&
            Items is not null)
        {
            calcColumnsAndRows();
            setSize();
        }
    }

    /// <summary>
    /// Example: 12 items with columns 5 give cols 5 and rows (11 / 5) + 1 = 3; 3 items give cols 3
    /// and rows 1; no items give 0 and 0.
    /// </summary>
    private void calcColumnsAndRows()
    {
        if (Items.Count > 0)
        {
            if (Items.Count <= columns)
            {
                cols = Items.Count;
                rows = 1;
            }
            else
            {
                cols = columns;
                rows = (Items.Count - 1) / cols + 1;
            }
        }
        else
        {
            rows = 0;
            cols = 0;
        }
    }

    private void setSize()
    {
        // Each cell takes emoticonSize plus padding on both sides plus one trailing margin, with
        // one leading margin; size 32, padding 5, margin 5 and 5 columns give 47 * 5 + 5 = 240.
        Width = (emoticonSize + 2 * scaledPadding + margin) * cols + margin;
        Height = (emoticonSize + 2 * scaledPadding + margin) * rows + margin;
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        bool selectionChangedDirectly = false;
        int prevIndex = hoveredEmoticonIndex;

        // Masking with KeyCode lets a key match even when modifiers are held.
        switch (keyData & Keys.KeyCode)
        {
            case Keys.PageUp or Keys.Home:
                hoveredEmoticonIndex = 0;
                selectionChangedDirectly = true;
                break;

            case Keys.PageDown or Keys.End:
                hoveredEmoticonIndex = Items.Count - 1;
                selectionChangedDirectly = true;
                break;

            case Keys.Left:
                // From no highlight (-1), Left and Up clamp to the first item, and Right lands on
                // index 0.
                hoveredEmoticonIndex = Math.Max(hoveredEmoticonIndex - 1, 0);
                selectionChangedDirectly = true;
                break;

            case Keys.Right:
                hoveredEmoticonIndex = Math.Min(hoveredEmoticonIndex + 1, Items.Count - 1);
                selectionChangedDirectly = true;
                break;

            case Keys.Up:
                hoveredEmoticonIndex = Math.Max(hoveredEmoticonIndex - cols, 0);
                selectionChangedDirectly = true;
                break;

            case Keys.Down:
                // With nothing highlighted, Down starts at the first item instead of jumping a
                // row.
                if (prevIndex == -1)
                {
                    hoveredEmoticonIndex = 0;
                }
                else
                {
                    hoveredEmoticonIndex = Math.Min(hoveredEmoticonIndex + cols, Items.Count - 1);
                }

                selectionChangedDirectly = true;
                break;
        }

        if (selectionChangedDirectly)
        {
            Invalidate();

            // Returning true consumes the key, so arrows move the highlight rather than focus.
            return true;
        }

        return base.ProcessDialogKey(keyData);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Only a bare Enter matches, since the whole keyData is compared; the key still passes to
        // base afterwards.
        if (keyData == Keys.Enter)
        {
            if (hoveredEmoticonIndex >= 0 &&
                hoveredEmoticonIndex < Items.Count)
            {
                selectedEmoticon = Items[hoveredEmoticonIndex];

                if (selectedEmoticon is not null)
                {
                    EmoticonSelected?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        
        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        int emoticonIndex = getEmoticonIndexAt(e.Location);

        if (emoticonIndex >= 0 &&
            emoticonIndex < Items.Count)
        {
            selectedEmoticon = Items[emoticonIndex];
        }

        if (selectedEmoticon is not null)
        {
            EmoticonSelected?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Example: index 7 with 5 columns is column 2, row 1, so x = 5 + 2 * 47 = 99, y = 5 + 47 = 52,
    /// side 42, excluding the trailing margin.
    /// </summary>
    protected Rectangle getEmoticonRect(int emoticonIndex)
    {
        if (cols == 0)
        {
            return Rectangle.Empty;
        }

        return new Rectangle(margin + (emoticonIndex % cols) * (emoticonSize + 2 * scaledPadding + margin),
                             margin + (emoticonIndex / cols) * (emoticonSize + 2 * scaledPadding + margin),
                             emoticonSize + 2 * scaledPadding,
                             emoticonSize + 2 * scaledPadding);
    }

    private int getEmoticonIndexAt(Point pt)
    {
        if (pt.X >= margin && pt.X < (Width - margin) &&
            pt.Y >= margin && pt.Y < (Height - margin))
        {
            // The point is divided by the cell stride to find its cell, then tested against the
            // cell rectangle so clicks in the gaps give -1; in a partly filled last row the index
            // can pass the last item, which OnMouseDown range-checks.
            int col = (pt.X - margin) / (emoticonSize + 2 * scaledPadding + margin);
            int index = (pt.Y - margin) / (emoticonSize + 2 * scaledPadding + margin) * cols + col;
            Rectangle rc = getEmoticonRect(index);
            if (rc.Contains(pt))
            {
                return index;
            }
        }

        return -1;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        int prevHoverd = hoveredEmoticonIndex;
        hoveredEmoticonIndex = getEmoticonIndexAt(e.Location);
        // Repaint only when the highlighted cell changes.
        if (hoveredEmoticonIndex != prevHoverd)
        {
            Invalidate();
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        hoveredEmoticonIndex = -1;
        Invalidate();
    }
}
